/*
 * Holds one terms-of-use paragraph as an id and its text. The protected constructor fills both
 * readonly fields from serialized data through SerializeHelper.
 */
using System;
using System.Runtime.Serialization;

/// <summary>
/// 利用規約の１段落
/// </summary>
[Serializable]
public class UseAgreementData : DataBase.DataBasis
{
	public readonly int id;
	public readonly string text;

	//キャスト用
	private UseAgreementData()
	{
	}

	//逆シリアライズ用コンストラクタ
	protected UseAgreementData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
