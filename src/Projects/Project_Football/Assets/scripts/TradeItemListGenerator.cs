/*
 * Feeds an array of TradeItemListData into the base list view. For each row index it hands the
 * matching entry to the row's TradeItemListPanel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TradeItemListGenerator : ListGenerator
{
	List<TradeItemListData> dataList = new List<TradeItemListData>();

	public TradeItemListGenerator()
		: base(false)
	{
	}

	public void SetList(TradeItemListData[] _list)
	{
		// Clearing first makes a repeated SetList replace the rows instead of appending to them.
		// SetupList then rebuilds the view from the new count.
		dataList.Clear();
		dataList.AddRange(_list);
		SetupList();
	}

	protected override int GetListCount()
	{
		if (dataList != null)
		{
			return dataList.Count;
		}
		return 0;
	}

	protected override void SetListItem(ref IUIListObject item)
	{
		if (dataList != null)
		{
			UIListItem uIListItem = (UIListItem)item;
			TradeItemListPanel tradeItemListPanel = uIListItem.gameObject.GetComponent(typeof(TradeItemListPanel)) as TradeItemListPanel;
			if (tradeItemListPanel != null)
			{
				// The row's Index selects the matching entry, so row order follows the array
				// order.
				tradeItemListPanel.SetData(item.Index, dataList[item.Index]);
			}
		}
	}
}
