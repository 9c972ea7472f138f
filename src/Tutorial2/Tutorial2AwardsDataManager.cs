/*
 * Finds the rewards for one Tutorial2 task by filtering every row of the "tutorial2_awards" table
 * on its task number.
 */
using System.Collections.Generic;

/// <summary>
/// チュートリアル2の課題の報酬を管理するクラス
/// </summary>
public class Tutorial2AwardsDataManager : DataBase.ManagerBase<Tutorial2AwardsDataManager, Tutorial2AwardData>
{
	public Tutorial2AwardsDataManager() : base("tutorial2_awards", 1) { }

	// 課題番号の報酬一覧
	public static Tutorial2AwardData[] GetAwards(int _tutorial2_id)
	{
		List<Tutorial2AwardData> list = new List<Tutorial2AwardData>();
		// Scans every row in AllData; a task number with no matching rows gives an empty array,
		// not null.
		foreach (Tutorial2AwardData data in AllData)
		{
			if (data.tutorial2_id == _tutorial2_id)
			{
				list.Add(data);
			}
		}
		return list.ToArray();
	}
}
