/*
 * Holds the night_cup_praise_texts rows, each mapping an inclusive rank range to a text, and looks
 * up the text of the first row whose range contains a given rank.
 */
using System;

using System.Runtime.Serialization;      // Serializable属性を使う場合のみ必要

using DataBase;

[Serializable]
public class NightCupPraiseTextsData : DataBasis
{
	public readonly int id;
	public readonly int rank_start;
	public readonly int rank_end;
	public readonly string text;
	

	NightCupPraiseTextsData() {}
	protected NightCupPraiseTextsData(SerializationInfo info, StreamingContext context)
	{
	    SerializeHelper.Constructor(this, info, context);
	}
}

#region Manager
public class NightCupPraiseTextsDataManager : ManagerBase<NightCupPraiseTextsDataManager, NightCupPraiseTextsData>
{
    public NightCupPraiseTextsDataManager() : base("night_cup_praise_texts"){}

    #region Get Custom
	/// <summary>
	/// _pahse_number is never read, so only the rank decides. Both bounds are inclusive: a row with
	/// rank_start 1 and rank_end 3 matches ranks 1, 2 and 3. A rank that no row covers returns
	/// null.
	/// </summary>
	public static string GetPraiseText(int _pahse_number, int _rank)
	{
		foreach(NightCupPraiseTextsData nightCupPraiseTextsData in AllData)
		{
			if(_rank >= nightCupPraiseTextsData.rank_start && _rank <= nightCupPraiseTextsData.rank_end)
			{
				return nightCupPraiseTextsData.text;
			}
		}
		return null;
	}
    #endregion
}
#endregion
