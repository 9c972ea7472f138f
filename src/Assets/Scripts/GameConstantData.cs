/*
 * A named constant stored as text. After loading, AfterSetup parses it into int, long and float
 * forms and saves their concatenation, so CheckHash can later tell whether those parsed values
 * were changed in memory.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable]
public class GameConstantData : DataBase.DataBasis 
{
	public readonly string	name;						// 定数名
	public readonly string	value;						// 値
	public	   string	description;				// 説明
	[NonSerialized]public			string	stringValue;				// 値（文字列）
	[NonSerialized]public			int	    intValue;	// 値（整数）
	[NonSerialized]public			long    longValue;	// 値（整数）
	[NonSerialized]public			float   floatValue;	// 値（浮動小数点）

	//キャスト用
	private GameConstantData()
	{
	}
	
	//逆シリアライズ用コンストラクタ
	protected GameConstantData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
	
	/// <summary>
	/// db読み込み直後呼び出し処理
	/// </summary>
	public override void AfterSetup()
	{
		stringValue = value;
		
		// Example: "5000000000" sets longValue, but the checked int cast overflows and intValue
		// stays unchanged (0 on a fresh record); text that is not an integer leaves both
		// unchanged.
		try { longValue	= long.Parse(stringValue);intValue = checked((int)longValue);} catch (Exception) {}
		// Float parsing is separate, so "1.5" sets floatValue to 1.5 while the integer fields keep
		// their earlier values.
		try { floatValue    = float.Parse(stringValue);						  }catch (Exception) {}
		
		description = string.Empty;

		// hashString belongs to the base class; here it snapshots the three parsed values for
		// CheckHash.
		hashString = ConcatValues();
	}
	
	public override bool CheckHash()
	{
		// Only the three numeric values are compared; stringValue and the other fields are not
		// covered.
		return hashString.Equals( ConcatValues() );
	}
	
	public string ConcatValues()
	{
		return string.Format( "{0}{1}{2}", intValue.ToString(), longValue.ToString(), floatValue.ToString() );
	}
}
