/// <summary>
/// 選手ガチャの履歴
/// </summary>
[JsonSerializableAttribute]
public class GatyaHistoryData
{
	/// <summary>
	/// ガチャ履歴のID
	/// </summary>
	public readonly string id;
	/// <summary>
	/// 引いたガチャのグループ(gacha_groups.id)
	/// </summary>
	public readonly string gacha_group_id;
	/// <summary>
	/// 獲得した選手(pc_footballers.id)
	/// </summary>
	public readonly string pc_footballer_id;
	/// <summary>
	/// レアリティ(rarities.id)
	/// </summary>
	public readonly string rarity_id;
	/// <summary>
	/// 支払った値段
	/// </summary>
	public readonly string price;
	/// <summary>
	/// 支払いの種類
	/// </summary>
	public readonly string payment_type;
	/// <summary>
	/// ガチャを引いた日時
	/// </summary>
	public readonly string created_at;
}
