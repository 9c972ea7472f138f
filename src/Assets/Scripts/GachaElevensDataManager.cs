/*
 * Finds an eleven-draw gacha record by id with a linear scan of AllData, returning the first match
 * or null when no record has that id.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

/// <summary>
/// ガチャデータ
/// </summary>
public class GachaElevensDataManager : DataBase.ManagerBase< GachaElevensDataManager, GachaElevensData >
{
	public GachaElevensDataManager( ) : base( "gacha_elevens", 1 ) { }
	
	public static GachaElevensData GetGachaElevensData( int id )
	{
		foreach(GachaElevensData data in AllData)
		{
			if(data.id == id)
			{
				return data;
			}
		}
		return null;
	}
}
