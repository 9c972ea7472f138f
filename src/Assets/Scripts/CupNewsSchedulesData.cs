/*
 * Holds dated cup-schedule news rows and returns the first one active at a given time, using the
 * same offset-shifted window test as the other cup news tables.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;


public class CupNewsSchedulesDataManager : DataBase.ManagerBase<CupNewsSchedulesDataManager, CupNewsSchedulesData>
{
	public CupNewsSchedulesDataManager () : base ("cup_news_schedules", 1)
	{
		
	}
	
	public static CupNewsSchedulesData GetData (DateTime _date)
	{
		foreach (CupNewsSchedulesData data in AllData) {
			// Both bounds are shifted by the parsed TIME_DIFFERENCE offset before comparing; the
			// window includes its start but not its end, and null comes back when no row covers
			// the time.
			TimeSpan	from_start 	= _date - DateTime.Parse (data.start_at).Add (TimeSpan.Parse (PlayerPrefs.GetString ("TIME_DIFFERENCE")));	
			TimeSpan	to_end 	= DateTime.Parse (data.end_at).Add (TimeSpan.Parse (PlayerPrefs.GetString ("TIME_DIFFERENCE"))) - _date;	// 残り時間
			
			if (from_start.TotalSeconds >= 0 && to_end.TotalSeconds > 0) {
				return data;
			}
		}
		
		return null;
	}
}

[System.Serializable]
public class CupNewsSchedulesData : DataBase.DataBasis
{
	#region Database

	readonly public int id;
	readonly public string description;
	readonly public string url;
	readonly public string sta_url;
	
	readonly public string start_at;
	readonly public string end_at;
	
	private CupNewsSchedulesData ()
	{
		// empty
	}

	protected CupNewsSchedulesData (SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor (this, info, context);
	}
	#endregion
}
