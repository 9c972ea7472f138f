/*
 * Holds the club-phrase rows and lists those belonging to one category, in table order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;


public class ClubPhraseDataManager : DataBase.ManagerBase<ClubPhraseDataManager, ClubPhraseData>
{
	public ClubPhraseDataManager () : base ("club_phrases", 1)
	{

	}

	/// <summary>
	/// Returns an empty array, not null, when no row has the category, so callers can iterate the
	/// result directly.
	/// </summary>
	public static ClubPhraseData[] MakeList (int category)
	{
		List<ClubPhraseData>		list = new List<ClubPhraseData>();
		
		foreach (ClubPhraseData data in AllData) {
			if (data.category_id == category) {
				list.Add(data);
			}
		}

		return list.ToArray();
	}
}

[System.Serializable]
public class ClubPhraseData : DataBase.DataBasis
{
	#region Database

	readonly public int id;
	readonly public int category_id;
	readonly public string phrase;

	private ClubPhraseData ()
	{
		// empty
	}

	protected ClubPhraseData (SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor (this, info, context);
	}
	#endregion
}
