/*
 * Fetches the night cup state and the player's own data in one request. ResNightCupResultInfo
 * mirrors one result record as the server sends it. CallbackNetworkContent reads the reply key by
 * key in a fixed sequence, fills a fresh NightCupInfo, and returns false at the first key that is
 * missing or fails to parse. InfoData is assigned after both schedule results and the five integer
 * values are read, and MyData after the "user" object.
 */
using System;
using System.Collections.Generic;

namespace Network
{
	//==============================
	// 決勝戦情報取得
	[JsonSerializable]
	public class ResNightCupResultInfo
	{ 
		/// <summary>
		/// Every field starts as null, so a value the server omits stays null instead of becoming
		/// 0.
		/// </summary>
		public readonly int?	night_cup_schedule_id 	= null;
		public readonly int?	user_id 				= null;
		public readonly int? 	level 					= null;
		public readonly int? 	group_no 				= null;
		public readonly int? 	point 					= null;
		public readonly int? 	ranking 				= null;
		public readonly int?	passed					= null;
		public readonly int? 	win 					= null;
		public readonly int? 	lose 					= null;
		public readonly int? 	draw					= null;
		public readonly bool?	result_viewed			= null;
		public readonly int?	goal_diff				= null;

		public ResNightCupResultInfo()
		{
		}
	}

	public class MessageGetNightCupInfo : Message
	{
		public MessageGetNightCupInfo (Callback callback, CallbackErrorDialog callbackErrorDialog = null) 
			: base(Command.GetNightCupInfo, callback, callbackErrorDialog)
		{
		}

		protected override bool SendContent (ref string url, ref System.Collections.IDictionary data)
		{
			// URL初期化.
			url = GetUrlWithStandardParam (Command);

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

			NightCupInfo NightCupInfoTempData = new NightCupInfo();

			int current_night_cup_schedule_id = 0;
			if(!GetData(data, "current_night_cup_schedule_id", out current_night_cup_schedule_id))
			{
				// 受け取ったデータ内に存在しない.
				return false;
			}
			// 現在進行中の杯戦ID.
			NightCupInfoTempData.current_night_cup_schedule_id = current_night_cup_schedule_id;

			// 現在進行中の杯戦データ.
			ResNightCupResultInfo res_current_night_cup_result_info = null;
			// The third argument names a nested key, so the record is read from the
			// "current_night_cup_result" entry and not from the top level.
			if(!JsonHelper.FromJson<ResNightCupResultInfo>(data,out res_current_night_cup_result_info,"current_night_cup_result"))
			{
				// 受け取ったデータ内に存在しない.
				return false;
			}
			// Convert receives the parsed record and writes into the result object held by the
			// NightCupInfo created above.
			NightCupInfoTempData.current_night_cup_result.Convert(res_current_night_cup_result_info);

			int previous_night_cup_schedule_id = 0;
			if(!GetData(data, "previous_night_cup_schedule_id", out previous_night_cup_schedule_id))
			{
				// 受け取ったデータ内に存在しない.
				return false;
			}
			// 前回の杯戦ID.
			NightCupInfoTempData.previous_night_cup_schedule_id = previous_night_cup_schedule_id;
			// 前回の杯戦結果
			ResNightCupResultInfo res_previous_night_cup_result_info = null;
			if(!JsonHelper.FromJson<ResNightCupResultInfo>(data,out res_previous_night_cup_result_info,"previous_night_cup_result"))
			{
				// 受け取ったデータ内に存在しない.
				return false;
			}
			NightCupInfoTempData.previous_night_cup_result.Convert(res_previous_night_cup_result_info);

			// 次回の杯戦ID.
			int next_night_cup_schedule_id = 0;
			if(!GetData(data, "next_night_cup_schedule_id", out next_night_cup_schedule_id))
			{
				// 受け取ったデータ内に存在しない.
				return false;
			}
			NightCupInfoTempData.next_night_cup_schedule_id = next_night_cup_schedule_id;


			int league_ranking_in_hometown = 0;
			if(!GetData(data, "league_ranking_in_hometown", out league_ranking_in_hometown))
			{
				// 受け取ったデータ内に存在しない.
				return false;
			}
			NightCupInfoTempData.league_ranking_in_hometown = league_ranking_in_hometown;

			int league_ranking = 0;
			if(!GetData(data, "league_ranking", out league_ranking))
			{
				// 受け取ったデータ内に存在しない.
				return false;
			}
			NightCupInfoTempData.league_ranking = league_ranking;

			// InfoData is stored before the user object is parsed, so a failure at "user" returns
			// false with InfoData already replaced.
			this.InfoData = NightCupInfoTempData;

			UserData userData = null;
			if(!JsonHelper.FromJson<UserData>(data,out userData,"user"))
			{
				return false;
			}

			this.MyData = userData;
			return true;
		}

		// 決勝戦体制の状態
		public NightCupInfo InfoData{ get; private set;}

		// 自分自身のデータ
		public UserData MyData{ get; private set;}
	}
}
