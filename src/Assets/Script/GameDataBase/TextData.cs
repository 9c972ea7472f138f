/*
 * One text record that pairs a lookup key with its Japanese string. Both readonly fields are
 * filled by SerializeHelper during deserialization.
 */
using System;
using System.Runtime.Serialization;

/// <summary>
/// テキスト１件（キーと日本語の文）
/// </summary>
[Serializable]
public class TextData : DataBase.DataBasis
{
	public readonly string key;
	public readonly string jp;

	//キャスト用
	private TextData()
	{
	}

	//逆シリアライズ用コンストラクタ
	protected TextData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
