/*
 * Read-only master row holding a tip's id and text, filled from serialized data through
 * SerializeHelper; other classes cannot create one with new.
 */
using System;
using System.Runtime.Serialization;

/// <summary>
/// ヒント（読み込み中などに出す一言）
/// </summary>
[Serializable]
public class TipsData : DataBase.DataBasis
{
	public readonly int id;
	public readonly string text;

	//キャスト用
	private TipsData()
	{
	}

	//逆シリアライズ用コンストラクタ
	protected TipsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
