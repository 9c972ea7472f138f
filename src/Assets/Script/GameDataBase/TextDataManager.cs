/*
 * Manager for the text_resources table, keyed by key. Change turns a text ID into its jp string.
 */
using DataBase;

/// <summary>
/// テキストデータ（画面に出す文）を管理するクラス
/// サーバーのマスタが届くまではゲームに同梱したテキスト（Resources/MasterData/text_resources）をLocalSetupで使う
/// </summary>
public class TextDataManager : ManagerBase<TextDataManager, TextData>
{
	public TextDataManager() : base("text_resources", 1, "key") { }

	/// <summary>
	/// テキストIDを文に変換する（無いIDはIDをそのまま返す）
	/// </summary>
	public static string Change(string key)
	{
		// The missing-ID check runs only while DataDefine.IsNoTextError is on. Otherwise Get is
		// called directly, even for unknown IDs.
		if (DataDefine.IsNoTextError && !ContainsId(key))
		{
			if (DataDefine.IsNoTextWarning) { Debug.LogWarning("TEXT_CHANGE not found idnt=[" + key + "]"); }
			return key;
		}
		return Get(key).jp;
	}
}
