/// <summary>
/// ユニフォームのセットを管理するクラス
/// </summary>
public class UniformSetDataManager : DataBase.ManagerBase< UniformSetDataManager, UniformSetData >
{
	/// <summary>
	/// ManagerBase receives "uniform_sets" and 1; all lookups are inherited.
	/// </summary>
	public UniformSetDataManager( ) : base( "uniform_sets", 1 ) { }
}
