/*
 * Declares title phrase rows grouped by category, and a standalone class, not derived from
 * ManagerBase, whose list methods don't read that table.
 */
using System;
using UnityEngine;

using DataBase;

[System.Serializable]
public class LegendTitleSelectData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int category_id;
	public readonly string phrase;

	private		LegendTitleSelectData(){}

	protected LegendTitleSelectData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}

}

public class LegendTItleCommentDataManager
{
	public LegendTItleCommentDataManager()
	{
	}

	public static LegendTitleSelectData[] MakeList( int category )
	{
		return null;
	}

	public static string[] _D_MakeList( int category )
	{
		// Range on ints excludes its upper bound, so the array holds 10 to 19 entries. Entry 0
		// ends in "@ " and every other entry ends with the current time.
		var list = new string[UnityEngine.Random.Range(10, 20)];
		for(var i=0;i<list.Length;i++)
		{
			if(i == 0) { list[i] = "Category--" + i + "@ "; }
			else { list[i] = "Category--" + i + "@" + DateTime.Now.ToLongTimeString(); }
		}
		return list;
	}
}
