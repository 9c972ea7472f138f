/*
 * Builds the gacha list from GachaGroupData, keeping at most one gacha per position_id and
 * dropping those outside their sale window. One gacha id can be forced into the list whatever its
 * period. Also finds the id of the first gacha with category 3.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// ガチャグループデータ
/// </summary>
public class GachaGroupDataManager : DataBase.ManagerBase< GachaGroupDataManager, GachaGroupData >
{
	public GachaGroupDataManager( ) : base( "gacha_groups", 1 ) { }
	
	/**
	 * ガチャグループリスト取得
	 */
	public static GachaGroupData[] MakeList()
	{
		// -1 turns off the forced id, because MakeList only searches for it when it is 0 or more.
		return MakeList( -1);
	}
	
	/**
	 * ガチャグループリスト取得
	 * 期限が切れてるものを外す
	 * 指定したガチャIDは、期限が切れてても取得可能としてみる
	 */
	public static GachaGroupData[] MakeList( int mustContainId)
	{
		Dictionary<int, GachaGroupData> dict = new Dictionary<int, GachaGroupData>();
		int positionId = -1;
		GachaGroupData mcData = null;
		if( mustContainId >= 0)
		{
			// The forced gacha claims its position slot; if several records share that id, the
			// last one wins.
			foreach( GachaGroupData data in AllData )
			{
				if( data.id != mustContainId) continue;
				positionId = data.position_id;
				dict[data.position_id] = data;
			}
		}
		
		foreach( GachaGroupData data in AllData )
		{
			// Skips every other record at the forced gacha's position so it cannot be replaced;
			// with no forced id, positionId stays -1.
			if( data.position_id == positionId) continue;
			if( data.IsInPeriod() == true)
			{
				// Later in-period records overwrite earlier ones at the same position_id.
				dict[data.position_id] = data;
			}
		}
		var list = new System.Collections.Generic.List<GachaGroupData>();
		// Output order is whatever the Dictionary enumerates; it is not sorted by position_id.
		foreach( int key in dict.Keys)
		{
			list.Add( dict[key]);
		}
		return list.ToArray();
	}
	
	/**
	 * イレブンガチャIDを取得
	 */
	public static int GetElevenGachaId()
	{
		List<GachaGroupData> list = new List<GachaGroupData>();
		
		// Returns 0 when no record has category_id 3.
		foreach( GachaGroupData data in AllData )
		{
			if( data.category_id == 3 )
			{
				return data.id;
			}
		}
		return 0;
	}
}
