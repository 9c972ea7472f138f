/*
 * Lists the hometowns whose area_id matches the given area, scanning every hometown record in
 * table order.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 出身地データを扱うクラス
/// </summary>
public class HometownDataManager : DataBase.ManagerBase< HometownDataManager, HometownData >
{
	public HometownDataManager( ) : base( "hometowns", 1 ){}

	public static HometownData[] MakeList( int area)
	{
		List<HometownData> list = new List<HometownData>();
		
		// An area with no hometowns gives an empty array.
		foreach( HometownData data in AllData )
		{
			if( data.area_id == area )
			{
				list.Add( data );
			}
		}
		
		return list.ToArray();
	}
}
