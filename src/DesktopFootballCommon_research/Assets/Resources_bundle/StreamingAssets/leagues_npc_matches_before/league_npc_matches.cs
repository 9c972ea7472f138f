/*
 * Declares NPC match rows linking a league and category to an NPC club, formation and weight. The
 * manager lists every row for one league.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DataBase;

[System.Serializable]
public class LeagueNpcMatchData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int league_id;
	public readonly int category_id;
	public readonly int possibility;
	public readonly int npc_club_id;
	public readonly int formation_id;

	private		LeagueNpcMatchData(){}

	protected LeagueNpcMatchData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}

}


public class LeagueNpcMatchDataManager : DataBase.ManagerBase<LeagueNpcMatchDataManager, LeagueNpcMatchData>
{
	public LeagueNpcMatchDataManager() : base("league_npc_matches", 1)
	{
	}

	/// <summary>
	/// Filters on league_id only; category_id and possibility play no part. The caller receives all
	/// of the league's candidates, or an empty array.
	/// </summary>
	public static LeagueNpcMatchData[] MakeList( int league )
	{
		List<LeagueNpcMatchData> dataList = new List<LeagueNpcMatchData>();

		foreach( var data in AllData )
		{
			if(data.league_id == league )
			{
				dataList.Add( data );
			}
		}
		return dataList.ToArray();
	}

}
