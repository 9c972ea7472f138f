/*
 * Feeds an area pick list whose first row is a "select area" prompt with data 0, followed by one
 * row per area.
 */
using UnityEngine;

public class CreateClubAreaListGenerator : ListGenerator
{
	private AreaData[] dataList = new AreaData[0];

	public CreateClubAreaListGenerator() : base(false)
	{
	}

	protected override int GetListCount ()
	{
		this.dataList = AreaDataManager.MakeList ();
		// Refreshes dataList here, so SetListItem relies on this count being taken first; the
		// extra row is the prompt.
		return dataList.Length + 1;
	}
	
	protected override void SetListItem (ref IUIListObject item)
	{
		int index = item.Index;
		if (index == 0) {
			item.Text = TextDataManager.Change ("C_CREATECLUB_LISTITEM_SELECT_AREA");
			item.Data = 0;
			return;
		}
		
		AreaData data = this.dataList [index - 1];
		item.Text = data.name;
		item.Data = data.id; // 地方ID
	}
}
