/*
 * Holds praise texts keyed by cup phase and rank range, and returns the text for one phase and
 * finishing rank.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;


public class CupPraiseTextsDataManager : DataBase.ManagerBase<CupPraiseTextsDataManager, CupPraiseTextsData>
{
	public CupPraiseTextsDataManager () : base ("cup_praise_texts", 1)
	{

	}

	public static string GetPraiseText (int _pahse_number, int _rank)
	{
		foreach (CupPraiseTextsData data in AllData) {
			if (data.phase_number == _pahse_number) {
				// Rank bounds are inclusive; the first row in table order with the phase and range
				// wins, and null is returned if none does.
				if (_rank >= data.rank_start && _rank <= data.rank_end) {
					return data.text;
				}
			}
		}

		return null;
	}
}

[System.Serializable]
public class CupPraiseTextsData : DataBase.DataBasis
{
	#region Database

	readonly public int id;
	readonly public int phase_number;
	readonly public int rank_start;
	readonly public int rank_end;
	readonly public string text;
	
	private CupPraiseTextsData ()
	{
		// empty
	}

	protected CupPraiseTextsData (SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor (this, info, context);
	}
	#endregion
}
