/*
 * Holds the rows of the night_cup_news_schedules table as read-only records, and finds the row
 * whose time window contains a given moment. GetData walks AllData in order. For each row it
 * shifts start_at and end_at by the TimeSpan stored in PlayerPrefs under TIME_DIFFERENCE, then
 * returns the first row that has started and not yet ended.
 */
using System;

using System.Runtime.Serialization;      // Serializable属性を使う場合のみ必要

using UnityEngine;
using DataBase;

[Serializable]
public class NightCupNewsScheduleData : DataBasis
{
	public readonly int id;
	public readonly string description;
	public readonly string url;
	public readonly string sta_url;
	public readonly string start_at;
	public readonly string end_at;
	

	NightCupNewsScheduleData() {}
	protected NightCupNewsScheduleData(SerializationInfo info, StreamingContext context)
	{
	    SerializeHelper.Constructor(this, info, context);
	}
}

#region Manager
public class NightCupNewsScheduleDataManager : ManagerBase<NightCupNewsScheduleDataManager, NightCupNewsScheduleData>
{
    public NightCupNewsScheduleDataManager() : base("night_cup_news_schedules"){}

    #region Get Custom
    public static NightCupNewsScheduleData GetData(DateTime _date)
    {
		foreach(NightCupNewsScheduleData pair in AllData)
		{
			// Both bounds are parsed and shifted again on every pass of the loop. If the stored
			// TIME_DIFFERENCE text is not a valid TimeSpan, TimeSpan.Parse throws.
			TimeSpan timeFromStart = _date - DateTime.Parse(pair.start_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
			TimeSpan timeFromEnd = DateTime.Parse(pair.end_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"))) - _date;
			// Start is inclusive and end is exclusive. With a shifted window of 20:00 to 22:00, a
			// _date of 20:00:00 matches and 22:00:00 does not. When windows overlap, the earlier
			// row in AllData wins, and null comes back when no row matches.
			if(timeFromStart.TotalSeconds >= 0 && timeFromEnd.TotalSeconds > 0)
			{
				return pair;
			}
		}
		return null;
    }
    #endregion
}
#endregion
