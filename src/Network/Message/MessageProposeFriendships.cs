using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// MessageProposeFriendships
	/// </summary>
	public class MessageProposeFriendships : Message
	{
		/// <summary>
		/// Gets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		public int UserId { get; private set; }

		#region Callback proerties
		/// <summary>
		/// Is the already friend.
		/// </summary>
		/// <value><c>true</c> if this instance is already friend; otherwise, <c>false</c>.</value>
		public bool IsAlreadyFriend { get; private set; }
		/// <summary>
		/// Is the not friend.
		/// </summary>
		/// <value><c>true</c> if this instance is not friend; otherwise, <c>false</c>.</value>
		public bool IsNotFriend { get; private set; }
		/// <summary>
		/// Is the already inviting.
		/// </summary>
		/// <value><c>true</c> if this instance is already inviting; otherwise, <c>false</c>.</value>
		public bool IsAlreadyInviting { get; private set; }
		/// <summary>
		/// Is the already invited.
		/// </summary>
		/// <value><c>true</c> if this instance is already invited; otherwise, <c>false</c>.</value>
		public bool IsAlreadyInvited { get; private set; }
		/// <summary>
		/// Is the target reached max number friend.
		/// </summary>
		/// <value><c>true</c> if this instance is target reached max number friend; otherwise, <c>false</c>.</value>
		public bool IsTargetReachedMaxNumFriend { get; private set; }
		/// <summary>
		/// Is the invitator reached max number friend.
		/// </summary>
		/// <value><c>true</c> if this instance is invitator reached max number friend; otherwise, <c>false</c>.</value>
		public bool IsInviterReachedMaxNumFriend { get; private set; }
		/// <summary>
		/// Is the invalid friendship state request.
		/// </summary>
		/// <value><c>true</c> if this instance is invalid friendship state request; otherwise, <c>false</c>.</value>
		public bool IsInvalidFriendState { get; private set; }
		#endregion

		/// <summary>
		/// Use user data
		/// </summary>
		public UserData MyData { get; private set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name='_callback'>コールバック</param>
		/// <param name='_userid'> 対象ユーザーid </param>
		public MessageProposeFriendships(Callback _callback, int _userid) : base(Command.ProposeFriendships, _callback)
		{
			UserId = _userid;
		}
		
		/// <summary>
		/// Make send content. この方法は、サブクラスを再定義する必要はありません
		/// </summary>
		/// <param name="_url">URL.</param>
		/// <param name="_data">data.</param>
		protected override bool SendContent(ref string _url, ref IDictionary _data)
		{
			// This uses the base-param URL form, like MessageRequestSwitchHometown and
			// MessageRestartTutorial, not the standard-param form.
			_url = GetUrlWithBaseParam(Command);
			_data = new Dictionary<string,object>();
			_data.Add("user_id", UserId);
			return true;
		}
		
		/// <summary>
		/// Callback receiving content. この方法は、サブクラスを再定義する必要なありますん.
		/// </summary>
		/// <returns>The network content.</returns>
		/// <param name="success">If set to <c>true</c> success.</param>
		/// <param name="data">data</param>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			Debug.Log ("CallbackNetworkContent:" + success + " " + statusCode);
			// 状態取得
			// -------------------------
			IsAlreadyFriend = statusCode == StatusCode.ALREADY_FRIEND;
			// All seven flags are recomputed from statusCode before success is checked, so they
			// describe the reason even when the call fails. Each flag is true only when statusCode
			// equals its own code, and every flag from an earlier response is overwritten.
			IsNotFriend = statusCode == StatusCode.NOT_FRIEND;
			IsAlreadyInviting = statusCode == StatusCode.ALREADY_INVITING;
			IsAlreadyInvited = statusCode == StatusCode.ALREADY_INVITED;
			IsTargetReachedMaxNumFriend = statusCode == StatusCode.TARGET_REACHED_MAX_NUM_FRIEND;
			IsInviterReachedMaxNumFriend = statusCode == StatusCode.INVITER_REACHED_MAX_NUM_FRIEND;
			IsInvalidFriendState = statusCode == StatusCode.INVALID_FRIEND_STATE;
			
			// On failure no user data is read, and MyData keeps its previous value.
			if (!success) {
				return false;
			}
			
			// In test mode the "user" key is never parsed. MyData is left unset even on success,
			// and a response without "user" still succeeds.
			if (!NetworkTest.IsTest) {
				UserData oUserData;
				if (!JsonHelper.FromJson<UserData> (data, out oUserData, "user")) 
				{
					return false;
				}
				MyData = oUserData;
			}

			return true;
		}
	}
}
