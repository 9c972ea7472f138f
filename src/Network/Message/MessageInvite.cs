/*
 * Submits an invitation id under Command.Invite and, on success, reads the updated user data into
 * MyData. Before checking success, CallbackNetworkContent sets IsSuccess from the incoming flag
 * and derives three flags from the status code. After a false return, a caller can see which
 * invitation error occurred: not found, bonus already received, or already inviting.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// 招待ID入力
	public class MessageInvite : Message
	{	
		public MessageInvite(Message.Callback _callback , string _invitation_id)
			: base(Network.Command.Invite,_callback)
		{
			InvitationId = _invitation_id;
			Debug.Log( "MessageInvite() InvitationId:" + InvitationId );
		}

		public string InvitationId { get; private set; }
		public bool IsNotFound { get; private set; }
		public bool IsBonusAlreadyReceived { get; private set; }		
		public bool IsAlreadyInviting { get; private set; }
		public UserData MyData { get; private set; }
		
		protected override bool SendContent(ref string _url , ref IDictionary _data)
		{
			_url = GetUrlWithBaseParam( Command );
			_data = new Dictionary< string , object >();
			_data.Add( "invitation_id" , InvitationId );
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success , IDictionary data , StatusCode statusCode)
		{
			Debug.Log("MessageInvite.CallbackNetworkContent:"+ success + " " + statusCode);
			this.IsSuccess = success;
			IsNotFound = ( statusCode == StatusCode.INVITATION_ID_NOT_FOUND );
			IsBonusAlreadyReceived = ( statusCode == StatusCode.INVITATION_BONUS_ALREADY_RECEIVED );
			IsAlreadyInviting = ( statusCode == StatusCode.ALREADY_INVITING );
			if( !success )
			{
				return false;
			}
			
			{
				UserData myInfUData;
				// There is no NetworkTest.IsTest check here, so the user object is required in
				// every successful response.
				if( !JsonHelper.FromJson(data, out myInfUData, "user") ) { return false; }
				MyData = myInfUData;
			}
			
			return true;
		}
	}
}
