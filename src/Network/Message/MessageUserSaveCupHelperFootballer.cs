/*
 * Tells the server which user footballer is requested as the cup helper. The constructor wraps the
 * single long ID in a SaveCupHelperFootballerData object, which SendContent serializes as the
 * whole body. The reply body is not read, and the status code is kept on every reply.
 */
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	/// <summary>
	/// ヘルパー要請FPを通知する
	/// </summary>
	public class MessageUserSaveCupHelperFootballer : Message
	{
		//==============================
		// public
		//==============================
		/// <summary>
		/// ヘルパー要請FPを通知する
		/// </summary>
		[JsonSerializable]
		public class SaveCupHelperFootballerData
		{
			/// <summary>
			/// The ID is a long, wider than the int IDs used by the other messages, so it must not
			/// be narrowed before it is passed in.
			/// </summary>
			public long cup_helper_user_footballer_id = 0;
		}
		public StatusCode status_Code { get; private set; }
		public MessageUserSaveCupHelperFootballer.SaveCupHelperFootballerData saveHelperFootballerData { get; private set; }
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_cup_helper_user_footballer_id">ヘルパー要請FPのID</param>
		/// <param name="callback">コールバック</param>
		public MessageUserSaveCupHelperFootballer(long _cup_helper_user_footballer_id, Callback callback) 
			: base(Command.SaveUserCupHelperFootballer, callback, null)
		{
			// A fresh data object is created for each message, so instances never share it.
			saveHelperFootballerData = new MessageUserSaveCupHelperFootballer.SaveCupHelperFootballerData();
			saveHelperFootballerData.cup_helper_user_footballer_id = _cup_helper_user_footballer_id;
			
		}
		
		//==============================
		// Message
		//==============================
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithStandardParam(Command);
			
			// The body is just the serialized data object, so cup_helper_user_footballer_id is the
			// only field sent.
			data = JsonHelper.ToJson(saveHelperFootballerData);
			
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// Stored before the success check so it is available after a failed call.
			status_Code = statusCode;
			if(success == false)
			{
				return false;
			}
			
			// The result rests on success alone; data is never parsed.
			return true;
		}
	}
}
