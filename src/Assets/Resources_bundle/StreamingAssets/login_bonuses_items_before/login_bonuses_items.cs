/*
 * Declares rows that attach an item and amount to a login bonus, with a manager that collects the
 * rows for one login_bonus_id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DataBase;

[System.Serializable]
public class LoginBonusItemData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int item_id;
	public readonly int login_bonus_id;
	public readonly int amount;

	private		LoginBonusItemData(){}

	protected LoginBonusItemData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
		SerializeHelper.Constructor (this, info, context);
	}

}

public class LoginBonusItemDataManager : DataBase.ManagerBase<LoginBonusItemDataManager, LoginBonusItemData>
{
	public LoginBonusItemDataManager() : base("login_bonuses_items", 1)
	{
	}

	/// <summary>
	/// Returns rows whose login_bonus_id equals _id, in AllData order. A bonus granting two items
	/// yields two rows; an id with none gives an empty array.
	/// </summary>
	public static LoginBonusItemData[] MakeItemList( int _id )
	{
		List<LoginBonusItemData> dataList = new List<LoginBonusItemData>();

		foreach( var data in AllData )
		{
			if(data.login_bonus_id == _id ) { dataList.Add( data ); }
		}
		return dataList.ToArray();
	}
}
