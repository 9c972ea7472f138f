using System;
using System.Collections.Generic;

namespace Network
{
	//==============================
	// 杯戦の各フェーズの計算結果の取得
	public class MessageGetCupCalculatedFlags : Message
	{
		public int CupNumber { get; private set; }
		public bool[] Flags{ get; private set; }

		public MessageGetCupCalculatedFlags (int _cup_number, Callback callback, CallbackErrorDialog callbackErrorDialog = null) 
			: base(Command.GetCupCalculatedFlags, callback, callbackErrorDialog)
		{
			CupNumber = _cup_number;
		}

		protected override bool SendContent (ref string url, ref System.Collections.IDictionary data)
		{
			// URL初期化.
			url = GetUrlWithStandardParam (Command);

			// 杯戦番号.
			url += string.Format("&cup_schedule_id={0}",CupNumber);

			return true;
		}

		protected override bool CallbackNetworkContent(
			bool success,
			System.Collections.IDictionary data, 
			StatusCode statusCode)
		{
			if (!success) 
			{
				return false;
			}

			int[] flags;
			// A missing or null "flags" array fails the message, so Flags is only ever set from a
			// real array.
			if (!JsonHelper.FromJson(data, out flags, "flags") || flags == null) 
			{
				return false;
			}

			// 1ならそのフェーズは計算済み
			Flags = Array.ConvertAll(flags, flag => flag == 1);

			return true;
		}

	}
}
