/*
 * Looks up gacha entries from the shared GachaData table by group id, returning them in table
 * order for one group or for two groups joined together.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// ガチャデータ
/// </summary>
public class GachaDataManager : DataBase.ManagerBase< GachaDataManager, GachaData >
{
	public GachaDataManager( ) : base( "gachas", 1 ) { }
	
	/**
	 * ガチャデータ取得
	 */
	public static GachaData[] MakeList( int groupId, bool IsWeightCheck=false )
	{
		List<GachaData> list = new List<GachaData>();
		
		// Linear scan in AllData order; a group with no entries yields an empty array, not null.
		foreach( GachaData data in AllData )
		{
			if( data.gacha_group_id == groupId )
			{
				list.Add( data );
			}
		}
		
		return list.ToArray();
	}
	
	/**
	 * ガチャデータ取得
	 */
	public static GachaData[] MakeList2( int groupId, int groupId2, bool IsWeightCheck=false )
	{
		List<GachaData> list = new List<GachaData>();
		
		foreach( GachaData data in AllData )
		{
			if( data.gacha_group_id == groupId )
			{
				list.Add( data );
			}
		}
		
		// This second pass appends groupId2's entries after all of groupId's, so if both ids are
		// equal each matching entry appears twice.
		foreach( GachaData data in AllData )
		{
			if( data.gacha_group_id == groupId2 )
			{
				list.Add( data );
			}
		}
		
		return list.ToArray();
	}
}
