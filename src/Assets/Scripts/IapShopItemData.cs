/*
 * An in-app purchase shop entry with its product id, item, price data, display order and target
 * platform. HaveAward tells whether any bonus for it is active now.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class IapShopItemData : DataBase.DataBasis
{
	public enum Target
	{
		/// <summary>
		/// client_type stores these values as a plain int.
		/// </summary>
		Both = 0,
		Iphone = 1,
		Android = 2
	}

	public readonly int	id;						// ＩＡＰショップアイテムＩＤ
	public readonly string product_id;			// プロダクトＩＤ
	public readonly int item_id;				// アイテムＩＤ
	public readonly string name;				// アイテム名
	public readonly string description;			// 説明文
	
	
	public readonly int price_tier;				// 価格帯
	public readonly int price;					// 円
	public readonly string client_price;		// 表示用
	public readonly int quantity;				// 数量
	public readonly int seq;					// 並び順
	public readonly string image_id;			// 画像ＩＤ
	public readonly int client_type;			// Target
	
	//キャスト用
	private IapShopItemData()
	{
	}
	
	//逆シリアライズ用コンストラクタ
	protected IapShopItemData( SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor( this, info, context );
	}
	
	public bool HaveAward()
	{
		foreach(IapShopItemAwardsData value in IapShopItemAwardsDataManager.AllData)
		{
			// Stops at the first active bonus for this id, but can scan the whole award table on
			// each call.
			if(id == value.iap_shop_item_id && value.IsInPeriod())return true;
		}
		return false;
	}
}
