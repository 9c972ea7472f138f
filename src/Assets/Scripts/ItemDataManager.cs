/*
 * Lookups and diagnostics over the item table. The two check methods walk every item and try to
 * load its icon or, for avatar items, its body-part texture; they log a numbered list of misses
 * and a total. The other helpers count or index items by category and find the avatar item for a
 * given part, player type, design and color.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using PlayerAvatar;
using UnityEngine;

/// <summary>
/// アイテムデータを管理するクラス
/// </summary>
public class ItemDataManager : DataBase.ManagerBase< ItemDataManager, ItemData >
{
	public ItemDataManager( ) : base( "items", 1 ) { }
	
	/// <summary>
	/// This empty override does not call the base AfterSetup.
	/// </summary>
	public override void AfterSetup ()
	{
	}
   
    public static void CheckIconData()
    {
		Debug.Log( "check item icon" );
        int count = 0;
        string dump = string.Empty;
		// Each LoadIcon call also logs its own error, so misses show up both one by one and in the
		// summary.
		foreach( ItemData value in AllData ) {
			Texture tex = value.LoadIcon();
            if( tex == null ){
                // count numbers the missing entries from 0 and ends up as the total.
                dump += count + " No IconData id:" + value.id + " item name: " + value.name + " file name: " + value.image_id + "\n";
                ++count;
            }
		}
        
        if( 0 < count ){
            // Example: two misses produce lines starting with 0 and 1, followed by the summary "no
            // icon data 2/N".
            Debug.LogWarning( dump );
        }
        Debug.Log( "no icon data " + count + "/" + AllData.Count );
    }
    
    public static void CheckTextureData()
    {
		Debug.Log( "check item texture" );
        int count = 0;
        string dump = string.Empty;
		foreach( ItemData value in AllData ) {
			//プレイヤーのテクスチャ
			if(value.category_id == ItemCategoryId.AVATAR)
			{
                string TexName = string.Empty;
				// The texture name comes from the body part's name format for the player type,
				// filled with the design and color ids; part types outside the five leave TexName
				// empty, and the item is skipped.
				switch(value.avatar_part_type)
				{
				case ItemAvatarPartType.SHIRT:
                        // The cast to PlayerType goes by numeric value, so avatar_player_type
                        // values must line up with PlayerType.
                        TexName = String.Format(BodyPart.Shirt.GetNameFormat((PlayerType)value.avatar_player_type), value.avatar_shirt_id, value.avatar_shirt_color_id);
					break;
				case ItemAvatarPartType.TROUSERS:
                        TexName = String.Format(BodyPart.Pants.GetNameFormat((PlayerType)value.avatar_player_type), value.avatar_pants_id, value.avatar_pants_color_id);
					break;
				case ItemAvatarPartType.SOCKS:
                        TexName = String.Format(BodyPart.Socks.GetNameFormat((PlayerType)value.avatar_player_type), value.avatar_socks_id, value.avatar_socks_color_id);
					break;
				case ItemAvatarPartType.SHOES:
                        TexName = String.Format(BodyPart.Shoes.GetNameFormat((PlayerType)value.avatar_player_type), value.avatar_shoes_id, value.avatar_shoes_color_id);
					break;
				case ItemAvatarPartType.GLOVE:
                        TexName = String.Format(BodyPart.Gloves.GetNameFormat((PlayerType)value.avatar_player_type), value.avatar_gloves_id, value.avatar_gloves_color_id);
					break;
				}
                if( !string.IsNullOrEmpty( TexName ) ){
                    // Loads from Resources under Character/Textures/, not from an asset bundle, so
                    // only textures shipped in Resources count as present.
                    Texture2D texture = Resources.Load ("Character/Textures/"+TexName) as Texture2D;
                    if (texture == null) {
                        dump += count + " No TextureData id:" + value.id + " item name: " + value.name + " file name: " + TexName + "\n";
                        ++count;
                    }
                }
				
			}
		}
        
        if( 0 < count ){
            Debug.LogWarning( dump );
        }
        Debug.Log( "no texture data " + count + "/" + AllData.Count );
    }
	
	/// <summary>
	/// カテゴリからアイテム数を返す
	/// </summary>
	/// <returns>The item count from category I.</returns>
	/// <param name="eItemCategoryID">E item category I.</param>
	public static int GetItemCountFromCategoryID( ItemCategoryId eItemCategoryID )
	{
		// A linear count; a category with no items gives 0.
		int nCount = 0;
		
		// 個数を数える
		foreach(ItemData data in AllData)
		{
			if(data.category_id == eItemCategoryID)
			{
				nCount++;
			}
		}
		
		return nCount;
	}
	
	/// <summary>
	/// カテゴリから指定インデックスのアイテムを返す
	/// </summary>
	/// <returns>The item from category I.</returns>
	/// <param name="eItemCategoryID">E item category I.</param>
	public static ItemData GetItemFromCategoryID( ItemCategoryId eItemCategoryID, int nIndex )
	{
		int nCount = 0;
		
		// アイテム取る
		foreach(ItemData data in AllData)
		{
			if(data.category_id == eItemCategoryID)
			{
				// nIndex is zero-based among the items of that category in AllData order: with
				// matches A, B and C, index 1 returns B, and a negative index or one past the end
				// returns null.
				if(nCount == nIndex)
				{
					return data;
				}
				nCount++;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// アバターのアイテムマスターを見つけて返す
	/// </summary>
	/// <returns>The avatar item data.</returns>
	/// <param name="_part">Part.</param>
	public static ItemData GetAvatarItemData(BodyPart _part, PlayerType _playerType, int _design_id, int _color_id)
	{
		foreach(ItemData itemdata in AllData)
		{
			// Compares by int value, so BodyPart and PlayerType must match ItemAvatarPartType and
			// PlayerAvatarType in number.
			if((int)_part == (int)itemdata.avatar_part_type && (int)_playerType == (int)itemdata.avatar_player_type)
			{
				if(_part == BodyPart.Shirt)
				{
					// An item matches only when both its design id and its color id equal the
					// requested ones.
					if(_design_id == itemdata.avatar_shirt_id && _color_id == itemdata.avatar_shirt_color_id)
					{
						return itemdata;
					}
				}
				else if(_part == BodyPart.Pants)
				{
					if(_design_id == itemdata.avatar_pants_id && _color_id == itemdata.avatar_pants_color_id)
					{
						return itemdata;
					}
				}
				else if(_part == BodyPart.Socks)
				{
					if(_design_id == itemdata.avatar_socks_id && _color_id == itemdata.avatar_socks_color_id)
					{
						return itemdata;
					}
				}
				else if(_part == BodyPart.Shoes)
				{
					if(_design_id == itemdata.avatar_shoes_id && _color_id == itemdata.avatar_shoes_color_id)
					{
						return itemdata;
					}
				}
				else if(_part == BodyPart.Gloves)
				{
					if(_design_id == itemdata.avatar_gloves_id && _color_id == itemdata.avatar_gloves_color_id)
					{
						return itemdata;
					}
				}
				else
				{
					// A part other than Shirt through Gloves ends the search with null at the
					// first record whose part and player type match.
					return null;
				}
			}
		}
		// No matching avatar item gives null.
		return null;
	}

}
