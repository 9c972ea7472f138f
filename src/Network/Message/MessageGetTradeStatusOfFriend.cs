/*
 * Requests the trade status of the user's friends and builds one TradeFriendData per entry, using
 * GetUrlWithBaseParam for its URL. The reply's status code is turned into seven friend-state flags
 * before success is checked, so the flags also describe failed replies. On success, GetFriends
 * fills a temporary list from the "trades" array, MyData is read from "user", and only then is
 * Friends assigned.
 */
using System;
using System.Collections.Generic;

namespace Network
{

	//=============================================================
	// フレンド状態
	public class MessageGetTradeStatusOfFriend : Message
	{
		// フレンド一覧
		public List<TradeFriendData> Friends { get; private set; }
		
		// 自分自身
		public UserData MyData { get; private set; }

		// フレンドの状態
		public bool IsAlreadyFriend { get; private set; }
		public bool IsNotFriend { get; private set; }
		public bool IsAlreadyInviting { get; private set; }
		public bool IsAlreadyInvited { get; private set; }
		public bool IsTargetReachedMaxNumFriend { get; private set; }
		public bool IsInviterReachedMaxNumFriend { get; private set; }
		public bool IsInvalidFriendState { get; private set; }

		//--------------------------------------------------.
		// コンストラクタ.
		public MessageGetTradeStatusOfFriend(Callback _callback) : base(Network.Command.GetTradeStatusOfFriend, _callback)
		{
		}

		public int filter_type { get; private set; }
		public string filter_value{ get; private set; }

		//--------------------------------------------------.
		// ネットワークに送る内容.
		protected override bool SendContent (ref string url, ref System.Collections.IDictionary data)
		{
			// URL初期化.
			url = GetUrlWithBaseParam (Command);
			
			return true;
		}
		//--------------------------------------------------.
		protected override bool CallbackNetworkContent(bool success, 
		                                               System.Collections.IDictionary data, 
		                                               Network.StatusCode statusCode)
		{
			Debug.Log("CallbackNetworkContent:" + success + " " + statusCode);

			// Each flag tests a single status code, so at most one of them is true.
			this.IsAlreadyFriend = (statusCode == StatusCode.ALREADY_FRIEND);
			this.IsNotFriend = (statusCode == StatusCode.NOT_FRIEND);
			this.IsAlreadyInviting = (statusCode == StatusCode.ALREADY_INVITING);
			this.IsAlreadyInvited = (statusCode == StatusCode.ALREADY_INVITED);
			this.IsTargetReachedMaxNumFriend = (statusCode == StatusCode.TARGET_REACHED_MAX_NUM_FRIEND);
			this.IsInviterReachedMaxNumFriend = (statusCode == StatusCode.INVITER_REACHED_MAX_NUM_FRIEND);
			this.IsInvalidFriendState = (statusCode == StatusCode.INVALID_FRIEND_STATE);

			if(!success)
			{
				return false;
			}
			
			List<TradeFriendData> temp_friends = new List<TradeFriendData>();
			// In test mode nothing is parsed: Friends becomes an empty list and MyData keeps its
			// previous value.
			if (! NetworkTest.IsTest) 
			{
			
				// GetFriends appends into temp_friends. If it fails part way, Friends is not
				// assigned and the entries added so far are dropped.
				if( ! GetFriends( data, temp_friends ) )
				{
					return false;
				}
				
				//自分のデータ
				UserData myData;
				if (!JsonHelper.FromJson (data, out myData, "user")) {

					return false;
				}
				this.MyData = myData;


			}

			
			this.Friends = temp_friends;
			Debug.Log("Friends:" + Friends.Count);
			

			return true;
		}
		
		//--------------------------------------------------.
		// データ構築

		protected bool GetFriends (System.Collections.IDictionary _data, 
		                           List<TradeFriendData> _list)
		{
			//取得結果の読み取り
			List<object> dataDic;
			if( !GetData(_data,"trades", out dataDic) ) 
			{
				return false;
			}
			
			// A null "trades" value adds nothing and still counts as success.
			if (dataDic != null) 
			{
				foreach (var obj in dataDic) 
				{
					System.Collections.IDictionary iData = obj as System.Collections.IDictionary;
					if (iData == null) 
					{
						Debug.LogWarning("wrong UserData");
						return false;
					}
					
					// idata is reused: it first holds the "user" object and is then overwritten
					// with the "status" object.
					System.Collections.IDictionary idata = null; 
					UserData user;
					TradeFriendData.TradeStatus trade_state;
					
					string last_login;
					
					if (! GetData (iData, "user", out idata)) 
					{
						Debug.Log("error user");
						return false;
					}
					
					if (!JsonHelper.FromJson (idata, out user)) {
						Debug.Log ("error");
						return false;
					}
					
					if (! GetData (iData, "status", out idata)) 
					{
						Debug.Log("error status");
						return false;
					}
					
					if (!JsonHelper.FromJson (idata, out trade_state)) {
						Debug.Log ("error");
						return false;
					}
					
					// The last-login value is not read from the reply, so each friend gets an
					// empty string.
					last_login = string.Empty;
					
					TradeFriendData oneFriend = new TradeFriendData( user, trade_state, last_login );
					
					_list.Add (oneFriend);
				}
			}
			return true;
		}

	}
}
