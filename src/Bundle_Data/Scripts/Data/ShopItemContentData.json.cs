/*
 * Holds the shop_item_contents rows, each linking a shop item to an item id, a category and a
 * quantity. AfterSetup resolves itemData through ItemDataManager, so the item table must be loaded
 * first. The manager's MakeList gathers the rows of one shop item, and ShopItemData.AfterSetup
 * relies on it.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;      // Serializable属性を使う場合のみ必要

using DataBase;

[Serializable]
public class ShopItemContentData : DataBasis
{
	public readonly int id;
	public readonly int shop_item_id;
	public readonly int item_id;
	public readonly ItemCategoryId category_id;
	public readonly int quantity;
	
	[NonSerialized]
	[JsonNonSerializedAttribute]
	public ItemData itemData;

	ShopItemContentData() {}
	protected ShopItemContentData(SerializationInfo info, StreamingContext context)
	{
	    SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
	// A row with item_id of 0 or less returns before base.AfterSetup and keeps itemData null.
	if( this.item_id <= 0 ){
		return;
	}

            base.AfterSetup();

	itemData = ItemDataManager.Get(this.item_id);
	}
}

#region Manager
public class ShopItemContentDataManager : ManagerBase<ShopItemContentDataManager, ShopItemContentData>
{
    public ShopItemContentDataManager() : base("shop_item_contents"){}

    public override void AfterSetup()
    {

    }

    #region Get Custom
	/// <summary>
	/// Keeps the AllData order and applies no sort. A shop item with no rows gives an empty array,
	/// not null.
	/// </summary>
	public static ShopItemContentData[] MakeList(int shopitem)
	{
	List<ShopItemContentData> result = new List<ShopItemContentData>();
	 foreach (ShopItemContentData pair in AllData)
	 {
	    if (pair.shop_item_id == shopitem)
	    {
	        result.Add(pair);
	    }
	 }
	    return result.ToArray();
	}
    #endregion
}
#endregion
