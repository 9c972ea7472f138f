/*
 * A read-only record linking a tactical training id to an item id and count; only the record and
 * its constructors are defined here.
 */
using System;

using System.Runtime.Serialization;      // Serializable属性を使う場合のみ必要

using DataBase;

[Serializable]
public class TacticalTrainingRewardData : DataBasis
{
	public readonly int id;
	public readonly int tactical_training_id;
	public readonly int item_id;
	public readonly int item_count;

	TacticalTrainingRewardData() {}
	protected TacticalTrainingRewardData(SerializationInfo info, StreamingContext context)
	{
	    SerializeHelper.Constructor(this, info, context);
	}
}
