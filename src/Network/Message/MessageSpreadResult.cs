/*
 * Performs a result boost that posts a result to a social network. Type picks the target. The
 * reply yields a bonus flag, a list of bonus items and the user's updated data; when the boost was
 * already done, the time of the next allowed boost is kept instead.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network {
	/// <summary>
	/// 結果ブースト(SNSへの結果の拡散)の実行
	/// </summary>
	public class MessageSpreadResult : Network.Message {
		/// <summary>
		/// The type comes before the callback here, which is the reverse of most other messages.
		/// </summary>
		public MessageSpreadResult( int _type, Callback _callback )
			: base ( Network.Command.SpreadResult, _callback ) {
			Type = _type;
		}

		/// <summary>
		/// 拡散先の種類
		/// </summary>
		public int Type { get; private set; }
		/// <summary>
		/// 拡散ボーナス
		/// </summary>
		public LoginBonus BonusItems { get; private set; }
		/// <summary>
		/// 拡散後の自分の情報
		/// </summary>
		public UserData MyData { get; private set; }
		/// <summary>
		/// 既に拡散済みだった
		/// </summary>
		public bool IsAlreadySpread { get; private set; }
		/// <summary>
		/// 次に拡散できる時間(サーバ時間)
		/// </summary>
		public string ReleaseTime { get; private set; }

		/// <summary>
		/// 送信して引数にして取得したいものを設定してください
		/// </summary>
		protected override bool SendContent( ref string _url,ref IDictionary _data ) {
			_url = GetUrlWithBaseParam( Command );

			_data = new Dictionary<string,System.Object>();
			_data.Add( "type", Type );

			return true;
		}

		/// <summary>
		/// サーバからの返答後の処理です
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
			// Checked before success so ReleaseTime is available on a failed reply; if
			// release_time is absent, ReleaseTime stays null.
			IsAlreadySpread = statusCode == Network.StatusCode.ALREADY_SPREAD;
			if ( IsAlreadySpread ) {
				string time;
				if ( GetData( data, "release_time", out time ) ) { ReleaseTime = time; }
			}
			if ( !success ) { return false; }

			// LoginBonus is reused as the container for the spread bonus.
			LoginBonus bonus = new LoginBonus();
			int isBonus;
			if ( !GetData( data, "spread_bonus", out isBonus ) ) { return false; }
			// Any nonzero spread_bonus counts as a bonus, so 2 gives true and 0 gives false.
			bonus.isBonus = ( isBonus != 0 );

			List<object> source;
			if ( !GetData( data, "spread_bonus_items", out source ) ) { return false; }
			// A present but null list is allowed and simply adds no items.
			if ( source != null ) {
				foreach ( var item in source ) {
					IDictionary itemData = item as IDictionary;
					int itemId;
					int itemAmount;
					// One malformed entry fails the whole reply, and the items gathered so far are
					// dropped because BonusItems has not been assigned yet.
					if ( itemData == null || !GetData( itemData, "item_id", out itemId ) || !GetData( itemData, "amount", out itemAmount ) ) { return false; }
					// The two lists stay parallel: entries {item_id 5, amount 2} and {item_id 9,
					// amount 1} give item_id [5, 9] and item_amount [2, 1].
					bonus.item_id.Add( itemId );
					bonus.item_amount.Add( itemAmount );
				}
			}
			// Assigned before the user is parsed, so BonusItems can be set even when the method
			// later returns false.
			BonusItems = bonus;

			UserData user_data;
			if ( !JsonHelper.FromJson<UserData>( data, out user_data, "user" ) ) { return false; }
			MyData = user_data;
			return true;
		}
	}
}
