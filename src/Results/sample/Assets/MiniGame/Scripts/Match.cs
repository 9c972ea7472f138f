/// <summary>
/// 試合で使う番号
/// </summary>
public static class Match
{
	/// <summary>
	/// ポジション (Player.positionCategory)
	/// </summary>
	public enum HISTORY
	{
		GOAL_KEEPER = (int)Player.category.GK,
	}
}
