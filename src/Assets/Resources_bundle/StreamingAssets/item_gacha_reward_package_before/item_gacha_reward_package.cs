/*
 * Declares the read-only row type that ties an item and count to a gacha reward id. Its manager
 * returns every entry for one such id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DataBase;

[System.Serializable]
public class ItemGachaRewardPackageData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int item_gacha_reward_id;
	public readonly int item_id;
	public readonly int item_count;

	private		ItemGachaRewardPackageData(){}

	protected ItemGachaRewardPackageData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}

}

public class ItemGachaRewardPackageDataManager : DataBase.ManagerBase<ItemGachaRewardPackageDataManager, ItemGachaRewardPackageData>
{
	public ItemGachaRewardPackageDataManager() : base("item_gacha_reward_package", 1)
	{
	}

	/// <summary>
	/// Keeps each row whose item_gacha_reward_id equals gachaRewardId, in AllData order. Several
	/// rows may share that id, so one reward can expand into many items. No match gives an empty
	/// array.
	/// </summary>
	public static ItemGachaRewardPackageData[] GetRewardItemList( int	gachaRewardId  )
	{
		List<ItemGachaRewardPackageData> dataList = new List<ItemGachaRewardPackageData>();

		foreach( var data in AllData )
		{
			if(data.item_gacha_reward_id == gachaRewardId )
			{
				dataList.Add( data );
			}
		}
		return dataList.ToArray();
	}

}
