/*
 * Fetches the player's legend helper setting under Command.GetUserLegendHelperSetting, sending
 * only the standard URL parameters. The user_legend_helper_setting object in the response is
 * deserialized into UesrLegendHelperSettingData and exposed through legendHelperSettingData. That
 * property stays unchanged on a failure status or when the object can't be parsed.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// レジェンド助っ人設定取得
	public class MessageGetUserLegendHelperSetting : Message
	{
		/// <summary>
		/// Passes null for the error-dialog callback, and offers no parameter for supplying one.
		/// </summary>
		public MessageGetUserLegendHelperSetting(Message.Callback callback )
		 : base( Network.Command.GetUserLegendHelperSetting, callback , null)
		{
		}
		
		#region RetriveParameter
		public UesrLegendHelperSettingData legendHelperSettingData { get; private set; }

		[JsonSerializable]
		public class UesrLegendHelperSettingData
		{
			public int		user_id;
			public int		manual_mode;
			/// <summary>
			/// The helper ids come as five separate numbered fields rather than an array, so code
			/// that walks them must name each field.
			/// </summary>
			public int		legend_helper_user_id_1;
			public int		legend_helper_user_id_2;
			public int		legend_helper_user_id_3;
			public int		legend_helper_user_id_4;
			public int		legend_helper_user_id_5;
		}
		#endregion

		protected override bool SendContent(ref string url , ref IDictionary data)
		{
			url = GetUrlWithStandardParam( Command );
			
			return true;
		}

		protected override bool CallbackNetworkContent(bool success , IDictionary data , StatusCode statusCode)
		{
			if( !success )
				return false;

			//--------------------------------------------
			// レスポンスデータのデシリアライズ解析
			UesrLegendHelperSettingData legendHelperData = null;
			if( !JsonHelper.FromJson( data , out legendHelperData , "user_legend_helper_setting" ) )
				return false;
			
			legendHelperSettingData = legendHelperData;
			return true;
		}
	}
}
