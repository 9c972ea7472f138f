/*
 * Holds league award rows, each giving a footballer, item and count under an award id. The manager
 * picks out all rows of one award group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DataBase;

[System.Serializable]
public class LeagueAwardData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int award_id;
	public readonly int footballer_id;
	public readonly int item_id;
	public readonly int cnt;

	private		LeagueAwardData(){}

	protected LeagueAwardData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}

}

public class LeagueAwardDataManager : DataBase.ManagerBase<LeagueAwardDataManager, LeagueAwardData>
{
	public LeagueAwardDataManager() : base("league_awards", 1)
	{
	}

	/// <summary>
	/// The argument is compared with award_id, not with a row's id. Passing a LeagueData.award_id
	/// value such as 3 returns every row with award_id 3; none gives an empty array.
	/// </summary>
	public static LeagueAwardData[] MakeList( int league )
	{
		List<LeagueAwardData> dataList = new List<LeagueAwardData>();

		foreach( var data in AllData )
		{
			if(data.award_id == league )
			{
				dataList.Add( data );
			}
		}
		return dataList.ToArray();
	}


}
