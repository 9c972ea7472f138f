/// <summary>
/// 選手情報ウィンドウの項目名ラベル (PlayerParameterTextLabel) の文言
/// </summary>
public static class PlayerInformationText
{
	public enum labelIndex
	{
		ParameterL = 0,		// フィールドプレイヤー能力名 左列
		ParameterR,			// フィールドプレイヤー能力名 右列
		ParameterGK,		// GK能力名
		Level,				// レベル
		Exp,				// 経験値
		LevelMax,			// レベル最大
	}

	/// <summary>
	/// Order must match labelIndex, because textData is read by the same index: labelIndex.Level
	/// (3) picks the string loaded from the fourth ID.
	/// </summary>
	private static readonly string[] TEXT_ID = {
		"C_PLAYER_WINDOW_LABEL_PARAMETER_L",
		"C_PLAYER_WINDOW_LABEL_PARAMETER_R",
		"C_PLAYER_WINDOW_LABEL_PARAMETER_GK",
		"C_PLAYER_WINDOW_LABEL_LEVEL",
		"C_PLAYER_WINDOW_LABEL_EXP",
		"C_PLAYER_WINDOW_LABEL_LEVEL_MAX",
	};

	/// <summary>
	/// Holds one converted string per ID. Entries stay null until SetTextData runs, and each later
	/// call overwrites them in place.
	/// </summary>
	public static string[] textData = new string[TEXT_ID.Length];

	// 現在の言語の文言を読み直す
	public static void SetTextData()
	{
		for (int i = 0; i < TEXT_ID.Length; i++)
		{
			textData[i] = TextDataManager.Change(TEXT_ID[i]);
		}
	}
}
