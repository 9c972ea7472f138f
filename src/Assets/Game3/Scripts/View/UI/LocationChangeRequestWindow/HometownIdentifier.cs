/// <summary>
/// ホームタウンIDの特別な値.
/// </summary>
public enum HometownIdentifier
{
	NONE = 0,	// 未設定
}
