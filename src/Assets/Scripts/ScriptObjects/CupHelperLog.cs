/// <summary>
/// 杯戦の助っ人・選手一覧のボタンの種類
/// </summary>
public static class CupHelperLog
{
	public enum LogKind : int
	{
		SELECT = 0,		// 選択・派遣
		CHECK = 1,		// 情報を見る
	}
}
