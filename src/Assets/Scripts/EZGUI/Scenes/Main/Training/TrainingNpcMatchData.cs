/*
 * One row that links a tactical training to its NPC club opponent. Its readonly fields are filled
 * by SerializeHelper when the record is deserialized.
 */
using System;
using System.Runtime.Serialization;

/// <summary>
/// 戦術トレーニングの試合相手（NPCクラブ）
/// </summary>
[Serializable]
public class TrainingNpcMatchData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int tactical_training_id;	// 戦術トレーニング
	public readonly int npc_club_id;			// 相手のNPCクラブ

	//キャスト用
	private TrainingNpcMatchData()
	{
	}

	//逆シリアライズ用コンストラクタ
	protected TrainingNpcMatchData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
