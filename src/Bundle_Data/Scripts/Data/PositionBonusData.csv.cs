/*
 * Holds the position_bonus rows: one float bonus per stat for a position_id, with a description.
 * The manager is constructed with position_id as a second argument. GetConstantData scans AllData
 * and returns the first row whose position_id matches, or null.
 */
using System;

using System.Runtime.Serialization;      // Serializable属性を使う場合のみ必要

using CsvHelperEx;
using DataBase;

[Serializable]
public class PositionBonusData : DataBasis
{
	public readonly int id;
	public readonly int position_id;
	public readonly string description;
	public readonly float kick;
	public readonly float heading;
	public readonly float speed;
	public readonly float toughness;
	public readonly float finish;
	public readonly float assist;
	public readonly float control;
	public readonly float defense;
	public readonly float stamina;

	/// <summary>
	/// These four NonSerialized value fields are not read from data and are never assigned here.
	/// </summary>
	[NonSerialized]
    public string  stringValue;
	[NonSerialized]
    public int     intValue;
	[NonSerialized]
    public long    longValue;
	[NonSerialized]
    public float   floatValue;

	PositionBonusData() {}
	protected PositionBonusData(SerializationInfo info, StreamingContext context)
	{
	    SerializeHelper.Constructor(this, info, context);
	}
}

#region Manager
public class PositionBonusDataManager : ManagerBase<PositionBonusDataManager, PositionBonusData>
{
    public PositionBonusDataManager() : base("position_bonus","position_id"){}

    #region Get Custom
	/// <summary>
	/// Searches by position_id, not by id. If two rows share a position, the earlier one in AllData
	/// wins.
	/// </summary>
	public static PositionBonusData GetConstantData(int position_id)
	{
		foreach(PositionBonusData pair in AllData)
		{
			if(pair.position_id == position_id) {
				return pair;
			}
		}
		return null;
	}
    #endregion
}
#endregion
