/*
 * Registers a new user with a provisional club. The body is the serialized UserData plus the
 * device's uuid, push device token and device model. Unlike MessageSignUp, the reply is read as
 * LoginData, so the result is a session ID and a user ID rather than a user object.
 */
using System.Collections;

namespace Network {
	/// <summary>
	/// 仮のクラブでユーザー登録(新規ユーザー)
	/// </summary>
	public class MessageSignUpDummy : Network.Message {
		public MessageSignUpDummy( Callback callback, UserData user )
			: base( Network.Command.SignUpDummy, callback ) {
			User = user;
		}

		/// <summary>
		/// 登録するユーザー情報
		/// </summary>
		public UserData User { get; private set; }
		/// <summary>
		/// セッションID
		/// </summary>
		public string SessionId { get; private set; }
		/// <summary>
		/// ユーザーID
		/// </summary>
		public int UserId { get; private set; }
		/// <summary>
		/// 使えない文字が含まれていた
		/// </summary>
		public bool IsNotSupportedCharacter { get; private set; }
		/// <summary>
		/// 端末IDごとの作成可能数を超えた
		/// </summary>
		public bool IsUsedOutDeviceToken { get; private set; }

		/// <summary>
		/// 送信して引数にして取得したいものを設定してください
		/// </summary>
		protected override bool SendContent( ref string url,ref IDictionary data ) {
			url = GetUrlWithBaseParam( Command );
			// The three Add calls below extend the serialized user fields in place, so the server
			// receives one flat set of keys.
			data = JsonHelper.ToJson( User );
			data.Add( "uuid", manager.Uiid );
			// Whatever PushNotificationPlugin.GetDeviceToken returns at send time is sent under
			// device_token.
			data.Add( "device_token", PushNotificationPlugin.GetDeviceToken() );
			data.Add( "device_model", GameStateManager.GetDeviceModel() );
			return true;
		}

		/// <summary>
		/// サーバからの返答後の処理です
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
			// The flags are set before the success check so they can explain a failed
			// registration.
			IsNotSupportedCharacter = statusCode == Network.StatusCode.NOT_SUPPORTED_CHARACTER;
			IsUsedOutDeviceToken    = statusCode == Network.StatusCode.SAME_DEVICE_TOKEN_LIMIT;
			if ( !success ) { return false; }

			LoginData loginData;
			// No key name is given, so LoginData is read from the reply itself rather than from a
			// nested object such as "user".
			if ( !JsonHelper.FromJson( data, out loginData ) ) { return false; }
			// On failure neither property is set, leaving SessionId null and UserId 0.
			SessionId = loginData.session_id;
			UserId    = loginData.user_id;

			return true;
		}
	}
}
