/*
 * Holds the read-only identity, stats and skill IDs shared by PC, NPC and barcode footballers,
 * plus three non-serialized fields (parent footballer, present/sale state bits, avatar) that are
 * set after loading. Instances come from derived classes through the protected constructors: the
 * parameterless one, the long one used for cloning, or the serialization one that hands restoring
 * to SerializeHelper. GetAbilities packs the twelve stats behind a computed total, IsState tests
 * the sale-state bits, and LoadPositionIcon loads a position texture from Resources.
 */
using System;
using System.Runtime.Serialization;      // Serializable属性を使う場合のみ必要
using UnityEngine;

using DataBase;

/// <summary>
/// 選手（PC・NPC・バーコード）で共通のデータ
/// </summary>
[Serializable]
public class CommonFootballerData : DataBasis
{
	public readonly int rarity_id;							// レアリティ
	public readonly FootballerPositionType position_id;		// ポジション
	public readonly int nationality_id;						// 国籍
	public readonly string name;							// 名前
	public readonly string playing_year;					// 年齢

	public readonly int kick;								// 足元
	public readonly int heading;							// ヘディング
	public readonly int speed;								// スピード
	public readonly int toughness;							// 粘り
	public readonly int finish;								// フィニッシュ
	public readonly int assist;								// アシスト
	public readonly int control;							// コントロール
	public readonly int defense;							// ディフェンス
	public readonly int strategy;							// 戦術
	public readonly int stamina;							// スタミナ
	public readonly int jump;								// ジャンプ
	public readonly int saving;								// セービング

	public readonly int skill_id1;							// スキルID
	public readonly int skill_id2;							// スキルID
	public readonly int skill_id3;							// スキルID

	// 親となったフットボーラー
	[NonSerialized]
	[JsonNonSerializedAttribute]
	public int parent_footballer_id = PcFootballerData.NO_PARENT_FOOTBALLER;

	// 贈る・売る時の状態（FootballerInfoTypeのビット）
	[NonSerialized]
	[JsonNonSerializedAttribute]
	public int Present_sale_state;

	// アバター情報
	[NonSerialized]
	[JsonNonSerializedAttribute]
	public PersonAvatarInfomation person;

	/// <summary>
	/// Readonly fields keep their defaults (0 or null) here. JsonHelper.ConvertValue can still fill
	/// them afterwards through FieldInfo.SetValue.
	/// </summary>
	protected CommonFootballerData()
	{
	}

	// Utilityのクローン作成で使用
	protected CommonFootballerData(
		int rarity_id, FootballerPositionType position_id, int nationality_id, string name, string playing_year, int parent_footballer_id,
		int kick, int heading, int speed, int toughness, int finish, int assist, int control, int defense, int strategy, int stamina, int jump, int saving,
		int skill_id1, int skill_id2, int skill_id3 )
	{
		this.rarity_id = rarity_id;
		this.position_id = position_id;
		this.nationality_id = nationality_id;
		this.name = name;
		this.playing_year = playing_year;
		// parent_footballer_id is the only non-readonly field copied by this constructor.
		// Present_sale_state and person keep their defaults in a clone.
		this.parent_footballer_id = parent_footballer_id;
		this.kick = kick;
		this.heading = heading;
		this.speed = speed;
		this.toughness = toughness;
		this.finish = finish;
		this.assist = assist;
		this.control = control;
		this.defense = defense;
		this.strategy = strategy;
		this.stamina = stamina;
		this.jump = jump;
		this.saving = saving;
		this.skill_id1 = skill_id1;
		this.skill_id2 = skill_id2;
		this.skill_id3 = skill_id3;
	}

	protected CommonFootballerData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	// 国籍データ
	public NationalityData nationalityData
	{
		// Looked up again on every access and not cached, so the result follows whatever
		// NationalityDataManager.Get returns for the id at that moment.
		get { return NationalityDataManager.Get(nationality_id); }
	}

	/// <summary>
	/// 状態（FootballerInfoTypeのビット）を持っているか
	/// </summary>
	public bool IsState(int state)
	{
		// True when any requested bit is set, not all of them. With state 0b0101, asking 0b0110
		// gives true. Asking 0 always gives false.
		return (Present_sale_state & state) != 0;
	}

	/// <summary>
	/// 全能力値
	/// 合計、キック、ヘディング、スピード、タフネス、フィニッシュ、
	/// アシスト、コントロール、ディフェンス、戦術、スタミナ、ジャンプ、セービング
	/// の順番（OwnedFootballerData.GetAbilitiesと同じ並び、先頭は残りの合計）
	/// </summary>
	public int[] GetAbilities()
	{
		// Slot 0 starts at 0 and the loop adds slots 1 to 12 into it. If every stat is 10, the
		// result is {120, 10, …, 10}, with thirteen entries.
		int[] abilities = new int[] { 0, kick, heading, speed, toughness, finish, assist, control, defense, strategy, stamina, jump, saving };
		for (int i = 1; i < abilities.Length; i++)
		{
			abilities[0] += abilities[i];
		}
		return abilities;
	}

	/// <summary>
	/// ポジションのアイコン
	/// </summary>
	public static Texture LoadPositionIcon(FootballerPositionType position)
	{
		// The `as` cast gives null when nothing is found at the path or the asset is not a
		// Texture2D. Callers assign the result directly.
		return Resources.Load(PlayerPositionIcon.GetIconPath((int)position, true), typeof(Texture2D)) as Texture2D;
	}
}
