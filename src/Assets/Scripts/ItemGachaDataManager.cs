/*
 * Finds the item gacha running at a given time by checking each record's start and end, both
 * shifted by the stored time difference. IsOpen asks this for the current device time and reports
 * false when nothing is running.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// ItemGachaDataManager
/// </summary>
public class ItemGachaDataManager : DataBase.ManagerBase< ItemGachaDataManager, ItemGachaData >
{
	public ItemGachaDataManager( ) : base( "item_gacha", 1 ) { }
	
	/// <summary>
	/// アイテムガチャ開催中かどうか取得
	/// </summary>
	public static bool IsOpen()
	{
		return GetScheduleData( DateTime.Now) != null;
	}

	/// <summary>
	/// 指定日時に開催中のアイテムガチャを取得
	/// </summary>
	public static ItemGachaData GetScheduleData( DateTime _date)
	{
		foreach( ItemGachaData _value in AllData)
		{
			// Start is inclusive and end exclusive, as in GachaGroupData.IsInPeriod, but there is
			// no null check here, so every record needs both dates and a parsable
			// "TIME_DIFFERENCE". The first running record in AllData order wins.
			TimeSpan tsStart = _date - DateTime.Parse( _value.start_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
			TimeSpan tsEnd = DateTime.Parse( _value.end_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"))) - _date;
			if(tsStart.TotalSeconds >= 0 && tsEnd.TotalSeconds > 0)
				return _value;
		}
		return null;
	}
}
