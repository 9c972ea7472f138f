/*
 * Declares the read-only row type for one item gacha reward entry and its table manager. The
 * manager adds one lookup that gathers every row of a single gacha id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DataBase;

[System.Serializable]
public class ItemGachaRewardData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int item_gacha_id;
	public readonly int item_id;
	public readonly int item_count;
	public readonly string package_name;
	public readonly int weight;

	/// <summary>
	/// Private, so code outside the class can't create rows with new; rows come through the
	/// protected serialization constructor below.
	/// </summary>
	private		ItemGachaRewardData(){}

	protected ItemGachaRewardData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}

}


public class ItemGachaRewardDataManager : DataBase.ManagerBase<ItemGachaRewardDataManager, ItemGachaRewardData>
{
	public ItemGachaRewardDataManager() : base("item_gacha_reward", 1)
	{
	}

	/// <summary>
	/// Scans AllData once and keeps rows whose item_gacha_id equals groupId, in AllData order. An
	/// unknown id yields an empty array, never null.
	/// </summary>
	public static ItemGachaRewardData[] MakeList( int groupId  )
	{
		List<ItemGachaRewardData> dataList = new List<ItemGachaRewardData>();

		foreach( var data in AllData )
		{
			if(data.item_gacha_id == groupId )
			{
				dataList.Add( data );
			}
		}
		return dataList.ToArray();
	}

}
