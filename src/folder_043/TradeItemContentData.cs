/*
 * Describes an item that can be put up for trade, with how many can be offered at once, and links
 * the matching ItemData after setup.
 */
using System;
using System.Runtime.Serialization;

using DataBase;

/// <summary>
/// トレードに出せるアイテム
/// </summary>
[Serializable]
public class TradeItemContentData : DataBasis
{
	public readonly int id;
	public readonly int item_id;				// アイテムID
	public readonly int limit_item_count;		// 一度に出せる数

	/// <summary>
	/// This field is not serialized; AfterSetup fills it from ItemDataManager by item_id each time.
	/// </summary>
	[NonSerialized]
	public ItemData itemData;

	TradeItemContentData() {}
	protected TradeItemContentData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		itemData = ItemDataManager.Get(this.item_id);
	}
}
