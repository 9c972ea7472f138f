/// <summary>
/// ナビゲーションアイコンの状態.
/// </summary>
public enum ENAVIGATION
{
	ON,
	OFF,
	NOT_ACTION,
}
