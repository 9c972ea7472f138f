/*
 * Declares banned-word rows and a manager that checks a string against all of them.
 */
using System;
using UnityEngine;

using DataBase;

[System.Serializable]
public class NgWordData : DataBase.DataBasis
{
	public readonly string word;

	private		NgWordData(){}

	protected NgWordData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}

}

public class NgWordDataManager : DataBase.ManagerBase<NgWordDataManager, NgWordData>
{
	public NgWordDataManager() : base("ng_words", 1)
	{
	}

    /// <summary>
    /// Case-insensitive ordinal substring match: with the word "bad", "BadGuy" fails. The first hit
    /// is logged and ends the scan with false; no hit returns true.
    /// </summary>
    public static bool IsValid( string str )
    {
		var bValid = true;
        foreach( var ngWd in AllData )
		{
            if(0 <= str.IndexOf( ngWd.word , System.StringComparison.OrdinalIgnoreCase )) {  
				Debug.Log("NgWordCheck hit=[" + ngWd.word + "] str=[" + str + "]" );
				bValid = false;
				break;
			}
		}
		return bValid;
    }

}
