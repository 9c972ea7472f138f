/*
 * Builds the trade friend list from TradeFriendData. Each row's TradePanel gets a callback that
 * forwards button clicks to the caller's callback, with a null activity argument added.
 */
using System;
using UnityEngine;

public class TradeListGenerator : ListGenerator
{
	public delegate void Callback(int _index, TradeFriendData _data, ActivityData _adata, TradePanel.BUTTON_TYPE _stype);

	/// <summary>
	/// Starting with an empty array gives zero rows until SetFriendList is called.
	/// </summary>
	TradeFriendData[] dataList = new TradeFriendData[0];
	Callback callback;

	public TradeListGenerator()
		: base(false)
	{
	}

	public void SetFriendList(TradeFriendData[] _list, Callback _callback)
	{
		// The caller's array is kept by reference, not copied.
		this.dataList = _list;
		this.callback = _callback;
		SetupList();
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
			UIListItem uIListItem = (UIListItem)(item);
			TradePanel tradePanel = uIListItem.gameObject.GetComponent<TradePanel>();
			if (tradePanel != null)
			{
				tradePanel.SetData(item.Index, dataList[item.Index], new TradePanel.Callback(this.CallbackFriendListGenerator));
			}
		}
	}

	private void CallbackFriendListGenerator(int _index, TradeFriendData _data, TradePanel.BUTTON_TYPE _stype)
	{
		if (this.callback != null)
		{
			// TradePanel's callback carries no activity data, so null is passed for that
			// parameter.
			this.callback(_index, _data, null, _stype);
		}
	}
}
