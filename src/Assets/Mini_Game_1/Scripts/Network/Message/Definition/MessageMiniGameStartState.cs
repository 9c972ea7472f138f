/*
 * Starts an individual training mini-game run under Command.StartIndividualTraining and reads back
 * the player's point totals. The request carries a transaction id plus game and training points.
 * JsonSerialize is overridden so the body text comes from SendParameter.ToJsonString. Like the
 * other mini-game messages, it turns TRANSACTION_ALREADY_COMMITTED into success and flags
 * TRANSACTION_NOT_FOUND through IsInvalidTransaction.
 */
using System.Collections;
using System.Collections.Generic;

public class MessageMiniGameStartState : Network.Message
{
	#region Definition

	#region StartState
	[JsonSerializable]
	public struct SendParameter
	{
		public string	transaction_id;
		public int		game_point;
		public int		training_point;

		/// <summary>
		/// Builds the JSON text by hand in a fixed key order. For example, transaction_id "t1",
		/// game_point 5 and training_point 3 give
		/// {"transaction_id":"t1","game_point":5,"training_point":3}, with only the id quoted.
		/// </summary>
		public string ToJsonString()
		{
			string str = string.Empty;
			str += '{';
			str += '"';
			str += "transaction_id";
			str += '"';
			str += ':';
			str += '"';
			str += transaction_id;
			str += '"';
			str += ",";
			str += '"';
			str += "game_point";
			str += '"';
			str += ':';
			str += game_point;
			str += ",";
			str += '"';
			str += "training_point";
			str += '"';
			str += ':';
			str += training_point;
			str += '}';
			return str;
		}
	}
	#endregion

	#endregion

	public MessageMiniGameStartState(Network.Message.Callback callback, SendParameter parameter)
	: base(Network.Command.StartIndividualTraining, callback)
	{
		this.Parameter = parameter;
	}

	public SendParameter Parameter { get; private set; }
	public bool IsInvalidTransaction { get; private set; }
	public int GamePoint { get; private set; }
	public int TrainingPoint { get; private set; }
	public int MaxTrainingPoint { get; private set; }
	public int SecondsToRecoverTrainingPoint { get; private set; }

	protected override bool SendContent(ref string url, ref IDictionary data)
	{
		url = GetUrlWithStandardParam(Command);
		data = JsonHelper.ToJson(Parameter);
		return true;
	}

	protected override string JsonSerialize(object json)
	{
		// The json argument is ignored, and the text is always rebuilt from Parameter.
		return Parameter.ToJsonString();
	}

	protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode)
	{
		if (statusCode == Network.StatusCode.TRANSACTION_ALREADY_COMMITTED)
		{
			success = true;
			this.IsSuccess = success;
		}

		// Recorded before the success check, so it is still readable when false is returned.
		this.IsInvalidTransaction = (statusCode == Network.StatusCode.TRANSACTION_NOT_FOUND);
		if (!success)
		{
			return false;
		}

		// All four values must be read. If any GetData call fails, the method returns false before
		// assigning, so the properties keep their earlier values (zero on a fresh message). Under
		// NetworkTest.IsTest they are not touched at all.
		if (!Network.NetworkTest.IsTest)
		{
			int gamePoint = 0;
			int tainingPoint = 0;
			int maxTainingPoint = 0;
			int secondsToRecoverTainingPoint = 0;

			if (!GetData(data, "game_point", out gamePoint)) { return false; }
			if (!GetData(data, "training_point", out tainingPoint)) { return false; }
			if (!GetData(data, "max_training_point", out maxTainingPoint)) { return false; }
			if (!GetData(data, "seconds_to_recover_training_point", out secondsToRecoverTainingPoint)) { return false; }
			GamePoint = gamePoint;
			TrainingPoint = tainingPoint;
			MaxTrainingPoint = maxTainingPoint;
			SecondsToRecoverTrainingPoint = secondsToRecoverTainingPoint;
		}
		
		return true;
	}
}
