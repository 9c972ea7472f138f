/*
 * Fetches the ranking list for one cup schedule and turns each entry into a CupRankingInfo.
 * SendContent adds cup_schedule_id to the standard URL. CallbackNetworkContent walks the "ranking"
 * array and parses each entry's user, cup_result, phase_ranking, league_ranking and friend_status
 * in that order. One malformed entry fails the whole parse, and RankingList is then left
 * unassigned.
 */
using System.Collections.Generic;
using System.Collections;

using ICSharpCode.SharpZipLib.GZip;

using System.Text;



namespace Network
{
	public class MessageGetCupRankUsers : Message
	{
		public int ScheduleID { get; private set; }
		// ランキング情報.
		public List<CupRankingInfo> RankingList { get; private set; }

		public MessageGetCupRankUsers(int schedule_id, Callback callback, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetCupRankUsers, callback, callbackErrorDialog)
		{
			ScheduleID = schedule_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			url += string.Format("&cup_schedule_id={0}", ScheduleID);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			// ランキング情報.
			List<object> rankingSource;
			if (!GetData(data, "ranking", out rankingSource))
			{
				return false;
			}
			List<CupRankingInfo> rankingList = new List<CupRankingInfo>();
			// A null ranking array is not an error: the loop is skipped and RankingList becomes an
			// empty list.
			if (rankingSource != null)
			{
				foreach (object _idata in rankingSource)
				{
					IDictionary dicData = _idata as IDictionary;
					if (dicData == null)
					{
						Debug.LogWarning("wrong dicData");
						return false;
					}
					// ユーザー.
					IDictionary userData = null;
					if (!GetData(dicData, "user", out userData))
					{
						Debug.Log("error user");
						return false;
					}
					UserData userUtil = null;
					if (!JsonHelper.FromJson<UserData>(userData, out userUtil))
					{
						Debug.Log("error");
						return false;
					}
					// カップ.
					CupResultInfo cupResult = new CupResultInfo();
					// userData is reused to hold the cup_result dictionary; the user entry has
					// already been parsed into userUtil, so its earlier value is no longer needed.
					if (!GetData(dicData, "cup_result", out userData))
					{
						Debug.Log("error cup_result");
						return false;
					}
					ResCupResultInfo res_cupResult = null;
					if (!JsonHelper.FromJson<ResCupResultInfo>(userData, out res_cupResult))
					{
						Debug.Log("error");
						return false;
					}
					// The parsed ResCupResultInfo is copied into the CupResultInfo created above,
					// which is the form CupRankingInfo takes.
					cupResult.Convert(res_cupResult);
					// 個人順位.
					int personalRanking = 0;
					if (!GetData(dicData, "phase_ranking", out personalRanking))
					{
						Debug.Log("error ranking");
						return false;
					}
					int leagueRanking = 0;
					if (!GetData(dicData, "league_ranking", out leagueRanking))
					{
						Debug.Log("error league_ranking");
						return false;
					}
					// フレンドステータス.
					int? friendStatus = 0;
					if (!JsonUtility.GetData(dicData, "friend_status", out friendStatus))
					{
						Debug.Log("error friend_status");
						return false;
					}
					// A friend_status with no value becomes 0.
					int friend_status = (friendStatus.HasValue == true ? friendStatus.Value : 0);

					rankingList.Add(new CupRankingInfo(userUtil, cupResult, personalRanking, leagueRanking, friend_status));
				}
			}
			Debug.Log("RankingList: " + rankingList.Count);
			// RankingList is assigned only after every entry has parsed, so callers never see a
			// partly built list.
			RankingList = rankingList;

			return true;
		}
	}
}
