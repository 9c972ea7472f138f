/// <summary>
/// ショップの商品の種類（shop_items の category_id）.
/// </summary>
public enum ShopItemCategoryId
{
	ITEM		= 1,	// アイテム
	AVATAR_SET	= 2,	// 着せ替えセット
	EMBLEM		= 3,	// エンブレム
}
