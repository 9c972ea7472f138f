/*
 * Drives the cup screen. On load it fetches cup state through a chain of callbacks, each starting
 * the next request in a fixed order: state, cup team, current cup flags, previous cup flags. It
 * then shows either a pending cup result or the top panel, after which Next moves TOP to MYPAGE or
 * FRIEND to MATCH and Back walks the panels up again. The isPushButton field is shared by most
 * handlers as a busy lock: taken when an action starts, cleared by its callback or on failure.
 * Schedules, results and flags fetched at start feed the bar text, sign-up buttons, My Page and
 * match setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class RepresentationGameScene : MonoBehaviour {
    /// <summary>
    /// Stored by FriendInviting and invoked with the Yes button value by CallBackFriendInviting
    /// when the proposal succeeded or the two clubs are already linked, so the caller can update
    /// its own row.
    /// </summary>
    private CallbackInviting callback = null;
    public UIPanelManager panelManager = null;
    /// <summary>
    /// Number of distinct years the record screen keeps; it sizes resultsYearList and
    /// listCupResults and matches the three year tabs handled by OnClickTab1 to OnClickTab3.
    /// </summary>
    private static readonly int OLD_RECORD_YEAR_NUM = 3;
    /// <summary>
    /// Minutes before the running schedule's end within which CheckStartMatch asks for confirmation
    /// before a match starts.
    /// </summary>
    private static readonly int WARNING_GO_MATCH = 10;

    // SimpleData
    public static readonly float END_MESSAGE_TIME = 24.0f;

    // GameWindow
    private bool isPushButton = false;
    /// <summary>
    /// Bar buttons swapped by SetupBarText and the Back handler: NotNextButton takes Next's place
    /// outside a playable window, EmptyButton takes it once the phase's match limit is reached.
    /// </summary>
    public LabelButton EmptyButton = null;
    public LabelButton NotNextButton = null;
    public LabelButton NextButton = null;
    public LabelButton BackButton = null;
    public LabelButton ItemButton = null;
    public Label LabelBar = null;
    public Label LabelBar2 = null;
    /// <summary>
    /// Last texts written to LabelBar and LabelBar2. SetupBarText runs every frame and compares
    /// against these, so the labels are assigned only when the text really changes.
    /// </summary>
    private string barText = string.Empty;
    private string barText2 = string.Empty;
    /// <summary>
    /// Stays false until the startup chain reaches the top panel, so Update does not build bar text
    /// from schedules that have not been fetched yet.
    /// </summary>
    private bool showBarText = false;

    public NewsView newsView = null;

    // Scedule
    private int currentScheduleID = 0;
    /// <summary>
    /// Schedule IDs from the server's cup info, together with currentScheduleID above; 0 means
    /// there is no such schedule and the matching schedule object is left null.
    /// </summary>
    private int previousScheduleID = 0;
    private int nextScheduleID = 0;
    /// <summary>
    /// Schedule rows looked up for those IDs. A null nowSchedule means no cup is running, which
    /// SetupBarText, SetUpDeckSignUp and GetOpponentData each check before using it.
    /// </summary>
    private CupScheduleData nowSchedule = null;
    private CupScheduleData previousSchedule = null;
    private CupScheduleData nextSchedule = null;
    /// <summary>
    /// The player's results for the current and previous cups. Their per-phase arrays are indexed
    /// by phase_number - 1, so phase 1 reads index 0 and the final phase 4 reads index 3.
    /// </summary>
    private CupResultInfo nowCupResult = null;
    private CupResultInfo previousCupResult = null;
    /// <summary>
    /// Calculated flags for the four phases of the current and previous cups. They are set to false
    /// before each fetch and replaced by the server's array when it answers; the result search
    /// loops read indices 0 to 3.
    /// </summary>
    private bool[] nowCupFlags = new bool[4];
    private bool[] previousCupFlags = new bool[4];
    public Label Label_News_Date = null;
    public Label Label_News_Text = null;
    /// <summary>
    /// News entries picked for the current time in Start; while one is null its news button handler
    /// returns without opening anything.
    /// </summary>
    private CupNewsData cupNews = null;
    private CupNewsSchedulesData cupNewsSchedules = null;
    private CupNewsAwardsData cupNewsAwards = null;
    public CupAwardsWindow awardsWindow = null;

    // Record
    public LabelButton[] TabButtons = null;
    public ScrollList ListGame = null;
    public ScrollList ListGameStatus = null;
    public ScrollList ListRank = null;
    public Label LabelListName = null;
    public Label labelNoGameData = null;
    public Label labelNoRankData = null;
    private string strCheckRecordCupName = string.Empty;
    /// <summary>
    /// Year shown on each record tab: a positive year, 0 while not yet filled, or -1 for a slot
    /// with no results. SetupHistory shows a tab only for positive values.
    /// </summary>
    private int[] resultsYearList = new int[OLD_RECORD_YEAR_NUM];
    /// <summary>
    /// Cup results grouped by year, one list per slot of resultsYearList; SetupHistory feeds the
    /// selected slot to the game list.
    /// </summary>
    private List<CupResultInfo>[] listCupResults = new List<CupResultInfo>[OLD_RECORD_YEAR_NUM];
    /// <summary>
    /// Index of the year tab currently shown; the tab handlers redraw only when it changes.
    /// </summary>
    private int yearIndex = 0;
    /// <summary>
    /// Set once past results have arrived, so later Record clicks reuse them instead of sending
    /// another request.
    /// </summary>
    private bool isLoadedOldRecord = false;
    /// <summary>
    /// Count of distinct years found while grouping results; it never grows past
    /// OLD_RECORD_YEAR_NUM because further years are skipped.
    /// </summary>
    private int yearNum = 0;

    // My Page
    public ScrollList ListMyPage = null;
    public Label labelNoNowRanking = null;
    public GameObject MyPageSet = null;
    public GameObject imgBorderLinePrefab = null;
    public Label LabelMyPageNowCupName = null;
    public Label LabelMyPageNowCupRecord = null;
    public Label LabelMyPageBorder = null;
    public Label LabelMyPageOldRanking = null;
    public Label LabelMyPageCupGameInfo = null;
    /// <summary>
    /// Games allowed and games played in the current phase; SetupMyPage derives matchState from
    /// them.
    /// </summary>
    private int MatchMaxGameNum = 1;
    private int MatchNowGameNum = 1;
    /// <summary>
    /// Ranking rows for My Page, possibly with the player's own row appended and a blank border row
    /// inserted by CallBackGetCurrentCupRanking.
    /// </summary>
    private List<CupRankingInfo> MyPageRankingInfo = new List<CupRankingInfo>();
    /// <summary>
    /// True right after a fresh ranking fetch, so SetupMyPage rebuilds the list once and then
    /// clears it.
    /// </summary>
    private bool isUpdateMyPageRanking = false;
    private List<CupHelper> helperList = new List<CupHelper>();
    public LabelButton buttonHelperList = null;
    /// <summary>
    /// Cache flags: after the first fetch, Next on the top panel reuses the helper and ranking
    /// lists instead of asking the server again.
    /// </summary>
    private bool isGetHelper = false;
    private bool isGetRanking = false;
	public Label LabelCountGame = null;
    
    /// <summary>
    /// Panel indices. The values are cast to int for panelManager.BringIn and compared with
    /// CurrentPanel.index, so each name stands for the panel at that position.
    /// </summary>
    public enum State
    {
        NONE = 0,
        TOP,
        RECORD,
        MYPAGE,
        FRIEND,
        MATCH,
        RESULT,
        WINDOW,
        MAX
    }
    
    // Friend
	private bool emptyDialogInfoDisp = false;
    public ScrollList ListFriend = null;
    public Label labelNoHelper = null;
    public FD_GreetingView greetingViewPrefab = null;
    /// <summary>
    /// Greeting window instance; while it is non-null OpenGreetingView refuses to open a second
    /// one.
    /// </summary>
    private FD_GreetingView greetingViewObject = null;
    /// <summary>
    /// Set when a fresh helper list arrives; SetupFriend rebuilds the friend list once and clears
    /// it.
    /// </summary>
    private bool isUpdateHelper = false;
    /// <summary>
    /// Club name of the last proposal target, inserted into the result messages of
    /// CallBackFriendInviting.
    /// </summary>
    private string invitingClubName = string.Empty;
    
    // Matching
    public GameObject theGame = null;
    /// <summary>
    /// Match point cost of one match, the player's current points and what would remain after
    /// paying; a negative remainder shows the cannot-play label.
    /// </summary>
    private int needGameCost = 0;
    private int currentGameCost = 0;
    private int afterGameCost = 0;
    /// <summary>
    /// Opponent source for StartCupMatch: a user team from the opponent request, or an NPC club
    /// with its formation when npcOpponent is set.
    /// </summary>
    private OpponentType opponentType;
    private OpponentData opponent;
    private UserData opposingUser;
    private NpcClubData npcOpponent = null;
    private int npc_formation_id;
    
    // Down Bar
    public Label LabelCupName = null;
    
    // My Profile
    public Label LabelMyCulbName = null;
    public Label m_LabelMyNickName = null;
    public Label LabelMyCulbLevel = null;
    public GameObject ImageMyEmblem = null;
    public Label ValueMyMatch = null;
    public Label ValueMyWin = null;
    public Label ValueMyLose = null;
    public Label ValueMyDraw = null;
    public Label ValueMyRank = null;
    private int myWinCnt = 0;
    private int myLoseCnt = 0;
    private int myDrawCnt = 0;
    private int myRanking = 0;
    private int myScoreDiff = 0;

    // Opponent Profile
    public Label LabelOpponentCulbName = null;
    public Label m_LabelOpponentNickName = null;
    public Label LabelOpponentCulbLevel = null;
    public GameObject ImageOpponentEmblem = null;
    public Label ValueOpponentMatch = null;
    public Label ValueOpponentWin = null;
    public Label ValueOpponentLose = null;
    public Label ValueOpponentDraw = null;
    public Label ValueOpponentRank = null;
    private int opponentWinCnt = 0;
    private int opponentLoseCnt = 0;
    private int opponentDrawCnt = 0;
    private int opponentRanking = 0;
    private int opponentScoreDiff = 0;

    // Result
    public GameResultScreen resultPrefab = null;
    /// <summary>
    /// Public flag that holds Start inside WaitingForResultClosed while the match result screen is
    /// open; Awake sets it when a finished match is detected.
    /// </summary>
    public bool isOpenResult = false;
    public CupResultDialog resultDialogPrefab = null;
    /// <summary>
    /// Records whether the startup chain found a cup result to show instead of the top panel.
    /// </summary>
    private bool isCupRsult = false;
    private CupResultDialog resultDialogObject = null;
    /// <summary>
    /// Static, so the pending result survives the scene change made by StartVictoryAction; Start
    /// passes them back to ShowCupResult when GameResult.isVictory is set, and CallbackEndCupResult
    /// clears them.
    /// </summary>
    public static int showCupResultScheduleID = 0;
    public static int showCupResultRank = 0;
    private bool showedCupResult = false;
    
    // GameBar
    public Label labelCurrentGameCost = null;
    public Label labelAfterGameCost = null;
    public Label labelAfterGameCostName = null;
    public Label labelNeededGameCost = null;
    public Label labelCantPlayMatch = null;
    public GameObject imgWindow = null;
    
    //Window
    public GameObject matchCount = null;

    //Team SignUp
    public LabelButton TeamSignUpButton = null;
    public LabelButton TeamNotSignUpButton = null;

    /// <summary>
    /// Set by SetUpDeckSignUp for a signed-up player above the next schedule's level cap in the
    /// hometown phase; OnClickTeamSignUpButton then shows a level warning before continuing.
    /// </summary>
    public bool RegulationWarning = false;
    /// <summary>
    /// 0 when no schedule applied, 1 when the schedule's registration value is 1, otherwise 2; it
    /// selects the text of the not-sign-up button and of its popup.
    /// </summary>
    private int NotTeamSignUpMessageNo = 0;

    //Player Information
    private MATCH_STATE matchState = MATCH_STATE.NONE;
    /// <summary>
    /// Avatar and information window created by CallbackPlayerListShortCut and destroyed by
    /// CallbackCloseWindow.
    /// </summary>
    private PlayerAvatar.AvatarController avaterObjct = null;
    public UnityEngine.Object infoViewPrefab = null;
    private PlayerInformationWindow infoView = null;
    public GameObject GUIModelLight = null;

    /// <summary>
    /// Match-count states set in SetupMyPage: INFINITY when max_games is 0, NEXT_OVER with one game
    /// left, MATCH_OVER when the limit is reached, NORMAL otherwise.
    /// </summary>
    private enum MATCH_STATE
    {
        NONE = 0,
        INFINITY,
        NORMAL,
        NEXT_OVER,
        MATCH_OVER,
    }
    
    // player shortcat
    public Camera pFrendListCam = null;

    // Legend
    public GameObject Label_RecordLObj = null;
    public GameObject Label_RecordRObj = null;
    /// <summary>
    /// Mirrors the LEGEND_ONOFF constant read in Awake; when set, SetMyData and SetOpponentData
    /// fill the nickname labels.
    /// </summary>
    private bool isLegendOn = false;
    private bool registered = false;
    public SocialManager sm = null;
    
    /// <summary>
    /// Runs before Start: chooses the label layout, resets screen flags, destroys leftover
    /// FinishPattern objects, loads cup text tables that are still empty and opens the match result
    /// screen when returning from a finished match.
    /// </summary>
    public void Awake()
    {
        Debug.Log("<color=lime>RepresentationGameScene Awake</color>");

        // A constant value of 1 shows both nickname labels and shifts club name, level and record
        // labels into the layout that leaves room for them; any other value hides the nicknames
        // and uses the second layout.
        if(GameConstantDataManager.GetConstantData("LEGEND_ONOFF").intValue == 1)
        {
            m_LabelMyNickName.SetVisible(true);
            m_LabelOpponentNickName.SetVisible(true);
            LabelMyCulbName.gameObject.transform.localPosition = new Vector3(40.0f, -85.0f, 0.0f);
            LabelOpponentCulbName.gameObject.transform.localPosition = new Vector3(-20.0f, -85.0f, 0.0f);
            LabelMyCulbLevel.gameObject.transform.localPosition = new Vector3(40.0f, -138.0f, 0.0f);
            LabelOpponentCulbLevel.gameObject.transform.localPosition = new Vector3(-20.0f, -138.0f, 0.0f);
            Label_RecordLObj.gameObject.transform.localPosition = new Vector3(50.0f, 0.0f, 0.0f);
            Label_RecordRObj.gameObject.transform.localPosition = new Vector3(42.0f, 0.0f, 0.0f);
            isLegendOn = true;
        }
        else
        {
            m_LabelMyNickName.SetVisible(false);
            m_LabelOpponentNickName.SetVisible(false);
            LabelMyCulbName.gameObject.transform.localPosition = new Vector3(40.0f, -100.0f, 0.0f);
            LabelOpponentCulbName.gameObject.transform.localPosition = new Vector3(-20.0f, -100.0f, 0.0f);
            LabelMyCulbLevel.gameObject.transform.localPosition = new Vector3(40.0f, -124.0f, 0.0f);
            LabelOpponentCulbLevel.gameObject.transform.localPosition = new Vector3(-20.0f, -124.0f, 0.0f);
            Label_RecordLObj.gameObject.transform.localPosition = new Vector3(50.0f, 10.0f, 0.0f);
            Label_RecordRObj.gameObject.transform.localPosition = new Vector3(42.0f, 10.0f, 0.0f);
            isLegendOn = false;
        }

        Debug.Log("RepresentationGameScene#Awake");

        GameStateManager.SetScreenForRepresentationGame(false);
        CameraUtility.setupCamera();

        // Arriving with type CHANGE brings in the WINDOW panel; the type is then reset to TOP so
        // the next visit starts normally.
        if(GameStateManager.CurrentRepresentationType == GameStateManager.RepresentationType.CHANGE)
        {
            panelManager.BringIn((int)State.WINDOW);
        }
        GameStateManager.CurrentRepresentationType = GameStateManager.RepresentationType.TOP;
        // Input stays locked from here until the startup request chain reaches the top panel and
        // SetupTop releases it.
        isPushButton = true;
        isOpenResult = false;
        showBarText = false;
        // Every FinishPattern object found in the loaded scene is destroyed before the screen is
        // used.
        FinishPattern[] finishs = FindObjectsOfType(typeof(FinishPattern)) as FinishPattern[];
        foreach(FinishPattern fp in finishs)
        {
            Destroy(fp.gameObject);
        }
        finishs = null;
        
        // Each table is loaded only when its count is 0, so tables that are still filled are
        // reused; OnDestroy resets them when the scene goes away.
        if(CupPraiseTextsDataManager.Count == 0)
        {
            CupPraiseTextsDataManager.Instance.Load();
        }
        if(CupNewsDataManager.Count == 0)
        {
            CupNewsDataManager.Instance.Load();
        }
        if(CupAwardDataManager.Count == 0)
        {
            CupAwardDataManager.Instance.Load();
        }
        if(CupNewsSchedulesDataManager.Count == 0)
        {
            CupNewsSchedulesDataManager.Instance.Load();
        }
        if(CupNewsAwardsDataManager.Count == 0)
        {
            CupNewsAwardsDataManager.Instance.Load();
        }
        // After a finished match the result screen is instantiated and the bar buttons hidden;
        // isOpenResult keeps Start waiting until that screen is done.
        if(GameResult.isGameFinished)
        {
            isOpenResult = true;
            ShowBarButtons(false);
            SetupMacthResult();
        }

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    
    /// <summary>
    /// Removes the back handler from the escape handler if present, then resets each cup data
    /// manager that reports an existing instance, pairing with the count checks in Awake.
    /// </summary>
    public void OnDestroy()
    {
        EscapeHandler.Instance.RemoveIfContain(OnClickBackButton);
		
        Debug.Log("OnDestroy");
        if(CupPraiseTextsDataManager.IsExistInstance)
        {
            CupPraiseTextsDataManager.Instance.Reset();
        }
        if(CupNewsDataManager.IsExistInstance)
        {
            CupNewsDataManager.Instance.Reset();
        }
        if(CupAwardDataManager.IsExistInstance)
        {
            CupAwardDataManager.Instance.Reset();
        }
        if(CupNewsSchedulesDataManager.IsExistInstance)
        {
            CupNewsSchedulesDataManager.Instance.Reset();
        }
        if(CupNewsAwardsDataManager.IsExistInstance)
        {
            CupNewsAwardsDataManager.Instance.Reset();
        }
    }
    
    /// <summary>
    /// Waits for any result screen to close before sending anything, then picks the news entries
    /// valid now and either shows the stored victory result or starts the state chain.
    /// </summary>
    private IEnumerator Start()
    {
        yield return StartCoroutine(WaitingForResultClosed());
        cupNews = CupNewsDataManager.GetData(System.DateTime.Now);
        if(cupNews != null)
        {
            // Server times are shifted by the TimeSpan stored in PlayerPrefs under TIME_DIFFERENCE
            // before display; the same parse-and-add pattern recurs throughout this class.
            Label_News_Date.Text = DateTime.Parse(cupNews.time).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"))).ToString();
            Label_News_Text.Text = cupNews.text;
        }
        cupNewsSchedules = CupNewsSchedulesDataManager.GetData(System.DateTime.Now);
        cupNewsAwards = CupNewsAwardsDataManager.GetData(System.DateTime.Now);
        // The victory flag means StartVictoryAction sent the player to the promotion scene and
        // back, and the static result fields still name the result to show; otherwise the full
        // state chain starts.
        if(GameResult.isVictory)
        {
            ShowCupResult(showCupResultScheduleID, showCupResultRank);
        }
        else
        {
            GetCupState();
        }

		PlayerInformationText.SetTextData();
    }
    
    /// <summary>
    /// Each frame rebuilds the bar text, which does nothing until showBarText is set, and on the
    /// MATCH panel refreshes the cost labels, which change only when the match points changed.
    /// </summary>
    public void Update()
    {
        SetupBarText();
        if(panelManager.CurrentPanel.index == (int)State.MATCH)
        {
            SetGameCostLabel(false);
        }
    }
    #region Button
    
    /// <summary>
    /// Next advances one step: TOP or RECORD fetch ranking and helpers and then open My Page,
    /// MYPAGE or FRIEND fetch an opponent and then open MATCH. Nothing happens while busy or while
    /// the news view is open.
    /// </summary>
    public void OnClickNextButton()
    {
        // すでに押されていたら処理終了
        if(isPushButton == true)
        {
            return;
        }
        
        if(newsView.IsOpen())
        {
            return;
        }
        
        // The lock is taken before dispatching; the request callbacks release it when their panel
        // is ready or when a request fails.
        isPushButton = true;
        switch((State)panelManager.CurrentPanel.index)
        {
            case State.NONE:
                break;
            case State.TOP:
            case State.RECORD:
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                GetCurrentCupRanking();
                break;
            case State.MYPAGE:
            case State.FRIEND:
                GetOpponentData();
                break;
            case State.MATCH:
                break;
            case State.RESULT:
                break;
            default:
                Debug.Log("Not Found:" + panelManager.CurrentPanel.index);
                break;
        }
    }
    
    /// <summary>
    /// Chooses which match point heal item to offer. Among items of the configured category that
    /// the player holds, the one with the smallest can_gift value wins, the first on ties; with
    /// none held it returns the configured default ID so the caller can offer it in the shop.
    /// Example: held A (can_gift 1), B (0), C (0) gives B.
    /// </summary>
    private int getHealItem()
    {
        int healItemID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("HEAL_ITEM_MATCH_POINT").intValue;
        int categoryID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("HEAL_ITEM_CATEGORY_MATCH_POINT").intValue;
        int stack = 0;
        int itemCountIn = ItemDataManager.GetItemCountFromCategoryID((ItemCategoryId)categoryID);
        List<AutoUseHealItem> canUseList = new List<AutoUseHealItem>();
        
        for(int i = 0; i < itemCountIn; i++)
        {
            ItemData iData = ItemDataManager.GetItemFromCategoryID((ItemCategoryId)categoryID, i);
            if(iData != null)
            {
                stack = GameStateManager.HaveItemStack(iData.id);
                if(stack > 0)
                {
                    canUseList.Add(new AutoUseHealItem(iData.id, iData.can_gift));
                }
            }
        }
        
        if(canUseList.Count > 0)
        {
            healItemID = canUseList[0].nItemID;
            int nCanGift = canUseList[0].nCanGift;
            // The strict comparison keeps the earliest item when can_gift values are equal.
            for(int i = 0; i < canUseList.Count; i++)
            {
                if(nCanGift > canUseList[i].nCanGift)
                {
                    nCanGift = canUseList[i].nCanGift;
                    healItemID = canUseList[i].nItemID;
                }
            }
        }
        
        canUseList.Clear();
        
        return healItemID;
    }
    
    /// <summary>
    /// Offers to restore match points: at full points only a notice appears, otherwise the player
    /// is sent to the inventory to use a held heal item or, after confirming, to the shop to buy
    /// one.
    /// </summary>
    public void OnClickItemButton()
    {
        // すでに押されていたら処理終了
        if(isPushButton == true)
        {
            return;
        }
        
        if(newsView.IsOpen())
        {
            return;
        }
        
        DialogManager dialog = DialogManager.Instance;
        UserData uData = GameStateManager.UserData.Value;
        if(uData == null)
        {
            return;
        }
        isPushButton = true;
        // Full match points need no item, so an information dialog is shown and the lock released
        // when it closes.
        if(uData.match_point == uData.max_match_point)
        {
            dialog.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_NOT_NEED_HEAL_COST"),
                                   SystemDialog.AppearanceType.Infomation,
                                   SystemDialog.ButtonType.Ok,
                                   ((Dialog tmpDialog, int result) =>
                                    {
                                        this.isPushButton = false;
                                        return;
                                    }),
                                   0.0f);
            return;
        }
        int item_id = getHealItem();
        // Holding the chosen item leads to the inventory with that item ID passed along; answering
        // No releases the lock.
        if(GameStateManager.HaveItemStack(item_id) > 0)
        {
            dialog.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_CONFIRM_USE_ITEM"),
                                   SystemDialog.AppearanceType.Confirm,
                                   SystemDialog.ButtonType.YesNo,
                                   ((Dialog tmpDialog, int result) =>
                                    {
                                        if(result == (int)Dialog.ButtonSelect.Yes)
                                        {
											GameStateManager.GotoSceneFromMenuBar(GameScene.Inventory, item_id);
                                        }
                                        else
                                        {
                                            this.isPushButton = false;
                                        }
                                        return;
                                    }));
        }
        else
        {
            dialog.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_CONFIRM_BUY_ITEM"),
                                   SystemDialog.AppearanceType.Confirm,
                                   SystemDialog.ButtonType.YesNo,
                                   ((Dialog tmpDialog, int result) =>
                                    {
                                        if(result == (int)Dialog.ButtonSelect.Yes)
                                        {
                                            // An access history entry is saved before switching to
                                            // the shop; the scene change happens only when that
                                            // request reports success.
                                            new Network.MessageSaveAccessHistory
												(1, 15,
												 (Network.Message _message) =>
												 {
													if (!_message.IsSuccess)
													{
														return false;
													}
													GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, item_id);
													return true;
												}
                                            ).Send();
                                        }
                                        else
                                        {
                                            this.isPushButton = false;
                                        }
                                        return;
                                    }));
        }
    }
    
    /// <summary>
    /// Back steps one level up per panel: TOP leaves to the Top scene, RECORD walks back through
    /// its sub lists before returning to TOP, MYPAGE and FRIEND return to TOP, MATCH returns to My
    /// Page and RESULT uses the panel manager's history.
    /// </summary>
    public void OnClickBackButton()
    {
        if(isPushButton == true)
        {
            return;
        }
        
        if(newsView.IsOpen())
        {
            return;
        }
        
        switch((State)panelManager.CurrentPanel.index)
        {
            case State.NONE:
                break;
            case State.TOP:
                GameStateManager.GotoScene(GameScene.Top, false);
				SetUpDeckSignUp();
                break;
            case State.RECORD:
                if(IsReturnFromRecord())
                {
                    panelManager.BringIn((int)State.TOP);
					SetUpDeckSignUp();
                }
                break;
            case State.MYPAGE:
            case State.FRIEND:
                panelManager.BringIn((int)State.TOP);
                // The match counter and Empty button belong to My Page and its bar state, so they
                // are hidden and Next restored when going back to TOP.
                GameStateManager.DeactivateChildren(matchCount,	false);
                GameStateManager.DeactivateChildren(EmptyButton.gameObject, false);
                GameStateManager.DeactivateChildren(NextButton.gameObject, true);
                matchCount.SetActiveRecursively(false);
                EmptyButton.gameObject.SetActiveRecursively(false);
                NextButton.gameObject.SetActiveRecursively(true);
				SetUpDeckSignUp();
                break;
            case State.MATCH:
                GameStateManager.DeactivateChildren(EmptyButton.gameObject, false);
                GameStateManager.DeactivateChildren(NextButton.gameObject, true);
                EmptyButton.gameObject.SetActiveRecursively(false);
                NextButton.gameObject.SetActiveRecursively(true);
                panelManager.BringIn((int)State.MYPAGE);
                // MyPageSet is one shared object moved under whichever panel is current, so it is
                // reparented under My Page again here.
                MyPageSet.gameObject.transform.parent = panelManager.CurrentPanel.gameObject.transform;
                GameStateManager.DeactivateChildren(MyPageSet.gameObject, true);
                MyPageSet.gameObject.SetActiveRecursively(true);
                break;
            case State.RESULT:
                panelManager.MoveBack();
                break;
            default:
                Debug.Log("Not Found:" + panelManager.CurrentPanel.index);
                break;
        }
    }

    /// <summary>
    /// Shows or hides Next, Back and Item together, first through DeactivateChildren and then
    /// SetActiveRecursively on each button.
    /// </summary>
    private void ShowBarButtons(bool _flag)
    {
        GameStateManager.DeactivateChildren(NextButton.gameObject, _flag);
        GameStateManager.DeactivateChildren(BackButton.gameObject, _flag);
        GameStateManager.DeactivateChildren(ItemButton.gameObject, _flag);
        NextButton.gameObject.SetActiveRecursively(_flag);
        BackButton.gameObject.SetActiveRecursively(_flag);
        ItemButton.gameObject.SetActiveRecursively(_flag);
    }
    
    /// <summary>
    /// Builds both bar texts from the schedules and decides whether Next may be used. A running cup
    /// the player is grouped in shows a countdown; a running cup without a group shows the opening
    /// text; otherwise the next cup, end or undecided texts appear. Every case except the countdown
    /// sets isTimePass, which swaps Next for NotNext.
    /// </summary>
    private void SetupBarText()
    {
        if(showBarText == false)
        {
            return;
        }
        
        string barLabelText = string.Empty;
        string barLabelText2 = string.Empty;
        
        string cupName = string.Empty;
        bool isPass = false;
        bool isTimePass = false;
        if(nowSchedule != null)
        {
            cupName = nowSchedule.GetCupName();
            
            // A negative span from the schedule's end is treated as the cup still running.
            if(nowSchedule.GetTimeSpanFromEnd(System.DateTime.Now).TotalSeconds < 0)
            {
                if(nowCupResult != null)
                {
                    if(nowCupResult.cup_number == nowSchedule.cup_number)
                    {
                        // A nonzero group_number for this phase of the same cup means the player
                        // is placed in a group, so a countdown to the end is shown.
                        if(nowCupResult.group_number[nowSchedule.phase_number - 1] != 0)
                        {
                            isPass = true;
                        }
                    }
                }
                if(isPass == true)
                {
                    cupName  = nowSchedule.GetCupName(true);
                    TimeSpan span = DateTime.Parse(nowSchedule.end_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"))) - DateTime.Now;
                    // Hours include whole days: 1 day, 3 hours and 20 minutes left gives 27 hours
                    // and 20 minutes in the text.
                    barLabelText = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_TIME_LIMIT") , cupName, (span.Hours + span.Days * 24), span.Minutes, span.Seconds);
                    barLabelText2 = string.Empty;
                }
                else
                {
                    barLabelText = string.Empty;
                    barLabelText2 = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_OPENING") , cupName);
                    isTimePass = true;
                }
            }
            else
            {
                if(nextSchedule != null)
                {
                    cupName = nextSchedule.GetCupName();
                    barLabelText = string.Empty;
                    barLabelText2 = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT") , cupName, nextSchedule.start_at);
                }
                else
                {
                    barLabelText = string.Empty;
                    barLabelText2 = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_END") , cupName);
                }
                isTimePass = true;
            }
        }
        else
        {
            isTimePass = true;
            if(nextSchedule != null)
            {
                cupName = nextSchedule.GetCupName();
                barLabelText = string.Empty;
                barLabelText2 = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT") , cupName, DateTime.Parse(nextSchedule.start_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"))));
            }
            else if(previousSchedule != null)
            {
                // The previous cup's end text stays for END_MESSAGE_TIME hours after its end,
                // after which the undecided text appears.
                if(previousSchedule.GetTimeSpanFromEnd(DateTime.Now).TotalHours < END_MESSAGE_TIME)
                {
                    cupName = previousSchedule.GetCupName();
                    barLabelText = string.Empty;
                    barLabelText2 = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_END") , cupName);
                }
                else
                {
                    barLabelText = string.Empty;
                    barLabelText2 = TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT_UNDECIDED");
                }
            }
            else
            {
                barLabelText = string.Empty;
                barLabelText2 = TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT_UNDECIDED");
            }
        }
        // Only a changed text is written to the label, so the per-frame calls from Update leave
        // the labels alone otherwise.
        if(barText.Equals(barLabelText) == false)
        {
            LabelBar.Text = barLabelText;
            barText = barLabelText;
        }
        if(barText2.Equals(barLabelText2) == false)
        {
            LabelBar2.Text = barLabelText2;
            barText2 = barLabelText2;
        }
        
        // Outside a playable window Next is hidden and NotNext shown; with the match limit reached
        // Empty replaces Next; otherwise both replacement buttons are hidden.
        if(isTimePass)
        {
            if(NextButton.gameObject.active == true)
            {
                GameStateManager.DeactivateChildren(NextButton.gameObject, false);
                NextButton.gameObject.SetActiveRecursively(false);
            }
            GameStateManager.DeactivateChildren(NotNextButton.gameObject, true);
            NotNextButton.gameObject.SetActiveRecursively(true);
        }
        else if(matchState == MATCH_STATE.MATCH_OVER)
        {
            if(NextButton.gameObject.active == true)
            {
                GameStateManager.DeactivateChildren(NextButton.gameObject, false);
                NextButton.gameObject.SetActiveRecursively(false);
            }
            GameStateManager.DeactivateChildren(EmptyButton.gameObject, true);
            EmptyButton.gameObject.SetActiveRecursively(true);
        }
        else
        {
            GameStateManager.DeactivateChildren(NotNextButton.gameObject, false);
            NotNextButton.gameObject.SetActiveRecursively(false);
            GameStateManager.DeactivateChildren(EmptyButton.gameObject, false);
            EmptyButton.gameObject.SetActiveRecursively(false);
        }
    }
    #endregion
    
    #region Get Data
    
    /// <summary>
    /// Returns false for every input.
    /// </summary>
    private bool isEntry(int _cup_number, int _phase_id)
    {
        return false;
    }

    /// <summary>
    /// Second step of the startup chain: clears the saved cup team, then fetches the team
    /// registered for the deck's cup number, or continues with no team when that number is not
    /// positive.
    /// </summary>
    private void GetCupTeam()
    {
        int deckCupNumber = GameStateManager.getCupDeckCupNumber();
        GameStateManager.SaveCupTeamData(null);
        if(deckCupNumber > 0)
        {
            new Network.MessageGetUserTeam(CallBackGetCupTeam, 0, deckCupNumber, OnCallbackErrorDialog).Send();
        }
        else
        {
            CallBackGetCupTeam(null);
        }
    }

    /// <summary>
    /// Saves the fetched team, if any, and moves on to the current cup flags; a failed response
    /// stops the chain here.
    /// </summary>
    public bool CallBackGetCupTeam(Network.Message _message)
    {
        if(_message != null)
        {
            if(_message.IsSuccess == false)
            {
                return false;
            }
            Network.MessageGetUserTeam msg = (Network.MessageGetUserTeam)_message;
            Debug.LogWarning("msg.TeamData "+ msg.TeamData);
            GameStateManager.SaveCupTeamData(msg.TeamData);
        }
        GetCurrentCupFlags();
        return true;
    }
    
    /// <summary>
    /// Starts or restarts the whole state chain; it is used at start, after a result dialog closes
    /// and when a cup turns out to be closed or the player not entered.
    /// </summary>
    private void GetCupState()
    {
        new Network.MessageGetCupInfo(CallBackGetState, OnCallbackErrorDialog).Send();
    }
    
    /// <summary>
    /// Stores the cup info and, when present, the user's data and invited and inbox counts, then
    /// resolves previous, current and next schedules and results before fetching the cup team.
    /// </summary>
    public bool CallBackGetState(Network.Message _message)
    {
        if(_message.IsSuccess == false)
        {
            return false;
        }
        Network.MessageGetCupInfo msg = (Network.MessageGetCupInfo)_message;
        GameStateManager.CupInfo.UpdateData(msg.InfoData);
        CupInfo info = GameStateManager.CupInfo.Value;
        if(msg.MyData != null)
        {
            GameStateManager.UserData.UpdateData(msg.MyData);
            GameStateManager.SetInvitedNum(msg.MyData.friend_invited_count);
			GameStateManager.SetInboxNum(msg.MyData.user_box_cnt);
        }
        currentScheduleID = info.current_cup_schedule_id;
        nowSchedule = null;
        if(currentScheduleID != 0)
        {
            nowSchedule = CupScheduleDataManager.Get(currentScheduleID);
        }
        previousScheduleID = info.previous_cup_schedule_id;
        previousSchedule = null;
        if(previousScheduleID != 0)
        {
            previousSchedule = CupScheduleDataManager.Get(previousScheduleID);
        }
        nextScheduleID = info.next_cup_schedule_id;
        nextSchedule = null;
        if(nextScheduleID != 0)
        {
            nextSchedule = CupScheduleDataManager.Get(nextScheduleID);
        }
        nowCupResult = info.current_cup_result;
        previousCupResult = info.previous_cup_result;

		// The awards window shows the current cup, falling back to the next schedule's cup; it
		// gets 0 when neither is known.
		int awardsWindowNumber = 0;
        if(nowCupResult != null)
        {
            awardsWindowNumber = nowCupResult.cup_number;
        }
        if(awardsWindowNumber == 0 && nextSchedule != null)
        {
            awardsWindowNumber = nextSchedule.cup_number;
        }
		awardsWindow.StartChange(awardsWindowNumber, 3.0f);
		Debug.Log("awardsWindow:"   + awardsWindowNumber);
		Debug.Log("currentScheduleID:"   + currentScheduleID);
		Debug.Log("previousScheduleID:"   + previousScheduleID);
		Debug.Log("nextScheduleID:"   + nextScheduleID);

        GetCupTeam();
        
        return true;
    }

    /// <summary>
    /// Clears the current cup flags, then requests them when there is a current cup with a nonzero
    /// number, or continues directly with all flags false.
    /// </summary>
    private void GetCurrentCupFlags()
    {
        for(int i = 0; i < nowCupFlags.Length; i++)
        {
            nowCupFlags[i] = false;
        }
        if(nowCupResult != null)
        {
            if(nowCupResult.cup_number != 0)
            {
                new Network.MessageGetCupCalculatedFlags(nowCupResult.cup_number, CallBackGetCurrentCupFlags, OnCallbackErrorDialog).Send();
            }
            else
            {
                CallBackGetCurrentCupFlags(null);
            }
        }
        else
        {
            CallBackGetCurrentCupFlags(null);
        }
    }
    
    /// <summary>
    /// Replaces the array with the server's flags; a failed response stops the chain before the
    /// previous cup flags are fetched.
    /// </summary>
    public bool CallBackGetCurrentCupFlags(Network.Message _message)
    {
        if(_message != null)
        {
            Network.MessageGetCupCalculatedFlags msg = (Network.MessageGetCupCalculatedFlags)_message;
            if(msg.IsSuccess == false)
            {
                return false;
            }
            nowCupFlags = msg.Flags;
        }
        GetPreviousCupFlags();
        return true;
    }

    /// <summary>
    /// Same as GetCurrentCupFlags for the previous cup; its callback ends the startup chain.
    /// </summary>
    private void GetPreviousCupFlags()
    {
        for(int i = 0; i < previousCupFlags.Length; i++)
        {
            previousCupFlags[i] = false;
        }
        if(previousCupResult != null)
        {
            if(previousCupResult.cup_number != 0)
            {
                new Network.MessageGetCupCalculatedFlags(previousCupResult.cup_number, CallBackGetPreviousCupFlags, OnCallbackErrorDialog).Send();
            }
            else
            {
                CallBackGetPreviousCupFlags(null);
            }
        }
        else
        {
            CallBackGetPreviousCupFlags(null);
        }
    }
    
    /// <summary>
    /// Last step of the startup chain. An unviewed previous cup result takes priority over one from
    /// the current cup; if either exists it is shown, otherwise the bar, bar buttons and top panel
    /// are shown, the sign-up buttons set and input unlocked.
    /// </summary>
    public bool CallBackGetPreviousCupFlags(Network.Message _message)
    {
        if(_message != null)
        {
            Network.MessageGetCupCalculatedFlags msg = (Network.MessageGetCupCalculatedFlags)_message;
            if(msg.IsSuccess == false)
            {
                return false;
            }
            previousCupFlags = msg.Flags;
        }
        int schedule_id = -1;
        int ranmk = 0;
        if(GetShowRsultPreviousCupScheduleID(out schedule_id, out ranmk))
        {
            isCupRsult = true;
        }
        else if(GetShowRsultCurrentCupScheduleID(out schedule_id, out ranmk))
        {
            isCupRsult = true;
        }
        else
        {
            isCupRsult = false;
        }
        if(isCupRsult)
        {
            ShowCupResult(schedule_id, ranmk);
        }
        else
        {
            showBarText = true;
            ShowBarButtons(true);
            GameStateManager.DeactivateChildren(LabelBar.gameObject, true);
            GameStateManager.DeactivateChildren(LabelBar2.gameObject, true);
            LabelBar.gameObject.SetActiveRecursively(true);
            LabelBar2.gameObject.SetActiveRecursively(true);
            
            SetupBarText();
            panelManager.BringIn((int)State.TOP);
            SetupTop();
			SetUpDeckSignUp();
        }
        return true;
    }

	/// <summary>
	/// Decides whether the sign-up button or the not-sign-up button is shown, and which texts they
	/// carry. registration ends as the schedule's own value unless a rule forces it to 0, and 0
	/// shows the not-sign-up button.
	/// </summary>
	private void SetUpDeckSignUp()
	{
		TeamSignUpButton.Text = TextDataManager.Change("C_CUP_DECK_SIGN_UP_BUTTON");
		TeamNotSignUpButton.Text = TextDataManager.Change("C_CUP_NOT_DECK_SIGN_UP_BUTTON_TYPE2");
		int registration = 0;
		bool isDeckSignUp = GameStateManager.IsCupDeckSignUp();
		int userLevel = 0;
		CupInfo info = GameStateManager.CupInfo.Value;
		UserData userData = GameStateManager.UserData.Value;
		if(userData != null)
		{
			userLevel = userData.level;
		}

		// A player already signed up sees the change-team text on the sign-up button instead.
		if(isDeckSignUp)
		{
			TeamSignUpButton.Text = TextDataManager.Change("C_CUP_DECK_CHANGE_UP_BUTTON");
		}

		NotTeamSignUpMessageNo = 0;

		// During a running cup only players already signed up keep the schedule's registration
		// value.
		if(nowSchedule != null && nowSchedule.isOpening(DateTime.Now))
		{
			registration = nowSchedule.registration;
			if(registration == 1)
			{
				NotTeamSignUpMessageNo = 1;
			}
			else
			{
				NotTeamSignUpMessageNo = 2;
			}
			if(info != null && !isDeckSignUp)
			{
				registration = 0;
			}
		}
		else
		{
			Debug.LogWarning("未開催");
			if(nextSchedule != null)
			{
				registration = nextSchedule.registration;
				if(registration == 1)
				{
					NotTeamSignUpMessageNo = 1;
				}
				else
				{
					NotTeamSignUpMessageNo = 2;
				}
				if(nextSchedule.phase_number != 1 &&                    // 予選以外は必ず条件を満たす必要がある。
				   !isDeckSignUp)                                       // またフラグが登録ありでも条件を満たさない時は登録できない
				{
					registration = 0;
				}
				// Above the level cap, signed-up players keep the value and get a warning only in
				// the hometown phase, while others lose the option. Example: max_level 30, level
				// 35, not signed up gives registration 0.
				if(nextSchedule.max_level > 0 &&
				   userLevel > nextSchedule.max_level)
				{
					if(isDeckSignUp)
					{
						RegulationWarning = true;
						if(nextSchedule.phase_number != (int)CupPhase.HOMETOWN)
						{
							RegulationWarning = false;
						}
					}
					else
					{
						registration = 0;
					}
				}
				// Below the minimum level only players not yet signed up lose the option.
				if(userLevel < nextSchedule.min_level)
				{
					if(isDeckSignUp)
					{
					}
					else
					{
						registration = 0;
					}
				}
				// In the hometown phase a player not signed up whose next registration state is
				// non-entry cannot sign up.
				if(nextSchedule.phase_number == (int)CupPhase.HOMETOWN &&
				   !isDeckSignUp && 
				   info.IsNextRagistStateNonEntry())
				{
					registration = 0;
				}
				// An NPC registration state clears the level warning.
				if(info.next_cup_schedule_registration_state == (int)CupRegistationState.SUCCESS_NPC)
				{
					RegulationWarning = false;
				}


				Debug.LogWarning("registration "+ registration);
			}
		}

		Debug.Log("current_cup_schedule_registration_state " + info.current_cup_schedule_registration_state);
		Debug.Log("next_cup_schedule_registration_state " + info.next_cup_schedule_registration_state);
		Debug.Log("registration " + registration);

		// With registration 0, message number 1 uses the type 2 text; numbers 0 and 2 use type 3,
		// which also covers the case with no schedule at all.
		if(registration == 0)
		{
			GameStateManager.DeactivateChildren(TeamSignUpButton.gameObject, false);
			GameStateManager.DeactivateChildren(TeamNotSignUpButton.gameObject, true);
			TeamSignUpButton.gameObject.SetActiveRecursively(false);
			TeamNotSignUpButton.gameObject.SetActiveRecursively(true);
			
			if(NotTeamSignUpMessageNo == 1)
			{
				TeamNotSignUpButton.Text = TextDataManager.Change("C_CUP_NOT_DECK_SIGN_UP_BUTTON_TYPE2");
			}
			else
			{
				TeamNotSignUpButton.Text = TextDataManager.Change("C_CUP_NOT_DECK_SIGN_UP_BUTTON_TYPE3");
			}
		}
		else
		{
			GameStateManager.DeactivateChildren(TeamSignUpButton.gameObject, true);
			GameStateManager.DeactivateChildren(TeamNotSignUpButton.gameObject, false);
			TeamSignUpButton.gameObject.SetActiveRecursively(true);
			TeamNotSignUpButton.gameObject.SetActiveRecursively(false);
		}
	}

    /// <summary>
    /// The first Next from TOP fetches the current schedule's ranking; later presses go straight to
    /// the helpers and reuse the cached lists.
    /// </summary>
    private void GetCurrentCupRanking()
    {
        if(isGetRanking == false)
        {
            if(currentScheduleID > 0)
            {
                new Network.MessageGetCupRankUsers(currentScheduleID, CallBackGetCurrentCupRanking, null).Send();
            }
            else
            {
                CallBackGetCurrentCupRanking(null);
            }
        }
        else
        {
            GetHelper();
        }
    }
    
    /// <summary>
    /// Builds the My Page ranking list. The player's phase rank from the list is written into
    /// nowCupResult; when the player is absent, a row made from the player's own result and league
    /// ranking is appended.
    /// </summary>
    public bool CallBackGetCurrentCupRanking(Network.Message _message)
    {
        if(_message != null)
        {
            Network.MessageGetCupRankUsers msg = (Network.MessageGetCupRankUsers)_message;
            if(msg.IsSuccess == false)
            {
                isPushButton = false;
                return false;
            }
            MyPageRankingInfo.Clear();
            MyPageRankingInfo = msg.RankingList;

            if(nowSchedule != null)
            {

                UserData uData = GameStateManager.UserData.Value;
                if(MyPageRankingInfo.Count > 0)
                {
                    bool foundMyData = false;
                    for(int i = 0; i < MyPageRankingInfo.Count; i++)
                    {
                        if(uData.id == MyPageRankingInfo[i].user.id)
                        {
                            // Phase numbers are 1-based and the result arrays 0-based, hence the
                            // minus one.
                            int nIndex = nowSchedule.phase_number - 1;
                            nowCupResult.ranking[nIndex] = MyPageRankingInfo[i].phase_ranking;
                            foundMyData = true;
                            break;
                        }
                    }
                    if(!foundMyData)
                    {
                        int myLegendPoint = 0;
                        CupInfo info = GameStateManager.CupInfo.Value;
                        if(info != null)
                        {
                            myLegendPoint = info.league_ranking;
                        }
                        CupRankingInfo noData = new CupRankingInfo(uData, nowCupResult, 0, myLegendPoint, 0);
                        MyPageRankingInfo.Add(noData);
                    }
                    // Before the final phase 4 and with japan_cup_flag 0, a blank row marks the
                    // qualification border before the first row ranked beyond next_phase_ranking
                    // or unranked. Example: border 8 and rows ranked 1 to 10 put it between ranks
                    // 8 and 9.
                    if(nowSchedule.phase_number != 4 && nowSchedule.japan_cup_flag == 0)
                    {
                        int nextbordorRanking = nowSchedule.next_phase_ranking;
                        for(int i = 0; i < MyPageRankingInfo.Count; i++)
                        {
                            if(MyPageRankingInfo[i].phase_ranking > nextbordorRanking || MyPageRankingInfo[i].phase_ranking == 0)
                            {
                                // No border row is inserted when the very first row is already
                                // past the border.
                                if(i > 0)
                                {
                                    CupRankingInfo add = new CupRankingInfo(null, null, 0, 0, 0);
                                    MyPageRankingInfo.Insert(i, add);
                                }
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // メンバーがいない場合は勝ち点登録のCUPを除いて自分のデータが空になってしまうので
                    if(nowCupResult.passed[nowSchedule.phase_number - 1] == CupResultInfo.PASSED.WIN_BY_DEFAULT)
                    {
                        // Reached only with an empty ranking list and a by-default pass in this
                        // phase; the player's own row then becomes the only entry.
                        int myLegendPoint = 0;
                        CupInfo info = GameStateManager.CupInfo.Value;
                        if(info != null)
                        {
                            myLegendPoint = info.league_ranking;
                        }
                        CupRankingInfo noData = new CupRankingInfo(uData, nowCupResult, 0, myLegendPoint, 0);
                        MyPageRankingInfo.Add(noData);
                    }
                }
            }
            // Flags the list for one rebuild; isGetRanking below is set even when no message
            // arrived, so later presses do not fetch again.
            isUpdateMyPageRanking = true;
        }
        GetHelper();
        isGetRanking = true;
        return true;
    }
    
    /// <summary>
    /// Requests the player's past cup results for the record screen.
    /// </summary>
    public void GetUserCupResults()
    {
        new Network.MessageGetUserCupResults(CallBackGetUserCupResults, null).Send();
    }

    /// <summary>
    /// Groups the player's past cup results by the year of each cup's first phase start, keeping up
    /// to OLD_RECORD_YEAR_NUM years, then opens the record panel on the first tab when it is not
    /// already current.
    /// </summary>
    public bool CallBackGetUserCupResults(Network.Message _message)
    {
        Network.MessageGetUserCupResults msg = (Network.MessageGetUserCupResults)_message;
        if(msg.IsSuccess == false)
        {
            isPushButton = false;
            return false;
        }
        // Each call starts from empty slots, so a repeated response replaces the grouping instead
        // of adding to it.
        yearNum = 0;
        for(int i = 0; i < OLD_RECORD_YEAR_NUM; i++)
        {
            resultsYearList[i] = 0;
            if(listCupResults[i] == null)
            {
                listCupResults[i] = new List<CupResultInfo>();
            }
            listCupResults[i].Clear();
        }
        
        List<CupResultInfo> tmp0 = new List<CupResultInfo>();
        List<CupResultInfo> tmp1 = new List<CupResultInfo>();
        List<CupResultInfo> tmp2 = new List<CupResultInfo>();
        List<CupResultInfo> infoList = msg.UserCupResultList;
        if(infoList != null)
        {
            // Walks the list from its end; each new year takes the next free slot, and once all
            // three slots are taken, results from any further year are skipped.
            for(int i = infoList.Count - 1; i >= 0; i--)
            {
                CupScheduleData scData = CupScheduleDataManager.GetData(infoList[i].cup_number, 1);
                if(scData != null)
                {
                    DateTime dt = DateTime.Parse(scData.start_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
                    int year = dt.Year;
                    
                    int indexOfYear = -1;
                    for(int j = 0; j < resultsYearList.Length; j++)
                    {
                        if(resultsYearList[j] != 0 && year == resultsYearList[j])
                        {
                            indexOfYear = j;
                            break;
                        }
                    }
                    if(indexOfYear == -1)
                    {
                        if(yearNum >= OLD_RECORD_YEAR_NUM)
                        {
                            continue;
                        }
                        resultsYearList[yearNum] = year;
                        indexOfYear = yearNum;
                        yearNum++;
                    }
                    switch(indexOfYear)
                    {
                        case 0:
                            tmp0.Add(infoList[i]);
                            break;
                        case 1:
                            tmp1.Add(infoList[i]);
                            break;
                        case 2:
                            tmp2.Add(infoList[i]);
                            break;
                    }
                }
            }

            // Each pass finds the slot holding the largest remaining year, places that pass's
            // temporary list there and zeroes the year so the next pass finds the next largest.
            for(int year = 0; year < yearNum; year++)
            {
                int max = 0;
                int maxIndex = -1;
                
                for(int i = 0; i < resultsYearList.Length; i++)
                {
                    if(resultsYearList[i] != 0)
                    {
                        if(resultsYearList[i] > max)
                        {
                            maxIndex = i;
                            max = resultsYearList[i];
                        }
                    }
                }
                if(maxIndex != -1)
                {
                    switch(year)
                    {
                        case 0:
                            listCupResults[maxIndex] = tmp0;
                            break;
                        case 1:
                            listCupResults[maxIndex] = tmp1;
                            break;
                        case 2:
                            listCupResults[maxIndex] = tmp2;
                            break;
                    }
                    resultsYearList[maxIndex] = 0;
                }
            }
            // Tab years are rebuilt from the first result in each slot, so each label matches the
            // list it opens; empty slots get -1 and their tabs stay hidden.
            for(int year = 0; year < OLD_RECORD_YEAR_NUM; year++)
            {
                if(listCupResults[year].Count > 0)
                {
                    CupScheduleData scData = CupScheduleDataManager.GetData(listCupResults[year][0].cup_number, 1);
                    DateTime dt = DateTime.Parse(scData.start_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
                    resultsYearList[year] = dt.Year;
                }
                else
                {
                    resultsYearList[year] = -1;
                }
            }
        }
        // Results are cached from here on; the record panel is brought in only when it is not
        // already shown.
        isLoadedOldRecord = true;
        if(panelManager.CurrentPanel.index != (int)State.RECORD)
        {
            isPushButton = true;
            panelManager.BringIn((int)State.RECORD);
            yearIndex = 0;
            SetupHistory(0);
        }
        return true;
    }

    /// <summary>
    /// Fetches the current schedule's helpers the first time, then opens My Page; later calls open
    /// My Page with the cached list.
    /// </summary>
    private void GetHelper()
    {
        Debug.LogWarning("GetHelper " + isGetHelper);

        if(isGetHelper == false)
        {
            if(currentScheduleID != 0)
            {
                // The running schedule's max_friends is passed as the number of helpers to
                // request.
                new Network.MessageGetHelpers(currentScheduleID, nowSchedule.max_friends, CallBackGetHelper, null).Send();
            }
            else
            {
                CallBackGetHelper(null);
            }
        }
        else
        {
            isGetHelper = true;
            panelManager.BringIn((int)State.MYPAGE);
			SetupMyPage();
        }
    }
    
    /// <summary>
    /// Opens My Page after the helper request. A closed cup restarts the state chain; by-default
    /// passes and non-entry errors still open My Page with the previous helper list; any other
    /// error releases the lock and stops.
    /// </summary>
    public bool CallBackGetHelper(Network.Message _message)
    {
        if(_message != null)
        {
            Network.MessageGetHelpers msg = (Network.MessageGetHelpers)_message;
            if(msg.IsSuccess == false)
            {
                if(msg.IsCupNotOpen)
                {
                    GetCupState();
                    return true;
                }
                else if(msg.IsPassedByDefault)
                {
                }
                else if(msg.IsNotJoinedCup || msg.IsNotReachedPhase)
                {
                }
                else
                {
                    isPushButton = false;
                    return false;
                }
            }
            else
            {
                helperList = msg.CupHelperList;
                isUpdateHelper = true;
            }
        }
        isGetHelper = true;
        panelManager.BringIn((int)State.MYPAGE);
        SetupMyPage();
        return true;
    }

    /// <summary>
    /// Marks a schedule's result as viewed on the server; its callback then opens the result
    /// dialog.
    /// </summary>
    private void SaveCupResultViewed(int _schedule_id)
    {
        new Network.MessageSaveCupResultViewed(_schedule_id, CallBackSaveResultViewed, OnCallbackErrorDialog).Send();
    }

    public bool CallBackSaveResultViewed(Network.Message _message)
    {
        if(_message.IsSuccess == false)
        {
            return false;
        }
        SetupCupResult();
        return true;
    }
    
    /// <summary>
    /// Requests a match opponent for the running schedule; with no running schedule the lock is
    /// just released.
    /// </summary>
    private void GetOpponentData()
    {
        if(nowSchedule != null)
        {
            new Network.MessageGetCupMatchOpponent(nowSchedule.id, CallbackMessageGetOpponent).Send();
        }
        else
        {
            isPushButton = false;
        }
    }
    
    /// <summary>
    /// On failure, a closed cup or missing entry shows an error dialog and refreshes the whole
    /// state, a by-default pass only warns and releases the lock, and other errors release it
    /// quietly. On success the opponent's record is stored and the MATCH panel opened.
    /// </summary>
    private bool CallbackMessageGetOpponent(Network.Message _message)
    {
        if(_message != null)
        {
            Network.MessageGetCupMatchOpponent ret = (Network.MessageGetCupMatchOpponent)_message;
            if(ret.IsSuccess == false)
            {
                string text = null;
                bool reload = false;
                if(ret.IsCupNotOpen)
                {
                    text = TextDataManager.Change("C_CUP_MESSAGE_ERROR_CUP_END");
                    reload = true;
                }
                else if(ret.IsPassedByDefault)
                {
                    text = TextDataManager.Change("C_CUP_MESSAGE_ERROR_NO_OPPONENT");
                }
                else if(ret.IsNotJoinedCup || ret.IsNotReachedPhase)
                {
                    text = TextDataManager.Change("C_CUP_MESSAGE_NOT_ENTRY");
                    reload = true;
                }
                if(!string.IsNullOrEmpty(text))
                {
                    DialogManager dialog = DialogManager.Instance;
                    dialog.CallAppliDialog(text,
                                           reload ? SystemDialog.AppearanceType.Error : SystemDialog.AppearanceType.Warning,
                                           SystemDialog.ButtonType.Ok,
                                           ((Dialog _dialog, int _result) =>
                                            {
                                                if(reload)
                                                {
                                                    GetCupState();
                                                }
                                                else
                                                {
                                                    isPushButton = false;
                                                }
                                            }));
                    return true;
                }
                else
                {
                    isPushButton = false;
                    return false;
                }
            }
            // Opponents from this request are user teams; StartCupMatch builds the opposing team
            // from opponent.
            opponent = ret.Opponent;
            opposingUser = opponent.user;
            opponentType = OpponentType.UserTeam;
            opponentWinCnt = ret.WinCount;
            opponentLoseCnt = ret.LoseCount;
            opponentDrawCnt = ret.DrawCount;
            opponentRanking = ret.Rank;
            opponentScoreDiff = ret.ScoreDiff;
            panelManager.BringIn((int)State.MATCH);
            SetupMatch();
        }
        else
        {
            isPushButton = false;
        }
        return true;
    }

    /// <summary>
    /// Fetches the ranking of a past schedule for the record screen; CallBackGetCupRanking shows
    /// it.
    /// </summary>
    private void GetCupRanking(int _schedule_id)
    {
        if(_schedule_id > 0)
        {
            new Network.MessageGetCupRankUsers(_schedule_id, CallBackGetCupRanking, null).Send();
        }
        else
        {
            CallBackGetCurrentCupRanking(null);
        }
    }
	
    public bool CallBackGetCupRanking(Network.Message _message)
    {
        if(_message != null)
        {
            Network.MessageGetCupRankUsers msg = (Network.MessageGetCupRankUsers)_message;
            if(msg.IsSuccess == false)
            {
                isPushButton = false;
                return false;
            }
            SetupGameRankList(msg.RankingList, msg.ScheduleID);
        }
        else
        {
            SetupGameRankList(null, 0);
        }
        return true;
    }
    
    /// <summary>
    /// Sends a friendship proposal to a listed user and keeps the caller's callback; a missing user
    /// or friend manager releases the lock at once.
    /// </summary>
    public void FriendInviting(UserData _user, CallbackInviting _callback)
    {
        // すでに押されていたら処理終了
        if(isPushButton == true)
        {
            return;
        }
        
        if(newsView.IsOpen())
        {
            return;
        }
        
        isPushButton = true;
        if(_user != null)
        {
            FD_FriendDataManager friendDataManager = FD_FriendDataManager.GetInstance();
            if(friendDataManager != null)
            {
                invitingClubName = _user.club_name;
                friendDataManager.ProposeFriendships(_user.id, CallBackFriendInviting);
                callback = _callback;
                return;
            }
        }
        isPushButton = false;
    }

    /// <summary>
    /// Turns the proposal result into a message and dialog style. Success and the already-inviting,
    /// already-invited and already-friends results also report Yes to the stored callback; ERROR
    /// shows nothing. The lock is released in every case.
    /// </summary>
    private void CallBackFriendInviting(FD_FriendDataManager.RESULT _result)
    {
        // 申請を成功 #99064
        string strKey = null;
        SystemDialog.AppearanceType eType = SystemDialog.AppearanceType.Infomation;
        if(_result == FD_FriendDataManager.RESULT.SUCCEED)
        {
            strKey = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_COMPLETE_INVITING"), invitingClubName);
            eType = SystemDialog.AppearanceType.Infomation;
            if(callback != null)
            {
                callback((int)Dialog.ButtonSelect.Yes);
            }
        }
        // 申請を失敗（"申請されて" のクラブが上限またはクラブ情報がオンなので、申請できない）
        else if(_result == FD_FriendDataManager.RESULT.INVITER_OVER)
        {
            UserData uData = GameStateManager.UserData.Value;
            int max_friend_cnt = uData.friend_count;
            // The player's own friend_count is the number inserted into this message.
            strKey = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITER_OVER"), max_friend_cnt);
            eType = SystemDialog.AppearanceType.Warning;
        }
        // 申請を失敗（自分が上限なので、申請を送信できない） #103853
        else if(_result == FD_FriendDataManager.RESULT.TARGET_OVER)
        {
            strKey = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_TARGET_OVER"), invitingClubName);
            eType = SystemDialog.AppearanceType.Warning;
        }
        // 申請を失敗（すでに申請しています） #99064
        else if(_result == FD_FriendDataManager.RESULT.ALREADY_INVITING)
        {
            strKey = TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY");
            eType = SystemDialog.AppearanceType.Warning;
            if(callback != null)
            {
                callback((int)Dialog.ButtonSelect.Yes);
            }
        }
        // 申請を失敗（すでに "申請されて" います） #99064
        else if(_result == FD_FriendDataManager.RESULT.ALREADY_INVITED)
        {
            strKey = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY"), invitingClubName);
            eType = SystemDialog.AppearanceType.Warning;
            if(callback != null)
            {
                callback((int)Dialog.ButtonSelect.Yes);
            }
        }
        // 申請を失敗（すでに友だちです） #99064
        else if(_result == FD_FriendDataManager.RESULT.ALREADY_FRIEND)
        {
            strKey = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY"), invitingClubName);
            eType = SystemDialog.AppearanceType.Warning;
            if(callback != null)
            {
                callback((int)Dialog.ButtonSelect.Yes);
            }
        }
        // 申請を失敗（すでに友だちでありません/すでに永久のお別れをしました） #99064
        else if(_result == FD_FriendDataManager.RESULT.NOT_FRIEND)
        {
            strKey = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_NOT_FRIEND"), invitingClubName);
            eType = SystemDialog.AppearanceType.Warning;
        }
        // 申請を失敗（状態が不明です、回答対象がいません） #99064
        else if(_result == FD_FriendDataManager.RESULT.INVALID_STATE)
        {
            strKey = TextDataManager.Change("C_FRIEND_MESSAGE_FAILED_INVITING");
            eType = SystemDialog.AppearanceType.Warning;
        }
        // #99064 そのほか 申請を失敗（ネットワークエラーです）は以前のままのため、エラーメッセージを処理しない
        else if (_result == FD_FriendDataManager.RESULT.ERROR)
        {
        }
        if(!string.IsNullOrEmpty(strKey))
        {
            DialogManager dialog = DialogManager.Instance;
            dialog.CallAppliDialog(strKey, eType, SystemDialog.ButtonType.Ok, null);
        }
        isPushButton = false;
    }
    
    /// <summary>
    /// Error handler for the state chain requests: a connection error sends the player to the Top
    /// scene and reports the error handled; any other error type returns false.
    /// </summary>
    private bool OnCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
    {
        if(error == Network.ErrorType.Connect)
        {
            GameStateManager.GotoScene(GameScene.Top, false);
            return true;
        }
        return false;
    }
    #endregion
    
    #region Setup
    /// <summary>
    /// Ends the startup chain by releasing the input lock taken in Awake.
    /// </summary>
    public void SetupTop()
    {
        isPushButton = false;
    }
    #endregion

    #region About News

    /// <summary>
    /// Opens the update history page; like the other news buttons it does not take the lock.
    /// </summary>
    public void OnClickHistory()
    {
        if(isPushButton == true)
        {
            return;
        }

        if(newsView.IsOpen())
        {
            return;
        }
        newsView.Open(Settings.Instance.Current.UPDATE_HISTORY_URL);
    }

    /// <summary>
    /// Opens the current news page with the time difference as an offset query in seconds, so a
    /// stored offset of 09:00:00 gives ?offset=32400; non-release builds use sta_url.
    /// </summary>
    public void OnClickHistory2()
    {
        if(isPushButton == true)
        {
            return;
        }

        if(cupNews == null)
        {
            return;
        }
        if(newsView.IsOpen())
        {
            return;
        }

        string url = cupNews.url + "?offset=" + TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")).TotalSeconds;
        if(Settings.Instance.ForRelease == false)
        {
            url = cupNews.sta_url + "?offset=" + TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")).TotalSeconds;
        }
        
        newsView.Open(url);
    }

    /// <summary>
    /// Opens the schedule page with the same offset query as OnClickHistory2.
    /// </summary>
    public void OnClickSchedule()
    {
        if(isPushButton == true)
        {
            return;
        }
        
        if(cupNewsSchedules == null)
        {
            return;
        }
        if(newsView.IsOpen())
        {
            return;
        }

        string url = cupNewsSchedules.url + "?offset=" + TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")).TotalSeconds;
        if(Settings.Instance.ForRelease == false)
        {
            url = cupNewsSchedules.url + "?offset=" + TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")).TotalSeconds;
        }
        
        newsView.Open(url);
    }
    
    /// <summary>
    /// Opens the awards page with the same offset query, using sta_url outside release builds.
    /// </summary>
    public void OnClickAward()
    {
        if(isPushButton == true)
        {
            return;
        }
        
        if(cupNewsAwards == null)
        {
            return;
        }
        if(newsView.IsOpen())
        {
            return;
        }

        string url = cupNewsAwards.url + "?offset=" + TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")).TotalSeconds;
        if(Settings.Instance.ForRelease == false)
        {
            url = cupNewsAwards.sta_url + "?offset=" + TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")).TotalSeconds;
        }
        
        newsView.Open(url);
    }

    public void OnClickCloseWeb()
    {
    }
    #endregion
    
    #region Recrod
    
    /// <summary>
    /// Opens the record screen: the first time it fetches past results, later it reopens from the
    /// cache at the first year tab; it does nothing when the record panel is already current.
    /// </summary>
    public void OnClickRecord()
    {
        if(isPushButton == true)
        {
            return;
        }
        
        if(newsView.IsOpen())
        {
            return;
        }
        
        if(isLoadedOldRecord == false)
        {
            isPushButton = true;
            GetUserCupResults();
        }
        else if(panelManager.CurrentPanel.index != (int)State.RECORD)
        {
            isPushButton = true;
            panelManager.BringIn((int)State.RECORD);
            yearIndex = 0;
            SetupHistory(yearIndex);
        }
    }

    /// <summary>
    /// Shows the game list for year slot _index, shows and labels only tabs with a positive year,
    /// and fills the list through CupMatchListGenerator with no item selected.
    /// </summary>
    public void SetupHistory(int _index)
    {
        GameStateManager.DeactivateChildren(ListGame.gameObject, true);
        GameStateManager.DeactivateChildren(ListGameStatus.gameObject, false);
        GameStateManager.DeactivateChildren(ListRank.gameObject, false);
        ListGame.gameObject.SetActiveRecursively(true);
        ListGameStatus.gameObject.SetActiveRecursively(false);
        ListRank.gameObject.SetActiveRecursively(false);
        
        Resources.UnloadUnusedAssets();
        
        for(int i = 0; i < OLD_RECORD_YEAR_NUM; i ++)
        {
            GameStateManager.DeactivateChildren(TabButtons[i].gameObject, (resultsYearList[i] > 0));
            TabButtons[i].gameObject.SetActiveRecursively((resultsYearList[i] > 0));
            if(resultsYearList[i] > 0)
            {
                TabButtons[i].Text = resultsYearList[i].ToString();
            }
        }
        // Slot values of 0 or -1 show the no-data message.
        if(resultsYearList[_index] > 0)
        {
            labelNoGameData.Text = string.Empty;
        }
        else
        {
            labelNoGameData.Text = TextDataManager.Change("C_CUP_MESSAGE_NO_DATA");
        }
        LabelListName.Text = TextDataManager.Change("C_CUP_LABEL_OLDRECORD");
        

        // Cleared so OnClickMatchPanel can record the final phase name for the next status list.
        strCheckRecordCupName = string.Empty;

        if(ListGame != null && listCupResults[_index] != null)
        {
            CupMatchListGenerator script = ListGame.GetComponent<CupMatchListGenerator>();
            if(script != null)
            {
                script.SetupList(listCupResults[_index].ToArray());
                Resources.UnloadUnusedAssets();
                ListGame.SetSelectedItem(-1);
            }
        }
        isPushButton = false;
    }
    
    /// <summary>
    /// Back inside the record screen walks up one list: ranking to game status, game status to game
    /// list with tabs restored. It returns true only from the game list, letting the caller return
    /// to TOP.
    /// </summary>
    private bool IsReturnFromRecord()
    {
        if(ListRank.gameObject.active)
        {
            GameStateManager.DeactivateChildren(ListGame.gameObject, false);
            GameStateManager.DeactivateChildren(ListGameStatus.gameObject, true);
            GameStateManager.DeactivateChildren(ListRank.gameObject, false);
            ListGame.gameObject.SetActiveRecursively(false);
            ListGameStatus.gameObject.SetActiveRecursively(true);
            ListRank.gameObject.SetActiveRecursively(false);
            
            LabelListName.Text = strCheckRecordCupName;
            
            return false;
        }
        else if(ListGameStatus.gameObject.active)
        {
            GameStateManager.DeactivateChildren(ListGame.gameObject, true);
            GameStateManager.DeactivateChildren(ListGameStatus.gameObject, false);
            GameStateManager.DeactivateChildren(ListRank.gameObject, false);
            ListGame.gameObject.SetActiveRecursively(true);
            ListGameStatus.gameObject.SetActiveRecursively(false);
            ListRank.gameObject.SetActiveRecursively(false);

            for(int i = 0; i < OLD_RECORD_YEAR_NUM; i ++)
            {
                GameStateManager.DeactivateChildren(TabButtons[i].gameObject, (resultsYearList[i] > 0));
                TabButtons[i].gameObject.SetActiveRecursively((resultsYearList[i] > 0));
                if(resultsYearList[i] > 0)
                {
                    TabButtons[i].Text = resultsYearList[i].ToString();
                }
            }

            ListGame.SetSelectedItem(-1);
            LabelListName.Text = TextDataManager.Change("C_CUP_LABEL_OLDRECORD");
            return false;
        }
        else
        {
            return true;
        }
    }
    
    /// <summary>
    /// Each tab redraws only when the year slot actually changes.
    /// </summary>
    public void OnClickTab1()
    {
        if(yearIndex != 0)
        {
            yearIndex = 0 ;
            SetupHistory(yearIndex);
        }
    }
    
    public void OnClickTab2()
    {
        if(yearIndex != 1)
        {
            yearIndex = 1 ;
            SetupHistory(yearIndex);
        }
    }
    
    public void OnClickTab3()
    {
        if(yearIndex != 2)
        {
            yearIndex = 2 ;
            SetupHistory(yearIndex);
        }
    }

    public void OnClickRecordCloseButton()
    {
        panelManager.BringIn((int)State.TOP);
		SetUpDeckSignUp();
    }
    
    /// <summary>
    /// Opens the ranking list of a past schedule from the status list, guarded by the lock.
    /// </summary>
    public void ShowGameRankList(int _id)
    {
        if(isPushButton == true)
        {
            return;
        }
        
        if(newsView.IsOpen())
        {
            return;
        }
        
        isPushButton = true;
        GetCupRanking(_id);
    }

    /// <summary>
    /// Fills the ranking list for a schedule, titled with its cup name, and shows it in place of
    /// the other two lists; a null or empty list shows the no-prizewinner message.
    /// </summary>
    private void SetupGameRankList(List<CupRankingInfo> _list, int _schedule_id)
    {
        bool isEmpty = true;
        if(_list != null)
        {
            CupRecordListGenerator script = ListRank.GetComponent<CupRecordListGenerator>();
            if(script != null)
            {
                CupScheduleData sData = CupScheduleDataManager.Get(_schedule_id);
                if(sData != null)
                {
                    LabelListName.Text = sData.GetCupName();
                    script.SetupList(_list.ToArray(), _schedule_id);
                }
            }
            isEmpty = (_list.Count == 0);
        }
        if(isEmpty)
        {
            labelNoRankData.Text = TextDataManager.Change("C_CUP_MESSAGE_NO_PRIZEWINNER");
        }
        else
        {
            labelNoRankData.Text = string.Empty;
        }
        GameStateManager.DeactivateChildren(ListGame.gameObject, false);
        GameStateManager.DeactivateChildren(ListGameStatus.gameObject, false);
        GameStateManager.DeactivateChildren(ListRank.gameObject, true);
        ListGame.gameObject.SetActiveRecursively(false);
        ListGameStatus.gameObject.SetActiveRecursively(false);
        ListRank.gameObject.SetActiveRecursively(true);
        isPushButton = false;
    }
    
    /// <summary>
    /// Expands the selected past cup into one row per phase, up to four, stopping at the first
    /// phase without a schedule, and shows that status list.
    /// </summary>
    public void OnClickMatchPanel()
    {
        IUIListObject item = ListGame.SelectedItem;
        if(item != null)
        {
            Resources.UnloadUnusedAssets();
            CupResultInfo selectData = null;
            CupMatchPanel cmPanel = item.gameObject.GetComponent<CupMatchPanel>();
            if(cmPanel != null)
            {
                selectData = cmPanel.GetCupResultInfo();
            }
            if(selectData != null)
            {
                CupGameStatusListGenerator script = ListGameStatus.GetComponent<CupGameStatusListGenerator>();
                if(script != null)
                {
                    List<CupState> cupStates = new List<CupState>();
                    for(int i = 0; i < 4; i++)
                    {
                        CupState state = new CupState();
                        CupScheduleData sData = CupScheduleDataManager.GetData(selectData.cup_number, i + 1);
                        if(sData == null)
                        {
                            break;
                        }
                        state.name = sData.GetCupName(true);
                        // The list title comes from the fourth phase when it exists and its
                        // japan_cup_flag is 0.
                        if(sData.japan_cup_flag == 0 && i == 3)
                        {
                            strCheckRecordCupName = state.name;
                        }
                        // Rank codes for the list: -2 not placed in a group, -1 passed by default,
                        // 0 unranked, otherwise the stored rank.
                        if(selectData.group_number[i] == 0)
                        {
                            state.rank = -2;
                        }
                        else if(selectData.passed[i] == CupResultInfo.PASSED.WIN_BY_DEFAULT)
                        {
                            state.rank = -1;
                        }
                        else if(selectData.ranking[i] == 0)
                        {
                            state.rank = 0;
                        }
                        else
                        {
                            state.rank = selectData.ranking[i];
                        }
                        int wCnt = selectData.win_cnt[i];
                        int lCnt = selectData.lose_cnt[i];
                        int dCnt = selectData.draw_cnt[i];
                        int scCnt = selectData.score_diff[i];
                        
                        // Three points per win and one per draw: 4 wins, 1 loss and 2 draws give
                        // 14.
                        int point = wCnt * 3 + dCnt;
                        
                        state.state = string.Format(TextDataManager.Change("C_CUP_VALUE_RECORD5") , wCnt, lCnt, dCnt);
                        state.state2 = string.Format(TextDataManager.Change("C_CUP_VALUE_RECORD6") , point, scCnt);

                        state.id = sData.id;
                        state.phase = i + 1;
                        cupStates.Add(state);
                    }
                    script.SetupList(cupStates.ToArray());
                    LabelListName.Text = strCheckRecordCupName;
                }
            }
            GameStateManager.DeactivateChildren(ListGame.gameObject, false);
            GameStateManager.DeactivateChildren(ListGameStatus.gameObject, true);
            GameStateManager.DeactivateChildren(ListRank.gameObject, false);
            ListGame.gameObject.SetActiveRecursively(false);
            ListGameStatus.gameObject.SetActiveRecursively(true);
            ListRank.gameObject.SetActiveRecursively(false);
        }
    }
    #endregion
    
    #region MyPage
    /// <summary>
    /// Fills My Page for the current schedule: rebuilds the ranking list when freshly fetched,
    /// shows the phase result, record, match count and border hint, moves the shared MyPageSet
    /// under the current panel and releases the lock.
    /// </summary>
    public void SetupMyPage()
    {
        if(isUpdateMyPageRanking && currentScheduleID != 0)
        {
            CupRecordListGenerator script = ListMyPage.GetComponent<CupRecordListGenerator>();
            if(script != null)
            {
                script.SetupList(MyPageRankingInfo.ToArray(), currentScheduleID);
            }
        }
        isUpdateMyPageRanking = false;
        if(MyPageRankingInfo != null && MyPageRankingInfo.Count > 0)
        {
            labelNoNowRanking.Text = string.Empty;
        }
        else
        {
            labelNoNowRanking.Text = TextDataManager.Change("C_CUP_MESSAGE_MESSAGE_UNDER_A_TOTAL_RANKING");
        }
        if(nowSchedule != null)
        {
            string sRankParam = string.Empty;
            UserData uData = GameStateManager.UserData.Value;
            HometownData hometownData = DataBase.ManagerBase<HometownDataManager, HometownData>.Get(uData.hometown_id);
            AreaData areaData = DataBase.ManagerBase<AreaDataManager, AreaData>.Get(hometownData.area_id);
            BlockData blockData = DataBase.ManagerBase<BlockDataManager, BlockData>.Get(areaData.block_id);
            switch((CupPhase)nowSchedule.phase_number)
            {
                case CupPhase.HOMETOWN:
                    sRankParam = hometownData.name;
                    break;
                case CupPhase.AREA:
                    sRankParam = areaData.name;
                    break;
                case CupPhase.BLOCK:
                    sRankParam = blockData.name;
                    break;
                case CupPhase.FINAL:
                    sRankParam = TextDataManager.Change("C_CUP_NAME_PHASE_FINAL");
                    break;
            }

            LabelMyPageNowCupName.Text = nowSchedule.GetCupName(true);
            int index = nowSchedule.phase_number - 1;
            // A by-default pass, a positive rank or the out-of-rank text is appended to the cup
            // name.
            if(nowCupResult.passed[index] == CupResultInfo.PASSED.WIN_BY_DEFAULT)
            {
                sRankParam = TextDataManager.Change("C_CUP_WIN_BY_DEFAULT");
            }
            else if(nowCupResult.ranking[index] > 0)
            {
                sRankParam = string.Format(TextDataManager.Change("C_CUP_VALUE_RANK") , nowCupResult.ranking[index]);
            }
            else
            {
                sRankParam = TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
            }
            LabelMyPageNowCupName.Text += " : " + sRankParam;
            int winCnt = nowCupResult.win_cnt[index];
            int loseCnt = nowCupResult.lose_cnt[index];
            int dCnt = nowCupResult.draw_cnt[index];
            int scCnt = nowCupResult.score_diff[index];
            
            int point = winCnt * 3 + dCnt;
            LabelMyPageNowCupRecord.Text = string.Format(TextDataManager.Change("C_CUP_VALUE_RECORD4") , new object[]{winCnt, loseCnt, dCnt, point, scCnt});

            int mCnt = winCnt + loseCnt + dCnt;
            MatchNowGameNum = mCnt;
            MatchMaxGameNum = nowSchedule.max_games;
            Debug.Log("nowSchedule.max_games = " + nowSchedule.max_games);
            // With max_games 10, 9 games played give NEXT_OVER and 10 give MATCH_OVER, which
            // OnClickMatchStart and SetupBarText react to; 0 means no limit.
            if(MatchMaxGameNum == 0)
            {
                matchState = MATCH_STATE.INFINITY;
            }
            else
            {
                if(MatchNowGameNum == (MatchMaxGameNum - 1))
                {
                    matchState = MATCH_STATE.NEXT_OVER;
                }
                else if(MatchNowGameNum == MatchMaxGameNum)
                {
                    matchState = MATCH_STATE.MATCH_OVER;
                }
                else
                {
                    matchState = MATCH_STATE.NORMAL;
                }
            }
            
            if(matchState == MATCH_STATE.INFINITY)
            {
                LabelCountGame.Text = TextDataManager.Change("C_CUP_LABEL_MACHE_COUNTER_INFO");
            }
            else
            {
                // Zero-padded to three digits, so 9 of 10 games shows 009/010.
                LabelCountGame.Text = string.Format("{0:000}/{1:000}", MatchNowGameNum, MatchMaxGameNum);
            }
            GameStateManager.DeactivateChildren(matchCount, true);
            matchCount.SetActiveRecursively(true);
            LabelMyPageCupGameInfo.Text = string.Format(TextDataManager.Change("C_CUP_MAX_MATCH_COUNT") , MatchMaxGameNum);
            // Before the final and with japan_cup_flag 0, players with points see the qualifying
            // rank and those without see a prompt to earn points.
            if(nowSchedule.phase_number != 4 && nowSchedule.japan_cup_flag == 0)
            {
                if(point > 0)
                {
                    LabelMyPageOldRanking.Text = string.Format(TextDataManager.Change("C_CUP_LABEL_BORDER") , nowSchedule.next_phase_ranking);
                }
                else
                {
                    LabelMyPageOldRanking.Text = TextDataManager.Change("C_CUP_LABEL_GET_WIN_POINT");
                }
            }
            else
            {
                LabelMyPageOldRanking.Text = string.Empty;
            }
        }
        MyPageSet.gameObject.transform.parent = panelManager.CurrentPanel.gameObject.transform;
        GameStateManager.DeactivateChildren(MyPageSet.gameObject, true);
        MyPageSet.gameObject.SetActiveRecursively(true);
		
		buttonHelperList.Text = TextDataManager.Change("C_CUP_LABEL_BUTTON_HELPER_LIST");

        isPushButton = false;
    }
    #endregion
    
    #region Friend

    /// <summary>
    /// Toggles between the helper list and My Page, swapping the button text to name the other
    /// view.
    /// </summary>
    public void OnClickFriendPlayer()
    {
        if(panelManager.CurrentPanel.index != (int)State.FRIEND)
        {
            panelManager.BringIn((int)State.FRIEND);
            SetupFriend();
            buttonHelperList.Text = TextDataManager.Change("C_CUP_LABEL_BUTTON_RANKING_LIST");
            
            // When Settings reports an aspect ratio below 1.0, the friend list camera gets a fixed
            // viewport rect.
            if (Settings.Instance.ScreenAspectRatio < 1.0f && pFrendListCam != null){
              Debug.Log("pFrendListCam is ok");
              pFrendListCam.rect = new Rect(0.06666666f, 0.2225585f, 0.8666667f, 0.360674f);
            }
            
        }
        else
        {
            panelManager.BringIn((int)State.MYPAGE);
            MyPageSet.gameObject.transform.parent = panelManager.CurrentPanel.gameObject.transform;
            GameStateManager.DeactivateChildren(MyPageSet.gameObject, true);
            MyPageSet.gameObject.SetActiveRecursively(true);
            buttonHelperList.Text = TextDataManager.Change("C_CUP_LABEL_BUTTON_HELPER_LIST");
        }
    }
    
    /// <summary>
    /// Rebuilds the helper list when freshly fetched, passing CallbackPlayerListShortCut for its
    /// entries, shows the no-helper message when empty and moves MyPageSet under the current panel.
    /// </summary>
    private void SetupFriend()
    {
        if(isUpdateHelper && currentScheduleID != 0)
        {
            CupFriendPlayerListGenerator script = ListFriend.GetComponent<CupFriendPlayerListGenerator>();
            if(script != null)
            {
                script.SetupList(helperList.ToArray(), currentScheduleID, CallbackPlayerListShortCut);
            }
        }
        isUpdateHelper = false;
        
        if(helperList != null && helperList.Count > 0)
        {
            labelNoHelper.Text = string.Empty;
        }
        else
        {
            labelNoHelper.Text = TextDataManager.Change("C_CUP_MESSAGE_NO_HELPER");
        }
        MyPageSet.gameObject.transform.parent = panelManager.CurrentPanel.gameObject.transform;
        GameStateManager.DeactivateChildren(MyPageSet.gameObject, true);
        MyPageSet.gameObject.SetActiveRecursively(true);
    }
    
    /// <summary>
    /// Opens one greeting window for a helper and hides the friend list while it is open;
    /// GreetingCallback releases the lock.
    /// </summary>
    public void OpenGreetingView(int _user_id)
    {
        // すでに押されていたら処理終了
        if(isPushButton == true)
        {
            return;
        }
        
        if(newsView.IsOpen())
        {
            return;
        }
        
        isPushButton = true;
        if(greetingViewObject == null)
        {
            GameStateManager.DeactivateChildren(ListFriend.gameObject, false);
            ListFriend.gameObject.SetActiveRecursively(false);
            greetingViewObject = Instantiate(greetingViewPrefab) as FD_GreetingView;
            greetingViewObject.OpendWindow(_user_id, GreetingCallback);
        }
        else
        {
            isPushButton = false;
        }
    }
    
    /// <summary>
    /// Destroys the greeting window, shows the friend list again and releases the lock.
    /// </summary>
    public void GreetingCallback(int _result)
    {
        if(greetingViewObject != null)
        {
            Destroy(greetingViewObject.gameObject);
            greetingViewObject = null;
            GameStateManager.DeactivateChildren(ListFriend.gameObject, true);
            ListFriend.gameObject.SetActiveRecursively(true);
        }
        isPushButton = false;
    }
    
    /// <summary>
    /// Asks each friend panel in the list to refresh its greeting button.
    /// </summary>
    public void SetupGreeingButton()
    {
        for(int i = 0; i < ListFriend.Count; i ++)
        {
            UIListItem listItem = (UIListItem)ListFriend.GetItem(i);
            if(listItem != null)
            {
                CupFriendPlayerPanel script = listItem.gameObject.GetComponent<CupFriendPlayerPanel>();
                if(script != null)
                {
                    script.SetupGreetingButton();
                }
            }
        }
    }
    #endregion
    
    #region Matching
    /// <summary>
    /// Fills the MATCH panel with both clubs and the cost of one match, hides Next, and releases
    /// the lock.
    /// </summary>
    public void SetupMatch()
    {
        GameStateManager.DeactivateChildren(NextButton.gameObject, false);
        NextButton.gameObject.SetActiveRecursively(false);
        LabelCupName.Text = nowSchedule.GetCupName();
        
        SetMyData();
        SetOpponentData();
        
        Resources.UnloadUnusedAssets();
        isPushButton = false;

        if(nowSchedule != null)
        {
            needGameCost = nowSchedule.match_point_cost;
        }
        labelNeededGameCost.Text = "- " + needGameCost;
        SetGameCostLabel(true);
    }

    /// <summary>
    /// Shows current and remaining match points as four digits: 25 points and cost 10 show 0025 and
    /// 0015, while 5 points leave -5 and the cannot-play label replaces the remainder. Without
    /// _force it updates only when the points changed.
    /// </summary>
    private void SetGameCostLabel(bool _force)
    {
        UserData uData = GameStateManager.UserData.Value;
        if(uData != null)
        {
            if(_force || currentGameCost != uData.match_point)
            {
                currentGameCost = uData.match_point;
                labelCurrentGameCost.Text = string.Format("{0:d4}", currentGameCost);
                afterGameCost = currentGameCost - needGameCost;
                if(afterGameCost < 0)
                {
                    GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject, true);
                    GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, false);
                    GameStateManager.DeactivateChildren(labelAfterGameCostName.gameObject, false);
                    labelCantPlayMatch.gameObject.SetActiveRecursively(true);
                    labelAfterGameCost.gameObject.SetActiveRecursively(false);
                    labelAfterGameCostName.gameObject.SetActiveRecursively(false);
                }
                else
                {
                    labelAfterGameCost.Text = string.Format("{0:d4}", afterGameCost);
                    GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject, false);
                    GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, true);
                    GameStateManager.DeactivateChildren(labelAfterGameCostName.gameObject, true);
                    labelCantPlayMatch.gameObject.SetActiveRecursively(false);
                    labelAfterGameCost.gameObject.SetActiveRecursively(true);
                    labelAfterGameCostName.gameObject.SetActiveRecursively(true);
                }
            }
        }
    }
    
    /// <summary>
    /// Shows the player's club, optional nickname, level, emblem and current phase record; the
    /// match label shows the score difference, and the rank line combines rank, points and games
    /// played.
    /// </summary>
    public void SetMyData()
    {
        UserData uData = GameStateManager.UserData.Value;
        if(uData != null)
        {
            LabelMyCulbName.Text = uData.club_name;

            if(isLegendOn)
            {
                if(string.IsNullOrEmpty(uData.nickname))
                {
                    m_LabelMyNickName.text = LegendTextDataManager.Change("DEFAULT_NICKNAME");
                }
                else
                {
                    m_LabelMyNickName.text = uData.nickname;
                }
            }
            else
            {
                m_LabelMyNickName.text = string.Empty;
            }

            LabelMyCulbLevel.Text = TextDataManager.Change("C_LEAGUE_LABEL_CLUB_LEBEL") + uData.level;
            EmblemData emblem = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(uData.emblem_id);
            ImageMyEmblem.renderer.material.mainTexture = emblem.LoadIcon();
            int index = nowSchedule.phase_number - 1;
            myWinCnt = nowCupResult.win_cnt[index];
            myLoseCnt = nowCupResult.lose_cnt[index];
            myDrawCnt = nowCupResult.draw_cnt[index];
            myRanking = nowCupResult.ranking[index];
            myScoreDiff = nowCupResult.score_diff[index];
            int point = myWinCnt * 3 + myDrawCnt;
            int mCnt = myWinCnt + myLoseCnt + myDrawCnt;
            string rankValue;
            if(myRanking != 0)
            {
                rankValue = string.Format(TextDataManager.Change("C_CUP_VALUE_RANK") , myRanking);
            }
            else
            {
                rankValue = TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
            }
            ValueMyMatch.Text = myScoreDiff.ToString();
            ValueMyWin.Text = myWinCnt.ToString();
            ValueMyLose.Text = myLoseCnt.ToString();
            ValueMyDraw.Text = myDrawCnt.ToString();
            ValueMyRank.Text = string.Format(TextDataManager.Change("C_CUP_VALUE_RECORD3") , rankValue, point, mCnt);
        }
    }
    
    /// <summary>
    /// User opponents get their full record from the opponent request; NPC clubs get only name,
    /// level and emblem.
    /// </summary>
    public void SetOpponentData()
    {
        if(opposingUser != null)
        {
            LabelOpponentCulbName.Text = opposingUser.club_name;

            if(isLegendOn)
            {
                if(string.IsNullOrEmpty(opposingUser.nickname))
                {
                    m_LabelOpponentNickName.text = LegendTextDataManager.Change("DEFAULT_NICKNAME");
                }
                else
                {
                    m_LabelOpponentNickName.text = opposingUser.nickname;
                }
            }
            else
            {
                m_LabelOpponentNickName.text = string.Empty;
            }

            LabelOpponentCulbLevel.Text = TextDataManager.Change("C_LEAGUE_LABEL_CLUB_LEBEL") + opposingUser.level;
            EmblemData emblem = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(opposingUser.emblem_id);
            ImageOpponentEmblem.renderer.material.mainTexture = emblem.LoadIcon();
            int point = opponentWinCnt * 3 + opponentDrawCnt;
            int mCnt = opponentWinCnt + opponentLoseCnt + opponentDrawCnt;
            string rankValue;
            if(opponentRanking != 0)
            {
                rankValue = string.Format(TextDataManager.Change("C_CUP_VALUE_RANK") , opponentRanking);
            }
            else
            {
                rankValue = TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
            }
            ValueOpponentMatch.Text = opponentScoreDiff.ToString();
            ValueOpponentWin.Text = opponentWinCnt.ToString();
            ValueOpponentLose.Text = opponentLoseCnt.ToString();
            ValueOpponentDraw.Text = opponentDrawCnt.ToString();
            ValueOpponentRank.Text = string.Format(TextDataManager.Change("C_CUP_VALUE_RECORD3") , rankValue, point, mCnt);
        }
        else if(npcOpponent != null)
        {			
            LabelOpponentCulbName.Text = npcOpponent.name;
            
            if(isLegendOn)
            {
                m_LabelOpponentNickName.text = LegendTextDataManager.Change("DEFAULT_NICKNAME");
            }
            else
            {
                m_LabelOpponentNickName.text = string.Empty;
            }

            LabelOpponentCulbLevel.Text = TextDataManager.Change("C_LEAGUE_LABEL_CLUB_LEBEL") + npcOpponent.level;
            EmblemData emblem = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(npcOpponent.emblem_id);
            ImageOpponentEmblem.renderer.material.mainTexture = emblem.LoadIcon();
        }
    }
    
    /// <summary>
    /// With one game left a notice is shown first; closing it sets emptyDialogInfoDisp and calls
    /// this method again, which then skips the notice and clears the flag so the next attempt shows
    /// it again.
    /// </summary>
    public void OnClickMatchStart()
    {
        if(isPushButton == true)
        {
            return;
        }
        
        if(newsView.IsOpen())
        {
            return;
        }
        
		if(emptyDialogInfoDisp == false &&
		   matchState == MATCH_STATE.NEXT_OVER)
        {
			DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_CUP_NEXT_OVER_MATCH_INFOMATION"),
												   SystemDialog.AppearanceType.Infomation,
												   SystemDialog.ButtonType.Ok,
												   ((Dialog _dialog, int _result) =>
													{
														this.emptyDialogInfoDisp = true;
														this.OnClickMatchStart();
													}));
			return;
		}
		emptyDialogInfoDisp = false;
        isPushButton = true;
        CheckStartMatch(true);
    }

    /// <summary>
    /// Checks the time left in the running schedule: when ended, shows the end message and
    /// refreshes the state; within WARNING_GO_MATCH minutes and with _confirm set, asks first and
    /// rechecks without asking on Yes; otherwise starts. Example: 7 minutes left asks, 30 starts at
    /// once.
    /// </summary>
    private void CheckStartMatch(bool _confirm)
    {
        TimeSpan span = DateTime.Parse(nowSchedule.end_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"))) - DateTime.Now;
        if(span.TotalMinutes <= 0)
        {
            DialogManager dialog = DialogManager.Instance;
            dialog.CallAppliDialog(string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_END") , nowSchedule.GetCupName(true)),
                                   SystemDialog.AppearanceType.Warning,
                                   SystemDialog.ButtonType.Ok,
                                   ((Dialog _dialog, int _result) =>
                                    {
                                        GetCupState();
                                    }));
        }
        else if(_confirm && span.TotalMinutes <= WARNING_GO_MATCH)
        {
            DialogManager dialog = DialogManager.Instance;
            dialog.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_CONFIRM_MATCH_START"),
                                   SystemDialog.AppearanceType.Confirm,
                                   SystemDialog.ButtonType.YesNo,
                                   ((Dialog _dialog, int _result) =>
                                    {
                                        if(_result == (int)Dialog.ButtonSelect.Yes)
                                        {
                                            CheckStartMatch(false);
                                        }
                                        else
                                        {
                                            isPushButton = false;
                                        }
                                    }));
        }
        else
        {
            StartCupMatch();
        }
    }
    
    /// <summary>
    /// Pays the match cost, creates the game object with schedule, helper and award settings,
    /// builds the opposing team and loads the Blank scene; a failed payment or missing team
    /// releases the lock.
    /// </summary>
    private void StartCupMatch()
    {
        Team opposingTeam = null;
        if(CostProcess.StartProcess(CostProcess.CostType.Cup, needGameCost, true) == false)
        {
            isPushButton = false;
            return;
        }
        
        GameObject newGame = Instantiate(theGame, Vector3.zero, Quaternion.identity) as GameObject;
        TheGame script = newGame.GetComponent<TheGame>();
        script.gameCost = needGameCost;
        script.matchType = TheGame.MatchType.RepresentationGame;
        script.isHomeGame = true;
        // The stadium follows the phase, phase 1 giving 2; the final phase or japan_cup_flag 1
        // picks 5 to 9, as the integer Random.Range excludes its upper bound.
        script.stadiumID = nowSchedule.phase_number + 1;
        if(nowSchedule.phase_number == 4 || nowSchedule.japan_cup_flag == 1)
        {
            script.stadiumID = UnityEngine.Random.Range(5, 10);
        }
        script.isYaocho = false;
        script.cup_schedule_id = currentScheduleID;

        // The helper list fetched for My Page goes with the match.
        script.cup_helpers = helperList;
        
        script.award_win_exp = nowSchedule.award_win_exp;
        script.award_lose_exp = nowSchedule.award_lose_exp;
        script.award_draw_exp = nowSchedule.award_draw_exp;
        script.award_win_supporter_cnt = nowSchedule.award_win_supporter_cnt;
        script.award_lose_supporter_cnt = nowSchedule.award_lose_supporter_cnt;
        script.award_draw_supporter_cnt = nowSchedule.award_draw_supporter_cnt;
        script.award_finish_exp = nowSchedule.award_finish_exp;
        
        if(opponentType == OpponentType.UserTeam)
        {
            opposingTeam = OpposingTeamManager.InstantiateOpposingTeam(opponent).GetComponent<Team>();
        }
        else
        {
            opposingTeam = OpposingTeamManager.InstantiateNPCTeam(npcOpponent, npc_formation_id).GetComponent<Team>();
        }
        
        if(opposingUser != null)
        {
            GameResult.opponentEmblemID = opposingUser.emblem_id;
        }
        else
        {
            GameResult.opponentEmblemID = npcOpponent.emblem_id;
        }

        if(opposingTeam != null)
        {
            GameStateManager.LoadLevelAndEffect("Blank");
        }
        else
        {
            isPushButton = false;
        }
    }
    
    /// <summary>
    /// Picks a random NPC match entry of a league and stores its club and formation; Random.Range
    /// over 0 to Length yields an index from 0 to Length - 1.
    /// </summary>
    private void GetRandomNPC(int _league_id)
    {
        Debug.Log("GetRandomNPC: " + _league_id);
        LeagueNpcMatchData[] matchLists = LeagueNpcMatchDataManager.MakeList(_league_id);
        int idx = matchLists.Length;
        idx = UnityEngine.Random.Range(0, idx);
        int npc_id = matchLists[idx].npc_club_id;
        npc_formation_id = matchLists[idx].formation_id;
        
        npcOpponent = DataBase.ManagerBase<NpcClubDataManager, NpcClubData>.Get(npc_id);
    }
    
    public void SetupMacthResult()
    {
        Instantiate(resultPrefab);
    }
    
    /// <summary>
    /// Yields once per frame while isOpenResult is set; only a change of that public flag ends the
    /// wait.
    /// </summary>
    private IEnumerator WaitingForResultClosed()
    {
        while(isOpenResult)
        {
            yield return null;
        }
        yield return true;
    }
    
    /// <summary>
    /// First-place path: brackets its work with AddNetworkAccess and SubNetworkAccess, creates the
    /// game object at stadium 1, sets GameResult.isVictory, builds the player's team and loads the
    /// promotion scene; Start later sees the flag and shows the stored result.
    /// </summary>
    private IEnumerator StartVictoryAction()
    {
        DialogManager.Instance.AddNetworkAccess();
        GameObject newGame = Instantiate(theGame, Vector3.zero, Quaternion.identity) as GameObject;
        if(newGame != null)
        {
            TheGame script = newGame.GetComponent<TheGame>();
            script.stadiumID = 1;
            GameResult.isVictory = true;
            yield return StartCoroutine(LoadPlayerTeam());
            Application.LoadLevel("LeaguePromotion");
        }
        DialogManager.Instance.SubNetworkAccess();
    }
    
    #region Field Player

    private static readonly string FIELD_PLAYER_TAG = "Field Player";
    private static readonly string GOALKEEPER_TAG = "Goal Keeper";
    
    private static readonly int FIELD_PLAYER_NUM = 10;
    
    /// <summary>
    /// Builds the player's team for the game object found: the keeper first, then the ten field
    /// players in order, each coroutine awaited before the next.
    /// </summary>
    private IEnumerator LoadPlayerTeam()
    {
        Debug.Log("LoadPlayerTeam");

        TheGame gData = FindObjectOfType(typeof(TheGame)) as TheGame;
        if(gData != null)
        {
            Team playerTeam = null;
            if(playerTeam == null)
            {
                GameObject playerTeamObj = new GameObject("Player Team");
                playerTeam = playerTeamObj.AddComponent<Team>();
            }
            TeamData tData = GameStateManager.TeamData.Value;
            UserData uData = GameStateManager.UserData.Value;
            
            playerTeam.originalFormationID = tData.formation_id;
            playerTeam.teamName = uData.club_name;
            playerTeam.emblermID = uData.emblem_id;
            
            yield return StartCoroutine(LoadGoalKeeper(playerTeam, tData, uData));
            
            for(int i = 0; i < FIELD_PLAYER_NUM; i ++)
            {
                yield return StartCoroutine(LoadFieldPlayer(playerTeam, i, tData, uData));
            }
            gData.playerTeam = playerTeam;
        }
        yield return true;
    }
    
    /// <summary>
    /// Creates the keeper avatar with shirt number 1, tags it and sets the layer of the same name
    /// on its hierarchy, adds GoalKeeper and a trigger collider, then readies it for cut scenes.
    /// </summary>
    private IEnumerator LoadGoalKeeper(Team _team, TeamData tData, UserData uData)
    {
        // オブジェクトの生成
        long keeperID = tData.goalKeeper;
        OwnedFootballerData keeperData = GameStateManager.OwnedFootballerData.Value[keeperID];
        PlayerAvatar.AvatarController player = CreateKeeperAvatar(keeperData, uData.keeper_uniform);

        player.name = keeperData.commonData.name;
        
        player.gameObject.tag = GOALKEEPER_TAG ;
        ChangeTargetLayer(player.gameObject.transform, GOALKEEPER_TAG);
        
        GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
        goalKeeper.hisTeam = _team;
        _team.goalKeeper = player.gameObject;
        
        yield return StartCoroutine(AddCollider(player.gameObject));
        
        goalKeeper.ReadyForCutScene();
        goalKeeper.ShowOrHide(true);
        
        yield return true;
    }
    
    /// <summary>
    /// Same as the keeper for field slot index; its shirt number is index + 2, so slots 0 to 9 wear
    /// 2 to 11.
    /// </summary>
    private IEnumerator LoadFieldPlayer(Team _team, int index, TeamData tData, UserData uData)
    {
        // オブジェクトの生成
        long playerID = tData.fieldPlayers[index];
        OwnedFootballerData pData = GameStateManager.OwnedFootballerData.Value[playerID];
        PlayerAvatar.AvatarController player = CreateFieldPlayerAvatar(index, pData, uData.field_uniform);

        player.name = pData.commonData.name;
        player.gameObject.tag = FIELD_PLAYER_TAG ;
        ChangeTargetLayer(player.gameObject.transform, FIELD_PLAYER_TAG);
        
        FieldPlayer fieldPlayer = player.gameObject.AddComponent<FieldPlayer>();
        fieldPlayer.positionID = index;
        fieldPlayer.hisTeam = _team;
        
        yield return StartCoroutine(AddCollider(player.gameObject));
        
        fieldPlayer.ReadyForCutScene();
        fieldPlayer.ShowOrHide(true);
                
        _team.fieldPlayers[index] = player.gameObject;
        
        yield return true;
    }

	/// <summary>
	/// Builder objects shared by the keeper and field player avatar methods; each call overwrites
	/// their fields before creating an avatar.
	/// </summary>
	private PlayerAvatarInfomation src = new PlayerAvatarInfomation();
	private PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();

    private PlayerAvatar.AvatarController CreateKeeperAvatar(OwnedFootballerData pData, UniformAvatarInfomation uData)
    {
        if(pData.footballer_type == OwnedFootballerType.Pc)
        {
            PcFootballerData pcData = pData.pcData;
            src.person = pcData.person;
        }
        else
        {
            BarcodeFootballerData bData = pData.barcodeData;
            src.person = bData.appearance;
        }
        src.uniform = uData;
        src.number = 1;
        avatarInfo.SetInfomation(src);

        return PlayerAvatar.AvatarController.Create(avatarInfo);
    }

    private PlayerAvatar.AvatarController CreateFieldPlayerAvatar(int index, OwnedFootballerData pData, UniformAvatarInfomation uData)
    {
        if(pData.footballer_type == OwnedFootballerType.Pc)
        {
            PcFootballerData pcData = pData.pcData;
            src.person = pcData.person;
        }
        else
        {
            BarcodeFootballerData bData = pData.barcodeData;
            src.person = bData.appearance;
        }
        src.uniform = uData;
        if(index < FIELD_PLAYER_NUM)
        {
            src.number = index + 2;
        }
        avatarInfo.SetInfomation(src);
        
        return PlayerAvatar.AvatarController.Create(avatarInfo);
    }

    /// <summary>
    /// Sets the layer named _layerName on the target and, through recursion, on all its
    /// descendants.
    /// </summary>
    private void ChangeTargetLayer(Transform _target, string _layerName)
    {
        if(_target != null)
        {
            _target.gameObject.layer = LayerMask.NameToLayer(_layerName);
            foreach(Transform transform in _target)
            {
                transform.gameObject.layer = LayerMask.NameToLayer(_layerName);
                ChangeTargetLayer(transform, _layerName);
            }
        }
    }
    
    /// <summary>
    /// Adds a trigger box whose centre sits one unit up, sized 1 by 2 by 2.
    /// </summary>
    private IEnumerator AddCollider(GameObject _player)
    {
        if(_player != null)
        {
            BoxCollider collider = _player.AddComponent<BoxCollider>();
            collider.isTrigger = true;
            collider.center = new Vector3(0, 1.0f, 0);
            collider.size = new Vector3(1, 2, 2);
        }
        yield return true;
    }
    #endregion
    #endregion
    
    #region Result
    /// <summary>
    /// Looks for an unviewed previous cup result from phase 4 down. Phases without a flag or
    /// schedule are skipped; the first viewed phase ends the search with false. A grouped phase
    /// with games returns its rank; a by-default pass returns RANK_WIN_BY_DEFAULT. Example: flags
    /// for phases 1 and 2, phase 2 unviewed with games, gives phase 2.
    /// </summary>
    private bool GetShowRsultPreviousCupScheduleID(out int _schedule_id, out int _rank)
    {
        Debug.Log("GetShowRsultPreviousCupScheduleID");
        _schedule_id = -1;
        _rank = 0;
        if(previousCupResult != null)
        {
            for(int i = 3; i >= 0; --i)
            {
                if(previousCupFlags[i] == false)
                {
                    Debug.Log("Phase" + (i + 1) + "Flag false");
                    continue;
                }
                CupScheduleData sData = CupScheduleDataManager.GetData(previousCupResult.cup_number, i + 1);
                if(sData == null)
                {
                    continue;
                }
                if(previousCupResult.result_viewed[i])
                {
                    Debug.Log("Phase" + (i + 1) + " viewed");
                    return false;
                }
                if(previousCupResult.group_number[i] != 0)
                {
                    if(previousCupResult.win_cnt[i] +
                       previousCupResult.lose_cnt[i] +
                       previousCupResult.draw_cnt[i] > 0)
                    {
                        _schedule_id = sData.id;
                        _rank = previousCupResult.ranking[i];
                        Debug.Log("Phase" + (i + 1) + " Not viewed");
                        return true;
                    }
                    if(previousCupResult.passed[i] == CupResultInfo.PASSED.WIN_BY_DEFAULT)
                    {
                        _schedule_id = sData.id;
                        _rank = CupResultRankImage.RANK_WIN_BY_DEFAULT;
                        Debug.Log("Phase" + (i + 1) + " Not viewed");
                        return true;
                    }
                }
            }
        }
        Debug.Log("No Data");
        return false;
    }
    
    /// <summary>
    /// Checks the current cup from phase 1 up and stops with false at the running schedule. Phase
    /// 1's flag also stores a PlayerPrefs value: 1 when unset, 0 when set.
    /// </summary>
    private bool GetShowRsultCurrentCupScheduleID(out int _schedule_id, out int _rank)
    {
        Debug.Log("GetShowRsultCurrentCupScheduleID");
        _schedule_id = -1;
        _rank = 0;
        if(nowCupResult != null)
        {
            for(int i = 0; i <= 3; ++i)
            {
                if(nowCupFlags[i] == false)
                {
                    if(i == 0)
                    {
                        PlayerPrefs.SetInt("FacebookFeedCupMatchPhase", 1);
                    }
                    Debug.Log("Phase" + (i + 1) + "Flag false");
                    continue;
                }
                else if(i == 0)
                {
                    PlayerPrefs.SetInt("FacebookFeedCupMatchPhase", 0);
                }
                CupScheduleData sData = CupScheduleDataManager.GetData(nowCupResult.cup_number, i + 1);
                if(sData == null)
                {
                    continue;
                }
                if(sData.id == currentScheduleID)
                {
                    return false;
                }
                // Viewed or ungrouped phases are passed over, as are phases whose span from the
                // end is negative, the sign SetupBarText reads as still running.
                if(nowCupResult.result_viewed[i] == false && nowCupResult.group_number[i] != 0)
                {
                    if(sData.GetTimeSpanFromEnd(System.DateTime.Now).TotalSeconds < 0)
                    {
                        continue;
                    }
                    if(nowCupResult.win_cnt[i] +
                       nowCupResult.lose_cnt[i] +
                       nowCupResult.draw_cnt[i] > 0)
                    {
                        _schedule_id = sData.id;
                        _rank = nowCupResult.ranking[i];
                        Debug.Log("Phase" + (i + 1) + " Not viewed");
                        return true;
                    }
                    if(nowCupResult.passed[i] == CupResultInfo.PASSED.WIN_BY_DEFAULT)
                    {
                        _schedule_id = sData.id;
                        _rank = CupResultRankImage.RANK_WIN_BY_DEFAULT;
                        Debug.Log("Phase" + (i + 1) + " Not viewed");
                        return true;
                    }
                }
            }
        }
        Debug.Log("No Data");
        return false;
    }
    
    /// <summary>
    /// Stores the result in the static fields, then shows it straight away after the victory scene,
    /// or otherwise after marking it viewed on the server.
    /// </summary>
    private void ShowCupResult(int _schedule_id, int _rank)
    {
        Debug.Log("ShowCupResult");
        showCupResultScheduleID = _schedule_id;
        showCupResultRank = _rank;
        if(GameResult.isVictory)
        {
            SetupCupResult();
        }
        else
        {
            SaveCupResultViewed(_schedule_id);
        }
    }
    
    /// <summary>
    /// First place not yet celebrated runs StartVictoryAction first; otherwise the victory flag is
    /// cleared and the result dialog opened for the schedule's cup and phase, with the current cup
    /// number passed as the next cup.
    /// </summary>
    private void SetupCupResult()
    {
        if(showCupResultRank == 1 && !GameResult.isVictory)
        {
            Debug.Log("StartVictoryAction");
            StartCoroutine(StartVictoryAction());
        }
        else
        {
            Debug.Log("Show Rank: " + showCupResultRank);
            GameResult.isVictory = false;
            CupScheduleData sData = CupScheduleDataManager.Get(showCupResultScheduleID);
            int cupNumber = sData.cup_number;
            int phaseNo = sData.phase_number;
            int showRank = showCupResultRank;
            resultDialogObject = Instantiate(resultDialogPrefab) as CupResultDialog;
            if(resultDialogObject != null)
            {
                int nextCupNumber = 0;
                if(nowCupResult != null)
                {
                    nextCupNumber = nowCupResult.cup_number;
                }
                Debug.Log((nowCupResult != null) + "number " + nextCupNumber);
                resultDialogObject.StartCupResult(cupNumber, phaseNo, showRank, nextCupNumber, CallbackEndCupResult);
            }
        }
        showedCupResult = true;
    }
    
    /// <summary>
    /// Closes the result dialog, clears the stored result and restarts the state chain, which looks
    /// again for unviewed results before showing the top panel.
    /// </summary>
    private void CallbackEndCupResult(int _result)
    {
        if(resultDialogObject != null)
        {
            Destroy(resultDialogObject.gameObject);
            resultDialogObject = null;
            Resources.UnloadUnusedAssets();
        }
        showCupResultScheduleID = 0;
        showCupResultRank = 0;
        GetCupState();
    }
    #endregion

	#region Deck SignUp
	/// <summary>
	/// Explains why sign-up is unavailable: message number 1 uses the registration text and any
	/// other number the not-registration text; the lock is released when the dialog closes.
	/// </summary>
	public void OnClickTeamNotSignUpButton()
	{ 
		if(isPushButton == true)
		{
			return;
		}
		if(newsView.IsOpen())
		{
			return;
		}
		
		isPushButton = true;

		string message = string.Empty;
		
		if(NotTeamSignUpMessageNo == 1)
		{
			message = "C_CUP_RAGISTRATION_UP_POP_UP_MESSAGE";	
		}
		else
		{
			message = "C_CUP_NOT_RAGISTRATION_UP_POP_UP_MESSAGE";
		}
		
		DialogManager dialog = DialogManager.Instance;
		dialog.CallAppliDialog(TextDataManager.Change(message),
		                       SystemDialog.AppearanceType.Infomation,
		                       SystemDialog.ButtonType.Ok,
		                       ((Dialog _dialog, int _result) =>
		 {
			isPushButton = false;
		}));
		
	}

	/// <summary>
	/// With RegulationWarning set, a level warning is shown first and sign-up continues once it is
	/// closed.
	/// </summary>
	public void OnClickTeamSignUpButton()
	{
		if(isPushButton == true)
		{
			return;
		}
        
        if(newsView.IsOpen())
        {
            return;
        }
        
        isPushButton = true;

		if(RegulationWarning)
		{
			DialogManager dialog = DialogManager.Instance;
			dialog.CallAppliDialog(TextDataManager.Change("C_CUP LEVEL_WARNING"),
			                       SystemDialog.AppearanceType.Warning,
			                       SystemDialog.ButtonType.Ok,
			                       ((Dialog _dialog, int _result) =>
			  {
				NextDeckSignUp();
			}));
			return;
		}

		NextDeckSignUp();
	}

	/// <summary>
	/// Frees unused assets, sets IsDeckSignUp and loads the Blank scene.
	/// </summary>
	private void NextDeckSignUp()
	{ 
		Resources.UnloadUnusedAssets();
        System.GC.Collect();
        isPushButton = false;
        GameStateManager.IsDeckSignUp = true;
        GameStateManager.LoadLevelAndEffect("Blank");
	}
	#endregion
    
    #region For 4.3
    
    /// <summary>
    /// Both tabs load the friend select scene and differ only in the representation type recorded
    /// before the scene change.
    /// </summary>
    private void ClickFriendSelectTab()
    {
        if(isPushButton == true)
        {
            return;
        }
        
        if(newsView.IsOpen())
        {
            return;
        }
        
        isPushButton = true;
        Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
        GameStateManager.CurrentRepresentationType = GameStateManager.RepresentationType.FRIENDSELECT;
        GameStateManager.GotoScene(GameScene.RepresentationFriendSelect, false);
    }
    
    private void ClickDispatchTab()
    {
        if(isPushButton == true)
        {
            return;
        }

        if(newsView.IsOpen())
        {
            return;
        }
        
        isPushButton = true;
        Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
        GameStateManager.CurrentRepresentationType = GameStateManager.RepresentationType.DISPATCH;
        GameStateManager.GotoScene(GameScene.RepresentationFriendSelect, false);
    }

    /// <summary>
    /// On Yes from a helper entry, opens the player information window: hides the GUI light and
    /// panels, loads the window prefab, creates the avatar and marks it arena data when the
    /// footballer belongs to another user.
    /// </summary>
    private void CallbackPlayerListShortCut(int _index, OwnedFootballerData _data, int _result)
    {
        Debug.Log("CallbackPlayerListShortCut");
        // すでに押されていたら処理終了
        if(isPushButton == true)
        {
            return;
        }

        if(newsView.IsOpen())
        {
            return;
        }
        
        if(_result == (int)Dialog.ButtonSelect.Yes)
        {
            isPushButton = true;
            if(infoView == null)
            {
                Debug.Log("infoView");
                GameStateManager.DeactivateChildren(GUIModelLight, false);
                GUIModelLight.SetActiveRecursively(false);

                infoViewPrefab = Resources.Load("RepresentationGame/Player Information Window");
                Instantiate(infoViewPrefab);
                infoView = FindObjectOfType(typeof(PlayerInformationWindow)) as PlayerInformationWindow;
                Debug.LogWarning("infoView " + infoView);
                Debug.LogWarning("infoView " + (infoView == null));
                bool isArena = false;
                UserData uData = GameStateManager.UserData.Value;
                if(uData != null)
                {
                    isArena = (_data.user_id != uData.id);
                }
                avaterObjct = CreatePlayerData(_data);
                infoView.UpdateTheInformation(avaterObjct.gameObject,
                                              isArena,
                                              false,
                                              CallbackCloseWindow);
                GameStateManager.DeactivateChildren(panelManager.gameObject, false);
                panelManager.gameObject.SetActiveRecursively(false);
            }
        }
    }
    
    /// <summary>
    /// Undoes CallbackPlayerListShortCut: destroys avatar and window, restores light and panels,
    /// brings in the current panel again and refreshes sign-up; the match counter returns only on
    /// the FRIEND panel.
    /// </summary>
    private void CallbackCloseWindow(int _result)
    {
        Destroy(avaterObjct.gameObject);
        avaterObjct = null;
        Destroy(infoView.gameObject);
        infoView = null;
        infoViewPrefab = null;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        GameStateManager.DeactivateChildren(GUIModelLight, true);
        GUIModelLight.SetActiveRecursively(true);

        isPushButton = false;
        panelManager.gameObject.SetActiveRecursively(true);
        panelManager.BringIn(panelManager.CurrentPanel.index);
		SetUpDeckSignUp();
		GameStateManager.DeactivateChildren(matchCount.gameObject, false);
        matchCount.gameObject.SetActiveRecursively(false);

        if(panelManager.CurrentPanel.index == (int)State.FRIEND)
        {
            GameStateManager.DeactivateChildren(matchCount, true);
            matchCount.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Builds a display avatar wearing the keeper or field uniform by position, scaled, rotated and
    /// placed for the window and playing the select animation; null when data or user data is
    /// missing.
    /// </summary>
    private PlayerAvatar.AvatarController CreatePlayerData(OwnedFootballerData _data)
    {
        PlayerAvatar.AvatarController avatar = null;
        if(_data != null)
        {
            UserData uData = GameStateManager.UserData.Value;
            if(uData != null)
            {
                UniformAvatarInfomation uiform = null;
                if(_data.commonData.position_id != FootballerPositionType.GK)
                {
                    uiform = uData.field_uniform;
                }
                else
                {
                    uiform = uData.keeper_uniform;
                }
                avatar = CreatePlayerAvatar(1, _data, uiform);
                avatar.name = _data.commonData.name;
                avatar.gameObject.transform.localScale = new Vector3(75.0f, 75.0f, 75.0f);
                avatar.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 200.0f, 0.0f));
                avatar.PlayAnimation(PlayerAvatar.AnimationId.C_Select);
                avatar.gameObject.transform.localPosition = new Vector3(0.0f, -45.0f, 600.0f);
            }
        }
        return avatar;
    }
    
    /// <summary>
    /// Uses local builder objects instead of the shared fields; numbers below 12 set the shirt
    /// number. Keepers get GoalKeeper, others FieldPlayer whose position is its slot in the team's
    /// field players, or substitute when absent.
    /// </summary>
    private PlayerAvatar.AvatarController CreatePlayerAvatar(int _no, OwnedFootballerData pData, UniformAvatarInfomation playerUniform)
    {
        PlayerAvatarInfomation src = new PlayerAvatarInfomation();
        PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();

        PlayerAvatar.AvatarController a = null;
        
        if(pData.footballer_type == OwnedFootballerType.Pc)
        {
            PcFootballerData pcData = pData.pcData;
            src.person = pcData.person;
        }
        else
        {
            BarcodeFootballerData bData = pData.barcodeData;
            src.person = bData.appearance;
        }
        src.uniform = playerUniform;
        if(_no < 12)
        {
            src.number = _no;
        }
        avatarInfo.SetInfomation(src);

        a = PlayerAvatar.AvatarController.Create(avatarInfo);
        
        if(a == null)
        {
            return null;
        }
        if(pData.commonData.position_id == FootballerPositionType.GK)
        {
            a.gameObject.tag = GOALKEEPER_TAG ;
            ChangeTargetLayer(a.gameObject.transform, GOALKEEPER_TAG);
            GoalKeeper keeper = a.gameObject.AddComponent<GoalKeeper>();
            // StartCoroutine runs the parameter coroutine up to its only yield at once, so the
            // stats are copied before this method returns.
            StartCoroutine(GetGoalKeeperPrameter(keeper, pData));
            keeper.positionID = _no;
            keeper.NumberInTheClub = pData.id;
        }
        else
        {
            a.gameObject.tag = FIELD_PLAYER_TAG ;
            ChangeTargetLayer(a.gameObject.transform, FIELD_PLAYER_TAG);
            FieldPlayer player = a.gameObject.AddComponent<FieldPlayer>();
            StartCoroutine(GetFieldPlayerPrameter(player, pData));
            player.NumberInTheClub = pData.id;
            player.isNoGame = true;
            player.positionID = (int)FieldPlayer.HISTORY.SUBSTITUTE_PLAYER;
            if(GameStateManager.TeamData.Value != null)
            {
                player.formationID = GameStateManager.TeamData.Value.formation_id;
                long[] fieldPlayerIds = GameStateManager.TeamData.Value.fieldPlayers;
                if(fieldPlayerIds != null)
                {
                    for(int i = 0; i < fieldPlayerIds.Length; i++)
                    {
                        if(pData.id == fieldPlayerIds[i])
                        {
                            player.positionID = i;
                            break;
                        }
                    }
                }
            }
        }
        return a;
    }

    /// <summary>
    /// Copies name, career data, stats, level, experience, rarity, nationality and up to three
    /// skills into the FieldPlayer; skill IDs of 0 or less leave their slot untouched.
    /// </summary>
    private IEnumerator GetFieldPlayerPrameter(FieldPlayer player, OwnedFootballerData playerData)
    {
        //	詳細はOwned FootballerのDynamic Data
        player.Name = playerData.commonData.name;
        player.PlayingYear = playerData.commonData.playing_year;
        player.ParentFootballerID = playerData.commonData.parent_footballer_id;
        player.NumberInTheClub = playerData.id;
        //	Positionは、positionCategoryのint値をとってる。（FCD02)
        player.positionCategory = (int)playerData.commonData.position_id;
        player.MaxLevel = playerData.levelMax;
        
        UserData user = GameStateManager.UserData.Value;
        
        player.ShotPower = playerData.dynamicData.kick;
        player.Header = playerData.dynamicData.heading;
        player.Agility = playerData.dynamicData.finish;
        player.Assist = playerData.dynamicData.assist;
        player.Control = playerData.dynamicData.control;
        player.Defense = playerData.dynamicData.defense;
        player.Tactics = playerData.dynamicData.strategy;
        
        player.Speed = playerData.dynamicData.speed;
        player.Toughness = playerData.dynamicData.toughness;
        player.Stamina = playerData.dynamicData.stamina;
        player.AllocatablePt = playerData.bonus_point;
        
        player.CurrentLevel = playerData.level;
        player.NeededEXP = playerData.levelData.experience;
        player.CurrentEXP = playerData.level_experience;
        
        //	スキルは3個まで
        int skillID = 0;
        skillID = playerData.skill_id1;
        if(skillID > 0)
        {
            CopySkillData(0, player, skillID);
        }
        skillID = playerData.skill_id2;
        if(skillID > 0)
        {
            CopySkillData(1, player, skillID);
        }
        skillID = playerData.skill_id3;
        if(skillID > 0)
        {
            CopySkillData(2, player, skillID);
        }
        RarityData rarity = RarityDataManager.Get(playerData.commonData.rarity_id);
        player.rarityCount = rarity.id;
        player.nationalityID = playerData.commonData.nationality_id;
        yield return true;
    }
    
    /// <summary>
    /// Keeper version of the copy: the category is the goal keeper value and the stats are jump,
    /// defense, saving, toughness and stamina.
    /// </summary>
    private IEnumerator GetGoalKeeperPrameter(GoalKeeper goalKeeper, OwnedFootballerData keeperData)
    {
        //	キーパーのデータ
        //	詳細はOwned FootballerのDynamic Data
        goalKeeper.Name = keeperData.commonData.name;
        goalKeeper.PlayingYear = keeperData.commonData.playing_year;
        goalKeeper.ParentFootballerID = keeperData.commonData.parent_footballer_id;
        goalKeeper.NumberInTheClub = keeperData.id;
        goalKeeper.positionCategory = (int)Match.HISTORY.GOAL_KEEPER;
        goalKeeper.MaxLevel = keeperData.levelMax;
        
        UserData user = GameStateManager.UserData.Value;
        goalKeeper.Jump = keeperData.dynamicData.jump;
        goalKeeper.Defense = keeperData.dynamicData.defense;
        goalKeeper.Saving = keeperData.dynamicData.saving;
        
        goalKeeper.Toughness = keeperData.dynamicData.toughness;
        goalKeeper.Stamina = keeperData.dynamicData.stamina;
        goalKeeper.AllocatablePt = keeperData.bonus_point;
        
        goalKeeper.CurrentLevel = keeperData.level;
        goalKeeper.NeededEXP = keeperData.levelData.experience;
        goalKeeper.CurrentEXP = keeperData.level_experience;
        
        //	スキルは3個まで
        int skillID = 0;
        skillID = keeperData.skill_id1;
        if(skillID > 0)
        {
            CopySkillData(0, goalKeeper, skillID);
        }
        skillID = keeperData.skill_id2;
        if(skillID > 0)
        {
            CopySkillData(1, goalKeeper, skillID);
        }
        skillID = keeperData.skill_id3;
        if(skillID > 0)
        {
            CopySkillData(2, goalKeeper, skillID);
        }
        RarityData rarity = RarityDataManager.Get(keeperData.commonData.rarity_id);
        goalKeeper.rarityCount = rarity.id;
        goalKeeper.nationalityID = keeperData.commonData.nationality_id;
        yield return true;
    }

    /// <summary>
    /// Writes the skill's ID, level and logic ID into row i of ownedSkill.
    /// </summary>
    private void CopySkillData(int i, Player player, int skillID)
    {
		SkillData skillData = SkillDataManager.Get(skillID);
		player.ownedSkill[i, (int)Player.OWNED_SKIN.ID]          = skillData.skill_id;
		player.ownedSkill[i, (int)Player.OWNED_SKIN.LEVEL]       = skillData.level;
		player.ownedSkill[i, (int)Player.OWNED_SKIN.LOGIC_ID]    = skillData.logic_skill_id;
    }
    #endregion
    
    /// <summary>
    /// Item ID and can_gift pair collected by getHealItem when choosing which heal item to offer.
    /// </summary>
    private class AutoUseHealItem
    {
        public int nItemID;
        public int nCanGift;

        public AutoUseHealItem(int _nItemID, int _nCanGift)
        {
            nItemID = _nItemID;
            nCanGift = _nCanGift;
        }
    }
    #region ABTest
    /// <summary>
    /// Callback type for FriendInviting; it receives Dialog.ButtonSelect.Yes cast to int.
    /// </summary>
    public delegate void CallbackInviting(int _result);
    #endregion
}
