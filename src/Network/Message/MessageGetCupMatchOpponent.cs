/*
 * Requests the opponent and the player's standings for one cup schedule, and exposes them as
 * read-only properties once the reply arrives. The constructor stores the schedule ID. SendContent
 * appends it as cup_schedule_id to the standard URL, and CallbackNetworkContent fills the
 * properties from the reply. On failure only the four status flags are set. On success the
 * opponent and then five counters are read in a fixed order, and a missing field stops the parse
 * with false, so properties read before it keep their new values and later ones keep their
 * defaults.
 */
using System.Collections.Generic;
using System.Collections;

using ICSharpCode.SharpZipLib.GZip;


namespace Network
{
	public class MessageGetCupMatchOpponent : Message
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

		public MessageGetCupMatchOpponent(int schedule_id, Callback callback)
			: base(Command.GetCupMatchOpponent, callback)
		{
			Opponent = null;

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
				// Each flag is true only when the status code matches it, so at most one is set,
				// and a caller can tell why the request failed from the flags alone.
				IsCupNotOpen = (statusCode == StatusCode.CUP_NOT_OPEN);
				IsPassedByDefault = (statusCode == StatusCode.USER_PASSED_BY_DEFAULT);
				IsNotJoinedCup = (statusCode == StatusCode.USER_NOT_JOINED_CUP);
				IsNotReachedPhase = (statusCode == StatusCode.USER_NOT_REACHED_PHASE);
				return false;
			}
			OpponentData opponent;
			if (!JsonHelper.FromJson(data, out opponent, "opponent"))
			{
				return false;
			}
			// Opponent is assigned before the counters are read, so a later failure returns false
			// with Opponent already set.
			Opponent = opponent;

			int? rank = 0;
			if (!JsonUtility.GetData(data, "ranking", out rank))
			{
				return false;
			}
			// A value that GetData returns without content becomes 0 rather than failing the
			// parse. The same rule applies to the four counters below.
			Rank = (rank.HasValue == true ? rank.Value : 0);

			int? win = 0;
			if (!JsonUtility.GetData(data, "win_count", out win))
			{
				return false;
			}
			WinCount = (win.HasValue == true ? win.Value : 0);

			int? lose = 0;
			if (!JsonUtility.GetData(data, "lose_count", out lose))
			{
				return false;
			}
			LoseCount = (lose.HasValue == true ? lose.Value : 0);

			int? draw = 0;
			if (!JsonUtility.GetData(data, "draw_count", out draw))
			{
				return false;
			}
			DrawCount = (draw.HasValue == true ? draw.Value : 0);

			int? diff = 0;
			if (!JsonUtility.GetData(data, "goal_diff", out diff))
			{
				return false;
			}
			ScoreDiff = (diff.HasValue == true ? diff.Value : 0);

			return true;
		}
	}
}
