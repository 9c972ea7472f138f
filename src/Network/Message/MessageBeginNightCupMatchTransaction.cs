/*
 * Request that starts a night cup match transaction; on success it saves the transaction_id from
 * the reply in TransactionId.
 */
using System.Collections;

namespace Network {
	/// <summary>
	/// ナイトカップ戦トランザクション初期化
	/// </summary>
	public class MessageBeginNightCupMatchTransaction : Network.Message {
		public MessageBeginNightCupMatchTransaction( Callback callback )
			: base( Network.Command.BeginNightCupMatchTransaction, callback ) {
		}

		/// <summary>
		/// トランザクションID
		/// </summary>
		public string TransactionId { get; private set; }
		
		/// <summary>
		/// 送信して引数にして取得したいものを設定してください
		/// </summary>
		protected override bool SendContent( ref string url,ref IDictionary data ) {
			// Nothing is put in data, so Message.Send sends the request without a body.
			url = GetUrlWithStandardParam( Command );
			return true;
		}
		
		/// <summary>
		/// サーバからの返答後の処理です
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
			if ( !success ) { return false; }
			
			string ret;
			// A missing transaction_id returns false, Message.CallbackNetwork reports the exchange
			// as failed, and TransactionId is not assigned.
			if ( !GetData( data, "transaction_id", out ret ) ) { return false; }
			TransactionId = ret;

			return true;
		}
	}
}
