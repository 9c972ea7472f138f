/*
 * Returns the invite rewards with a given type_id, in AllData order; no match gives an empty
 * array.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

/// <summary>
/// 招待報酬データを管理するクラス
/// </summary>
public class InviteAwardDataManager : DataBase.ManagerBase< InviteAwardDataManager, InviteAwardData >
{
	public InviteAwardDataManager( ) : base( "invite_awards", 1 ) { }
	
	public static InviteAwardData[] MakeList( int _type_id)
	{
		List<InviteAwardData> list = new List<InviteAwardData>();
		
		foreach( InviteAwardData data in AllData )
		{
			if( data.type_id == _type_id )
			{
				list.Add( data );
			}
		}
		
		return list.ToArray();
	}
}
