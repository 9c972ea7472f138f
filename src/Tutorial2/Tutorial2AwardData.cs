/*
 * Holds one reward row for a Tutorial2 task number, naming a footballer or an item with a count;
 * its values are filled in through SerializeHelper on deserialization.
 */
using System;
using System.Runtime.Serialization;

/// <summary>
/// チュートリアル2の課題の報酬（選手かアイテム）
/// </summary>
[Serializable]
public class Tutorial2AwardData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int tutorial2_id;		// 課題番号
	public readonly int footballer_id;		// 選手ID（0ならアイテム）
	public readonly int item_id;			// アイテムID
	public readonly int cnt;				// 個数

	//キャスト用
	private Tutorial2AwardData()
	{
	}

	//逆シリアライズ用コンストラクタ
	protected Tutorial2AwardData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
