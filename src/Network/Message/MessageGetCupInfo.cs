using System;
using System.Collections.Generic;

namespace Network
{
	//==============================
	// 杯戦情報取得
	public class MessageGetCupInfo : Message
	{
		public MessageGetCupInfo (Callback callback, CallbackErrorDialog callbackErrorDialog = null) 
			: base(Command.GetCupInfo, callback, callbackErrorDialog)
		{
		}

		protected override bool SendContent (ref string url, ref System.Collections.IDictionary data)
		{
			// URL初期化.
			url = GetUrlWithStandardParam (Command);

			return true;
		}
		/// <summary>
		/// Builds CupInfo in a local and publishes it only after the schedule fields and both cup
		/// results have parsed.
		/// </summary>
		protected override bool CallbackNetworkContent(
			bool success,
			System.Collections.IDictionary data, 
			StatusCode statusCode)
		{
			if (!success) 
			{
				return false;
			}

			CupInfo CupInfoTempData = new CupInfo();

			int current_cup_schedule_id = 0;
			int previous_cup_schedule_id = 0;
			int next_cup_schedule_id = 0;
			int current_registration_state = 0;
			int next_registration_state = 0;
			int league_ranking_in_hometown = 0;
			int league_ranking = 0;
			// Every one of these keys is required. A single missing field fails the whole message,
			// and InfoData keeps its previous value.
			if(!GetData(data, "current_cup_schedule_id", out current_cup_schedule_id)
			   || !GetData(data, "previous_cup_schedule_id", out previous_cup_schedule_id)
			   || !GetData(data, "next_cup_schedule_id", out next_cup_schedule_id)
			   || !GetData(data, "current_cup_schedule_registration_state", out current_registration_state)
			   || !GetData(data, "next_cup_schedule_registration_state", out next_registration_state)
			   || !GetData(data, "league_ranking_in_hometown", out league_ranking_in_hometown)
			   || !GetData(data, "league_ranking", out league_ranking))
			{
				// 受け取ったデータ内に存在しない.
				return false;
			}
			CupInfoTempData.current_cup_schedule_id = current_cup_schedule_id;
			CupInfoTempData.previous_cup_schedule_id = previous_cup_schedule_id;
			CupInfoTempData.next_cup_schedule_id = next_cup_schedule_id;
			CupInfoTempData.current_cup_schedule_registration_state = current_registration_state;
			CupInfoTempData.next_cup_schedule_registration_state = next_registration_state;
			CupInfoTempData.league_ranking_in_hometown = league_ranking_in_hometown;
			CupInfoTempData.league_ranking = league_ranking;

			// 現在進行中の杯戦データ.
			ResCupResultInfo res_current_cup_result_info = null;
			// Both cup result objects must parse before InfoData is replaced.
			if(!JsonHelper.FromJson<ResCupResultInfo>(data,out res_current_cup_result_info,"current_cup_result"))
			{
				return false;
			}
			CupInfoTempData.current_cup_result = new CupResultInfo();
			CupInfoTempData.current_cup_result.Convert(res_current_cup_result_info);

			// 前回の杯戦結果
			ResCupResultInfo res_previous_cup_result_info = null;
			if(!JsonHelper.FromJson<ResCupResultInfo>(data,out res_previous_cup_result_info,"previous_cup_result"))
			{
				return false;
			}
			CupInfoTempData.previous_cup_result = new CupResultInfo();
			CupInfoTempData.previous_cup_result.Convert(res_previous_cup_result_info);

			// InfoData is assigned before "user" is parsed. A failure there leaves the new cup
			// state in place while MyData keeps its old value.
			this.InfoData = CupInfoTempData;

			UserData userData = null;
			if(!JsonHelper.FromJson<UserData>(data,out userData,"user"))
			{
				return false;
			}

			this.MyData = userData;
			return true;
		}

		// 杯戦の状態
		public CupInfo InfoData{ get; private set;}

		// 自分自身のデータ
		public UserData MyData{ get; private set;}
	}
}
