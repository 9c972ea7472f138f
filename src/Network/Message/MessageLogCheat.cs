/*
 * Reports a detected cheat to the server and learns whether the client must shut down. The caller
 * fills a SendParameter, SendContent serializes all of it as the request body, and
 * CallbackNetworkContent turns the reply's force_quit number into the forceQuit flag for the
 * caller to read.
 */
using System.Collections;

namespace Network {
	/// <summary>
	/// チートログタグ送信
	/// </summary>
	public class MessageLogCheat : Network.Message {
		/// <summary>
		/// パラメータ.
		/// </summary>
		[JsonSerializable]
		public class SendParameter {
			public int type;			// チートの種類
			public string msg;			// 内容
			public int int_0;			// 補足の数値
			public string string_0;		// 補足の文字列
		}

		public MessageLogCheat( Callback callback, SendParameter parameter )
			: base( Network.Command.LogCheat, callback ) {
			Parameter = parameter;
		}

		/// <summary>
		/// 送信パラメータ
		/// </summary>
		public SendParameter Parameter { get; private set; }

		/// <summary>
		/// 強制終了が必要か
		/// </summary>
		public bool forceQuit { get; private set; }

		/// <summary>
		/// 送信して引数にして取得したいものを設定してください
		/// </summary>
		protected override bool SendContent( ref string url,ref IDictionary data ) {
			url = GetUrlWithStandardParam( Command );
			// The whole body is the JSON form of Parameter, made when the request is sent, so
			// field values set after construction but before sending are included.
			data = JsonHelper.ToJson( Parameter );
			return true;
		}

		/// <summary>
		/// サーバからの返答後の処理です
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
			// On a failed reply forceQuit is not touched and keeps its default of false.
			if ( !success ) { return false; }

			int ret;
			// If GetData cannot supply force_quit, the reply counts as failed even when success
			// was true.
			if ( !GetData( data, "force_quit", out ret ) ) { return false; }
			// Any nonzero value means quit: 1 gives true and 0 gives false.
			forceQuit = ( ret != 0 );

			return true;
		}
	}
}
