/*
 * Exposes FriendMatchData records through the shared ManagerBase under the name "friendly_match",
 * adding no lookups of its own.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

/// <summary>
/// フレンド練習マッチデータを管理するクラス
/// </summary>
public class FriendMatchDataManager : DataBase.ManagerBase< FriendMatchDataManager, FriendMatchData >
{
	public FriendMatchDataManager( ) : base( "friendly_match", 1 ) { }
}
