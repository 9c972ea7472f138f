/*
 * Shows one slice of an owned-footballer array as a player list, built through a coroutine. Each
 * row's panel gets a click callback. The setDataCallback is then run on the panel so the caller
 * can adjust it. RemoveItem and ClearALL keep the data list and the view's list in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TradePlayerListGenerator : ListGenerator
{
	public delegate void Callback(int _index, OwnedFootballerData _data, int _result);

	public delegate void SetDataCallback(TradePlayerListPanel tradePlayer);

	List<OwnedFootballerData> dataList = new List<OwnedFootballerData>();

	Callback callback;

	public SetDataCallback setDataCallback;

	public TradePlayerListGenerator()
		: base(false)
	{
	}

	public void SetList(OwnedFootballerData[] _list, Callback _callback, int startIndex, int length, SetDataCallback _setDataCallback)
	{
		// The slice is copied out. For example, startIndex 20 and length 10 take entries 20 to 29.
		// Array.Copy throws if the range runs past the source.
		OwnedFootballerData[] array = new OwnedFootballerData[length];
		Array.Copy(_list, startIndex, array, 0, length);
		dataList.Clear();
		dataList.AddRange(array);
		callback = _callback;
		setDataCallback = _setDataCallback;
		// A network access is registered with the dialog manager before the asynchronous build
		// starts.
		DialogManager.Instance.AddNetworkAccess();
		StartCoroutine(StartSetupList());
	}

	public IEnumerator StartSetupList()
	{
		yield return StartCoroutine(IEnumSetupList());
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
			TradePlayerListPanel tradePlayerListPanel = uIListItem.gameObject.GetComponent(typeof(TradePlayerListPanel)) as TradePlayerListPanel;
			if (tradePlayerListPanel != null)
			{
				tradePlayerListPanel.SetData(item.Index, dataList[item.Index], new TradePlayerListPanel.Callback(CallbackGenerator));
				// setDataCallback is invoked for every bound row without a null check.
				setDataCallback(tradePlayerListPanel);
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

	public void RemoveItem(OwnedFootballerData _data)
	{
		// Repositioning is skipped only when the removed entry is last. For example, removing
		// index 4 of 5 entries leaves the others in place.
		bool shouldReposition = dataList.IndexOf(_data) != dataList.Count - 1;
		int index = dataList.IndexOf(_data);
		// The view row is removed before the data entry, because the index comes from dataList.
		list.RemoveItem(index, true, shouldReposition);
		dataList.Remove(_data);
	}

	/// <summary>
	/// Returns true only when there was data to clear. An empty list changes nothing and returns
	/// false.
	/// </summary>
	public bool ClearALL()
	{
		if (0 < dataList.Count)
		{
			dataList.Clear();
			if (list != null)
			{
				list.ClearList(true);
			}
			return true;
		}
		return false;
	}
}
