/*
 * Sends a greeting with a comment id to another user under Command.Greeting, then reads back the
 * sender's updated user data. Both ids go in the request body, on the base-parameter URL. On
 * failure, ALREADY_SENT_GREETING_MESSAGE is singled out through IsAlreadySend, so a repeat
 * greeting can be told apart from other errors.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// 挨拶送信
	public class MessageGreeting : Message
	{	
		public MessageGreeting(Message.Callback _callback , int _userid, int _commentid )
			: base(Network.Command.Greeting,_callback)
		{
			UserId = _userid;
			CommentId = _commentid;
		}

		public int UserId { get; private set; }
		public int CommentId { get; private set; }
		public bool IsAlreadySend { get; private set; }
		
		public UserData MyData { get; private set; }
		
		protected override bool SendContent(ref string _url , ref IDictionary _data)
		{
			_url = GetUrlWithBaseParam( Command );
			_data = new Dictionary< string , object >();
			_data.Add( "user_id" , UserId );
			_data.Add( "comment_id" , CommentId );
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success , IDictionary data , StatusCode statusCode)
		{
			Debug.Log("CallbackNetworkContent:"+ success + " " + statusCode);
			if( !success )
			{
				// IsAlreadySend is only ever set to true here; other failure codes leave it
				// unchanged.
				if( statusCode == StatusCode.ALREADY_SENT_GREETING_MESSAGE )
				{
					IsAlreadySend = true;
				}
				return false;
			}
			
			// Under NetworkTest.IsTest, success is returned with MyData left null.
			if( !NetworkTest.IsTest )
			{
				{
					UserData myInfUData;
					if( !JsonHelper.FromJson(data, out myInfUData, "user") ) { return false; }
					MyData = myInfUData;
				}
			}
			
			return true;
		}
	}
}
