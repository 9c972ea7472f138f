/*
 * Exposes HelpMenuData records through ManagerBase under the name "help_menus".
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

/// <summary>
/// ヘルプメニューデータを管理するクラス
/// </summary>
public class HelpMenuDataManager : DataBase.ManagerBase< HelpMenuDataManager, HelpMenuData >
{
	public HelpMenuDataManager( ) : base( "help_menus", 1 ) { }
}
