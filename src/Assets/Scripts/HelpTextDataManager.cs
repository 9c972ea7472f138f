/*
 * Collects the help text blocks that belong to one help id, in AllData order, so one help page can
 * be built from them.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

/// <summary>
/// ヘルプテキストデータを管理するクラス
/// </summary>
public class HelpTextDataManager : DataBase.ManagerBase< HelpTextDataManager, HelpTextData >
{
	public HelpTextDataManager( ) : base( "help_texts", 1 ) { }
	
	// ヘルプテキストリストをHelpIDで返す
	public static HelpTextData[] GetHelpTextDataList( int _id )
	{
		List<HelpTextData> list = new List<HelpTextData>();
		// A help id with no blocks gives an empty array.
		foreach(HelpTextData data in AllData)
		{
			if(data.help_id == _id)
			{
				list.Add(data);
			}
		}
		return list.ToArray();
	}
}
