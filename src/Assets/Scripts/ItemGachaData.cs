/*
 * An item gacha's settings: draw type, sale window, payment and bonus items with their counts, and
 * icon and background names. LoadIcon resolves the icon from a given asset bundle or from
 * Resources, adding "_L" for the large version and logging when nothing is found.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// ItemGachaData
/// </summary>
[Serializable]
public class ItemGachaData : DataBase.DataBasis 
{
	/// <summary>
	/// ガチャアイコン、背景格納パス
	/// </summary>
	public static readonly string RESOURCE_TEXTURE_PATH = "GUI/GachaIcon/";
	
	/// <summary>
	/// 大きい画像につける接尾語
	/// </summary>
	public static readonly string LARGE_ICON_POSTFIX = "_L";
	
	// ID
	public readonly int		id;
	
	// 名称
	public readonly string	name;
	
	// 抽選方法
	public readonly int		type;
	
	// 抽選開始日時
	public readonly string	start_at;
	
	// 抽選終了日時
	public readonly string	end_at;
	
	// アイテムID
	public readonly int		payment_item_id;
	
	// 設定数
	public readonly int		payment_item_count;
	
	// ボーナスアイテムID(pay_countに達したら消費)
	public readonly int		bonus_item_id;
	
	// ボーナスアイテム設定数(pay_countに達したら消費)
	public readonly int		bonus_item_count;
	
	// ガチャアイコン
	public readonly string	icon;
	
	// 背景
	public readonly string	background;
	
	//キャスト用
	private ItemGachaData()
	{
	}
	
	//逆シリアライズ用コンストラクタ
	protected ItemGachaData( SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor( this, info, context );
	}
	
	/// <summary>
	/// 小さいアイコン画像の読み込み
	/// </summary>
	public Texture LoadIcon( AssetBundle _bundle)
	{
		return LoadIcon( false, _bundle );
	}
	/// <summary>
	/// 大きいアイコン画像の読み込み
	/// </summary>
	public Texture LoadLargeIcon( AssetBundle _bundle)
	{
		return LoadIcon( true, _bundle);
	}
	
	/// <summary>
	/// Only the Resources path gets the GUI/GachaIcon/ prefix; a bundle is searched by the bare
	/// name. Example: icon "i1" with isLarge true and no bundle loads "GUI/GachaIcon/i1_L".
	/// </summary>
	public Texture LoadIcon( bool isLarge, AssetBundle _bundle)
	{
		Texture tex = null;
		string path = icon;
		if( isLarge)
			path += LARGE_ICON_POSTFIX;
		if ( _bundle == null )	// アセットバンドルが指定されていない場合はリソースから読み込む
		{
			path = RESOURCE_TEXTURE_PATH + path;
			tex = Resources.Load( path) as Texture;
		}
		else
		{
			tex = _bundle.Load( path ) as Texture;
		}
		if( tex == null)
		{
			// The logged path is the one actually tried, including the prefix for Resources.
			Debug.LogError( "ItemGachaData#LoadIcon not found path=" + path);
		}
		return tex;
	}
}
