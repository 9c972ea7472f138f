/*
 * Creates a club and registers the user: the UserData passed in is serialized as the body, with
 * the device's uuid added. The reply sets two error flags from the status code, and on success the
 * registered user's data is kept as MyData, separate from the input User.
 */
using System.Collections;

namespace Network {
	/// <summary>
	/// クラブを作成してユーザー登録
	/// </summary>
	public class MessageSignUp : Network.Message {
		public MessageSignUp( Callback callback, UserData user )
			: base( Network.Command.SignUp, callback ) {
			User = user;
		}

		/// <summary>
		/// 登録するユーザー情報
		/// </summary>
		public UserData User { get; private set; }
		/// <summary>
		/// 登録後のユーザー情報
		/// </summary>
		public UserData MyData { get; private set; }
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
			// The uuid is added to the same dictionary that JsonHelper.ToJson returned, so it
			// travels alongside the user fields.
			data = JsonHelper.ToJson( User );
			data.Add( "uuid", manager.Uiid );
			return true;
		}

		/// <summary>
		/// サーバからの返答後の処理です
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
			// Both flags are set before the success check so the sign-up screen can show the
			// specific reason for a failure.
			IsNotSupportedCharacter = statusCode == Network.StatusCode.NOT_SUPPORTED_CHARACTER;
			IsUsedOutDeviceToken    = statusCode == Network.StatusCode.SAME_DEVICE_TOKEN_LIMIT;
			if ( !success ) { return false; }

			UserData user;
			// The type argument is inferred from user, so this reads UserData under "user" exactly
			// as the other messages do.
			if ( !JsonHelper.FromJson( data, out user, "user" ) ) { return false; }
			MyData = user;

			return true;
		}
	}
}
