/*
 * Fetches a game constant by name with a linear scan of AllData, returning the first record with
 * that name, or null.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

public class GameConstantDataManager : DataBase.ManagerBase< GameConstantDataManager, GameConstantData >
{
	public GameConstantDataManager( ) : base( "game_constants", 1, "name" ) { }

	public static GameConstantData GetConstantData( string name )
	{
		foreach( GameConstantData data in AllData )
		{
			if( data.name == name ) return data;
		}
		
		return null;
	}
}
