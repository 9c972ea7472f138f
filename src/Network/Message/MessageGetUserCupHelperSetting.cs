/*
 * Fetches the cup helper settings and stores the object under user_cup_helper_setting as
 * CupHelperSettingData; there is no test-mode branch, so the key must exist or the callback
 * returns false.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// カップ戦助っ人設定
	/// </summary>
	public class MessageGetUserCupHelperSetting : Message
	{
		/// <summary>
		/// constructor
		/// </summary>
		public MessageGetUserCupHelperSetting(Callback callback) : base(
			Command.GetUserCupHelperSetting,
			callback,
			null
		)
		{
		}

		[JsonSerializableAttribute]
		public class CupHelperSettingData
		{
			// データのID
			public int user_id;
			// 手動モード 1:手動 0:自動
			public int manual_mode;
			// 手動モード時の助っ人ユーザーのユーザーID
			public int cup_helper_user_id_1;
			/// <summary>
			/// Slots 2 to 5 follow the same rule as slot 1: helper user ids for manual mode.
			/// </summary>
			public int cup_helper_user_id_2;
			public int cup_helper_user_id_3;
			public int cup_helper_user_id_4;
			public int cup_helper_user_id_5;
		}
		public CupHelperSettingData cupHelperSettingData { get; private set; }

		/// <summary>
		/// send content.
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			return true;
		}
		
		/// <summary>
		/// callback network content.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
				return false;

			// 設定情報
			CupHelperSettingData setting;
			if (!JsonHelper.FromJson(data, out setting, "user_cup_helper_setting"))
				return false;
			// Only set after a successful parse, so a failed callback keeps any previous setting.
			cupHelperSettingData = setting;

			return true;
		}
	}
}
