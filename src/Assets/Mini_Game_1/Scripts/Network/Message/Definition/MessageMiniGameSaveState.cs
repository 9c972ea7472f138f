/*
 * Sends the result of an individual training mini-game run under Command.SaveIndividualTraining,
 * then reads back the updated footballer and user. SendContent serializes the SendParameter struct
 * as the request body. CallbackNetworkContent treats TRANSACTION_ALREADY_COMMITTED as success, so
 * a repeated save still parses the response. It fills OwnedFootballer and then MyData, and stops
 * at the first read that fails.
 */
using System.Collections;
using System.Collections.Generic;

public class MessageMiniGameSaveState : Network.Message
{
	#region Definition

	#region SendParameter
	[JsonSerializable]
	public struct SendParameter
	{
		/// <summary>
		/// Same field name as the id that MessageMiniGameTransactionState reads from its response.
		/// </summary>
		public string	transaction_id;
		public long		user_footballer_id;
		public int		experience;
		public int		training_type;
		public int		training_point;
	}
	#endregion

	#endregion

	public MessageMiniGameSaveState(SendParameter parameter, Network.Message.Callback callback, CallbackErrorDialog callbackErrorDialog = null)
	: base(Network.Command.SaveIndividualTraining, callback, callbackErrorDialog)
	{
		this.Parameter = parameter;
	}

	public SendParameter Parameter { get; private set; }
	public bool IsInvalidTransaction { get; private set; }
	public OwnedFootballerData OwnedFootballer { get; private set; }
	public UserData MyData { get; private set; }

	protected override bool SendContent(ref string url, ref IDictionary data)
	{
		url = GetUrlWithStandardParam(Command);
		data = JsonHelper.ToJson(Parameter);
		return true;
	}

	protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode)
	{
		// A commit that was already recorded counts as success. IsSuccess is overwritten too, so
		// it agrees with the value returned below.
		if (statusCode == Network.StatusCode.TRANSACTION_ALREADY_COMMITTED)
		{
			success = true;
			this.IsSuccess = success;
		}

		// Set before the success check, so callers can tell a missing transaction apart from other
		// failures even when false is returned.
		this.IsInvalidTransaction = (statusCode == Network.StatusCode.TRANSACTION_NOT_FOUND);
		if (!success)
		{
			return false;
		}

		OwnedFootballerData ownedFootballer;
		if (!GetOwnedFootballerData(data, out ownedFootballer)) { return false; }
		this.OwnedFootballer = ownedFootballer;

		{
			UserData myInfUData;
			if( !JsonHelper.FromJson(data, out myInfUData, "user") ) { return false; }
			MyData = myInfUData;
		}
		return true;
	}

	public bool GetOwnedFootballerData(IDictionary data, out OwnedFootballerData footballer)
	{
		footballer = null;

		// When NetworkTest.IsTest is set, nothing is read and the method returns true with
		// footballer left null.
		if (!Network.NetworkTest.IsTest)
		{
			IDictionary footballerSource;
			if (!GetData(data, "user_footballer", out footballerSource))
			{
				return false;
			}

			if (footballerSource == null)
			{
				Debug.LogWarning("wrong footballerSource");
				return false;
			}

			if (!JsonHelper.FromJson(footballerSource, out footballer))
			{
				return false;
			}
		}
		return true;
	}
}
