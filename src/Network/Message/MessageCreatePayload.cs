using System.Collections;

namespace Network {
	/// <summary>
	/// 課金のペイロード(developerPayload)作成
	/// </summary>
	public class MessageCreatePayload : Network.Message {
		public MessageCreatePayload( Callback callback, CallbackErrorDialog callbackErrorDialog )
			: base( Network.Command.CreatePayload, callback, callbackErrorDialog ) {
		}

		// 作成されたペイロード
		private string payload;

		/// <summary>
		/// 作成されたペイロード
		/// </summary>
		public string getPayload() {
			return payload;
		}

		/// <summary>
		/// 送信して引数にして取得したいものを設定してください
		/// </summary>
		protected override bool SendContent( ref string url,ref IDictionary data ) {
			url = GetUrlWithStandardParam( Command );
			return true;
		}

		/// <summary>
		/// サーバからの返答後の処理です
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
			if ( !success ) { return false; }

			string ret;
			if ( !GetData( data, "payload", out ret ) ) { return false; }
			payload = ret;

			return true;
		}
	}
}
