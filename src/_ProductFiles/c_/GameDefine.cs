/// <summary>
/// ゲーム共通の定数.
/// </summary>
public static class GameDefine
{
	// レジェンドの結果などを見たか（entry_viewed / result_viewed）
	public const int LEGEND_VIEW_NOSHOW	= 0;	// まだ
	public const int LEGEND_VIEW_SHOW	= 1;	// 見た
}
