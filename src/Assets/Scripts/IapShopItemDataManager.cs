/*
 * Returns the shop items for one platform, sorted by seq.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// ＩＡＰショップアイテムデータを管理するクラス
/// </summary>
public class IapShopItemDataManager : DataBase.ManagerBase< IapShopItemDataManager, IapShopItemData >
{
    public IapShopItemDataManager( ) : base( "iap_shop_items", 1 ) { }

    public static IapShopItemData[] MakeList( IapShopItemData.Target _target = IapShopItemData.Target.Both )
    {
        List<IapShopItemData> list = new List<IapShopItemData>();

        foreach( IapShopItemData data in AllData )
        {
            // Both keeps every item; any other target keeps only items whose client_type equals
            // it, so Iphone returns client_type 1 and leaves out items marked Both (0).
            if( (data.client_type != (int)_target) && ((int)_target != (int)IapShopItemData.Target.Both) ) continue;

            list.Add( data );
        }

	//-------------------------------
	// sort
	System.Comparison<IapShopItemData> comp = delegate( IapShopItemData a, IapShopItemData b ) {
		// Sorts ascending by seq; List.Sort is not stable, so items with equal seq can come out in
		// any order.
		return a.seq - b.seq;
	} ;
	list.Sort( comp );

	return list.ToArray();
    }
}
