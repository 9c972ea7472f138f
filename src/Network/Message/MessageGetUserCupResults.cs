/*
 * Fetches the end-of-cup results: each element of cup_results is deserialized as ResCupResultInfo
 * and passed to CupResultInfo.Convert, and the resulting CupResultInfo is kept in response order
 * in UserCupResultList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	/// <summary>
	/// カップ戦　　カップ戦　終了時のリザルト
	/// </summary>
	public class MessageGetUserCupResults : Message
	{
		/// <summary>
		/// constructor
		/// </summary>
		public MessageGetUserCupResults(Callback callback, CallbackErrorDialog callbackErrorDialog = null) : base(
			Command.GetUserCupResults,
			callback,
			callbackErrorDialog
		)
		{
		}

		/// <summary>
		/// カップ戦リザルト
		/// </summary>
		public List<CupResultInfo> UserCupResultList { get; private set; }

		/// <summary>
		/// send content.
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			return true;
		}

		/// <summary>
		/// callback network content.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
				return false;

			List<CupResultInfo> userList = new List<CupResultInfo>();
			// ユーザーのカップ戦リザルト情報
			List<object> dataList;
			if (!GetData(data, "cup_results", out dataList))
				return false;
			// A null cup_results value produces an empty list; a single non-object or unparsable
			// element fails the whole callback and leaves UserCupResultList unchanged, since the
			// list is assigned only at the end.
			if (dataList != null)
			{
				foreach (var s in dataList)
				{
					IDictionary value = s as IDictionary;
					if (value == null) { Debug.LogWarning("wrong CupResultInfo"); return false; }

					CupResultInfo stack = new CupResultInfo();
					ResCupResultInfo result;
					if (!JsonHelper.FromJson(value, out result)) { Debug.Log("error"); return false; }
					stack.Convert(result);
					userList.Add(stack);
				}
			}
			this.UserCupResultList = userList;
			Debug.Log("UserCupResultList:" + this.UserCupResultList.Count);

			return true;
		}
	}
}
