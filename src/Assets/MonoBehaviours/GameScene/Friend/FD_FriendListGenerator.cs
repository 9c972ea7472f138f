/*
 * Feeds an array of friend records into the base list. SetFriendList stores the array and the
 * callback, then SetupList asks for the count and fills each row by handing its record to that
 * row's FD_FriendPanel. Panel clicks come back through CallbackFriendListGenerator and are
 * forwarded with a null activity argument.
 */
using System;
using UnityEngine;

public class FD_FriendListGenerator : ListGenerator
{
	public delegate void Callback(int _index, FriendData _data, ActivityData _adata, FD_FriendView.SHORTCUT_TYPE _stype);

	private FD_FriendListGenerator.Callback callback;

	private FriendData[] dataList = new FriendData[0];

	public FD_FriendListGenerator() : base(false)
	{
	}

	public void SetFriendList(FriendData[] _list, FD_FriendListGenerator.Callback _callback)
	{
		this.dataList = _list;
		this.callback = _callback;
		this.SetupList();
	}

	/// <summary>
	/// A null array gives zero rows, so SetupList builds an empty list.
	/// </summary>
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
			FD_FriendPanel component = uIListItem.gameObject.GetComponent<FD_FriendPanel>();
			if (component != null)
			{
				// item.Index is used directly as the array index, so rows map one to one onto
				// dataList.
				component.SetData(item.Index, this.dataList[item.Index], new FD_FriendPanel.Callback(this.CallbackFriendListGenerator));
			}
		}
	}

	private void CallbackFriendListGenerator(int _index, FriendData _data, FD_FriendView.SHORTCUT_TYPE _stype)
	{
		if (this.callback != null)
		{
			this.callback(_index, _data, null, _stype);
		}
	}
}
