/*
 * Manages the use_agreements table. GetStrList copies each record's text from AllData, in
 * enumeration order, into a new list, and an empty table gives an empty list.
 */
using System.Collections.Generic;

/// <summary>
/// 利用規約を管理するクラス
/// </summary>
public class UseAgreementDataManager : DataBase.ManagerBase< UseAgreementDataManager, UseAgreementData >
{
	public UseAgreementDataManager( ) : base( "use_agreements", 1 ) { }

	// 利用規約の文（段落順）
	public static List<string> GetStrList()
	{
		List<string> list = new List<string>();
		foreach( UseAgreementData data in AllData )
		{
			list.Add( data.text );
		}
		return list;
	}
}
