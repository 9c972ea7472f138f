/*
 * Starts a training match, sending the transaction ID. Only the status code is examined, to flag
 * TRANSACTION_NOT_FOUND, and the base success flag becomes the result; the reply body is ignored.
 */
using System.Collections;

namespace Network {
	/// <summary>
	/// あしらい戦の試合開始
	/// </summary>
	public class MessageStartTrainingMatch : Network.Message {
		/// <summary>
		/// パラメータ構造体.
		/// </summary>
		[JsonSerializable]
		public struct SendParameter {
			/// <summary>
			/// SendParameter is a struct, so the constructor stores a copy and later edits to the
			/// caller's variable are not sent.
			/// </summary>
			public string transaction_id;
		}

		public MessageStartTrainingMatch( Callback callback, SendParameter parameter )
			: base( Network.Command.StartTrainingMatch, callback ) {
			Parameter = parameter;
		}

		/// <summary>
		/// 送信パラメータ
		/// </summary>
		public SendParameter Parameter { get; private set; }
		/// <summary>
		/// 処理済みトランザクション
		/// </summary>
		public bool IsInvalidTransaction { get; private set; }

		/// <summary>
		/// 送信して引数にして取得したいものを設定してください
		/// </summary>
		protected override bool SendContent( ref string url,ref IDictionary data ) {
			url = GetUrlWithStandardParam( Command );
			data = JsonHelper.ToJson( Parameter );
			return true;
		}

		/// <summary>
		/// サーバからの返答後の処理です
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
			// Set before returning, on failures as well, so the caller can tell a missing
			// transaction from other errors.
			IsInvalidTransaction = statusCode == Network.StatusCode.TRANSACTION_NOT_FOUND;
			// Nothing is parsed from data; success is passed straight through.
			return success;
		}
	}
}
