/*
 * Keeps the item gacha history records in a list and feeds them to the ListGenerator base through
 * GetListCount and SetListItem. SetListItem fills each row's GachaItemListPanel with its record
 * and routes the row's callback back through this generator. SetList replaces the whole list and
 * rebuilds the rows. RemoveItem removes a single row, and ClearALL empties both the data and the
 * displayed list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace GachaListScene.GachaItem {
public class GachaItemListGenerator : ListGenerator {
	public delegate void Callback(int _index, ItemGatyaHistoryData _data, int _result);
	private Callback callback				= null;
	private List<ItemGatyaHistoryData> dataList = new List<ItemGatyaHistoryData>();

	public GachaItemListGenerator()
		: base(false) {
	}

	/// <summary>
	/// The old contents are cleared and the callback is stored before SetupList runs, so the
	/// rebuilt rows see the new data and callback; a null array makes AddRange throw.
	/// </summary>
	public void SetList(ItemGatyaHistoryData[] _list, Callback _callback) {
		dataList.Clear();
		dataList.AddRange(_list);

		callback = _callback;

		SetupList();
	}

	protected override int GetListCount() {
		if (dataList != null) {
			return dataList.Count;
		}
		return 0;
	}

	protected override void SetListItem(ref IUIListObject item) {
		if (dataList != null) {
			UIListItem listItem = (UIListItem)item;

			GachaItemListPanel panel = listItem.gameObject.GetComponent(typeof(GachaItemListPanel)) as GachaItemListPanel;
			if (panel != null) {
				// item.Index is used directly as the position in dataList, so the row order
				// matches the array order given to SetList.
				panel.SetData(item.Index, dataList[item.Index], CallbackGenerator);
			}
		}
	}

	/// <summary>
	/// Panels hold this method rather than the caller's delegate, so a callback replaced by a later
	/// SetList also reaches rows that were already filled.
	/// </summary>
	private void CallbackGenerator(int _index, ItemGatyaHistoryData _data, int _result) {
		if (callback != null) {
			callback(_index, _data, _result);
		}
	}

	// ぜんぶ消す時は上からやる
	public void RemoveItem(ItemGatyaHistoryData _data) {
		// updateflg is false only for the last entry; with three records, removing the third gives
		// index 2 == Count-1. The row is removed before dataList.Remove, so the index is taken
		// from the full list.
		bool updateflg = dataList.IndexOf(_data) != (dataList.Count - 1);
		int index = dataList.IndexOf(_data);
		list.RemoveItem(index, true, updateflg);
		dataList.Remove(_data);
	}

	/// <summary>
	/// Returns false and leaves the displayed list untouched when there is no data.
	/// </summary>
	public bool ClearALL() {
		if (dataList.Count > 0) {
			dataList.Clear();
			if (list != null) {
				list.ClearList(true);
			}
			return true;
		}
		return false;
	}
}
}
