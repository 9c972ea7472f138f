/*
 * Stores the five item ids of a uniform and turns them into uniform appearance settings. The
 * player type of the whole set comes from the shirt item. IsValid requires every part to be an
 * avatar item for its own slot and of that same player type. SetupUniform stamps that type, then
 * lets each item with a positive id apply its own settings. CheckUse reports whether an item id is
 * in any slot.
 */
using System ;

/// <summary>
/// ユニフォームのアイテム構成に関するクラス
/// </summary>
[JsonSerializable]
public class UniformItemSet : ICloneable
{
	/// <summary>
	/// 上着
	/// </summary>
	public int shirt_item_id ;

	/// <summary>
	/// ズボン
	/// </summary>
	public int pants_item_id ;

	/// <summary>
	/// 靴下
	/// </summary>
	public int socks_item_id ;

	/// <summary>
	/// シューズ
	/// </summary>
	public int shoes_item_id ;

	/// <summary>
	/// グローブ
	/// </summary>
	public int gloves_item_id ;

	public UniformItemSet()
	{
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
		UniformItemSet newInfo = new UniformItemSet() ;
		newInfo.CopyFrom( this ) ;
		
		return newInfo ;
	}

	/// <summary>
	/// コピー
	/// </summary>
	public void CopyFrom( UniformItemSet src )
	{
		// アイテムID
		
		// シャツ
		shirt_item_id = src.shirt_item_id ;
		
		// パンツ
		pants_item_id = src.pants_item_id ;
		
		// ソックス
		socks_item_id = src.socks_item_id ;
		
		// シューズ
		shoes_item_id = src.shoes_item_id ;
		
		// グローブ
		gloves_item_id = src.gloves_item_id ;
		
	}
	
	/// <summary>
	/// 妥当性チェック
	/// </summary>
	/// <returns><c>true</c>, if valid was ised, <c>false</c> otherwise.</returns>
	public bool IsValid()
	{
		// 割り当てパート達
		int[][] upPartIds = {
			new int[]{ shirt_item_id , (int)ItemAvatarPartType.UNIFORM_SHIRT } ,
			new int[]{ pants_item_id , (int)ItemAvatarPartType.UNIFORM_PENTS } ,
			new int[]{ socks_item_id , (int)ItemAvatarPartType.UNIFORM_SOCKS } ,
			new int[]{ shoes_item_id , (int)ItemAvatarPartType.UNIFORM_SHOES } ,
			new int[]{ gloves_item_id , (int)ItemAvatarPartType.UNIFORM_GLOVES } ,
		} ;
		
		// The shirt decides the player type that every part, the shirt included, is checked
		// against.
		PlayerAvatarType unfiformType = GetPlayerType() ;
		
		foreach( int[] parts in upPartIds )
		{
			// アイテムIDを0以下はあり得ない、0はそもそも存在しないし-1はAvailableである意味を成さないので却下
			int item_id = parts[ 0 ] ;
			ItemAvatarPartType part_type = (ItemAvatarPartType)parts[ 1 ] ;
			
			// The first part that fails ends the check with false, so parts after it are not
			// examined or logged.
			if( item_id <= 0 )
			{
				Debug.Log( "UniformItemSet#IsValid nothing part=" + part_type ) ;
				return false ;
			}
			
			// アイテムデータを取得
			ItemData data = ItemDataManager.Get( item_id ) ;
			
			// Category, slot and player type are checked in that order, and each mismatch is
			// logged with the part it occurred on.
			if( data.category_id != ItemCategoryId.AVATAR )
			{
				Debug.Log( "UniformItemSet#IsValid not avatar part=" + part_type + " set-category=" + data.category_id ) ;
				return false ;
			}
			
			// Partが一緒かPlayerが一緒
			
			if( data.avatar_part_type != part_type )
			{
				Debug.Log( "UniformItemSet#IsValid not match part=" + part_type + " set-part=" + data.avatar_part_type ) ;
				return false ;
			}
			
			if( data.avatar_player_type != unfiformType )
			{
				Debug.Log( "UniformItemSet#IsValid not match player type part=" + part_type + " set-player-type=" + data.avatar_player_type ) ;
				return false ;
			}
		}
		
		return true ;
	}
	
	/// <summary> シャツが担当のユニフォームタイプを取得する </summary>
	public PlayerAvatarType GetPlayerType()
	{
		// Only the shirt's item data is read, so no other part affects the type.
		ItemData data = ItemDataManager.Get( shirt_item_id ) ;
		return data.avatar_player_type ;
	}
	
	/// <summary> ユニフォーム設定 </summary>
	public void SetupUniform( ref UniformAvatarInfomation[] uniforms )
	{
		PlayerAvatarType type = GetPlayerType() ;
		// Picks the array entry whose index equals the shirt's player type value, so the array
		// must cover that index. The entry is an object reference, so the element in the array
		// receives the settings.
		UniformAvatarInfomation up = uniforms[ (int)type ] ;
		SetupUniform( ref up ) ;
	}
	
	/// <summary> ユニフォーム設定 </summary>
	public void SetupUniform( ref UniformAvatarInfomation uniform )
	{
		uniform.player_type = GetPlayerType() ;
		
		// Parts with an id of 0 or less are skipped, and their uniform fields keep their old
		// values. Items are applied in the order shirt, pants, socks, shoes, gloves.
		if( shirt_item_id > 0 )
		{
			ItemDataManager.Get( shirt_item_id ).SetupUniform( ref uniform ) ;
		}
		
		if( pants_item_id > 0 )
		{
			ItemDataManager.Get( pants_item_id ).SetupUniform( ref uniform ) ;
		}
		
		if( socks_item_id > 0 )
		{
			ItemDataManager.Get( socks_item_id ).SetupUniform( ref uniform ) ;
		}
		
		if( shoes_item_id > 0 )
		{
			ItemDataManager.Get( shoes_item_id ).SetupUniform( ref uniform ) ;
		}
		
		if( gloves_item_id > 0 )
		{
			ItemDataManager.Get( gloves_item_id ).SetupUniform( ref uniform ) ;
		}
	}

    public bool CheckUse( int item ) {
        // A non-positive id always returns false, so empty slots never count as using it.
        if( item <= 0 ) return false ;

        if ( shirt_item_id == item )
        {
            return true;
        } 
        if ( pants_item_id == item )
        {
            return true;
        }

        if ( socks_item_id == item )
        {
            return true;
        }

        if ( shoes_item_id == item )
        {
            return true;
        }

        if ( gloves_item_id == item )
        {
            return true;
        }

        return false;
    }
}
