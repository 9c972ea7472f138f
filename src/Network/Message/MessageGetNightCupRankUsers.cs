using System;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetNightCupRankUsers : Message
	{
		public int ScheduleID { get; private set; }

		public List<NightCupRankingInfo> RankingList { get; private set; }

		public MessageGetNightCupRankUsers (
			int schedule_id, 
			Callback callback, 
			CallbackErrorDialog callbackErrorDialog = null) 

			: base(Command.GetNightCupRankUsers, callback, callbackErrorDialog)
		{
			this.ScheduleID = schedule_id;
		}

		protected override bool SendContent (ref string url, ref System.Collections.IDictionary data)
		{
			// URL初期化.
			url = GetUrlWithStandardParam (Command);

			// 杯戦番号.
			url = url + string.Format("&night_cup_schedule_id={0}", this.ScheduleID);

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

			List<object> rankingList;
			// The "ranking" key must exist; a null array gives an empty RankingList rather than a
			// failure.
			if(!GetData(data,"ranking", out rankingList)) 
			{
				return false;
			}
			var rankUser = new List<NightCupRankingInfo>();
			if (rankingList != null) 
			{
				foreach (var obj in rankingList) 
				{
					// One malformed entry fails the whole response and leaves RankingList
					// unassigned.
					System.Collections.IDictionary iRankInfo = obj as System.Collections.IDictionary;

					if (iRankInfo == null) 
					{
						Debug.LogWarning("wrong dicData");
						return false;
					}

					System.Collections.IDictionary inRankInfo = null; 

					// ユーザーデータ.
					if (! GetData (iRankInfo, "user", out inRankInfo)) 
					{
						Debug.Log("error user");
						return false;
					}

					UserData user = null;
					if (!JsonHelper.FromJson (inRankInfo, out user,null)) {
						Debug.Log ("error");
						return false;
					}
						
					NightCupResultInfo resultInfo = new NightCupResultInfo();

					// inRankInfo is reused here to hold the "cup_result" object, since "user" has
					// already been parsed.
					if (! GetData (iRankInfo, "cup_result", out inRankInfo)) 
					{
						Debug.Log("error cup_result");
						return false;
					}
					ResNightCupResultInfo res_resultInfo = null;
					if (!JsonHelper.FromJson (inRankInfo, out res_resultInfo,null)) {
						Debug.Log ("error");
						return false;
					}
					resultInfo.Convert (res_resultInfo);

					int ranking = 0;
					if (! GetData (iRankInfo, "ranking", out ranking)) 
					{
						Debug.Log("error ranking");
						return false;
					}

					int league_ranking = 0;
					if (! GetData (iRankInfo, "league_ranking", out league_ranking)) 
					{
						Debug.Log("error league_ranking");
						return false;
					}

					int? dummy = 0;
					if (!JsonUtility.GetData(iRankInfo, "friend_status", out dummy)) 
					{
						Debug.Log("error friend_status");
						return false;
					}
					// A friend_status that is present but null becomes 0.
					int friendStatus = (dummy != null) ? dummy.Value : 0;


					rankUser.Add (new NightCupRankingInfo(user, resultInfo, ranking ,league_ranking ,friendStatus));
				}
			}

			Debug.Log("RankingList: " + rankUser.Count);

			this.RankingList = rankUser;

			return true;
		}
	}
}
