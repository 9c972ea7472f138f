/*
 * Withdraws a pending friend request to one user and reports through flags which friend-state
 * status code came back. CallbackNetworkContent sets every flag from the status code before
 * checking success, so the flags can be read even after a failed reply. Only on success does it
 * read the "user" record into MyData.
 */
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network {
	/// <summary>
	/// フレンド承認依頼を撤回するメッセージ
	/// </summary>
	public class MessageWithdrawFriendshipProposals : Message {
		public int UserId { get; private set; }	// 承認依頼を撤回する対象のユーザーのid
		public bool IsAlreadyFriend { get; private set; }
		public bool IsNotFriend { get; private set; }
		public bool IsAlreadyInviting { get; private set; }
		public bool IsAlreadyInvited { get; private set; }
		public bool IsTargetReachedMaxNumFriend { get; private set; }
		public bool IsInviterReachedMaxNumFriend { get; private set; }
		public bool IsInvalidFriendState { get; private set; }
		public UserData MyData { get; private set; }
		

		public MessageWithdrawFriendshipProposals(Callback _callback, int _userid) 
			: base(Network.Command.WithdrawFriendshipProposals, _callback)
		{
			this.UserId = _userid;
		}
		
		protected override bool SendContent(ref string _url, ref IDictionary _data)
		{
			// Uses the base-parameter URL rather than the standard one used by the item messages,
			// and posts only the target user id.
			_url = this.GetUrlWithBaseParam( this.Command );
			
			_data = new Dictionary<string, object>();
			_data.Add( "user_id", UserId );
			
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			Debug.Log("CallbackNetworkContent:"+success+" "+statusCode.ToString());
			// A status code outside these seven leaves every flag false.
			IsAlreadyFriend             = (statusCode == Network.StatusCode.ALREADY_FRIEND);
			IsNotFriend                 = (statusCode == Network.StatusCode.NOT_FRIEND);
			IsAlreadyInviting           = (statusCode == Network.StatusCode.ALREADY_INVITING);
			IsAlreadyInvited            = (statusCode == Network.StatusCode.ALREADY_INVITED);
			IsTargetReachedMaxNumFriend = (statusCode == Network.StatusCode.TARGET_REACHED_MAX_NUM_FRIEND);
			IsInviterReachedMaxNumFriend= (statusCode == Network.StatusCode.INVITER_REACHED_MAX_NUM_FRIEND);
			IsInvalidFriendState        = (statusCode == Network.StatusCode.INVALID_FRIEND_STATE);
			
			if( !success ) { return false; }
			
			// In test mode MyData is not assigned, so it stays null on a new message.
			if (!NetworkTest.IsTest) {
				UserData myData;
				if (!JsonHelper.FromJson(data, out myData, "user")) {
					return false;
				}
				MyData = myData;
			}
			
			return true;
		}
	}
	
}
