/*
 * Declares named match constants stored as text, converted after setup into int, long and float
 * forms, and a manager keyed by name with a lookup. A string built from the converted values is
 * kept so CheckHash can tell whether they changed after setup.
 */
using System;
using UnityEngine;

using DataBase;

[System.Serializable]
public class MatchConstantData : DataBase.DataBasis
{
	public readonly string name;
	public readonly string		value;
	public		string		 description;

	[NonSerialized]public string			stringValue;
	[NonSerialized]public int				intValue;
	[NonSerialized]public long				longValue;
	[NonSerialized]public float			floatValue;


	private		MatchConstantData(){}

	protected MatchConstantData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}

	public override void AfterSetup()
	{
		stringValue = value;
		// Each parse failure is swallowed and leaves that value as it was. "5000000000" fills
		// longValue, but the checked cast overflows, so intValue is left unchanged. "1.5" fails
		// the integer parse, and only floatValue becomes 1.5.
		try{longValue    = long.Parse(stringValue);intValue = checked((int)longValue);}catch(Exception){}
		try{floatValue   = float.Parse(stringValue);}catch(Exception){}
		description = string.Empty;
		// ハッシュ整合性チェックのための文字列の生成
		this.hashString = ConcatValues();
	}
	
	// 動的に生成するものは上書きしてはならない
	public override bool CheckHash()
	{
		// Rebuilds the string from the current values and compares it with the stored one. Value
		// "12" gives "121212", so changing any of the three afterwards makes this false.
		return this.hashString.Equals(ConcatValues());
	}
	// valueの要素を結合したものをAfterSetupとCheckHashで使用する
	public string ConcatValues()
	{
		return string.Format("{0}{1}{2}",this.intValue.ToString(),this.longValue.ToString(),this.floatValue.ToString());
	}

}

public class MatchConstantDataManager : DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>
{
	public MatchConstantDataManager() : base("match_constants", 1, keyName:"name" )
	{
	}

	/// <summary>
	/// Linear search by name; null when no row has it.
	/// </summary>
	public static MatchConstantData GetConstantData( string name )
	{
		foreach( var cData in AllData )
		{
			if(cData.name == name) { return cData; }
		}
		return null;
	}

}
