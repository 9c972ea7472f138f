/*
 * Holds one row of the fixed trade list, which is either a footballer or a trade item. A non-null
 * footballer takes priority. The row panel reads whichever property is non-null to choose its
 * layout.
 */
using UnityEngine;

public class TradeFixListData
{
	OwnedFootballerData footballerData = null;
	TradeItemData itemData = null;

	public TradeFixListData(OwnedFootballerData footballer, TradeItemData item)
	{
		footballerData = footballer;
		// When a footballer is given, the item argument is discarded, so ItemData stays null for
		// footballer rows.
		if (footballerData != null)
		{
			return;
		}
		itemData = item;
	}

	public OwnedFootballerData FootballerData
	{
		get
		{
			return footballerData;
		}
	}

	public TradeItemData ItemData
	{
		get
		{
			return itemData;
		}
	}
}
