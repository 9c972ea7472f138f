/*
 * Requests cup helper candidates for a list of user ids and parses each response entry into a
 * UserCupHelperFootballerData holding the user, the owned footballer, its type and id, and the
 * barcode footballer data. The constructor copies the ids into an array; SendContent joins the
 * positive ones into one comma-separated user_id parameter. Any missing or malformed part of an
 * entry fails the whole callback, and CupHelperList is replaced only after every entry is parsed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	/// <summary>
	/// カップ戦助っ人
	/// </summary>
	public class MessageGetUserCupHelperFootballer : Message
	{
		public int[] userList;

		/// <summary>
		/// constructor
		/// </summary>
		public MessageGetUserCupHelperFootballer(List<int> _userList, Callback callback, CallbackErrorDialog callbackErrorDialog = null) : base(
			Command.GetUserCupHelperFootballer,
			callback,
			callbackErrorDialog
		)
		{
			// The array is filled from the caller's list here, so later changes to that list do
			// not alter the request.
			userList = new int[_userList.Count];
			int i = 0;
			for (i = 0; i < _userList.Count; i++)
				userList[i] = 0;
			for (i = 0; i < _userList.Count; i++)
				userList[i] = _userList[i];
		}

		[JsonSerializableAttribute]
		public class UserCupHelperFootballerData
		{
			public UserData user;
			public OwnedFootballerData user_footballer;
			public OwnedFootballerType footballer_type;
			public int footballer_id;
			public BarcodeFootballerData footballer;
		}

		/// <summary>
		/// 助っ人ユーザ
		/// </summary>
		public List<UserCupHelperFootballerData> CupHelperList { get; private set; }
		
		/// <summary>
		/// send content.
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);

			if (userList != null && userList.Length > 0)
			{
				// Only ids above zero are sent: {12, 0, 34} gives &user_id=12,34, the first id
				// following '=' with no comma. If none is positive the parameter is sent empty.
				url += string.Format("&user_id=");
				int i = 0;
				for (i = 0; i < userList.Length; i++)
				{
					if(userList[i] > 0)
					{
						if( !url.EndsWith("=") )
							url += string.Format(",");
						url += string.Format("{0}", userList[i]);
					}
				}
			}

			return true;
		}
		
		/// <summary>
		/// callback network content.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
				return false;

			// 設定情報
			List<object> dicData;
			if (!GetData(data, "user_cup_helper_footballer_info", out dicData))
				return false;

			List<UserCupHelperFootballerData> footballerDatas = new List<UserCupHelperFootballerData>();
			// A null list gives an empty CupHelperList.
			if(dicData != null)
			{
				foreach (var entry in dicData)
				{
					var value = entry as IDictionary;
					if (value == null) { Debug.LogWarning("wrong dicData"); return false; }

					// userData is reused for the user, user_footballer and footballer sub-objects
					// in turn.
					IDictionary userData = null;
					int? n = 0;

					if (!GetData(value, "user", out userData)) { Debug.Log("error user"); return false; }
					UserData user = null;
					if (!JsonHelper.FromJson(userData, out user)) { Debug.Log("error"); return false; }
					
					if (!GetData(value, "user_footballer", out userData)) { Debug.Log("error user_footballer"); return false; }
					OwnedFootballerData user_footballer = null;
					if (!JsonHelper.FromJson(userData, out user_footballer)) { Debug.Log("error"); return false; }

					n = 0;
					if (!JsonUtility.GetData(value, "footballer_type", out n)) { Debug.Log("error footballer_type"); return false; }
					// footballer_type and footballer_id are read as nullable ints, and a null
					// value becomes 0.
					OwnedFootballerType footballer_type = (OwnedFootballerType)(n.HasValue? n.Value : 0);
					n = 0;
					if (!JsonUtility.GetData(value, "footballer_id", out n)) { Debug.Log("error footballer_id"); return false; }
					int footballer_id = n.HasValue ? n.Value : 0;

					if (!GetData(value, "footballer", out userData)) { Debug.Log("error footballer"); return false; }
					BarcodeFootballerData footballer = null;
					if (!JsonHelper.FromJson(userData, out footballer)) { Debug.Log("error"); return false; }

					UserCupHelperFootballerData f = new UserCupHelperFootballerData();
					f.user = user;
					f.user_footballer = user_footballer;
					f.footballer_type = footballer_type;
					f.footballer_id = footballer_id;
					f.footballer = footballer;

					footballerDatas.Add(f);
				}
			}
			Debug.Log("HelperList: " + footballerDatas.Count);
			this.CupHelperList = footballerDatas;

			return true;
		}
	}
}
