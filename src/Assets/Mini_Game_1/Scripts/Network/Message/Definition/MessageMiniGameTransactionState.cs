/*
 * Opens an individual training transaction under Command.BeginIndividualTraining and exposes the
 * transaction id the server returns. The request body is the empty SendParameter struct. Response
 * handling matches the save and start messages: TRANSACTION_ALREADY_COMMITTED counts as success
 * and TRANSACTION_NOT_FOUND is recorded in IsInvalidTransaction, before transaction_id is read.
 */
using System.Collections;
using System.Collections.Generic;

public class MessageMiniGameTransactionState : Network.Message
{
	#region Definition

	#region TransactionSet
	[JsonSerializable]
	public struct SendParameter
	{
	}
	#endregion
	#endregion

	public MessageMiniGameTransactionState(Network.Message.Callback callback, SendParameter parameter)
	: base(Network.Command.BeginIndividualTraining, callback)
	{
		this.Parameter = parameter;
	}

	public SendParameter Parameter { get; private set; }
	public bool IsInvalidTransaction { get; private set; }
	public string TransactionId { get; private set; }

	protected override bool SendContent(ref string url, ref IDictionary data)
	{
		url = GetUrlWithStandardParam(Command);
		data = JsonHelper.ToJson(Parameter);
		return true;
	}

	protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode)
	{
		if (statusCode == Network.StatusCode.TRANSACTION_ALREADY_COMMITTED)
		{
			success = true;
			this.IsSuccess = success;
		}

		this.IsInvalidTransaction = (statusCode == Network.StatusCode.TRANSACTION_NOT_FOUND);
		if (!success)
		{
			return false;
		}

		string transactionId;
		if (!GetTramsactionId(data, out transactionId)) { return false; }
		this.TransactionId = transactionId;
		return true;
	}

	/// <summary>
	/// Public and static, so it can be called on any response dictionary without a message
	/// instance. Under NetworkTest.IsTest it returns true and leaves the id null.
	/// </summary>
	public static bool GetTramsactionId(IDictionary data, out string transactionId)
	{
		transactionId = null;

		if (!Network.NetworkTest.IsTest)
		{
			if (!GetData(data, "transaction_id", out transactionId))
			{
				return false;
			}
		}

		return true;
	}
}
