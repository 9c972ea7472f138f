/*
 * Declares legend mission rows, each numbered within a circle, with up to four mission types, a
 * reward and nickname ratios. The manager fetches one mission by circle and number, or counts a
 * circle's missions.
 */
using System;
using UnityEngine;

using DataBase;

[System.Serializable]
public class LegendMissionsData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int legend_circle_id;
	public readonly string description;
	public readonly int mission_number;
	public readonly int mission_type_id1;
	public readonly int mission_type_id2;
	public readonly int mission_type_id3;
	public readonly int mission_type_id4;
	public readonly int achivement_number;
	public readonly int adjustment_value;
	public readonly int item_id;
	public readonly int cnt;
	public readonly int nickname_id1_ratio;
	public readonly int nickname_id2_ratio;
	public readonly int nickname_id3_ratio;
	public readonly int nickname_id4_ratio;

	private		LegendMissionsData(){}

	protected LegendMissionsData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}

}

public class LegendMissionsDataManager : DataBase.ManagerBase<LegendMissionsDataManager, LegendMissionsData>
{
	public LegendMissionsDataManager() : base("legend_missions", 1)
	{
	}

	/// <summary>
	/// Both legend_circle_id and mission_number must match. Circle 2, stage 3 finds only the row
	/// (2, 3); the first match is returned, and null if there is none.
	/// </summary>
	public static LegendMissionsData GetStageData( int circle_num , int stage_num )
	{
		foreach( var data in AllData )
		{
			if(data.legend_circle_id == circle_num && data.mission_number == stage_num) { return data; }
		}
		return null;
	}

	/// <summary>
	/// Counts rows with this legend_circle_id: a circle with missions 1 to 5 gives 5, and an
	/// unknown circle gives 0.
	/// </summary>
	public static int GetStageCnt( int circle_num )
	{
		var cnt = 0;
		foreach( var data in AllData )
		{
			if(data.legend_circle_id == circle_num) { cnt ++; }
		}
		return cnt;
	}

}
