namespace DataBase
{
	/// <summary>
	/// マスタデータの動作設定
	/// </summary>
	public static class DataDefine
	{
		// trueならサーバーのマスタを使わず、端末に保存したマスタも読まない
		public static bool IsUseLocal = false;
		// テキストが無いIDはIDをそのまま返す
		public static bool IsNoTextError = true;
		// テキストが無いIDを警告ログに出す
		public static bool IsNoTextWarning = true;
	}
}
