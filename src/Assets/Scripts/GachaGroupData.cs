/*
 * Describes one gacha shown in the list: its prices with campaign variants, its texts and icon
 * name, a linked eleven-draw gacha and a sale window. LoadIcon resolves the icon texture from an
 * asset bundle or from Resources. IsInPeriod checks the sale window against the device clock, with
 * both bounds shifted by a stored time difference.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class GachaGroupData : DataBase.DataBasis 
{
	public readonly int		id;							//ガチャID
	public readonly int		category_id;				//ガチャカテゴリID
	public readonly int		position_id;				//一覧表示順
	public readonly int		init_price;					//開始時の初期化価格
	public readonly int		init_price_campaign;		//開始時の初期化価格(キャンペーン中)
	public readonly int		price;						//ガチャ価格
	public readonly int		price_campaign;				//ガチャ価格(キャンペーン中)
	public readonly string	name;						//ガチャ名称
	public readonly string	description;				//ガチャ説明文
	public	   string	icon;						//ガチャアイコン画像名
	public readonly int		gacha_eleven_id;			//イレブンガチャID(-1:無し)
	public readonly int		payment_item_id;			//アイテムID
	public readonly string	start_at;					//抽選開始日時
	public readonly string	end_at;						//抽選終了日時
	
	public static readonly string RESOURCE_TEXTURE_PATH = "GUI/GachaIcon/";
	public static readonly string LARGE_ICON_POSTFIX = "_L";
	//キャスト用
	public GachaGroupData()
	{
	}
	
	//逆シリアライズ用コンストラクタ
	protected GachaGroupData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
	
	public Texture LoadIcon( AssetBundle _bundle)
	{
		return LoadIcon( false, _bundle );
	}
	public Texture LoadLargeIcon( AssetBundle _bundle)
	{
		return LoadIcon( true, _bundle);
	}
	/// <summary>
	/// Adds "_L" for the large icon; only the Resources path gets the "GUI/GachaIcon/" prefix, so a
	/// bundle is searched by the bare name. Example: icon "g1", large, no bundle loads
	/// "GUI/GachaIcon/g1_L". A miss is logged and null is returned.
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
			Debug.LogError( "GachaGroupData#LoadIcon not found path=" + path);
		}
		return tex;
	}
	
	public bool IsInPeriod()
	{
		// A missing start or end means no limit, so the gacha counts as on sale.
		if (start_at == null || end_at == null) return true;
		DateTime cnow = DateTime.Now;
		// The offset saved under "TIME_DIFFERENCE" is added to both bounds; TimeSpan.Parse throws
		// if the stored text cannot be parsed.
		TimeSpan difference = System.TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"));
		TimeSpan tsStart = cnow - DateTime.Parse(start_at).Add(difference);
		TimeSpan tsEnd = DateTime.Parse(end_at).Add(difference) - cnow;
		
		// Start is inclusive and end exclusive: with start 10:00, end 12:00 and an offset of 1:00,
		// the window runs from 11:00 up to but not including 13:00.
		if(tsStart.TotalSeconds >= 0 && tsEnd.TotalSeconds > 0) return true;
		return false;
	}
}
