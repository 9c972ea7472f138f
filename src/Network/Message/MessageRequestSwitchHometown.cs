using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// MessageRequestSwitchHometown
	/// </summary>
	public class MessageRequestSwitchHometown : Message
	{
		/// <summary>
		/// The hometown ID is posted as "hometown_id" with base-param URLs.
		/// </summary>
		public MessageRequestSwitchHometown(Callback _callback, int _hometownid) : base(Command.RequestSwitchHometown, _callback)
		{
			HometownID = _hometownid;
		}

		/// <summary>
		/// Gets the hometown identifier.
		/// </summary>
		/// <value>The hometown identifier.</value>
		public int HometownID
		{
			get;
			private set;
		}
		
		/// <summary>
		/// Make send content. この方法は、サブクラスを再定義する必要はありません
		/// </summary>
		/// <param name="_url">URL.</param>
		/// <param name="_data">data.</param>
		protected override bool SendContent(ref string _url, ref IDictionary _data)
		{
			_url = GetUrlWithBaseParam(Command);
			_data = new Dictionary<string,object>();
			_data.Add("hometown_id", HometownID);
			return true;
		}
		
		/// <summary>
		/// Callback receiving content. この方法は、サブクラスを再定義する必要はありません.
		/// </summary>
		/// <returns>The network content.</returns>
		/// <param name="success">If set to <c>true</c> success.</param>
		/// <param name="data">data</param>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			Debug.Log ("CallbackNetworkContent:" + success + " " + statusCode);

			// The response body is never read. The result reduces to the success flag, so nothing
			// on this message changes after the reply.
			if (!success) 
			{
				return false;
			}
			
			return true;
		}
	}
}
