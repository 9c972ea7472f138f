/*
 * Tells the server that the team has been formed and reads back the updated user data. No request
 * body is built; only the base-parameter URL is set.
 */
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	/// <summary>
	/// チーム結成情報通知.
	/// </summary>
	public class MessageSaveTeamEstablished : Message
	{
		//==============================
		// public
		//==============================
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="callback">コールバック</param>
		public MessageSaveTeamEstablished(Callback callback) 
			: base(Command.SaveTeamEstablished, callback, null)
		{ }

		public UserData UserData
		{
			get;
			private set;
		}

		//==============================
		// Message
		//==============================
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// URL
			url = this.GetUrlWithBaseParam(Command);
			
			// data is left as it was passed in, so no body fields are added.
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(success == false)
			{
				return false;
			}
			
			UserData userData;
			// UserData is set only when both the transport succeeded and this parse succeeded.
			if(MessageGetUser.GetUserData(data, out userData) == false)
			{
				return false;
			}
			
			UserData = userData;
			
			return true;
		}
	}
}
