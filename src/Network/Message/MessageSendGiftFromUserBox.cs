/*
 * Gives one box item to another user, sending the recipient's ID and the box item's ID. As with
 * MessageSendGift, the status code is recorded on every reply, and the updated user data only when
 * the call succeeds and the reply contains a "user" object.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network {
	/// <summary>
	/// BOXのアイテムをフレンドに贈る
	/// </summary>
	public class MessageSendGiftFromUserBox : Network.Message {
		public MessageSendGiftFromUserBox( Callback _callback, int _toUserId, int _userBoxItemId )
			: base ( Network.Command.SendGiftFromUserBox, _callback ) {
			// The recipient comes first, then the box item; both are ints, so a swap would not be
			// caught by the compiler.
			ToUserId = _toUserId;
			UserBoxItemId = _userBoxItemId;
		}

		/// <summary>
		/// 贈り先のユーザID
		/// </summary>
		public int ToUserId { get; private set; }
		/// <summary>
		/// 贈るBOXアイテムのID
		/// </summary>
		public int UserBoxItemId { get; private set; }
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
			// Box items are named by "id" only, with no target_type, unlike MessageSendGift.
			_data.Add( "id", UserBoxItemId );

			return true;
		}

		/// <summary>
		/// サーバからの返答後の処理です
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
			// Kept before the success check, so it is available even when the gift fails.
			StatusCode = statusCode;
			if ( !success ) { return false; }

			UserData user_data;
			if ( !JsonHelper.FromJson<UserData>( data, out user_data, "user" ) ) { return false; }
			// Set only after "user" parses; otherwise the method returns false and the property
			// stays null.
			UserData = user_data;
			return true;
		}
	}
}
