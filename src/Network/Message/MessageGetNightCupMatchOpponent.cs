/*
 * Requests the opponent for the given night cup schedule, together with the player's standing in
 * it. On success the opponent object and five counters are read from the reply. On failure the
 * status code becomes four flags that tell callers why no opponent was returned.
 */
using System.Collections.Generic;

namespace Network
{
	public class MessageGetNightCupMatchOpponent : Message
	{
		public int ScheduleID { get; private set; }

		public OpponentData Opponent { get; private set; }
		public int Rank { get; private set; }
		public int WinCount { get; private set; }
		public int LoseCount { get; private set; }
		public int DrawCount { get; private set; }
		public int ScoreDiff { get; private set; }

		public bool IsCupNotOpen { get; private set; }
		public bool IsPassedByDefault { get; private set; }
		public bool IsNotJoinedCup { get; private set; }
		public bool IsNotReachedPhase { get; private set; }

		public MessageGetNightCupMatchOpponent (int schedule_id, Callback callback) 
			: base(Command.GetNightCupMatchOpponent, callback)
		{
			// Opponent stays null until a successful reply is parsed.
			this.Opponent = null;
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
				// Each flag compares against a single status code, so at most one of them is true;
				// any other failure code leaves all four false.
				this.IsCupNotOpen = (statusCode == StatusCode.CUP_NOT_OPEN);
				this.IsPassedByDefault = (statusCode == StatusCode.USER_PASSED_BY_DEFAULT);
				this.IsNotJoinedCup = (statusCode == StatusCode.USER_NOT_JOINED_CUP);
				this.IsNotReachedPhase = (statusCode == StatusCode.USER_NOT_REACHED_PHASE);
				return false;
			}

			// 対戦相手のデータの取得.
			OpponentData opponentData;
			if(!JsonHelper.FromJson<OpponentData>(data,out opponentData,"opponent"))
			{
				Debug.Log("error");
				return false;
			}
			this.Opponent = opponentData;

			// Each counter is read as a nullable int and null becomes 0. For example, a null
			// ranking gives Rank 0, while a missing "ranking" key still fails the call.
			int? rank = 0;
			if(!JsonUtility.GetData(data, "ranking", out rank)) 
			{
				Debug.Log("error");
				return false;
			}
			this.Rank = (rank != null) ? rank.Value : 0;

			int? winCount = 0;
			if(!JsonUtility.GetData(data, "win_count", out winCount)) 
			{
				Debug.Log("error");
				return false;
			}
			this.WinCount = (winCount != null) ? winCount.Value : 0;

			int? loseCount = 0;
			if(!JsonUtility.GetData(data, "lose_count", out loseCount)) 
			{
				Debug.Log("error");
				return false;
			}
			this.LoseCount = (loseCount != null) ? loseCount.Value : 0;

			int? drawCount = 0;
			if(!JsonUtility.GetData(data, "draw_count", out drawCount)) 
			{
				Debug.Log("error");
				return false;
			}
			this.DrawCount = (drawCount != null) ? drawCount.Value : 0;

			int? scoreDiff = 0;
			if(!JsonUtility.GetData(data, "goal_diff", out scoreDiff)) 
			{
				Debug.Log("error");
				return false;
			}
			this.ScoreDiff = (scoreDiff != null) ? scoreDiff.Value : 0;

			return true;
		}
	}
}
