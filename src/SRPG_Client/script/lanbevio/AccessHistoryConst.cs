/// <summary>
/// アクセス履歴（MessageSaveAccessHistory）の遷移元・遷移先.
/// </summary>
public static class AccessHistoryConst
{
	/// <summary>
	/// Members carry explicit numbers, so the values stay 1 and 15 whatever the declaration order.
	/// </summary>
	public enum TRANSITION_SRC_TYPE
	{
		TRANSITION_SRC_HOME_MENU = 1,			// ホームメニュー
	}

	public enum TRANSITION_DST_SHOP
	{
		TRANSITION_DST_SHOP_RECOVER_ITEM = 15,	// ショップ（回復アイテム）
	}
}
