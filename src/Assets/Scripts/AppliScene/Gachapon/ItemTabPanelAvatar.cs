/*
 * Shows owned avatar items in a cover flow split by body part, with one tab button per part.
 * activate hands the full item list to the base panel, then builds mEveryPartList, which holds
 * five per-part dictionaries indexed by part type value minus one, and opens the Shirt tab at
 * position 0. The part buttons, deleteItem and backFromChild all read that per-part table, so
 * activate must build it before any of them run. mCurrentPartId records which tab the cover flow
 * and the select button currently reflect.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemTabPanelAvatar : ItemTabPanel
{
	private const int PART_ID_COUNT = 5;

	/// <summary>
	/// One dictionary per part, indexed by part type value minus one. It is null until activate
	/// builds it.
	/// </summary>
	private Dictionary<DataBase.DataBasis, int>[] mEveryPartList;

	/// <summary>
	/// The order must follow the part type order: as selectPartButton shows, button i stands for
	/// part value i+1.
	/// </summary>
	public UIButton[] mPartButtons = new UIButton[PART_ID_COUNT];

	private ItemAvatarPartType mCurrentPartId;


	public override void activate(Dictionary<DataBase.DataBasis, int> itemList)
	{
		if (mPanelManager == null)
		{
			return;
		}

		// 所持アイテムリストを装備品リストに変換
		mEveryPartList = null;
		base.activate(itemList);
		createEveryPartList(itemList);

		// 一番上に表示するのは上着
		mCurrentPartId = ItemAvatarPartType.Shirt;
		selectPartButton(mCurrentPartId);
		createCoverFlow(mCurrentPartId, 0);

		// A positive mSpecifiedItemId is handed to the forceSelectItem coroutine so that item is
		// preselected.
		if (mSpecifiedItemId > 0)
		{
			StartCoroutine(forceSelectItem(mSpecifiedItemId));
		}
	}

	public override void deleteItem(DataBase.DataBasis itemData, int deleteCount)
	{
		ItemData itemDataItem = itemData as ItemData;

		// A part value maps to index value minus one and is then clamped. For example, value 3
		// gives index 2, value 0 gives 0, and value 9 gives 4, so out-of-range part types land in
		// the first or last tab, the same as in createEveryPartList.
		int partId = (int)itemDataItem.avatar_part_type - 1;
		partId = Mathf.Clamp(partId, 0, PART_ID_COUNT - 1);

		// 所持アイテムリストから削除
		int count = mItemList[itemDataItem];
		// Example: holding 5 and deleting 2 stores 3 in both the full table and the part table.
		// Holding 2 and deleting 2 reaches 0 and takes the removal branch.
		count -= deleteCount;
		if (count > 0)
		{
			mItemList[itemDataItem] = count;
			mEveryPartList[partId][itemDataItem] = count;
		}
		else
		{
			mItemList.Remove(itemDataItem);
			mEveryPartList[partId].Remove(itemDataItem);
			// 削除したアイテムがリストの最後にあるとカバーフローの選択位置がずれるので一つ前の位置を表示する			
			int index = mCoverFlow.SelectIndex - 1;
			// At SelectIndex 0 the step back gives -1, so it is raised to 0.
			if (index < 0)
			{
				index = 0;
			}
			// Rebuilds the cover flow of the deleted item's own part, which need not be
			// mCurrentPartId, turning the index back into a part value by adding one.
			createCoverFlow((ItemAvatarPartType)(partId + 1), index);
		}
	}

	public override void backFromChild(int itemId = 0)
	{
		// The incoming itemId is not forwarded; the base always receives 0.
		base.backFromChild(0);
		if (mEveryPartList != null)
		{
			// The select button and its children are shown only when the current part holds at
			// least one item. This is skipped while the per-part table has not been built.
			GameStateManager.DeactivateChildren(mSelectButton, (mEveryPartList[(int)mCurrentPartId - 1].Count > 0));
			mSelectButton.SetActiveRecursively((mEveryPartList[(int)mCurrentPartId - 1].Count > 0));
		}
	}

	public void onSelectedItem()
	{
		// Reads the id the cover flow currently points at, then opens the child panel with that
		// item and its held count taken from the full list.
		int itemId = onCoverFlowSelectedItem();
		ItemData itemData = ItemDataManager.Get(itemId);
		mItemTabPanelChildActivator.activate(this, itemData, mItemList[itemData], false);
		gameObject.SetActive(true);
	}

	/**
		部位選択
	*/
	public void onSelectedPartShirt()
	{
		mCurrentPartId = ItemAvatarPartType.Shirt;
		onSelectedPartCommon(mCurrentPartId);
	}

	public void onSelectedPartTrousers()
	{
		mCurrentPartId = ItemAvatarPartType.Trousers;
		onSelectedPartCommon(mCurrentPartId);
	}

	public void onSelectedPartSocks()
	{
		mCurrentPartId = ItemAvatarPartType.Socks;
		onSelectedPartCommon(mCurrentPartId);
	}

	public void onSelectedPartShoes()
	{
		mCurrentPartId = ItemAvatarPartType.Shoes;
		onSelectedPartCommon(mCurrentPartId);
	}

	public void onSelectedPartGlove()
	{
		mCurrentPartId = ItemAvatarPartType.Glove;
		onSelectedPartCommon(mCurrentPartId);
	}



	/// <summary>
	/// Shared by the five part buttons: plays the change sound, marks the tab, rebuilds the cover
	/// flow at position 0, and shows the select button only if that part owns items. It needs
	/// mEveryPartList to have been built by activate.
	/// </summary>
	private void onSelectedPartCommon(ItemAvatarPartType partId)
	{
		Sound.PlaySe(ItemConstants.SE_ITEM_PART_CHANGE);
		selectPartButton(partId);
		createCoverFlow(partId, 0);
		GameStateManager.DeactivateChildren(mSelectButton, (mEveryPartList[(int)partId - 1].Count > 0));
		mSelectButton.SetActiveRecursively((mEveryPartList[(int)partId - 1].Count > 0));
	}

	/**
		すべての所持アイテムリストから装備リストを作る
	*/
	private void createEveryPartList(Dictionary<DataBase.DataBasis, int> itemList)
	{
		mEveryPartList = new Dictionary<DataBase.DataBasis, int>[PART_ID_COUNT];
		for (int i = 0; i < PART_ID_COUNT; ++i)
		{
			mEveryPartList[i] = new Dictionary<DataBase.DataBasis, int>();
		}

		foreach (KeyValuePair<DataBase.DataBasis, int> item in itemList)
		{
			ItemData itemData = item.Key as ItemData;
			int partId = (int)itemData.avatar_part_type - 1;
			partId = Mathf.Clamp(partId, 0, PART_ID_COUNT - 1);
			// Each owned item goes into exactly one part table, using the same clamped index as
			// deleteItem.
			mEveryPartList[partId].Add(itemData, 1);
		}
	}

	private void createCoverFlow(ItemAvatarPartType partId, int selectIndex)
	{
		int partIdInt = (int)partId - 1;
		createCoverFlow(mEveryPartList[partIdInt], selectIndex);
	}


	/// <summary>
	/// The delegate is created once and shared by every rebuild of the avatar cover flow.
	/// </summary>
	private static createCoverFlowCallback sCoverFlowCallback = getCoverFlowIconInfo;


	private void createCoverFlow(Dictionary<DataBase.DataBasis, int> itemList, int selectIndex)
	{
		createCoverFlow(itemList, sCoverFlowCallback, selectIndex);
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

	private void selectPartButton(ItemAvatarPartType partId)
	{
		for (int i = 0; i < PART_ID_COUNT; ++i)
		{
			// The button for the given part is set to DISABLED to mark it as the open tab; every
			// other button goes back to NORMAL.
			mPartButtons[i].SetControlState(i == (int)partId - 1 ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
		}
	}

	protected override void getNameAndDesc(int coverFlowItemId, out string name, out string desc, out int count)
	{
		ItemData itemData = ItemDataManager.Get(coverFlowItemId);
		name = itemData.name;
		desc = itemData.description;
		// The count comes from the full owned list, not from the per-part table.
		count = mItemList[itemData];
	}

	protected override ItemCategoryId getCategory()
	{
		return ItemCategoryId.AVATAR;
	}
}
