/*
 * Declares legend mission type rows (text and a nickname id string), a plain class with the same
 * three fields, and a manager with an id lookup.
 */
using System;
using UnityEngine;

using DataBase;

[System.Serializable]
public class LegendMissionTypesData : DataBase.DataBasis
{
	public readonly int id;
	public readonly string text;
	public readonly string nickname_id;

	private		LegendMissionTypesData(){}

	protected LegendMissionTypesData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}

}

/// <summary>
/// Public, writable fields with no serialization constructor, unlike the readonly table row above.
/// </summary>
public class MissionTypeData
{
    public int id;
    public string text;
    public string nickname_id;
    public MissionTypeData()
    {
    }
}

public class LegendMissionTypesDataManager : DataBase.ManagerBase<LegendMissionTypesDataManager, LegendMissionTypesData>
{
	public LegendMissionTypesDataManager() : base("legend_mission_types", 1)
	{
	}

	/// <summary>
	/// Linear search by id; null when absent.
	/// </summary>
	public static LegendMissionTypesData GetData( int _id )
	{
		foreach( var data in AllData )
		{
			if(data.id == _id ) { return data; }
		}
		return null;
	}

}
