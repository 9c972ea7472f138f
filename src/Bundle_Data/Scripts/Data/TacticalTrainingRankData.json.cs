/*
 * Holds the tactical_training_ranks rows, each with a next_id that points at the following rank.
 * Each row's AfterSetup sets isSecret from its id. The manager's AfterSetup then works out, for
 * every rank, which rank leads to it.
 */
using System;

using System.Runtime.Serialization;      // Serializable属性を使う場合のみ必要

using DataBase;

[Serializable]
public class TacticalTrainingRankData : DataBasis
{
		/// <summary>
		/// Ranks with an id of 5 or more count as secret.
		/// </summary>
		public static readonly int RANK_SECRET = 5;

	public readonly int id;
	public readonly int next_id;
	public readonly string name;

	[NonSerialized]
	[JsonNonSerializedAttribute]
	public int	unlockCriteria;
	[NonSerialized]
	[JsonNonSerializedAttribute]
	public bool	isSecret;

	TacticalTrainingRankData() {}
	protected TacticalTrainingRankData(SerializationInfo info, StreamingContext context)
	{
	    SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
            base.AfterSetup();

		// An id of 4 gives false, and 5 or 6 gives true.
		this.isSecret = this.id >= RANK_SECRET;
	}
}

#region Manager
public class TacticalTrainingRankDataManager : ManagerBase<TacticalTrainingRankDataManager, TacticalTrainingRankData>
{
    public TacticalTrainingRankDataManager() : base("tactical_training_ranks"){}

	/// <summary>
	/// Each rank takes the id of the first row whose next_id equals its own id. If rank 1 has
	/// next_id 2, rank 2 gets an unlockCriteria of 1, and a rank that nothing points to gets 0.
	/// Every row is compared with every other row, so the work grows with the square of the row
	/// count.
	/// </summary>
	public override void AfterSetup()
	{
		foreach(var e in AllData)
		{
			int id = 0;
			foreach(var a in AllData)
			{
				if(a.next_id == e.id)
				{
					id = a.id;
					break;
				}
			}
			e.unlockCriteria = id;
		}
	}
}
#endregion
