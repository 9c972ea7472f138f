/// <summary>
/// ガチャの履歴
/// </summary>
[JsonSerializableAttribute]
public class ItemGatyaHistoryData
{
	/// <summary>
	/// ガチャ履歴のID
	/// </summary>
	public readonly string id;
	/// <summary>
	/// ガチャを引いたユーザ
	/// </summary>
	public readonly string user_id;
	/// <summary>
	/// ガチャ引いたガチャ(item_gacha.id)
	/// </summary>
	public readonly string item_gacha_id;
	/// <summary>
	/// 引いたガチャの結果(item_gacha_reward.id)
	/// </summary>
	public readonly string item_gacha_reward_id;
	/// <summary>
	/// もらった(使って獲得した)アイテムID
	/// </summary>
	public readonly string item_id;
	/// <summary>
	/// もらった(使って獲得した)アイテムの数
	/// </summary>
	public readonly string item_count;
	/// <summary>
	/// アイテムが生成された日時
	/// </summary>
	public readonly string created_at;
}
