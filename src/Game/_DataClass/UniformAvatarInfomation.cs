using System ;

/// <summary>
/// ユニフォーム情報
/// 
/// player_type : ユニフォームの種類
/// 
/// パターン
/// shirt_id : シャツ
/// shirt_color_id : シャツの色
/// 
/// pants_id : パンツ
/// pants_color_id : パンツ
/// 
/// socks_id : ソックス
/// socks_color_id : ソックス
/// 
/// shoes_id : シューズ
/// shoes_color_id : シューズ
/// 
/// gloves_id : グローブ
/// gloves_color_id : グローブ
/// </summary>
[JsonSerializable]
public class UniformAvatarInfomation : ICloneable
{
	// ユニフォームの種類
	public PlayerAvatarType player_type ;

	//--------------------------------------
	// パターン

	public int shirt_id ;
	public int shirt_color_id ;

	public int pants_id ;
	public int pants_color_id ;

	public int socks_id ;
	public int socks_color_id ;

	public int shoes_id ;
	public int shoes_color_id ;

	public int gloves_id ;
	public int gloves_color_id ;

	/// <summary>
	/// 背番号
	/// </summary>
	public int number_id ;

	/// <summary>
	/// Leaves player_type at the enum's zero value and every id at 0.
	/// </summary>
	public UniformAvatarInfomation()
	{
	}

	public UniformAvatarInfomation( PlayerAvatarType player )
	{
		// Only the type is set here; all part, colour and number ids stay 0.
		player_type = player ;
	}

	/// <summary>
	/// 文字列で中身を表現する
	/// </summary>
	public override string ToString()
	{
		return Utility.ToDefaultString( this ) ;
	}

	/// <summary>
	/// クローン
	/// </summary>
	public object Clone()
	{
		UniformAvatarInfomation newInfo = new UniformAvatarInfomation() ;
		// CopyFrom copies every field, so a field added to this class must also be added there or
		// clones lose it.
		newInfo.CopyFrom( this ) ;
		
		return newInfo ;
	}

	/// <summary>
	/// コピー
	/// </summary>
	public void CopyFrom( UniformAvatarInfomation src )
	{
		// ユニフォームの種類
		player_type = src.player_type ;

		//--------------------------------------
		// パターン

		// シャツ
		shirt_id = src.shirt_id ;
		shirt_color_id = src.shirt_color_id ;

		// パンツ
		pants_id = src.pants_id ;
		pants_color_id = src.pants_color_id ;

		// ソックス
		socks_id = src.socks_id ;
		socks_color_id = src.socks_color_id ;

		// シューズ
		shoes_id = src.shoes_id ;
		shoes_color_id = src.shoes_color_id ;

		// グローブ
		gloves_id = src.gloves_id ;
		gloves_color_id = src.gloves_color_id ;

		// 背番号
		number_id = src.number_id ;
	}


}
