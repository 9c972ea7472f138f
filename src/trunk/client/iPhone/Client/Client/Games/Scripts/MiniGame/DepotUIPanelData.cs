/// <summary>
/// ミニゲーム画面のパネル（UIPanelManager の番号）
/// </summary>
public static class DepotUIPanelData
{
	public enum PANEL_ID : int
	{
		Start = 0,		// 開始
		Prepare = 1,	// 準備
		Minigame = 2,	// ミニゲーム
	}
}
