/*
 * Fetches user data for an optional target user id and parses it into UserData, emblem item ids,
 * friend status and total login count. The shorter constructor passes 0, which leaves user_id off
 * the query. CallbackNetworkContent reads the fields in order and stops at the first missing one.
 * GetUserData and GetEmblemData are public static and honour NetworkTest.IsTest, while
 * friend_status and total_login_count are read from the response in every mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	/// <summary>
	/// ユーザー取得
	/// </summary>
	public class MessageGetUser : Message
	{
		/// <summary>
		/// constructor
		/// </summary>
		public MessageGetUser(Callback callback, CallbackErrorDialog callbackErrorDialog = null) : this(callback, 0, callbackErrorDialog)
		{
		}

		/// <summary>
		/// constructor
		/// </summary>
		public MessageGetUser(Callback callback, int targetUserId, CallbackErrorDialog callbackErrorDialog = null) : base(
			Command.GetUser,
			callback,
			callbackErrorDialog
		)
		{
			this.TargetUserId = targetUserId;
		}

		/// <summary>
		/// 対象ユーザーのユーザーID
		/// </summary>
		public int TargetUserId { get; private set; }

		// result parameters

		/// <summary>
		/// 取得されたユーザーの情報
		/// </summary>
		public UserData UserData { get; private set; }

		/// <summary>
		/// 取得されたセットされたエンブレムの情報 int - item_id
		/// </summary>
		public List<int> Emblems { get; private set; }

		/// <summary>
		/// 対象ユーザーとのフレンド関係ステータス。以下の値が入る。
		/// NOT_FRIEND		（0）	未フレンド
		/// REQUESTING		（1）　　フレンド申請中(許可待ち)
		/// WAIT_ANSWER		（2）	フレンド未登録(リクエストを許可待ち)
		/// FRIENDING		（3）	フレンド処理済み
		/// MYSELF			（4）	自身
		/// </summary>
		public int FriendStatus { get; private set; }

		/// <summary>
		/// 累計ログイン数
		/// </summary>
		public List<int> TotalLoginCount { get; private set; }

		/// <summary>
		/// send content.
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);

			// Zero means no target; any other value, e.g. 1234, appends &user_id=1234.
			if (TargetUserId != 0)
			{
				url += string.Format("&user_id={0}", TargetUserId);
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

			UserData user;
			if (!GetUserData(data, out user))
				return false;
			this.UserData = user;

			List<int> emblems;
			if (!GetEmblemData(data, out emblems))
				return false;
			this.Emblems = emblems;

			int friendStatus = 0;
			if (!GetData(data, "friend_status", out friendStatus))
				return false;
			this.FriendStatus = friendStatus;

			int totalLoginCount = 0;
			if (!GetData(data, "total_login_count", out totalLoginCount))
				return false;
			// The single count is wrapped in a fresh one-element list, e.g. total_login_count 57
			// gives [57].
			TotalLoginCount = new List<int>();
			TotalLoginCount.Add(totalLoginCount);
			return true;
		}
		
		/// <summary>
		/// JSONデータを取得します
		/// </summary>
		public static bool GetUserData(IDictionary data, out UserData user)
		{
			if (!NetworkTest.IsTest)
			{
				if (!JsonHelper.FromJson(data, out user, "user"))
					return false;
			}
			else
			{
				// Test mode ignores data and returns the SetTest placeholder user.
				user = new UserData().SetTest();
			}
			return true;
		}

		/// <summary>
		/// JSONデータを取得します
		/// </summary>
		public static bool GetEmblemData(IDictionary data, out List<int> emblems)
		{
			emblems = null;
			if (!NetworkTest.IsTest)
			{
				List<object> emblem_data_list;
				if (!GetData(data, "emblem_ids", out emblem_data_list))
					return false;
				List<int> e = new List<int>();
				try
				{
					// Each id goes through Convert.ToInt32, so 12.0 becomes 12 and a null entry 0;
					// a value that cannot convert throws, is logged and makes the whole parse
					// return false.
					foreach (var v in emblem_data_list)
						e.Add(Convert.ToInt32(v));
				}
				catch (Exception ex)
				{
					Debug.LogWarning(string.Format("wrong emblem_ids idnt=[{0}] e={1}", emblem_data_list, ex));
					return false;
				}
				emblems = e;
			}
			else
			{
				// Test mode gives an empty emblem list, not null.
				emblems = new List<int>();
			}
			return true;
		}
	}
}
