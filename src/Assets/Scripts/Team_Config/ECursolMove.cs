/// <summary>
/// カーソルの動きの方向.
/// </summary>
public enum ECursolMove
{
	NONE,
	ADD_MOVE,	// 次へ
	SUB_MOVE,	// 前へ
}
