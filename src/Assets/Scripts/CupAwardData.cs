/*
 * Holds the cup reward rows and selects the rewards for a finishing rank in one cup schedule,
 * where each row covers an inclusive range of ranks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;


public class CupAwardDataManager : DataBase.ManagerBase<CupAwardDataManager, CupAwardData>
{
	public CupAwardDataManager () : base ("cup_awards", 1)
	{

	}

	public static CupAwardData[] GetAwards (int _schedule_id, int _rank)
	{
		Debug.Log ("CupAwardData schedule_id:" + _schedule_id + " rank:" + _rank);
		List<CupAwardData> 		list = new List<CupAwardData>();
		
		foreach (CupAwardData data in AllData) {
			// Both rank bounds are inclusive and several rows may match: with rank 3, a row for
			// ranks 1 to 5 and one for 3 to 3 are both returned.
			if (data.cup_schedule_id == _schedule_id && _rank >= data.rank_start && _rank <= data.rank_end) {
				list.Add(data);
			}
		}
		Debug.Log ("Num:" + list.Count);
		return list.ToArray();
	}
}

[System.Serializable]
public class CupAwardData : DataBase.DataBasis
{
	public enum SHOW_TOP
	{
		NONE 	= 0,	// 表示しない
		LEFT 	= 1,	// 左側に表示
		RIGHT 	= 2,	// 右側に表示
		OFF 	= NONE,	// 表示しない

	}
	#region Database

	readonly public int id;
	readonly public int cup_schedule_id;
	readonly public int rank_start;
	readonly public int rank_end;
	readonly public int footballer_id;
	readonly public int item_id;
	readonly public int cnt;
	/// <summary>
	/// Says on which side, if any, the award is shown; OFF equals NONE.
	/// </summary>
	readonly public SHOW_TOP show_top;

	private CupAwardData ()
	{
		// empty
	}

	protected CupAwardData (SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor (this, info, context);
	}
	#endregion
}
