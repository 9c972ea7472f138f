/*
 * Fetches or acknowledges trade notices. The notify_id sent chooses which: 0 asks for the unread
 * list, and another ID marks that notice as read. The reply's unread list and the count of trades
 * in progress are stored, and IsTradeIcon combines them into one decision about showing the trade
 * icon.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network {
	/// <summary>
	/// 交換のお知らせ(0で未読のお知らせ一覧を取得、IDを指定するとそのお知らせを既読にする)
	/// </summary>
	public class MessageTradeNotify : Network.Message {
		/// <summary>
		/// お知らせの種類
		/// </summary>
		public enum TYPE {
			/// <summary>
			/// Numbering starts at 1, so the rest follow in order: BACK_GAME_POINT is 2, REQUEST 3,
			/// RESPONSE 4, CANCELED_DEAD 5 and NOT_BACK_GAME_POINT 6.
			/// </summary>
			NOTIFY_TYPE_COMPLETE = 1,			// 交換成立
			NOTIFY_TYPE_BACK_GAME_POINT,		// クラブマネー返却
			NOTIFY_TYPE_REQUEST,				// 交換申請された
			NOTIFY_TYPE_RESPONSE,				// 交換申請に応答された
			NOTIFY_TYPE_CANCELED_DEAD,			// 相手がいなくなり中止
			NOTIFY_TYPE_NOT_BACK_GAME_POINT,	// 中止(クラブマネー返却なし)
		}

		/// <summary>
		/// お知らせ
		/// </summary>
		[JsonSerializable]
		public class NotifyData {
			public string id;
			public string from_user_id;
			public string to_user_id;
			/// <summary>
			/// Holds one of the TYPE values as a raw int; cast it to TYPE to compare.
			/// </summary>
			public int type;
		}

		public MessageTradeNotify( Callback _callback, int _notifyId )
			: base ( Network.Command.TradeNotify, _callback ) {
			NotifyId = _notifyId;
		}

		/// <summary>
		/// 既読にするお知らせのID(0なら一覧取得)
		/// </summary>
		public int NotifyId { get; private set; }
		/// <summary>
		/// 未読のお知らせ
		/// </summary>
		public List<NotifyData> NotifyDataList { get; private set; }
		/// <summary>
		/// 進行中の交換の数
		/// </summary>
		public int alive_cnt { get; private set; }

		/// <summary>
		/// 交換アイコンを出すか(進行中の交換か未読のお知らせがある)
		/// </summary>
		public bool IsTradeIcon() {
			// Before a successful reply the list is null and alive_cnt is 0, so this returns
			// false; a list with 2 notices and alive_cnt 0 gives true.
			return alive_cnt > 0 || ( NotifyDataList != null && NotifyDataList.Count > 0 );
		}

		/// <summary>
		/// 送信して引数にして取得したいものを設定してください
		/// </summary>
		protected override bool SendContent( ref string _url,ref IDictionary _data ) {
			_url = GetUrlWithBaseParam( Command );

			_data = new Dictionary<string,System.Object>();
			_data.Add( "notify_id", NotifyId );

			return true;
		}

		/// <summary>
		/// サーバからの返答後の処理です
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
			if ( !success ) { return false; }

			List<NotifyData> list;
			// A missing or unparsable "notifies" fails the reply, but a parsed null list is
			// accepted.
			if ( !JsonHelper.FromJson( data, out list, "notifies" ) ) { return false; }
			// Null becomes an empty list, so after success callers never see a null list.
			NotifyDataList = list ?? new List<NotifyData>();

			int count;
			// A missing alive_cnt fails the reply even though NotifyDataList has already been set.
			if ( !GetData( data, "alive_cnt", out count ) ) { return false; }
			alive_cnt = count;
			return true;
		}
	}
}
