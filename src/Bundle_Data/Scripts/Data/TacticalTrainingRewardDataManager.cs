/*
 * Manager for the "tactical_training_rewards" table. Its static Get hides the base lookup and
 * returns every reward row for one tactical training id.
 */
using System.Collections.Generic;

using DataBase;

#region Manager
public class TacticalTrainingRewardDataManager : ManagerBase<TacticalTrainingRewardDataManager, TacticalTrainingRewardData>
{
    public TacticalTrainingRewardDataManager() : base("tactical_training_rewards"){}

    #region Get Custom
	// 戦術トレーニングの報酬一覧
	public static new TacticalTrainingRewardData[] Get(int tactical_training_id)
	{
		List<TacticalTrainingRewardData> result = new List<TacticalTrainingRewardData>();
		// Linear scan in AllData order. When no row matches, the result is an empty array, not
		// null.
		foreach (TacticalTrainingRewardData data in AllData)
		{
			if (data.tactical_training_id == tactical_training_id)
			{
				result.Add(data);
			}
		}
		return result.ToArray();
	}
    #endregion
}
#endregion
