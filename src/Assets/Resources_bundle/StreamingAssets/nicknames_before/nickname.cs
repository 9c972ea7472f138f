/*
 * Declares nickname rows (type and text) and a manager. Its setup logs every row, and a helper
 * joins several nickname texts into one string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DataBase;

[System.Serializable]
public class NicknameData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int nickname_type;
	public readonly string text;

	private		NicknameData(){}

	protected NicknameData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}

	public override string ToString ()
	{
		return string.Format (this.id + " " + this.nickname_type + " " + this.text, new object[0]);
	}

}

public class NicknameDataManager : DataBase.ManagerBase<NicknameDataManager, NicknameData>
{
	public	NicknameDataManager() : base("nicknames", 1)
	{
	}

	public override void AfterSetup()
	{
		// Runs the base setup first, then writes each row through the ToString override (id, type
		// and text separated by spaces) to the error log.
		base.AfterSetup();
		//テスト
		foreach(NicknameData func in AllData)
		{
			Debug.LogError(func);
		}
		return;
	}	
	
	/// <summary>
	/// Concatenates texts in list order with no separator. Ids [4, 9] give the text of 4 followed
	/// by the text of 9; an empty list returns an empty string.
	/// </summary>
	public static string GetNickname(List<int> nicknameIds)
	{
		string str = string.Empty;
		foreach(int num in nicknameIds)
		{	
			str += Get (num).text;
		}
		return str;
	}
}
