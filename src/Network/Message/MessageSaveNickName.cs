/*
 * Sends the chosen nickname ID to the server under the key "id". The callback ignores the success
 * flag, the status and the body, and always returns true.
 */
using System.Collections;

namespace Network
{
	public class MessageSaveNickName : Message
	{
		public int unique_nickName_id = 0;
		public MessageSaveNickName( Callback in_callBack ,int in_uniqueNickNameId )
			: base(Command.SaveNickName, in_callBack, null)
		{

			unique_nickName_id = in_uniqueNickNameId;
		}

		protected override bool SendContent (ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithStandardParam (Command);

			var data_send = new System.Collections.Generic.Dictionary <string , object>();
			data_send.Add ("id", unique_nickName_id);
			data = data_send;

			return true;
		}

		protected override bool CallbackNetworkContent (bool success, IDictionary data, StatusCode statusCode)
		{
			return true;
		}
	}
}
