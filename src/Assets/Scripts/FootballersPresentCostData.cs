/*
 * Holds present cost rows keyed by footballer type and rarity, and looks up the costs and sale
 * price for one pair.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;


public class FootballersPresentCostDataManager : DataBase.ManagerBase<FootballersPresentCostDataManager, FootballersPresentCostData>
{
	public FootballersPresentCostDataManager () : base ("footballers_present_cost", 1)
	{

	}

	public static FootballersPresentCostData	Get (int footballer_type, int rarity_id)
	{
		foreach (var data in AllData) {
			// The first row with both values wins. A pair missing from the table raises an
			// exception instead of returning null, so callers need no null check but must pass
			// existing pairs.
			if (data.footballer_type == footballer_type && data.rarity_id == rarity_id)	return data;
		}

		throw new System.Exception ("not found data. type=" + footballer_type + " rarity_id=" + rarity_id);
	}
}

[System.Serializable]
public class FootballersPresentCostData : DataBase.DataBasis
{
	#region Database

	readonly public int id; // ID
	readonly public int footballer_type; // 選手種類
	readonly public int send_cost; // 贈る
	readonly public int receive_cost; // 受けとる
	readonly public int rarity_id; // レアリティ
	readonly public int present_sale_price; // プレゼント時売却額
	
	private FootballersPresentCostData ()
	{
		// empty
	}

	protected FootballersPresentCostData (SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor (this, info, context);
	}
	#endregion
}
