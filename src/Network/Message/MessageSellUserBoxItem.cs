/*
 * Sells one item from the user's box, sending only its ID. On success it keeps the returned user
 * data and copies that user's game_point into InBoxClubMoney, so both describe the state after the
 * sale.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network {
	/// <summary>
	/// BOXのアイテムを売却
	/// </summary>
	public class MessageSellUserBoxItem : Network.Message {
		public MessageSellUserBoxItem( Callback _callback, int _userBoxItemId )
			: base ( Network.Command.SellUserBoxItem, _callback ) {
			UserBoxItemId = _userBoxItemId;
		}

		/// <summary>
		/// 売却するBOXアイテムのID
		/// </summary>
		public int UserBoxItemId { get; private set; }
		/// <summary>
		/// 売却後のクラブマネー
		/// </summary>
		public int InBoxClubMoney { get; private set; }
		/// <summary>
		/// 売却後の自分の情報
		/// </summary>
		public UserData MyData { get; private set; }

		/// <summary>
		/// 送信して引数にして取得したいものを設定してください
		/// </summary>
		protected override bool SendContent( ref string _url,ref IDictionary _data ) {
			_url = GetUrlWithBaseParam( Command );

			_data = new Dictionary<string,System.Object>();
			// The box item is named by "id" alone; there is no target_type here, unlike
			// MessageSellItem.
			_data.Add( "id", UserBoxItemId );

			return true;
		}

		/// <summary>
		/// サーバからの返答後の処理です
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
			// On failure MyData stays null and InBoxClubMoney stays 0.
			if ( !success ) { return false; }

			UserData user_data;
			if ( !JsonHelper.FromJson<UserData>( data, out user_data, "user" ) ) { return false; }
			MyData = user_data;
			// The money is not a separate field of the reply; it is read from the returned user,
			// so a game_point of 1500 yields 1500.
			InBoxClubMoney = (int)user_data.game_point;
			return true;
		}
	}
}
