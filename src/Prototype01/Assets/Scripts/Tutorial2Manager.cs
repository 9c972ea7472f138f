/// <summary>
/// チュートリアル2 (課題) の番号 (Tutorial2State と同じ番号)
/// </summary>
public static class Tutorial2Manager
{
	/// <summary>
	/// 進捗 (Tutorial2State.progress)
	/// </summary>
	public enum Progress
	{
		PROGRESSING = (int)Tutorial2State.PROGRESS.START,	// 課題進行中
	}

	/// <summary>
	/// 試合結果で達成が分かる課題 (Tutorial2State.IsClear の番号)
	/// </summary>
	public enum MissionType
	{
		FREE_SQUAD_BUTTON = (int)Tutorial2State.MISSION.M2_GET_FORMATION_442D,		// フォーメーション入手 (練習試合)
		FREE_MUSEUM_BUTTON = (int)Tutorial2State.MISSION.M6_GET_FORMATION_3412,		// フォーメーション入手 (練習試合)
		FREE_GAME_BUTTON = (int)Tutorial2State.MISSION.M7_PROMOTED_AMA_LEAGUE,		// リーグ昇格
	}
}
