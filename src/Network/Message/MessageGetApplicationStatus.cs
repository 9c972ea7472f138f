using System.Collections;

namespace Network {
	/// <summary>
	/// アプリケーション状態取得(メンテナンス中か、クライアントのバージョンが古くないか)
	/// </summary>
	public class MessageGetApplicationStatus : Network.Message {
		/// <summary>
		/// 状態
		/// </summary>
		public enum Result {
			Success,			// 問題なし
			ErrorMaintenance,	// メンテナンス中
			ErrorVersion,		// バージョンが違う
		}

		public MessageGetApplicationStatus( Callback callback )
			: base( Network.Command.GetApplicationStatus, callback ) {
		}

		/// <summary>
		/// 状態
		/// </summary>
		public Result ResultCode { get; private set; }

		/// <summary>
		/// バージョンが違う時のアプリ更新先
		/// </summary>
		public string UpdateLocation { get; private set; }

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
			// Set before the success check, so a maintenance status is reported even when the
			// request fails. Every other status code starts as Success here.
			ResultCode = ( statusCode == Network.StatusCode.MAINTAINANCE ) ? Result.ErrorMaintenance : Result.Success;
			if ( !success ) { return false; }

			int status = 0;
			// A missing "status" key leaves status at 0, which casts to Success. Only a key that
			// is present but unreadable fails.
			if ( IsKeyData( data, "status" ) && !GetData( data, "status", out status ) ) { return false; }
			ResultCode = (Result)status;

			string location = null;
			if ( IsKeyData( data, "update_location" ) && !GetData( data, "update_location", out location ) ) { return false; }
			UpdateLocation = location;

			// ErrorMaintenance and ErrorVersion make the callback return false, but UpdateLocation
			// is already stored by then.
			return ResultCode == Result.Success;
		}
	}
}
