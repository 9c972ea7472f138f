/// <summary>
/// 選手の状態 (CommonFootballerData.IsState に渡すビット)
/// </summary>
public static class FootballerInfoType
{
	public const int NORMAL_STAMEN = 1;		// スタメン
	public const int CUP_PLAYER = 2;		// カップ戦登録選手
	public const int LEGEND_PLAYER = 4;		// レジェンド登録選手
	public const int TRADE = 8;				// トレード中
	public const int PRESENT_NG = 16;		// 売却不可
}
