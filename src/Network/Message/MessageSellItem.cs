/*
 * Sells one owned item or footballer, identified by a kind and an ID. The kind is sent as its
 * Label text under target_type and the ID as target_id. The reply flags items that cannot be sold
 * and, on success, supplies the user's updated data.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network {
	/// <summary>
	/// アイテム・選手を売却
	/// </summary>
	public class MessageSellItem : Network.Message {
		/// <summary>
		/// 売却・贈与するものの種類(ラベルはサーバでの名前)
		/// </summary>
		public enum ItemType {
			/// <summary>
			/// MessageSendGift reuses this enum, so a label change here changes the target_type it
			/// sends too.
			/// </summary>
			[Label("item")]				ITEM,			// アイテム
			[Label("pc_footballer")]	PC_FOOTBALLER,	// PCフットボーラー
			[Label("bc_footballer")]	BC_FOOTBALLER,	// バーコードフットボーラー
			[Label("none")]				NONE,			// なし
		}

		public MessageSellItem( Callback _callback, ItemType _type, int _id )
			: base ( Network.Command.SellItem, _callback ) {
			Type = _type;
			Id = _id;
		}

		/// <summary>
		/// 売却するものの種類
		/// </summary>
		public ItemType Type { get; private set; }
		/// <summary>
		/// 売却するもののID
		/// </summary>
		public int Id { get; private set; }
		/// <summary>
		/// 売却できないものだった
		/// </summary>
		public bool IsCannotSell { get; private set; }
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
			// For example, Type PC_FOOTBALLER with Id 42 sends target_type "pc_footballer" and
			// target_id 42.
			_data.Add( "target_type", Type.GetLabel() );
			_data.Add( "target_id", Id );

			return true;
		}

		/// <summary>
		/// サーバからの返答後の処理です
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
			// Set before the success check so the caller can tell a refused sale from other
			// failures; either of the two status codes makes it true, and any other code leaves it
			// false.
			IsCannotSell = statusCode == Network.StatusCode.ITEM_CANNOT_SELL || statusCode == Network.StatusCode.ITEM_CANNOT_SELL_STATE;
			if ( !success ) { return false; }

			UserData user_data;
			// The reply must carry the user object under "user"; otherwise the call fails and
			// MyData stays null.
			if ( !JsonHelper.FromJson<UserData>( data, out user_data, "user" ) ) { return false; }
			MyData = user_data;
			return true;
		}
	}
}
