/// <summary>
/// Flurry に送るイベントの共通の値.
/// </summary>
public static class FlurryEvent
{
	public const string PARAMETER_KEY = "PARAMETER_KEY";	// イベントの値を入れるパラメータ名
}
