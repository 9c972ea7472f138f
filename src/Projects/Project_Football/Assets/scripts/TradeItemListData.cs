/*
 * Wraps one tradable item's content data together with the owned count and the initial send count
 * for a row of the item list. The row panel reads this object for its labels, its icon, the input
 * field's starting value and the clamp limits.
 */
using UnityEngine;

public class TradeItemListData
{
	TradeItemContentData _data;
	int _ownedCount;
	/// <summary>
	/// This number is pre-filled into the row's input field and also registered as that field's
	/// auto-delete text.
	/// </summary>
	int initSendCount;

	public TradeItemListData(TradeItemContentData data, int owned, int initSend)
	{
		_data = data;
		_ownedCount = owned;
		initSendCount = initSend;
	}

	public int ItemId
	{
		get
		{
			return _data.item_id;
		}
	}

	public string Name
	{
		get
		{
			return _data.itemData.name;
		}
	}

	public int OwnedCount
	{
		get
		{
			return _ownedCount;
		}
	}

	public int InitialSendCount
	{
		get
		{
			return initSendCount;
		}
	}

	/// <summary>
	/// The panel uses this limit together with the owned count to cap how many items can be sent.
	/// </summary>
	public int SendCountLimit
	{
		get
		{
			return _data.limit_item_count;
		}
	}

	public Texture LoadIcon()
	{
		if (_data == null)
		{
			return null;
		}
		return _data.itemData.LoadIcon();
	}
}
