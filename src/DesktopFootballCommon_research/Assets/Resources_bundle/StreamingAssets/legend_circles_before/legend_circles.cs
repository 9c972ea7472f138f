/*
 * Declares legend circle rows, one per circle of a legend schedule, carrying its cost, rewards and
 * up to three skills with ratios. The manager offers two linear lookups: by row id, and from a
 * schedule id to a circle id.
 */
using System;
using UnityEngine;

using DataBase;

[System.Serializable]
public class LegendCirclesData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int legend_schedule_id;
	public readonly string description;
	public readonly int circle_number;
	public readonly int adjustment_value;
	public readonly int legend_point_cost;
	public readonly int award_win_supporter_cnt;
	public readonly int award_lose_supporter_cnt;
	public readonly int award_draw_supporter_cnt;
	public readonly int award_game_point;
	public readonly int award_win_exp;
	public readonly int award_lose_exp;
	public readonly int award_draw_exp;
	public readonly int award_finish_exp;
	public readonly int skill_id1;
	public readonly int skill_id2;
	public readonly int skill_id3;
	public readonly int skill_id1_ratio;
	public readonly int skill_id2_ratio;
	public readonly int skill_id3_ratio;

	private		LegendCirclesData(){}

	protected LegendCirclesData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}

}

public class LegendCirclesDataManager : DataBase.ManagerBase<LegendCirclesDataManager, LegendCirclesData>
{
	public LegendCirclesDataManager() : base("legend_circles", 1)
	{
	}

	/// <summary>
	/// Returns the first row with this id, or null when none exists.
	/// </summary>
	public static LegendCirclesData GetData( int _id )
	{
        foreach( var data in AllData )
		{
			if(data.id == _id ) { return data; }
		}
        return null;
	}

	/// <summary>
	/// Returns the id of the first row, in AllData order, whose legend_schedule_id equals _id. If a
	/// schedule has circles 11, 12 and 13 listed in that order, only 11 comes back. 0 means no row
	/// matched.
	/// </summary>
	public static int GetCircleId( int _id )
	{
		foreach( var data in AllData )
		{
			if(data.legend_schedule_id == _id ) { return data.id; }
		}
		return 0;
    }
}
