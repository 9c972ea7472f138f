/*
 * Lists owned general items in a single cover flow and opens a child panel for the chosen one.
 * activate hands the list to the base panel and shows position 0, optionally preselecting a
 * specified item. deleteItem keeps the counts in mItemList current and, when an item is used up,
 * rebuilds the view one step back. The name, description and count for the selected entry come
 * from the item table together with mItemList.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemTabPanelItem : ItemTabPanel
{
	public override void activate(Dictionary<DataBase.DataBasis, int> itemList)
	{
		if (mPanelManager == null)
		{
			return;
		}

		base.activate(itemList);
		createCoverFlow(itemList, 0);

		if (mSpecifiedItemId > 0)
		{
			StartCoroutine(forceSelectItem(mSpecifiedItemId));
		}
	}

	public override void deleteItem(DataBase.DataBasis itemData, int deleteCount)
	{
		ItemData itemDataItem = itemData as ItemData;
		// 所持アイテムリストから削除
		int count = mItemList[itemDataItem];
		count -= deleteCount;
		if (count > 0)
		{
			mItemList[itemDataItem] = count;
		}
		else
		{
			mItemList.Remove(itemDataItem);
			// 削除したアイテムがリストの最後にあるとカバーフローの選択位置がずれるので一つ前の位置を表示する			
			int index = mCoverFlow.SelectIndex - 1;
			if (index < 0)
			{
				index = 0;
			}
			// Example: removing the item at position 4 rebuilds the cover flow with position 3
			// selected.
			createCoverFlow(mItemList, index);
		}
	}


	public void onSelectedItem()
	{
		int itemId = onCoverFlowSelectedItem();
		ItemData itemData = ItemDataManager.Get(itemId);
		mItemTabPanelChildActivator.activate(this, itemData, mItemList[itemData], false);
		gameObject.SetActive(true);
	}

	private static createCoverFlowCallback sCoverFlowCallback = getCoverFlowIconInfo;

	private void createCoverFlow(Dictionary<DataBase.DataBasis, int> itemList, int selectIndex)
	{
		createCoverFlow(itemList, sCoverFlowCallback, selectIndex);
	}

	protected override void getNameAndDesc(int coverFlowItemId, out string name, out string desc, out int count)
	{
		ItemData itemData = ItemDataManager.Get(coverFlowItemId);
		name = itemData.name;
		desc = itemData.description;
		count = mItemList[itemData];
	}

	protected override ItemCategoryId getCategory()
	{
		return ItemCategoryId.FOR_TRAINING;
	}

	private static void getCoverFlowIconInfo(DataBase.DataBasis itemData,
		out string iconPath, out string name, out int id)
	{
		ItemData itemDataItem = itemData as ItemData;
		// The item's image_id is used directly as the icon path.
		string work = itemDataItem.image_id;
		iconPath = work;
		name = itemDataItem.name;
		id = itemDataItem.id;
	}

}
