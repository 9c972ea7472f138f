/// <summary>
/// フォーメーション毎の役割を管理するクラス
/// </summary>
public class TeamTacticsDataManager : DataBase.ManagerBase< TeamTacticsDataManager, TeamTacticsData >
{
	public TeamTacticsDataManager( ) : base( "team_tactics", 1 ) { }

	// フォーメーションで役割を担う選手の番号
	public static int[] roleActorsNumbers( int _formation_id, int _role )
	{
		// A linear scan returns the first row matching both formation and role. With no match it
		// returns an empty array rather than null, so callers can loop over the result directly.
		foreach( TeamTacticsData data in AllData )
		{
			if( data.formation_id == _formation_id && data.role == _role )
			{
				return data.actors;
			}
		}
		return new int[0];
	}
}
