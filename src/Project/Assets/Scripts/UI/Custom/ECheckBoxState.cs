/// <summary>
/// チェックボックスの状態.
/// </summary>
public enum ECheckBoxState
{
	DONE,		// チェック済み
	CHECK,		// チェックできる
	DISABLE,	// チェックできない
}
