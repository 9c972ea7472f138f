/*
 * Declares night cup award rows, each covering an inclusive rank band within one schedule. The
 * manager returns every award a given rank earns in a given schedule and logs the query and the
 * hit count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DataBase;

[System.Serializable]
public class NightCupAwardData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int night_cup_schedule_id;
	public readonly int rank_start;
	public readonly int rank_end;
	public readonly int footballer_id;
	public readonly int item_id;
	public readonly int cnt;
    public readonly SHOW_TOP show_top;

    /// <summary>
    /// Takes the default numbering: NONE=0, LEFT=1, RIGHT=2.
    /// </summary>
    public enum SHOW_TOP
    {
        NONE,
        LEFT,
        RIGHT
    }

	private		NightCupAwardData(){}

	protected NightCupAwardData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}

}

public class NightCupAwardDataManager : DataBase.ManagerBase<NightCupAwardDataManager, NightCupAwardData>
{
	public NightCupAwardDataManager() : base("night_cup_awards", 1)
	{
	}

	/// <summary>
	/// Both bounds are inclusive, so rank 5 matches a row with rank_start 4 and rank_end 10 and
	/// also a row spanning 5 to 5. Overlapping bands therefore return several awards; no match
	/// gives an empty array.
	/// </summary>
	public static NightCupAwardData[] GetAwards( int _schedule_id , int _rank )
	{ 
        Debug.Log("NightCupAwardData schedule_id:" + _schedule_id + " rank:" + _rank);
		List<NightCupAwardData> dataList = new List<NightCupAwardData>();

		foreach( var data in AllData )
		{
			if(data.night_cup_schedule_id == _schedule_id && _rank >= data.rank_start && _rank <= data.rank_end)
			{
				dataList.Add( data );
			
			}
		}
		Debug.Log("Num:" + dataList.Count);
		return dataList.ToArray();
	}




}
