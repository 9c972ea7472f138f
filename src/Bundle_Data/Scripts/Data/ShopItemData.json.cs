/*
 * Holds the shop_items rows: category, names, prices before and after sale in several currencies,
 * display order and icon. AfterSetup fills content with the rows from ShopItemContentDataManager
 * that carry this item's id, so the content table must be loaded before this one runs its
 * AfterSetup. The manager's MakeList returns the items of one category sorted by seq.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;      // Serializable属性を使う場合のみ必要

using DataBase;

[Serializable]
public class ShopItemData : DataBasis
{
	public readonly int id;
	public readonly ShopItemCategoryId category_id;
	public readonly string name;
	public readonly string description;
	public readonly int sale_money;						// セール前円商品価格
	public readonly int money_price;					// セール後円商品価格
	public readonly int money_price_campaign;			// ゴールデンウィークキャンペーン金額
	public readonly int sale_game_point;				// セール前GP商品価格
	public readonly int game_point_price;				// セール後GP商品価格
	public readonly int sale_invitation_point;			// セール前IP商品価格
	public readonly int invitation_point_price;			// セール後IP商品価格
	public readonly int seq;							// 表示順序
	public readonly string icon_id;						// アイコンID
	public readonly int selectable;						// 商品選択化？　1:個別、0：他
	
	[NonSerialized]
	[JsonNonSerializedAttribute]
	public ShopItemContentData[] content;				// メンバー追加 コンテンツ追加

	ShopItemData() {}
	protected ShopItemData(SerializationInfo info, StreamingContext context)
	{
	    SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
            base.AfterSetup();

	// Reads ShopItemContentDataManager.AllData at this moment, so content rows loaded later do not
	// appear here.
	content = ShopItemContentDataManager.MakeList(this.id);
	}
}

#region Manager
public class ShopItemDataManager : ManagerBase<ShopItemDataManager, ShopItemData>
{
    public ShopItemDataManager() : base("shop_items"){}

    public override void AfterSetup()
    {
    }

    #region Get Custom
	/// <summary>
	/// Filters by category and sorts by seq in ascending order, so seq 1, 3, 2 comes back as 1, 2,
	/// 3. List.Sort is not stable, so items with the same seq may come back in any order.
	/// </summary>
	public static ShopItemData[] MakeList(ShopItemCategoryId category)
	{
	List<ShopItemData> result = new List<ShopItemData>();
	    foreach (ShopItemData pair in AllData)
	    {
	        if (pair.category_id == category)
	        {
	            result.Add(pair);
	        }
	    }
	    result.Sort(delegate(ShopItemData a, ShopItemData b) {
	            return a.seq - b.seq;
	        });
	    return result.ToArray();
	}
    #endregion
}
#endregion
