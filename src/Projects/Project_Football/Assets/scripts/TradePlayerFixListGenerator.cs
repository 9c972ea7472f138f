/*
 * Builds the fixed trade list from TradeFixListData rows, each holding a footballer or an item.
 * Each row's TradePlayerFixListPanel gets a callback that forwards its info-button events to the
 * caller's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TradePlayerFixListGenerator : ListGenerator
{
	public delegate void Callback(int _index, OwnedFootballerData _data, int _result);

	List<TradeFixListData> dataList = new List<TradeFixListData>();
	Callback callback;

	public TradePlayerFixListGenerator()
		: base(false)
	{
	}

	public void SetList(TradeFixListData[] _list, Callback _callback)
	{
		// Clearing first makes repeated calls replace the list. The callback must be stored before
		// SetupList, because SetupList binds the rows.
		dataList.Clear();
		dataList.AddRange(_list);
		callback = _callback;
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
			TradePlayerFixListPanel tradePlayerFixListPanel = uIListItem.gameObject.GetComponent(typeof(TradePlayerFixListPanel)) as TradePlayerFixListPanel;
			if (tradePlayerFixListPanel != null)
			{
				// Each row gets a delegate to CallbackGenerator rather than the caller's callback.
				// A later SetList can therefore swap the callback without rebinding the rows.
				tradePlayerFixListPanel.SetData(item.Index, dataList[item.Index], new TradePlayerFixListPanel.Callback(CallbackGenerator));
			}
		}
	}

	private void CallbackGenerator(int _index, OwnedFootballerData _data, int _result)
	{
		if (callback != null)
		{
			callback(_index, _data, _result);
		}
	}
}
