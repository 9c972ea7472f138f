/*
 * Request that checks a barcode code on the server, sending the code and the check-digit setting
 * as URL query parameters. On success it reads whether the code exists, whether its reward was
 * already received, and the reward footballer id.
 */
using System.Collections;

namespace Network {
	/// <summary>
	/// バーコードチェック
	/// </summary>
	public class MessageCheckBarcodeId : Network.Message {
		public MessageCheckBarcodeId( Callback callback, string code, int nCheckDigit)
			: base( Network.Command.CheckBarcodeId, callback ) {
				Code = code;
				CheckDigit = nCheckDigit;
		}
		/// <summary>
		/// Lets a subclass reuse the same query and parsing under another command, as
		/// MessageCheckBarcodeIdWithCampaignSerial does.
		/// </summary>
		public MessageCheckBarcodeId( Network.Command command, Callback callback, string code, int nCheckDigit)
			: base( command, callback ) {
				Code = code;
				CheckDigit = nCheckDigit;
		}

		/// <summary>
		/// コード
		/// </summary>
		public string Code { get; private set; }
		
		/// <summary>
		/// チェックディジット付きか
		/// </summary>
		public int CheckDigit { get; private set; }

		/// <summary>
		/// 存在したか
		/// </summary>
		public bool IsExist { get; private set; }
		
		/// <summary>
		/// 報酬を既に貰っているか
		/// </summary>
		public bool IsAward { get; private set; }
		
		/// <summary>
		/// 報酬選手ID
		/// </summary>
		public int Award_footballer_id { get; private set; }
		
		/// <summary>
		/// 不正な入力
		/// </summary>
		public bool IsInvalidBarcode { get; private set; }

		/// <summary>
		/// 送信して引数にして取得したいものを設定してください
		/// </summary>
		protected override bool SendContent( ref string url,ref IDictionary data ) {
			url = GetUrlWithStandardParam( Command );
			// Both values follow the base-param query with '&', and CheckDigit is sent as its
			// integer value.
			url += string.Format( "&code={0}", Code );
			url += string.Format( "&is_check_digit={0}", CheckDigit );
			return true;
		}
		
		/// <summary>
		/// サーバからの返答後の処理です
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
			// Set before the success check, so a failed reply with INVALID_BARCODE still reports
			// it.
			IsInvalidBarcode = statusCode == Network.StatusCode.INVALID_BARCODE;
			
			if ( !success ) { return false; }
			
			bool exist;
			// All three keys are required. The properties are assigned only after every read
			// succeeds, so a partial reply returns false and leaves them unchanged.
			if ( !GetData( data, "exist", out exist ) ) { return false; }
			bool award;
            if ( !GetData( data, "award", out award ) ) { return false; }
            int award_footballer_id;
            if ( !GetData( data, "footballer_id", out award_footballer_id ) ) { return false; }

			IsExist = exist;
			IsAward = award;
			Award_footballer_id = award_footballer_id;
			return true;
		}
	}
}
