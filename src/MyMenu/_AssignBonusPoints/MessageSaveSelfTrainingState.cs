/*
 * Sends one footballer's bonus-point allocation to the server under the AssignBonusPoints command,
 * and reads back the updated footballer and user record. The constructor stores the parameter and
 * SendContent serializes it whole as the request body. CallbackNetworkContent treats an
 * already-committed transaction as success and flags an unknown one, then parses the footballer
 * before the user data. The result properties are filled only as far as parsing gets.
 */
using System.Collections;
using System.Collections.Generic;

///　ボーナスポイント割り振り結果.
public class MessageSaveSelfTrainingState : Network.Message
{
	/// <summary>
	/// パラメータ構造体.
	/// </summary>
	[JsonSerializable]
	public struct SendParameter
	{
		/// <summary>
		/// Selects which owned footballer receives the points; every other field is an amount for
		/// one attribute, serialized under exactly these field names.
		/// </summary>
		public int user_footballer_id;
		public int kick;
		public int heading;
		public int speed;
		public int toughness;
		public int finish;
		public int assist;
		public int control;
		public int defense;
		public int strategy;
		public int stamina;
		public int jump;
		public int saving;
	}

	public SendParameter Parameter
	{
		get;
		private set;
	}

	public bool IsInvalidTransaction
	{
		get;
		private set;
	}

	public OwnedFootballerData OwnedFootballer
	{
		get;
		private set;
	}

	public UserData MyData
	{
		get;
		private set;
	}

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="callback">コールバック</param>
	/// <param name="parameter">パラメータ</param>
	public MessageSaveSelfTrainingState(Callback callback, SendParameter parameter) 
		: base(Network.Command.AssignBonusPoints, callback, null)
	{
		Parameter = parameter;
	}

	//==============================
	// Message
	//==============================
	protected override bool SendContent(ref string url, ref IDictionary data)
	{
		url = this.GetUrlWithStandardParam(Command);
		data = JsonHelper.ToJson(Parameter);
		
		return true;
	}
	
	protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode)
	{
		// トランザクション済み
		if(statusCode == Network.StatusCode.TRANSACTION_ALREADY_COMMITTED)
		{
			success = true;
			IsSuccess = success;
		}

		// Set before the success check, so callers can read it even when the callback returns
		// false.
		IsInvalidTransaction = (statusCode == Network.StatusCode.TRANSACTION_NOT_FOUND);

		if(success == false)
		{
			return false;
		}

		OwnedFootballerData ownedFootballerData;
		if (GetOwnedFootballerData( data, out ownedFootballerData) == false) {
			return false;
		}
		// Assigned only after a successful parse, so a failed parse leaves the previous value in
		// place.
		OwnedFootballer = ownedFootballerData;
		
		//　結果
		UserData userData;
		// Reads the "user" entry; if this fails the method returns false, yet OwnedFootballer has
		// already been replaced.
		if( JsonHelper.FromJson <UserData> (data, out userData, "user") == false){
			return false;
		}
		MyData = userData;
		
		return true;
	}

	/// <summary>
	/// Looks up "user_footballer" and returns false if it is missing or fails to deserialize. In
	/// test mode nothing is read and an empty OwnedFootballerData is returned instead.
	/// </summary>
	bool GetOwnedFootballerData(IDictionary data,out OwnedFootballerData footballer)
	{
		footballer = null;
		if(Network.NetworkTest.IsTest == false)
		{
			IDictionary writeData;
			JsonUtility.GetData<IDictionary>(data, "user_footballer", out writeData);
			if(writeData == null)
			{
				return false;
			}

			OwnedFootballerData model;
			if(JsonHelper.FromJson<OwnedFootballerData>(writeData, out model) == false)
			{
				return false;
			}
			footballer = model;
		}
		else
		{
			footballer = new OwnedFootballerData();
		}
		
		return true;
	}
}
