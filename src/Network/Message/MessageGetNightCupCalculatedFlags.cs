/*
 * Asks the server whether the results of the night cup with the given schedule id have been
 * calculated. It sends that id as night_cup_schedule_id and exposes the answer as Flags.
 */
using System;
using System.Collections.Generic;

namespace Network
{
	//==============================
	// 決勝戦の計算結果の取得
	public class MessageGetNightCupCalculatedFlags : Message
	{
		public int CupNumber { get; private set; }
		public bool Flags{ get; private set; }

		public MessageGetNightCupCalculatedFlags (int _cup_number, Callback callback, CallbackErrorDialog callbackErrorDialog = null) 
			: base(Command.GetNightCupCalculatedFlags, callback, callbackErrorDialog)
		{
			CupNumber = _cup_number;
		}

		protected override bool SendContent (ref string url, ref System.Collections.IDictionary data)
		{
			// URL初期化.
			url = GetUrlWithStandardParam (Command);

			// 杯戦番号.
			url += string.Format("&night_cup_schedule_id={0}",CupNumber);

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

			int flag = 0;
			if (!GetData(data,"flags",out flag)) 
			{
				return false;
			}

			// The server sends an integer and only 1 maps to true, so 0 or any other value, such
			// as 2, leaves Flags false.
			if(flag == 1)
			{
				Flags = true;
			}else
			{
				Flags = false;
			}



			return true;
		}

	}
}
