/*
 * Declares the read-only row type for one league's cost, promotion score and per-result rewards,
 * with a manager that adds nothing to its base.
 */
using System;
using UnityEngine;

using DataBase;

[System.Serializable]
public class LeagueData : DataBase.DataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly string description;
	public readonly int match_point_cost;
	public readonly int promotion_score;
	public readonly int image_id;
	public readonly int user_match_cnt;
	public readonly int award_win_supporter_cnt;
	public readonly int award_lose_supporter_cnt;
	public readonly int award_draw_supporter_cnt;
	public readonly int award_game_point;
	public readonly int award_win_exp;
	public readonly int award_lose_exp;
	public readonly int award_draw_exp;
	public readonly int award_finish_exp;
	/// <summary>
	/// Same value that LeagueAwardDataManager.MakeList compares against, so it selects this
	/// league's award rows.
	/// </summary>
	public readonly int award_id;
	
	/// <summary>
	/// Private: rows can't be made with new outside the class; deserialization goes through the
	/// protected constructor.
	/// </summary>
	private		LeagueData(){}

	protected LeagueData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}

}

public class LeagueDataManager : DataBase.ManagerBase<LeagueDataManager, LeagueData>
{
	public LeagueDataManager() : base("leagues", 1)
	{
	}
}
