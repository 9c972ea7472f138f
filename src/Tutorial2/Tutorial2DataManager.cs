/// <summary>
/// チュートリアル2の課題を管理するクラス
/// </summary>
public class Tutorial2DataManager : DataBase.ManagerBase<Tutorial2DataManager, Tutorial2Data>
{
	/// <summary>
	/// Passes the name "tutorial2s" and 1 to ManagerBase unchanged.
	/// </summary>
	public Tutorial2DataManager() : base("tutorial2s", 1) { }
}
