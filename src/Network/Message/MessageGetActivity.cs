using System.Collections.Generic;
using System.Collections;

namespace Network
{
	/// <summary>
	/// アクティビティ(フレンドからのあいさつ等の履歴)取得
	/// </summary>
	public class MessageGetActivity : Message
	{
		/// <summary>
		/// Stays null until a successful response has been parsed.
		/// </summary>
		public List<ActivityData> Activities { get; private set; }

		public MessageGetActivity(Callback _callback)
			: base(Command.GetActivity, _callback)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			List<ActivityData> activities;
			if (!JsonHelper.FromJson(data, out activities, "activities"))
			{
				return false;
			}
			// A null "activities" value becomes an empty list, so after a successful callback
			// Activities is never null.
			Activities = activities ?? new List<ActivityData>();
			return true;
		}
	}
}
