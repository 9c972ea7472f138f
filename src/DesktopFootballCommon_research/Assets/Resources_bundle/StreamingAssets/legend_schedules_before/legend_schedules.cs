/*
 * Declares legend schedule rows and their manager. Each row stores its time window as strings,
 * flat uniform columns for field players and keeper, and eleven computer footballer ids. Times are
 * parsed and shifted on every use by a TIME_DIFFERENCE offset read from PlayerPrefs, so isOpening,
 * GetTimeSpanFromEnd and both date-string getters share that setting. AfterSetup turns the flat
 * uniform columns into two UniformAvatarInfomation objects, which SetUpLegendClubData hands to a
 * LegendClubData together with the name, emblem and footballer ids; setup therefore has to run
 * before conversion.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using DataBase;

[System.Serializable]
public class LegendScheduleData : DataBase.DataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly string description;
	public readonly int captain_id;
	public readonly int formation_id;
	public readonly int emblem_id;
	public readonly int max_circle;
	/// <summary>
	/// Parsed with DateTime.Parse, which follows the current culture, each time a window or date
	/// string is needed.
	/// </summary>
	public readonly string start_at;
	public readonly string end_at;
	public readonly int manager_flg;
	public readonly string manager_name;
	public readonly PlayerAvatarType	field_player_type;
	public readonly int field_shirt_id;
	public readonly int field_shirt_color_id;
	public readonly int field_pants_id;
	public readonly int field_pants_color_id;
	public readonly int field_socks_id;
	public readonly int field_socks_color_id;
	public readonly int field_shoes_id;
	public readonly int field_shoes_color_id;
	public readonly int field_gloves_id;
	public readonly int field_gloves_color_id;
	public readonly int field_number_id;	
	public readonly PlayerAvatarType	keeper_player_type;
	public readonly int keeper_shirt_id;
	public readonly int keeper_shirt_color_id;
	public readonly int keeper_pants_id;
	public readonly int keeper_pants_color_id;
	public readonly int keeper_socks_id;
	public readonly int keeper_socks_color_id;
	public readonly int keeper_shoes_id;
	public readonly int keeper_shoes_color_id;
	public readonly int keeper_gloves_id;
	public readonly int keeper_gloves_color_id;
	public readonly int keeper_number_id;	
	public readonly int pc_footballer_id1;
	public readonly int pc_footballer_id2;
	public readonly int pc_footballer_id3;
	public readonly int pc_footballer_id4;
	public readonly int pc_footballer_id5;
	public readonly int pc_footballer_id6;
	public readonly int pc_footballer_id7;
	public readonly int pc_footballer_id8;
	public readonly int pc_footballer_id9;
	public readonly int pc_footballer_id10;
	public readonly int pc_footballer_id_keeper;
	/// <summary>
	/// NonSerialized, so both stay unset after deserialization until AfterSetup builds them.
	/// </summary>
	[NonSerialized]public  UniformAvatarInfomation 	field_uniform;
	[NonSerialized]public  UniformAvatarInfomation 	keeper_uniform;
	public enum ManagerFlg { PLAYER = 0, MANAGER = 1 }	// manager_flg：選手か提督か
	
	private		LegendScheduleData(){}

	protected LegendScheduleData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}

	public bool isOpening( DateTime _date )
	{
		// Precondition: PlayerPrefs must hold a TIME_DIFFERENCE that TimeSpan.Parse accepts, such
		// as 09:00:00, or the parse throws. Start is inclusive and end exclusive. With start
		// 10:00, end 18:00 and offset 09:00, the window runs from 19:00 to 03:00 the next day:
		// exactly 19:00 is open, exactly 03:00 is not.
		var start = DateTime.Parse(start_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
		var end = DateTime.Parse(end_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));

		var start_ts = _date - start;
		var end_ts   = end - _date;
		if(start_ts.TotalSeconds >= 0 && end_ts.TotalSeconds > 0) { return true;}
		return false;
	}
	public TimeSpan GetTimeSpanFromEnd( DateTime _date )
	{
		var end = DateTime.Parse(end_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
		// Negative before the shifted end, positive after it: with end 18:00 and a date of 17:30,
		// the result is -00:30:00.
		return _date - end;
	}
	public string GetString_StartAt()
	{
		var start = DateTime.Parse(start_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
		// The text behind C_CUP_VALUE_DATE receives year, month, day, hour and minute as format
		// arguments 0 to 4.
		return string.Format(TextDataManager.Change("C_CUP_VALUE_DATE"),start.Year, start.Month, start.Day , start.Hour , start.Minute );
	}
	public string GetString_EndAt()
	{
		var end = DateTime.Parse(end_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
		return string.Format(TextDataManager.Change("C_CUP_VALUE_DATE"),end.Year, end.Month, end.Day , end.Hour , end.Minute );
	}
	public override void AfterSetup()
	{
		// Copies each field_* column, then each keeper_* column, into a fresh
		// UniformAvatarInfomation. These two objects are what SetUpLegendClubData passes on.
		field_uniform = new UniformAvatarInfomation();
		field_uniform.player_type   = field_player_type;
		field_uniform.shirt_id      = field_shirt_id     ;
		field_uniform.shirt_color_id= field_shirt_color_id ;
		field_uniform.pants_id      = field_pants_id     ;
		field_uniform.pants_color_id= field_pants_color_id ;
		field_uniform.socks_id      = field_socks_id     ;
		field_uniform.socks_color_id= field_socks_color_id ;
		field_uniform.shoes_id      = field_shoes_id     ;
		field_uniform.shoes_color_id= field_shoes_color_id ;
		field_uniform.gloves_id     = field_gloves_id    ;
		field_uniform.gloves_color_id= field_gloves_color_id;
		field_uniform.number_id = field_number_id;
		keeper_uniform = new UniformAvatarInfomation();
		keeper_uniform.player_type   = keeper_player_type;
		keeper_uniform.shirt_id      = keeper_shirt_id     ;
		keeper_uniform.shirt_color_id= keeper_shirt_color_id ;
		keeper_uniform.pants_id      = keeper_pants_id     ;
		keeper_uniform.pants_color_id= keeper_pants_color_id ;
		keeper_uniform.socks_id      = keeper_socks_id     ;
		keeper_uniform.socks_color_id= keeper_socks_color_id ;
		keeper_uniform.shoes_id      = keeper_shoes_id     ;
		keeper_uniform.shoes_color_id= keeper_shoes_color_id ;
		keeper_uniform.gloves_id     = keeper_gloves_id    ;
		keeper_uniform.gloves_color_id= keeper_gloves_color_id;
		keeper_uniform.number_id = keeper_number_id;
	}

	// クラブデータへコンバート
	public void SetUpLegendClubData( LegendClubData _pClub )
	{
		// pc_footballer_id1 to 10 and the keeper map one-to-one onto the club's footballer slots.
		// The uniforms are the ones AfterSetup built, so call it first.
		_pClub.id = id;
		_pClub.name = name;
		_pClub.description = description;
		_pClub.emblem_id = emblem_id;
		_pClub.field_uniform = field_uniform;
		_pClub.keeper_uniform = keeper_uniform;
		_pClub.footballer_id1 = pc_footballer_id1;
		_pClub.footballer_id2 = pc_footballer_id2;
		_pClub.footballer_id3 = pc_footballer_id3;
		_pClub.footballer_id4 = pc_footballer_id4;
		_pClub.footballer_id5 = pc_footballer_id5;
		_pClub.footballer_id6 = pc_footballer_id6;
		_pClub.footballer_id7 = pc_footballer_id7;
		_pClub.footballer_id8 = pc_footballer_id8;
		_pClub.footballer_id9 = pc_footballer_id9;
		_pClub.footballer_id10 = pc_footballer_id10;
		_pClub.footballer_id_keeper = pc_footballer_id_keeper;
	}
	
}


public class LegendScheduleDataManager : DataBase.ManagerBase<LegendScheduleDataManager, LegendScheduleData>
{
	public LegendScheduleDataManager() : base("legend_schedules", 1)
	{
	}

	/// <summary>
	/// Collects every row whose id equals _id, so with unique ids the array holds one schedule or
	/// none.
	/// </summary>
	public static LegendScheduleData[] MakeMatchList( int _id )
	{
		List<LegendScheduleData> dataList = new List<LegendScheduleData>();

		foreach( var data in AllData )
		{
			if(data.id == _id ) { dataList.Add( data ); }
		}
		return dataList.ToArray();
	}

	// 現在開催状態か
	public static LegendScheduleData GetOpeningData( DateTime _date )
	{
		// Returns the first schedule, in AllData order, whose window contains _date. Where windows
		// overlap, later ones are never returned; null means none is running.
		foreach( var data in AllData )
		{
            if(data.isOpening( _date ) ) { return data; }
		}
		return null;
	}
	

	/// <summary>
	/// Plain id lookup; null when absent.
	/// </summary>
	public static LegendScheduleData GetData( int _id )
	{
		foreach( var data in AllData )
		{
			if(data.id == _id ) { return data; }
		}
        return null;
	}

	/// <summary>
	/// Writes each row's id and captain_id as two log lines, with Unity rich-text color tags around
	/// the labels.
	/// </summary>
	public static void DataLog()
	{
		foreach( var data in AllData )
		{
			Debug.Log("<color=magenta>data.id</color> = " +data.id);
			Debug.Log("<color=magenta>data.captain_id</color> = " +data.captain_id);
        }

	}

}
