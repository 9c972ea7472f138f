/// <summary>
/// 選手選択パネルで押されたボタン (SelectPlayerPanel.Callback の結果)
/// </summary>
public enum SelectPlayerState
{
	StateSelect,		// 選択
	StateInfomation,	// 詳細情報
	StateInfo = StateInfomation,
}
