/*
 * Marks the result of a legend match as viewed for one schedule ID, sent under
 * "legend_schedule_id". The callback ignores the success flag and the body and always returns
 * true. IsResultViewed records whether the status code was LEGEND_RESULT_VIEWED, so callers must
 * read that field rather than the return value.
 */
using System.Collections;
using ICall = System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// レジェンド戦・閲覧完了送信.
	/// </summary>
	public class MessageSaveLegendResultViewed : Message
	{
		//==============================
		// public
		//==============================
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="_schedule_id">レジェンド戦スケジュールID</param>
		/// <param name="callback">コールバック</param>
		/// <param name="callbackErrorDialog">エラーに関するコールバック</param>
		public MessageSaveLegendResultViewed(int _schedule_id ,Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.SaveLegendResultViewed, callback, callbackErrorDialog)
		{
			legend_schedule_id = _schedule_id;
		}
		
		/// <summary>
		/// レジェンド戦スケジュールID.
		/// </summary>
		public int legend_schedule_id
		{
			get;
			private set;
		}
		/// <summary>
		/// A public field, false until the callback runs, and callers can write to it.
		/// </summary>
		public bool IsResultViewed = false;

		//==============================
		// Message
		//==============================
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// URL
			url = this.GetUrlWithStandardParam(Command);
			
			// data
			ICall.Dictionary<string, object> data_send = new ICall.Dictionary<string, object>();
			data_send.Add("legend_schedule_id", legend_schedule_id);
			
			data = data_send;
			
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			IsResultViewed = (statusCode == StatusCode.LEGEND_RESULT_VIEWED);

			return true;
		}
	}
}
