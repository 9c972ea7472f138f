using System.Collections;
using System.Collections.Generic;

namespace Network {
	/// <summary>
	/// バーコードフットボーラー取得(ID指定が無ければ自分の全員)
	/// </summary>
	public class MessageGetBarcodeFootballers : Network.Message {
		public MessageGetBarcodeFootballers( Callback callback, CallbackErrorDialog callbackErrorDialog = null )
			: this( callback, null, callbackErrorDialog ) {
		}

		/// <summary>
		/// When footballerIds is null, no request body is sent at all.
		/// </summary>
		public MessageGetBarcodeFootballers( Callback callback, int[] footballerIds, CallbackErrorDialog callbackErrorDialog = null )
			: base( Network.Command.GetBarcodeFootballers, callback, callbackErrorDialog ) {
			FootballerIds = footballerIds;
		}

		/// <summary>
		/// 取得するバーコードフットボーラーのID
		/// </summary>
		public int[] FootballerIds { get; private set; }

		/// <summary>
		/// 取得したバーコードフットボーラー(IDがキー)
		/// </summary>
		public Dictionary<int, BarcodeFootballerData> BarcodeFootballers { get; private set; }

		/// <summary>
		/// 送信して引数にして取得したいものを設定してください
		/// </summary>
		protected override bool SendContent( ref string url,ref IDictionary data ) {
			url = GetUrlWithStandardParam( Command );
			// A body is built only when IDs are given. The array is copied into a new List<int>,
			// so later changes to the array do not affect the request.
			if ( FootballerIds != null ) {
				data = new Dictionary<string,object>();
				data.Add( "footballer_ids", new List<int>( FootballerIds ) );
			}
			return true;
		}

		/// <summary>
		/// サーバからの返答後の処理です
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
			if ( !success ) { return false; }

			BarcodeFootballerData[] footballers;
			if ( !JsonHelper.FromJson( data, out footballers, "barcode_footballers" ) ) { return false; }

			// Keyed by footballer id, and a duplicate id keeps the last entry. A null array yields
			// an empty dictionary, not null.
			var ret = new Dictionary<int, BarcodeFootballerData>();
			if ( footballers != null ) {
				foreach ( BarcodeFootballerData footballer in footballers ) {
					ret[ footballer.id ] = footballer;
				}
			}
			BarcodeFootballers = ret;

			return true;
		}
	}
}
