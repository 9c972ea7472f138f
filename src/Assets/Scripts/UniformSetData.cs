/*
 * Master row for one uniform set. It holds ten item ids: shirt, pants, socks, shoes and gloves for
 * field players, and the same five for keepers. The ids arrive through deserialization. AfterSetup
 * then groups each five into a UniformItemSet and builds a UniformAvatarInfomation for each avatar
 * type from that set. The four derived fields are NonSerialized, so they stay null until
 * AfterSetup has run.
 */
using System;
using System.Runtime.Serialization;

/// <summary>
/// ユニフォームのセット（クラブ作成時に選ぶ、フィールドプレイヤーとキーパーのユニフォームアイテム）
/// </summary>
[Serializable]
public class UniformSetData : DataBase.DataBasis
{
	public readonly int id;

	public readonly int field_shirt_item_id;
	public readonly int field_pants_item_id;
	public readonly int field_socks_item_id;
	public readonly int field_shoes_item_id;
	public readonly int field_gloves_item_id;

	public readonly int keeper_shirt_item_id;
	public readonly int keeper_pants_item_id;
	public readonly int keeper_socks_item_id;
	public readonly int keeper_shoes_item_id;
	public readonly int keeper_gloves_item_id;

	[NonSerialized]
	public UniformItemSet field_uniform_items;
	[NonSerialized]
	public UniformItemSet keeper_uniform_items;
	[NonSerialized]
	public UniformAvatarInfomation field_uniform;
	[NonSerialized]
	public UniformAvatarInfomation keeper_uniform;

	//キャスト用
	private UniformSetData()
	{
	}

	//逆シリアライズ用コンストラクタ
	protected UniformSetData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// db読み込み直後呼び出し処理（アイテムからユニフォームの見た目を作る）
	/// </summary>
	public override void AfterSetup()
	{
		// Each set is filled completely before its SetupUniform call below.
		field_uniform_items = new UniformItemSet();
		field_uniform_items.shirt_item_id = field_shirt_item_id;
		field_uniform_items.pants_item_id = field_pants_item_id;
		field_uniform_items.socks_item_id = field_socks_item_id;
		field_uniform_items.shoes_item_id = field_shoes_item_id;
		field_uniform_items.gloves_item_id = field_gloves_item_id;

		keeper_uniform_items = new UniformItemSet();
		keeper_uniform_items.shirt_item_id = keeper_shirt_item_id;
		keeper_uniform_items.pants_item_id = keeper_pants_item_id;
		keeper_uniform_items.socks_item_id = keeper_socks_item_id;
		keeper_uniform_items.shoes_item_id = keeper_shoes_item_id;
		keeper_uniform_items.gloves_item_id = keeper_gloves_item_id;

		field_uniform = new UniformAvatarInfomation(PlayerAvatarType.FieldPlayer);
		// The avatar info is passed by ref, so SetupUniform can replace the field itself and not
		// only change its contents.
		field_uniform_items.SetupUniform(ref field_uniform);
		keeper_uniform = new UniformAvatarInfomation(PlayerAvatarType.GoalKeeper);
		keeper_uniform_items.SetupUniform(ref keeper_uniform);
	}
}
