/*
 * Request that cancels the friendship with the given user id. It sends user_id in the JSON body
 * and reads back the caller's updated user data. Before the success check, the handler maps the
 * returned StatusCode to one flag per friendship error, so callers can tell why a cancel was
 * refused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Network {
	/// <summary>
	/// フレンド削除のリクエスト
	/// </summary>
	public class MessageCancelFriendships : Network.Message {
		public MessageCancelFriendships( Callback _callback, int _userid )
			: base ( Network.Command.CancelFriendships, _callback ) {
			UserId = _userid;
		}

		/// <summary>
		/// ユーザID
		/// </summary>
		public int UserId      { get; private set; }
		/// <summary>
		/// すでにフレンドだった
		/// </summary>
		public bool  IsAlreadyFriend { get; private set; }
		/// <summary>
		/// フレンドでなかった
		/// </summary>
		public bool  IsNotFriend { get; private set; }
		/// <summary>
		/// すでに申請中だった
		/// </summary>
		public bool  IsAlreadyInviting { get; private set; }
		/// <summary>
		/// すでに申請されていた
		/// </summary>
		public bool  IsAlreadyInvited { get; private set; }
		/// <summary>
		/// 相手との状態に不整合だった
		/// </summary>
		public bool  IsInconsistent { get; private set; }
		/// <summary>
		/// 申請を送る人が上限数に達していた
		/// </summary>
		public bool  IsTargetReachedMaxNumFriend { get; private set; }
		/// <summary>
		/// 申請されている人が上限数に達していた
		/// </summary>
		public bool  IsInviterReachedMaxNumFriend { get; private set; }
		/// <summary>
		/// 不正なフレンド状態
		/// </summary>
		public bool  IsInvalidFriendState { get; private set; }
		/// <summary>
		/// フレンド削除送信者(自分)の情報
		/// </summary>
		public UserData   MyData        { get; private set; }

		/// <summary>
		/// 送信して引数にして取得したいものを設定してください
		/// </summary>
		protected override bool SendContent( ref string _url,ref IDictionary _data ) {
			// user_id travels in the JSON body that Message.Send builds from this dictionary, not
			// in the URL.
			_url = GetUrlWithBaseParam( Command );
			
			_data = new Dictionary<string,System.Object>();
			_data.Add( "user_id", UserId );
			
			return true;
		}
		
		/// <summary>
		/// サーバからの返答後の処理です
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
			Debug.Log( "CallbackNetworkContent:" + success + " " + statusCode.ToString() );
			// All eight flags are recomputed on every reply. Success leaves them all false, and
			// each error status sets only its own flag.
			IsAlreadyFriend              = statusCode == Network.StatusCode.ALREADY_FRIEND;
			IsNotFriend                  = statusCode == Network.StatusCode.NOT_FRIEND;
			IsAlreadyInviting            = statusCode == Network.StatusCode.ALREADY_INVITING;
			IsAlreadyInvited             = statusCode == Network.StatusCode.ALREADY_INVITED;
			IsInconsistent               = statusCode == Network.StatusCode.INCONSISTENT;
			IsTargetReachedMaxNumFriend  = statusCode == Network.StatusCode.TARGET_REACHED_MAX_NUM_FRIEND;
			IsInviterReachedMaxNumFriend = statusCode == Network.StatusCode.INVITER_REACHED_MAX_NUM_FRIEND;
			IsInvalidFriendState         = statusCode == Network.StatusCode.INVALID_FRIEND_STATE; 
			
			if ( !success ) { return false; }
			
			// In test mode the user object is not read and MyData is not assigned.
			if ( !NetworkTest.IsTest ) {
				UserData user_data;
				// A missing or unconvertible user object returns false, and the exchange is
				// reported as failed.
				if ( !JsonHelper.FromJson<UserData>( data, out user_data, "user" ) ) { return false; }
				MyData = user_data;
			}
			return true;
		}
	}
}
