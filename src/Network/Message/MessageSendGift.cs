/*
 * Gives an owned item or footballer to another user. It sends the recipient's ID together with the
 * kind and ID of the thing given, with the kind encoded through MessageSellItem.ItemType labels.
 * The status code is kept on every reply, and the user's updated data is kept only on success.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network {
	/// <summary>
	/// 所持しているアイテム・選手をフレンドに贈る
	/// </summary>
	public class MessageSendGift : Network.Message {
		/// <summary>
		/// Argument order is recipient, then the ID of what is given, then its kind; swapping the
		/// two int arguments would still compile.
		/// </summary>
		public MessageSendGift( Callback _callback, int _toUserId, int _id, MessageSellItem.ItemType _type )
			: base ( Network.Command.SendGift, _callback ) {
			ToUserId = _toUserId;
			Id = _id;
			Type = _type;
		}

		/// <summary>
		/// 贈り先のユーザID
		/// </summary>
		public int ToUserId { get; private set; }
		/// <summary>
		/// 贈るもののID
		/// </summary>
		public int Id { get; private set; }
		/// <summary>
		/// 贈るものの種類
		/// </summary>
		public MessageSellItem.ItemType Type { get; private set; }
		/// <summary>
		/// 結果のステータスコード
		/// </summary>
		public Network.StatusCode StatusCode { get; private set; }
		/// <summary>
		/// 贈った後の自分の情報
		/// </summary>
		public UserData UserData { get; private set; }

		/// <summary>
		/// 送信して引数にして取得したいものを設定してください
		/// </summary>
		protected override bool SendContent( ref string _url,ref IDictionary _data ) {
			_url = GetUrlWithBaseParam( Command );

			_data = new Dictionary<string,System.Object>();
			_data.Add( "to_user_id", ToUserId );
			// The same label encoding as MessageSellItem is used, so ItemType.BC_FOOTBALLER goes
			// out as "bc_footballer".
			_data.Add( "target_type", Type.GetLabel() );
			_data.Add( "target_id", Id );

			return true;
		}

		/// <summary>
		/// サーバからの返答後の処理です
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
			// Stored before the success check so callers can branch on the exact error after a
			// failed gift.
			StatusCode = statusCode;
			if ( !success ) { return false; }

			UserData user_data;
			// A reply with no parsable "user" object is treated as a failure, and UserData stays
			// null.
			if ( !JsonHelper.FromJson<UserData>( data, out user_data, "user" ) ) { return false; }
			UserData = user_data;
			return true;
		}
	}
}
