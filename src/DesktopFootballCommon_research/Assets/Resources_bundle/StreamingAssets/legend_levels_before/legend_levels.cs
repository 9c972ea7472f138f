/*
 * Declares legend level rows, each covering an inclusive player-power band and a reference legend
 * power. The manager maps a power to a level row or level number and measures how far a power lies
 * from a level's reference power.
 */
using System;
using UnityEngine;

using DataBase;

[System.Serializable]
public class LegendLevelsData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int level;
	public readonly string description;
	public readonly int min_player_power;
	public readonly int max_player_power;
	public readonly int legend_player_power;

	private		LegendLevelsData(){}

	protected LegendLevelsData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}


	/// <summary>
	/// Inclusive band: with min 100 and max 199, both 100 and 199 qualify but 200 does not.
	/// </summary>
	public bool GetAdequate( int pow )
	{
		if(pow >= min_player_power && pow <= max_player_power) { return true; }
		return false;
	}
}

public class LegendLevelsDataManager : DataBase.ManagerBase<LegendLevelsDataManager, LegendLevelsData>
{
	public LegendLevelsDataManager() : base("legend_levels", 1)
	{
	}

	/// <summary>
	/// First row whose band holds pow, so an earlier row wins where bands overlap; null when pow is
	/// outside every band.
	/// </summary>
	public static LegendLevelsData GetAdequateData( int pow )
	{
		foreach( var data in AllData )
		{
			if(data.GetAdequate( pow )) { return data; }
		}
		return null;
	}

	public static LegendLevelsData GetData( int _id )
	{
        foreach( var data in AllData )
		{
			if(data.id == _id ) { return data; }
		}
        return null;
	}

	/// <summary>
	/// Same search, but yields the level number, with 1 when no band matches.
	/// </summary>
	public static int GetLegendLevel( int pow )
	{
        foreach( var data in AllData )
		{
            if(data.GetAdequate(pow)) { return data.level; }
        }
        return 1;
    }

    // 区分の整合性補正値
    public static int GetCorrectionValue(int _level, int _pow)
    {
        // Absolute difference: with a legend power of 500, pow 420 gives 80 and pow 560 gives 60.
        // An unknown level makes the reference 0.
        int _d = GetLegendPower(_level);
        if (_d > _pow) { return _d - _pow; }
        else if (_d < _pow) { return _pow - _d; }
        return 0;
    }

    /// <summary>
    /// Returns legend_player_power of the first row with this level, or 0 if none.
    /// </summary>
    public static int GetLegendPower( int level )
    {
        foreach( var data in AllData )
        {
            if(data.level == level) { return data.legend_player_power; }
        }
        return 0;
    }

}
