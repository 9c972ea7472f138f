/*
 * Holds footballer level rows by group id, keeping regular and extra levels apart. It derives the
 * maximum level of each kind per group and fetches the row for an exact group, level and extra
 * flag.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;


public class FootballerLevelDataManager : DataBase.ManagerBase<FootballerLevelDataManager, FootballerLevelData>
{
	public FootballerLevelDataManager () : base ("footballer_levels", 1)
	{

	}

	public int	GroupMax { get; private set; }
	public int[]	LevelMax { get; private set; }
	public int[]	ExLevelMax { get; private set; }

	public override void AfterSetup ()
	{
		GroupMax = 0;
		foreach (var data in AllData) {
			if (GroupMax < data.group_id)	GroupMax = data.group_id;
		}

		// The arrays are indexed directly by group id, so ids must run from 0 to GroupMax; groups
		// 1 and 2 give length 3, with slot 0 left at 0.
		LevelMax = new int[GroupMax + 1];
		foreach (var data in AllData) {
			if (data.is_extra_level == 0) {
				int g = data.group_id;
				if (LevelMax [g] < data.level)	LevelMax [g] = data.level;
			}
		}

		ExLevelMax = new int[GroupMax + 1];
		foreach (var data in AllData) {
			// Only is_extra_level values 0 and 1 are counted, each in its own array.
			if (data.is_extra_level == 1) {
				int g = data.group_id;
				if (ExLevelMax [g] < data.level)	ExLevelMax [g] = data.level;
			}
		}
	}

	public static FootballerLevelData Get (int group, int level, int is_extra_level = 0)
	{
		foreach (var data in AllData) {
			if (data.group_id == group && data.level == level && data.is_extra_level == is_extra_level)	return data;
		}

		// Scans every row linearly and throws rather than returning null when nothing matches.
		throw new System.Exception ("not found data. group=" + group + " level=" + level);
	}
}

[System.Serializable]
public class FootballerLevelData : DataBase.DataBasis
{
	#region Database

	readonly public int id; // id
	readonly public int group_id; // グループid
	readonly public int level; // レベル
	readonly public int is_extra_level; // レジェンドレベルかどうか
	readonly public int experience; // 必要経験値
	readonly public int bonus_point; // 獲得ボーナスポイント

	private FootballerLevelData ()
	{
		// empty
	}

	protected FootballerLevelData (SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor (this, info, context);
	}
	#endregion
}
