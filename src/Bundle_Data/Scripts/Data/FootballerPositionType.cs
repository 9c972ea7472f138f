/// <summary>
/// 選手のポジション (position_id, Player.category と同じ番号)
/// </summary>
public enum FootballerPositionType
{
	FW = 1,
	MF = 2,
	DF = 3,
	GK = 4,
}
