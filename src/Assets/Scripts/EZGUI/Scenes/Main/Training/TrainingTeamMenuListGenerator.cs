/*
 * Builds the team training menu list from all tactical training data ordered by rank, regrouped so
 * that each parent formation's entry is followed by the entries whose formation names it as
 * parent. SetList stores the states and the ordered array, then calls SetupList, and the base
 * class fills each row through GetListCount and SetListItem with the training id, data and state.
 */
using Linq = System.Linq;
using System.Collections.Generic;

public class TrainingTeamMenuListGenerator : ListGeneratorEx
{
	private TacticalTrainingData[] dataList = new TacticalTrainingData[0];

	private TacticalTrainingData[] temp = new TacticalTrainingData[0];

	/// <summary>
	/// States keyed by training id; a row shows state only when this is set.
	/// </summary>
	private Dictionary<int, TrainingTeamState> teamStates;

	public TrainingTeamMenuListGenerator() : base(false)
	{
	}

	public void SetList(Dictionary<int, TrainingTeamState> teamStates)
	{
		TacticalTrainingData[] listTemp = new TacticalTrainingData[0];
		this.teamStates = teamStates;
		dataList = TacticalTrainingDataManager.MakeList(0);
		List<TacticalTrainingData> list = Linq.Enumerable.ToList<TacticalTrainingData>(Linq.Enumerable.OrderBy<TacticalTrainingData, int>(dataList, p => p.rank_id));

		List<TacticalTrainingData> findTargetList = new List<TacticalTrainingData>();
		List<TacticalTrainingData> notFindTargetList = new List<TacticalTrainingData>();

		// マスターから調べる
		for(int i = 0; i < list.Count; i ++) {
			TacticalTrainingData tacTra = TacticalTrainingDataManager.Get(list[i].id);
			FormationData formationData = FormationDataManager.Get(tacTra.formation_id);
			// 親かどうか
			if(formationData.parent_id == formationData.id) {
				findTargetList.Add(tacTra);
			} else {
				notFindTargetList.Add(tacTra);
			}
		}

		// 子マスターは下から比較するのがベスト
		notFindTargetList.Reverse();

		// 他のマスターとの関係をチェックして正しい箇所にはめ込む
		for(int i = 0; i < notFindTargetList.Count; i ++) {
			// Children are inserted right after their parent, and the reversed order keeps rank
			// order: children A then B of P give P,B and then P,A,B. A child whose parent is not
			// in findTargetList is left out.
			FormationData notFindTarget = FormationDataManager.Get(notFindTargetList[i].formation_id);

			int fcnt = findTargetList.Count;
			for(int j = 0; j < findTargetList.Count; j ++) {
				FormationData findTarget = FormationDataManager.Get(findTargetList[j].formation_id);

				if(notFindTarget.parent_id == findTarget.id) {
					findTargetList.Insert((j + 1), notFindTargetList[i]);
					j ++;	// 挿入した要素は飛ばす
				}
			}
		}

		notFindTargetList.Clear();
		list.Clear();

		// 代入
		dataList = findTargetList.ToArray();

		SetupList();
    }

	protected override int GetListCount()
	{
		return dataList.Length;
	}

	protected override void SetListItem(ref IUIListObject item)
	{
		int index = item.Index;
		var data = dataList[index];
		((IEZDragDrop)item).Data = data.id;
		var listItem = (TrainingTeamMenuListItem)item;
		listItem.UpdateView(data);
		if (teamStates != null)
		{
			var team = teamStates[data.id];
			listItem.UpdateView(team);
		}
	}
}
