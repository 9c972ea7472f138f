/// <summary>
/// 初回ログイン（チュートリアル）の進み具合を Flurry に送るイベント. 値は項目の名前.
/// </summary>
public static class FirstLoginEvent
{
	/// <summary>
	/// This is the event name under which every step value below is sent. Each value is a string
	/// equal to its constant's name, so renaming a constant changes nothing that is sent unless its
	/// string changes too.
	/// </summary>
	public const string EVENT_NAME = "FirstLoginEvent";

	/// <summary>
	/// Step for agreeing to the terms.
	/// </summary>
	public const string AGREE_TERM = "AGREE_TERM";
	/// <summary>
	/// Barcode pop-ups are numbered 1 to 3.
	/// </summary>
	public const string BARCODE_POP_1 = "BARCODE_POP_1";
	public const string BARCODE_POP_2 = "BARCODE_POP_2";
	public const string BARCODE_POP_3 = "BARCODE_POP_3";
	/// <summary>
	/// Back and confirm choices for the emblem and then the jersey, followed by confirming the
	/// entered information.
	/// </summary>
	public const string CHOOSE_EMBLEM_BACK = "CHOOSE_EMBLEM_BACK";
	public const string CHOOSE_EMBLEM_CONFIRM = "CHOOSE_EMBLEM_CONFIRM";
	public const string CHOOSE_JERSEY_BACK = "CHOOSE_JERSEY_BACK";
	public const string CHOOSE_JERSEY_CONFIRM = "CHOOSE_JERSEY_CONFIRM";
	public const string ENTER_INFORMATION_CONFIRM = "ENTER_INFORMATION_CONFIRM";
	/// <summary>
	/// Gacha steps cover the point gacha and gacha buttons, four numbered pop-ups, skipping, and
	/// touching the screen.
	/// </summary>
	public const string GACHA_BFB_POINT_GACHA = "GACHA_BFB_POINT_GACHA";
	public const string GACHA_GACHA_BUTTON = "GACHA_GACHA_BUTTON";
	public const string GACHA_POP_1 = "GACHA_POP_1";
	public const string GACHA_POP_2 = "GACHA_POP_2";
	public const string GACHA_POP_3 = "GACHA_POP_3";
	public const string GACHA_POP_4 = "GACHA_POP_4";
	public const string GACHA_SKIP = "GACHA_SKIP";
	public const string GACHA_TOUCH_SCREEN = "GACHA_TOUCH_SCREEN";
	/// <summary>
	/// Pop-ups 1 to 3 and the screen touch that carry no section prefix.
	/// </summary>
	public const string POP_1 = "POP_1";
	public const string POP_2 = "POP_2";
	public const string POP_3 = "POP_3";
	public const string TOUCH_SCREEN = "TOUCH_SCREEN";
	/// <summary>
	/// Training steps cover two all-skips, a footballer exchange, and numbered pop-ups.
	/// </summary>
	public const string TRAINING_ALL_SKIP_1 = "TRAINING_ALL_SKIP_1";
	public const string TRAINING_ALL_SKIP_2 = "TRAINING_ALL_SKIP_2";
	public const string TRAINING_EXCHANGE_FOOTBALLER_1 = "TRAINING_EXCHANGE_FOOTBALLER_1";
	/// <summary>
	/// Training pop-ups run from 1 to 20 with no gaps; a further pop-up needs a new constant whose
	/// string matches its name.
	/// </summary>
	public const string TRAINING_POP_1 = "TRAINING_POP_1";
	public const string TRAINING_POP_2 = "TRAINING_POP_2";
	public const string TRAINING_POP_3 = "TRAINING_POP_3";
	public const string TRAINING_POP_4 = "TRAINING_POP_4";
	public const string TRAINING_POP_5 = "TRAINING_POP_5";
	public const string TRAINING_POP_6 = "TRAINING_POP_6";
	public const string TRAINING_POP_7 = "TRAINING_POP_7";
	public const string TRAINING_POP_8 = "TRAINING_POP_8";
	public const string TRAINING_POP_9 = "TRAINING_POP_9";
	public const string TRAINING_POP_10 = "TRAINING_POP_10";
	public const string TRAINING_POP_11 = "TRAINING_POP_11";
	public const string TRAINING_POP_12 = "TRAINING_POP_12";
	public const string TRAINING_POP_13 = "TRAINING_POP_13";
	public const string TRAINING_POP_14 = "TRAINING_POP_14";
	public const string TRAINING_POP_15 = "TRAINING_POP_15";
	public const string TRAINING_POP_16 = "TRAINING_POP_16";
	public const string TRAINING_POP_17 = "TRAINING_POP_17";
	public const string TRAINING_POP_18 = "TRAINING_POP_18";
	public const string TRAINING_POP_19 = "TRAINING_POP_19";
	public const string TRAINING_POP_20 = "TRAINING_POP_20";
	/// <summary>
	/// These are the remaining training steps: two skips, starting the match and its second half,
	/// two training buttons, and the training match.
	/// </summary>
	public const string TRAINING_SKIP_1 = "TRAINING_SKIP_1";
	public const string TRAINING_SKIP_2 = "TRAINING_SKIP_2";
	public const string TRAINING_START_MATCH_BUTTON = "TRAINING_START_MATCH_BUTTON";
	public const string TRAINING_START_SECOND_HALF = "TRAINING_START_SECOND_HALF";
	public const string TRAINING_TRAINING_BUTTON_1 = "TRAINING_TRAINING_BUTTON_1";
	public const string TRAINING_TRAINING_BUTTON_2 = "TRAINING_TRAINING_BUTTON_2";
	public const string TRAINING_TRAINING_MATCH = "TRAINING_TRAINING_MATCH";
}
