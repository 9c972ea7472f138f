/*
 * Uploads the whole user record, serialized as the request body. The constructor refreshes its
 * device token before the record is stored. The callback reads nothing and always returns true,
 * whatever the success flag is.
 */
using System.Collections;

namespace Network
{
	/// <summary>
	/// ユーザ情報更新.
	/// </summary>
	public class MessageSaveUser : Message
	{
		//==============================
		// public
		//==============================
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="callback">コールバック</param>
		/// <param name="userData">ユーザデータ</param>
		/// <param name="callbackErrorDialog">エラーに関するコールバック</param>
		public MessageSaveUser(Callback callback, UserData userData, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.SaveUser, callback, callbackErrorDialog)
		{
			this.UserData = userData;
			// Runs once at construction, so the token sent is the one current when the message was
			// created, not when it is sent.
			this.UserData.UpdateDeviceToken();
		}

		public UserData UserData
		{
			get;
			private set;
		}
		
		//==============================
		// Message
		//==============================
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithStandardParam(Command);
			
			data = JsonHelper.ToJson(this.UserData);
			
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			return true;
		}
	}
}
