/*
 * Marks the entry of a legend match as viewed for one schedule ID, sent under
 * "legend_schedule_id", and records whether the server answered with LEGEND_ENTRY_VIEWED.
 */
using System.Collections;

namespace Network
{
	public class MessageSaveLegendEntryViewed : Message
	{
		public int legend_schedule_id = 0;
		/// <summary>
		/// True only when the reply's status code is LEGEND_ENTRY_VIEWED. The callback returns true
		/// regardless of the success flag, so callers decide from this field.
		/// </summary>
		public bool IsEntryViewed = false;
		public MessageSaveLegendEntryViewed( Callback in_callBack ,int in_legend_schedule_id,CallbackErrorDialog callbackErrorDialog = null )
			: base(Command.SaveLegendEntryViewed, in_callBack, callbackErrorDialog)
		{

			legend_schedule_id = in_legend_schedule_id;
		}

		protected override bool SendContent (ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithStandardParam (Command);

			var data_send = new System.Collections.Generic.Dictionary <string , object>();
			data_send.Add ("legend_schedule_id", legend_schedule_id);
			data = data_send;

			return true;
		}

		protected override bool CallbackNetworkContent (bool success, IDictionary data, StatusCode statusCode)
		{
			IsEntryViewed = (statusCode == StatusCode.LEGEND_ENTRY_VIEWED);

			return true;
		}
	}
}
