/*
 * Runs the player-draw screen. Awake loads the gacha master tables, builds the list of gacha
 * groups on offer, wires up five panel components and a GachaMessenger, then asks the server for
 * play histories; the category panel appears only from that request's callback. A draw checks and
 * deducts a local copy of the player's points or tickets in consumePoint, sends the play request,
 * runs the animation, and writes those copies back to UserData in updateUserData before the result
 * panel and dialog are shown. The isPushButton flag is shared by every handler to block re-entry
 * while a step is running. Eleven-category draws queue their results in the static
 * ElevenResultDataList, and each later start press shows one entry from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;
using DataBase;
using System;
using PlayerAvatar;
using GachaListScene;

/// <summary>
/// ガチャシーン
/// </summary>
public class GachaScene : MonoBehaviour
{
    /// <summary>横並びオーダー 1個目</summary>
	public const int ORDER_ONE = 0; 
    /// <summary>横並びオーダー 2個目</summary>
	public const int ORDER_TWO = 1;
    /// <summary>横並びオーダー 個数</summary>
	public const int ORDER_COUNT = 2;

    /// <summary>BFBガチャ ボーナス種別 一回のみ</summary>
    public const int BFB_GACHA_BONUS_TYPE_ONCE = 0;
    /// <summary>BFBガチャ ボーナス種別 毎日</summary>
    public const int BFB_GACHA_BONUS_TYPE_DAILY = 1;
    /// <summary>クラブマネーガチャ ボーナス種別 一回のみ</summary>
    public const int GAME_POINT_GACHA_BONUS_TYPE_ONCE = 0;
    /// <summary>クラブマネーガチャ ボーナス種別 毎日</summary>
    public const int GAME_POINT_GACHA_BONUS_TYPE_DAILY = 1;


    /// <summary>
    /// Each text field below holds a key for TextDataManager.Change rather than display text; they
    /// are public static fields, not consts, so any code can reassign them.
    /// </summary>
    public static string GACHA_LABEL_UNIT_FRIEND_POINT = "C_GACHA_LABEL_UNIT_FRIEND_POINT";                  // フレンドポイント テキストID
    public static string GACHA_LABEL_UNIT_CLUB_MONEY_INIT = "C_GACHA_LABEL_UNIT_CLUB_MONEY_INIT";             // クラブマネー テキストID
    public static string GACHA_LABEL_UNIT_CLUB_MONEY = "C_GACHA_LABEL_UNIT_CLUB_MONEY";                       // クラブマネー テキストID
    public static string GACHA_LABEL_1TIME_FREE = "C_GACHA_LABEL_1TIME_FREE";                                // 体験 テキストID

	public static string GACHA_LABEL_UNIT_BFB_POINT = "C_GACHA_LABEL_UNIT_BFB_POINT";                        // BFBポイント テキストID
	/// <summary>
	/// The key value ends in "2" while the field name does not, so search text data by the value,
	/// not by the field name.
	/// </summary>
	public static string GACHA_LABEL_UNIT_1ST_BFB_POINT = "C_GACHA_LABEL_UNIT_1ST_BFB_POINT2";               // 1回目BFBポイント テキストID
    public static string GACHA_LABEL_UNIT_2ND_BFB_POINT = "C_GACHA_LABEL_UNIT_2ND_BFB_POINT2";               // 2回目BFBポイント テキストID
    /// <summary>
    /// These campaign variants are used for first-play labels while a campaign price is running.
    /// </summary>
    public static string GACHA_LABEL_UNIT_1ST_BFB_POINT_CAMPAIGN = "C_GACHA_LABEL_UNIT_1ST_BFB_POINT_CAMPAIGN";                  // 1回目BFBポイント テキストID from キャンペーン
    public static string GACHA_LABEL_UNIT_2ND_BFB_POINT_CAMPAIGN = "C_GACHA_LABEL_UNIT_2ND_BFB_POINT_CAMPAIGN";                  // 2回目BFBポイント テキストID from キャンペーン

    /// <summary>
    /// Used when the draw is paid with a ticket item.
    /// </summary>
    public static string GACHA_LABEL_GACHA_TICKET = "C_GACHA_LABEL_GACHA_TICKET";                           // ガチャチケット テキストID

	/// <summary>
	/// "START" keys label the cost on the start button, one per payment kind.
	/// </summary>
	public static string GACHA_LABEL_START_FRIEND_POINT = "C_GACHA_LABEL_START_FRIEND_POINT";                        // フレンドポイント消費 テキストID
    public static string GACHA_LABEL_START_FRIEND_POINT_FREE = "C_GACHA_LABEL_START_FRIEND_POINT_FREE";                        // フレンドポイント消費 テキストID
	public static string GACHA_LABEL_START_BFB_POINT = "C_GACHA_LABEL_START_BFB_POINT";                              //  BFBポイント消費 テキストID
    public static string GACHA_LABEL_START_GACHA_TICKET = "C_GACHA_LABEL_START_GACHA_TICKET";
    public static string GACHA_LABEL_START_CLUB_MONEY = "C_GACHA_LABEL_START_CLUB_MONEY";                   // クラブマネー テキストID
	public static string GACHA_LABEL_RESULT_ELEVEN = "C_GACHA_LABEL_RESULT_ELEVEN";                          // 11対11結果 テキストID
    
    // C_GACHA_LABEL_CAND_CAPTION        出現強化版選手
    // C_GACHA_LABEL_CAND_ATTENTION      ・確定排出は総選結果の抽選が優先となります。
	//                                  ・レジェンド、アイコン、スペシャル選手なし。
	//                                  ・実際の総選とは異なります。
	public static string GACHA_LABEL_CAND_CAPTION = "C_GACHA_LABEL_CAND_CAPTION";                            // 使用条件テキストID 】
    /// <summary>
    /// CAND keys hold the caption and notes shown on the candidate panel.
    /// </summary>
    public static string GACHA_LABEL_CAND_ATTENTION = "C_GACHA_LABEL_CAND_ATTENTION";                          // 【注意点テキストID 
    
    /// <summary>
    /// REST keys carry a count placeholder, filled from values such as those getRest returns.
    /// </summary>
    public static string GACHA_LABEL_REST = "C_GACHA_LABEL_REST";                                            // 残り#回テキストID
    public static string GACHA_LABEL_GOLD_REST = "C_GACHA_LABEL_GOLD_REST";                                  // #枚で回せる テキストID

    public static string GACHA_LABEL_RESULT_FRIEND_POINT = "C_GACHA_LABEL_RESULT_FRIEND_POINT";                       // フレンドポイント テキストID
    public static string GACHA_LABEL_RESULT_FRIEND_POINT_FREE = "C_GACHA_LABEL_RESULT_FRIEND_POINT_FREE";                       // フレンドポイント テキストID
	public static string GACHA_LABEL_RESULT_BFB_POINT = "C_GACHA_LABEL_RESULT_BFB_POINT";                             // BFBポイント テキストID
    public static string GACHA_LABEL_RESULT_GACHA_TICKET = "C_GACHA_LABEL_RESULT_GACHA_TICKET";              // ガチャチケット テキストID
	public static string GACHA_LABEL_RESULT_CLUB_MONEY = "C_GACHA_LABEL_RESULT_CLUB_MONEY";                  // クラブマネー テキストID

	public static string GACHA_MESSAGE_LESS_FRIEND_POINT = "C_GACHA_MESSAGE_LESS_FRIEND_POINT";                      // フレンドポイント不足 テキストID
	public static string GACHA_MESSAGE_LESS_BFB_POINT = "C_GACHA_MESSAGE_LESS_BFB_POINT";                            // BFBポイント不足 テキストID
    public static string GACHA_MESSAGE_LESS_GACHA_TICKET = "C_GACHA_MESSAGE_LESS_GACHA_TICKET";            // ガチャチケット不足 テキストID
	/// <summary>
	/// Looked up by checkClubMoney and onClick_ItemGatcha when the club-money balance is below the
	/// cost.
	/// </summary>
	public static string C_GACHA_MESSAGE_LESS_CLUB_MONEY = "C_GACHA_MESSAGE_LESS_CLUB_MONEY";               // クラブマネー不足 テキストID
    
    public static string GACHA_MESSAGE_JOINED_TEAM = "C_GACHA_MESSAGE_JOINED_TEAM";                         // 選手加入 テキストID
    /// <summary>
    /// Formatted with the club money gained in setResult; EXCHANGED_MONEY2 is used when that amount
    /// is zero or less.
    /// </summary>
    public static string GACHA_MESSAGE_EXCHANGED_MONEY = "C_GACHA_MESSAGE_EXCHANGED_MONEY_BOX";             // 売却 テキストID
    public static string GACHA_MESSAGE_EXCHANGED_MONEY2 = "C_GACHA_MESSAGE_EXCHANGED_MONEY2";             // 売却 テキストID
    public static string GACHA_MESSAGE_SEND_TO_BOX = "C_GACHA_MESSAGE_SEND_TO_BOX";                        // 倉庫 テキストID
    /// <summary>
    /// This key uses a different prefix from its neighbours, so keep the value exactly as written
    /// when editing text data.
    /// </summary>
    public static string GACHA_MESSAGE_SAME_AND_SEND_TO_BOX = "NX_GACHA_MESSAGE_SAME_AND_SEND_TO_BOX";     // 売却の倉庫 テキストID
    public static string GACHA_MESSAGE_LEVEL_UP = "C_GACHA_MESSAGE_LEVEL_UP";                              // レベルアップ テキストID
    /// <summary>
    /// Picked by setResult for LEVEL_UP only when isLvUpPresentOkMessage is true.
    /// </summary>
    public static string GACHA_MESSAGE_LEVEL_UP_MY_GOLD_GACHA = "C_GACHA_MESSAGE_LEVEL_UP_MY_GOLD_GACHA"; //レベルアップでマイゴールドガチャ、ATTACH PRESENTにいっていいよ

    public static string GACHA_MESSAGE_START_FRIEND_POINT_FREE = "C_GACHA_MESSAGE_START_FRIEND_POINT_FREE";      // フレンドポイント無料 テキストID

    /// <summary>ガチャ群カテゴリ定義</summary>
    public enum Category
    {
        /// <summary>
        /// The values are compared with GachaGroupData.category_id, so they must equal the numbers
        /// in the master data; they are not contiguous (BRONZE 100, GOLD 102, SILVER 104, CAMPAIGN
        /// 200).
        /// </summary>
        NONE = 0,
        FRIEND = 1,     // フレンド
        PREMIUM = 2,    // 金
        ELEVEN = 3,     // 11対11
        OLYMPIC = 4,    // 五輪 = Campaign
        BRONZE = 100,   // 無料
        SILVER = 104,   // GamePoints
        GOLD = 102,     // マイゴールド
        CAMPAIGN = 200, // TicketCampaign
    }

    /// <summary>ガチャパネル定義</summary>
    enum Panel
    {
        /// <summary>
        /// The ordinals are cast to int for mPanelManager.BringIn and compared with
        /// CurrentPanel.index, so reordering members changes which panel is shown.
        /// </summary>
        BOOT = 0,       // 起動画面
        CATEGORY,       // カテゴリ選択
        CANDIDATE,      // 候補選択
        GACHAPON,       // 演出
        FRESULT,        // 結果
        HISTORY,        // 履歴
    }

    /// <summary>エラー種別定義</summary>
    enum ErrorCode
    {
        /// <summary>
        /// Set by the check methods; consumePoint treats any value other than NONE as a failed
        /// payment check.
        /// </summary>
        NONE = 0,       // 異常なし
        FRIEND_POINT,   // フレンドポイント不足
        BFB_POINT,      // BFBポイント不足
        GACHA_TICKET,   // ガチャチケット不足
        CLUB_MONEY,     // クラブマネー不足
    };

    /// <summary>リスト種別定義</summary>
    public enum LIST_TYPE
    {
        NONE = 0,
        RARITY = 1,
        POSITION = 2,
        LEVEL = 3,
    }

	/// <summary>
	/// These strings are keys into GameConstantDataManager; the numeric item id is read from the
	/// returned entry's intValue.
	/// </summary>
	public static string BRONZE_GACHA_TICKET_ITEM_ID = "BRONZE_TICKET_ITEM_ID";		// BRONZEガチャ用チケットのアイテムID
	public static string SILVER_GACHA_TICKET_ITEM_ID = "SILVER_TICKET_ITEM_ID";		// SILVERガチャ用チケットのアイテムID
	public static string GOLD_GACHA_TICKET_ITEM_ID = "GOLD_TICKET_ITEM_ID";			// GOLDガチャ用チケットのアイテムID
    public static string MY_GOLD_GACHA_TICKET_ITEM_ID = "MY_GOLD_TICKET_ITEM_ID";			// マイゴールドガチャ用チケットのアイテムID


    /// <summary>カテゴリパネルの登録数</summary>
    public const int CATEGORY_ITEM_MAX = 6;

	/// <summary>インスペクタ上で前選手情報表示</summary>
	public Label[] mPlayerNames = new Label[ORDER_COUNT];
	/// <summary>
	/// Arrays are indexed by ORDER_ONE or ORDER_TWO, the two side-by-side player slots filled by
	/// setPlayerDisplayInfo.
	/// </summary>
	public Label[] mPlayerPresents = new Label[ORDER_COUNT];
	public Label[] mPlayerYears = new Label[ORDER_COUNT];
	
	/// <summary>
	/// Parent objects that receive the star clones made in setPlayerDisplayInfo.
	/// </summary>
	public GameObject[] mRaritys = new GameObject[ORDER_COUNT];
	/// <summary>
	/// Template star per slot; its local position is the start point and each clone is shifted from
	/// it.
	/// </summary>
	public GameObject[] mRarityStars = new GameObject[ORDER_COUNT];
	/// <summary>
	/// Horizontal step between star clones, in the parent's local units.
	/// </summary>
	public int mRarityStarWidth = 30;

	/// <summary>
	/// Renderers whose material texture is swapped for the player's position and nationality flag.
	/// </summary>
	public Renderer[] mPositionIcons = new Renderer[ORDER_COUNT];
	public Renderer[] mFlagIcons = new Renderer[ORDER_COUNT];
	/// <summary>
	/// Indexed by position_id minus one, clamped to 0..3, so four entries cover every position.
	/// </summary>
	public Texture2D[] mPositionIconResources = new Texture2D[4];
	
    /// <summary>各パネルマネージャ</summary>
	public UIPanelManager mPanelManager;

    /// <summary>
    /// Holds the last Facebook text built in showResultDialog; CallBackFacebookDialog posts
    /// whatever it holds when the user answers.
    /// </summary>
    private string fbMessage = string.Empty;
    
	/// <summary>
	/// All five panels are components on this same GameObject, fetched and initialized in Awake.
	/// </summary>
	private GachaCategoryPanel mGachaCategoryPanel;        // カテゴリ選択パネルマネージャ
    private GachaCandidatePanel mGachaCandidatePanel;      // 候補選択パネルマネージャ
	private GachaGachaponPanel mGachaGachaponPanel;        // 演出パネルマネージャ
	private GachaResultPanel mGachaResultPanel;            // 結果パネルマネージャ
	private GachaHistoryPanel mGachaHistoryPanel;          // 履歴パネルマネージャ
    /// <summary>
    /// Owns the network requests and keeps the histories that the price checks read.
    /// </summary>
    private GachaMessenger mGachaMessenger;                // メッセージ送受信管理
    
    /// <summary>
    /// Group list shown on the category panel; an index into it also indexes texPanel,
    /// mIsSpecialPrices and mIsSpecialPricesCampaigns.
    /// </summary>
    private GachaGroupData[] mGachaGroupDatas;  // ガチャ群データ情報
	/// <summary>
	/// Item-gacha schedule entry for the device clock at Awake time, read by onClick_ItemGatcha.
	/// </summary>
	private ItemGachaData mItemGatchaData;      // アイテムガチャ情報
    /// <summary>
    /// Index into mGachaGroupDatas for the chosen banner, set by enterCandidatePanel through
    /// GetMapItemIndex.
    /// </summary>
    private int mCategoryItemIndex;             // カテゴリ選択情報ID


	public int[] mCategoryItemsMapId = new int[CATEGORY_ITEM_MAX]; // 各カテゴリ必要データID
	/// <summary>
	/// Per group, true while a first or daily discounted play is open; rebuilt by
	/// judgeSpecialPrice.
	/// </summary>
	private bool[] mIsSpecialPrices = new bool[CATEGORY_ITEM_MAX];
	/// <summary>
	/// Per group, true while the group has no campaign play history; rebuilt by
	/// judgeSpecialPriceCampaigns.
	/// </summary>
	private bool[] mIsSpecialPricesCampaigns = new bool[CATEGORY_ITEM_MAX];

    /// <summary>
    /// Star clones from the last setPlayerDisplayInfo call, destroyed at the start of the next
    /// call.
    /// </summary>
    private List<GameObject> mRarityStarList;

    /// <summary>演出完了判定</summary>
	private bool mIsGachaponCompleted;

    // ガチャ用判定情報
    private int mFrirndPoint;      // フレンドポイント
	/// <summary>
	/// Local copies of the balances, taken in getUserData, reduced by the check methods when
	/// paying, and written back by updateUserData.
	/// </summary>
	private int mBfbPoint;         // 所有BFBポイント
	private long mClubMoney;       // プレイヤー所有クラブマネー
    /// <summary>
    /// Ticket item to deduct after the draw; -1 means none pending, and updateUserData resets it
    /// after deducting.
    /// </summary>
    private int mUseItemID;         // 使用アイテム
    /// <summary>
    /// Number of tickets to deduct together with mUseItemID.
    /// </summary>
    private int mUseItemNum;        // 使用数量

	/// <summary>
	/// Result of the last check; mErrorMessage holds the text that showErrorDialog displays.
	/// </summary>
	private ErrorCode mErrorCode;   // エラーコード
	private string mErrorMessage;   // エラーメッセージ

	/// <summary>
	/// Set by setResult; showResultDialog shows nothing while it casts to 0.
	/// </summary>
	private Network.MessagePlayGacha.Status mResultCode;    // ガチャ結果
	private string mResultMessage;                          // ガチャ結果メッセージ
	
	/// <summary>
	/// Set by the shortage checks and written to the log when the error dialog closes.
	/// </summary>
	private GameScene mNextScene;   // 次のシーン
	/// <summary>
	/// When true, showErrorDialog follows the error with a purchase prompt; it is cleared once that
	/// prompt opens.
	/// </summary>
	private bool isJumpShop;              // ショップに移動させる
    
    /// <summary>プッシュ制御</summary>
    public bool isPushButton;

	public UIButton buttonHistory;
	public UIButton buttonGacha;

	/// <summary>
	/// Set by the my-gold popup callback so that the re-entered onClick_GachaStart skips the popup.
	/// </summary>
	private bool isMyGoldGachaPopUp = false;
	/// <summary>
	/// True for the draw that follows the my-gold popup, and reset at the start of every
	/// onClick_GachaStart.
	/// </summary>
	public bool isUseMyGoldGacha = false;
    /// <summary>
    /// Reset on every start press; setResult reads it to choose the level-up text.
    /// </summary>
    public bool isLvUpPresentOkMessage = false;

	/// <summary>
	/// Both sounds use the default button click sound.
	/// </summary>
	public static string SE_CLICK_BANNER = LabelButton.DEFAULT_SE_CLICK;   // バナー押下音
	public static string SE_SELECT_PLAYER = LabelButton.DEFAULT_SE_CLICK;  // プレイヤー選択音

	private Tutorial2Scene objectT2scene;

	/// <summary>
	/// Scene values for shortage cases; checkClubMoney also uses the friend-point scene.
	/// </summary>
	private const GameScene SCENE_BY_FRIEND_POINT = GameScene.Friends;	// フレンドポイント不足ボタン押下時遷移先
	private const GameScene SCENE_BY_BFB_POINT = GameScene.Barcode;		// BFBポイント不足ボタン押下時遷移先

	/// <summary>
	/// Large banner textures, one per group index, built by SetupIcon and passed to the candidate
	/// panel.
	/// </summary>
	private Texture[] texPanel;


	// チュートリアル
	public static string TUTO_BUTTON_PLAY = "Button_Start";
	/// <summary>
	/// Result-panel buttons whose visibility and label change between eleven and normal draws in
	/// waitToResultPanel.
	/// </summary>
	public LabelButton nextButtonGacha;
	public LabelButton backButtonGacha;
	/// <summary>
	/// Shown for eleven-draw results and hidden for normal draws.
	/// </summary>
	public GameObject screenMask;
	/// <summary>
	/// Cost approved by the last successful check, including 0 for a free friend play.
	/// </summary>
	public int requestCost;
	/// <summary>
	/// While the tutorial runs, GetCurrentGachaGroupDatas lists only this group.
	/// </summary>
	public const int TUTO_GACHA_GROUP_ID = 3;   // チュートリアル用ガチャID;
	/// <summary>
	/// Hidden during the tutorial by code that reads this constant.
	/// </summary>
	public const int HIDE_IN_TUTO_GROUP_ID = 2; // チュートリアル中に非表示にするガチャID; // NO.277
	/// <summary>
	/// Static, so the tutorial highlight name outlives this instance and is read through
	/// getButtonNameForTutorial.
	/// </summary>
	private static string sButtonNameForTutorial = null;
    /// <summary>
    /// Candidate index of the eleven result on screen, used by waitToResultPanel to set up the
    /// result panel.
    /// </summary>
    public int ResultElevenPlayerNo = 0;
    /// <summary>
    /// Set by setResult for EX_LEVEL_UP and reset on every setResult call; it picks the dialog
    /// appearance.
    /// </summary>
    private bool m_isExLevelUp = false;
    /// <summary>
    /// True when the new level has reached max_level on a LEVEL_UP result.
    /// </summary>
    private bool m_isMaxLevel = false;

    /// <summary>
    /// One queued result of an eleven draw: SelectedPlayerNo indexes the list built by MakeList2,
    /// and gacha_result is cast to MessagePlayGacha.Status.
    /// </summary>
    public class ElevenResultData
    {
        public int newLevel;
        public int oldLevel;
        public int maxLevel;
        public int SelectedPlayerNo;
        public int gacha_result;
    }
    /// <summary>
    /// Static, so queued results outlive this scene object; enterCandidatePanel and GachaStart
    /// clear it, and GachaElevelAcquisition removes one entry per call.
    /// </summary>
    public static List<ElevenResultData> ElevenResultDataList = new List<ElevenResultData>();

	/// <summary>
	/// 開始させます。
	/// </summary>
	public void Awake()
	{
		// Awake sets up all state before the first frame; isPushButton stays true until Start so
		// that taps during setup are ignored.
		Debug.Log("GachaScene#Awake()");
        isPushButton = true;

		CameraUtility.setupCamera ();

	// Each master table is loaded only when empty; OnDestroy resets the gacha and group tables so
	// they reload on the next visit, while the item tables stay cached.
	if (ItemGachaDataManager.Count == 0)
		ItemGachaDataManager.Instance.Load ();

        if (ItemGachaRewardDataManager.Count == 0)
            ItemGachaRewardDataManager.Instance.Load();

        if (ItemGachaRewardPackageDataManager.Count == 0)
            ItemGachaRewardPackageDataManager.Instance.Load();

		if (GachaDataManager.Count == 0)
			GachaDataManager.Instance.Load();

		if (GachaGroupDataManager.Count == 0)
			GachaGroupDataManager.Instance.Load();

		// Must run before the panels are initialized so the local balances are ready for their
		// displays.
		getUserData();
		
        // The list depends on tutorial state, so a tutorial user sees only TUTO_GACHA_GROUP_ID.
        mGachaGroupDatas = this.GetCurrentGachaGroupDatas();
		// Uses the device clock, so the entry can change if the scene is re-entered later.
		mItemGatchaData = ItemGachaDataManager.GetScheduleData (System.DateTime.Now);

		// GetComponent returns null if a panel component is missing from this GameObject, and the
		// initialize call on the next line then throws.
		mGachaCategoryPanel = base.GetComponent(typeof(GachaCategoryPanel)) as GachaCategoryPanel;
		mGachaCategoryPanel.initialize (this, mGachaGroupDatas, mItemGatchaData);
        
        mGachaCandidatePanel = base.GetComponent(typeof(GachaCandidatePanel)) as GachaCandidatePanel;
        mGachaCandidatePanel.initialize(this);

        mGachaGachaponPanel = base.GetComponent(typeof(GachaGachaponPanel)) as GachaGachaponPanel;
        mGachaGachaponPanel.initialize(this);
        
		mGachaResultPanel = base.GetComponent(typeof(GachaResultPanel)) as GachaResultPanel;
		mGachaResultPanel.initialize (this);
        
        mGachaHistoryPanel = base.GetComponent(typeof(GachaHistoryPanel)) as GachaHistoryPanel;
        mGachaHistoryPanel.initialize(this);

        // Created after the panels; the play and history requests all go through this single
        // messenger.
        mGachaMessenger = new GachaMessenger(this);

        mRarityStarList = new List<GameObject>();

		// Clears the cached price flags so nothing counts as discounted until judgeSpecialPrice
		// fills them from histories.
		for (int i = 0; i < mIsSpecialPrices.Length; i++) {
			mIsSpecialPrices[i] = false;
		}
		for (int i = 0; i < mIsSpecialPricesCampaigns.Length; i++) {
			mIsSpecialPricesCampaigns[i] = false;
		}

        // setButtonNameForTutorial(null) clears any highlight left over from an earlier visit,
        // because the field is static.
        GameStateManager.SetUseFullScreen(false);
        setButtonNameForTutorial(null);
        
			// The category panel is shown only from this callback, so the histories read by the
			// price checks have arrived before any banner can be tapped.
			mGachaMessenger.sendGetGachaPlayCampaignsHistories( delegate 
                                                               (Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories)
			{
				Debug.Log("sendGetGachaPlayCampaignsHistories");
				SetUpGetGachaPlayHistories();
			});

		// The flag is cleared before the scene change, so returning here does not jump to the shop
		// again.
		if( GameStateManager.m_jumpToBFBPointShop ) 
        {
			// BFBポイント不足遷移処理
			GameStateManager.m_jumpToBFBPointShop = false;
			GameStateManager.GotoSceneFromMenuBar( GameScene.Shop, ShopScene.DELIVERY_FLAG_BUY_BFB_POINTS );
		}
	} //private void Awake () 

	/// <summary>
	/// Unlocks input after Awake has finished all setup.
	/// </summary>
	public void Start () 
    {
        isPushButton = false;
    }
    
    /// <summary>
    /// Icons and category setup must read the bundle before it is unloaded; Unload(false) frees the
    /// bundle but keeps textures already loaded from it.
    /// </summary>
    private void SetUpGetGachaPlayHistories()
    {
        Debug.Log("SetUpGetGachaPlayHistories");
        AssetBundle bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal( AssetBundleData.Type.GACHA.GetLabel() );
        this.SetupIcon (bundle);
        
		mPanelManager.BringIn ((int)Panel.CATEGORY);
		mGachaCategoryPanel.setup (mIsSpecialPrices, bundle);
        
        if (bundle != null)
		{
			// Unused assets are released and a GC is forced only when a bundle was actually
			// loaded.
			bundle.Unload(false);
			Destroy(bundle);
            bundle = null;
			
			Resources.UnloadUnusedAssets();
			
			MemoryUtility.SystemGC();
		}

		// The tutorial mask starts after the category panel is visible.
		startTutorial ();
    }

    /// <summary>
    /// 破棄します。
    /// </summary>
	public void OnDestroy()
    {
		// Skips the cache reset while a BFB-shop jump is pending, so the tables stay loaded across
		// that scene change.
		if (GameStateManager.m_jumpToBFBPointShop) {
			return;
		}
		Debug.Log ("OnDestroy");
        // 履歴更新
        if (GachaDataManager.IsExistInstance)
            GachaDataManager.Instance.Reset();

        // 群更新
        if (GachaGroupDataManager.IsExistInstance)
            GachaGroupDataManager.Instance.Reset();
    }

    /// <summary>
    /// Builds one texture per group in list order; it must run after mGachaGroupDatas is set
    /// because enterCandidatePanel reads texPanel by the same index.
    /// </summary>
    public void SetupIcon(AssetBundle _bundle)
    {
        texPanel = new Texture[mGachaGroupDatas.Length];

        for (int i = 0; i < mGachaGroupDatas.Length; i++ ) {
            texPanel[i] = mGachaGroupDatas[i].LoadLargeIcon(_bundle);
        }
    }

    /// <summary>
    /// Category00を押下
    /// </summary>
    public void onClick_Category00()
    {
        // The six category handlers differ only in the slot number 0..5; isPushButton blocks
        // double taps until enterCandidatePanel clears it a frame later.
        if (isPushButton)
            return;
		isPushButton = true;
        StartCoroutine(this.enterCandidatePanel( 0 ));
    }

    /// <summary>
    /// Category01を押下
    /// </summary>
    public void onClick_Category01()
    {
        if (isPushButton)
            return;
        isPushButton = true;
        StartCoroutine(this.enterCandidatePanel( 1 ));
    }

    /// <summary>
    /// Category02を押下
    /// </summary>
    public void onClick_Category02()
    {
        if (isPushButton)
            return;
        isPushButton = true;
        StartCoroutine(this.enterCandidatePanel( 2 ));
    }

    /// <summary>
    /// Category03を押下
    /// </summary>
    public void onClick_Category03()
    {
        if (isPushButton)
            return;
        isPushButton = true;
        StartCoroutine(this.enterCandidatePanel( 3 ));
    }

    /// <summary>
    /// Category04を押下
    /// </summary>
    public void onClick_Category04()
    {
        if (isPushButton)
            return;
        isPushButton = true;
        StartCoroutine(this.enterCandidatePanel( 4 ));
    }

    /// <summary>
    /// Category05を押下
    /// </summary>
    public void onClick_Category05()
    {
        if (isPushButton)
            return;
        isPushButton = true;
        StartCoroutine(this.enterCandidatePanel( 5 ));
    }

    /// <summary>
    /// ItemGatchaを押下
    /// </summary>
    public void onClick_ItemGatcha()
    {
        // payment_item_id 7 is checked against user.Money, 8 against user.game_point, and any
        // other id against the held stack of that item; on success the item-gacha scene is opened.
        if (isPushButton)
            return;
        isPushButton = true;

        bool pointCheck = true;

		ItemGachaData gachaData = mItemGatchaData;	
		UserData user = GameStateManager.UserData.Value;

		if (gachaData.payment_item_id == 7 || gachaData.payment_item_id == 8) {				// BFB / MONEY 
            // ★★★★★ クラブマネー
			if (gachaData.payment_item_id == 7) {
				// A Money shortage sets isJumpShop, so the error dialog goes on to offer a
				// purchase.
				if (user.Money < gachaData.payment_item_count) {
					mErrorMessage = TextDataManager.Change (GACHA_MESSAGE_LESS_BFB_POINT);	// "BFBポイントが不足しています"
					pointCheck = false;
					isJumpShop = true;
					this.showErrorDialog ();
					isPushButton = false;
				}
			} else {
				// A club-money shortage leaves isJumpShop unset, so closing the dialog returns to
				// the category panel.
				if (user.game_point < gachaData.payment_item_count) {
					mErrorMessage = TextDataManager.Change (C_GACHA_MESSAGE_LESS_CLUB_MONEY);	// "クラブマネーが不足しています"
					this.showErrorDialog ();
					pointCheck = false;
					isPushButton = false;
				}
			}
		} else {
			Debug.Log(GameStateManager.HaveItemStack (gachaData.payment_item_id));
			// ★★★★★ チケット
			if (GameStateManager.HaveItemStack(gachaData.payment_item_id) < gachaData.payment_item_count) {
				pointCheck = false;
				mErrorMessage = string.Format(TextDataManager.Change(GACHA_MESSAGE_LESS_GACHA_TICKET), ItemDataManager.Get(mItemGatchaData.payment_item_id).name);	// "#が不足しています"
				
				DialogManager.Instance.CallAppliDialog(
					mErrorMessage,
					SystemDialog.AppearanceType.Warning,
					SystemDialog.ButtonType.Ok,
					null);
				isPushButton = false;
			}
		}
        
		// On success isPushButton stays true because the scene is about to change.
		if (pointCheck) {
			GameStateManager.GotoScene(GameScene.ItemGacha, false);
		}
    }
    
    /// <summary>
    /// Opens the candidate panel for a tapped slot, updates tutorial state and analytics, then
    /// waits one frame before unlocking input.
    /// </summary>
    System.Collections.IEnumerator enterCandidatePanel(int categoryItemIndex)
	{
        // Leftover eleven results from an earlier banner are dropped so they cannot be shown under
        // this one.
        ElevenResultDataList.Clear();
        Sound.PlaySe(SE_CLICK_BANNER);
		// The slot number is mapped to a group index by the category panel; the same index is then
		// used for the group data and texPanel.
		mCategoryItemIndex = mGachaCategoryPanel.GetMapItemIndex (categoryItemIndex);
        mPanelManager.BringIn((int)Panel.CANDIDATE);
        mGachaCandidatePanel.setup(mGachaGroupDatas[mCategoryItemIndex], mCategoryItemIndex, texPanel[mCategoryItemIndex]);

        setButtonNameForTutorial(GachaScene.TUTO_BUTTON_PLAY);

		// The analytics event is sent only while the tutorial is at the first-gacha step.
		TutorialState progress = GameStateManager.UserData.Value.tutorial;
		if (progress == TutorialState.GACHAPON_PUSH_BUTTON_PREMIUM) {		//  はじめてのガチャ
	        MonoSingleton<Analytics.Flurry>.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, 
	                                                FlurryEvent.PARAMETER_KEY, FirstLoginEvent.GACHA_BFB_POINT_GACHA);
		}
		// Called whatever the progress is; TutorialManager decides whether this end state applies.
		exitTutorial( TutorialState.GACHAPON_PUSH_BUTTON_PREMIUM );   // TG 5

        // Yielding once lets a frame pass before input is unlocked.
        yield return false;
        isPushButton = false;
    }

    /// <summary>
    /// ArrowLeftを押下
    /// </summary>
    public void onCLick_ArrowLeft()
    {		
		// Both arrows play the select sound and move the candidate panel's selection by one, left
		// for -1 and right for +1.
		selectPlayer (-1);
    }

    /// <summary>
    /// ArrowRightを押下
    /// </summary>
    public void onCLick_ArrowRight()
    {
		selectPlayer (1);
    }

	/// <summary>
	/// The offset is passed as given; the candidate panel handles the range.
	/// </summary>
	private void selectPlayer(int offset)
	{
		Sound.PlaySe( SE_SELECT_PLAYER );
		mGachaCandidatePanel.selectPlayer (offset);
	}

    /// <summary>
    /// GachaStartを押下
    /// </summary>
	public void onClick_GachaStart()
	{
		// Handles a start press: the my-gold popup, the queued eleven result, the payment check,
		// then the draw.
		if( isPushButton )
			return;

		// The analytics event fires only at the tutorial's play-button step.
		TutorialState progress = GameStateManager.UserData.Value.tutorial;
		if (progress == TutorialState.GACHAPON_PUSH_BUTTON_PLAY) {
	        MonoSingleton<Analytics.Flurry>.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, 
	                                                FlurryEvent.PARAMETER_KEY, FirstLoginEvent.GACHA_GACHA_BUTTON);
		}

		isUseMyGoldGacha = false;

		// For a GOLD group with any my-gold tickets held, the popup's OK sets isMyGoldGachaPopUp
		// and calls this method again, which then skips the popup and sets isUseMyGoldGacha.
		if(!isMyGoldGachaPopUp)
		{
			// マイゴールドガチャであれば「所持しているのでおトク」Popup表示
			GachaGroupData data = mGachaGroupDatas[mCategoryItemIndex];	

			int myGoldTicketNum = 0;
			int myGoldId = 0;

			if(data.category_id == (int)Category.GOLD)
			{
				myGoldId = GameConstantDataManager.Get( MY_GOLD_GACHA_TICKET_ITEM_ID ).intValue;
				myGoldTicketNum = GameStateManager.HaveItemStack( myGoldId );
				if(myGoldTicketNum > 0)
				{
					DialogManager dialogManager = DialogManager.Instance;
					dialogManager.CallAppliDialog(
						TextDataManager.Change("C_GACHA_MESSAGE_MY_GOLD_GACHA_TICKET"),
						SystemDialog.AppearanceType.Infomation,
						SystemDialog.ButtonType.Ok,
						delegate(Dialog dialog, int result)
						{
							isMyGoldGachaPopUp = true;
							onClick_GachaStart();
						}
					);

					// Popup終わってから最初から実行
					return;
				}
			}
		}

		// The popup flag applies to this one pass only and is cleared just below.
		if(isMyGoldGachaPopUp)
			isUseMyGoldGacha = true;

		isMyGoldGachaPopUp = false;
        // Cleared here so that setResult uses the plain level-up text unless other code sets it
        // during this draw.
        isLvUpPresentOkMessage = false;

		isPushButton = true;
        
		// Releases unused assets before the draw animation loads its own.
		Resources.UnloadUnusedAssets();
        
        // While eleven results are queued, a start press shows the next one and pays nothing.
        if (ElevenResultDataList.Count > 0)
        {
            GachaElevelAcquisition();
            isPushButton = false;
            return;
        }

		// consumePoint(true) deducts from the local balance copies only; UserData changes later in
		// updateUserData.
		if(! consumePoint( true ))
		{
			this.showErrorDialog ();
			isPushButton = false;
			return;
		}
		
        GachaGroupData data2 = mGachaGroupDatas[mCategoryItemIndex];
        // For a FRIEND group with a free play open, a notice that no points are used appears
        // first, and the draw starts from its OK callback.
        bool isSpecial = judgeSpecialPrice(mCategoryItemIndex);

        if (isSpecial && data2.category_id == (int)Category.FRIEND)
        {
            DialogManager dialogManager = DialogManager.Instance;
            dialogManager.CallAppliDialog(
                TextDataManager.Change(GACHA_MESSAGE_START_FRIEND_POINT_FREE),  // フレンドポイントを消費しません
                SystemDialog.AppearanceType.Infomation,
                SystemDialog.ButtonType.Ok,
                delegate(Dialog dialog, int result)
                {
                    GachaStart();
                }
                );

        }
        else
        {
            GachaStart();
        }
	} // public void onClick_GachaStart()

	/// <summary>
	/// Shows the first queued eleven result: it looks up the eleven entry, rebuilds the candidate
	/// list from the high and low group ids, plays the animation for the chosen player, sets the
	/// result, and removes that entry.
	/// </summary>
	private void GachaElevelAcquisition() {
        if (ElevenResultDataList.Count == 0)
        {
            return;
        }
        ElevenResultData elevenResultData = ElevenResultDataList[0];

        mPanelManager.BringIn((int)Panel.GACHAPON);
        // Looked up by the selected group's gacha_eleven_id, so this must run while
        // mCategoryItemIndex still points at the eleven group.
        GachaElevensData gachaElevensData = GachaElevensDataManager.GetGachaElevensData(mGachaGroupDatas[mCategoryItemIndex].gacha_eleven_id);
        GachaData[] gachaDatas = GachaDataManager.MakeList2(gachaElevensData.gacha_group_id_high, gachaElevensData.gacha_group_id_low,false);
        GachaData gachaData = gachaDatas[elevenResultData.SelectedPlayerNo];
        ResultElevenPlayerNo = elevenResultData.SelectedPlayerNo;

        mIsGachaponCompleted = false;
        mGachaGachaponPanel.setup(gachaData.pc_footballer_id);
        Debug.LogWarning("GachaElevelAcquisition=" + ElevenResultDataList.Count);
        // setResult must run before RemoveAt, because elevenResultData is the entry being removed.
        this.setResult((MessagePlayGacha.Status)elevenResultData.gacha_result, gachaData, elevenResultData.oldLevel, elevenResultData.newLevel, elevenResultData.maxLevel);
        ElevenResultDataList.RemoveAt(0);

        isPushButton = false;
	}

	/// <summary>
	/// Clears the previous result and queue, then sends the eleven request or, for other groups,
	/// checks the group is still on offer and sends a normal play request.
	/// </summary>
	private void GachaStart()
    {
        mResultCode = MessagePlayGacha.Status.NONE;
        ResultElevenPlayerNo = 0;
        ElevenResultDataList.Clear();
        // The callback calls GachaElevelAcquisition, which returns at once if no results were
        // queued.
        if (mGachaGroupDatas[mCategoryItemIndex].category_id == (int)Category.ELEVEN)
        {
            mGachaMessenger.sendPlayGachaEleven( mGachaGroupDatas[mCategoryItemIndex], delegate
               (Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories)
            {
                this.GachaElevelAcquisition();
                isPushButton = false;
            });
        }
        else
        {

            // A freshly built list that no longer contains the selected id means the group is out
            // of period; on that path updateUserData is not called, so UserData is left unchanged.
            GachaGroupData[] mgachaGroupDatas = this.GetCurrentGachaGroupDatas();
            bool isExist = false;
            foreach (GachaGroupData mgachaGroupData in mgachaGroupDatas)
            {
                if (mgachaGroupData.id == mGachaGroupDatas[mCategoryItemIndex].id)
                {
                    isExist = true;
                    break;
                }
            }
            if (!isExist)
            {
                CallOutOfPeriodDialog();
                isPushButton = false;
                return;
            }

            // The animation waits until the tutorial reaches GACHAPON_PLAY_RESULT; outside the
            // tutorial syncTutorialState calls back at once.
            mGachaMessenger.sendPlayGacha( mGachaGroupDatas[mCategoryItemIndex], delegate
               (Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories)
           {
               this.exitTutorial( TutorialState.GACHAPON_PUSH_BUTTON_PLAY );   // TG 6
               this.StartCoroutine( this.syncTutorialState( TutorialState.GACHAPON_PLAY_RESULT, delegate() // TG 7
               {
                   mPanelManager.BringIn( (int)Panel.GACHAPON );
                   GachaData[] gachaDatas = GachaDataManager.MakeList( mGachaGroupDatas[ mCategoryItemIndex ].id, false );
                   // getSelectedPlayerNo indexes the list from MakeList for this group, so both
                   // must describe the same group.
                   GachaData gachaData = gachaDatas[ mGachaMessenger.getSelectedPlayerNo() ];
                   mIsGachaponCompleted = false;
                   
                   mGachaGachaponPanel.setup( gachaData.pc_footballer_id );
                   // Turns off the tutorial mask so the animation can be tapped through.
                   this.pauseTutorial();
                   isPushButton = false;
               } ) );
           } );
        }
    }
    /// <summary>
    /// Uses isTutorial, so a null UserData counts as outside the tutorial and gets the full list.
    /// </summary>
    private GachaGroupData[] GetCurrentGachaGroupDatas()
    {
        if (isTutorial())
        {
            return GachaGroupDataManager.MakeList(TUTO_GACHA_GROUP_ID);
        }
        else
        {
            return GachaGroupDataManager.MakeList();
        }
    }
    /// <summary>
    /// BackFromCandを押下
    /// </summary>
    public void onClick_BackFromCand()
    {
        // If eleven results are still queued, leaving needs confirmation because going back drops
        // them on the next banner entry.
        if( isPushButton )
            return;

        if (ElevenResultDataList.Count > 0)
        {
            string Str = "C_GACHA_RESULT_ELEVEN_CONFIRM";
            Str = string.Format(TextDataManager.Change(Str));
            DialogManager.Instance.CallAppliDialog(
                    Str,
                    SystemDialog.AppearanceType.Confirm,
                    SystemDialog.ButtonType.YesNo,
                    delegate (Dialog dialog, int result)
                    {
                        // Only result 1 of the Yes/No dialog goes back; any other answer keeps the
                        // result panel.
                        if (result == 1) {
                            mPanelManager.BringIn((int)Panel.CATEGORY);
                            // reSetup gets the cached flags rather than recomputing them from
                            // histories.
                            mGachaCategoryPanel.reSetup(mIsSpecialPrices);
                        }
                    }
                    );
        }
        else
        {
            mPanelManager.BringIn((int)Panel.CATEGORY);
            mGachaCategoryPanel.reSetup(mIsSpecialPrices);
        }
    }

    /// <summary>
    /// Only the first tap after setup opens the result panel; the setup methods set
    /// mIsGachaponCompleted back to false.
    /// </summary>
    public void onCLick_ToResult()
    {
        if (!mIsGachaponCompleted) {
			mIsGachaponCompleted = true;

			this.enterResultPanel ();
		}
    }

    /// <summary>
    /// Writes the local balances back to UserData before waiting for histories, so the result
    /// screen shows the amounts after payment.
    /// </summary>
    private void enterResultPanel()
    {
		this.StopCoroutine("waitToResultPanel");
		this.updateUserData();
		this.StartCoroutine(this.waitToResultPanel() );
    }
    
    /// <summary>
    /// Polls each frame until the messenger holds histories, then picks the result buttons for
    /// eleven or normal draws.
    /// </summary>
    private IEnumerator waitToResultPanel()
    {
		while (this.mGachaMessenger.getGachaHistories() == null) 
        {
            yield return 0;
		}

		mPanelManager.BringIn ((int)Panel.FRESULT);

		// Both buttons are shown first; the eleven branch then hides one of them.
		GameStateManager.DeactivateChildren(nextButtonGacha.gameObject, true);
		GameStateManager.DeactivateChildren(backButtonGacha.gameObject, true);
		nextButtonGacha.gameObject.SetActiveRecursively(true);
		backButtonGacha.gameObject.SetActiveRecursively(true);

        int SelectedPlayerNo = 0;
        // For eleven draws, only the next button shows while results remain queued, and only back
        // once the queue is empty.
        if (mGachaGroupDatas[mCategoryItemIndex].gacha_eleven_id > 0)
        {
            GameStateManager.DeactivateChildren(screenMask, true);
            screenMask.SetActiveRecursively(true);
            SelectedPlayerNo = ResultElevenPlayerNo;

            if (ElevenResultDataList.Count > 0)
            {
                GameStateManager.DeactivateChildren(nextButtonGacha.gameObject, true);
                GameStateManager.DeactivateChildren(backButtonGacha.gameObject, false);
                nextButtonGacha.gameObject.SetActiveRecursively(true);
                backButtonGacha.gameObject.SetActiveRecursively(false);
            }
            else
            {
                GameStateManager.DeactivateChildren(nextButtonGacha.gameObject, false);
                GameStateManager.DeactivateChildren(backButtonGacha.gameObject, true);
                nextButtonGacha.gameObject.SetActiveRecursively(false);
                backButtonGacha.gameObject.SetActiveRecursively(true);
            }
            nextButtonGacha.Text = TextDataManager.Change("C_GACHA_BUTTON_NEXT_CHECK");
        }
        else
        {
            GameStateManager.DeactivateChildren(screenMask, false);
            screenMask.SetActiveRecursively(false);
            nextButtonGacha.Text = TextDataManager.Change("C_GACHA_BUTTON_START");
            // For normal draws the chosen player comes from the messenger's last play.
            SelectedPlayerNo = mGachaMessenger.getSelectedPlayerNo();
        }
        // The result panel returns the player record that showResultDialog uses for messages and
        // Facebook posts.
        PcFootballerData tempFootballer = mGachaResultPanel.setup(mGachaGroupDatas[mCategoryItemIndex], mCategoryItemIndex, SelectedPlayerNo);
		this.showResultDialog (tempFootballer);
    }

    /// <summary>
    /// GachaRestartを押下
    /// </summary>
    public void onClick_GachaRestart()
    {
    	// Restart runs the same checks and payment as a first start.
    	onClick_GachaStart ();
    }

	// 完了
    public void onClick_Finish()
	{
		// Finish goes through the same path as back, including the eleven confirmation.
		onClick_BackFromCand ();
    }

	// ユーザデータの現在値を取得
    public void getUserData()
	{
		// Takes a snapshot of the balances; with no UserData all three become 0, so every paid
		// check fails.
		UserData userData = GameStateManager.UserData.Value;

		if (userData != null)
		{
			mFrirndPoint = userData.greeting_point;
			mBfbPoint = userData.Money;
			mClubMoney = userData.game_point;
		}
		else
		{
			this.mFrirndPoint = this.mBfbPoint = 0;
			mClubMoney = 0;
		}
	}
    
	// ユーザデータの値に反映
    public void updateUserData()
	{
		// Pushes the local balances to UserData, deducts any pending ticket, then matches the
		// friend-point item stack to the friend-point balance.
		UserData userData = GameStateManager.UserData.Value;
		if (userData != null)
		{
			userData.greeting_point = this.mFrirndPoint;
			userData.Money = this.mBfbPoint;
			userData.game_point = mClubMoney;

			// チケット反映
			if (this.mUseItemID > 0 && this.mUseItemNum > 0) {
				GameStateManager.DecItemStack(this.mUseItemID, this.mUseItemNum);
				// Setting the id to -1 stops a second call from deducting the same tickets again.
				this.mUseItemID = -1;
			}

			// NO.006 ユーザデータとアイテムチケットの帳簿が異なるので補正
			int useItemID = GameConstantDataManager.Get("FRIEND_POINT_ITEM_ID").intValue;	// フレンドポイント
			int itemNum = GameStateManager.HaveItemStack(useItemID);

			// Example: a stack of 120 against a balance of 100 decreases the stack by 20; a stack
			// of 80 increases it by 20.
			if (itemNum != this.mFrirndPoint) {
				if (itemNum > this.mFrirndPoint) {
					GameStateManager.DecItemStack(useItemID, itemNum - this.mFrirndPoint);
				} else {
					GameStateManager.IncItemStack(useItemID, this.mFrirndPoint - itemNum);
				}
			}
		}
	}
	
	/// <summary>
	/// Builds the confirmation text with the same price rules as consumePoint; the messages are
	/// fixed Japanese strings, not text IDs.
	/// </summary>
	private string GetGachaPlayConfirmMessage()  //////エラー処理と質問処理
	{
        string msg = string.Empty;
		mErrorCode = ErrorCode.NONE;
        GachaGroupData data = mGachaGroupDatas[mCategoryItemIndex];	
        bool isSpecialPrice = judgeSpecialPrice(mCategoryItemIndex);
		bool isSpecialPriceCampaigns = judgeSpecialPriceCampaigns(mCategoryItemIndex);
		// Cost starts at price, becomes price_campaign while that campaign runs, and becomes
		// init_price_campaign when the campaign first-play price runs and the regular first play
		// is used but the campaign one is not.
		int cost = data.price;
		int campaignCost = data.init_price;

		if (CampaginSchedulesDataManager.IsGachaPrice( data.id )) {
			cost = data.price_campaign;
		}

		if (CampaginSchedulesDataManager.IsGachaInitPrice( data.id )) {
			if( isSpecialPrice == false && isSpecialPriceCampaigns ){ // 初回が消化されていて、キャンペーンがあったら
				cost = data.init_price_campaign;
			}
		} else {
			isSpecialPriceCampaigns = false;
		}

		// Paid categories then apply init_price when the regular discounted play is open;
		// categories not listed leave the text empty.
		switch (data.category_id)
		{
			case (int)Category.FRIEND:
            // ★★★★★ フレンドポイント
                if (isSpecialPrice) 
                {
                    msg = "無料分を使ってガチャを回します。よろしいですか？";
                }
                else 
                {
                    msg = string.Format("フレンドポイントを{0}ポイント消費してガチャを回します。よろしいですか？", cost);
                }
				break;

			case (int)Category.PREMIUM:
			case (int)Category.ELEVEN:
			case (int)Category.OLYMPIC:
            // ★★★★★ BFBポイント
                if (isSpecialPrice) 
                {
					cost = data.init_price;
                }
                msg = string.Format("BFBポイントを{0}ポイント消費してガチャを回します。よろしいですか？", cost);

				break;

			case (int)Category.SILVER:
            // ★★★★★ クラブマネー
                if (isSpecialPrice) 
                {
					cost = data.init_price;
                }
                msg = string.Format("クラブマネーを{0}ポイント消費してガチャを回します。よろしいですか？", cost);

				break;

			case (int)Category.CAMPAIGN:
			case (int)Category.BRONZE:
			case (int)Category.GOLD:
            // ★★★★★ チケット
				int ticketId = 0;
				ItemData ticketData = null;
				if (data.category_id == (int)Category.BRONZE)
				{
					ticketId = GameConstantDataManager.Get(BRONZE_GACHA_TICKET_ITEM_ID).intValue;
					ticketData = ItemDataManager.Get(ticketId);
				}
				if (data.category_id == (int)Category.GOLD)
				{
					ticketId = GameConstantDataManager.Get(GOLD_GACHA_TICKET_ITEM_ID).intValue;
					ticketData = ItemDataManager.Get(ticketId);
				}
				if (data.category_id == (int)Category.CAMPAIGN)
				{
					ticketId = GameConstantDataManager.Get(data.payment_item_id).intValue;
					ticketData = ItemDataManager.Get(ticketId);
				}

				if (ticketData != null)
				{
					msg = string.Format("{0}を{1}枚消費してガチャを回します。よろしいですか？", ticketData.name, cost);
				}
				break;
		}
		
		return msg;
	}

	// ガチャ実行前処理
	private bool consumePoint(bool _pay)
	{
		// Checks the selected group's price against the local balances; with _pay true it also
		// deducts, and it returns true when no error code was set.
		this.mUseItemID = -1;
		this.mUseItemNum = 0;
        GachaGroupData data = mGachaGroupDatas[mCategoryItemIndex];	
		
		mErrorCode = ErrorCode.NONE;

		bool isSpecialPrice = judgeSpecialPrice(mCategoryItemIndex);
		bool isSpecialPriceCampaigns = judgeSpecialPriceCampaigns(mCategoryItemIndex);
		int cost = data.price;
		int campaignCost = data.init_price;

		// Example: price 50 with price_campaign 40 running gives 40; if the init campaign runs,
		// the regular first play is used and the campaign one is open, cost becomes
		// init_price_campaign.
		if (CampaginSchedulesDataManager.IsGachaPrice( data.id )) {
			cost = data.price_campaign;
		}

		if (CampaginSchedulesDataManager.IsGachaInitPrice( data.id )) {
			if( isSpecialPrice == false && isSpecialPriceCampaigns ){ // 初回が消化されていて、キャンペーンがあったら
				cost = data.init_price_campaign;
			}
		} else {
			isSpecialPriceCampaigns = false;
		}

		switch (data.category_id)
		{
			case (int)Category.FRIEND:
                // A free friend play costs 0, so the check passes even with a zero balance.
                if (isSpecialPrice) cost = 0;
				checkFriendPoint (cost, _pay);
				break;

			case (int)Category.PREMIUM:
			case (int)Category.ELEVEN:
			case (int)Category.OLYMPIC:
                // A discounted play uses init_price, which replaces any campaign cost chosen
                // above.
                if (isSpecialPrice) 
                {
					cost = data.init_price;
                }
				checkBfbPoint (cost, _pay);
				break;

			case (int)Category.SILVER:
                if (isSpecialPrice) 
                {
                    cost = data.init_price;
                }
				checkClubMoney (cost, _pay);
				break;

			case (int)Category.BRONZE:
			case (int)Category.GOLD:
				// Ticket categories pay the regular or campaign price; init prices do not apply to
				// them.
				checkTicket((Category)data.category_id, cost);
				break;

			case (int)Category.CAMPAIGN:
				checkTicket((Category)data.category_id, cost);
				break;
		}
		
		return mErrorCode == ErrorCode.NONE;
	}

	// フレンドポイント判定
	private void checkFriendPoint(int cost, bool _pay) {
		// On shortage nothing is deducted; otherwise the balance falls only when _pay is true.
		if (this.mFrirndPoint < cost) {
			this.mErrorCode = ErrorCode.FRIEND_POINT;
			this.mErrorMessage = TextDataManager.Change(GACHA_MESSAGE_LESS_FRIEND_POINT);	// "フレンドポイントが不足しています"
			this.mNextScene = SCENE_BY_FRIEND_POINT;
		}
		else if (_pay) {
			this.mFrirndPoint -= cost;
			this.requestCost = cost;
		}
	}

	// ★★★★★ クラブマネーポイント判定
	private void checkClubMoney(int cost, bool _pay) {
		// Club money is a long, while cost is an int widened for the comparison.
		if (this.mClubMoney < cost) {
			this.mErrorCode = ErrorCode.CLUB_MONEY;
			this.mErrorMessage = TextDataManager.Change(C_GACHA_MESSAGE_LESS_CLUB_MONEY);	// "クラブマネーが不足しています"
			this.mNextScene = SCENE_BY_FRIEND_POINT;	// NO.274
		}
		else if (_pay) {
			this.mClubMoney -= cost;
			this.requestCost = cost;
		}
	}

	// BFBポイント判定
	private void checkBfbPoint(int cost, bool _pay)
    {
		// Sets isJumpShop on shortage, so the error dialog offers a purchase.
		this.mErrorCode = ErrorCode.NONE;
		if (this.mBfbPoint < cost) 
        {
			this.mErrorCode = ErrorCode.BFB_POINT;
			this.mErrorMessage = TextDataManager.Change(GACHA_MESSAGE_LESS_BFB_POINT);	// "BFBポイントが不足しています"
			this.mNextScene = SCENE_BY_BFB_POINT;
			this.isJumpShop = true;
        }
        else if (_pay) 
        {
			this.mBfbPoint -= cost;
			this.requestCost = cost;
        }
	}
    
	// ガチャチケット判定
	private void checkTicket(Category _category, int _cost) {
        // Resolves which ticket item pays, checks the held count against the cost and, on success,
        // records the item and count for updateUserData to deduct after the draw.
        GachaGroupData data = mGachaGroupDatas[mCategoryItemIndex];	
		int itemId = 0;
        mErrorCode = ErrorCode.NONE;

		string ticketId = null;
		bool IsDestObj = false;
		if (_category == Category.BRONZE) {
			ticketId = BRONZE_GACHA_TICKET_ITEM_ID;
		} else if (_category == Category.SILVER) {
			ticketId = SILVER_GACHA_TICKET_ITEM_ID;
		} else if (_category == Category.GOLD) {
			ticketId = GOLD_GACHA_TICKET_ITEM_ID;
			IsDestObj = true;
		} else if (_category == Category.CAMPAIGN) {
			// CAMPAIGN sets an empty key only to pass the null check; its nonzero itemId skips the
			// constant lookup.
			ticketId = string.Empty;
			itemId = data.payment_item_id;
		}

		if (ticketId != null) {
			if( itemId == 0 ){
				itemId = GameConstantDataManager.Get(ticketId).intValue;
			}
			ItemData ticketData = ItemDataManager.Get(itemId);
			if (ticketData != null) {
				int itemNum = GameStateManager.HaveItemStack(itemId);

				// For GOLD, my-gold tickets count toward the total and are used first when any are
				// held; example: 2 gold, 1 my-gold, cost 1 gives a total of 3 and deducts from the
				// my-gold id.
				if( IsDestObj == true )
				{
					int myGoldID = GameConstantDataManager.Get(MY_GOLD_GACHA_TICKET_ITEM_ID).intValue;
					int myGoldNum = GameStateManager.HaveItemStack(myGoldID);

					if( myGoldNum > 0 )
					{
						itemId = myGoldID;
					}

					itemNum += myGoldNum;
				}

				// The shortage text uses the regular ticket's name, even when my-gold tickets were
				// counted.
				if (itemNum < _cost) {
					mErrorCode = ErrorCode.GACHA_TICKET;
					mErrorMessage = string.Format(TextDataManager.Change(GACHA_MESSAGE_LESS_GACHA_TICKET), ticketData.name);	// "#が不足しています"
				}
				else {
					// ガチャ後にチケット反映する為、一旦値を保持
					this.mUseItemID = itemId;
					this.mUseItemNum = _cost;
					this.requestCost = _cost;
				}
			}
		}
	}
	
	// ★★★★★ 売却によるクラブマネー加算
	private void exchangeClubMoney(PcFootballerData player) {
		// Adds the sale price and caps the result at MAX_GAME_POINT; example: cap 1000, balance
		// 900, sale 200 gives 1000.
		long maxClubMoney = GameConstantDataManager.Get("MAX_GAME_POINT").longValue;

		if ((this.mClubMoney += player.sell_price) > maxClubMoney) {
			this.mClubMoney = maxClubMoney;
		}
	}

    /// <summary>
    /// Shows mErrorMessage; on OK it either asks about a purchase (isJumpShop) or returns to the
    /// category panel.
    /// </summary>
    void showErrorDialog()
	{
        DialogManager dialogManager = DialogManager.Instance;
        dialogManager.CallAppliDialog(
            mErrorMessage,
            SystemDialog.AppearanceType.Warning,
            SystemDialog.ButtonType.Ok,
            delegate(Dialog dialog, int result)
			{
				if (isJumpShop)
				{
					isJumpShop = false;
					dialogManager.CallAppliDialog(
						TextDataManager.Change("BFB_PURCHASE_MESSAGE"),
						SystemDialog.AppearanceType.Confirm,
						SystemDialog.ButtonType.YesNo,
						delegate(Dialog _dialog, int _result)
						{
							// Result 1 opens the shop; any other answer returns to the category
							// panel as for other errors.
							if (_result == 1)
							{
			                    GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, ShopScene.DELIVERY_FLAG_BUY_BFB_POINTS);
							} else {
				                Debug.Log(mNextScene);
				                onClick_Finish();
							}
						}
					);
				}
				else
				{
	                Debug.Log(mNextScene);
	                onClick_Finish();
				}
            }
            );
    }

	/// <summary>
	/// Shows the result message and, from its OK callback, the mission-clear effect and any
	/// Facebook posts; during the tutorial it only ends the result step.
	/// </summary>
	void showResultDialog(PcFootballerData _tempFootballer)
	{
		if ((int)mResultCode != 0) {
			if (isTutorial ()) {
				exitTutorial( TutorialState.GACHAPON_PLAY_RESULT );   // TG 8

				return;
			}

			// ★★★★★ 選手ガチャ後確認画面 ////////
			////// レベルアップだったら
			////// レジェンドなら フェイスブックにお知らせ
            // 記Issue No.140
            string SpecialPriceFootballerIds = GameConstantDataManager.GetConstantData("SPECIAL_FOOTBALLER_IDS").stringValue;
            string[] SpecialPriceFootballerIdDataList = SpecialPriceFootballerIds.Split(',');
            bool isSpecialPriceFootballer = false;
            foreach (string SpecialPriceFootballerId in SpecialPriceFootballerIdDataList)
            {
                Debug.Log("Check Special footballer id" + SpecialPriceFootballerId + " Player Id" + _tempFootballer.id.ToString());
                if (System.Int32.Parse(SpecialPriceFootballerId) == _tempFootballer.id)
                {
                    Debug.Log("This is a special footballer");
                    isSpecialPriceFootballer = true;
                    break;
                }
            }
            DialogManager dialogManager = DialogManager.Instance;
            // EX_LEVEL_UP results use the ExLevelUp appearance, all others Infomation.
            dialogManager.CallAppliDialog(
				this.mResultMessage,
                m_isExLevelUp ? SystemDialog.AppearanceType.ExLevelUp : SystemDialog.AppearanceType.Infomation,
				SystemDialog.ButtonType.Ok,
				delegate(Dialog dialog, int result)
				{
                    /// 進行ミッションをクリアしたらミッションクリアのポップを表示
                    StartT2MissionClear();

                    // A Facebook post for a drawn player is offered only for rarity 7 or higher, a
                    // logged-in user and the switch set to 1.
                    if (_tempFootballer.rarity_id >= 7 &&
                        FacebookHelper.IsFacebookLogin() &&
                        GameConstantDataManager.GetConstantData("ENABLE_SEVEN_STAR_GATCHA_FACEBOOK_SWITCH").intValue == 1)
                    {
                        string rawText = "NX_FACEBOOK_MESSAGE_SEVEN_STAR_GATCHA_{0}";
                        // Tries random message suffixes from 1 to loopFlag; when Change returns
                        // the key itself the text is treated as missing and the range shrinks
                        // below that number; example: 50 missing leads to a try in 1..49.
                        int loopFlag = 81;

                        while (loopFlag > 0)
                        {
                            int rnd = UnityEngine.Random.Range(0, loopFlag) + 1;
                            string fulltext = string.Format(rawText, rnd);
                            this.fbMessage = string.Format(TextDataManager.Change(fulltext), _tempFootballer.name);

                            if (this.fbMessage.Equals(fulltext))
                            {
                                loopFlag = rnd - 1;
                            }
                            else
                            {
                                Debug.Log("Facebook message prepared: " + fbMessage);
                                break;
                            }
                        }

                        string shortMessage = this.fbMessage;
                        // The preview keeps 109 characters plus "...", 112 in all; the full
                        // fbMessage is what gets posted.
                        if (shortMessage.Length > 110)
                        {
                            shortMessage = shortMessage.Substring(0, 109) + "...";
                        }

                        DialogManager manager = DialogManager.Instance;
                        manager.CallAppliDialog(
                            string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_INVITE_FACEBOOK_POST_CONFIRM"), shortMessage),
                            SystemDialog.AppearanceType.Confirm,
                            SystemDialog.ButtonType.YesNo,
                            this.CallBackFacebookDialog
                            );
                    }
                    // Special players are posted right away, without a confirmation, when logged
                    // in and the switch is 1.
                    if (isSpecialPriceFootballer)
                    {
                        this.fbMessage = string.Format(TextDataManager.Change("C_FACEBOOK_MESSAGE_SPECIAL_PLAYER"), _tempFootballer.name);
                        if(FacebookHelper.IsFacebookLogin() && GameConstantDataManager.GetConstantData("ENABLE_SPECIAL_PLAYER_FACEBOOK_SWITCH").intValue == 1)
                        {
                            FacebookHelper.FacebookPostMessage(fbMessage, string.Empty, string.Empty, string.Empty);
                            Debug.Log("Send Message To Facebook" + this.fbMessage);
                        }
                    }
                }
				);
		}
	}
    // 特別価格かどうか判定
    public bool judgeSpecialPrice(int categoryItemIndex)
    {
        // Rebuilds every group's flag from play histories and returns the flag for
        // categoryItemIndex, which must be below CATEGORY_ITEM_MAX; with no histories it returns
        // false and leaves the cache as it was.
        Debug.Log("judgeSpecialPrice:" + categoryItemIndex);
        Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories = mGachaMessenger.getGachaHistories();

        if (gachaHistories == null)
        {
            Debug.Log("null");
            return false;
        }
        
        for (int i = 0; i < mGachaGroupDatas.Length && i < CATEGORY_ITEM_MAX; i++)
        {
			mIsSpecialPrices[i] = false;
			GachaGroupData groupData = mGachaGroupDatas[i];
			bool isRegistered = gachaHistories.ContainsKey(groupData.id);

			// A group never played has its first play open whatever its category.
			if (!isRegistered) {
                // 履歴に無い場合は初回なので価格関係なし
                mIsSpecialPrices[i] = true;
                continue;
            }
			
			// FRIEND groups get a daily play; no continue follows, but the checks below do not
			// match FRIEND.
			if ((Category)groupData.category_id == Category.FRIEND) {
				mIsSpecialPrices[i] = isSpecialPrice(gachaHistories[groupData.id].played_at);
			}

			if ((Category)groupData.category_id == Category.PREMIUM) {
				// PREMIUM and SILVER renew daily only when their bonus-type constant is DAILY;
				// otherwise the flag stays false after the first play, as for every other
				// category.
				if (GameConstantDataManager.Get("BFB_GACHA_BONUS_TYPE").intValue == BFB_GACHA_BONUS_TYPE_DAILY) {
					mIsSpecialPrices[i] = isSpecialPrice(gachaHistories[groupData.id].played_at);
				}
				continue;
			}
			
			if (groupData.category_id == (int)Category.SILVER) // NO.211
            {
                if (GameConstantDataManager.Get("GAME_POINT_GACHA_BONUS_TYPE").intValue == GAME_POINT_GACHA_BONUS_TYPE_DAILY)
                {
                    mIsSpecialPrices[i] = isSpecialPrice(gachaHistories[groupData.id].played_at);
                }

                continue;
            }
        }

        Debug.Log(mIsSpecialPrices[categoryItemIndex]);
        return mIsSpecialPrices[categoryItemIndex];
    }

	/// <summary>
	/// Converts GREETING_TIME_SPAN seconds to a TimeSpan, moves both times back by it so the day
	/// changes at that offset, and returns true when the calendar dates differ.
	/// </summary>
	private bool isSpecialPrice(string playedAt) {

		int greetingTimeSpan = GameConstantDataManager.Get("GREETING_TIME_SPAN").intValue;
		TimeSpan greetingSpan = new TimeSpan(greetingTimeSpan / 3600, greetingTimeSpan / 60 % 60, greetingTimeSpan % 60);

		// played_at is shifted by the TIME_DIFFERENCE stored in PlayerPrefs; TimeSpan.Parse throws
		// if that string is not a valid span.
		DateTime registeredDateTime = DateTime.Parse(playedAt).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
		registeredDateTime = registeredDateTime.Subtract(greetingSpan);

		DateTime currentDateTime = DateTime.Now;
		currentDateTime = currentDateTime.Subtract(greetingSpan);

		TimeSpan span = currentDateTime - registeredDateTime;
		// Example: a 5-hour span, played at 04:00 on day 2 (shifted to 23:00 on day 1), and now
		// 06:00 on day 2 (shifted to 01:00 on day 2), so the dates differ and it returns true.
		return (registeredDateTime.Day != currentDateTime.Day) ||
				(registeredDateTime.Month != currentDateTime.Month) ||
				(registeredDateTime.Year != currentDateTime.Year);
	}

	// 特別価格かどうか判定
	public bool judgeSpecialPrice(int categoryItemIndex, bool isCurrent)
	{
		// isCurrent returns the cached flag without reading histories again.
		if (isCurrent) {
			return mIsSpecialPrices[categoryItemIndex];
		}

		return judgeSpecialPrice(categoryItemIndex);
	}

	// 特別価格かどうかを判定する キャンペーン
	public bool judgeSpecialPriceCampaigns(int categoryItemIndex)
	{
		// Rebuilds every campaign flag as "no campaign history for this group" and returns the one
		// requested; with no histories it returns false and leaves the cache unchanged.
		Debug.Log("judgeSpecialPriceCampaigns:" + categoryItemIndex);
		Dictionary<int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> gachaHistories = mGachaMessenger.getGachaCampaignsHistories();

		if (gachaHistories == null)
		{
			Debug.Log("null");
			return false;
		}
		
		for (int i = 0; i < mGachaGroupDatas.Length && i < CATEGORY_ITEM_MAX; i++)
		{
			mIsSpecialPricesCampaigns[i] = false;
			GachaGroupData groupData = mGachaGroupDatas[i];
			bool isRegistered = gachaHistories.ContainsKey(groupData.id);
			Debug.Log("groupData.id=" + groupData.id);
			Debug.Log("judgeSpecialPriceCampaigns=" + isRegistered);
			if (!isRegistered) {
				// 履歴に無い場合は初回なので価格関係なし
				mIsSpecialPricesCampaigns[i] = true;
			}
		}
		
		Debug.Log(mIsSpecialPricesCampaigns[categoryItemIndex]);
		return mIsSpecialPricesCampaigns[categoryItemIndex];
	}

    // 特別価格かどうか判定 キャンペーン（現状非表示中）
    public bool judgeSpecialPriceCampaigns(int categoryItemIndex, bool isCurrent)
	{
		// Same cached-or-recompute choice as judgeSpecialPrice(int, bool).
		if (isCurrent) {
			return mIsSpecialPricesCampaigns[categoryItemIndex];
		}
		
		return judgeSpecialPriceCampaigns(categoryItemIndex);
	}
	
	/// <summary>
	/// Checks one group directly without touching the cached array.
	/// </summary>
	public bool judgeSpecialPriceCampaignsNow(int categoryItemIndex)
	{
		Dictionary<int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> gachaHistories = mGachaMessenger.getGachaCampaignsHistories();
		
		if (gachaHistories == null)
		{
			Debug.Log("null");
			return false;
		}
		
		GachaGroupData groupData = mGachaGroupDatas[categoryItemIndex];
		bool isRegistered = gachaHistories.ContainsKey(groupData.id);

		return !isRegistered;
	}


    /// <summary>
    /// Fills the name, year, gift label, stars, position icon and flag for slot order (0 or 1) from
    /// a player record.
    /// </summary>
    public void setPlayerDisplayInfo(int order, PcFootballerData playerData)
    {
        RarityData rarityData = RarityDataManager.Get(playerData.rarity_id);
		
        this.mPlayerNames[order].Text = playerData.name;
        this.mPlayerYears[order].Text = playerData.playing_year;
		// A nonzero can_gift clears the label; zero shows the cannot-send text.
		if (playerData.can_gift != 0) {
        this.mPlayerPresents[order].Text = "";
		} else {
		this.mPlayerPresents[order].Text = TextDataManager.Change("C_PRESENT_LABEL_SEND_NG");
		}
		
        // 前回生成の星を破棄する
        foreach (GameObject obj in this.mRarityStarList)
        {
            UnityEngine.Object.Destroy(obj);
        }
        this.mRarityStarList.Clear();
        
        this.mPositionIcons[order].material.mainTexture = null;
        this.mFlagIcons[order].material.mainTexture = null;
        
        Vector3 rarityStarPosition = this.mRarityStars[order].transform.localPosition;

		// Rarity id N makes N-1 clones; example: id 4 with width 30 puts clones at +30, +60 and
		// +90 from the template.
		for (int rarityMax = rarityData.id, rarityOrder = 1; rarityOrder < rarityMax; rarityOrder++)
        {
			GameObject obj = UnityEngine.Object.Instantiate(this.mRarityStars[order]) as GameObject;
            this.mRarityStarList.Add(obj);
            
			obj.transform.parent = this.mRaritys[order].transform; 
			obj.transform.localPosition = rarityStarPosition;
			obj.transform.Translate(this.mRarityStarWidth * rarityOrder, 0, 0);
            
        }

		// position_id 1..4 maps to resources 0..3; out-of-range ids are clamped to the first or
		// last resource.
		int positionOrder = (int)playerData.position_id - 1;
		positionOrder = Mathf.Clamp(positionOrder, 0, this.mPositionIconResources.Length - 1);

		this.mPositionIcons[order].material.mainTexture = this.mPositionIconResources[positionOrder];
		this.mFlagIcons[order].material.mainTexture = playerData.nationalityData.LoadIcon();
  
    }

    /// <summary>
    /// アバター作成
    /// </summary>
    /// <param name="avatarParent">表示Avatarの親</param>
    /// <param name="playerData">選手情報</param>
    public void createAvatar(GameObject avatarParent, PcFootballerData playerData)
    {
		// Builds the avatar under avatarParent using the player's person data and a uniform; a GK
		// gets the keeper uniform.
		MemoryUtility.SystemGC();

        // アバター作成
        PlayerAvatar.AvatarController avatarController = (PlayerAvatar.AvatarController)avatarParent.GetComponentInChildren(typeof(PlayerAvatar.AvatarController));
        
        UserData UserData = GameStateManager.UserData.Value;
        UniformAvatarInfomation uniformInfo;
        Texture[] tTex = null;

        if (UserData != null)
        {
            if (playerData.position_id != FootballerPositionType.GK)
            {
                uniformInfo = UserData.field_uniform;
                tTex = GameStateManager.Instance.GetFeildPlayerBodyTexture();
            }
            else
            {
                uniformInfo = UserData.keeper_uniform;
                // Keeper用のテクスチャを取得する
                tTex = GameStateManager.Instance.GetGoalKeeperBodyTexture();

            }

        }
        else
        {
            // Without UserData the uniform comes from uniform set 1 and no body texture is
            // fetched.
            UniformSetData mUniform = UniformSetDataManager.Get(1);
            if (playerData.position_id != FootballerPositionType.GK)
            {
                uniformInfo = mUniform.field_uniform;
            }
            else
            {
                uniformInfo = mUniform.keeper_uniform;
            }
        }

        avatarController.SetVisible(true);
        avatarController.Infomation.SetInfomation(playerData.person);
        avatarController.Infomation.SetInfomation( uniformInfo);

        avatarController.Infomation.footballer_id = playerData.id;
        avatarController.Infomation.Correct();
        avatarController.Generate();

        avatarController.PlayAnimation( AnimationId.F_StandB, PlayMode.StopSameLayer );

        var animations = avatarController.GetAnimations();
        // Every clip is set to loop so the standing pose keeps playing on the panel.
        foreach( var anim in animations ){
            anim.wrapMode = WrapMode.Loop;
        }
         
    }

	/// <summary>ガチャ結果設定</summary>
	/// <param name="status">ガチャ結果</param>
	/// <param name="gachaData">ガチャデータ</param>
	/// <param name="old_level">変更前レベル</param>
	/// <param name="new_level">変更後レベル</param>
	/// <param name="max_level">最大レベル</param>
    public void setResult(MessagePlayGacha.Status status, GachaData gachaData, int old_level, int new_level, int max_level)
    {
        // Stores the status and builds mResultMessage for it; a status not listed keeps the
        // previous message.
        this.m_isExLevelUp = false;
        mResultCode = status;
        switch (mResultCode)
        {
            case MessagePlayGacha.Status.JOINED_TEAM:
                {
                    mResultMessage = TextDataManager.Change(GACHA_MESSAGE_JOINED_TEAM);
                    break;
                }
            case MessagePlayGacha.Status.EXCHANGED_MONEY:
                {
                    // Money gained is sell_price times GET_LAVELMAX_FOOTBALLER_BY_GACHA; example:
                    // 500 times 2 gives 1000 in the message.
                    int getPoint = PcFootballerDataManager.Get(gachaData.pc_footballer_id).sell_price * GameConstantDataManager.Get("GET_LAVELMAX_FOOTBALLER_BY_GACHA").intValue;
                    if (getPoint > 0)
                    {
                        mResultMessage = string.Format(TextDataManager.Change(GACHA_MESSAGE_EXCHANGED_MONEY), getPoint);    //売却 
                    }
                    else
                    {
                        mResultMessage = TextDataManager.Change(GACHA_MESSAGE_EXCHANGED_MONEY2);
                    }
                    break;
                }
            case MessagePlayGacha.Status.SEND_TO_BOX:
                {
                    mResultMessage = TextDataManager.Change(GACHA_MESSAGE_SEND_TO_BOX);    //倉庫
                    break;
                }
            case MessagePlayGacha.Status.LEVEL_UP:
                {
                    // new_level is inserted into the level-up text; reaching max_level sets
                    // m_isMaxLevel.
                    m_isMaxLevel = (new_level >= max_level) ? true : false;
                    string tLvUpMessageKey = string.Empty;
                    if (this.isLvUpPresentOkMessage)
                    {
                        tLvUpMessageKey = GachaScene.GACHA_MESSAGE_LEVEL_UP_MY_GOLD_GACHA;
                    }
                    else
                    {
                        tLvUpMessageKey = GachaScene.GACHA_MESSAGE_LEVEL_UP;
                    }
                    mResultMessage = string.Format(TextDataManager.Change(tLvUpMessageKey), new_level);    //レベルアップ
                    break;
                }
            case MessagePlayGacha.Status.EX_LEVEL_UP:
                {
                    m_isExLevelUp = true;
                    mResultMessage = TextDataManager.Change("C_GACHA_MESSAGE_EX_LEVEL_UP");    //エキストラレベルアップ
                    break;
                }
            case MessagePlayGacha.Status.SAME_AND_SEND_TO_BOX:
                {
                    mResultMessage = TextDataManager.Change(GACHA_MESSAGE_SAME_AND_SEND_TO_BOX);
                    break;
                }
        }
    }

	/// <summary>
	/// Looks up textId and formats it with one argument.
	/// </summary>
	public static string getFormatedText<T>(string textId, T arg)
	{
		return string.Format(TextDataManager.Change(textId), arg);
	}

	/// <summary>
	/// ガチャパネル用 ガチャ排出残り回数を返す
	/// </summary>
	/// <param name="groupData">ガチャ群データ 参照</param>
	/// <returns>ガチャ排出残り回数</returns>
	public static int getRest(GachaGroupData groupData, bool isSpecialPrice, bool isSpecialPriceCampaigns)
	{
		// Returns how many plays the player can afford now for groupData, counting discounted
		// first plays before the regular price.
		int rest = 0;
		int friendPoint = 0;				// フレンドポイント
		int bfbPoint = 0;					// BFBポイント
		long clubMoney = 0;					// クラブマネー
		int bronzeTicket = 0;				// ブロンズガチャチケット
		int silverTicket = 0;				// シルバーガチャチケット
		int goldTicket = 0;					// ゴールドガチャチケット
		int itemId = 0;						// 共通項目アイテムID
		int haveItem = 0;					// 共通項目所持数
		
		// ユーザ情報から残り回数に関わる、所持ポイント/チケットを取得
		UserData userData = GameStateManager.UserData.Value;
		if (userData != null){
			friendPoint = userData.greeting_point;
			bfbPoint = userData.Money;
			clubMoney = userData.game_point;
		}
		
		// Every ticket count is read, whatever the category; gold includes my-gold tickets.
		itemId = GameConstantDataManager.Get(BRONZE_GACHA_TICKET_ITEM_ID).intValue;
		bronzeTicket = GameStateManager.HaveItemStack(itemId);

		itemId = GameConstantDataManager.Get(SILVER_GACHA_TICKET_ITEM_ID).intValue;
		silverTicket = GameStateManager.HaveItemStack( itemId );

		itemId = GameConstantDataManager.Get(GOLD_GACHA_TICKET_ITEM_ID).intValue;
		goldTicket = GameStateManager.HaveItemStack( itemId );
		
		itemId = GameConstantDataManager.Get(MY_GOLD_GACHA_TICKET_ITEM_ID).intValue;
		goldTicket += GameStateManager.HaveItemStack( itemId );

		itemId = groupData.payment_item_id;
		haveItem = GameStateManager.HaveItemStack( itemId );

		// 各プール毎に残り回数を計算して返す
		int cost = groupData.init_price;					// 初回分ガチャ価格
		int campaignCost = groupData.init_price_campaign;	// 初回分ガチャ価格（キャンペーン）

		int cost2 = groupData.price;						// 通常ガチャ価格
		if (CampaginSchedulesDataManager.IsGachaPrice( groupData.id )) {
			cost2 = groupData.price_campaign;
		}

		// Outside its schedule the campaign first-play price is ignored, even if the caller passed
		// true.
		if (!CampaginSchedulesDataManager.IsGachaInitPrice( groupData.id )) {
			isSpecialPriceCampaigns = false;
		}

		
		switch ((Category)groupData.category_id)
		{
			case Category.FRIEND:
			{
				// Example: 250 points at a price of 100 gives 2 plays, plus 1 if a free play is
				// open, so 3.
				if (cost2 > 0) rest = friendPoint / cost2;
				if (isSpecialPrice) rest++;	// 無料分を追加
				break;
			}
			
			case Category.PREMIUM:
			case Category.ELEVEN:
            case Category.OLYMPIC:
			{
					                    
                // Example: balance 100, open discounted play at 30, regular price 25: 1 play plus
                // 70 / 25 = 2, so 3.
                if (isSpecialPrice && cost > 0 && cost <= bfbPoint) 
                {
					rest = 1;
					bfbPoint -= cost;
                }
                if (isSpecialPriceCampaigns && campaignCost > 0 && campaignCost <= bfbPoint) 
                {
                    rest++;
					bfbPoint -= campaignCost;
                }
				if (cost2 > 0) {
					rest += bfbPoint / cost2;
                }
				break;
			}

			case Category.SILVER:
			{
                if (isSpecialPrice && cost > 0 && cost <= clubMoney)
                {
                    rest = 1;
                    clubMoney -= cost;
                }
                if (isSpecialPriceCampaigns && campaignCost > 0 && campaignCost <= clubMoney)
                {
                    rest++;
                    clubMoney -= campaignCost;
                }
                if (cost2 > 0){
					rest += (int)(clubMoney / cost2);
                }
				break;
			}
			
			case Category.BRONZE:
			case Category.GOLD:
			case Category.CAMPAIGN:
			{
				int ticket = 0;
				if (groupData.category_id == (int)Category.BRONZE) {
					ticket = bronzeTicket;
				}
				else if (groupData.category_id == (int)Category.SILVER) {
					ticket = silverTicket;
				}
				else if (groupData.category_id == (int)Category.GOLD) {
					ticket = goldTicket;
				}
				else if (groupData.category_id == (int)Category.CAMPAIGN) {
					ticket = haveItem;

				}
				
				// Ticket plays divide by groupData.price, not by any campaign price; an unlisted
				// category returns 0.
				if (groupData.price > 0) {
					rest = ticket / groupData.price;
				}
				break;
			}
		}
		
		return rest;
	}

	// チュートリアル中かどうか判定
	public bool isTutorial()
	{
		// A null UserData counts as outside the tutorial; any state other than COMPLETION counts
		// as inside.
		UserData userData = GameStateManager.UserData.Value;
		if (userData == null) { return false; };

		return (userData.tutorial != TutorialState.COMPLETION);
	}

	// 次の進行ＴＢのハイライト表示ボタンの指定
	public void setButtonNameForTutorial(string name)
	{
		// Stored in a static field so getButtonNameForTutorial can read it without this instance.
		GachaScene.sButtonNameForTutorial = name;
	}
	
	// チュートリアル開始
	public void startTutorial()
	{
		// Shows the shared tutorial mask when a TutorialManager exists.
		TutorialManager mask = TutorialManager.GetInstance();
		if( mask != null ){
			mask.StartTutorial();	// 共通マスク 表示
		}
	}
	
	// チュートリアル一時停止
	public void pauseTutorial()
	{
		// The mask is turned off only while the tutorial runs.
		if( isTutorial () ){
			TutorialManager mask = TutorialManager.GetInstance();
			if( mask != null ){
				mask.ResetMask();		// 共通マスク OFF
			}
		}
	}
	
	// チュートリアル終了
	public void exitTutorial(TutorialState state)
	{
		// Passes the end state on; the manager hides the mask and updates the state.
		TutorialManager mask = TutorialManager.GetInstance();
		if( mask != null ){
			mask.EndTutorialState( state );	// 共通マスク非表示 endState指定あれば、TS も更新される
		}
	}

	/// <summary>
	/// Callback type for syncTutorialState.
	/// </summary>
	delegate void OnSyncTutorialStateCallback();
	
	// チュートリアル完了を待って実行。 リザルトデータの Post 待ち
	private IEnumerator syncTutorialState(TutorialState state, OnSyncTutorialStateCallback callback)
	{
		// Outside the tutorial the callback runs at once, in the same frame as StartCoroutine;
		// inside, it polls each frame until the state is reached.
		if( isTutorial() ) {
			while ( TutorialManager.IsTutorialStateEasy(state) == false ) {
				yield return 0;
			}
		}
		
		callback ();
	}
	
	/// <summary>
	/// Returns null until setButtonNameForTutorial sets a name.
	/// </summary>
	public static string getButtonNameForTutorial()
	{
		return GachaScene.sButtonNameForTutorial;
	}

    #region T2ミッションクリア通知
    // T2ミッション終了演出
    private void StartT2MissionClear()
	{
        // Runs only at second-tutorial progress 1 with mission 1 cleared; it creates the clear
        // prefab, finds its component, and starts the clear effect with a callback that destroys
        // it.
        UserData user = GameStateManager.UserData.Value;
        if (null != user &&
            1 == user.tutorial2.progress)
        {
			int iClearID = 1;

			if( user.tutorial2.IsClear(iClearID) ){
                UnityEngine.Object prefab = Resources.Load(Tutorial2Scene.PREFAB_PATH);
                Instantiate(prefab);
                objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
                if (objectT2scene != null)
                {
                   	objectT2scene.StartClearAction(iClearID, new Tutorial2Scene.Callback(CallbackTutorial2));
               }
           }
            
        }
    }

	/// <summary>
	/// Destroys the clear-effect object and releases unused assets once the effect reports back.
	/// </summary>
	private void CallbackTutorial2( int _result )
	{
	    if (objectT2scene != null)
		{
		    Destroy(objectT2scene.gameObject);
		    objectT2scene = null;
            Resources.UnloadUnusedAssets();
        }
    }
    #endregion

	/// <summary>
	/// Ignored while busy or when the history panel is already showing.
	/// </summary>
	private void ClickHistoryTab()
	{
		if (isPushButton) {
			return;
		}
		
		if (mPanelManager.CurrentPanel.index == (int)Panel.HISTORY) {
			return;
		}
		
		mPanelManager.BringIn ((int)Panel.HISTORY);
		mGachaHistoryPanel.setup();
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
		
	}
	
	/// <summary>
	/// Returns to the category panel with the cached price flags.
	/// </summary>
	private void ClickGachaTab()
	{
		if (isPushButton) {
			return;
		}
		
		if (mPanelManager.CurrentPanel.index == (int)Panel.CATEGORY) {
			return;
		}
		
		mPanelManager.BringIn ((int)Panel.CATEGORY);
		mGachaCategoryPanel.reSetup(mIsSpecialPrices);
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
	}

	/// <summary>
	/// Reads the cached flag without recomputing it.
	/// </summary>
	public bool GetIsSpecialPricesCampaigns(int id){
		return mIsSpecialPricesCampaigns[id];
	}

    /// <summary>
    /// On Yes, counts a network access and posts fbMessage as it is at that moment.
    /// </summary>
    private void CallBackFacebookDialog(Dialog _dialog, int _result)
    {
        DialogManager _manager = DialogManager.Instance;

        if (_result == 1)
        {
            _manager.AddNetworkAccess();
            FacebookHelper.FacebookFeedMessage(fbMessage, this.CallBackSocial);
        }
    }
    /// <summary>
    /// Releases the network-access count, then reports success or failure for post results only; an
    /// error text containing "341" gets the try-later message.
    /// </summary>
    private void CallBackSocial(FacebookHelper.TYPE _type, bool _success, string _error)
    {
        DialogManager _manager = DialogManager.Instance;

        if(_manager.IsNetworkAccess)
        {
            _manager.SubNetworkAccess();
        }

        switch (_type)
        {
            case FacebookHelper.TYPE.FB_POST:
                if (_success)
                {
                    _manager.CallAppliDialog(
                        TextDataManager.Change("C_FRIEND_MESSAGE_SCCESS_SPREAD"),
                        SystemDialog.AppearanceType.Infomation,
                        SystemDialog.ButtonType.Ok,
                        null);
                }
                else
                {
                    if (!string.IsNullOrEmpty(_error) && _error.Contains("341"))
                    {
                        _manager.CallAppliDialog(
                               TextDataManager.Change("NX_FRIEND_MESSAGE_INVITE_FACEBOOK_POST_FAILED_LATER"),
                               SystemDialog.AppearanceType.Warning,
                               SystemDialog.ButtonType.Ok,
                               null);
                    }
                    else
                    {
                        _manager.CallAppliDialog(
                               TextDataManager.Change("C_FRIEND_MESSAGE_INVITE_FACEBOOK_POST_FAILED"),
                               SystemDialog.AppearanceType.Warning,
                               SystemDialog.ButtonType.Ok,
                               null);
                    }
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// On OK this reloads the Gachapon scene.
    /// </summary>
    public void CallOutOfPeriodDialog()
    {
        DialogManager dialogManager = DialogManager.Instance;
        dialogManager.CallAppliDialog(
            string.Format(TextDataManager.Change("NX_GACHA_MESSAGE_GACHA_OUT_OF_PEROID")),
            SystemDialog.AppearanceType.Warning,
            SystemDialog.ButtonType.Ok,
            delegate(Dialog dialog, int result)
            {
                GameStateManager.GotoScene(GameScene.Gachapon, true);
            }
        );
    }
}
