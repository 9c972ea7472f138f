/*
 * Reports the user's agreement to the server. It has the same shape as the first-launch message:
 * the base-parameter URL, the manager's Uiid under "uuid", and no response fields read.
 */
using System.Collections;
using ICall = System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 利用規約第2条同意を通知する
	/// </summary>
	public class MessageSaveUseAgreement2 : Message
	{
		//==============================
		// public
		//==============================
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public MessageSaveUseAgreement2(Callback callback)
			: base(Command.SaveUseAgreement2, callback, null)
		{ }

		//==============================
		// Message
		//==============================
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// URL
			url = this.GetUrlWithBaseParam(Command);
			
			// data
			ICall.Dictionary<string, object> data_send = new ICall.Dictionary<string, object>();
			// The manager's Uiid value is sent under "uuid".
			data_send.Add("uuid", manager.Uiid);
			
			data = data_send;
			
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(success == false)
			{
				return false;
			}
			
			return true;
		}
	}
}
