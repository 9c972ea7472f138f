/*
 * Holds the tactical_trainings rows: rank, formation, requirement flag, targets, rewards and
 * display order. AfterSetup links each row to its TacticalTrainingRankData through rank_id, so the
 * rank table must be loaded first. The manager's MakeList returns the rows of one rank, or every
 * row, sorted by seq.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;      // Serializable属性を使う場合のみ必要

using DataBase;

[Serializable]
public class TacticalTrainingData : DataBasis
{
	public readonly int id;
	public readonly int rank_id;
	public readonly int formation_id;
	public readonly int is_required;
	public readonly string name;
	public readonly string description;
	public readonly int target_point;
	public readonly int training_point;
	public readonly int supporter_cnt;
	public readonly int max_supporter_cnt;
	public readonly int experience;
	public readonly int max_experience;
	public readonly int game_point;
	public readonly int max_game_point;
	public readonly int seq;

	[NonSerialized]
	[JsonNonSerializedAttribute]
	public TacticalTrainingRankData	rankData;

	TacticalTrainingData() {}
	protected TacticalTrainingData(SerializationInfo info, StreamingContext context)
	{
	    SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
            base.AfterSetup();

		rankData = TacticalTrainingRankDataManager.Get(this.rank_id);
	}
}

#region Manager
public class TacticalTrainingDataManager : ManagerBase<TacticalTrainingDataManager, TacticalTrainingData>
{
    public TacticalTrainingDataManager() : base("tactical_trainings"){}

    #region Get Custom
	
	/// <summary>
	/// A rank of 0 means no filter, so MakeList() returns every row. Any other value keeps only
	/// rows whose rank_id matches. Either way the result is sorted by seq in ascending order.
	/// </summary>
	public static TacticalTrainingData[] MakeList(int rank = 0)
	{
	List<TacticalTrainingData> result = new List<TacticalTrainingData>();
	    foreach (TacticalTrainingData pair in AllData)
	    {
	        if (rank == 0 || pair.rank_id == rank)
	        {
	            result.Add(pair);
	        }
	    }
	    result.Sort(delegate(TacticalTrainingData a, TacticalTrainingData b) {
	            return a.seq - b.seq;
	        });
	    return result.ToArray();
	}
	
    #endregion
}
#endregion
