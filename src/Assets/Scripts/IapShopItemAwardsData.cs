/*
 * A bonus attached to an in-app purchase item for a limited period; it grants either a footballer
 * or an item. IsInPeriod hands the date check to Utility.CheckInPeriod.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

[Serializable]
public class IapShopItemAwardsData : DataBase.DataBasis
{
	public readonly int	id;						// おまけＩＤ
	public readonly int iap_shop_item_id;		// IAPショップアイテムＩＤ
	public readonly string description;			// 監督向け備考
	public readonly string start_at;			// 期間開始日時
	public readonly string end_at;				// 期間終了日時
	public readonly int footballer_id;			// 選手ＩＤ（NULLの場合はアイテム）
	public readonly int item_id;				// アイテムＩＤ（上記がNULLの場合のみ）
	public readonly int limited_times;			// 上限（NULL:無制限）
	
	//キャスト用
	private IapShopItemAwardsData()
	{
	}
	
	//逆シリアライズ用コンストラクタ
	protected IapShopItemAwardsData( SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor( this, info, context );
	}
	
	/// <summary>
	/// Both the award manager and IapShopItemData.HaveAward filter bonuses through this check.
	/// </summary>
	public bool IsInPeriod()
	{
		return Utility.CheckInPeriod( start_at, end_at );
	}
}
