/*
 * Holds the club-name rows and picks the ones usable for a given name part, where rows marked BOTH
 * fit any part.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;


public class ClubNameDataManager : DataBase.ManagerBase<ClubNameDataManager, ClubNameData>
{
	public ClubNameDataManager () : base ("club_names", 1)
	{

	}

	public static ClubNameData[] GetData (ClubNameData.TYPE _type)
	{
		List<ClubNameData>		list = new List<ClubNameData>();

		foreach (ClubNameData data in AllData) {
			// BOTH rows are always kept, so asking for BOTH itself returns only the BOTH rows;
			// matches keep table order.
			if (_type == data.type_id || ClubNameData.TYPE.BOTH == data.type_id) {
				list.Add(data);
			}
		}

		return list.ToArray();
	}
}

[System.Serializable]
public class ClubNameData : DataBase.DataBasis
{
	public enum TYPE
	{
		BOTH = 0,	// 全部
		HEAD = 1,	// 頭
		BACK = 2,	// 後
		/// <summary>
		/// BTM has the same value as BACK, so the two compare equal.
		/// </summary>
		BTM = BACK,	// 末尾
	}
	
	#region Database

	readonly public int id;
	readonly public TYPE type_id;
	readonly public string name;

	private ClubNameData ()
	{
		// empty
	}

	protected ClubNameData (SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor (this, info, context);
	}
	#endregion
}
