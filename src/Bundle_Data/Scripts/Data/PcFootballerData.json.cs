/*
 * Holds the pc_footballers rows as CommonFootballerData with catalogue columns such as category,
 * initial level, sell and gift flags, and legend, plus appearance ids and an optional parent
 * footballer id. The public constructor builds a record in code from stats, skills and a
 * PersonAvatarInfomation. Loaded rows arrive through the serialization constructor instead. In
 * both cases AfterSetup rebuilds person from the appearance fields and then takes the SHA-256
 * hashString. The manager looks a record up by id.
 */
using System;

using System.Runtime.Serialization;      // Serializable属性を使う場合のみ必要

using DataBase;

[Serializable]
public class PcFootballerData : CommonFootballerData
{
	/// <summary>
	/// Value of body_id that leaves the body at its default; the field initializer uses it as a
	/// literal -1.
	/// </summary>
	public const int USE_DEFAULT_BODY = -1;
	/// <summary>
	/// Value of parent_footballer_id for a record made without a parent.
	/// </summary>
	public const int NO_PARENT_FOOTBALLER = -1;

	public readonly int id;
	public readonly int category_id;
	public readonly int initial_level;
	public readonly int can_sell;
	public readonly int sell_price;
	public readonly int can_gift;
	public readonly int legend;

	// スキン
	public readonly int skin_id;
	// ヘア
	public readonly int hair_shape_id;
	public readonly int hair_color_id;
	public readonly int hair_texture_id;
	// フェイス
	public readonly int face_shape_id;
	public readonly int face_all_id;
	public readonly int wrinkle_id;
	public readonly int eye_id;
	public readonly int eyebrow_id;
	public readonly int mouth_id;
	public readonly int beard_id;
	public readonly int body_id = -1; // M2PRE 2358対応 2012/06/11

	// (M2PRE260対応方法2 UT上でTOでコピーしてNEW作成された場合に、
	// OPによって編集フットボーラーに上書きされてしまうデータを復活させるため) 2011/10/07
	public readonly int parent_footballer_id = NO_PARENT_FOOTBALLER;


	PcFootballerData() {}

    // Utilityのクローン作成で使用
    public PcFootballerData(
        int rarity_id,								// レアリティ
		FootballerPositionType position_id,			// ポジション
        int nationality_id,							// 国籍
        string name,								// 名前
        string playing_year,						// 年齢
        int parent_footballer_id,					// 親となったフットボーラー（なればNO_PARENT_FOOTBALLERになる）
        
        int kick,									// 足元
        int heading,								// ヘディング
        int speed,									// スピード
        int toughness,								// 粘り
        int finish,									// フィニッシュ
        int assist,									// アシスト
        int control,								// コントロール
        int defense,								// ディフェンス
        int strategy,								// 戦術
        int stamina,								// スタミナ
        int jump,									// ジャンプ
        int saving,									// ビルドアッブ
        
        int skill_id1,								// スキルID
        int skill_id2,								// スキルID
        int skill_id3,								// スキルID
        PersonAvatarInfomation avatar_info			// アバター情報

    	) : base (rarity_id,position_id,nationality_id,name,playing_year,parent_footballer_id,
            kick,heading,speed,toughness,finish,assist,control,defense,strategy,stamina,jump,saving,
            skill_id1,skill_id2,skill_id3
            )
    {
		// スキン
		this.skin_id = avatar_info.skin_id;

		// ヘア
		this.hair_shape_id = avatar_info.hair_shape_id;
		this.hair_color_id = avatar_info.hair_color_id;
		this.hair_texture_id = avatar_info.hair_texture_id;

		// フェイス
		this.face_shape_id = avatar_info.face_shape_id;
		this.face_all_id = avatar_info.face_all_id;
		this.wrinkle_id = avatar_info.wrinkle_id;
		this.eye_id = avatar_info.eye_id;
		this.eyebrow_id = avatar_info.eyebrow_id;
		this.mouth_id = avatar_info.mouth_id;
		this.beard_id = avatar_info.beard_id;

		// ボディ
		this.body_id = avatar_info.body_id; // M2PRE 2358対応 2012/06/11

		this.parent_footballer_id = parent_footballer_id;
    }

	protected PcFootballerData(SerializationInfo info, StreamingContext context)
	{
	    SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		base.AfterSetup(); // コモンフットボーラーのセットアップ
		// A new PersonAvatarInfomation is built instead of keeping the avatar_info passed to the
		// public constructor, so later changes to that object do not reach person.
		this.person = new PersonAvatarInfomation();
		this.person.skin_id = this.skin_id;
		this.person.hair_shape_id = this.hair_shape_id;
		this.person.hair_color_id = this.hair_color_id;
		this.person.hair_texture_id = this.hair_texture_id;
		this.person.face_shape_id = this.face_shape_id;
		this.person.face_all_id = this.face_all_id;
		this.person.wrinkle_id = this.wrinkle_id;
		this.person.eye_id = this.eye_id;
		this.person.eyebrow_id = this.eyebrow_id;
		this.person.mouth_id = this.mouth_id;
		this.person.beard_id = this.beard_id;
		this.person.body_id = this.body_id; // M2PRE 2358対応 2012/06/11

		// Taken after person is set, which fixes the order of these steps.
		hashString = Utility.GetSha256String(this);
	}
}

#region Manager
public class PcFootballerDataManager : ManagerBase<PcFootballerDataManager, PcFootballerData>
{
    public PcFootballerDataManager() : base("pc_footballers"){}

    /// <summary>
    /// The empty override does not call base.AfterSetup.
    /// </summary>
    public override void AfterSetup()
    {

    }

    #region Get Custom

	/// <summary>
	/// A linear search that returns the first row whose id equals footballer_id, or null when none
	/// does.
	/// </summary>
	public static PcFootballerData GetPcFootBaller(int footballer_id)
	{
		foreach(PcFootballerData pair in AllData)
		{
			if(pair.id == footballer_id) {
				return pair;
			}
		}
		return null;
	}

    #endregion
}
#endregion
