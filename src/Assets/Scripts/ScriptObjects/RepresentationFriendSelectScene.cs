/*
 * Runs a two-tab cup helper settings screen: one tab picks which friends lend helpers
 * (automatically or by a manual list), the other picks which of the player's own footballers is
 * offered as a helper. The friend tab runs a fixed chain: MoveFriendSelect fetches the saved
 * setting, CallGetFriendSelectList stores it, GetFriendList loads friendships, and
 * CallbackFriendList builds the buttons, the friend panels and the pick limit. The dispatch tab
 * fetches the saved helper footballer, then the present list, and shows the matching owned
 * footballers through a paged filter-and-sort list. Each tab keeps the last saved value in a
 * buffer beside the current pick, and shows the decide button only while the two differ. The
 * isPushButton flag is shared by all handlers to drop clicks while a request or dialog is open.
 */
using UnityEngine;
using Network;
using System;
using System.Collections;
using System.Collections.Generic;
using ScrollItemData = UIListItem;	// リストの項目 (ListGenerator が作る UIListItem)

public class RepresentationFriendSelectScene : MonoBehaviour
{
	/// <summary>
	/// Number of entries asked for in one present-list request in PlayerSelectList.
	/// </summary>
	private const int mPresentCountPerRequest = 100;
	/// <summary>
	/// Screen states; their int values are the panel indices passed to panelManager.BringIn and
	/// compared with panelManager.CurrentPanel.index.
	/// </summary>
	public enum State
	{
		NONE = 0,
		FRIEND_SELECT = 1,
		FRIEND_DECI = 2,
		DISPATCH = 3,
		MAX = 4
	}
	
	public UIPanelManager		panelManager = null;
	/// <summary>
	/// Busy flag: set before a request or dialog and cleared in its callback. It starts true from
	/// Awake so clicks are dropped until the first server reply arrives.
	/// </summary>
	private bool				isPushButton = false;
	private float				playerScrollPos = 0.0f;
	/// <summary>
	/// Cup schedule id read in Awake and handed to the selected-helper list generator; it stays 0
	/// when no cup info is loaded.
	/// </summary>
	private int					currentScheduleID = 0;
	public ScrollList			friendList;
	/// <summary>
	/// Scroll position of the friend list, saved each time a friend panel is toggled.
	/// </summary>
	private float				friendScrollPos = 0.0f;
	public GameObject			objectNoFriendMessage;
	/// <summary>
	/// Helper footballers of the chosen friends, rebuilt by CallBackGetSelectHelper and shown on
	/// the FRIEND_DECI panel.
	/// </summary>
	private List<CupHelper>		selecthelperList = new List<CupHelper>();
	/// <summary>
	/// Friend user ids from the saved server setting. SetupRentalUser uses them once to mark the
	/// matching panels as chosen and then clears the list.
	/// </summary>
	private List<int>			selectFriendUserList = new List<int>();
	/// <summary>
	/// Last saved friend ids, holding either none or five entries. It is compared with the current
	/// picks to see whether anything changed, and it is what gets saved again in auto mode.
	/// </summary>
	private List<int>			selectFriendUserListBuf = new List<int>();
	/// <summary>
	/// Defaults to 5 but is overwritten in Awake by the MAX_RENTAL_SELECT_FRIEND game constant;
	/// reaching it locks the unchosen friend panels.
	/// </summary>
	private int                 FRIEND_SELECT_MAX = 5;
	/// <summary>
	/// Re-entry guard for CallBackClickShortCutButton, set for the length of one toggle.
	/// </summary>
	public bool					isShortCut = false;
	public ScrollList			ListSelectFriend = null;
	public LabelButton			FriendSelectDeciButton = null;
	public LabelButton			FriendSelectNotButton = null;
	public LabelButton			FriendConfirmDeciButton = null;
	public LabelButton			RadioManualButton = null;
	public LabelButton			RadioAutoButton = null;
	public LabelButton			DispatchDeciButton = null;
	public LabelButton			DispatchNotButton = null;
	public LabelButton			RentalDeciButton = null;
	public LabelButton			RentalNotButton = null;
	public Label				RentalTitleLabel = null;
	/// <summary>
	/// Set once the radio state has been taken from the server, so that later reloads keep the
	/// radio choice the user made on screen.
	/// </summary>
	public bool					RadioInit = false;

	/// <summary>
	/// The int values are sent as manual_mode and compared with friendManualMode, so AUTO must stay
	/// 0 and MANUAL must stay 1.
	/// </summary>
	private enum RADIO_STATE
    {
		AUTO = 0,
		MANUAL = 1
	};
	private RADIO_STATE			currentRadioState = RADIO_STATE.AUTO;
	public GameObject			ArrowButton = null;
	/// <summary>
	/// Chosen friend panels in pick order; the order gives the shown numbers and the slot order of
	/// the saved ids.
	/// </summary>
	public List<CupFriendPanel>	friendSelectList = new List<CupFriendPanel>();
	
	/// <summary>
	/// Saved manual_mode from the server, or -1 while no setting has been loaded.
	/// </summary>
	private int					friendManualMode = -1;
	private PresentMessenger	mPresentMessenger = null;
	public ScrollList			playerList;
	/// <summary>
	/// Values of the last present-list reply, turned into footBallerList by collectItems.
	/// </summary>
	private Dictionary<int, MessageGetGifts.ItemGift>.ValueCollection mItemGift = null;
	/// <summary>
	/// Owned footballers that appear in the present list; this is the source list for
	/// footballerFilterAndSort.
	/// </summary>
	private List<OwnedFootballerData>	footBallerList	= new List<OwnedFootballerData>();
	FootballerFilterAndSort<OwnedFootballerData> footballerFilterAndSort
		= new FootballerFilterAndSort<OwnedFootballerData>();

	/// <summary>
	/// Avatar shown in the information window; created in CallbackPlayerListShortCut and destroyed
	/// in CallbackCloseWindow.
	/// </summary>
	private PlayerAvatar.AvatarController avaterObjct = null;
	public UnityEngine.Object	infoViewPrefab = null;
	private PlayerInformationWindow infoView = null;
	public GameObject			GUIModelLight;
	/// <summary>
	/// Footballer currently picked for dispatch, or null for the automatic setting.
	/// </summary>
	private OwnedFootballerData dispatchFootballerData = null;
	/// <summary>
	/// Dispatch footballer as last saved on the server; SetDispatchDeciButton compares it with
	/// dispatchFootballerData.
	/// </summary>
	private OwnedFootballerData dispatchFootballerDataBuf = null;
	public Label				dispatchTitleLabel = null;
	
	public GameObject			ScreenCover;
	public GameObject			radioTabAuto;
	public GameObject			radioTabManual;
	
	public Label m_fromCountLabel = null;
	public Label m_toCountLabel = null;
	public Label m_currentPageLabel = null;
	public Label m_maxPageLabel = null;
	public Label m_currentSortLabel = null;
	public Label m_currentFilterLabel = null;
	public GameObject m_prevButton = null;
	public GameObject m_nextButton = null;
	// store list of friends data
	public List<FriendData> _friendDataList = new List<FriendData>();
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Awake()
	{
		// Blocks input, reads the pick limit, removes leftover FinishPattern effects and frees
		// memory, then opens the tab chosen by GameStateManager.CurrentRepresentationType.
		Debug.Log("RepresentationFriendSelectScene#Awake");
		GameStateManager.SetScreenForRepresentationGame(false);
		FRIEND_SELECT_MAX = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("MAX_RENTAL_SELECT_FRIEND").intValue;
		isPushButton = true;
		
		CameraUtility.setupCamera();

		// Each FinishPattern object in the scene is destroyed before unused assets are unloaded,
		// so their assets can be freed by the unload call.
		FinishPattern[] particles = (FinishPattern[])FindObjectsOfType(typeof(FinishPattern));
		foreach (FinishPattern particle in particles)
		{
			Destroy(particle.gameObject);
		}
		particles = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		mPresentMessenger = new PresentMessenger(null);
		
		CupInfo cupInfo = GameStateManager.CupInfo.Value;
		if(cupInfo != null)
		{
			currentScheduleID = cupInfo.current_cup_schedule_id;
		}
		
		// FRIENDSELECT opens the friend tab; any other type opens the dispatch panel and loads the
		// saved dispatch footballer.
		if(GameStateManager.CurrentRepresentationType == GameStateManager.RepresentationType.FRIENDSELECT)
        {
			MoveFriendSelect();
		}
        else
        {
			panelManager.BringIn((int)State.DISPATCH);
			GetDispatchPlayer();
		}

		// FinishSetupList runs through this callback, so the dispatch mark and scroll position are
		// applied after the player list generator builds its items.
		CupPlayerListGenerator generator = playerList.GetComponent<CupPlayerListGenerator>();
		if (generator != null)
		{
			generator.setupListCallback = FinishSetupList;
		}
	}

	public void OnDestroy()
	{
		// Removes OnClickBackButton from the escape handler if it is registered, so no handler
		// stays bound to a destroyed screen.
		EscapeHandler.Instance.RemoveIfContain(OnClickBackButton);
	}

	void Start()
	{
		// Sets the page size of the footballer list from the game constant before any list is
		// built.
		footballerFilterAndSort.SetPerPageWithGameConstant();
		PlayerInformationText.SetTextData();
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	public void Update()
	{
	}
	//==============================================
	//		relative to friend select 
	//==============================================
	/// <summary>
	/// routine to move friend select UI
	/// </summary>
	private void MoveFriendSelect()
	{
		// Hides the radio tabs, the decide buttons and the no-friend message while the setting is
		// loading; CallbackFriendList shows the right ones again once data has arrived.
		panelManager.BringIn((int)State.FRIEND_SELECT);

		GameStateManager.DeactivateChildren(radioTabManual, false);
		GameStateManager.DeactivateChildren(radioTabAuto, false);
		GameStateManager.DeactivateChildren(FriendSelectDeciButton.gameObject, false);
		GameStateManager.DeactivateChildren(FriendSelectNotButton.gameObject, false);

		radioTabManual.SetActiveRecursively(false);
		radioTabAuto.SetActiveRecursively(false);
		FriendSelectDeciButton.gameObject.SetActiveRecursively(false);
		FriendSelectNotButton.gameObject.SetActiveRecursively(false);

		GameStateManager.DeactivateChildren(objectNoFriendMessage, false);
		objectNoFriendMessage.SetActiveRecursively(false);

		// Drops the old picks; they are rebuilt from the server setting in SetupRentalUser.
		friendSelectList.Clear();

		GetFriendSelectList();
	}

	/// <summary>
	/// FriendSelect TAB clicked
	/// </summary>
	private void ClickFriendSelectTab()
	{
		// Clicks on the open tab or while busy are ignored. Otherwise all three lists are cleared
		// and memory freed before the friend tab reloads from the server.
		if(panelManager.CurrentPanel.index == (int)State.FRIEND_SELECT) return;
		if(isPushButton) return;
		isPushButton = true;
		ListSelectFriend.ClearList(true);
		playerList.ClearList(true);
		friendList.ClearList(true);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
		MoveFriendSelect();
	}
	/// <summary>
	/// Dispatch TAB clicked
	/// </summary>
	private void ClickDispatchTab()
	{
		// Same guards as the friend tab; it clears the lists, frees memory and reloads the saved
		// dispatch footballer.
		if(panelManager.CurrentPanel.index == (int)State.DISPATCH) return;
		if(isPushButton) return;
		isPushButton = true;
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
		ListSelectFriend.ClearList(true);
		playerList.ClearList(true);
		friendList.ClearList(true);
		Resources.UnloadUnusedAssets();
        System.GC.Collect();
		panelManager.BringIn((int)State.DISPATCH);
		GetDispatchPlayer();
	}
	/// <summary>
	/// get friend select list from server
	/// </summary>
	private void GetFriendSelectList()
	{
		// clear list
		friendList.ClearList(true);

		// The reply goes to CallGetFriendSelectList, which carries on the load chain.
		new MessageGetUserCupHelperSetting(CallGetFriendSelectList).Send();
	}
	/// <summary>
	/// Copies the five saved helper ids into both the working list and the saved buffer, then
	/// carries on with the friendship load. It returns false only when the request failed.
	/// </summary>
	private bool CallGetFriendSelectList(Message message)
    {
		isPushButton = false;

		if (message.IsSuccess)
		{
			MessageGetUserCupHelperSetting			getDataMessage = (MessageGetUserCupHelperSetting)message;
			MessageGetUserCupHelperSetting.CupHelperSettingData	cupHelperSettingData = getDataMessage.cupHelperSettingData;
			// Reset first so a reply with no setting data leaves the mode at -1 and both id lists
			// empty.
			friendManualMode = -1;
			selectFriendUserList.Clear();
			selectFriendUserListBuf.Clear();
			if(cupHelperSettingData != null)
            {
				selectFriendUserList.Add(cupHelperSettingData.cup_helper_user_id_1);
				selectFriendUserList.Add(cupHelperSettingData.cup_helper_user_id_2);
				selectFriendUserList.Add(cupHelperSettingData.cup_helper_user_id_3);
				selectFriendUserList.Add(cupHelperSettingData.cup_helper_user_id_4);
				selectFriendUserList.Add(cupHelperSettingData.cup_helper_user_id_5);
				int i;
				for (i = 0; i < selectFriendUserList.Count; i++)
                {
					selectFriendUserListBuf.Add(selectFriendUserList[i]);
				}
				friendManualMode = cupHelperSettingData.manual_mode;
				// The radio state follows the server only on the first load; later reloads keep
				// whatever the user picked with the radio buttons.
				if (!RadioInit)
                {
					RadioInit = true;
					if (friendManualMode == 1)
					{
						currentRadioState = RADIO_STATE.MANUAL;
					}
					else
					{
						currentRadioState = RADIO_STATE.AUTO;
					}
				}
            }
            else
            {
				// With no saved setting the radio always goes back to AUTO, whatever RadioInit
				// says.
				currentRadioState = RADIO_STATE.AUTO;
			}

			SetUpFriendSelectList();
			return true;
		}
		return false;
	}
	/// <summary>
	/// set UI to clients for friend select UI
	/// </summary>
	private void SetUpFriendSelectList()
	{
		// start get friend ship
		GetFriendList();
	}
	/// <summary>
	/// go to friendmanager for fast movement
	/// </summary>
	private void ClickTopTab()
	{
		// Leaves this scene for the representation game in CHANGE mode, without waiting for any
		// pending request.
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
		isPushButton = false;
		GameStateManager.CurrentRepresentationType = GameStateManager.RepresentationType.CHANGE;
		GameStateManager.GotoScene(GameScene.RepresentationGame, false);
	}
	/// <summary>
	/// get 　friend for friend list
	/// </summary>
	public void GetFriendList()
	{
		// Nothing happens when the friend data manager has no instance, so the load chain stops
		// here without resetting any UI.
		FD_FriendDataManager dataManager = FD_FriendDataManager.GetInstance();
		
		if (dataManager != null)
		{
			dataManager.GetFriendships(CallbackFriendList);
		}
	}
	/// <summary>
	/// callback function for friendlist  UI
	/// </summary>
	private void CallbackFriendList(FD_FriendDataManager.RESULT _result)
	{
		// The order matters: SetUpRadioButton runs after SetUpDeciButton and overrides the button
		// visibility it set, and SetupFriendList must build the panels before
		// SetUpSelectFriendPanel applies the pick limit to them.
		isPushButton = false;
		
		if (_result == FD_FriendDataManager.RESULT.SUCCEEDED)
		{
			SetUpDeciButton();
			SetUpRadioButton();
			SetupFriendList();

			SetUpSelectFriendPanel();
		}
	}
	
	/// <summary>
	/// create rental friend list before sel_num_max reached
	/// </summary>
	private void SetupRentalUser()
	{
		// Matches each saved id, in saved order, against the friend panels. Each match becomes a
		// pick marked NO_SELECT, and ids with no panel, such as 0, are skipped. Example: saved ids
		// [7, 0, 3, 0, 0] with panels for users 3 and 7 give friendSelectList [7, 3].
		if (selectFriendUserList.Count == 0)
		{
			return;
		}
		CupFriendPanel _friendPanel = null;
		friendSelectList.Clear();
		int i;
		int j;
		for (i = 0; i < selectFriendUserList.Count; i++)
        {
			for (j = 0; j < friendList.Count; j++)
            {
				_friendPanel = ((ScrollItemData)friendList.GetItem(j)).gameObject.GetComponent<CupFriendPanel>();
				if (_friendPanel != null && _friendPanel.friendData.UserData.id == selectFriendUserList[i])
                {
					friendSelectList.Add(_friendPanel);
					_friendPanel.currentState = CupFriendPanel.STATE.NO_SELECT;
					break;
				}
			}
		}
		// Cleared so that the saved ids are turned into picks only once per server load.
		selectFriendUserList.Clear();
	}
	
	/// <summary>
	/// Filters the friendships, fills the list generator, turns the saved ids into picks and
	/// numbers them. Rental users must be set up after SetFriendList, because SetupRentalUser looks
	/// them up among the panels it creates.
	/// </summary>
	private void SetupFriendList()
	{
		FD_FriendDataManager dataManager = FD_FriendDataManager.GetInstance();
		if (dataManager != null)
		{
			_friendDataList.Clear();
			for (int i = 0; i < dataManager.friendDataList.Count; ++i)
			{
				// Friends in STATUS_INVITED or STATUS_INVITING are left out; every other state is
				// shown.
				if ((dataManager.friendDataList[i].FriendState != FriendData.STATE.STATUS_INVITED) && (dataManager.friendDataList[i].FriendState != FriendData.STATE.STATUS_INVITING))
				{
					_friendDataList.Add(dataManager.friendDataList[i]);
				}
			}
			bool isNoData = (_friendDataList.ToArray().Length == 0);
			SetFriendUI(isNoData);
	
			CupFriendListGenerator cupFriendListGenerator = friendList.GetComponent<CupFriendListGenerator>();
			cupFriendListGenerator.SetFriendList(_friendDataList.ToArray(), new CupFriendListGenerator.Callback(CallBackClickShortCutButton));
			Debug.LogWarning("_friendDataListNum " + _friendDataList.Count);
			SetupRentalUser();

			SetSelectFriendNumber();
		}
	}

	/// <summary>
	/// Shows the no-friend message only when the list is empty and the radio is MANUAL; in AUTO it
	/// is always hidden.
	/// </summary>
	private void SetFriendUI(bool isNoData)
    {
		GameStateManager.DeactivateChildren(objectNoFriendMessage, isNoData);
		objectNoFriendMessage.SetActiveRecursively(isNoData);
        if (currentRadioState == RADIO_STATE.AUTO)
        {
			GameStateManager.DeactivateChildren(objectNoFriendMessage, false);
			objectNoFriendMessage.SetActiveRecursively(false);
		}
	}

	//==============================================
	//		cup friend list UI callback function
	//==============================================
	/// <summary>
	/// callbakc function for friend select UI
	/// </summary>
	public void CallBackClickShortCutButton(int _index, FriendData _data, ActivityData _adata, FM_FriendView.SHORTCUT_TYPE _stype)
	{
		// Toggles one friend panel in or out of the pick list. A panel in NO_SELECT state is added
		// to the end, and any other state removes it by user id. Numbers and the pick limit are
		// then refreshed.
		if (isShortCut)
		{
			return;
		}
		
		FD_FriendDataManager dataManager = FD_FriendDataManager.GetInstance();
		if (dataManager != null)
		{
			// A callback with neither friend nor activity data is dropped before the guard is set.
			if (_data == null && _adata == null)
			{
				return;
			}

			isShortCut = true;
			friendScrollPos = friendList.ScrollPosition;

			int i = 0;
			// The panel is read from the list item at _index; its currentState at this moment
			// decides whether it is added or removed.
			CupFriendPanel data = ((ScrollItemData)friendList.GetItem(_index)).gameObject.GetComponent<CupFriendPanel>();
			if (data != null)
			{
				if(data.currentState == CupFriendPanel.STATE.NO_SELECT)
                {
					friendSelectList.Add(data);
				}
				else
                {
					for (i = 0; i < friendSelectList.Count; i++)
					{
						if (friendSelectList[i].friendData.UserData.id == data.friendData.UserData.id)
                        {
							friendSelectList.RemoveAt(i);
							break;
						}
					}
				}
			}
			SetSelectFriendNumber();
			SetUpSelectFriendPanel();

			isShortCut = false;
		}
	}
	/// <summary>
	/// Numbers the picks from 1 in pick order. Example: picking A then B shows 1 and 2; removing A
	/// shifts B to 1. Nothing is renumbered while the friend list is empty.
	/// </summary>
	public void SetSelectFriendNumber()
    {
		if (friendList.Count == 0)
		{
			return;
		}
		int i;
		for (i = 0; i < friendSelectList.Count; i++)
		{
			friendSelectList[i].currentNumber = i + 1;
			friendSelectList[i].numstr.Text = string.Format("{0}", friendSelectList[i].currentNumber);
		}
	}

	/// <summary>
	/// go back from select button action
	/// </summary>

	public void BackFriendSelect()
    {
		// Brings the friend panel back and reapplies buttons, radio, no-friend message and pick
		// limit from the data already held, without asking the server.
		panelManager.BringIn((int)State.FRIEND_SELECT);

		SetUpDeciButton();
		SetUpRadioButton();

		if (friendList != null)
		{
			bool isNoData = (friendList.Count == 0);
			SetFriendUI(isNoData);
		}

		SetUpSelectFriendPanel();
	}

	/// <summary>
	/// First unlocks every locked panel (NON to SELECT), then locks them all again if the picks
	/// reached FRIEND_SELECT_MAX. Example with a limit of 5: five NO_SELECT panels lock the rest,
	/// and removing one unlocks them on the next call.
	/// </summary>
	public void SetUpSelectFriendPanel()
	{
        EnableSelectFrined();

		int doneNum = GetSelectFriendNum();
		Debug.LogWarning("doneNum " + doneNum);
		if (doneNum >= FRIEND_SELECT_MAX)
		{
			DisableSelectFriend();
		}

        // In MANUAL mode the decide button is always shown here, overriding what SetUpRadioButton
        // chose.
        if (currentRadioState == RADIO_STATE.MANUAL && doneNum >= 0)
        {
			GameStateManager.DeactivateChildren(FriendSelectDeciButton.gameObject, true);
			GameStateManager.DeactivateChildren(FriendSelectNotButton.gameObject, false);
			FriendSelectDeciButton.gameObject.SetActiveRecursively(true);
			FriendSelectNotButton.gameObject.SetActiveRecursively(false);

		}
	}
	//==============================================
	//		confirm message relative
	//==============================================
	/// <summary>
	/// confirm message callback is in Dialog.
	/// </summary>
	public void onClickPlayerDeci()
	{
		// Handles the decide button according to panel and radio mode. On the FRIEND_DECI panel in
		// manual mode, or on FRIEND_SELECT in auto mode, it asks for confirmation before saving.
		// On FRIEND_SELECT in manual mode it first loads the chosen friends' footballers and moves
		// to FRIEND_DECI.
		if (isPushButton)
		{
			return;
		}
		
		isPushButton = true;
        
		if (panelManager.CurrentPanel.index == (int)State.FRIEND_DECI && currentRadioState == RADIO_STATE.MANUAL)
        {
            string str = "C_CUP_FRIEND_SELECT_FOOTBALLER_CONFIRM_POPUP";
			// With no friend picked, the confirmation switches to the zero-friend text key.
			int num = GetSelectFriendNum();
			if(num == 0)
            {
				str = "C_CUP_FRIEND_SELECT_FOOTBALLER_CONFIRM_ZERO_POPUP";
			}

			str = string.Format(TextDataManager.Change(str));
			ConfirmDialogMessage(str);
		} 
		else if(panelManager.CurrentPanel.index == (int)State.FRIEND_SELECT && currentRadioState == RADIO_STATE.AUTO)
		{
			string str = "C_CUP_FRIEND_SELECT_CONFIRM_POPUP";
			
			str = TextDataManager.Change(str);
			str = string.Format(str);
			ConfirmDialogMessage(str);
		}
		else if(panelManager.CurrentPanel.index == (int)State.FRIEND_SELECT)
		{
			GetSelectHelper();
		}
	}

	/// <summary>
	/// Handles the save reply. A failure with INVALID_REQUEST_PARAMETER shows a warning for the
	/// current mode and returns true; any other failure returns false. On success the saved mode
	/// and ids are taken from the reply into the buffer, so later change checks compare against
	/// what the server stored.
	/// </summary>
	private bool CallSevaFriendSelect(Message message)
    {
		isPushButton = false;
		MessageSaveCupHelperSetting _message = (MessageSaveCupHelperSetting)message;
		if (!message.IsSuccess)
        {
			if (_message.status_Code == StatusCode.INVALID_REQUEST_PARAMETER)
            {
				string str = string.Empty;
				if (currentRadioState == RADIO_STATE.AUTO)
				{
					str = "C_CUP_FRIEND_AUTO_WARNING_POPUP";
				}
				else
				{
					str = "C_CUP_FRIEND_SELECT_WARNING_POPUP";
				}
				str = TextDataManager.Change(str);
				ShowWarningDialog(str);
				return true;
			}

			return false;
		}
		friendManualMode = _message.saveHelperSettingData.manual_mode;
		selectFriendUserListBuf.Clear();
		selectFriendUserListBuf.Add(_message.saveHelperSettingData.cup_helper_user_id_1);
		selectFriendUserListBuf.Add(_message.saveHelperSettingData.cup_helper_user_id_2);
		selectFriendUserListBuf.Add(_message.saveHelperSettingData.cup_helper_user_id_3);
		selectFriendUserListBuf.Add(_message.saveHelperSettingData.cup_helper_user_id_4);
		selectFriendUserListBuf.Add(_message.saveHelperSettingData.cup_helper_user_id_5);

		string _txtStr = string.Empty;

		if (currentRadioState == RADIO_STATE.AUTO)
		{
			_txtStr = "C_CUP_FRIEND_AUTO_SAVE_POPUP";
		}
		else
		{
			_txtStr = "C_CUP_FRIEND_SELECT_SAVE_POPUP";
		}

		_txtStr = TextDataManager.Change(_txtStr);
		ShowDialogMessage(_txtStr);
		return true;
    }

	/// <summary>
	/// Asks for confirmation. On YES it sends five helper id slots and the radio mode; on NO it
	/// only clears the busy flag.
	/// </summary>
	public void ConfirmDialogMessage(string str)
	{
		DialogManager.Instance.CallAppliDialog(str, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo
		                                       , delegate(Dialog dialog, int result) {
			if (result == (int)SystemDialog.Result.YES)
			{
				MessageSaveCupHelperSetting.SaveHelperSettingData saveHelperSettingData = new MessageSaveCupHelperSetting.SaveHelperSettingData();
				// All five slots start at 0, so unused slots are sent as 0. Manual mode fills them
				// with up to five picks in pick order; picks past the fifth are dropped.
				int max = 5;
				int[] user_id = new int[max];
				for (int _i = 0; _i < max; _i++)
				{
					user_id[_i] = 0;
				}
				if (currentRadioState == RADIO_STATE.MANUAL)
				{
					for (int _i = 0; _i < friendSelectList.Count; _i++)
					{
						if (_i >= max)
							break;
						user_id[_i] = friendSelectList[_i].friendData.UserData.id;
					}
				}
				else
				{
					// Auto mode resends the last saved ids unchanged, so only the mode changes on
					// the server.
					for (int _i = 0; _i < selectFriendUserListBuf.Count; _i++)
					{
						user_id[_i] = selectFriendUserListBuf[_i];
					}
				}
				
				saveHelperSettingData.manual_mode = (int)currentRadioState;
				saveHelperSettingData.cup_helper_user_id_1 = user_id[0];
				saveHelperSettingData.cup_helper_user_id_2 = user_id[1];
				saveHelperSettingData.cup_helper_user_id_3 = user_id[2];
				saveHelperSettingData.cup_helper_user_id_4 = user_id[3];
				saveHelperSettingData.cup_helper_user_id_5 = user_id[4];
				
				new MessageSaveCupHelperSetting(saveHelperSettingData, CallSevaFriendSelect).Send();
				
			}
			else
			{
				isPushButton = false;
			}
		}, 0, -1);
	}

	/// <summary>
	/// Shows an information dialog whose OK rebuilds the friend panel from local data through
	/// BackFriendSelect.
	/// </summary>
	public void ShowDialogMessage(string str)
    {
		DialogManager.Instance.CallAppliDialog(str, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok
		       , delegate(Dialog dialog, int result) {
			BackFriendSelect();
		}, 0, -1);
	}

	/// <summary>
	/// With no picks it skips the server, clears the helper list and opens FRIEND_DECI directly.
	/// Otherwise it asks for the footballers of the picked user ids, and CallBackGetSelectHelper
	/// opens the panel.
	/// </summary>
	private void GetSelectHelper()
    {
		List<int>	userIdList = new List<int>();
		for (int i = 0; i < friendSelectList.Count; i++)
		{
			userIdList.Add(friendSelectList[i].friendData.UserData.id);
		}
		if (friendSelectList.Count == 0)
		{
			isPushButton = false;
			selecthelperList.Clear();
			SetupSelectFriend();
			panelManager.BringIn((int)State.FRIEND_DECI);
			SetupRentalDeciButton();
		}
		else
		{
			new MessageGetUserCupHelperFootballer(userIdList, CallBackGetSelectHelper, null).Send();
		}
	}

	/// <summary>
	/// Turns each returned helper entry into a CupHelper with rank_skip set to 1 and calls Setup on
	/// it. It returns false on a failed reply without changing panels; a null message keeps the
	/// previous helper list and still opens FRIEND_DECI.
	/// </summary>
	public bool CallBackGetSelectHelper(Message _message)
	{
		isPushButton = false;
		if (_message != null)
		{
			MessageGetUserCupHelperFootballer _getHelperMessage = (MessageGetUserCupHelperFootballer)_message;
			if (!_message.IsSuccess)
			{
				return false;
			}
			List<CupHelper> _list = new List<CupHelper>();
			List<MessageGetUserCupHelperFootballer.UserCupHelperFootballerData> _friendDataList = _getHelperMessage.CupHelperList;
			int i;
			for (i = 0; i < _friendDataList.Count; i++)
			{
				CupHelper _info = new CupHelper();
				_info.user = _friendDataList [i].user;
				_info.user_footballer = _friendDataList[i].user_footballer;
				_info.footballer_type = _friendDataList[i].footballer_type;
				_info.footballer_id = _friendDataList[i].footballer_id;
				_info.footballer = _friendDataList [i].footballer;
				_info.rank_skip = 1;
				_info.Setup();
				_list.Add(_info);
			}
			selecthelperList = _list;
		}
		
		isPushButton = false;
		
		SetupSelectFriend();
		panelManager.BringIn((int)State.FRIEND_DECI);
		SetupRentalDeciButton();
		return true;
	}

	/// <summary>
	/// Shows the decide button only when the picks or the mode differ from what was last saved. The
	/// picks are padded with 0 up to the buffer length and compared slot by slot. Example: buffer
	/// [11, 22, 0, 0, 0] with picks [11, 22] is unchanged, while picks [22, 11] differ. More picks
	/// than buffer entries always count as changed.
	/// </summary>
	private void SetupRentalDeciButton()
    {
		bool flag = false;
		int i;
		List<int> _userList = new List<int>();
		for (i = 0; i < friendSelectList.Count; i++)
		{
			_userList.Add(friendSelectList[i].friendData.UserData.id);
		}
		int diff = selectFriendUserListBuf.Count - _userList.Count;
		if (diff >= 0)
        {
			for (i = 0; i < diff; i++)
			{
				_userList.Add(0);
			}
			for (i = 0; i < _userList.Count; i++)
			{
				if (selectFriendUserListBuf[i] != _userList[i])
				{
					flag = true;
					Debug.LogWarning("selectFriendUserListBuf " + selectFriendUserListBuf[i]);
					break;
				}
			}
		}
		else
		{
			flag = true;
		}

		// A mode change alone counts as a change, and so does friendManualMode being -1, because
		// it equals neither radio value.
		if (friendManualMode != (int)currentRadioState)
		{
			flag = true;
		}

		Debug.LogWarning("IsChange " + flag);
		if (flag)
		{
			GameStateManager.DeactivateChildren(RentalDeciButton.gameObject, true);
			GameStateManager.DeactivateChildren(RentalNotButton.gameObject, false);
			RentalDeciButton.gameObject.SetActiveRecursively(true);
			RentalNotButton.gameObject.SetActiveRecursively(false);

			RentalTitleLabel.Text = TextDataManager.Change("C_CUP_FRIEND_SELECT_CONFIRM");
		}
		else
        {
			GameStateManager.DeactivateChildren(RentalDeciButton.gameObject, false);
			GameStateManager.DeactivateChildren(RentalNotButton.gameObject, true);
			RentalDeciButton.gameObject.SetActiveRecursively(false);
			RentalNotButton.gameObject.SetActiveRecursively(true);

			RentalTitleLabel.Text = TextDataManager.Change("C_CUP_DISPATCH_MANUAL_USED_SETTING");

		}
	}

	/// <summary>
	/// Fills the FRIEND_DECI list with the helper footballers; CallbackPlayerListShortCut handles
	/// their clicks.
	/// </summary>
	private void SetupSelectFriend()
	{
		CupFriendPlayerListGenerator generator = ListSelectFriend.GetComponent<CupFriendPlayerListGenerator>();
		if (generator != null)
		{
			generator.SetupList(selecthelperList.ToArray(), currentScheduleID, CallbackPlayerListShortCut);
		}
	}

	/// <summary>
	/// Counts the friend panels in NO_SELECT state, the state that picked panels are put in. It
	/// returns 0 when there is no friend list.
	/// </summary>
	private int GetSelectFriendNum()
    {
		if (friendList == null)
		{
			return 0;
		}
		int _result = 0;
		int i;
		CupFriendPanel data = null;
		for (i = 0; i < friendList.Count; i++)
        {
			data = ((ScrollItemData)friendList.GetItem(i)).gameObject.GetComponent<CupFriendPanel>();
			if (data != null)
			{
				if (data.currentState == CupFriendPanel.STATE.NO_SELECT)
				{
					++_result;
				}
			}
		}
		return _result;
	}

	/// <summary>
	/// Locks every unpicked panel by moving SELECT to NON; panels in NO_SELECT keep their state.
	/// </summary>
	private void DisableSelectFriend()
	{
		if (friendList == null)
		{
			return;
		}
		int i;
		CupFriendPanel data = null;
		for (i = 0; i < friendList.Count; i++)
		{
			data = ((ScrollItemData)friendList.GetItem(i)).gameObject.GetComponent<CupFriendPanel>();
			if (data != null)
			{
				if (data.currentState == CupFriendPanel.STATE.SELECT)
				{
					data.currentState = CupFriendPanel.STATE.NON;
				}
			}
		}
	}

	/// <summary>
	/// Reverses DisableSelectFriend by moving every NON panel back to SELECT.
	/// </summary>
	private void EnableSelectFrined()
	{
		if (friendList == null)
		{
			return;
		}
		int i;
		CupFriendPanel data = null;
		for (i = 0; i < friendList.Count; i++)
		{
			data = ((ScrollItemData)friendList.GetItem(i)).gameObject.GetComponent<CupFriendPanel>();
			if (data != null)
			{
				if (data.currentState == CupFriendPanel.STATE.NON)
				{
					data.currentState = CupFriendPanel.STATE.SELECT;
				}
			}
		}
	}

	/// <summary>
	/// Shows both radio tabs and highlights the current mode. The screen cover is shown only in
	/// AUTO.
	/// </summary>
	private void SetUpRadioButton()
	{
		GameStateManager.DeactivateChildren(radioTabAuto, true);
		GameStateManager.DeactivateChildren(radioTabManual, true);
		radioTabAuto.SetActiveRecursively(true);
		radioTabManual.SetActiveRecursively(true);

		if (currentRadioState == RADIO_STATE.AUTO)
		{
			GameStateManager.DeactivateChildren(RadioManualButton.gameObject, false);
			GameStateManager.DeactivateChildren(RadioAutoButton.gameObject, true);
			GameStateManager.DeactivateChildren(ScreenCover, true);
			RadioManualButton.gameObject.SetActiveRecursively(false);
			RadioAutoButton.gameObject.SetActiveRecursively(true);
			ScreenCover.SetActiveRecursively(true);
        }
		else
		{
			GameStateManager.DeactivateChildren(RadioManualButton.gameObject, true);
			GameStateManager.DeactivateChildren(RadioAutoButton.gameObject, false);
			GameStateManager.DeactivateChildren(ScreenCover, false);
			RadioManualButton.gameObject.SetActiveRecursively(true);
			RadioAutoButton.gameObject.SetActiveRecursively(false);
			ScreenCover.SetActiveRecursively(false);
		}

		// Once a setting is loaded, the decide button shows only when the radio mode differs from
		// the saved mode. With no loaded setting (-1) the decide button always shows.
		if (friendManualMode >= 0)
		{
			if ((int)currentRadioState != friendManualMode)
            {
				GameStateManager.DeactivateChildren(FriendSelectDeciButton.gameObject, true);
				GameStateManager.DeactivateChildren(FriendSelectNotButton.gameObject, false);
				FriendSelectDeciButton.gameObject.SetActiveRecursively(true);
				FriendSelectNotButton.gameObject.SetActiveRecursively(false);
			}
			else
            {
				GameStateManager.DeactivateChildren(FriendSelectDeciButton.gameObject, false);
				GameStateManager.DeactivateChildren(FriendSelectNotButton.gameObject, true);
				FriendSelectDeciButton.gameObject.SetActiveRecursively(false);
				FriendSelectNotButton.gameObject.SetActiveRecursively(true);
			}
		}
		else
        {
			GameStateManager.DeactivateChildren(FriendSelectDeciButton.gameObject, true);
			GameStateManager.DeactivateChildren(FriendSelectNotButton.gameObject, false);
			FriendSelectDeciButton.gameObject.SetActiveRecursively(true);
			FriendSelectNotButton.gameObject.SetActiveRecursively(false);
		}

		// The not-decide button text follows the mode.
		if(currentRadioState == RADIO_STATE.AUTO)
        {
			FriendSelectNotButton.Text = TextDataManager.Change("C_CUP_FRIEND_AUTO_NOW_BUTTON");
		}
		else
        {
			FriendSelectNotButton.Text = TextDataManager.Change("C_CUP_DISPATCH_NOT_SELECT_BUTTON");
		}
	}
	/// <summary>
	/// Sets which of the two friend-tab buttons shows and the decide button text for the mode.
	/// SetUpRadioButton may then change the visibility.
	/// </summary>
	private void SetUpDeciButton()
	{
		if (currentRadioState == RADIO_STATE.AUTO)
		{
			GameStateManager.DeactivateChildren(FriendSelectDeciButton.gameObject, true);
			GameStateManager.DeactivateChildren(FriendSelectNotButton.gameObject, false);
			FriendSelectDeciButton.gameObject.SetActiveRecursively(true);
			FriendSelectNotButton.gameObject.SetActiveRecursively(false);

			FriendSelectDeciButton.Text = TextDataManager.Change("C_CUP_FRIEND_SELECT_DECI_BUTTON");
		}
		else
		{
			GameStateManager.DeactivateChildren(FriendSelectDeciButton.gameObject, false);
			GameStateManager.DeactivateChildren(FriendSelectNotButton.gameObject, true);
			FriendSelectDeciButton.gameObject.SetActiveRecursively(false);
			FriendSelectNotButton.gameObject.SetActiveRecursively(true);

			FriendSelectDeciButton.Text = TextDataManager.Change("C_CUP_FRIEND_SELECT_CONFIRM_BUTTON");
		}
	}

	/// <summary>
	/// Switching to AUTO rebuilds the friend panel from local data; clicking the current mode only
	/// clears the busy flag.
	/// </summary>
	private void onClickAuto()
	{
		if (isPushButton)
		{
			return;
		}

		isPushButton = true;

        if (currentRadioState == RADIO_STATE.AUTO)
        {
			isPushButton = false;
			return;
        }
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
		currentRadioState = RADIO_STATE.AUTO;
		
		BackFriendSelect();

		isPushButton = false;
	}

	/// <summary>
	/// Same as onClickAuto, for MANUAL.
	/// </summary>
	private void onClickManual()
	{
		if (isPushButton)
		{
			return;
		}

		isPushButton = true;

		if (currentRadioState == RADIO_STATE.MANUAL)
		{
			isPushButton = false;
			return;
		}

		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
		currentRadioState = RADIO_STATE.MANUAL;

		BackFriendSelect();

		isPushButton = false;
	}

	//==============================================
	//		relative to friend select 
	//==============================================
	/// <summary>
	/// get dispatch player data
	/// </summary>
	private void GetDispatchPlayer()
	{
		// Both dispatch buttons stay hidden until SetDispatchDeciButton decides which one applies.
		GameStateManager.DeactivateChildren(DispatchDeciButton.gameObject, false);
		GameStateManager.DeactivateChildren(DispatchNotButton.gameObject, false);
		DispatchDeciButton.gameObject.SetActiveRecursively(false);
		DispatchNotButton.gameObject.SetActiveRecursively(false);

		List<int> _list = new List<int>();
		UserData _userData = GameStateManager.UserData.Value;
		if (_userData != null)
		{
			// The request asks for the player's own helper footballer; with no user data an empty
			// id list is sent.
			_list.Add(_userData.id);
		}
		new MessageGetUserCupHelperFootballer(_list, CallGetDisPatchSelect, null).Send();
	}

	/// <summary>
	/// Takes the first helper entry and treats it as saved only when is_cup_helper is 1; otherwise
	/// id 0 is looked up. The result is stored as both the current and the saved dispatch pick, so
	/// the decide button stays hidden until the user changes it. It then loads the present list.
	/// </summary>
	private bool CallGetDisPatchSelect(Message message)
	{
		isPushButton = false;
		if (!message.IsSuccess)
		{
			return false;
		}
		long user_footballer_id = 0;
		MessageGetUserCupHelperFootballer _message = (MessageGetUserCupHelperFootballer)message;
		if(_message.CupHelperList != null && _message.CupHelperList.Count > 0)
        {
			user_footballer_id = _message.CupHelperList[0].user_footballer.id;
			if(_message.CupHelperList[0].user_footballer.is_cup_helper != 1)
            {
				user_footballer_id = 0;
			}
		}
		dispatchFootballerData = GetUserFootBaller(user_footballer_id);
		dispatchFootballerDataBuf = dispatchFootballerData;
		PlayerSelectList();
		return true;
	}

	//==============================================
	//		relative to player list function
	//==============================================
	/// <summary>
	/// get present list from server for Footballer list
	/// </summary>
	private void PlayerSelectList()
	{
		// Requests up to mPresentCountPerRequest presents. On a non-null reply it rebuilds the
		// footballer source list, restores the saved dispatch pick, builds the current page and
		// sets the title. The busy flag is cleared whether or not the reply had data.
		mPresentMessenger.sendGetGifts(mPresentCountPerRequest,
			delegate(Dictionary<int, MessageGetGifts.ItemGift> itemGifts) {
			if (itemGifts != null)
			{
				this.mItemGift = itemGifts.Values;
				collectItems(mItemGift);
				footballerFilterAndSort.SetFootballerList(footBallerList);
				if (dispatchFootballerDataBuf != null)
				{
					dispatchFootballerData = dispatchFootballerDataBuf;
				}
				UpdatePlayerList();
				panelManager.BringIn((int)State.DISPATCH);
				SetDispatchTitleLabel(dispatchFootballerData);
			}
			isPushButton = false;
		}, collBackGetGiftsFailed);
	}

	/// <summary>
	/// The failure path only clears the busy flag and leaves the screen as it was.
	/// </summary>
	private void collBackGetGiftsFailed()
	{
		isPushButton = false;
	}
	
	/// <Summary>
	/// Collects the items.
	/// </Summary>
	private void collectItems(Dictionary<int, MessageGetGifts.ItemGift>.ValueCollection itemGifts)
	{
		// Rebuilds footBallerList from the presents. ITEM entries are skipped, PC_FOOTBALLER
		// entries are looked up as Pc footballers, and every other type as Barcode. Presents with
		// no matching owned footballer are dropped.
		footBallerList.Clear();
		foreach (MessageGetGifts.ItemGift giftItem in itemGifts)
		{
			if (giftItem.type.Equals(MessageSellItem.ItemType.ITEM.GetLabel()))
			{
				continue;
			}
			OwnedFootballerData data = null;
			if (giftItem.type.Equals(MessageSellItem.ItemType.PC_FOOTBALLER.GetLabel()))
			{
				data = SearchOwnedFootballerData(OwnedFootballerType.Pc, giftItem.id);
			}
			else
			{
				data = SearchOwnedFootballerData(OwnedFootballerType.Barcode, giftItem.id);
			}
			
			if (data != null)
			{
				// The present's state is written onto the shared owned-footballer data, so the
				// change is visible wherever that object is used.
				data.commonData.Present_sale_state = giftItem.state;
				footBallerList.Add(data);
			}
		}
	}
	
	/// <summary>
	/// Linear search over the owned footballers for the first one whose type and footballer_id both
	/// match; it returns null when none match or no data is loaded.
	/// </summary>
	private OwnedFootballerData SearchOwnedFootballerData(OwnedFootballerType _type, long playerId)
	{
		if (GameStateManager.OwnedFootballerData.Value != null)
		{
			foreach (OwnedFootballerData data in GameStateManager.OwnedFootballerData.Value.Values)
			{
				if ((_type == data.footballer_type) && (data.footballer_id == playerId))
				{
					return data;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// player list shorcuts callback funtion
	/// </summary>
	/// <param name='_index'>
	/// click index.
	/// </param>
	/// <param name='_data'>
	/// footballer information
	/// </param>
	/// <param name='_result'>
	/// click result
	/// </param>
	private void CallbackPlayerListShortCut(int _index, OwnedFootballerData _data, int _result)
	{
		// Dropped while busy. A CHECK result opens the information window for the footballer; any
		// other result toggles the dispatch pick on the panel at _index.
		Debug.Log("CallbackPlayerListShortCut");
		if (isPushButton)
		{
			return;
		}
		
		if (_result == (int)CupHelperLog.LogKind.CHECK)
		{
			isPushButton = true;
			
			// The window is created only when none is open, so a second CHECK while one is shown
			// does nothing.
			if (infoView == null)
			{
				Debug.Log("infoView");

				// The screen's model light and the whole panel manager are switched off while the
				// window is shown; CallbackCloseWindow turns them back on.
				GameStateManager.DeactivateChildren(GUIModelLight, false);
				GUIModelLight.SetActive(false);
				
				infoViewPrefab = Resources.Load("RepresentationGame/Player Information Window");
				GameObject.Instantiate(infoViewPrefab);
				
				// The window is found by type after it is created, so only one
				// PlayerInformationWindow should exist in the scene at a time.
				infoView = FindObjectOfType(typeof(PlayerInformationWindow)) as PlayerInformationWindow;
				Debug.LogWarning("infoView " + infoView);
				Debug.LogWarning("infoView " + (infoView == null));
				
				bool isAdd = false;
				{
					UserData _userData = GameStateManager.UserData.Value;
					if (_userData != null)
                    {
						// isAdd is true only when the footballer belongs to another user; it stays
						// false when no user data is loaded.
						isAdd = (_data.user_id != _userData.id);
					}
				}
				
				avaterObjct = CreatePlayerData(_data);
				
				Player player = avaterObjct.gameObject.GetComponent<Player>();
				if (player != null)
				{
					player.footballer_type = _data.footballer_type;
					player.id = _data.footballer_id;
				}
				
				infoView.UpdateTheInformation(avaterObjct.gameObject, isAdd, false, CallbackCloseWindow);
				GameStateManager.DeactivateChildren(panelManager.gameObject, false);
				panelManager.gameObject.SetActive(false);
			}
		}
		else
		{
			int i;
			CupPlayerListPanel data = ((ScrollItemData)playerList.GetItem(_index)).gameObject.GetComponent<CupPlayerListPanel>();
			if (data != null)
			{
				// A panel already in DISPATCH becomes the new pick and every other panel is set
				// back to SELECT. Any other state clears the pick, and the title falls back to the
				// automatic text.
				if (data.currentType == CupPlayerListPanel.TYPE.DISPATCH)
                {
					dispatchFootballerData = _data;
					SetDispatchTitleLabel(dispatchFootballerData);
					for(i=0; i<playerList.Count; i++)
                    {
						data = ((ScrollItemData)playerList.GetItem(i)).gameObject.GetComponent<CupPlayerListPanel>();
						if(i != _index)
						{
							data.currentType = CupPlayerListPanel.TYPE.SELECT;
						}
					}
				}
				else
                {
					dispatchFootballerData = null;
					SetDispatchTitleLabel(dispatchFootballerData);
				}
			}
		}
	}
	
	/// <summary>
	/// close footballer infomation
	/// </summary>
	/// <param name='_result'>
	/// item click result
	/// </param>
	private void CallbackCloseWindow(int _result)
	{
		// Destroys the avatar and the window, frees memory, restores the light and panels, then
		// reapplies the current panel's state.
		Destroy(avaterObjct.gameObject);
		avaterObjct = null;
		Destroy(infoView.gameObject);
		infoView = null;
		infoViewPrefab = null;
        Resources.UnloadUnusedAssets();
        GC.Collect();
		GameStateManager.DeactivateChildren(GUIModelLight, true);
		GUIModelLight.SetActiveRecursively(true);
		isPushButton = false;
		
		panelManager.gameObject.SetActiveRecursively(true);
		// Brings in the current panel again so its contents are shown after the panel manager was
		// off.
		panelManager.BringIn(panelManager.CurrentPanel.index);

		if (panelManager.CurrentPanel.index == (int)State.DISPATCH)
		{
			SetDispatchTitleLabel(dispatchFootballerData);
		}
		else if (panelManager.CurrentPanel.index == (int)State.FRIEND_DECI)
        {
			SetupRentalDeciButton();
        }

		// Refreshes the player list items once the window is gone.
		CupPlayerListGenerator generator = playerList.GetComponent<CupPlayerListGenerator>();
		generator.RefreshList();
	}
	/// <summary>
	/// create player data for information UI
	/// </summary>
	private PlayerAvatar.AvatarController CreatePlayerData(OwnedFootballerData _data)
    {
		// Builds a posed avatar for the information window, using the field or keeper uniform by
		// position. It returns null when the data or user data is missing.
		PlayerAvatar.AvatarController _result = null;

		if (_data != null)
		{
			UserData userData = GameStateManager.UserData.Value;
			if (userData != null)
            {
				UniformAvatarInfomation playerUniform = null;

				if (_data.commonData.position_id != FootballerPositionType.GK)
				{
					playerUniform = userData.field_uniform;
				}
				else
				{
					playerUniform = userData.keeper_uniform;
				}
				
				_result = CreatePlayerAvatar(1, _data, playerUniform);
				_result.name = _data.commonData.name;
				// Fixed scale, turn, pose and position for the avatar in the information window.
				_result.gameObject.transform.localScale = new Vector3(75.0f, 75.0f, 75.0f);
				_result.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 200, 0));
				_result.PlayAnimation(PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer);
				_result.gameObject.transform.localPosition = new Vector3(0, -45, 600);
			}
		}
		return _result;
	}
	
	/// <summary>
	/// Sets the named layer on the target and, by recursion, on every descendant.
	/// </summary>
	private void ChangeTargetLayer(Transform _target, string _layerName)
	{
		if (_target != null)
		{
			_target.gameObject.layer = LayerMask.NameToLayer(_layerName);
			foreach (Transform child in _target)
			{
				child.gameObject.layer = LayerMask.NameToLayer(_layerName);
				ChangeTargetLayer(child, _layerName);
			}
		}
	}
	
	/// <summary>
	/// Creates the player avatar.
	/// </summary>
	/// <returns>
	/// The player avatar.
	/// </returns>
	private PlayerAvatar.AvatarController CreatePlayerAvatar(int _no, OwnedFootballerData pData, UniformAvatarInfomation playerUniform)
	{
		// Builds an avatar from the footballer's looks: person data for Pc footballers and
		// appearance data for Barcode ones. It then adds a GoalKeeper or FieldPlayer component
		// with the footballer's stats, and returns null if avatar creation fails.
		PlayerAvatarInfomation _avatarBase = new PlayerAvatarInfomation();
		PlayerAvatar.AvatarInfomation _avatarInfo = new PlayerAvatar.AvatarInfomation();
		PlayerAvatar.AvatarController _preObject = null;
		
		if (pData.footballer_type == OwnedFootballerType.Pc)
		{
			PcFootballerData _pcFootballerData = pData.pcData;
            _avatarBase.person = _pcFootballerData.person;
		}
		else
		{
			BarcodeFootballerData _barcodeFootballerData = pData.barcodeData;
            _avatarBase.person = _barcodeFootballerData.appearance;
		}

		_avatarBase.uniform = playerUniform;
		// The shirt number is set only for values below 12; this screen always passes 1.
		if (_no < 12)
		{
			_avatarBase.number = _no;
		}
		_avatarInfo.SetInfomation(_avatarBase);
		_preObject = PlayerAvatar.AvatarController.Create(_avatarInfo);
		if (_preObject == null)
		{
			return null;
		}
		if (pData.commonData.position_id == FootballerPositionType.GK)
		{
			_preObject.gameObject.tag = "Goal Keeper";
			ChangeTargetLayer(_preObject.gameObject.transform, "Goal Keeper");
			GoalKeeper keeper = _preObject.gameObject.AddComponent<GoalKeeper>();
			// The coroutine has no yield before its copying, so StartCoroutine fills the stats at
			// once, before positionID and NumberInTheClub are set on the next lines.
			StartCoroutine(GetGoalKeeperPrameter(keeper, pData));
			keeper.positionID = _no;
			keeper.NumberInTheClub = pData.id;
		}
		else
		{
			_preObject.gameObject.tag = "Field Player";
			ChangeTargetLayer(_preObject.gameObject.transform, "Field Player");
			FieldPlayer player = _preObject.gameObject.AddComponent<FieldPlayer>();
			StartCoroutine(GetFieldPlayerPrameter(player, pData));
			player.NumberInTheClub = pData.id;
			player.isNoGame = true;
			// 12 is the default; it is replaced by the footballer's index in the team's
			// fieldPlayers when found there. Example: a footballer at index 3 gets positionID 3.
			player.positionID = 12;
			if (GameStateManager.TeamData.Value != null)
			{
				player.formationID = GameStateManager.TeamData.Value.formation_id;
				long[] playerIds = GameStateManager.TeamData.Value.fieldPlayers;
				if (playerIds != null)
				{
					for (int i = 0; i < playerIds.Length; i++)
					{
						if (pData.id == playerIds [i])
						{
							player.positionID = i;
							break;
						}
					}
				}
			}
		}
		
		return _preObject;
	}

	/// <summary>
	/// Copies the field player's profile, stats, level, experience and up to three skills into the
	/// component. Skill ids of 0 or less leave their slot as it was.
	/// </summary>
	IEnumerator GetFieldPlayerPrameter(FieldPlayer player, OwnedFootballerData playerData)
	{
		player.Name = playerData.commonData.name;
		player.PlayingYear = playerData.commonData.playing_year;
		player.ParentFootballerID = playerData.commonData.parent_footballer_id;
		player.NumberInTheClub = playerData.id;
		player.positionCategory = (int)playerData.commonData.position_id;
		player.MaxLevel = playerData.levelMax;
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
		{
			int skillID = 0;
			skillID = playerData.skill_id1;
			if (skillID > 0)
			{
				CopySkillData(0, player, skillID);
			}
			skillID = playerData.skill_id2;
			if (skillID > 0)
			{
				CopySkillData(1, player, skillID);
			}
			skillID = playerData.skill_id3;
			if (skillID > 0)
			{
				CopySkillData(2, player, skillID);
			}
		}
		// Rarity is looked up by rarity_id and its id is stored as rarityCount.
		RarityData rarity = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(playerData.commonData.rarity_id);
		player.rarityCount = rarity.id;
		player.nationalityID = playerData.commonData.nationality_id;

		yield return true;
	}

	/// <summary>
	/// Same as GetFieldPlayerPrameter for keepers, with keeper stats and a fixed GK position
	/// category.
	/// </summary>
	IEnumerator GetGoalKeeperPrameter(GoalKeeper goalKeeper, OwnedFootballerData keeperData)
	{
		goalKeeper.Name = keeperData.commonData.name;
		goalKeeper.PlayingYear = keeperData.commonData.playing_year;
		goalKeeper.ParentFootballerID = keeperData.commonData.parent_footballer_id;
		goalKeeper.NumberInTheClub = keeperData.id;
		goalKeeper.positionCategory = (int)PositionType.GK;
		goalKeeper.MaxLevel = keeperData.levelMax;
		goalKeeper.Jump = keeperData.dynamicData.jump;
		goalKeeper.Defense = keeperData.dynamicData.defense;
		goalKeeper.Saving = keeperData.dynamicData.saving;
		goalKeeper.Toughness = keeperData.dynamicData.toughness;
		goalKeeper.Stamina = keeperData.dynamicData.stamina;
		goalKeeper.AllocatablePt = keeperData.bonus_point;
		goalKeeper.CurrentLevel = keeperData.level;
		goalKeeper.NeededEXP = keeperData.levelData.experience;
		goalKeeper.CurrentEXP = keeperData.level_experience;
		{
			int skillID = 0;
			skillID = keeperData.skill_id1;
			if (skillID > 0)
			{
				CopySkillData(0, goalKeeper, skillID);
			}
			skillID = keeperData.skill_id2;
			if (skillID > 0)
			{
				CopySkillData(1, goalKeeper, skillID);
			}
			skillID = keeperData.skill_id3;
			if (skillID > 0)
			{
				CopySkillData(2, goalKeeper, skillID);
			}
		}
		RarityData rarity = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(keeperData.commonData.rarity_id);
		goalKeeper.rarityCount = rarity.id;
		goalKeeper.nationalityID = keeperData.commonData.nationality_id;

		yield return true;
	}

	/// <summary>
	/// Writes one skill into row i of ownedSkill, with the skill id in column 0 and its level in
	/// column 1.
	/// </summary>
	private void CopySkillData(int i, Player player, int skillID)
	{
		SkillData skillData = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillID);
		player.ownedSkill[i,0] = skillData.skill_id;
		player.ownedSkill[i,1] = skillData.level;
	}
	/// <summary>
	/// dispatch decion button pressed
	/// </summary>
	public void onClickDisPatchPlayerDeci()
	{
		// Confirms the dispatch pick. With no pick the id sent is 0 and the confirm text has no
		// name; with a pick, the name fills the text and the footballer's id is sent.
		if (isPushButton)
		{
			return;
		}
		
		isPushButton = true;
        
		string str = "C_CUP_FRIEND_SELECT_CONFIRM_POPUP";
		string playername = string.Empty;
		long user_footBaller_id = 0;
		if (dispatchFootballerData != null)
		{
			playername = dispatchFootballerData.commonData.name;
			user_footBaller_id = dispatchFootballerData.id;
			str = "C_CUP_DISPATCH_SELECT_POPUP";
		}
		
		str = string.Format(TextDataManager.Change(str), playername);
		DialogManager.Instance.CallAppliDialog(str, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dialog, int result) {
			if (result == (int)SystemDialog.Result.YES)
			{
				// Setting Helper
				new MessageUserSaveCupHelperFootballer(user_footBaller_id, CallSevaDisPatchSelect).Send();
			}
			else
			{
				isPushButton = false;
			}
		}, 0, -1);
	}

	/// <summary>
	/// On success the current pick becomes the saved one, so SetDispatchTitleLabel hides the decide
	/// button; a notice then shows for a pick or for the automatic setting.
	/// </summary>
	private bool CallSevaDisPatchSelect(Message message)
	{
		isPushButton = false;
		
		if (!message.IsSuccess)
		{
			return false;
		}

		dispatchFootballerDataBuf = dispatchFootballerData;
		SetDispatchTitleLabel(dispatchFootballerData);
		
		string _txtStr = string.Empty;
		if (dispatchFootballerData != null)
		{
			_txtStr = TextDataManager.Change("C_CUP_DISPATCH_SAVE_POPUP");
		}
		else
		{
			_txtStr = TextDataManager.Change("C_CUP_FRIEND_AUTO_SAVE_POPUP");
		}
		
		// The string here is already a looked-up text and is passed through TextDataManager.Change
		// again.
		_txtStr = TextDataManager.Change(_txtStr);
		DialogManager.Instance.CallAppliDialog(_txtStr, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok
		       , delegate(Dialog dialog, int result) {
		}, 0, -1);

		return true;
	}

	/// <summary>
	/// Shows a warning whose OK reloads the friend tab from the server through MoveFriendSelect.
	/// </summary>
	public void ShowWarningDialog(string str)
    {
		str = TextDataManager.Change(str);
		str = string.Format(str);
		DialogManager.Instance.CallAppliDialog(str, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok
		       , delegate(Dialog dialog, int result) {
			MoveFriendSelect();
		}, 0, -1);
	}

	/// <summary>
	/// dispatch title dispatch label
	/// </summary>
	public void SetDispatchTitleLabel(OwnedFootballerData _data)
    {
		// Null shows the automatic-setting title; otherwise the footballer's name fills the
		// selection text. SetDispatchDeciButton then refreshes the buttons.
		string _txt = string.Empty;
		if(_data == null)
        {
			_txt = TextDataManager.Change("C_CUP_DISPATCH_AUTO_SETTING");
        }
        else
        {
			_txt = string.Format(TextDataManager.Change("C_CUP_DISPATCH_SELECT_FOOTBALLER"), _data.commonData.name);
		}
		dispatchTitleLabel.Text = _txt;
		SetDispatchDeciButton();
	}
	/// <summary>
	/// get user footballer data by id
	/// </summary>
	/// <returns>
	/// The user foot baller.
	/// </returns>
	/// <param name='userFootBaller_id'>
	/// User foot baller_id.
	/// </param>
	public OwnedFootballerData GetUserFootBaller(long userFootBaller_id)
    {
		// Linear search over the owned footballers by id; it returns null when none match or no
		// data is loaded.
		if (GameStateManager.OwnedFootballerData.Value != null)
		{
			foreach (OwnedFootballerData data in GameStateManager.OwnedFootballerData.Value.Values)
			{
				if(data.id == userFootBaller_id)
                {
					return data;
				}
			}
		}
		return null;
	}

	public void SetDispatchDeciButton()
	{
		Debug.Log("<color=lime>dispatchFootballerData:" + (dispatchFootballerData == null ? "null" : dispatchFootballerData.id.ToString()) + "-" + (dispatchFootballerData == null ? "null" : dispatchFootballerData.footballer_id.ToString()) + ", dispatchFootballerDataBuf:" + (dispatchFootballerDataBuf == null ? "null" : dispatchFootballerDataBuf.id.ToString()) + "-" + (dispatchFootballerDataBuf == null ? "null" : dispatchFootballerDataBuf.footballer_id.ToString()) + "</color>");
		// The decide button shows only while the current pick differs from the last saved one.
		// Both null means nothing changed.
		if (dispatchFootballerData != dispatchFootballerDataBuf)
		{
			GameStateManager.DeactivateChildren(DispatchDeciButton.gameObject, true);
			GameStateManager.DeactivateChildren(DispatchNotButton.gameObject, false);
			DispatchDeciButton.gameObject.SetActiveRecursively(true);
			DispatchNotButton.gameObject.SetActiveRecursively(false);
		}
		else
        {
			GameStateManager.DeactivateChildren(DispatchDeciButton.gameObject, false);
			GameStateManager.DeactivateChildren(DispatchNotButton.gameObject, true);
			DispatchDeciButton.gameObject.SetActiveRecursively(false);
			DispatchNotButton.gameObject.SetActiveRecursively(true);
		}

		// Refreshes the paging labels and each visible panel's button after the pick changes.
		SetupPageUI();

		int i;
		CupPlayerListPanel data = null;
		for (i = 0; i < playerList.Count; i++)
		{
			data = ((ScrollItemData)playerList.GetItem(i)).gameObject.GetComponent<CupPlayerListPanel>();
			if (data != null)
			{
				data.SetUpButton();
			}
		}
	}

	/// <summary>
	/// Raises the click back 2 button event friend Select
	/// </summary>
	public void OnClickBackButton2()
	{
		// Returns from the FRIEND_DECI panel to the friend panel using local data, unless busy.
		if (isPushButton)
		{
			return;
		}
		BackFriendSelect();
	}

	/// <summary>
	/// Raises the click back button event
	/// </summary>
	public void OnClickBackButton()
    {
		// Leaves for the top scene unless a request or dialog is pending.
		if (isPushButton)
		{
			return;
		}
		GameStateManager.GotoScene(GameScene.Top, false);
	}

	/// <summary>
	/// Chooses which heal item to use. It starts from the HEAL_ITEM_MATCH_POINT constant, then,
	/// among owned items of the heal category, takes the one with the smallest can_gift value,
	/// keeping the first on ties. Example: owned A (can_gift 1) and B (can_gift 0) gives B; with
	/// none owned the constant is returned.
	/// </summary>
	private int getHealItem()
	{
		int item_id = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("HEAL_ITEM_MATCH_POINT").intValue;
		int _item_category = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("HEAL_ITEM_CATEGORY_MATCH_POINT").intValue;
		int itemCount = 0;
		int num = ItemDataManager.GetItemCountFromCategoryID((ItemCategoryId)_item_category);

		List<AutoUseHealItem> useHealItem = new List<AutoUseHealItem>();
		for (int i = 0; i < num; i++)
		{
			ItemData data = ItemDataManager.GetItemFromCategoryID((ItemCategoryId)_item_category, i);
			if (data != null)
			{
				itemCount = GameStateManager.HaveItemStack(data.id);
				if (itemCount > 0)
				{
					useHealItem.Add(new AutoUseHealItem(data.id, data.can_gift));
				}
			}
		}

		if(useHealItem.Count > 0)
        {
			item_id = useHealItem[0].nItemID;
			int small_id = useHealItem[0].nCanGift;
			for(int i=0; i<useHealItem.Count; i++)
            {
				if(small_id > useHealItem[i].nCanGift)
                {
					small_id = useHealItem[i].nCanGift;
					item_id = useHealItem[i].nItemID;
				}
            }
        }
		useHealItem.Clear();
		return item_id;
	}

	/// <summary>
	/// Id and can_gift value of one owned heal item, used only in getHealItem.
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

	/// <summary>
	/// With full match points it only shows a notice. Otherwise it offers to use an owned heal item
	/// through the inventory, or to buy one through the shop after recording an access-history
	/// entry. Every NO, and the notice, clears the busy flag.
	/// </summary>
	public void OnClickItemButton()
	{
		if (isPushButton) return;

		DialogManager dialogMgr = DialogManager.Instance;
		UserData userData = GameStateManager.UserData.Value;
		if (userData == null) return;
		isPushButton = true;
		if (userData.match_point == userData.max_match_point)
		{
			dialogMgr.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_NOT_NEED_HEAL_COST"),
					SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
					delegate(Dialog dlg, int result) {
				isPushButton = false;
			});
		}
		else
		{
			int item_id = getHealItem();
			if (GameStateManager.HaveItemStack(item_id) > 0)
			{
				dialogMgr.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_CONFIRM_USE_ITEM"),
				                          SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
				                          delegate(Dialog dlg, int result) {
					if (result == (int)SystemDialog.Result.YES)
						GameStateManager.GotoSceneFromMenuBar(GameScene.Inventory, item_id);
					else
						isPushButton = false;
					
				});
			}
			else
			{
				dialogMgr.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_CONFIRM_BUY_ITEM"),
				                          SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
				                          delegate(Dialog dlg, int result) {
					if (result == (int)SystemDialog.Result.YES)
					{
						// The shop is opened only when the access-history request succeeds; the
						// request's return value reports success or failure.
						new MessageSaveAccessHistory(1, 15, delegate(Message _message) {
							if (!_message.IsSuccess)
							{
								return false;
							}
							GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, item_id);
							return true;
						}).Send();
					}
					else
						isPushButton = false;
				});
			}
		}
	}

	/// <summary>
	/// Raises the click next page event.
	/// </summary>
	public void OnClickNextPage()
	{
		// Each paging, sort or filter click changes the filter state and then rebuilds the visible
		// page.
		footballerFilterAndSort.NextPage();
		UpdatePlayerList();
	}
	
	/// <summary>
	/// Raises the click prev page event.
	/// </summary>
	public void OnClickPrevPage()
	{
		footballerFilterAndSort.PrevPage();
		UpdatePlayerList();
	}
	
	/// <summary>
	/// Raises the click sort event.
	/// </summary>
	public void OnClickSort()
	{
		footballerFilterAndSort.NextSort();
		UpdatePlayerList();
	}
	
	/// <summary>
	/// Raises the click filter event.
	/// </summary>
	public void OnClickFilter()
	{
		footballerFilterAndSort.NextFilter();
		UpdatePlayerList();
	}
	
	/// <summary>
	/// Updates the player list.
	/// </summary>
	private void UpdatePlayerList()
	{
		// Rebuilds only the current page: the generator is cleared and given the full processed
		// list with the page's start index and length. The paging labels refresh even when there
		// is no processed list.
		List<OwnedFootballerData> footballerList = footballerFilterAndSort.GetProcessedFootballerList();
		if (footballerList != null)
		{
			CupPlayerListGenerator generator = this.playerList.GetComponent<CupPlayerListGenerator>();
			if (generator != null) 
			{
				generator.ClearALL();
				generator.SetList(footballerList.ToArray(), CallbackPlayerListShortCut 
					,footballerFilterAndSort.GetPageStartIndex(), footballerFilterAndSort.GetPageLength());
			}
		}
		SetupPageUI(); 
	}
	
	/// <summary>
	/// Marks the panel whose id matches the dispatch pick as DISPATCH and takes that panel's data
	/// as the pick. The search id is -1 when there is no pick. It then scrolls to playerScrollPos,
	/// clamped to 0..1.
	/// </summary>
	private void FinishSetupList()
	{
		long dispatchId = 0;
		if (dispatchFootballerData != null)
		{
			dispatchId = dispatchFootballerData.id;
		}
		else
		{
			dispatchId = -1;
		}
		CupPlayerListPanel data = null;	
		for (int i = 0; i < playerList.Count; i++)
		{
			data = ((ScrollItemData)playerList.GetItem(i)).gameObject.GetComponent<CupPlayerListPanel>();
			if (data != null)
			{
				if (data.data.id == dispatchId)
				{
					data.currentType = CupPlayerListPanel.TYPE.DISPATCH;
					dispatchFootballerData = data.data;
					break;
				}
			}
		}

		if (playerScrollPos < 0.0f)
		{
			playerScrollPos = 0.0f;
		}
		if (playerScrollPos > 1.0f)
		{
			playerScrollPos = 1.0f;
		}
		playerList.ScrollListTo(playerScrollPos);
	}
	
	/// <summary>
	/// Shows the previous and next buttons only when those pages exist, and fills the count, page,
	/// filter and sort labels from the filter state.
	/// </summary>
	private void SetupPageUI()
	{
		m_prevButton.gameObject.SetActive(footballerFilterAndSort.HasPrevPage());
		m_nextButton.gameObject.SetActive(footballerFilterAndSort.HasNextPage());
		m_fromCountLabel.Text = footballerFilterAndSort.GetFromCountText();
		m_toCountLabel.Text  = footballerFilterAndSort.GetToCountText();
		m_currentPageLabel.Text = footballerFilterAndSort.GetCurrentPageText();
		m_maxPageLabel.Text = footballerFilterAndSort.GetMaxPageText();
		m_currentFilterLabel.Text = footballerFilterAndSort.GetFilterText();
		m_currentSortLabel.Text = footballerFilterAndSort.GetSortText();
	}

}
