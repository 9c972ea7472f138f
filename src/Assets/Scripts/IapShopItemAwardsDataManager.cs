/*
 * Maps each requested in-app purchase item id to one of its bonuses that are active now.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

/// <summary>
/// ＩＡＰショップアイテムのおまけデータを管理するクラス
/// </summary>
public class IapShopItemAwardsDataManager : DataBase.ManagerBase< IapShopItemAwardsDataManager, IapShopItemAwardsData >
{
	public IapShopItemAwardsDataManager( ) : base( "iap_shop_item_awards", 1 ) { }
	
	/// <summary>
	/// iap_shop_item_awardsをiap_shop_item_idで引いて取得
	/// </summary>
	public static Dictionary<int,IapShopItemAwardsData> GetInPeriodIapItem( List<int> iapShopItemID)
	{
		Dictionary<int, IapShopItemAwardsData> chooseIapList = new Dictionary<int, IapShopItemAwardsData>();
		foreach( IapShopItemAwardsData _id in AllData )
		{
			// List.Contains is a linear search, so the work grows with the size of AllData times
			// the number of ids.
			if(iapShopItemID.Contains( _id.iap_shop_item_id) && _id.IsInPeriod())
			{
				// When several active bonuses share a shop item, the later one in AllData replaces
				// the earlier one; ids with no active bonus are missing from the result.
				if(chooseIapList.ContainsKey( _id.iap_shop_item_id))chooseIapList[_id.iap_shop_item_id] = _id;
				else chooseIapList.Add( _id.iap_shop_item_id, _id);
			}
		}
		return chooseIapList;
	}
}
