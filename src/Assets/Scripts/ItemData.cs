/*
 * Defines the item master record and the enums it uses for category, avatar part and player type.
 * ItemData loads its icon from the cached item asset bundle. For avatar items it writes either its
 * item id, or its design and color ids, into a UniformItemSet or UniformAvatarInfomation, choosing
 * the slot by part type; other categories and part types throw.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;


/// <summary>
/// プレイヤーのアバタータイプ
/// </summary>
public enum PlayerAvatarType
{
	NONE = 0,
	
	MAN = 1,		// 男性
	WOMAN = 2,		// 女性

	/// <summary>
	/// These names reuse 0 and 1, so FieldPlayer equals NONE and GoalKeeper equals MAN; a stored
	/// value matches both names, and Num shares 2 with WOMAN.
	/// </summary>
	FieldPlayer = 0,	// フィールドプレイヤー (PlayerAvatar.PlayerType と同じ並び)
	GoalKeeper = 1,		// ゴールキーパー
	Num = 2,
	Forward = FieldPlayer,
}

// アイテムカテゴリID
public enum ItemCategoryId : int
{
	NONE			= 0,	// 指定無し
	CONSUME			= 100,	// 消費系アイテム
	FRIEND_POINT	= 101,	// フレンドポイント
	BFB_POINT		= 102,	// BFBポイント
	CLUB_MONEY		= 103,	// クラブマネー
	GACHA_LOW		= 104,	// ガチャチケット（ブロンズ）
	GACHA_MID		= 105,	// ガチャチケット（シルバー）
	GACHA_HIG		= 106,	// ガチャチケット（ゴールド）
	GACHA_CAMPAIGN	= 107,	// キャンペーンガチャチケット
	ITEM_GACHA_CAMPAIGN	= 108,	// アイテムガチャのキャンペーンチケット
	LEVEL_UP		= 111,	// ステータスアップ・移動経験アップ
	COACH			= 112,	// 監督薬
	STATUS_RESET	= 113,	// ステータスリセット
	SKILL_BALL		= 114,	// スキルボール
	SKILL_SPOIT		= 115,	// スキルスポイト
	FOR_EXTEND_FOOTBALLER_SLOT			= 116,	// 人選の扉・鍵（選手枠の拡張）
	FOR_EXTEND_FOOTBALLER_LEVEL_LIMIT	= 117,	// 選手のレベル上限の拡張
	CABINET			= 200,	// 監督室のアイテム
	EMBLEM			= 201,	// エンブレム
	RECOVERY		= 300,	// 回復アイテム
	FOR_TRAINING	= 301,	// 練習ポイント回復
	FOR_MATCH		= 302,	// 試合ポイント回復
	FOR_LEGEND		= 303,	// レジェンドポイント回復
	AVATAR			= 400,	// 着せ替え

	UNKNOWN			= -1,
}

/// <summary>
/// 装備系アイテムのカテゴリ
/// </summary>
public enum ItemAvatarPartType
{
	NONE = 0,			// 指定無し
	
	SHIRT = 1,			// シャツ
	TROUSERS = 2,		// パンツ
	SOCKS = 3,			// 靴下
	SHOES = 4,			// シューズ
	GLOVE = 5,			// グローブ
	/// <summary>
	/// ALL has no case in SetUniformItem or SetupUniform, so both throw for it.
	/// </summary>
	ALL = 6,

	/// <summary>
	/// The mixed-case names and the UNIFORM_ names are aliases with the same values, so switches
	/// can use any of them.
	/// </summary>
	Shirt = SHIRT,
	Trousers = TROUSERS,
	Socks = SOCKS,
	Shoes = SHOES,
	Glove = GLOVE,

	UNIFORM_SHIRT = SHIRT,
	UNIFORM_PENTS = TROUSERS,
	UNIFORM_SOCKS = SOCKS,
	UNIFORM_SHOES = SHOES,
	UNIFORM_GLOVES = GLOVE,
}

[Serializable]
public class ItemData : DataBase.DataBasis 
{
	//############################################################
	// 定数
	//############################################################
	
	/// <summary>
	/// 共通テクスチャのパス
	/// </summary>
	public static readonly string	RESOURCE_TEXTURE_PATH     = "Item/";	// テクスチャのパス

	/// <summary>
	/// AssetBundleの名前のひな形("・・・{0}")
	/// </summary>
	public static readonly string	ITEM_BUNDLE_NAME          = "item{0}";
	/// <summary>
	/// Like ITEM_BUNDLE_NAME, this is a string.Format template whose {0} is filled in by callers.
	/// </summary>
	public static readonly string	EMBLEM_BUNDLE_NAME        = "emblem{0}";			//エンブレム
	
	/// <summary>
	/// アバターのアイコンのAssetBundleの名前のひな形
	/// </summary>
	public static readonly string AVATAR_ICON_BUNDLE_NAME		= "avataricon{0}";
	
	/// <summary>
	/// アバターのテクスチャのAssetBundleの名前のひな形
	/// </summary>
	public static readonly string AVATAR_TEXTURE_BUNDLE_NAME	= "avatartexture{0}";
	

	
	
	//############################################################
	// Setter
	//############################################################
	public readonly int	id;						// 
	public readonly string name;				// 名称
	public readonly ItemCategoryId category_id;		// カテゴリ
	public readonly string description;			// 説明文
	public readonly string image_id;			// 画像ファイル名
	public readonly int can_gift;				// フラグ
	public readonly int can_sell;				// フラグ
	public readonly int sell_price;				// 売価
	/// <summary>
	/// Together with category_id AVATAR, this decides which uniform slot the item fills.
	/// </summary>
	public readonly ItemAvatarPartType avatar_part_type;				// 装備ジャンルカテゴリ
	/// <summary>
	/// The array overloads of SetUniformItem and SetupUniform also use this as an index.
	/// </summary>
	public readonly PlayerAvatarType avatar_player_type;				// プレイヤーの性別のID
	public readonly int	avatar_shirt_id;										// シャツ
	public readonly int avatar_shirt_color_id;									//シャツの色ID
	public readonly int	avatar_pants_id;										// パンツ
	public readonly int avatar_pants_color_id;
	public readonly int	avatar_socks_id;										// 靴下
	public readonly int avatar_socks_color_id;
	public readonly int	avatar_shoes_id;										// 靴
	public readonly int avatar_shoes_color_id;
	public readonly int	avatar_gloves_id;										// 手袋
	public readonly int avatar_gloves_color_id;
	public readonly int avatar_number_id;										// 背番号ID
	public readonly int assetbundle_id;
	public readonly int texture_assetbundle_id;
	public readonly string texture_name;
	
	//キャスト用
	private ItemData()
	{
	}
	
	//逆シリアライズ用コンストラクタ
	protected ItemData( SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor( this, info, context );
	}
	
	//============================
	// system
	//============================
	public override void AfterSetup ()
	{
	}
	
	//----------------
	// common
	public Texture LoadIcon()
	{
		// Fetches the shared item bundle from ResourceLoaderCache by the ITEM label.
		AssetBundle bundle = ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.ITEM.GetLabel()).bundle;
		Texture tex = null;
		// The release sits inside the null check, so it runs only when a bundle was obtained and a
		// load was tried.
		if( bundle != null ){
			tex = bundle.Load( image_id ) as Texture;
			ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.ITEM.GetLabel());
		}
		// A missing icon is logged and null is returned; ItemDataManager.CheckIconData counts
		// misses by this null.
		if( tex == null){
			Debug.LogError( "ItemData#LoadIcon not found path=" + image_id + "on AssetBundles(" + AssetBundleData.Type.ITEM.GetLabel() + ")");
		}
		return tex;
	}
	
	//----------------
	// Uniform	
	public void	SetUniformItem( ref UniformItemSet[] itemsets )
	{
		PlayerAvatarType type = this.avatar_player_type;
		// Example: avatar_player_type WOMAN (2) reads itemsets[2], so the array needs an entry for
		// every player type value in use.
		UniformItemSet itemset = itemsets[(int)type];
		SetUniformItem( ref itemset );
	}
	public void	SetUniformItem( ref UniformItemSet itemset )
	{
		// Only AVATAR items may fill a uniform slot; any other item throws with its id.
		if( category_id != ItemCategoryId.AVATAR ) throw new Exception( "not avatar id=" + id );
		switch (avatar_part_type)
		{
		// NONE, ALL and any other part type throw.
		default:
			throw new Exception( "wrong avatar_part_type=" + avatar_part_type + " id=" + id );
		case ItemAvatarPartType.SHIRT:
			// Only the item id is stored here, whereas SetupUniform copies the design and color
			// ids.
			itemset.shirt_item_id = id;
			break;
		case ItemAvatarPartType.TROUSERS:
			itemset.pants_item_id = id;
			break;
		case ItemAvatarPartType.SOCKS:// 靴下
			itemset.socks_item_id = id;
			break;
		case ItemAvatarPartType.SHOES:// シューズ
			itemset.shoes_item_id = id;
			break;
		case ItemAvatarPartType.GLOVE:// グローブ
			itemset.gloves_item_id = id;
			break;
		}
	}
	
	public void	SetupUniform( ref UniformAvatarInfomation[] uniforms )
	{
		PlayerAvatarType type = this.avatar_player_type;
		// Indexed the same way as SetUniformItem: the player type value picks the array entry.
		UniformAvatarInfomation uniform = uniforms[(int)type];
		SetupUniform( ref uniform );
	}
	public void	SetupUniform( ref UniformAvatarInfomation uniform )
	{
		if( category_id != ItemCategoryId.AVATAR ) throw new Exception( "not avatar id=" + id );
		switch (avatar_part_type)
		{
		default:
			throw new Exception( "wrong avatar_part_type=" + avatar_part_type + " id=" + id );
		
		case ItemAvatarPartType.SHIRT:
			uniform.shirt_id = avatar_shirt_id;
			uniform.shirt_color_id = avatar_shirt_color_id;
			// The shirt also carries the back-number id, so equipping a shirt sets the number too.
			uniform.number_id = avatar_number_id;
			break;
		case ItemAvatarPartType.TROUSERS:
			uniform.pants_id = avatar_pants_id;
			uniform.pants_color_id = avatar_pants_color_id;
			break;
		case ItemAvatarPartType.SOCKS:// 靴下
			uniform.socks_id = avatar_socks_id;
			uniform.socks_color_id = avatar_socks_color_id;
			break;
		case ItemAvatarPartType.SHOES:// シューズ
			uniform.shoes_id = avatar_shoes_id;
			uniform.shoes_color_id = avatar_shoes_color_id;
			break;
		case ItemAvatarPartType.GLOVE:// グローブ
			uniform.gloves_id = avatar_gloves_id;
			uniform.gloves_color_id = avatar_gloves_color_id;
			break;
		}
	}
	
}
