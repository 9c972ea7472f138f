/*
 * Runs the night cup scene. It loads the cup master tables, asks the server for cup state, and
 * moves the player between panels for the top screen, past records, my page with ranking and match
 * count, the friend list and the match screen, where a cup match starts. Server calls chain
 * through callbacks: CallBackGetState leads to the current and previous flag requests, and
 * CallBackGetPreviousCupFlags either shows a pending result or opens the top screen. isPushButton
 * blocks input while a request or dialog is pending, and every path that ends one must clear it.
 * Schedule times get the TIME_DIFFERENCE offset from PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using PlayerAvatar;

public class NightRepresentationGameScene : MonoBehaviour
{
	// Addition Callback
	private CallbackInviting  callback = null;
	/// <summary>
	/// FriendInviting sets this callback. CallBackFriendInviting calls it with 1 on success, or
	/// when an invite or friendship already exists, and does not call it for the other results. A
	/// later invite replaces it.
	/// </summary>
	public delegate void CallbackInviting(int _result);

	// Panel Manager
	private enum MATCH_STATE {
		/// <summary>
		/// SetupMyPage sets the state from the games played and the schedule's max_games: INFINITY
		/// when max_games is 0, NEXT_OVER when one game is left, MATCH_OVER when the count equals
		/// the limit, and NORMAL otherwise. OnClickMatchStart reads NEXT_OVER to show a
		/// one-game-left notice.
		/// </summary>
		NONE = 0,
		INFINITY,
		NORMAL,
		NEXT_OVER,
		MATCH_OVER,
	}
	/// <summary>
	/// Each value is a panel index. It is cast to int for panelManager.BringIn and compared with
	/// CurrentPanel.index, so the order here must match the panel order in the panel manager.
	/// </summary>
	public enum State{
		NONE = 0,
		TOP,
		RECORD,
		MYPAGE,
		FRIEND,
		MATCH,
		RESULT,
		WINDOW,
		MAX,
	};
	/// <summary>
	/// Panels are addressed by State values. The isPushButton flag below starts true, and Awake
	/// sets it true again, so no button reacts until SetupTop or another setup clears it after the
	/// first server reply.
	/// </summary>
	public UIPanelManager	panelManager = null;
	//==========================================
	//     Local value
	//==========================================
	private bool	isPushButton  = true;
	//==========================================
	//     Bottun
	//==========================================
	public LabelButton EmptyButton = null;
	public LabelButton NotNextButton = null;
	public LabelButton NextButton = null;
	public LabelButton BackButton = null;
	public LabelButton ItemButton = null;
	//==========================================
	//     text bar
	//==========================================
	public Label	LabelBar = null;
	public Label	LabelBar2 = null;
	/// <summary>
	/// barText and barText2 hold the last texts written to LabelBar and LabelBar2. SetupBarText
	/// runs every frame but assigns a label only when its new text differs.
	/// </summary>
	private string	barText = string.Empty;
	private string	barText2 = string.Empty;
	/// <summary>
	/// While this is false, SetupBarText returns at once. It becomes true when
	/// CallBackGetPreviousCupFlags finds no result to show and opens the top screen.
	/// </summary>
	private bool	showBarText = false;
	//==========================================
	//     News
	//==========================================
	public NewsView			newsView = null;
	//==========================================
	//     Top
	//==========================================
	private int				currentScheduleID = 0;
	/// <summary>
	/// Schedule ids come from the server's cup info, and 0 means no such schedule; the matching
	/// schedule field then stays null. Most readers check those fields for null. The match path
	/// relies on GetOpponentData having found nowSchedule.
	/// </summary>
	private int				previousScheduleID = 0;
	private int				nextScheduleID = 0;
	private NightCupScheduleData nowSchedule = null;
	private NightCupScheduleData previousSchedule = null;
	private NightCupScheduleData nextSchedule = null;
	private NightCupResultInfo nowCupResult = null;
	private NightCupResultInfo previousCupResult = null;
	/// <summary>
	/// Flags returned by the calculated-flags request for the current and previous cup. A pending
	/// result for a cup is shown only while its flag is true, and both flags reset to false before
	/// each request.
	/// </summary>
	private bool nowCupFlags = false;
	private bool previousCupFlags = false;
	// Infomation News
	public Label	Label_News_Date = null;
	public Label	Label_News_Next_Date = null;
	public Label	Label_News_Text = null;
	public Label	Label_News_Text2 = null;
	public Label	Label_News_Out_Date = null;
	public Label	Label_News_Out_Text = null;
	public Label	Label_News_Out_Text2 = null;
	private NightCupNewsScheduleData cupNewsSchedule = null;
	// Awards window
	public NightCupAwardsWindow awardsWindow = null;

	//==========================================
	//     History
	//==========================================
	public LabelButton[]			TabButtons = null;
	public ScrollList				ListGame = null;
	public ScrollList				ListGameStatus = null;
	public ScrollList				ListRank = null;
	public Label					LabelListName = null;
	public Label					labelNoGameData = null;
	public Label					labelNoRankData = null;
	/// <summary>
	/// Past records are split into at most this many years, one tab per year. resultsYearList holds
	/// each tab's year: 0 while grouping and -1 for a tab without results. listCupResults holds the
	/// results shown under each tab.
	/// </summary>
	private static readonly int		OLD_RECORD_YEAR_NUM = 3;
	private int						yearIndex = 0;
	private int[]					resultsYearList = new int[OLD_RECORD_YEAR_NUM];
	/// <summary>
	/// Set once past results have been fetched. After that, OnClickRecord only switches panels and
	/// does not ask the server again.
	/// </summary>
	private bool					isLoadedOldRecord = false;
	private List<NightCupResultInfo>[]	listCupResults = new List<NightCupResultInfo>[OLD_RECORD_YEAR_NUM];
	private int						yearNum = 0;
	private string	strCheckRecordCupName = string.Empty;
	//==========================================
	//     My page 
	//==========================================
	//カップ成績
	public ScrollList				ListMyPage = null;
	public Label					labelNoNowRanking = null;
	public GameObject						MyPageSet = null;					//　カップ情報（変更対象）
	public GameObject imgBorderLinePrefab = null;							// カットライン画像（背景切り替え時のみ表示）
	private List<NightCupRankingInfo> MyPageRankingInfo = new List<NightCupRankingInfo>();

	//マイページカップ情報
	public Label			LabelMyPageNowCupName = null;			//　マイページ 生成中カップ　名称
	public Label			LabelMyPageNowCupRecord = null;			//　マイページ 生成中カップ　内容
	public Label			LabelMyPageBorder = null;				//　マイページ 生成中カップ　ボーダーライン
	public Label			LabelMyPageOldRanking = null;			//　マイページ 過去カップ　順位情報
	public Label			LabelMyPageCupGameInfo = null;			//　マイページ カップ　ゲーム情報
		
	/// <summary>
	/// Set when a new ranking arrives. SetupMyPage rebuilds the ranking list only then and clears
	/// the flag.
	/// </summary>
	bool					isUpdateMyPageRanking = false;

	//現在チーム情報
	public LabelButton		buttonHelperList = null;		//　All ボタン
	private bool			isGetHelper = false;			// ヘルパー取得フラグ
	private bool			isGetRanking = false;			// ランキング取得フラグ

	// マッチカウント管理
	private int MatchMaxGameNum = 1;
	/// <summary>
	/// MatchNowGameNum is the number of games played in the current cup (wins + losses + draws).
	/// MatchMaxGameNum is the schedule's max_games, where 0 means no limit.
	/// </summary>
	private int MatchNowGameNum = 1;
	public Label			LabelCountGame = null;
	/// <summary>
	/// Set when the player confirms the one-game-left notice, so the call to OnClickMatchStart from
	/// that dialog skips the notice. It is cleared again before the match check.
	/// </summary>
	private bool			emptyDialogInfoDisp = false;
	public bool				RegulationWarning = false;	//規制ボターン
	private MATCH_STATE		matchState = MATCH_STATE.NONE;

	//有力ヘルパー
	private List<CupHelper> helperList = new List<CupHelper>();	// カップ参加ヘルパー
	public ScrollList				ListFriend = null;				//　フレンド一覧
	public Label					labelNoHelper = null;			//　フレンド　メッセージ
	public FD_GreetingView			greetingViewPrefab = null;		// 挨拶ウィンドウ
	private FD_GreetingView			greetingViewObject = null;		// 挨拶ウィンドウ
	private bool					isUpdateHelper = false;			// ヘルパーリスト更新フラグ
	private AvatarController		avaterObjct = null;				// ヘルパー表示モデル格納

	//=========================================
	//     Matches
	//=========================================
	public GameObject				theGame = null;
	/// <summary>
	/// needGameCost is the schedule's match point cost, currentGameCost the user's match points
	/// last shown, and afterGameCost their difference. SetGameCostLabel keeps them in step with the
	/// labels.
	/// </summary>
	private int				needGameCost = 0;
	private int				currentGameCost = 0;
	private int				afterGameCost = 0;

	private string			invitingClubName = string.Empty;

	private OpponentType	opponentType		= OpponentType.Default;
	private OpponentData	opponent			= null;
	private UserData		opposingUser		= null;
	private NpcClubData		npcOpponent			= null;
	private int				npc_formation_id	= 0;
	private PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();
	/// <summary>
	/// CreateKeeperAvatar and CreateFieldPlayerAvatar share avatarInfo and src. Each call
	/// overwrites them before creating one avatar.
	/// </summary>
	private PlayerAvatarInfomation src = new PlayerAvatarInfomation();

	// cup
	public Label			LabelCupName = null;
	// my
	public Label			LabelMyCulbName = null;
	public Label 			m_LabelMyNickName;
	public Label			LabelMyCulbLevel = null;
	public GameObject		ImageMyEmblem = null;
	public Label			ValueMyMatch = null;
	public Label			ValueMyWin = null;
	public Label			ValueMyLose = null;
	public Label			ValueMyDraw = null;
	public Label			ValueMyRank = null;
	/// <summary>
	/// SetMyData copies these from nowCupResult and derives points and games played from them.
	/// </summary>
	private int				myWinCnt = 0;
	private int				myLoseCnt = 0;
	private int				myDrawCnt = 0;
	private int				myRanking = 0;
	private int				myScoreDiff = 0;
	// opponent
	public Label			LabelOpponentCulbName = null;
	public Label 			m_LabelOpponentNickName;
	public Label			LabelOpponentCulbLevel = null;
	public GameObject		ImageOpponentEmblem = null;
	public Label			ValueOpponentMatch = null;
	public Label			ValueOpponentWin = null;
	public Label			ValueOpponentLose = null;
	public Label			ValueOpponentDraw = null;
	public Label			ValueOpponentRank = null;
	private int				opponentWinCnt = 0;
	private int				opponentLoseCnt = 0;
	private int				opponentDrawCnt = 0;
	private int				opponentRanking = 0;
	private int				opponentScoreDiff = 0;

	//=========================================
	//     Result
	//=========================================
	public GameResultScreen			resultPrefab = null;
	public bool 					isOpenResult = false;
	public NightCupResultDialog		resultDialogPrefab = null;					// 結果ダイアログプレハブ
	private bool 					isCupRsult = false;							// 結果ダイアログ表示フラグ
	private NightCupResultDialog	resultDialogObject;							// 結果ダイアログ
	/// <summary>
	/// Static, so the schedule id and rank of a result to show keep their values across scene
	/// loads. Start uses them after a cup victory, and CallbackEndCupResult resets both to 0.
	/// </summary>
	public static int showCupResultScheduleID = 0;
	public static int showCupResultRank = 0;

	//=========================================
	//     Consumpted
	//=========================================
	public Label	labelCurrentGameCost = null;
	public Label	labelAfterGameCost = null;
	public Label	labelAfterGameCostName = null;
	public Label	labelNeededGameCost = null;
	public Label	labelCantPlayMatch = null;

	//=========================================
	//     黒ウインドウ
	//=========================================
	public GameObject		imgWindow = null;
	//=========================================
	//     マッチカウント
	//=========================================
	public GameObject	matchCount = null;

	//=========================================
	//     プレイヤー情報ウインドウ
	//=========================================
	public GameObject			GUIModelLight = null;								//　プレイヤ情報表示用ライト
	public Object				infoViewPrefab = null;								// プレイヤー情報表示　プレハブ
	private PlayerInformationWindow		infoView = null;							// プレイヤー情報表示　画面

	public Camera pFrendListCam = null;

	public GameObject				Label_RecordLObj = null;
	public GameObject				Label_RecordRObj = null;

	private bool registered = false;
	public SocialManager sm = null;

	private static readonly string URL_CUP_AWARD = "https://info.example/news/cup/cup_awards/index.html";
	private static readonly string URL_CUP_AWARD_STA = "https://sta-info.example/news/cup/cup_awards/index.html";
	private static readonly string URL_CUP_AWARD_DEV = "https://sta-info.example/news/cup/cup_awards/index.html";
	/// <summary>
	/// Hours after the previous cup's end during which the bar still shows that cup's end text,
	/// when no next cup is known.
	/// </summary>
	public static readonly float END_MESSAGE_TIME = 24f;
	public void Awake()
	{
		// When the LEGEND_ONOFF constant is 1, both nickname labels show and the club name, level
		// and record labels move to make room. Any other value hides the nicknames and uses the
		// other layout.
		if(GameConstantDataManager.GetConstantData("LEGEND_ONOFF").intValue ==1){
			this.m_LabelMyNickName.SetVisible(true);
			this.m_LabelOpponentNickName.SetVisible(true);
			this.LabelMyCulbName.gameObject.transform.localPosition = new Vector3(40,-85,0);
			this.LabelOpponentCulbName.gameObject.transform.localPosition = new Vector3(-20,-85,0);
			this.LabelMyCulbLevel.gameObject.transform.localPosition = new Vector3(40,-138,0);
			this.LabelOpponentCulbLevel.gameObject.transform.localPosition = new Vector3(-20,-138,0);

			this.Label_RecordLObj.gameObject.transform.localPosition = new Vector3(50,0,0);
			this.Label_RecordRObj.gameObject.transform.localPosition = new Vector3(42,0,0);
		}else{
			this.m_LabelMyNickName.SetVisible(false);
			this.m_LabelOpponentNickName.SetVisible(false);
			this.LabelMyCulbName.gameObject.transform.localPosition = new Vector3(40,-100,0);
			this.LabelOpponentCulbName.gameObject.transform.localPosition = new Vector3(-20,-100,0);
			this.LabelMyCulbLevel.gameObject.transform.localPosition = new Vector3(40,-124,0);
			this.LabelOpponentCulbLevel.gameObject.transform.localPosition = new Vector3(-20,-124,0);
			this.Label_RecordLObj.gameObject.transform.localPosition = new Vector3(50,10,0);
			this.Label_RecordRObj.gameObject.transform.localPosition = new Vector3(42,10,0);
		}
		Debug.Log("RepresentationGameScene#Awake");
		GameStateManager.SetScreenForRepresentationGame(false);
		GameStateManager.SetBlinkNightCupFlg(false);
		CameraUtility.setupCamera();

        // Coming from the CHANGE flow brings in the WINDOW panel first. The representation type is
        // then reset to TOP in every case.
        if(GameStateManager.CurrentRepresentationType == GameStateManager.RepresentationType.CHANGE)
        {
            panelManager.BringIn((int)State.WINDOW);
        }
		GameStateManager.CurrentRepresentationType = GameStateManager.RepresentationType.TOP;
		isPushButton = true;
		isOpenResult = false;
		showBarText = false;
		// Finish animation objects still in the scene are destroyed on entry.
		FinishPattern[] objs = FindObjectsOfType (typeof(FinishPattern)) as FinishPattern[];	// 終了アニメーションを削除
		foreach(FinishPattern o in objs) {
			Object.Destroy(o.gameObject);
		}

		// 各テーブル読み込み
		if(NightCupPraiseTextsDataManager.Count == 0) {
			// Each master table is loaded only when it has no rows, so tables already loaded are
			// reused. OnDestroy resets the praise, news and award tables but not the schedule
			// table.
			NightCupPraiseTextsDataManager.Instance.Load();
		}
		if(NightCupNewsScheduleDataManager.Count == 0) {														// News
			NightCupNewsScheduleDataManager.Instance.Load();
		}
		if(NightCupAwardDataManager.Count == 0) {
			NightCupAwardDataManager.Instance.Load();
		}
		if(NightCupScheduleDataManager.Count == 0) {
			NightCupScheduleDataManager.Instance.Load();
		}
		//リザルト終了
		if(GameResult.isGameFinished)
		{
			// After a finished match, the result screen is created and the bar buttons are hidden.
			// Start waits until isOpenResult turns false before asking for cup state.
			isOpenResult = true;
			ShowBarButtons(false);
			SetupMacthResult();
		}

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	public void OnDestroy()
	{
		// Removes the back handler and resets the cup text, news and award tables so the next
		// visit loads them again.
		EscapeHandler.Instance.RemoveIfContain(OnClickBackButton);
		Debug.Log("OnDestroy");
		if(CupPraiseTextsDataManager.IsExistInstance){
			CupPraiseTextsDataManager.Instance.Reset();
		}
		if(NightCupPraiseTextsDataManager.IsExistInstance){
			NightCupPraiseTextsDataManager.Instance.Reset();
		}
		if(NightCupNewsScheduleDataManager.IsExistInstance){
			NightCupNewsScheduleDataManager.Instance.Reset();
		}
		if(NightCupAwardDataManager.IsExistInstance){
			NightCupAwardDataManager.Instance.Reset();
		}
	}

	//Start
	IEnumerator Start()
	{
		// Waits for the result screen to close. After a cup victory the stored result is shown at
		// once; otherwise cup state is fetched, which starts the callback chain. Player
		// information texts are set last.
		yield return StartCoroutine(WaitingForResultClosed());
		if(GameResult.isVictory) {
			ShowCupResult(showCupResultScheduleID, showCupResultRank);
		} else {
			GetCupState();
		}
		PlayerInformationText.SetTextData();
	}

	public void Update()
	{
		// Runs every frame. The bar text is rebuilt, and on the match panel the cost labels are
		// checked without forcing, so they change only when the user's match points change.
		SetupBarText();
		if(panelManager.CurrentPanel.index == (int)State.MATCH)
		{
			SetGameCostLabel(false);
		}
	}

	//Bottun
	public void OnClickNextButton()
	{
		// From the top or record panel, the current ranking is fetched and my page opens. From my
		// page or the friend panel, the opponent is fetched and the match panel opens.
		// isPushButton stays set until those callbacks clear it.
		if(isPushButton == true) { return; }
		if(newsView.IsOpen()) { return; }
		isPushButton = true;

		switch((State)panelManager.CurrentPanel.index)
		{
		case State.NONE: break;
		case State.TOP: 
		case State.RECORD:
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			GetCurrentCupRanking();
			break;
		case State.MYPAGE: 
		case State.FRIEND: GetOpponentData(); break;
		case State.MATCH: break;
		case State.RESULT: break;
		default: Debug.Log("Not Found:" + panelManager.CurrentPanel.index); break;
		}
		return;
	}
	/// <summary>
	/// Starts from the HEAL_ITEM_MATCH_POINT item id. If any item of the heal category is held, it
	/// returns the held one with the smallest can_gift value, keeping the first found on ties.
	/// Example: held items A (can_gift 1) and B (can_gift 0) return B. With none held, the
	/// constant's id is returned.
	/// </summary>
	private int getHealItem()
	{
		int nItemID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("HEAL_ITEM_MATCH_POINT").intValue;
		int nHealItemCategory = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("HEAL_ITEM_CATEGORY_MATCH_POINT").intValue;
		int nHealItemCount = 0;

		int nCategoryItemCount = ItemDataManager.GetItemCountFromCategoryID((ItemCategoryId)nHealItemCategory);
		List<AutoUseHealItem> candidateItemList = new List<AutoUseHealItem>();
		for(int index = 0; index < nCategoryItemCount; index++)
		{
			//仮所持数（この画面でINしたアイテム購入で個数が増えても反映しない 声1622）
			ItemData itemdata = ItemDataManager.GetItemFromCategoryID((ItemCategoryId)nHealItemCategory, index);
			if (itemdata == null)
			{
				continue;
			}
			nHealItemCount = GameStateManager.HaveItemStack(itemdata.id);
			if(nHealItemCount > 0)
			{
				candidateItemList.Add(new AutoUseHealItem(itemdata.id, itemdata.can_gift));
			}
		}
		if(candidateItemList.Count > 0)
		{
			nItemID = candidateItemList[0].nItemID;
			int nMinGiftAble = candidateItemList[0].nCanGift;
			for(int i = 0; i < candidateItemList.Count; i++)
			{
				if (nMinGiftAble > candidateItemList[i].nCanGift)
				{
					nMinGiftAble = candidateItemList[i].nCanGift;
					nItemID = candidateItemList[i].nItemID;
				}
			}
		}
		candidateItemList.Clear();
		return nItemID;
	}

	/// <summary>
	/// Pairs a held heal item's id with its can_gift value for the choice made in getHealItem.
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

	public void OnClickItemButton()
	{
		if(isPushButton == true) { return; }
		if(newsView.IsOpen()) { return; }

		DialogManager dialog = DialogManager.Instance;
		UserData ud = GameStateManager.UserData.Value;
		if(ud == null) { return; }

		isPushButton = true;
		// With match points already at the maximum there is nothing to heal. Only an info dialog
		// shows, and closing it releases input.
		if(ud.match_point == ud.max_match_point)
		{
			dialog.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_NOT_NEED_HEAL_COST"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, (Dialog dlg, int result) => {
				isPushButton = false;
			});
			return;
		}

		// If the chosen heal item is held, Yes opens the inventory with it. If not, Yes logs a
		// shop access and opens the shop for it. No releases input in both dialogs.
		int item_id = getHealItem();
		if(GameStateManager.HaveItemStack(item_id) > 0)
		{
			dialog.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_CONFIRM_USE_ITEM"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, (Dialog dlg, int result) => {
				if(result == 1)
				{
					GameStateManager.GotoSceneFromMenuBar(GameScene.Inventory, item_id);
				}
				else
				{
					isPushButton = false;
				}
			});
			return;
		}

		dialog.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_CONFIRM_BUY_ITEM"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, (Dialog dlg, int result) => {
			if(result == 1)
			{
				new Network.MessageSaveAccessHistory((int)AccessHistoryConst.TRANSITION_SRC_TYPE.TRANSITION_SRC_HOME_MENU,(int)AccessHistoryConst.TRANSITION_DST_SHOP.TRANSITION_DST_SHOP_RECOVER_ITEM,
					(Network.Message _message)=>{
						// The shop scene opens only after the access history message reports
						// success.
						if(!_message.IsSuccess) return false;
						GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, item_id);
						return true;
					}).Send();
			}
			else
			{
				isPushButton = false;
			}
		});
		return;
	}

	public void OnClickBackButton()
	{
		if(isPushButton == true) { return; }
		if(newsView.IsOpen()) { return; }

		// Back from the top panel leaves for the top scene. From the record panel, it first
		// switches the rank list back to the game list. From my page or friend, it hides the match
		// counter and EmptyButton and shows Next. From the match panel, it returns to my page and
		// moves MyPageSet under it.
		switch ((State)panelManager.CurrentPanel.index) {
		case State.NONE: break;
		case State.TOP: 
			GameStateManager.GotoScene(GameScene.Top); 
			break;
		case State.RECORD:
			if(IsReturnFromRecord()){
				panelManager.BringIn((int)State.TOP);
			}
			break;
		case State.MYPAGE:
			panelManager.BringIn((int)State.TOP);
			GameStateManager.DeactivateChildren(matchCount, false);
			GameStateManager.DeactivateChildren(EmptyButton.gameObject, false);
			GameStateManager.DeactivateChildren(NextButton.gameObject, true);
			matchCount.SetActiveRecursively (false);
			EmptyButton.gameObject.SetActiveRecursively(false);
			NextButton.gameObject.SetActiveRecursively(true);
			break;
		case State.FRIEND:
			panelManager.BringIn((int)State.TOP);
			GameStateManager.DeactivateChildren(matchCount, false);
			GameStateManager.DeactivateChildren(EmptyButton.gameObject, false);
			GameStateManager.DeactivateChildren(NextButton.gameObject, true);
			matchCount.SetActiveRecursively (false);
			EmptyButton.gameObject.SetActiveRecursively(false);
			NextButton.gameObject.SetActiveRecursively(true);
			break;
		case State.MATCH: 
			GameStateManager.DeactivateChildren(EmptyButton.gameObject, false);
			GameStateManager.DeactivateChildren(NextButton.gameObject, true);
			EmptyButton.gameObject.SetActiveRecursively(false);
			NextButton.gameObject.SetActiveRecursively(true);
			panelManager.BringIn((int)State.MYPAGE);
			MyPageSet.gameObject.transform.parent = panelManager.CurrentPanel.gameObject.transform;
			GameStateManager.DeactivateChildren(MyPageSet.gameObject, true);
			MyPageSet.gameObject.SetActiveRecursively(true);
			break;
		case State.RESULT: panelManager.MoveBack(); break;
		default: Debug.Log("Not Found:" + panelManager.CurrentPanel.index); break;
		}
		return;
	}

	//=========================================
	//     Setup
	//=========================================
	private void ShowBarButtons(bool _flag)
	{
		// Next, Back and Item are shown or hidden together.
		GameStateManager.DeactivateChildren(NextButton.gameObject, _flag);	
		GameStateManager.DeactivateChildren(BackButton.gameObject, _flag);
		GameStateManager.DeactivateChildren(ItemButton.gameObject, _flag);
		NextButton.gameObject.SetActiveRecursively(_flag);
		BackButton.gameObject.SetActiveRecursively(_flag);
		ItemButton.gameObject.SetActiveRecursively(_flag);
	}
	/// <summary>
	/// Builds the two bar texts from the schedules each frame. A running cup in which the player
	/// has a group shows a countdown, and a running cup without one shows an opening text. After
	/// the current cup ends, the next cup's start or an end text shows. With no current cup, the
	/// bar shows the next cup's start, the previous cup's end text within END_MESSAGE_TIME hours,
	/// or an undecided text. Every case except the countdown sets blinkFlg.
	/// </summary>
	private void SetupBarText()
	{
		if(showBarText == false)
			return;
		
		bool isOpenCup = false;
		string sText = string.Empty;
		string sText2 = string.Empty;
		string sCupName = string.Empty;
		bool blinkFlg = false;
		
		///////////////
		if(nowSchedule != null) {
			sCupName = nowSchedule.GetCupName();
			// A negative span from the end counts as the cup still running. The player counts as
			// in the cup only when nowCupResult belongs to this schedule and has a non-zero group
			// number.
			if(nowSchedule.GetTimeSpanFromEnd(System.DateTime.Now).TotalSeconds < 0) {
				if(nowCupResult != null && nowCupResult.cup_number == nowSchedule.id) {
					if(nowCupResult.group_number != 0) {
						isOpenCup = true;
					}
				}
				if(isOpenCup) {
					GameStateManager.SetBlinkNightCupFlg(true);
					sCupName = nowSchedule.GetCupName();
					// Remaining time is end_at shifted by TIME_DIFFERENCE minus the local time,
					// and the hours include whole days. Example: 1 day, 3 hours and 5 minutes
					// shows 27 hours and 5 minutes.
					System.TimeSpan rest = System.DateTime.Parse(nowSchedule.end_at).Add(System.TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"))) - System.DateTime.Now;
					sText = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_TIME_LIMIT"), sCupName, (rest.Hours + rest.Days*24), rest.Minutes, rest.Seconds);
					sText2 =  string.Empty;
				} else {
					sText =  string.Empty;
					sText2 = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_OPENING"), sCupName);
					blinkFlg = true;
				}
			} else {
				if(nextSchedule != null) {
					sCupName = nextSchedule.GetCupName();
					sText =  string.Empty;
					sText2 = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT"), sCupName, System.DateTime.Parse(nextSchedule.start_at).Add(System.TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"))));
				} else {
					sText = string.Empty;
					sText2 = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_END"), sCupName);
				}
				blinkFlg = true;
			}
		} else {
			blinkFlg = true;
			if(nextSchedule != null) {
				sCupName = nextSchedule.GetCupName();
				sText =  string.Empty;
				sText2 = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT"), sCupName, System.DateTime.Parse(nextSchedule.start_at).Add(System.TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"))));
				Debug.LogWarning(nextSchedule.start_at + " " + sText2);
			} else if(previousSchedule != null && previousSchedule.GetTimeSpanFromEnd(System.DateTime.Now).TotalHours < END_MESSAGE_TIME) {
				// Reached only with no current or next schedule, and only while the previous cup's
				// span from its end is below END_MESSAGE_TIME hours.
				sCupName = previousSchedule.GetCupName();
				sText =  string.Empty;
				sText2 = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_END"), sCupName);
			} else {
				sText = string.Empty;
				sText2 = TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT_UNDECIDED");				
			}
		}
		
		if(barText.Equals(sText) == false) {
			LabelBar.Text = sText;
			barText = sText;
		}
		if(barText2.Equals(sText2) == false) {
			LabelBar2.Text = sText2;
			barText2 = sText2;
		}
		
		// With blinkFlg set, NextButton is hidden if active and NotNextButton shows in its place.
		// Without it, only NotNextButton is hidden, and NextButton keeps whatever state it had.
		if(blinkFlg) {
			if(NextButton.gameObject.active) {
				GameStateManager.DeactivateChildren(NextButton.gameObject, false);
				NextButton.gameObject.SetActiveRecursively(false);
			}
			GameStateManager.DeactivateChildren(NotNextButton.gameObject, true);
			NotNextButton.gameObject.SetActiveRecursively(true);
		} else {
			GameStateManager.DeactivateChildren(NotNextButton.gameObject, false);
			NotNextButton.gameObject.SetActiveRecursively(false);
		}
	}

	//=========================================
	//     Top
	//=========================================
	private bool isEntry(int _cup_number, int _phase_id)
	{
		return false;
	}
	/// <summary>
	/// Starts the chain. The reply goes to CallBackGetState, and connection errors go to
	/// OnCallbackErrorDialog.
	/// </summary>
	private void GetCupState()
	{
		// カップ状態取得
		Network.MessageGetNightCupInfo message = new Network.MessageGetNightCupInfo(CallBackGetState, OnCallbackErrorDialog);
		message.Send();
	}
	/// <summary>
	/// A failed reply stops the chain here. Otherwise it stores the server's cup info and, when
	/// present, the user data, invite count and box count. It then resolves the three schedule ids,
	/// fills the schedule labels and news schedule, and continues with GetCurrentCupFlags.
	/// </summary>
	public bool CallBackGetState(Network.Message _message)
	{
		if(_message.IsSuccess == false)
		{
			return false;
		}
		
		Network.MessageGetNightCupInfo message = (Network.MessageGetNightCupInfo)_message;
		GameStateManager.NightCupInfo.UpdateData(message.InfoData);
		NightCupInfo cupInfo = GameStateManager.NightCupInfo.Value;
		
		if(message.MyData != null){
			GameStateManager.UserData.UpdateData(message.MyData);
			//フレンド招待数設定
			GameStateManager.SetInvitedNum(message.MyData.friend_invited_count);
			//Box数
			GameStateManager.SetInboxNum(message.MyData.user_box_cnt);
		}
		
		currentScheduleID = cupInfo.current_night_cup_schedule_id;
		nowSchedule = null;
		if(currentScheduleID != 0){
			nowSchedule = DataBase.ManagerBase<NightCupScheduleDataManager, NightCupScheduleData>.Get(currentScheduleID);
		}
		previousScheduleID = cupInfo.previous_night_cup_schedule_id;
		previousSchedule = null;
		if(previousScheduleID != 0){
			previousSchedule = DataBase.ManagerBase<NightCupScheduleDataManager, NightCupScheduleData>.Get(previousScheduleID);
		}
		nextScheduleID = cupInfo.next_night_cup_schedule_id;
		nextSchedule = null;
		if(nextScheduleID != 0){
			nextSchedule = DataBase.ManagerBase<NightCupScheduleDataManager, NightCupScheduleData>.Get(nextScheduleID);
		}
		nowCupResult = cupInfo.current_night_cup_result;
		previousCupResult = cupInfo.previous_night_cup_result;

		// The awards window gets the current result's cup number, or the next schedule's id when
		// that number is 0, and 0 when neither exists.
		int number = 0;
		if(nowCupResult != null) {
			number = nowCupResult.cup_number;
		}
		if(number == 0 && nextSchedule != null) {
			number = nextSchedule.id;
		}
		awardsWindow.StartChange(number, 3f);
		Debug.Log("awardsWindow:" + number);
		Debug.Log("currentScheduleID:" + currentScheduleID);
		Debug.Log("previousScheduleID:" + previousScheduleID);
		Debug.Log("nextScheduleID:" + nextScheduleID);

		// スケジュール
		string sNext_startat = string.Empty;
		string sNext_endat = string.Empty;
		int afterNextScheduleId = 0;

		// The current schedule is checked after the next one, so its dates and heading win when
		// both exist. afterNextScheduleId is the schedule that follows whichever one was used.
		if(nextSchedule != null) {
			sNext_startat = nextSchedule.GetString_StartAt2();
			sNext_endat = nextSchedule.GetString_EndAt2();
			afterNextScheduleId = nextSchedule.next_night_cup_schedule_id;
			Label_News_Next_Date.Text = TextDataManager.Change("C_NIGHT_CUP_NEXT_SCHEDULE");
		}
		if(nowSchedule != null) {
			sNext_startat = nowSchedule.GetString_StartAt2();
			sNext_endat = nowSchedule.GetString_EndAt2();
			Label_News_Next_Date.Text = TextDataManager.Change("C_NIGHT_CUP_NOW_SCHEDULE");
			afterNextScheduleId = nowSchedule.next_night_cup_schedule_id;
		}

		// Default texts built with C_NIGHT_CUP_NOT_FAILED_SCHEDULE are written first. The main
		// labels are overwritten just below, while the Out labels keep them unless a following
		// schedule is found.
		Label_News_Text.Text = string.Format("{0}",(string.Format(TextDataManager.Change("C_NIGHT_CUP_SCHEDULE_START_AT"), TextDataManager.Change("C_NIGHT_CUP_NOT_FAILED_SCHEDULE"))));
		Label_News_Text2.Text = string.Format("{0}",(string.Format(TextDataManager.Change("C_NIGHT_CUP_SCHEDULE_END_AT"), TextDataManager.Change("C_NIGHT_CUP_NOT_FAILED_SCHEDULE"))));

		Label_News_Out_Text.Text = string.Format("{0}",(string.Format(TextDataManager.Change("C_NIGHT_CUP_SCHEDULE_START_AT"), TextDataManager.Change("C_NIGHT_CUP_NOT_FAILED_SCHEDULE"))));
		Label_News_Out_Text2.Text = string.Format("{0}",(string.Format(TextDataManager.Change("C_NIGHT_CUP_SCHEDULE_END_AT"), TextDataManager.Change("C_NIGHT_CUP_NOT_FAILED_SCHEDULE"))));

		Label_News_Text.Text = string.Format(TextDataManager.Change("C_NIGHT_CUP_SCHEDULE_START_AT"), sNext_startat);
		Label_News_Text2.Text = string.Format(TextDataManager.Change("C_NIGHT_CUP_SCHEDULE_END_AT"), sNext_endat);

		if(afterNextScheduleId != 0) {
			NightCupScheduleData afterNextSchedule = NightCupScheduleDataManager.GetData(afterNextScheduleId, 0);
			if(afterNextSchedule != null) {
				Label_News_Out_Text.Text = string.Format(TextDataManager.Change("C_NIGHT_CUP_SCHEDULE_START_AT"), System.DateTime.Parse(afterNextSchedule.start_at).Add(System.TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"))));
				Label_News_Out_Text2.Text = string.Format(TextDataManager.Change("C_NIGHT_CUP_SCHEDULE_END_AT"), System.DateTime.Parse(afterNextSchedule.end_at).Add(System.TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"))));
			}
		}
		
		// Picks the news schedule for the current local time. OnClickAward does nothing while it
		// is null.
		cupNewsSchedule = NightCupNewsScheduleDataManager.GetData(System.DateTime.Now);
		
		GetCurrentCupFlags();
		return true;
	}
	private void GetCurrentCupFlags()
	{
		nowCupFlags = false;
		// Without a current result, or with cup number 0, the callback is called directly with
		// null, so the chain still moves on to the previous cup's flags.
		if(nowCupResult != null && nowCupResult.cup_number != 0) {
			Network.MessageGetNightCupCalculatedFlags message = new Network.MessageGetNightCupCalculatedFlags(nowCupResult.cup_number, CallBackGetCurrentCupFlags, OnCallbackErrorDialog);
			message.Send();
		} else {
			CallBackGetCurrentCupFlags(null);
		}
		return;
	}
	public bool CallBackGetCurrentCupFlags(Network.Message _message)
	{
		if(_message != null) {
			Network.MessageGetNightCupCalculatedFlags message = (Network.MessageGetNightCupCalculatedFlags)_message;
			if(message.IsSuccess == false) {
				return false;
			}

			nowCupFlags = message.Flags;
		}
		GetPreviousCupFlags();
		return true;
	}
	private void GetPreviousCupFlags()
	{
		previousCupFlags = false;
		// The same shortcut applies to the previous cup. With no result to ask about, the callback
		// runs with null and goes straight to choosing what to show.
		if(previousCupResult != null && previousCupResult.cup_number != 0) {
			Network.MessageGetNightCupCalculatedFlags message = new Network.MessageGetNightCupCalculatedFlags(previousCupResult.cup_number, CallBackGetPreviousCupFlags, OnCallbackErrorDialog);
			message.Send();
		} else {
			CallBackGetPreviousCupFlags(null);
		}
		return;
	}
	public bool CallBackGetPreviousCupFlags(Network.Message _message)
	{
		if(_message != null) {
			Network.MessageGetNightCupCalculatedFlags message = (Network.MessageGetNightCupCalculatedFlags)_message;
			if(message.IsSuccess == false) {
				return false;
			}
			previousCupFlags = message.Flags;
		}

		// An unread previous-cup result takes priority over the current one. When neither applies,
		// the bar, its buttons and the top panel are shown, and SetupTop releases input.
		int cupScheduleID = -1;
		int rank = 0;
		// ① 先ずは終了したカップで未読の場合は表示する
		// ② ①で該当しない場合は、未読で順位相当のデータをもってる場合に表示する
		if(GetShowRsultPreviousCupScheduleID(out cupScheduleID, out rank)) {
			isCupRsult = true;
		} else if(GetShowRsultCurrentCupScheduleID(out cupScheduleID, out rank)) {
			isCupRsult = true;
		} else {
			isCupRsult = false;
		}

		if(isCupRsult) {
			ShowCupResult(cupScheduleID, rank);
		} else {
			showBarText = true;
			ShowBarButtons(true);
			GameStateManager.DeactivateChildren(LabelBar.gameObject, true);
			GameStateManager.DeactivateChildren(LabelBar2.gameObject, true);
			LabelBar.gameObject.SetActiveRecursively(true);
			LabelBar2.gameObject.SetActiveRecursively(true);
			SetupBarText();

			panelManager.BringIn((int)State.TOP);
			SetupTop();
		}
		
		return true;
	}

	//spiritCost 3
	private void GetCurrentCupRanking()
	{
		// The ranking is requested once per scene, and later calls go straight to GetHelper. With
		// no current schedule the callback runs with null and keeps the stored ranking.
		if(!isGetRanking) {
			if(currentScheduleID > 0) {
				Network.MessageGetNightCupRankUsers message = new Network.MessageGetNightCupRankUsers(currentScheduleID, CallBackGetCurrentCupRanking);
				message.Send();
			} else {
				CallBackGetCurrentCupRanking(null);
			}
		} else {
			GetHelper();
		}
		return;
	}
	//spiritCost 3
	public bool CallBackGetCurrentCupRanking(Network.Message _message)
	{
		if(_message != null) {
			Network.MessageGetNightCupRankUsers message = (Network.MessageGetNightCupRankUsers)_message;
			if(message.IsSuccess == false) {
				isPushButton = false;
				return false;
			}
			// The stored ranking is replaced by the server list. When the player is in it, their
			// phase ranking is written into nowCupResult; otherwise the player is appended with
			// the league ranking from the cup info. With an empty list, the player is appended
			// only for a win by default.
			MyPageRankingInfo.Clear();
			MyPageRankingInfo = message.RankingList;

			if(nowSchedule != null) {
				UserData user = GameStateManager.UserData.Value;
				int league_ranking = 0;
				if(MyPageRankingInfo.Count > 0) {
					bool rankFlg = false;
					for(int i = 0; i < MyPageRankingInfo.Count; i++) {
						if(user.id == MyPageRankingInfo[i].user.id) {
							nowCupResult.ranking = MyPageRankingInfo[i].phase_ranking;
							rankFlg = true;
							break;
						}
					}
					if(rankFlg == false) {
						NightCupInfo cupInfo = GameStateManager.NightCupInfo.Value;
						if(cupInfo != null) {
							league_ranking = cupInfo.league_ranking;
						}
						// 自分をデータに入れておく
						NightCupRankingInfo myInfo = new NightCupRankingInfo(user, nowCupResult, 0, league_ranking, 0);
						MyPageRankingInfo.Add(myInfo);
					}
				} else {
					// 不戦勝の場合は自分をデータに入れておく
					if(nowCupResult.passed == NightCupResultInfo.PASSED.WIN_BY_DEFAULT) {
						NightCupInfo cupInfo = GameStateManager.NightCupInfo.Value;
						if(cupInfo != null) {
							league_ranking = cupInfo.league_ranking;
						}
						NightCupRankingInfo myInfo = new NightCupRankingInfo(user, nowCupResult, 0, league_ranking, 0);
						MyPageRankingInfo.Add(myInfo);
					}
				}
			}
			isUpdateMyPageRanking = true;
		}
		GetHelper();
		// Set even after a null message, so this scene doesn't ask for the ranking again.
		isGetRanking = true;
		return true;
	}

	//
	public void GetUserCupResults()
	{
		Network.MessageGetUserNightCupResults message = new Network.MessageGetUserNightCupResults(CallBackGetUserCupResults);
		message.Send();
	}
	
	//spiritCost 1+6=7
	public bool CallBackGetUserCupResults(Network.Message _message)
	{
		// Groups the player's past results by the year of each cup's start time, shifted by
		// TIME_DIFFERENCE, into up to OLD_RECORD_YEAR_NUM buckets. It then orders the buckets by
		// year, sets the tab years and opens the record panel.
		Network.MessageGetUserNightCupResults message =	(Network.MessageGetUserNightCupResults)_message;
		if(message.IsSuccess == false)
		{
			isPushButton = false;
			return false;
		}
		
		int i = 0;
		int j = 0;
		yearNum = 0;
		for(i = 0; i < OLD_RECORD_YEAR_NUM; i++) {
			resultsYearList[i] = 0;
			if(listCupResults[i] == null) {
				listCupResults[i] = new List<NightCupResultInfo>();
			}
			listCupResults[i].Clear();
		}
		List<NightCupResultInfo> cupResults0 = new List<NightCupResultInfo>();
		List<NightCupResultInfo> cupResults1 = new List<NightCupResultInfo>();
		List<NightCupResultInfo> cupResults2 = new List<NightCupResultInfo>();
		List<NightCupResultInfo> userNightcupResultList = message.UserNightCupResultList;
		if(userNightcupResultList != null) {
			// Results are walked from the end of the list, and each year not seen before takes the
			// next free bucket. Results whose schedule isn't found are skipped.
			for(i = userNightcupResultList.Count - 1; i >= 0; i--) {
				NightCupScheduleData schedule = NightCupScheduleDataManager.GetData(userNightcupResultList[i].cup_number, 0);
				if(schedule != null) {
					System.DateTime cupDate = System.DateTime.Parse(schedule.start_at).Add(System.TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
					int cupYear = cupDate.Year;
					int pos = -1;
					// 今まであるか？
					for(j = 0; j < resultsYearList.Length; j++) {
						if(resultsYearList[j] != 0 && cupYear == resultsYearList[j]) {
							pos = j;
							break;
						}
					}
					// 空いてる場合
					if(pos == -1) {
						// Years past the third distinct one are dropped. Example: with years met
						// as 2015, 2014, 2013 and 2012, the 2012 results are skipped.
						if(yearNum >= OLD_RECORD_YEAR_NUM) {
							continue;
						}
						resultsYearList[yearNum] = cupYear;
						pos = yearNum;
						yearNum++;
					}
					switch(pos) {
					case 0:	cupResults0.Add(userNightcupResultList[i]);	break;
					case 1:	cupResults1.Add(userNightcupResultList[i]);	break;
					case 2:	cupResults2.Add(userNightcupResultList[i]);	break;
					}
				}
			}
			// 古い順にソート
			for(i = 0; i < yearNum; i++) {
				// Each pass finds the largest year still in resultsYearList, stores bucket i at
				// that year's slot and zeroes the slot, so the next pass finds the next largest
				// year.
				int max = 0;
				int pos = -1;
				for(j = 0; j < resultsYearList.Length; j++) {
					if(resultsYearList[j] != 0 && resultsYearList[j] > max) {
						pos = j;
						max = resultsYearList[j];
					}
				}
				if(pos != -1)
				{
					switch(i)
					{ 
					case 0:	listCupResults[pos] = cupResults0;	break;
					case 1:	listCupResults[pos] = cupResults1;	break;
					case 2:	listCupResults[pos] = cupResults2;	break;
					}
					resultsYearList[pos] = 0;
				}
			}
			// Button設定
			for(i = 0; i < OLD_RECORD_YEAR_NUM; i++){
				// Tab years are read back from the first result held in each slot, so a tab's
				// label matches the results under it. Empty slots get -1 and their tab stays
				// hidden.
				if(listCupResults[i].Count > 0) {
					NightCupScheduleData schedule = NightCupScheduleDataManager.GetData(listCupResults[i][0].cup_number, 0);
					System.DateTime cupDate = System.DateTime.Parse(schedule.start_at).Add(System.TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
					resultsYearList[i] = cupDate.Year;
				} else {
					resultsYearList[i] = -1;
				}
			}
		}

		isLoadedOldRecord = true;

		// Opens the record panel at the first tab unless it is already showing; SetupHistory then
		// releases input.
		if(panelManager.CurrentPanel.index != (int)State.RECORD) {
			isPushButton = true;
			panelManager.BringIn((int)State.RECORD);
			yearIndex = 0;
			SetupHistory(0);
		}
		return true;
	}

	// ユーザーヘルパー取得
	private void GetHelper()
	{
		// Brings in my page and fills it from the stored ranking. No request is sent.
		panelManager.BringIn((int)State.MYPAGE);
		SetupMyPage();
	}
	/// <summary>
	/// Marks the shown result as viewed on the server. The result dialog is set up only after a
	/// successful reply.
	/// </summary>
	private void SaveCupResultViewed(int schedule_id)
	{
		Network.MessageSaveNightCupResultViewed message = new Network.MessageSaveNightCupResultViewed(schedule_id, CallBackSaveResultViewed, OnCallbackErrorDialog);
		message.Send();
	}
	//spiritCost 2
	public bool CallBackSaveResultViewed(Network.Message _message)
	{
		if(_message.IsSuccess == false)
		{
			return false;
		}

		SetupCupResult();
		return true;
	}


	private void GetOpponentData()
	{
		// Without a current schedule no match can be set up, so input is only released.
		if(nowSchedule != null) {
			Network.MessageGetNightCupMatchOpponent message
				= new Network.MessageGetNightCupMatchOpponent(nowSchedule.id, CallbackMessageGetOpponent);
			message.Send();
		} else {
			isPushButton = false;
		}
	}

	//spiritCost 4(3+1)
	private bool CallbackMessageGetOpponent(Network.Message _message)
	{
		// Three failure kinds show a dialog. Cup not open, or not in the cup or not at this phase,
		// uses the warning style and reloads cup state on OK. A win by default uses the error
		// style and only releases input. Any other failure releases input and returns false. On
		// success, the user opponent and their record are stored and the match panel opens.
		if(_message != null) {
			Network.MessageGetNightCupMatchOpponent message = (Network.MessageGetNightCupMatchOpponent)_message;
			if(message.IsSuccess == false) {
				string message_text = null;
				bool reload = false;
				if(message.IsCupNotOpen) {
					message_text = TextDataManager.Change("C_CUP_MESSAGE_ERROR_CUP_END");
					reload = true;
				} else if(message.IsPassedByDefault) {
					message_text = TextDataManager.Change("C_CUP_MESSAGE_ERROR_NO_OPPONENT");
				} else if(message.IsNotJoinedCup || message.IsNotReachedPhase) {
					message_text = TextDataManager.Change("C_NIGHT_CUP_MESSAGE_NOT_ENTRY");
					reload = true;
				}
				if(!string.IsNullOrEmpty(message_text)) {
					DialogManager dialog = DialogManager.Instance;
					dialog.CallAppliDialog(message_text, 
					                       reload ? SystemDialog.AppearanceType.Warning : SystemDialog.AppearanceType.Error,
					                       SystemDialog.ButtonType.Ok, (Dialog dlg, int result) => {
						if(reload) {
							GetCupState();
						} else {
							isPushButton = false;
						}
					});
					return true;
				}

				isPushButton = false;
				return false;
			}

			opponent			= message.Opponent;
			opposingUser		= opponent.user;
			opponentType		= OpponentType.UserTeam;
			opponentWinCnt		= message.WinCount;
			opponentLoseCnt		= message.LoseCount;
			opponentDrawCnt		= message.DrawCount;
			opponentRanking		= message.Rank;
			opponentScoreDiff	= message.ScoreDiff;

			panelManager.BringIn((int)State.MATCH);
			SetupMatch();
		} else {
			isPushButton = false;
		}
		return true;
	}

	private void GetCupRanking(int _schedule_id)
	{
		if(_schedule_id > 0) {
			Network.MessageGetNightCupRankUsers message = new Network.MessageGetNightCupRankUsers(_schedule_id, CallBackGetCupRanking);
			message.Send();
		} else { 
			CallBackGetCurrentCupRanking(null);
		}
		return;
	}

	//spiritCost 2
	public bool CallBackGetCupRanking(Network.Message _message)
	{
		if(_message != null) {
			Network.MessageGetNightCupRankUsers message = (Network.MessageGetNightCupRankUsers)_message;
			if(message.IsSuccess == false) {
				isPushButton = false;
				return false;
			}
			SetupGameRankList(message.RankingList, message.ScheduleID);
		} else { 
			SetupGameRankList(null, 0);
		}
		return true;
	}

	/// <summary>
	/// Stores the club name and callback for the result message. If there is no user or no friend
	/// manager, input is released at once; otherwise it stays blocked until CallBackFriendInviting
	/// runs.
	/// </summary>
	public void FriendInviting(UserData _user, CallbackInviting _callback)
	{
		if(isPushButton == true) { return; }
		if(newsView.IsOpen()) { return; }
		isPushButton = true;

		if(_user != null) {
			FD_FriendDataManager mgr = FD_FriendDataManager.GetInstance();
			if(mgr != null) {
				invitingClubName = _user.club_name;
				mgr.ProposeFriendships(_user.id, CallBackFriendInviting);
				callback = _callback;
				return;
			}
		}

		isPushButton = false;
	}
	/// <summary>
	/// Maps each friend result to a dialog text and style. Success and the already-inviting,
	/// already-invited and already-friend results also call the stored callback with 1. Results not
	/// listed show no dialog. Input is released in every case.
	/// </summary>
	private void CallBackFriendInviting(FD_FriendDataManager.RESULT _result)
	{
		string message = null;
		SystemDialog.AppearanceType appType = SystemDialog.AppearanceType.Infomation;

		if(_result == FD_FriendDataManager.RESULT.SUCCESS) {
			message = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_COMPLETE_INVITING"), invitingClubName);
			appType = SystemDialog.AppearanceType.Infomation;
			if(callback != null) {
				callback(1);
			}
		} else if(_result == FD_FriendDataManager.RESULT.INVITER_OVER) {
			UserData user = GameStateManager.UserData.Value;
			int max  = user.friend_count;
			message  = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITER_OVER"), max);
			appType = SystemDialog.AppearanceType.Warning;
		} else if(_result == FD_FriendDataManager.RESULT.TARGET_OVER) {
			message  = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_TARGET_OVER"), invitingClubName);
			appType = SystemDialog.AppearanceType.Warning;
		} else if(_result == FD_FriendDataManager.RESULT.ALREADY_INVITING) {
			message = TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY");
			appType = SystemDialog.AppearanceType.Warning;
			if(callback != null) {
				callback(1);
			}
		} else if(_result == FD_FriendDataManager.RESULT.ALREADY_INVITED) {
			message = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY"), invitingClubName);
			appType = SystemDialog.AppearanceType.Warning;
			if(callback != null) {
				callback(1);
			}
		} else if(_result == FD_FriendDataManager.RESULT.ALREADY_FRIEND) {
			message = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY"), invitingClubName);
			appType = SystemDialog.AppearanceType.Warning;
			if(callback != null) {
				callback(1);
			}
		} else if(_result == FD_FriendDataManager.RESULT.NOT_FRIEND) {
			message = string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_NOT_FRIEND"), invitingClubName);
			appType = SystemDialog.AppearanceType.Warning;
		} else if(_result == FD_FriendDataManager.RESULT.INVALID_STATE) {
			message = TextDataManager.Change("C_FRIEND_MESSAGE_FAILED_INVITING");
			appType = SystemDialog.AppearanceType.Warning;
		}
		if(!string.IsNullOrEmpty(message)) {
			DialogManager dialog = DialogManager.Instance;
			dialog.CallAppliDialog(message, appType, SystemDialog.ButtonType.Ok);
		}
		isPushButton = false;
	}

	// オンラインダイアログコールバック
	private bool OnCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
	{
		// Connection errors leave for the top scene and return true. Any other error type returns
		// false.
		if(error == Network.ErrorType.Connect) {
			GameStateManager.GotoScene(GameScene.Top);
			return true;
		}
		return false;
	}

	// TOP画面
	public void SetupTop()
	{
		// The top panel needs no data, so opening it only releases input.
		isPushButton = false;
	}

	public void OnClickAward()
	{
		if(isPushButton == true) { return; }
		if(cupNewsSchedule == null) { return; }
		if(newsView.IsOpen()) { return; }

		// ゲームが本番用ならばURL部分を変える
		string url	= cupNewsSchedule.url + "?offset=" + System.TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")).TotalSeconds;
		// The TIME_DIFFERENCE offset in seconds is added as a query value. Builds not marked for
		// release use sta_url instead of url.
		if(!Settings.Instance.ForRelease)
		{ 
			url = cupNewsSchedule.sta_url + "?offset=" + System.TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")).TotalSeconds;
		}
		newsView.Open(url);
	}

	public void OnClickCloseWeb()
	{
	}

	// 記録
	public void OnClickRecord()
	{
		if(isPushButton == true) { return; }
		if(newsView.IsOpen()) { return; }

		// Past results are fetched only on the first click. Later clicks switch to the record
		// panel at the first tab, or do nothing when it already shows.
		if(!isLoadedOldRecord) {
			isPushButton = true;
			GetUserCupResults();
		} else if(panelManager.CurrentPanel.index != (int)State.RECORD) {
			isPushButton = true;
			panelManager.BringIn((int)State.RECORD);
			yearIndex = 0;
			SetupHistory(0);
		}
	}
	public void SetupHistory(int _index)
	{
		// Shows the game list for tab _index and hides the status and rank lists. Each tab button
		// shows only when its year is positive, with the year as its label. The no-data text shows
		// when the selected tab has no year, and input is released at the end.
		GameStateManager.DeactivateChildren(ListGame.gameObject, true);
		GameStateManager.DeactivateChildren(ListGameStatus.gameObject, false);				
		GameStateManager.DeactivateChildren(ListRank.gameObject, false);
		ListGame.gameObject.SetActiveRecursively(true);
		ListGameStatus.gameObject.SetActiveRecursively(false);
		ListRank.gameObject.SetActiveRecursively(false);
		Resources.UnloadUnusedAssets();

		for(int i = 0; i < OLD_RECORD_YEAR_NUM; i++) {
			GameStateManager.DeactivateChildren(TabButtons[i].gameObject, (resultsYearList[i] > 0));
			TabButtons[i].gameObject.SetActiveRecursively(resultsYearList[i] > 0);
			if(resultsYearList[i] > 0) {
				TabButtons[i].Text = resultsYearList[i].ToString();
			}
		}

		if(resultsYearList[_index] > 0) {
			labelNoGameData.Text = string.Empty;
		} else {
			labelNoGameData.Text = TextDataManager.Change("C_CUP_MESSAGE_NO_DATA");
		}

		LabelListName.Text = TextDataManager.Change("C_CUP_LABEL_OLDRECORD");
		strCheckRecordCupName = string.Empty;
		// 対戦結果リスト
		if(ListGame != null && listCupResults[_index] != null) {
			NightCupMatchListGenerator generator = ListGame.GetComponent<NightCupMatchListGenerator>();
			if(generator != null) {
				generator.SetupList(listCupResults[_index].ToArray());
				Resources.UnloadUnusedAssets();
				// すべて解除
				ListGame.SetSelectedItem(-1);
			}
		}
		isPushButton = false;
	}

	/// <summary>
	/// Returns false after switching from the rank list back to the game list. A back press
	/// therefore leaves the record panel only when the game list already shows.
	/// </summary>
	private bool IsReturnFromRecord()
	{
		//　ランキング　⇒　履歴一覧
		if(ListRank.gameObject.active) {
			Debug.Log("ListGameStatus.gameObject");
			GameStateManager.DeactivateChildren(ListGame.gameObject, true);
			GameStateManager.DeactivateChildren(ListGameStatus.gameObject, false);				
			GameStateManager.DeactivateChildren(ListRank.gameObject, false);
			ListGame.gameObject.SetActiveRecursively(true);
			ListGameStatus.gameObject.SetActiveRecursively(false);
			ListRank.gameObject.SetActiveRecursively(false);
			for(int i = 0; i < OLD_RECORD_YEAR_NUM; i++) {
				GameStateManager.DeactivateChildren(TabButtons[i].gameObject, (resultsYearList[i] > 0));
				TabButtons[i].gameObject.SetActiveRecursively(resultsYearList[i] > 0);
				if(resultsYearList[i] > 0) {
					TabButtons[i].Text = resultsYearList[i].ToString();
				}
			}
			ListGame.SetSelectedItem(-1);
			LabelListName.Text = TextDataManager.Change("C_CUP_LABEL_OLDRECORD");

			return false;
		}
		return true;
	}

	//============================
	// 　　　制覇年タブ
	//============================
	public void OnClickTab1()
	{
		// Each tab reloads the list only when it isn't already the selected one.
		if(yearIndex != 0) {
			yearIndex = 0;
			SetupHistory(yearIndex);
		}
	}

	public void OnClickTab2()
	{
		if(yearIndex != 1) {
			yearIndex = 1;
			SetupHistory(yearIndex);
		}
	}

	public void OnClickTab3()
	{
		if(yearIndex != 2) {
			yearIndex = 2;
			SetupHistory(yearIndex);
		}
	}

	public void OnClickRecordCloseButton()
	{
		panelManager.BringIn((int)State.TOP);
	}

	public void ShowGameRankList(int _id)
	{
		// Blocks input and requests the ranking of schedule _id. SetupGameRankList releases input
		// when the reply arrives.
		if(isPushButton == true) { return; }
		if(newsView.IsOpen()) { return; }
		isPushButton = true;
		
		GetCupRanking(_id);
	}
	private void SetupGameRankList(List<NightCupRankingInfo> _list, int _schedule_id)
	{
		// A null or empty list shows the no-prize-winner text. The list is filled only when the
		// schedule record is found. The rank list is shown either way and input is released.
		bool isFailed = true;
		if(_list != null) {
			NightCupRecordListGenerator generator = ListRank.GetComponent<NightCupRecordListGenerator>();
			if(generator != null) {
				NightCupScheduleData schedule = DataBase.ManagerBase<NightCupScheduleDataManager, NightCupScheduleData>.Get(_schedule_id);
				if(schedule != null) {
					LabelListName.Text = schedule.GetCupName();
					generator.SetupList(_list.ToArray(), _schedule_id);
				}
			}
			isFailed = (_list.Count == 0);
		}
		if(isFailed){
			labelNoRankData.Text = TextDataManager.Change("C_CUP_MESSAGE_NO_PRIZEWINNER");
		}else{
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
	public void OnClickMatchPanel()
	{
		// For the selected row, GetData(cup_number, 1) turns the cup number into a schedule and
		// that schedule's ranking is requested. The status list shows while the request runs, and
		// SetupGameRankList switches to the rank list on reply.
		IUIListObject item = ListGame.SelectedItem;
		if(item != null) {
			Resources.UnloadUnusedAssets();
			NightCupResultInfo cupResultInfo = null;
			NightCupMatchPanel matchPanel = item.gameObject.GetComponent<NightCupMatchPanel>();
			if(matchPanel != null) {
				cupResultInfo = matchPanel.GetNightCupResultInfo();
			}
			if(cupResultInfo != null) {
				CupGameStatusListGenerator generator = ListGameStatus.GetComponent<CupGameStatusListGenerator>();
				//		スケジューラー
				NightCupScheduleData schedule = NightCupScheduleDataManager.GetData(cupResultInfo.cup_number, 1);
				ShowGameRankList(schedule.id);
			}
			
			GameStateManager.DeactivateChildren(ListGame.gameObject, false);
			GameStateManager.DeactivateChildren(ListGameStatus.gameObject, true);				
			GameStateManager.DeactivateChildren(ListRank.gameObject, false);
			ListGame.gameObject.SetActiveRecursively(false);
			ListGameStatus.gameObject.SetActiveRecursively(true);
			ListRank.gameObject.SetActiveRecursively(false);
		}
	}

	// マイページ
	public void SetupMyPage()
	{
		NightCupRecordListGenerator generator = ListMyPage.GetComponent<NightCupRecordListGenerator>();
		// The ranking list is rebuilt only after a new ranking has arrived and while a current
		// schedule exists. The no-ranking text shows whenever the stored list is empty.
		if(isUpdateMyPageRanking && currentScheduleID != 0) {
			NightCupRecordListGenerator gene = ListMyPage.GetComponent<NightCupRecordListGenerator>();
			if (gene != null) {
				gene.SetupList(MyPageRankingInfo.ToArray(), currentScheduleID);
			}
		}
		isUpdateMyPageRanking = false;

		if(MyPageRankingInfo != null && MyPageRankingInfo.Count > 0) {
			labelNoNowRanking.Text = string.Empty;
		} else {
			labelNoNowRanking.Text = TextDataManager.Change("C_CUP_MESSAGE_MESSAGE_UNDER_A_TOTAL_RANKING");
		}

		if(nowSchedule != null) {
			//表示設定
			string rank_text = string.Empty;
			UserData user = GameStateManager.UserData.Value;
			//Info Block
			HometownData hometown = HometownDataManager.Get(user.hometown_id);
			AreaData area = AreaDataManager.Get(hometown.area_id);
			BlockData block = BlockDataManager.Get(area.block_id);
			rank_text = string.Empty;
			
			LabelMyPageNowCupName.Text = nowSchedule.GetCupName();

			// A win by default shows its own text instead of a rank, and a ranking of 0 shows the
			// out-of-rank text.
			if(nowCupResult.passed == NightCupResultInfo.PASSED.WIN_BY_DEFAULT) {
				rank_text = TextDataManager.Change("C_CUP_WIN_BY_DEFAULT");
			} else {
				if(nowCupResult.ranking > 0) {
					rank_text = string.Format(TextDataManager.Change("C_CUP_VALUE_RANK"), nowCupResult.ranking);
				} else {
					rank_text = TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
				}
			}
			LabelMyPageNowCupName.Text += " : " + rank_text;
			
			int win_no = nowCupResult.win_cnt;
			int lose_no = nowCupResult.lose_cnt;
			int draw_no = nowCupResult.draw_cnt;
			int score_diff = nowCupResult.score_diff;
			// Points are 3 per win and 1 per draw. Example: 4 wins, 1 loss and 2 draws give 14
			// points and 7 games played.
			int point =  win_no * 3 + draw_no;
			LabelMyPageNowCupRecord.Text = string.Format(TextDataManager.Change("C_CUP_VALUE_RECORD4"), win_no, lose_no, draw_no, point, score_diff);
			
			int endGameNum = win_no + lose_no + draw_no;
			MatchNowGameNum = endGameNum;
			MatchMaxGameNum = nowSchedule.max_games;
			Debug.Log("nowSchedule.max_games = " + nowSchedule.max_games);
			// With max_games 10: 9 games played gives NEXT_OVER, 10 gives MATCH_OVER and 3 gives
			// NORMAL. max_games 0 gives INFINITY, and the counter then shows a text instead of
			// numbers.
			if(MatchMaxGameNum == 0) {
				matchState = MATCH_STATE.INFINITY;
			} else if(MatchNowGameNum == MatchMaxGameNum - 1) {
				matchState = MATCH_STATE.NEXT_OVER;
			} else if(MatchNowGameNum == MatchMaxGameNum) {
				matchState = MATCH_STATE.MATCH_OVER;
			} else {
				matchState = MATCH_STATE.NORMAL;
			}
			
			if(matchState == MATCH_STATE.INFINITY) {
				LabelCountGame.Text = TextDataManager.Change("C_CUP_LABEL_MACHE_COUNTER_INFO");
			} else {
				// Both numbers are padded to three digits, so 5 of 20 shows 005/020.
				LabelCountGame.Text  = string.Format("{0:000}/{1:000}", MatchNowGameNum, MatchMaxGameNum);
			}
			
			// At the limit, the counter text color is set to red and EmptyButton is shown in place
			// of NextButton.
			if(matchState == MATCH_STATE.MATCH_OVER) {	// 回数が上回った場合は、終了へ遷移
				LabelCountGame.textColor = new Color(255, 0, 0);
				GameStateManager.DeactivateChildren(EmptyButton.gameObject, true);
				GameStateManager.DeactivateChildren(NextButton.gameObject, false);
				EmptyButton.gameObject.SetActiveRecursively(true);
				NextButton.gameObject.SetActiveRecursively(false);
			}
			GameStateManager.DeactivateChildren(matchCount, true);
			matchCount.SetActiveRecursively (true);

			LabelMyPageCupGameInfo.Text = string.Format(TextDataManager.Change("C_CUP_MAX_MATCH_COUNT"), MatchMaxGameNum);
			LabelMyPageOldRanking.Text = string.Empty;
		}
		// Parentを切り替える（切り替え内容物なのでActiveはTrueで切り替えないと変なことになる）
		MyPageSet.gameObject.transform.parent = panelManager.CurrentPanel.gameObject.transform;
		GameStateManager.DeactivateChildren(MyPageSet.gameObject, true);
		MyPageSet.gameObject.SetActiveRecursively(true);
		isPushButton = false;
	}


	////	Friend
	public void OnClickFriendPlayer()
	{
		// Toggles between the friend panel and my page. MyPageSet is moved under my page when
		// returning there.
		if(panelManager.CurrentPanel.index != (int)State.FRIEND) {
			panelManager.BringIn((int)State.FRIEND);
			SetupFriend();
		} else {
			panelManager.BringIn((int)State.MYPAGE);
			MyPageSet.gameObject.transform.parent = panelManager.CurrentPanel.gameObject.transform;
			GameStateManager.DeactivateChildren(MyPageSet.gameObject, true);
			MyPageSet.gameObject.SetActiveRecursively(true);

		}		
	}

	private void SetupFriend()
	{
		// The friend list is rebuilt only when isUpdateHelper is set and a current schedule
		// exists, and the flag is cleared afterwards. The no-helper text shows whenever helperList
		// is empty.
		if(isUpdateHelper && currentScheduleID != 0) {
			CupFriendPlayerListGenerator generator = ListFriend.GetComponent<CupFriendPlayerListGenerator>();
			if(generator != null) {
				generator.SetupList(helperList.ToArray(), currentScheduleID, CallbackPlayerListShortCut);
			}
		}
		isUpdateHelper = false;

		// フレンド数等のメッセージ表示チェック
		if(helperList != null && helperList.Count > 0) {
			labelNoHelper.Text = string.Empty;
		} else {
			labelNoHelper.Text = TextDataManager.Change("C_CUP_MESSAGE_NO_HELPER");
		}

		// Parentを切り替える（切り替え内容物なのでActiveはTrueで切り替えないと変なことになる）
		MyPageSet.gameObject.transform.parent = panelManager.CurrentPanel.gameObject.transform;
		GameStateManager.DeactivateChildren(MyPageSet.gameObject, true);
		MyPageSet.gameObject.SetActiveRecursively(true);
	}

	public void OpenGreetingView(int _user_id)
	{
		if(isPushButton == true) { return; }
		if(newsView.IsOpen()) { return; }
		isPushButton = true;
		
		// Only one greeting window is open at a time. The friend list is hidden while it is open
		// and shown again by GreetingCallback, which also releases input.
		if(greetingViewObject == null) {
			// ユーザー一覧を見えなくしておく
			GameStateManager.DeactivateChildren(ListFriend.gameObject, false);
			ListFriend.gameObject.SetActiveRecursively(false);
			greetingViewObject = Instantiate (greetingViewPrefab) as FD_GreetingView;
			greetingViewObject.OpendWindow(_user_id, GreetingCallback);
		} else {
			isPushButton = false;
		}
	}
	// 挨拶ウィンドウコールバック
	public void GreetingCallback(int _result)
	{
		
		if(greetingViewObject != null) {
			Destroy(greetingViewObject.gameObject);
			greetingViewObject = null;
			
			// ユーザー一覧を見えるようにしておく
			GameStateManager.DeactivateChildren(ListFriend.gameObject, true);
			ListFriend.gameObject.SetActiveRecursively(true);
		}
		
		isPushButton = false;
	}
	public void SetupGreeingButton()
	{
		// Refreshes the greeting button on each friend row that has a CupFriendPlayerPanel.
		for(int i = 0; i < ListFriend.Count; i++) {
			UIListItem item = (UIListItem)ListFriend.GetItem(i);
			if(item != null) {	//二重チェック
				CupFriendPlayerPanel fplp = item.gameObject.GetComponent<CupFriendPlayerPanel>();
				if(fplp != null) {
					fplp.SetupGreetingButton();
				}
			}
		}
	}


//======複数試合対応による変更版THE GAME==========================================================================================
	public void SetupMatch()
	{
		// Fills the cup name, both clubs' data and the cost labels for the match panel.
		// nowSchedule must be set, which GetOpponentData checks before requesting the opponent.
		// Input is released before the cost labels are drawn.
		GameStateManager.DeactivateChildren(NextButton.gameObject, false);
		NextButton.gameObject.SetActiveRecursively(false);
		
		//Cup
		LabelCupName.Text = nowSchedule.GetCupName();
		
		//	Set Data 
		SetMyData(); 
		SetOpponentData();
		
		Resources.UnloadUnusedAssets();
		
		isPushButton = false;
		
		if(nowSchedule != null) {
			needGameCost = nowSchedule.match_point_cost;
		}
		labelNeededGameCost.Text = "- " + needGameCost;
		SetGameCostLabel(true);
	}
	
	//	GameCost
	private void SetGameCostLabel(bool _force)
	{
		UserData user = GameStateManager.UserData.Value;
		if(user != null) {
			// With _force false, labels change only when match_point differs from the last shown
			// value. A negative remainder shows the can't-play label instead of the after-cost
			// labels. Example: 5 points with a cost of 10 gives -5.
			if(_force || currentGameCost != user.match_point)
			{
				currentGameCost = user.match_point;
				// {0:d4} pads to four digits, so 30 shows 0030.
				labelCurrentGameCost.Text = string.Format("{0:d4}", currentGameCost);
				afterGameCost = currentGameCost - needGameCost;
				if(afterGameCost < 0) {
					GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject, true);
					GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, false);
					GameStateManager.DeactivateChildren(labelAfterGameCostName.gameObject, false);
					labelCantPlayMatch.gameObject.SetActiveRecursively(true);
					labelAfterGameCost.gameObject.SetActiveRecursively(false);
					labelAfterGameCostName.gameObject.SetActiveRecursively(false);
				} else {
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
	
	//	Set Player Data
	public void SetMyData()
	{
		// Reads the record from nowCupResult, so it must be set. The nickname falls back to the
		// default text when empty.
		UserData user = GameStateManager.UserData.Value;
		if(user != null) {
			//	Name
			LabelMyCulbName.Text = user.club_name;
			if( string.IsNullOrEmpty(user.nickname)){
				this.m_LabelMyNickName.text = LegendTextDataManager.Change("DEFAULT_NICKNAME");
			}else{
				this.m_LabelMyNickName.text = user.nickname;
			}
			//	Level
			LabelMyCulbLevel.Text = TextDataManager.Change("C_LEAGUE_LABEL_CLUB_LEBEL") + user.level;
			//	Emblem
			EmblemData emblemData = EmblemDataManager.Get(user.emblem_id);
			ImageMyEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
			//
			myWinCnt	= nowCupResult.win_cnt;
			myLoseCnt	= nowCupResult.lose_cnt;
			myDrawCnt	= nowCupResult.draw_cnt;
			myRanking	= nowCupResult.ranking;
			myScoreDiff	= nowCupResult.score_diff;
			//point
			int point =  myWinCnt*3 + myDrawCnt;
			int endGameNum =  myWinCnt + myLoseCnt + myDrawCnt;
			// The match value label shows the score difference. The rank text uses the out-of-rank
			// text for ranking 0, followed by points and games played.
			ValueMyMatch.Text = myScoreDiff.ToString();
			ValueMyWin.Text = myWinCnt.ToString();
			ValueMyLose.Text = myLoseCnt.ToString();
			ValueMyDraw.Text = myDrawCnt.ToString();
			ValueMyRank.Text = string.Format(TextDataManager.Change("C_CUP_VALUE_RECORD3"), myRanking != 0 ?string.Format(TextDataManager.Change("C_CUP_VALUE_RANK"), myRanking) : TextDataManager.Change("C_CUP_VALUE_RANK_OUT"), point, endGameNum);
		}
 	}
	
	//	Set Opponent Data
	public void SetOpponentData()
	{
		// A user opponent gets the full record from the opponent reply. An NPC opponent gets only
		// its name, the default nickname, its level and its emblem.
		if(opposingUser != null) {
			//	Name
			LabelOpponentCulbName.Text = opposingUser.club_name;
			if( string.IsNullOrEmpty(opposingUser.nickname)){
				this.m_LabelOpponentNickName.text = LegendTextDataManager.Change("DEFAULT_NICKNAME");
			}else{
				this.m_LabelOpponentNickName.text = opposingUser.nickname;
			}
			//	Level
			LabelOpponentCulbLevel.Text = TextDataManager.Change("C_LEAGUE_LABEL_CLUB_LEBEL") + opposingUser.level;
			//	Emblem
			EmblemData emblemData = EmblemDataManager.Get(opposingUser.emblem_id);
			ImageOpponentEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
			//point
			int point =  opponentWinCnt*3 + opponentDrawCnt;
			int endGameNum =  opponentWinCnt + opponentLoseCnt + opponentDrawCnt;

			ValueOpponentMatch.Text = opponentScoreDiff.ToString();
			ValueOpponentWin.Text = opponentWinCnt.ToString();
			ValueOpponentLose.Text = opponentLoseCnt.ToString();
			ValueOpponentDraw.Text = opponentDrawCnt.ToString();
			ValueOpponentRank.Text = string.Format(TextDataManager.Change("C_CUP_VALUE_RECORD3"), opponentRanking != 0 ? string.Format(TextDataManager.Change("C_CUP_VALUE_RANK"), opponentRanking) : TextDataManager.Change("C_CUP_VALUE_RANK_OUT"), point, endGameNum);
		} else if(npcOpponent != null) {
			//	Name
			LabelOpponentCulbName.Text = npcOpponent.name;
			this.m_LabelOpponentNickName.text = LegendTextDataManager.Change("DEFAULT_NICKNAME");
			//	Level
			LabelOpponentCulbLevel.Text = TextDataManager.Change("C_LEAGUE_LABEL_CLUB_LEBEL") + npcOpponent.level;
			//	Emblem
			EmblemData emblemData = EmblemDataManager.Get(npcOpponent.emblem_id);
			ImageOpponentEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
		}
	}


	//match start button
	public void OnClickMatchStart()
	{
		if(isPushButton == true) { return; }
		if(newsView.IsOpen()) { return; }
		
		// With one game left, the notice shows first. Its OK sets emptyDialogInfoDisp and calls
		// this method again, which then goes on to the match check.
		if(emptyDialogInfoDisp == false && matchState == MATCH_STATE.NEXT_OVER) {
			DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_CUP_NEXT_OVER_MATCH_INFOMATION"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, (Dialog dialog, int result) => {
				emptyDialogInfoDisp = true;
				OnClickMatchStart();
			});
			return;
		}
		emptyDialogInfoDisp = false;
		isPushButton = true;
		CheckStartMatch(true);
	}
	/// <summary>
	/// Minutes before the cup's end within which starting a match asks for confirmation.
	/// </summary>
	private static readonly int WARNING_GO_MATCH = 10;		// 終了間際は試合開始前に確認を出す

	private void CheckStartMatch(bool _confirm)
	{
		// Remaining time is end_at shifted by TIME_DIFFERENCE minus now. An ended cup shows the
		// end text and reloads cup state. With WARNING_GO_MATCH minutes or less left and _confirm
		// set, Yes calls this method again with _confirm false so the question isn't asked twice.
		// Example: 8 minutes left asks; 15 minutes starts at once.
		System.TimeSpan rest = System.DateTime.Parse(nowSchedule.end_at).Add(System.TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"))) - System.DateTime.Now;
		if(rest.TotalMinutes <= 0) {
			DialogManager dialog = DialogManager.Instance;
			dialog.CallAppliDialog(string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_END"), nowSchedule.GetCupName()), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (Dialog _dialog, int _result) => {
				GetCupState();
			});
		} else if(_confirm && rest.TotalMinutes <= WARNING_GO_MATCH) {
			DialogManager dialog = DialogManager.Instance;
			dialog.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_CONFIRM_MATCH_START"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, (Dialog _dialog, int _result) => {
				if(_result == 1) {
					CheckStartMatch(false);
				} else {
					isPushButton = false;
				}
			});
		} else {
			StartCupMatch();
		}
	}
	//    対戦
	private void StartCupMatch()
	{
		Team opponentTeam = null;
		
		// The match point cost is taken first. If CostProcess refuses, input is released and no
		// game object is made.
		if(!CostProcess.StartProcess(CostProcess.CostType.Cup, needGameCost, true)) {
			isPushButton = false;
			return;
		}

		GameObject newGame = Instantiate (theGame, Vector3.zero, Quaternion.identity) as GameObject;
		TheGame game = newGame.GetComponent<TheGame>();
		
		game.gameCost = needGameCost;
		
		game.matchType = TheGame.MatchType.NightRepresentationGame;
		game.isHomeGame = true;
		
		// One of four stadium ids is picked at random. Random.Range with int arguments excludes
		// the upper bound, so the index is 0 to 3.
		int[] stadiumIDs = {4,5,6,7};
		int randomIndex = UnityEngine.Random.Range(0, stadiumIDs.Length);//最後は含まない
		if(randomIndex >= (stadiumIDs.Length - 1))
		{
			randomIndex = stadiumIDs.Length - 1;
		}
		game.stadiumID = stadiumIDs[randomIndex];
		
		game.isYaocho = false;
		game.cup_schedule_id = currentScheduleID;
		
		// The game gets a new empty helper list, and the schedule's reward values are copied onto
		// it.
		helperList = new List<CupHelper>();
		game.cup_helpers = helperList;
		game.award_win_exp = nowSchedule.award_win_exp;
		game.award_lose_exp = nowSchedule.award_lose_exp;
		game.award_draw_exp = nowSchedule.award_draw_exp;
		game.award_win_supporter_cnt = nowSchedule.award_win_supporter_cnt;
		game.award_lose_supporter_cnt = nowSchedule.award_lose_supporter_cnt;
		game.award_draw_supporter_cnt = nowSchedule.award_draw_supporter_cnt;
		game.award_finish_exp = nowSchedule.award_finish_exp;

		// The opponent request in this scene sets only user opponents. The NPC branch uses
		// npcOpponent and npc_formation_id, which only GetRandomNPC sets.
		if(opponentType == OpponentType.UserTeam) {
			opponentTeam = OpposingTeamManager.InstantiateOpposingTeam(opponent).GetComponent<Team>();
		} else {
			opponentTeam = OpposingTeamManager.InstantiateNPCTeam(npcOpponent, npc_formation_id).GetComponent<Team>();
		}
		if(opposingUser != null) {
			GameResult.opponentEmblemID = opposingUser.emblem_id;
		} else {
			GameResult.opponentEmblemID = npcOpponent.emblem_id;
		}

		// The blank level loads only when the opponent team was made. Otherwise input is released
		// and the scene stays.
		if(opponentTeam != null) {
			GameStateManager.LoadLevelAndEffect("Blank");
		} else {
			isPushButton = false;
		}
	}
	private void GetRandomNPC(int _league_id)
	{
		Debug.Log("GetRandomNPC: " + _league_id);
		// Picks a random NPC match entry for the league. Random.Range(0, n) excludes n, so the
		// index stays inside a non-empty list.
		LeagueNpcMatchData[] data = LeagueNpcMatchDataManager.MakeList(_league_id);
		int n = data.Length;
		n = UnityEngine.Random.Range(0, n);
		int club_id = data[n].npc_club_id;
		npc_formation_id = data[n].formation_id;
		npcOpponent = DataBase.ManagerBase<NpcClubDataManager, NpcClubData>.Get(club_id);
	}
	
	///		Result
	public void SetupMacthResult()
	{
		Object.Instantiate (resultPrefab);
	}		
	
	// リザルト画面閉じた？
	private IEnumerator WaitingForResultClosed()
	{
		// Polls every frame until isOpenResult turns false. Start waits on this before doing
		// anything else.
		while(isOpenResult == true) {
			yield return null;
		}
		yield return true;
	}

	// カップ優勝演出 override SceneLeagueがコピーされているので変更時は注意！
	private IEnumerator StartVictoryAction()
	{
		// Creates a TheGame for stadium 1, loads the player's team into it and loads the promotion
		// scene. Network access is marked busy around the loading.
		DialogManager.Instance.AddNetworkAccess();
		GameObject newGame = Instantiate (theGame, Vector3.zero, Quaternion.identity) as GameObject;
		if(newGame != null) {
			TheGame game = newGame.GetComponent<TheGame>();
			game.stadiumID = 1;
			game.matchType = TheGame.MatchType.NightRepresentationGame;
			
			// Set before leaving. When this scene starts again, Start sees the flag and shows the
			// stored result, and SetupCupResult clears it instead of playing the victory again.
			GameResult.isVictory = true;		// リザルトダイアログに移行するとこのフラグが落とされているので
			
			yield return StartCoroutine(LoadPlayerTeam());
			
			Application.LoadLevel("LeaguePromotion");
		}
		DialogManager.Instance.SubNetworkAccess();
	}
	private IEnumerator LoadPlayerTeam()
	{
		Debug.Log("LoadPlayerTeam");
		// Finds the TheGame just created and builds a new player team for it from the team data.
		// The goalkeeper is loaded first, then FIELD_PLAYER_NUM field players in order, each by
		// its own coroutine.
		TheGame game = (TheGame)FindObjectOfType(typeof(TheGame));
		if(game != null) {
			// データロード前にチームインスタンス化
			Team playerTeam = null;
			if(playerTeam == null) {
				GameObject playerTeamObj = new GameObject("Player Team");
				playerTeam = playerTeamObj.AddComponent<Team>();
			}
			TeamData tData		= GameStateManager.TeamData.Value;
			UserData uData		= GameStateManager.UserData.Value;
			
			playerTeam.originalFormationID = tData.formation_id;
			playerTeam.teamName = uData.club_name;
			playerTeam.emblermID = uData.emblem_id;
			
			yield return StartCoroutine(LoadGoalKeeper(playerTeam, tData, uData));
			for(int i = 0; i < FIELD_PLAYER_NUM; i++) {
				yield return StartCoroutine(LoadFieldPlayer(playerTeam ,i, tData, uData));
			}
			
			game.playerTeam	= playerTeam;
		}
		yield return true;
	}
	
	//
	private IEnumerator LoadGoalKeeper(Team _team, TeamData tData, UserData uData)
	{
		// エースID
		long keeperID = tData.goalKeeper;
		// The goalkeeper id comes from the team data and must be in the owned footballer data. The
		// avatar gets the keeper tag and layer, a GoalKeeper component and a trigger collider, and
		// is then shown.
		OwnedFootballerData keeperData = GameStateManager.OwnedFootballerData.Value[keeperID];
		AvatarController player = CreateKeeperAvatar(keeperData, uData.keeper_uniform);
		player.name = keeperData.commonData.name;
		player.gameObject.tag = GOALKEEPER_TAG;
		ChangeTargetLayer(player.gameObject.transform, GOALKEEPER_TAG);
		GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
		
		goalKeeper.hisTeam = _team;
		_team.goalKeeper = player.gameObject;
		
		yield return StartCoroutine(AddCollider(player.gameObject));
		goalKeeper.ReadyForCutScene();
		goalKeeper.ShowOrHide(true);
		yield return true;
	}
	private IEnumerator LoadFieldPlayer(Team _team, int index, TeamData tData, UserData uData)
	{
		// index is both the slot in the team data's fieldPlayers and the player's positionID. The
		// object is stored at the same index in the team.
		long playerID = tData.fieldPlayers[index];
		OwnedFootballerData pData = GameStateManager.OwnedFootballerData.Value[playerID];
		AvatarController player = CreateFieldPlayerAvatar(index, pData, uData.field_uniform);
		player.name = pData.commonData.name;
		player.gameObject.tag = FIELD_PLAYER_TAG;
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
	
	//
	private AvatarController CreateKeeperAvatar(OwnedFootballerData pData, UniformAvatarInfomation uData)
	{
		// Shares src and avatarInfo with CreateFieldPlayerAvatar, so each avatar is created before
		// the next call overwrites them. PC footballers use their person data and others their
		// barcode appearance. The keeper wears number 1.
		if(pData.footballer_type == OwnedFootballerType.Pc)
		{
			PcFootballerData pcData = pData.pcData;
			src.person = pcData.person;
		}
		else
		{
			BarcodeFootballerData bcData = pData.barcodeData;
			src.person = bcData.appearance;
		}
		src.uniform = uData;
		// 
		src.number = 1;
		
		avatarInfo.SetInfomation(src);
		return AvatarController.Create(avatarInfo);
	}
	
	
	private AvatarController CreateFieldPlayerAvatar(int index, OwnedFootballerData pData, UniformAvatarInfomation uData)
	{
		if(pData.footballer_type == OwnedFootballerType.Pc)
		{
			PcFootballerData pcData = pData.pcData;
			src.person = pcData.person;
		}
		else
		{
			BarcodeFootballerData bcData = pData.barcodeData;
			src.person = bcData.appearance;
		}
		src.uniform = uData;
		// 
		if(index < FIELD_PLAYER_NUM) {
			// Field numbers are index + 2, so index 0 wears 2 and index 9 wears 11.
			src.number = index + 2;
		}
		
		avatarInfo.SetInfomation(src);
		return AvatarController.Create(avatarInfo);
	}

	/// <summary>
	/// The tag names also serve as layer names in ChangeTargetLayer, so layers with these names
	/// must exist.
	/// </summary>
	private static readonly string  FIELD_PLAYER_TAG = "Field Player";
	private static readonly string	GOALKEEPER_TAG   = "Goal Keeper";
	private static readonly int		FIELD_PLAYER_NUM = 10;
	//	Change Target Layer
	private void ChangeTargetLayer(Transform _target, string _layerName)
	{
		// Sets the layer on the target and, recursively, on every descendant. A null target does
		// nothing.
		if(_target != null) {
			_target.gameObject.layer = LayerMask.NameToLayer(_layerName);
			foreach(Transform traget in _target) {
				traget.gameObject.layer = LayerMask.NameToLayer(_layerName);
				ChangeTargetLayer(traget, _layerName);
			}
		}
	}
	private IEnumerator AddCollider(GameObject _player)
	{
		if(_player != null) {
			// Each player gets a trigger box 1 wide, 2 high and 2 deep, centered 1 unit up.
			BoxCollider collider = _player.AddComponent<BoxCollider>();
			collider.isTrigger = true;
			collider.center = new Vector3(0f, 1f, 0f);
			collider.size = new Vector3(1f, 2f, 2f);
		}
		yield return true;
	}
	// 結果表示を行うべきカップを取得。
	// 条件①→終了したカップだが、結果OKボタンを押したかどうかはカップ情報で判断
	// 条件②→終了したカップで、無条件で表示させる順位を保有しているもの

	// ① 先ずは終了したカップで未読の場合は表示する
	private bool GetShowRsultPreviousCupScheduleID(out int _schedule_id, out int _rank)
	{
		// The previous cup's result is shown only when its flag is true, its schedule exists, it
		// is unread and the player had a group. The rank is its ranking when at least one game was
		// played, or RANK_WIN_BY_DEFAULT for a win by default. Otherwise _schedule_id stays -1.
		Debug.Log("GetShowRsultPreviousCupScheduleID");
		_schedule_id = -1;
		_rank = 0;
		// 前回データが無ければチェック不要
		if(previousCupResult != null) {
			if(!previousCupFlags) {
				Debug.Log("Phase" + 1 + "Flag false");
				return false;
			}
			NightCupScheduleData schedule = NightCupScheduleDataManager.GetData(previousCupResult.cup_number, 0);
			if(schedule != null) {
				if(previousCupResult.result_viewed) {
					Debug.Log("Phase" + 1 + " viewed");
					return false;
				}
				// 結果ダイアログを表示すべきか。
				if(previousCupResult.group_number != 0) {
					if(previousCupResult.win_cnt + previousCupResult.lose_cnt + previousCupResult.draw_cnt > 0) {
						_schedule_id = schedule.id;
						_rank = previousCupResult.ranking;
						Debug.Log("Phase" + 1 + " Not viewed");
						return true;
					}
					if(previousCupResult.passed == NightCupResultInfo.PASSED.WIN_BY_DEFAULT) {
						_schedule_id = schedule.id;
						_rank = CupResultRankImage.RANK_WIN_BY_DEFAULT;
						Debug.Log("Phase" + 1 + " Not viewed");
						return true;
					}
				}
			}
		} 
		
		Debug.Log("No Data");
		return false;
	}

	// ① プラス現在進行中のカップで、かつ結果が入っており、未読の場合は表示する
	private bool GetShowRsultCurrentCupScheduleID(out int _schedule_id, out int _rank)
	{
		// Runs the same checks for the current result, plus two more. Its cup number must point to
		// a schedule other than currentScheduleID, and that schedule's span from its end must not
		// be negative.
		Debug.Log("GetShowRsultCurrentCupScheduleID");
		_schedule_id = -1;
		_rank = 0;
		// 今回データが無ければチェック不要
		if(nowCupResult != null) {
			if(!nowCupFlags) {
				Debug.Log("Phase" + 1 + "Flag false");
				return false;
			}
			NightCupScheduleData schedule = NightCupScheduleDataManager.GetData(nowCupResult.cup_number, 0);
			if(schedule != null) {
				if(schedule.id == currentScheduleID) {
					return false;
				}
				if(!nowCupResult.result_viewed && nowCupResult.group_number != 0){
					// 終了してるか分からないので
					if(schedule.GetTimeSpanFromEnd(System.DateTime.Now).TotalSeconds >= 0) {
						if(nowCupResult.win_cnt + nowCupResult.lose_cnt + nowCupResult.draw_cnt > 0) {
							_schedule_id = schedule.id;
							_rank = nowCupResult.ranking;
							Debug.Log("Phase" + 1 + " Not viewed");
							return true;
						}
						if(nowCupResult.passed == NightCupResultInfo.PASSED.WIN_BY_DEFAULT) {
							_schedule_id = schedule.id;
							_rank = CupResultRankImage.RANK_WIN_BY_DEFAULT;
							Debug.Log("Phase" + 1 + " Not viewed");
							return true;
						}
					}
				}
			}
		}
		Debug.Log("No Data");
		return false;
	}

	// カップの結果表示するかどうか
	private void ShowCupResult(int _schedule_id, int _rank)
	{
		Debug.Log("ShowCupResult");
		// Stores the schedule and rank in the static fields. After a victory the dialog is set up
		// at once; otherwise the result is first marked as viewed on the server.
		showCupResultScheduleID = _schedule_id;
		showCupResultRank = _rank;
		if(GameResult.isVictory) {	//カップ優勝のときは結果が入っていない
			SetupCupResult();
		} else {
			SaveCupResultViewed(_schedule_id);
		}
	}

	// カップ結果精査
	private void SetupCupResult()
	{
		// A first place that hasn't been celebrated yet starts the victory sequence. Any other
		// rank, or a return from that sequence, clears isVictory and opens the result dialog for
		// the stored schedule at phase 1.
		if(showCupResultRank == 1 && !GameResult.isVictory) {
			Debug.Log("StartVictoryAction");
			StartCoroutine(StartVictoryAction());
		} else {
			Debug.Log("Show Rank: " + showCupResultRank);
			GameResult.isVictory = false;
			NightCupScheduleData schedule = DataBase.ManagerBase<NightCupScheduleDataManager, NightCupScheduleData>.Get(showCupResultScheduleID);
			int cup_number = schedule.id;
			int phase = 1;
			int rank = showCupResultRank;
			
			resultDialogObject = Instantiate (resultDialogPrefab) as NightCupResultDialog;
			if(resultDialogObject != null) {
				int nextCupID = 0;
				// The dialog gets the current result's cup number as the next cup, or 0 when there
				// is no current result.
				if(nowCupResult != null) {
					nextCupID = nowCupResult.cup_number;
				}
				Debug.Log((nowCupResult != null) + "number " + nextCupID);
				resultDialogObject.StartCupResult(cup_number, phase, rank, nextCupID, CallbackEndCupResult);
			}
		}
	}
	private void CallbackEndCupResult(int _result)
	{
		// Destroys the dialog, clears the stored result and asks for cup state again. That reruns
		// the flag checks and opens the top screen when nothing more is pending.
		if(resultDialogObject != null) {
			Destroy(resultDialogObject.gameObject);
			resultDialogObject = null;
			Resources.UnloadUnusedAssets();
		}
		// 表示データ破棄
		showCupResultScheduleID = 0;
		showCupResultRank = 0;
		// 
		GetCupState();
	}
	private void ClickFriendSelectTab()
	{
		if(isPushButton == true) { return; }
		if(newsView.IsOpen()) { return; }
		// Both tab handlers play the tab sound, set the representation type and go to the friend
		// select scene; only the type differs.
		isPushButton = true;
		
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
		GameStateManager.CurrentRepresentationType = GameStateManager.RepresentationType.FRIENDSELECT;
		GameStateManager.GotoScene(GameScene.RepresentationFriendSelect);
	}
	
	private void ClickDispatchTab()
	{
		if(isPushButton == true) { return; }
		if(newsView.IsOpen()) { return; }
		isPushButton = true;

		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
		GameStateManager.CurrentRepresentationType = GameStateManager.RepresentationType.DISPATCH;
		GameStateManager.GotoScene(GameScene.RepresentationFriendSelect);
	}
	
	private void CallbackPlayerListShortCut(int _index, OwnedFootballerData _data, int _result)
	{
		Debug.Log("CallbackPlayerListShortCut");
		if(isPushButton == true) { return; }
		if(newsView.IsOpen()) { return; }
		// Result 1 opens the player information window unless one is already open. The window is
		// loaded from Resources, an avatar of the footballer is made, and the panels stay hidden
		// until CallbackCloseWindow. flg tells the window whether the footballer belongs to
		// another user.
		if(_result == 1) {
			isPushButton = true;
			//		バステ画像表示
			if(infoView == null) {
				Debug.Log("infoView");
				GameStateManager.DeactivateChildren(GUIModelLight.gameObject, false);
				GUIModelLight.SetActiveRecursively(false);

				infoViewPrefab = Resources.Load ("RepresentationGame/Player Information Window");
				Object.Instantiate (infoViewPrefab);
				
				infoView = (PlayerInformationWindow)FindObjectOfType(typeof(PlayerInformationWindow));
				
				Debug.LogWarning("infoView "+infoView);
				Debug.LogWarning("infoView "+(infoView == null));
				
				bool flg = false;
				UserData user = GameStateManager.UserData.Value;
				if(user != null) {
					flg = (_data.user_id != user.id);
				}
				
				avaterObjct = CreatePlayerData(_data);
				infoView.UpdateTheInformation(avaterObjct.gameObject, flg, false, CallbackCloseWindow);
				GameStateManager.DeactivateChildren(panelManager.gameObject, false);
				panelManager.gameObject.SetActiveRecursively(false);
			}
		}
	}
	private void CallbackCloseWindow(int _result)
	{
		// Destroys the avatar and window, shows the light and panels again and releases input. The
		// match counter is hidden, then shown again only on the friend panel.
		Destroy(avaterObjct.gameObject);
		avaterObjct = null;

		Destroy(infoView.gameObject);
		infoView = null;
		infoViewPrefab = null;

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		GameStateManager.DeactivateChildren(GUIModelLight.gameObject, true);
		GUIModelLight.SetActiveRecursively(true);
		isPushButton = false;
		panelManager.gameObject.SetActiveRecursively(true);
		
		panelManager.BringIn(panelManager.CurrentPanel.index);
		GameStateManager.DeactivateChildren(matchCount.gameObject, false);
		matchCount.gameObject.SetActiveRecursively(false);
		if (panelManager.CurrentPanel.index == (int)State.FRIEND) {
			GameStateManager.DeactivateChildren(matchCount, true);
			matchCount.SetActiveRecursively (true);
		}
	}

	private AvatarController CreatePlayerData(OwnedFootballerData _data)
	{
		AvatarController avatorObj = null;
		if(_data != null) {
			// Needs user data. The footballer wears the user's keeper uniform when its position is
			// GK and the field uniform otherwise, and is then scaled, turned and placed for the
			// information window.
			UserData user = GameStateManager.UserData.Value;
			if(user != null) {
				UniformAvatarInfomation playerUniform = null;
				Texture[] bodyTexture = null;
				if(_data.commonData.position_id != FootballerPositionType.GK) {
					playerUniform = user.field_uniform;
					bodyTexture = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				} else {
					playerUniform = user.keeper_uniform;
					bodyTexture = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}
				
				avatorObj = CreatePlayerAvatar(1, _data, playerUniform);
				avatorObj.name = _data.commonData.name;
				
				avatorObj.gameObject.transform.localScale = new Vector3( 75, 75, 75 );
				avatorObj.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 200, 0));
				avatorObj.PlayAnimation(AnimationId.C_Select);
				avatorObj.gameObject.transform.localPosition = new Vector3(0, - 45, 600);
			}
		}
		return avatorObj;
	}
	private AvatarController CreatePlayerAvatar(int _no, OwnedFootballerData pData, UniformAvatarInfomation playerUniform) {
		PlayerAvatarInfomation src = new PlayerAvatarInfomation();
		AvatarInfomation avatorInfo = new AvatarInfomation();
		AvatarController avatorObj = null;
		
		if(pData.footballer_type == OwnedFootballerType.Pc)
		{
			PcFootballerData pcData = pData.pcData;
			src.person = pcData.person;
		}
		else
		{
			BarcodeFootballerData bcData = pData.barcodeData;
			src.person = bcData.appearance;
		}
		src.uniform = playerUniform;
		// The shirt number is set only when _no is below 12.
		if(_no < 12) {
			src.number = _no;
		}
		avatorInfo.SetInfomation(src);
		avatorObj = AvatarController.Create(avatorInfo);
		if(avatorObj == null) {	return null;	}
		
		// A GK gets the keeper tag and layer and a GoalKeeper with positionID _no. A field player
		// starts with positionID 12 and isNoGame set; if its id is in the team's fieldPlayers,
		// positionID becomes that index.
		if(pData.commonData.position_id == FootballerPositionType.GK) {
			avatorObj.gameObject.tag = GOALKEEPER_TAG;
			ChangeTargetLayer(avatorObj.gameObject.transform, GOALKEEPER_TAG);
			GoalKeeper goalKeeper = avatorObj.gameObject.AddComponent<GoalKeeper>();
			StartCoroutine(GetGoalKeeperPrameter(goalKeeper, pData));
			goalKeeper.positionID = _no;
			goalKeeper.NumberInTheClub = pData.id;
		} else {
			avatorObj.gameObject.tag = FIELD_PLAYER_TAG;
			ChangeTargetLayer(avatorObj.gameObject.transform, FIELD_PLAYER_TAG);
			FieldPlayer fieldPlayer = avatorObj.gameObject.AddComponent<FieldPlayer>();
			StartCoroutine(GetFieldPlayerPrameter(fieldPlayer, pData));
			fieldPlayer.NumberInTheClub = pData.id; 
			
			// フォーメーションと違うなら出さない処理
			fieldPlayer.isNoGame = true;
			fieldPlayer.positionID = 12;
			if(GameStateManager.TeamData.Value != null)
			{
				fieldPlayer.formationID = GameStateManager.TeamData.Value.formation_id;
				long[] CheckPlayerList = GameStateManager.TeamData.Value.fieldPlayers;
				if(CheckPlayerList != null)
				{
					// Example: a footballer at fieldPlayers[3] gets positionID 3; one outside the
					// formation keeps 12.
					for(int CheckPlayer = 0; CheckPlayer < CheckPlayerList.Length; CheckPlayer++)
					{
						if(pData.id == CheckPlayerList[CheckPlayer])
						{
							fieldPlayer.positionID = CheckPlayer;
							break;
						}
					}
				}
			}
		}
		return avatorObj;
	}
	// メインプレイヤー以外
	private IEnumerator GetFieldPlayerPrameter(FieldPlayer player, OwnedFootballerData playerData)
	{
		//名前
		player.Name = playerData.commonData.name;
		//	Get From server
		player.PlayingYear = playerData.commonData.playing_year;
		// ParentFootballerID
		player.ParentFootballerID = playerData.commonData.parent_footballer_id;
		//	Number in the club
		player.NumberInTheClub = playerData.id;
		// PositionId
		player.positionCategory = (int)playerData.commonData.position_id;
		//	Max Level
		player.MaxLevel = playerData.levelMax;
		//	Get Lv1 parameter
		UserData user = GameStateManager.UserData.Value;
		//	Status
		player.ShotPower = playerData.dynamicData.kick;
		// Dynamic stats are copied field by field. finish goes to Agility and strategy goes to
		// Tactics.
		player.Header = playerData.dynamicData.heading;
		player.Agility = playerData.dynamicData.finish;
		player.Assist = playerData.dynamicData.assist;
		player.Control = playerData.dynamicData.control;
		player.Defense = playerData.dynamicData.defense;
		player.Tactics = playerData.dynamicData.strategy;
		player.Speed = playerData.dynamicData.speed;
		player.Toughness = playerData.dynamicData.toughness;
		player.Stamina = playerData.dynamicData.stamina;
		//	Free Points
		player.AllocatablePt = playerData.bonus_point;
		//	Level・Experience
		player.CurrentLevel = playerData.level;
		player.NeededEXP = playerData.levelData.experience;
		player.CurrentEXP = playerData.level_experience;

		// get skill
		int skillID = 0;
		skillID = playerData.skill_id1;
		// Each of the three skill ids fills its own slot only when it is positive, so the slot of
		// an empty skill keeps its previous values.
		if(skillID > 0) {
			CopySkillData(0, player, skillID);
		}
		skillID = playerData.skill_id2;
		if(skillID > 0) {
			CopySkillData(1, player, skillID);
		}	
		skillID = playerData.skill_id3;
		if(skillID > 0) {
			CopySkillData(2, player, skillID);
		}
		
		// rarityCount takes the id of the rarity record.
		RarityData rarity = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(playerData.commonData.rarity_id);
		player.rarityCount = rarity.id;
		
		// 国籍
		player.nationalityID = playerData.commonData.nationality_id;
		
		yield return true;
	}
	// メインプレイヤーGK
	private IEnumerator GetGoalKeeperPrameter(GoalKeeper goalKeeper, OwnedFootballerData keeperData)
	{
		//名前
		goalKeeper.Name = keeperData.commonData.name;
		//	Get From server
		goalKeeper.PlayingYear = keeperData.commonData.playing_year;
		// ParentFootballerID
		goalKeeper.ParentFootballerID = keeperData.commonData.parent_footballer_id;
		//	Number in the club
		goalKeeper.NumberInTheClub = keeperData.id;
		// PositionId ( List Genetaterの関係で一時的にGKだけは４にしておく )
		goalKeeper.positionCategory = 4;
		//	Max Level
		goalKeeper.MaxLevel = keeperData.levelMax;
		//	Get Lv1 parameter
		UserData user = GameStateManager.UserData.Value;
		
		//	Status
		goalKeeper.Jump = keeperData.dynamicData.jump;
		// A keeper gets only jump, defense, saving, toughness and stamina, and its
		// positionCategory is fixed to 4 above.
		goalKeeper.Defense = keeperData.dynamicData.defense;
		goalKeeper.Saving = keeperData.dynamicData.saving;
		goalKeeper.Toughness = keeperData.dynamicData.toughness;
		goalKeeper.Stamina = keeperData.dynamicData.stamina;
		
		//	Free Points
		goalKeeper.AllocatablePt = keeperData.bonus_point;
		
		//	Level・Experience
		goalKeeper.CurrentLevel = keeperData.level;
		goalKeeper.NeededEXP = keeperData.levelData.experience;
		goalKeeper.CurrentEXP = keeperData.level_experience;

		// get skill
		int skillID = 0;
		skillID = keeperData.skill_id1;
		if(skillID > 0) {
			CopySkillData(0, goalKeeper, skillID);
		}
		skillID = keeperData.skill_id2;
		if(skillID > 0) {
			CopySkillData(1, goalKeeper, skillID);
		}	
		skillID = keeperData.skill_id3;
		if(skillID > 0) {
			CopySkillData(2, goalKeeper, skillID);
		}
		
		RarityData rarity = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(keeperData.commonData.rarity_id);
		goalKeeper.rarityCount = rarity.id;
		
		// 国籍
		goalKeeper.nationalityID = keeperData.commonData.nationality_id;
		
		yield return true;
	}
	// スキル情報
	private void CopySkillData(int i, Player player, int skillID) {
		// Row i of ownedSkill gets the skill id, level and logic skill id in columns 0, 1 and 2.
		// Callers use rows 0 to 2 for the three skill slots.
		SkillData skilldata = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillID);
		player.ownedSkill[i, 0] = skilldata.skill_id;
		player.ownedSkill[i, 1] = skilldata.level;
		player.ownedSkill[i, 2] = skilldata.logic_skill_id;
	}
}
