/*
 * Holds the club-level table rows and derives the highest level among them. Each row uses its
 * level as its id and can load the background texture it names from Resources.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;


public class ClubLevelDataManager : DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>
{
	public ClubLevelDataManager () : base ("club_levels", 1)
	{
	}

	public int	LevelMax { get; private set; }

	/// <summary>
	/// Scans every row and keeps the largest level, so LevelMax stays 0 when the table has no rows.
	/// </summary>
	public override void AfterSetup ()
	{
		LevelMax = 0;
		foreach (var data in AllData) {
			if (LevelMax < data.level)	LevelMax = data.level;
		}
	}
}

[System.Serializable]
public class ClubLevelData : DataBase.DataBasis
{
	public static readonly string RESOURCE_TEXTURE_PATH = "GUI/ClubhouseBack/";

	#region Database

	readonly public int id;
	readonly public int level;
	readonly public int supporter_cnt;
	readonly public int max_match_point;
	readonly public int max_training_point;
	readonly public int max_footballer_cnt;
	readonly public int max_legend_point;
	readonly public int background_id;
	readonly public int stadium_id;
	readonly public int max_friend_cnt;

	private ClubLevelData ()
	{
		// empty
	}

	protected ClubLevelData (SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor (this, info, context);
	}
	#endregion

	public override void AfterSetup ()
	{
		// Setup fails on the first row whose id differs from its level, so a row can be found by
		// level through its id.
		if (id != level) throw new System.Exception ("not match id=" + id + " level=" + level);
	}

	public Texture	LoadBackground ()
	{
		return LoadBackground (background_id);
	}

	public static Texture LoadBackground (int idnt)
	{
		string path = RESOURCE_TEXTURE_PATH;
		// Background id 0 picks the grid image; any other id is appended, so 3 gives
		// GUI/ClubhouseBack/bgClubhouse3.
		if (idnt == 0) {
			path += "bgGrid";
		} else {
			path = path + "bgClubhouse" + idnt;
		}

		var result = Resources.Load (path) as Texture;
		// A missing texture is logged and null is still returned, so callers must handle null.
		if (result == null) {
			Debug.LogError ("ClubLevelData#LoadBackground not found path=" + path);
		}
		return result;
	}
}
