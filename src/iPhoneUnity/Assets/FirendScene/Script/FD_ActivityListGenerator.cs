/*
 * Fills the friend screen's activity history list. SetHistoryList stores the entries and the
 * callback, then builds the list. Building the list reads the count and fills each row's
 * FD_HistoryPanel by the row's index. Each row's callback is passed on to the caller's callback.
 */
using System;
using UnityEngine;

/// <summary>
/// フレンド画面の履歴(アクティビティ)リスト
/// </summary>
public class FD_ActivityListGenerator : ListGenerator
{
	public delegate void Callback(int _index, FriendData _data, ActivityData _adata, FD_FriendView.SHORTCUT_TYPE _stype);

	private FD_ActivityListGenerator.Callback callback;

	/// <summary>
	/// Starts as an empty array, so the count is 0 before any history is set.
	/// </summary>
	private ActivityData[] dataList = new ActivityData[0];

	public FD_ActivityListGenerator() : base(false)
	{
	}

	public void SetHistoryList(ActivityData[] _list, FD_ActivityListGenerator.Callback _callback)
	{
		this.dataList = _list;
		// Both fields are set before SetupList, because building the list reads them.
		this.callback = _callback;
		this.SetupList();
	}

	protected override int GetListCount()
	{
		if (this.dataList != null)
		{
			return this.dataList.Length;
		}
		return 0;
	}

	protected override void SetListItem(ref IUIListObject item)
	{
		if (this.dataList != null)
		{
			UIListItem uIListItem = (UIListItem)item;
			FD_HistoryPanel component = uIListItem.gameObject.GetComponent<FD_HistoryPanel>();
			if (component != null)
			{
				component.SetData(item.Index, this.dataList[item.Index], new FD_HistoryPanel.Callback(this.CallbackActivityListGenerator));
			}
		}
	}

	private void CallbackActivityListGenerator(int _index, ActivityData _data, FD_FriendView.SHORTCUT_TYPE _stype)
	{
		if (this.callback != null)
		{
			// Activity rows carry no FriendData, so null is passed in that slot.
			this.callback(_index, null, _data, _stype);
		}
	}
}
