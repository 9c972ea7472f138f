/// <summary>
/// 対戦相手の種類 (opponent_type)
/// </summary>
public enum OpponentType
{
	Default = 0,	// 未定
	UserTeam = 1,	// ユーザーのチーム
	NpcTeam = 2,	// NPCチーム
	LegendTeam = 3,	// レジェンドチーム
}
