/*
 * Drives the friend-match menu scene. It shows the player's friend list and a user-search list on
 * two tabbed panels, opens a competition view for a chosen user and launches a friendly match
 * against them. Awake loads the match settings from record 1; after a finished game it shows the
 * result screen, and Start waits for that screen to close. Friend and search data live in the
 * FD_FriendDataManager instance and arrive through async callbacks that rebuild the lists. The
 * flags isPushButton, isShortCut and isOpenDetailed lock input while a window or request is
 * pending. A match launch chains a cost check, a team request, a barcode-footballer request and
 * GotoGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

public class FriendMatchScene : MonoBehaviour {	
	public	UIPanelManager		panelManager;
	public	FM_CompetitionView	friendCompetiionViewPrefab = null;
			/// <summary>
			/// Live competition view created from the prefab when a user is opened;
			/// CallBackDetailedWindow destroys it and sets this back to null.
			/// </summary>
			FM_CompetitionView	friendCompetiionView = null;
	public	FM_UserSearchView	searchViewPrefab = null;
			FM_UserSearchView	searchView = null;
	public	ScrollList			friendList;
	public	ScrollList			searchList;
	public	GameObject			objectNoFriendMessage = null;
	public	enum				PANEL_TYPE { PANEL_FRIEND, PANEL_SEARCH };
			/// <summary>
			/// Cast to int and passed to panelManager.BringIn, so PANEL_FRIEND (0) and PANEL_SEARCH
			/// (1) must match the panel order held by panelManager.
			/// </summary>
			PANEL_TYPE			currentPanelType = PANEL_TYPE.PANEL_FRIEND;
			string				clubName;
	
			bool firstCheckFriend;
	public	GameObject checkMarkPrefab;
	public	LabelButton searchLevelButton;
	public	GameObject searchInvitationButton;
	public	Label messageNoSearch;
	public	Label messageNoSearch2;
	public	Label labelFriendCount;
	public	Label labelInvitingCount;
	public	Label labelInvitedCount;
	public	Label labelEnableCount;
	public	Label labelFriendPoint;
	/// <summary>
	/// Accumulates seconds in Update from the moment the scene starts; nothing in this class resets
	/// it.
	/// </summary>
	public	float flashTimer = 0;
			/// <summary>
			/// Input lock: while true, the tab and search buttons do nothing. It is set when a
			/// detail window, search window or match launch begins, and cleared when that ends or
			/// is declined.
			/// </summary>
			bool isPushButton = false;
	public	GameResultScreen resultPrefab = null;
	/// <summary>
	/// Start's coroutine polls this every frame and builds the menu only after it turns false; in
	/// this class only Awake sets it, so it has to be cleared from outside before the menu appears.
	/// </summary>
	public	bool isOpenResult=false;
			/// <summary>
			/// Opponent chosen in CallBackGotoGame; GotoGame and GetStadiumID read its UserData, so
			/// it is set before the team requests are sent.
			/// </summary>
			FriendData friendData = null;
	
			OpponentData opponent;
	public	GameObject theGame = null;
	public	int gameCost = 0;
			FriendMatchData friendMatchData = null;
			
	public	GameObject m_pFriendListPanel;
	public	GameObject m_pFriendSearchPanel;
			
			/// <summary>
			/// Normalized scroll positions, saved when a detail window opens and clamped to 0..1
			/// before being restored when a list is rebuilt.
			/// </summary>
			float friendScrollPos = 0;
	public	float searchScrollPos = 0;
			/// <summary>
			/// Set together with isShortCut once a detail window is requested; either flag makes
			/// CallBackClickShortCutButton drop further clicks until the window callback or a
			/// failed user request clears them.
			/// </summary>
			bool isOpenDetailed = false;
			bool isShortCut = false;
	
	// player settings
	public	TeamData teamData;
	/// <summary>
	/// Opponent squad, filled by CallGetFriendTeam and CallGetBarcodeFootBaller and then handed to
	/// OpponentData in GotoGame.
	/// </summary>
	public	Dictionary<long, OwnedFootballerData> ownedFootballers;
	public	BarcodeFootballerData[] barcode_footballers;
	
	// Use this for initialization
	void Awake ()
	{
		Debug.Log("FriendMatchScene#Awake");
		MemoryUtility.SystemGC();
		GameStateManager.SetUseFullScreen(false);
		
		CameraUtility.setupCamera();
		
		// initialize data manager
		if (DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Count == 0)
		{
			// Loads the match master data only when no records are held, so data that is already
			// loaded is reused.
			DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Instance.Load();
		}

		// Only record id 1 is used: its match_point_cost becomes gameCost, and GotoGame copies its
		// award fields onto TheGame.
		int id = 1;
		friendMatchData = DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Get(id);
		gameCost = friendMatchData.match_point_cost;
		Debug.Log("FriendMatchDataManager " + DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Get(id).id);
		Debug.Log("name " + DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Get(id).name);
		Debug.Log("description " + DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Get(id).description);
		Debug.Log("match_point_cost " + DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Get(id).match_point_cost);
		Debug.Log("image_id " + DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Get(id).image_id);
		Debug.Log("award_win_supporter_cnt " + DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Get(id).award_win_supporter_cnt);
		Debug.Log("award_lose_supporter_cnt " + DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Get(id).award_lose_supporter_cnt);
		Debug.Log("award_draw_supporter_cnt " + DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Get(id).award_draw_supporter_cnt);
		Debug.Log("award_game_point " + DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Get(id).award_game_point);	
		Debug.Log("award_game_point " + DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Get(id).award_game_point);
		Debug.Log("award_win_exp " + DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Get(id).award_win_exp);
		Debug.Log("award_lose_exp " + DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Get(id).award_lose_exp);
		Debug.Log("award_draw_exp " + DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Get(id).award_draw_exp);
		
		// Are result panel open?
		if (GameResult.isGameFinished)
		{
			// Returning from a finished match: the current panel is brought in, then the whole
			// panel tree is deactivated so that only the result screen from SetupMacthResult is
			// visible.
			isOpenResult = true;
			panelManager.BringIn((int)currentPanelType);
			GameStateManager.DeactivateChildren(panelManager.gameObject, false);
			panelManager.gameObject.SetActiveRecursively(false);
			SetupMacthResult();
		}
	}

	public void OnDestroy()
	{
		Debug.Log("OnDestroy");
		if (DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.IsExistInstance)
		{
			DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Instance.Reset();
		}
	}

	IEnumerator Start () {
		// Holds all list setup until isOpenResult is false; when no result is pending it passes on
		// the first check.
		yield return StartCoroutine(WaitingForResultClosed());
		
		// 招待禁止か確認
		bool enableInvitationButton = true;
		if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("NO_INVITATION_IN_FRIEND_VERSION")) {
			int ver = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("NO_INVITATION_IN_FRIEND_VERSION").intValue;
				
			// The button stays only for a positive version that is not 3522. For example, 0 or
			// 3522 removes it and 5 keeps it; without the constant it always stays.
			enableInvitationButton = (ver > 0 && ver != 3522);
		}
		if (searchInvitationButton != null && !enableInvitationButton) {
			Destroy(searchInvitationButton);
			searchInvitationButton = null;
		}
		
		// SetUp starts the async friend request before the panels are reactivated; the list fills
		// later, in CallbackFriendList.
		SetUp();
		GameStateManager.DeactivateChildren(panelManager.gameObject, true);
		panelManager.gameObject.SetActiveRecursively(true);
		panelManager.BringIn(0);
		
	    // The friend tab is shown first, so the search panel object is hidden explicitly.
	    m_pFriendSearchPanel.SetActive(false);
	}

	private IEnumerator WaitingForResultClosed ()
	{
		// Yielding null waits one frame between checks.
		while (isOpenResult) {
			yield return null;
		}
		yield return true;
	}
	
	void SetUp ()
	{
		firstCheckFriend = true;
		GetFriendList();
		
		messageNoSearch.Text = TextDataManager.Change("C_FRIEND_MESSAGE_NO_SEARCH");
		messageNoSearch2.Text = TextDataManager.Change("C_FRIEND_MESSAGE_NO_SEARCH2");
	}
	
	void Update ()
	{
		flashTimer += Time.deltaTime;
	}
	
	bool ChangePanel (PANEL_TYPE _type)
	{
		// Returns true only when the tab actually changes, so callers play the tab sound only on a
		// real switch; tapping the active tab again does nothing.
		if (currentPanelType != _type) {
			currentPanelType = _type;
			panelManager.BringIn((int)currentPanelType);
			if (currentPanelType == PANEL_TYPE.PANEL_FRIEND) {
				SetupMyFriendCount();
				// The no-friends message is shown exactly when the rendered friend list has zero
				// items.
				GameStateManager.DeactivateChildren(objectNoFriendMessage, (friendList.Count==0));
				objectNoFriendMessage.SetActiveRecursively(friendList.Count == 0);
			}
			
			return true;
		}
		
		return false;
	}
	
	/////////////////////////////
	//    FRIEND
	/////////////////////////////
	void SetupFriendList ()
	{
		FD_FriendDataManager inst = FD_FriendDataManager.GetInstance();
	   	if (inst != null) {
	   		// The empty message is toggled only while the friend tab is current, so a refresh
	   		// behind the search tab leaves it unchanged.
	   		bool isEmpty = inst.GetFriendDataArray().Length == 0;
			if (currentPanelType == PANEL_TYPE.PANEL_FRIEND) {
				GameStateManager.DeactivateChildren(objectNoFriendMessage, isEmpty);
				objectNoFriendMessage.SetActiveRecursively(isEmpty);
			}
	   		FM_FriendListGenerator fm = friendList.GetComponent<FM_FriendListGenerator>();
	   		fm.SetFriendList(inst.GetFriendDataArray(), CallBackClickShortCutButton);
			// Clamps the saved position into 0..1 before scrolling; for example, 1.2 becomes 1 and
			// -0.1 becomes 0.
			if (friendScrollPos < 0) friendScrollPos = 0;
			if (friendScrollPos > 1) friendScrollPos = 1;
			friendList.ScrollListTo(friendScrollPos);
		}
	}
	
	public void HideFriendList ()
	{
	}
		
	/////////////////////////////
	//    SEARCH
	/////////////////////////////
	public void SetupSearchList ()
	{
		FD_FriendDataManager inst = FD_FriendDataManager.GetInstance();
	   	if (inst != null) {
	   		bool isEmpty = inst.GetSearchDataArray().Length == 0;
			// An empty result shows both no-search texts; any result clears them to empty strings.
			messageNoSearch.Text = isEmpty ? TextDataManager.Change("C_FRIEND_MESSAGE_NO_SEARCH") : string.Empty;
			messageNoSearch2.Text =  isEmpty ? TextDataManager.Change("C_FRIEND_MESSAGE_NO_SEARCH2") : string.Empty;
	   		FM_SearchListGenerator fm = searchList.GetComponent<FM_SearchListGenerator>();
	   		fm.SetSearchList(inst.GetSearchDataArray(), CallBackClickShortCutButton);
			if (searchScrollPos < 0) searchScrollPos = 0;
			if (searchScrollPos > 1) searchScrollPos = 1;
			searchList.ScrollListTo(searchScrollPos);
		}
	}
	public void ResetList (PANEL_TYPE _type)
	{
		if (_type == PANEL_TYPE.PANEL_FRIEND) {
			FM_FriendListGenerator fm = friendList.GetComponent<FM_FriendListGenerator>();		
			if (fm != null) {
				// Called with null data and a null callback before a window covers the list;
				// SetupFriendList or SetupSearchList rebuilds the list afterwards.
				fm.SetFriendList(null, null);
			}
		} else if (_type == PANEL_TYPE.PANEL_SEARCH) {
			FM_SearchListGenerator fm = searchList.GetComponent<FM_SearchListGenerator>();		
			if (fm != null) {
				fm.SetSearchList(null, null);
			}
		}
	}
	public void GetFriendList ()
	{
		FD_FriendDataManager function = FD_FriendDataManager.GetInstance();
		if (function != null) {
			// Asynchronous: the result arrives in CallbackFriendList, which rebuilds the list and
			// the counters only on SUCCESS.
			function.GetFriendships(CallbackFriendList);
		}
	}
	private void CallbackFriendList (FD_FriendDataManager.RESULT _result)
	{
	   	if (_result == FD_FriendDataManager.RESULT.SUCCESS) {
	  		SetupFriendList();
			SetupMyFriendCount();
	   	}
	}
	private void CallbackFriendMatchStats (FD_FriendDataManager.RESULT _result)
	{
	   	if (_result == FD_FriendDataManager.RESULT.SUCCESS) {
	   		// Rebuilds only when firstCheckFriend is false; SetUp sets it to true.
	   		if (!firstCheckFriend) SetupFriendList();
	   	}
	}
	public void SetSearchListData (List<FriendData> _list)
	{
		if (_list == null) {
			return;
		}
		// Replaces the manager's search list and then redraws it; a null list leaves the current
		// results untouched.
		FD_FriendDataManager.GetInstance().searchDataList = _list;
		SetupSearchList();		
	}
	private void RemoveSearchListUser (int _id)
	{
		for (int i=0; i<FD_FriendDataManager.GetInstance().searchDataList.Count; i++) {
			Debug.Log(_id + "_" + FD_FriendDataManager.GetInstance().searchDataList[i].UserData.id);
			// Removes only the first entry with a matching user id, then redraws through
			// SetSearchListData.
			if (_id == FD_FriendDataManager.GetInstance().searchDataList[i].UserData.id) {
				FD_FriendDataManager.GetInstance().searchDataList.RemoveAt(i);
				break;
			}
		}
		SetSearchListData(FD_FriendDataManager.GetInstance().searchDataList);
	}
	
	/////////////////////////////
	//   TAB
	/////////////////////////////
	void ClickFriendTab ()
	{
	    // Ignored while a window or match launch holds the input lock.
	    if (isPushButton) {
	    	return;
	    }
		if (ChangePanel(PANEL_TYPE.PANEL_FRIEND)) {
			Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
		}
	}
	void ClickSearchTab ()
	{
	    if (isPushButton) {
	    	return;
	    }
		if (ChangePanel(PANEL_TYPE.PANEL_SEARCH)) {
			Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
		}
	}
	void ClickListPanel ()
	{
	}

	/////////////////////////////
	//   SHORTCUT
	/////////////////////////////
	public void CallBackClickShortCutButton (int _index, FriendData _data, ActivityData _adata, FM_FriendView.SHORTCUT_TYPE _stype)
	{
		// Re-entry guard: a second click while a request or detail window is pending is dropped.
		if (isShortCut) {
			return;
		}
		if (isOpenDetailed) {
			return;
		}

		FD_FriendDataManager inst = FD_FriendDataManager.GetInstance();
		if (inst != null) {
			// The user id comes from the FriendData when present, otherwise from the activity's
			// sender; with neither, the click is ignored before any lock is taken.
			int index = -1;
			if (_data != null) {
				index = _data.UserData.id;
			}
			else if (_adata != null) {
				index = _adata.from_user_id;
			}
			else return;
			// Locked before the lookup so that the same click path cannot start a second window or
			// request.
			isShortCut = true;
			
			FriendData targetFriendData = null;
			ActivityData targetActivityData = null;
			// _index is the row index in the current tab's list, so the manager's list must still
			// match the rows that were rendered.
			switch (currentPanelType) {
				case PANEL_TYPE.PANEL_FRIEND:	targetFriendData = FD_FriendDataManager.GetInstance().friendDataList[_index]; break;
				case PANEL_TYPE.PANEL_SEARCH:	targetFriendData = FD_FriendDataManager.GetInstance().searchDataList[_index]; break;
			}
		
			// A found entry opens the detail window; otherwise only the shortcut lock is released
			// and the click ends.
			if (targetFriendData != null || targetActivityData != null) {
				OpenUserDetailedWindow(targetFriendData, index);
			}else{
				isShortCut = false;
				return;
			}
			// These locks stay set until CallBackDetailedWindow or a failed user request clears
			// them.
			isPushButton = true;
			isOpenDetailed = true;
		}
	}
	
	/////////////////////////////
	// USER_DETAILED
	/////////////////////////////
	
	void OpenUserDetailedWindow (FriendData _data, int _user_id)
	{
		// Both scroll positions are saved so that either tab can be restored when the window
		// closes.
		friendScrollPos = friendList.ScrollPosition;
		searchScrollPos = searchList.ScrollPosition;
		
		if (_data != null) {
			// The list is cleared and the panel tree deactivated before the view is created,
			// leaving the competition view as the visible UI.
			ResetList(currentPanelType);
			GameStateManager.DeactivateChildren(panelManager.gameObject, false);
			panelManager.gameObject.SetActiveRecursively(false);
			friendCompetiionView = Instantiate(friendCompetiionViewPrefab) as FM_CompetitionView;
			friendCompetiionView.SetUserData(_data);
			friendCompetiionView.OpenWindow(FM_CompetitionView.VIEW_TYPE.FRIEND, friendMatchData, CallBackDetailedWindow);
			friendCompetiionView.SetGotoGameCallBack(CallBackGotoGame);
		}
		else if (_user_id > 0) {
			// Without local data, the user is fetched from the server, and the window opens in
			// CallbackMessageGetUserData.
			new MessageGetUser(CallbackMessageGetUserData, _user_id, null).Send();
		}
	}
	
	private bool CallbackMessageGetUserData (Message _message)
	{
		// On failure, every input lock is released so the list becomes usable again.
		if (!_message.IsSuccess) {
			isOpenDetailed = false;
			isPushButton = false;
			isShortCut = false;
			return false;
		}
		
  		MessageGetUser message = _message as MessageGetUser;
		UserData user = message.UserData;
		// Builds a FriendData from the fetched user and the server's friend status, cast to
		// FriendData.STATE.
		FriendData data = new FriendData(user, (FriendData.STATE)message.FriendStatus, null, false);
		
		ResetList(currentPanelType);
		friendCompetiionView = Instantiate(friendCompetiionViewPrefab) as FM_CompetitionView;
		friendCompetiionView.SetUserData(data);
		// A user reached through the server lookup opens in NORMAL mode, while a list entry opens
		// in FRIEND mode.
		FM_CompetitionView.VIEW_TYPE type = FM_CompetitionView.VIEW_TYPE.NORMAL;
		 
 		friendCompetiionView.OpenWindow(type, friendMatchData, CallBackDetailedWindow);
		friendCompetiionView.SetGotoGameCallBack(CallBackGotoGame);
		return true;
	}
	
	private void CallBackDetailedWindow (FriendData _data, FM_CompetitionView.RESULT _result)
	{
Debug.Log("CallBackDetailedWindow " + _result);
		FD_FriendDataManager inst = FD_FriendDataManager.GetInstance();
		// Without the manager, only the view is torn down and the locks released; the panels are
		// not reactivated or rebuilt.
		if (inst == null) {
			Destroy(friendCompetiionView.gameObject);
			friendCompetiionView = null;
			isOpenDetailed = false;
			isPushButton = false;
			isShortCut = false;
			return;
		}
		// Reactivates the panel tree, rebuilds the current tab's list from manager data at its
		// saved scroll position, and shows only that tab's panel object.
		GameStateManager.DeactivateChildren(panelManager.gameObject, true);
		panelManager.gameObject.SetActiveRecursively(true);
		if (currentPanelType == PANEL_TYPE.PANEL_FRIEND) {
			SetupFriendList();
			m_pFriendListPanel.SetActive(true);
			m_pFriendSearchPanel.SetActive(false);
		}
		else if (currentPanelType == PANEL_TYPE.PANEL_SEARCH) {
			SetupSearchList();
			m_pFriendListPanel.SetActive(false);
			m_pFriendSearchPanel.SetActive(true);
		}
		
		// The view is destroyed after the lists are rebuilt, and all three locks are cleared
		// together.
		Destroy(friendCompetiionView.gameObject);
		friendCompetiionView = null;
		isOpenDetailed = false;
		isPushButton = false;
		isShortCut = false;
	}
	
	public void SetupMyFriendCount ()
	{
		UserData my = GameStateManager.UserData.Value;
		
		if (my != null) {
			labelFriendCount.Text = my.friend_count.ToString();
			labelInvitingCount.Text = my.friend_inviting_count.ToString();
			labelInvitedCount.Text = my.friend_invited_count.ToString();
			ClubLevelData clubLv = DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.Get(my.level);
			// Free friend slots are the level's cap minus friends, outgoing invites and incoming
			// invites; for example, a cap of 30 with 10 + 3 + 2 shows 15.
			int enableCount = clubLv.max_friend_cnt - (my.friend_count + my.friend_inviting_count + my.friend_invited_count);
			labelEnableCount.Text = enableCount.ToString();
			labelFriendPoint.Text = my.greeting_point + "pt";
		}
	}
	
	/////////////////////////////
	// グリーティング
	/////////////////////////////
	public void SetupGreeingButton ()
	{
		// Refreshes the greeting button on every row that has an FM_FriendPanel; rows without one
		// are skipped.
		for (int i=0; i<friendList.Count; i++) {
			UIListItem uiListItem = (UIListItem)friendList.GetItem(i);
			if (uiListItem != null) {
				FM_FriendPanel panel = uiListItem.gameObject.GetComponent<FM_FriendPanel>();
				if (panel != null) {
					panel.SetupGreetingButton();
				}
			}
		}
	}
	
	/////////////////////////////
	// ユーザー検索
	/////////////////////////////
	void OpenSearchWindow (FM_UserSearchView.SEARCH_TYPE _type)
	{
		// Clears the search list before opening the window; CallBackCloseSearchWindow redraws it
		// from the manager's search data.
		ResetList(PANEL_TYPE.PANEL_SEARCH);
		searchView = Instantiate(searchViewPrefab) as FM_UserSearchView;
		searchView.OpendWindow(_type, CallBackCloseSearchWindow);
	}
	
	/// <summary>
	/// Runs whatever _result is: it redraws the results, destroys the window if one exists and
	/// releases the input lock taken by the search button.
	/// </summary>
	private void CallBackCloseSearchWindow (int _result)
	{
		SetupSearchList();
		if (searchView != null) {
			Destroy(searchView.gameObject);
		}
		searchView = null;
		isPushButton = false;
	}

	void ClickSearchButtonName ()
	{
	    if (currentPanelType != PANEL_TYPE.PANEL_SEARCH) {
	    	return;
	    }
	    if (isPushButton) {
	    	return;
	    }
		// Each search button works only on the search tab and takes the input lock first, so a
		// second tap cannot open a second window.
		isPushButton = true;
		OpenSearchWindow(FM_UserSearchView.SEARCH_TYPE.NAME);
	}
	void ClickSearchButtonTown ()
	{
	    if (currentPanelType != PANEL_TYPE.PANEL_SEARCH) {
	    	return;
	    }
	    if (isPushButton) {
	    	return;
	    }
		isPushButton = true;
		OpenSearchWindow(FM_UserSearchView.SEARCH_TYPE.TOWN);
	}
	void ClickSearchButtonLevel ()
	{
	    if (currentPanelType != PANEL_TYPE.PANEL_SEARCH) {
	    	return;
	    }
	    if (isPushButton) {
	    	return;
	    }
		isPushButton = true;
		OpenSearchWindow(FM_UserSearchView.SEARCH_TYPE.LEVEL);
	}
	void ClickSearchButtonInvaitation ()
	{
	    if (currentPanelType != PANEL_TYPE.PANEL_SEARCH) {
	    	return;
	    }
	    if (isPushButton) {
	    	return;
	    }
		isPushButton = true;
		OpenSearchWindow(FM_UserSearchView.SEARCH_TYPE.INVAIT);
	}
		
	/////////////////////////////
	// MatchResult
	/////////////////////////////
	public void SetupMacthResult()
	{
		// Instantiated from Awake after a finished game; no reference to it is kept here.
		Instantiate(resultPrefab);
	}
		
	private bool isHomeGame()
	{
		// Always returns true, so matches are home games and GetStadiumID uses the player's club
		// level.
		return true;
	}

	private int GetStadiumID()
	{
		int level;
		if (isHomeGame()) {
			UserData clubData = GameStateManager.UserData.Value;
			level = clubData.level;
		} else {
			level = friendData.UserData.level;
		}
		// Example: a club at level 5 plays in the stadium_id of level 5's ClubLevelData row.
		ClubLevelData clubLevelData = DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.Get(level);
		return clubLevelData.stadium_id;
	}
	
	/// <summary>
	/// カウントダウンシーンへ
	/// </summary>
	private void GotoGame ()
	{
		// Builds the opponent from the selected friend and the squad stored by the two preceding
		// requests; AfterSetup runs before the team is instantiated from it.
		opponent = new OpponentData(friendData.UserData, teamData, ownedFootballers, barcode_footballers);
		opponent.AfterSetup();
		Team instanceTeam;

		GameObject gameObject = Instantiate(theGame, Vector3.zero, Quaternion.identity) as GameObject;		

		TheGame instance = gameObject.GetComponent<TheGame>();
		
		// Copies the cost and the award values of record 1 onto the match; league_id and
		// award_finish_exp are set to zero for this friendly match type.
		instance.gameCost = this.gameCost;
		instance.matchType = TheGame.MatchType.FriendlyMatch;
		instance.isHomeGame = this.isHomeGame();
		instance.stadiumID = GetStadiumID();
		instance.isYaocho = false;
		instance.award_win_exp = friendMatchData.award_win_exp;
		instance.award_lose_exp = friendMatchData.award_lose_exp;
		instance.award_draw_exp = friendMatchData.award_draw_exp;
		instance.award_win_supporter_cnt = friendMatchData.award_win_supporter_cnt;
		instance.award_lose_supporter_cnt = friendMatchData.award_lose_supporter_cnt;
		instance.award_draw_supporter_cnt = friendMatchData.award_draw_supporter_cnt;
		instance.award_finish_exp = 0;
		instance.league_id = 0;
		instance.award_game_point = friendMatchData.award_game_point;
		// The opposing team object is created from the prepared OpponentData, and its Team
		// component decides whether the scene changes.
		instanceTeam = OpposingTeamManager.InstantiateOpposingTeam(opponent).GetComponent<Team>();
		
		GameResult.opponentEmblemID = friendData.UserData.emblem_id;
		
		// Only when an opposing team was created does the scene move on to the Blank level;
		// otherwise the input lock is released and the menu stays.
		if (instanceTeam)
			GameStateManager.LoadLevelAndEffect("Blank");
		else
			isPushButton = false;
	}
					
	/// <summary>
	/// 所持ユーザー情報取得
	/// </summary>
 	private bool CallGetFriendTeam (Message message)
	{
		// On failure it returns false and the match is not launched.
		if (!message.IsSuccess) {
			return false;
		}
		MessageGetUserTeam team = message as MessageGetUserTeam;
		teamData = team.TeamData;
		ownedFootballers = team.OwnedFootballers;

Debug.Log("ownedFootballers " + ownedFootballers.Count);
		Dictionary<long, OwnedFootballerData> dicOwnedFootballers = ownedFootballers;
		List<int> listTargetFootballersId = new List<int>();
		// Only barcode-type footballers need extra data, so their footballer_id values are
		// collected for the next request.
		foreach (OwnedFootballerData ownedFootballerData in dicOwnedFootballers.Values)
		{
			if (ownedFootballerData.footballer_type == OwnedFootballerType.Barcode)
			{
				listTargetFootballersId.Add(ownedFootballerData.footballer_id);
			}
		}
		
		int[] intArray = null;
Debug.Log("CallGetFriendTeam " + listTargetFootballersId.Count);
		// Copies the ids into an array in enumeration order; with no barcode players the array is
		// empty and the request is still sent.
		intArray = new int[listTargetFootballersId.Count];
		int num = 0;
		foreach (int index in listTargetFootballersId){
Debug.Log("TargetFootballersId " + num + " " + index);
			intArray[num++] = index;
		}
			
		// Chains to CallGetBarcodeFootBaller, which in turn calls GotoGame.
		new MessageGetBarcodeFootballers(CallGetBarcodeFootBaller, intArray, null).Send();
		return true;
	}
	private bool CallGetBarcodeFootBaller (Message message)
	{
		if (!message.IsSuccess) {
			return false;
		}
		MessageGetBarcodeFootballers footballers = message as MessageGetBarcodeFootballers;
		int num = 0;
		Dictionary<int, BarcodeFootballerData> dicBarcodeFootballer = footballers.BarcodeFootballers;
		// The array is sized to the returned dictionary and filled in its enumeration order.
		barcode_footballers = new BarcodeFootballerData[dicBarcodeFootballer.Count];
		
		foreach (BarcodeFootballerData barcodeFootBallerData in dicBarcodeFootballer.Values)
		{
			barcode_footballers[num++] = barcodeFootBallerData;			
Debug.Log("BarcodeFootballerData cnt = "+barcode_footballers[num - 1].name);
		}
		
Debug.Log("CallGetBarcodeFootBaller " + num);
		// GotoGame runs only after both the team data and the barcode data are stored in fields.
		GotoGame();
		return true;
	}
	
	private void CallBackGotoGame (FriendData _data, FM_CompetitionView.RESULT _result)
	{
Debug.Log("CallBackGotoGame " + _result);
		// Locks input for the whole launch chain.
		isPushButton = true;
		
		// If the cost process declines, the lock is released and no request is sent.
		if (!CostProcess.StartProcess(CostProcess.CostType.Match, gameCost, true, null)) {
			isPushButton = false;
			return;
		}
		friendData = _data;
		// Starts the chain of CallGetFriendTeam, then CallGetBarcodeFootBaller, then GotoGame,
		// using the chosen user's id.
		new MessageGetUserTeam(CallGetFriendTeam, friendData.UserData.id, null).Send();
	}
	
}
