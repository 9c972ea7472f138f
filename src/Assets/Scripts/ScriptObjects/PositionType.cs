/// <summary>
/// ポジション (Player.positionCategory)
/// </summary>
public enum PositionType
{
	GK = (int)Player.category.GK,
}
