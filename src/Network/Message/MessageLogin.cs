/*
 * Logs in under Command.Login, sending uuid, push device token and device model on the
 * base-parameter URL. LoginData supplies the session and user ids, then login bonus details and
 * blacklist_type are read key by key. Any key that fails to read makes the callback return false.
 * IsUserNotFound and IsUserLoginNg are set before the success check, so they stay readable after a
 * failed login.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageLogin : Message
	{
		public MessageLogin(Message.Callback callback)
			: base(Network.Command.Login, callback)
		{
		}
		
		public bool IsUserNotFound { get; private set; }
		public bool IsUserLoginNg { get; private set; }		                        
		// セッションID
		public string SessionId { get; private set; }
		// ユーザーID
		public int UserId { get; private set; }
		// ずっと出席ボーナス
		public LoginBonus BonusData { get; private set; }
		// ブラックリスト上限(アップデート急げコードB)
		public int BlackListType { get; private set; }
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			data = new Dictionary<string, object>();
			
			// UUIDをパラメーターにセット
			data.Add( "uuid", manager.Uiid );
			data.Add("device_token", PushNotificationPlugin.GetDeviceToken());
			data.Add("device_model", GameStateManager.GetDeviceModel());
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			IsUserNotFound = (statusCode == StatusCode.USER_NOT_FOUND);
			IsUserLoginNg = (statusCode == StatusCode.LOGIN_BLACKLIST);

			if (!success)
			{
				return false;
			}

			LoginData loginData;
			// LoginData is read from the top-level response dictionary, not from a nested key.
			if (!JsonHelper.FromJson(data, out loginData ))
			{
				return false;
			}
			
			SessionId = loginData.session_id;
			UserId = loginData.user_id;
			
			LoginBonus bonus = new LoginBonus();
			int tempB = 0;
			if( !GetData( data , "login_bonus" , out tempB ) ) { return false ; }
			// Any non-zero login_bonus counts as a bonus. For example, 2 sets isBonus true.
			bonus.isBonus = ( tempB != 0 );
			
			int tempF = 0;
			if( !GetData( data , "login_bonus_friend_point" , out tempF ) ) { return false ; }
			bonus.friendPoint = tempF;
			
			List<object> source;
			if( !GetData( data , "login_bonus_items" , out source ) ) { return false ; }
			
			// A null item list means no items. Otherwise item_id and item_amount grow as parallel
			// lists, so the n-th id pairs with the n-th amount. For example, [{item_id:7,
			// amount:3}] adds 7 and 3 at the same index.
			if( null != source )
			{
				foreach( var item in source ) 
				{
					// リストからの辞書
					IDictionary itemData = item as IDictionary;
					if( null == itemData ) {
						Debug.LogWarning( "wrong ItemData" );
						return false;
					}
					
					int itemId;
					if( !Message.GetData(itemData , "item_id", out itemId) ) { return false ; }
					int itemAmount;
					if( !Message.GetData(itemData , "amount", out itemAmount) ) { return false ; }
					
					bonus.item_id.Add( itemId );
					bonus.item_amount.Add( itemAmount );
				}
			}
			
			// Assigned only after every item was read, so a bad item leaves BonusData unchanged.
			BonusData = bonus;

			//BlackListType
			int BlackList = 0;
			if( !GetData( data , "blacklist_type" , out BlackList ) ) { return false ; }
			this.BlackListType = BlackList;
			
			return true;
		}
	}
}
