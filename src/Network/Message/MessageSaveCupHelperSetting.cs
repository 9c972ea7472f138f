/*
 * Saves the cup helper setting, a manual-mode value plus five helper user ID slots, by serializing
 * one SaveHelperSettingData object as the request body. Nothing is read from the reply beyond its
 * status code, which is kept for the caller whether or not the call succeeded.
 */
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	/// <summary>
	/// ヘルパー設定保存.
	/// </summary>
	public class MessageSaveCupHelperSetting : Message
	{
		[JsonSerializable]
		public class SaveHelperSettingData
		{
			/// <summary>
			/// Every field starts at 0, so slots the caller leaves unset are still sent, with the
			/// value 0.
			/// </summary>
			public int manual_mode = 0;
			public int cup_helper_user_id_1 = 0;
			public int cup_helper_user_id_2 = 0;
			public int cup_helper_user_id_3 = 0;
			public int cup_helper_user_id_4 = 0;
			public int cup_helper_user_id_5 = 0;
		}

		public StatusCode status_Code { get; private set; }
		public MessageSaveCupHelperSetting.SaveHelperSettingData saveHelperSettingData { get; private set; }
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_data">ヘルパー設定情報</param>
		/// <param name="callback">コールバック</param>
		public MessageSaveCupHelperSetting(MessageSaveCupHelperSetting.SaveHelperSettingData _data,Callback callback) 
			: base(Command.SaveCupHelperSetting, callback, null)
		{
			saveHelperSettingData = _data;
		}
		
		//==============================
		// Message
		//==============================
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithStandardParam(Command);
			
			// The JSON form of the data object is the entire body; no other keys are added.
			data = JsonHelper.ToJson(saveHelperSettingData);
			
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// The code is stored before the success check, so a caller can inspect it after a
			// failed save.
			status_Code = statusCode;
			if(success == false)
			{
				return false;
			}
			
			// Success depends only on the base success flag, because the reply body is never
			// parsed.
			return true;
		}
	}
}
