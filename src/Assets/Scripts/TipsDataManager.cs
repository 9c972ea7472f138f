/// <summary>
/// ヒントを管理するクラス
/// </summary>
public class TipsDataManager : DataBase.ManagerBase< TipsDataManager, TipsData >
{
	/// <summary>
	/// ManagerBase receives "tips" and 1; all lookups are inherited.
	/// </summary>
	public TipsDataManager( ) : base( "tips", 1 ) { }
}
