/*
 * Tells the server which owned footballer is requested as the legend helper. The ID is wrapped in
 * SaveLegendHelperFootballerData in the constructor, and SendContent serializes that object as the
 * body. The callback records the status code before checking success, so it is available after a
 * failed request.
 */
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	/// <summary>
	/// ヘルパー要請FPを通知する
	/// </summary>
	public class MessageUserSaveLegendHelperFootballer : Message
	{
		//==============================
		// public
		//==============================
		/// <summary>
		/// ヘルパー要請FPを通知する
		/// </summary>
		[JsonSerializable]
		public class SaveLegendHelperFootballerData
		{
			/// <summary>
			/// A long is used to match the footballer ID type used elsewhere; a value of 0 is sent
			/// when the ID is not set.
			/// </summary>
			public long legend_helper_user_footballer_id = 0;
		}
		public StatusCode status_Code { get; private set; }
		public MessageUserSaveLegendHelperFootballer.SaveLegendHelperFootballerData saveHelperFootballerData { get; private set; }
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_legend_helper_user_footballer_id">ヘルパー要請FPのID</param>
		/// <param name="callback">コールバック</param>
		public MessageUserSaveLegendHelperFootballer(long _legend_helper_user_footballer_id, Callback callback) 
			: base(Command.SaveUserLegendHelperFootballer, callback, null)
		{
			// The data object is created here, so saveHelperFootballerData is never null when
			// SendContent runs.
			saveHelperFootballerData = new MessageUserSaveLegendHelperFootballer.SaveLegendHelperFootballerData();
			saveHelperFootballerData.legend_helper_user_footballer_id = _legend_helper_user_footballer_id;
			
		}
		
		//==============================
		// Message
		//==============================
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithStandardParam(Command);
			
			data = JsonHelper.ToJson(saveHelperFootballerData);
			
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// Stored first, so callers can read it even when success is false.
			status_Code = statusCode;
			if(success == false)
			{
				return false;
			}
			
			return true;
		}
	}
}
