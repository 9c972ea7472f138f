/*
 * Drives the legend mission helper settings screen, which has three panels under a UIPanelManager.
 * Panel 1 picks which friends may lend their footballers, in auto or manual mode. Panel 2 shows
 * the chosen friends' footballers before saving. Panel 3 picks one of the user's own footballers
 * to dispatch. The friend path runs GetFriendSelectList, then CallGetFriendSelectList, then
 * GetFriendList, then CallbackFriendList. The dispatch path runs GetDispatchPlayer, then
 * CallGetDisPatchSelect, then PlayerSelectList, then UpdatePlayerList. Every click handler and
 * server callback shares the isPushButton flag: it is set while a request or dialog is open and
 * cleared when a reply or dialog answer arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Network;
using UnityEngine;

public class LegendMissionFriendSelectScene : MonoBehaviour
{
	public enum SelectTab
	{
		MISSION,
		MISSIONOFF,
		FRIEND,
		FRIENDOFF,
		DISPATCH,
		DISPATCHOFF
	}

	public enum State
	{
		NONE,
		FRIEND_SELECT,
		FRIEND_DECI,
		DISPATCH,
		MAX
	}

	/// <summary>
	/// The order matters: AUTO is 0 and MANUAL is 1. The values are cast to int, compared with the
	/// server's manual_mode and sent back as manual_mode when saving.
	/// </summary>
	private enum RADIO_STATE
	{
		AUTO,
		MANUAL
	}

	/// <summary>
	/// Holds one owned heal item and its can_gift value so getHealItem can choose between several
	/// owned items of the same category.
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
	/// Helper footballers shown on panel 2. They are rebuilt from each
	/// MessageGetUserLegendHelperFootballer reply, or cleared when no friend is selected.
	/// </summary>
	private List<CupHelper> selecthelperList = new List<CupHelper>();

	/// <summary>
	/// Helper user ids from the last settings load, padded to five slots with whatever the server
	/// sent. SetupRentalUser consumes them once and then clears the list.
	/// </summary>
	private List<int> selectFriendUserList = new List<int>();

	/// <summary>
	/// The five helper ids as last loaded or saved on the server. SetupRentalDeciButton compares
	/// the current selection against this list, and auto-mode saves resend it unchanged.
	/// </summary>
	private List<int> selectFriendUserListBuf = new List<int>();

	/// <summary>
	/// The default of 5 is overwritten in Awake by the MAX_RENTAL_SELECT_FRIEND game constant.
	/// Reaching this count locks the remaining friend panels.
	/// </summary>
	private int FRIEND_SELECT_MAX = 5;

	/// <summary>
	/// Friend panels in the order they were chosen. A panel's position plus one is the number shown
	/// on it, and the first five are the ids sent when saving in manual mode.
	/// </summary>
	public List<CupFriendPanel> friendSelectList = new List<CupFriendPanel>();

	public List<FriendData> _friendDataList = new List<FriendData>();

	private LegendMissionFriendSelectScene.RADIO_STATE currentRadioState;

	public UIPanelManager panelManager;

	/// <summary>
	/// Busy flag shared by the whole screen. Awake sets it, so input is ignored until the first
	/// server reply clears it.
	/// </summary>
	private bool isPushButton;

	/// <summary>
	/// Passed to ScrollListTo after being clamped to the range 0 to 1 in FinishSetupList.
	/// </summary>
	private float playerScrollPos;

	private int currentScheduleID;

	public ScrollList friendList;

	private float friendScrollPos;

	public GameObject objectNoFriendMessage;

	public bool isShortCut;

	private List<OwnedFootballerData> footBallerList = new List<OwnedFootballerData>();

	public ScrollList ListSelectFriend;

	public LabelButton FriendSelectDeciButton;

	public LabelButton FriendSelectNotButton;

	public LabelButton FriendConfirmDeciButton;

	public LabelButton RadioManualButton;

	public LabelButton RadioAutoButton;

	/// <summary>
	/// -1 means no saved helper setting has been loaded. Otherwise it holds the server's
	/// manual_mode, and SetUpRadioButton and SetupRentalDeciButton compare it with
	/// (int)currentRadioState to decide whether there is anything new to save.
	/// </summary>
	private int friendManualMode = -1;

	public LabelButton DispatchDeciButton;

	public LabelButton DispatchNotButton;

	public LabelButton RentalDeciButton;

	public LabelButton RentalNotButton;

	public Label RentalTitleLabel;

	/// <summary>
	/// Makes the radio state follow the server only on the first load. Later reloads, such as the
	/// one after a warning dialog, keep the mode the user picked.
	/// </summary>
	public bool RadioInit;

	public LabelButton ItemButton;

	public GameObject ArrowButton;

	private PresentMessenger mPresentMessenger;

	public ScrollList playerList;

	private PlayerAvatar.AvatarController avaterObjct;

	public UnityEngine.Object infoViewPrefab;

	private PlayerInformationWindow infoView;

	public GameObject GUIModelLight;

	private Dictionary<int, MessageGetGifts.ItemGift>.ValueCollection mItemGift;

	/// <summary>
	/// The dispatch footballer currently chosen on panel 3. Null means automatic dispatch.
	/// </summary>
	private OwnedFootballerData dispatchFootballerData;

	/// <summary>
	/// The dispatch footballer as last loaded or saved. SetDispatchDeciButton compares it with
	/// dispatchFootballerData by reference, so a change is detected only when the two refer to
	/// different objects.
	/// </summary>
	private OwnedFootballerData dispatchFootballerDataBuf;

	public Label dispatchTitleLabel;

	public GameObject ScreenCover;

	public GameObject radioTabAuto;

	public GameObject radioTabManual;

	public GameObject pMissionTab;

	public GameObject pFriendTab;

	public GameObject pDispatchTab;

	public Texture[] pTabTex;

	public Material[] pTabMat;

	public Label m_fromCountLabel;

	public Label m_toCountLabel;

	public Label m_currentPageLabel;

	public Label m_maxPageLabel;

	public Label m_currentSortLabel;

	public Label m_currentFilterLabel;

	public GameObject m_prevButton;

	public GameObject m_nextButton;

	/// <summary>
	/// Number of gifts requested per sendGetGifts call when building the dispatch candidate list.
	/// </summary>
	private const int mPresentCountPerRequest = 100;

	private FootballerFilterAndSort<OwnedFootballerData> footballerFilterAndSort = new FootballerFilterAndSort<OwnedFootballerData>();

	private static Dialog.Callback tt;

	/// <summary>
	/// Prepares the scene and starts loading whichever panel
	/// GameStateManager.CurrentLegendMissionTabType asks for. isPushButton starts true and stays
	/// set until that panel's first server reply arrives.
	/// </summary>
	private void Awake()
	{
		Debug.Log("LegendMissionFriendSelect#Awake");
		GameStateManager.SetScreenForRepresentationGame(false);
		ItemButton.Text = LegendTextDataManager.Change("C_LEGEND_LABEL_BARBUTTON_USE_ITEM");
		isPushButton = true;
		// Replaces the field's default of 5 with the configured limit before any friend list is
		// built.
		FRIEND_SELECT_MAX = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("MAX_RENTAL_SELECT_FRIEND").intValue;
		// Removes any leftover FinishPattern objects, then unloads unused assets and forces a
		// collection so the freed memory is reclaimed before the lists are built.
		FinishPattern[] array = UnityEngine.Object.FindObjectsOfType(typeof(FinishPattern)) as FinishPattern[];
		FinishPattern[] array2 = array;
		foreach (FinishPattern finishPattern in array2)
		{
			Debug.Log("Destroy = " + finishPattern.gameObject.name);
			UnityEngine.Object.Destroy(finishPattern.gameObject);
		}
		Resources.UnloadUnusedAssets();
		GC.Collect();

		mPresentMessenger = new PresentMessenger(null);
		// currentScheduleID stays 0 when there is no cup info. It is only passed on to the panel 2
		// list generator.
		CupInfo value = GameStateManager.CupInfo.Value;
		if (value != null)
		{
			currentScheduleID = value.current_cup_schedule_id;
		}
		// The friend branch uses materials 1, 2 and 5 for the three tabs and the dispatch branch
		// uses 1, 3 and 4. ClickFriendSelectTab and ClickDispatchTab use the same indices, so all
		// of them must stay in step.
		if (GameStateManager.CurrentLegendMissionTabType == GameStateManager.LegendMissionTabType.FRIENDSELECT)
		{
			MoveFriendSelect();
			pMissionTab.GetComponent<Renderer>().sharedMaterial = pTabMat[1];
			pFriendTab.GetComponent<Renderer>().sharedMaterial = pTabMat[2];
			pDispatchTab.GetComponent<Renderer>().sharedMaterial = pTabMat[5];
		}
		else
		{
			panelManager.BringIn(3);
			GetDispatchPlayer();
			pMissionTab.GetComponent<Renderer>().sharedMaterial = pTabMat[1];
			pFriendTab.GetComponent<Renderer>().sharedMaterial = pTabMat[3];
			pDispatchTab.GetComponent<Renderer>().sharedMaterial = pTabMat[4];
		}
		CupPlayerListGenerator component = playerList.GetComponent<CupPlayerListGenerator>();
		if (component != null)
		{
			// Makes the player list call FinishSetupList after it builds its panels, so the saved
			// dispatch footballer can be marked and the scroll position restored.
			component.setupListCallback = new CupPlayerListGenerator.SetupListCallback(FinishSetupList);
		}
		CameraUtility.setupCamera();
	}

	private void Start()
	{
		footballerFilterAndSort.SetPerPageWithGameConstant();
        PlayerInformationText.SetTextData();
	}

	private void Update()
	{
	}

	/// <summary>
	/// Removes OnClickBackButton from the escape handler if it is registered, so no handler
	/// outlives this object.
	/// </summary>
	private void OnDestroy()
	{
		EscapeHandler.Instance.RemoveIfContain(OnClickBackButton);
	}

	/// <summary>
	/// Shows panel 1 with the radio tabs, the decide and not buttons, and the no-friend message
	/// hidden. They stay hidden while the settings and friend list load; CallbackFriendList shows
	/// them again. Each element is hidden through both GameStateManager.DeactivateChildren and
	/// SetActiveRecursively.
	/// </summary>
	private void MoveFriendSelect()
	{
		panelManager.BringIn(1);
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
		friendSelectList.Clear();
		GetFriendSelectList();
	}

	private void ClickFriendSelectTab()
	{
		// Does nothing when panel 1 is already shown or a request is pending. This stops repeated
		// taps from starting overlapping loads.
		if (panelManager.CurrentPanel.index != 1 && !isPushButton)
		{
			isPushButton = true;
			// All three scroll lists are emptied, and memory is freed, before the friend data is
			// fetched again.
			ListSelectFriend.ClearList(true);
			playerList.ClearList(true);
			friendList.ClearList(true);
			Resources.UnloadUnusedAssets();
			GC.Collect();
			Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
			pMissionTab.GetComponent<Renderer>().sharedMaterial = pTabMat[1];
			pFriendTab.GetComponent<Renderer>().sharedMaterial = pTabMat[2];
			pDispatchTab.GetComponent<Renderer>().sharedMaterial = pTabMat[5];
			MoveFriendSelect();
		}
	}

	private void ClickDispatchTab()
	{
		// Same guard as the friend tab. Panel 3 is shown at once, and its list fills in when the
		// gift request in PlayerSelectList completes.
		if (panelManager.CurrentPanel.index != 3 && !isPushButton)
		{
			isPushButton = true;
			Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
			ListSelectFriend.ClearList(true);
			playerList.ClearList(true);
			friendList.ClearList(true);
			Resources.UnloadUnusedAssets();
			GC.Collect();
			panelManager.BringIn(3);
			pMissionTab.GetComponent<Renderer>().sharedMaterial = pTabMat[1];
			pFriendTab.GetComponent<Renderer>().sharedMaterial = pTabMat[3];
			pDispatchTab.GetComponent<Renderer>().sharedMaterial = pTabMat[4];
			GetDispatchPlayer();
		}
	}

	/// <summary>
	/// Leaves for the Legend scene with representation type CHANGE. isPushButton is cleared,
	/// although the scene change follows right away.
	/// </summary>
	private void ClickTopTab()
	{
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
		isPushButton = false;
		pMissionTab.GetComponent<Renderer>().sharedMaterial = pTabMat[0];
		pFriendTab.GetComponent<Renderer>().sharedMaterial = pTabMat[3];
		pDispatchTab.GetComponent<Renderer>().sharedMaterial = pTabMat[5];
		GameStateManager.CurrentRepresentationType = GameStateManager.RepresentationType.CHANGE;
		GameStateManager.GotoScene(GameScene.Legend);
	}

	/// <summary>
	/// The friend list is emptied before the request so stale panels are not matched against the
	/// new helper ids.
	/// </summary>
	private void GetFriendSelectList()
	{
		friendList.ClearList(true);
		new MessageGetUserLegendHelperSetting(CallGetFriendSelectList).Send();
	}

	/// <summary>
	/// Receives the saved helper setting. The busy flag is cleared before the success check so a
	/// failed request does not leave the screen locked.
	/// </summary>
	private bool CallGetFriendSelectList(Network.Message message)
	{
		isPushButton = false;
		if (!message.IsSuccess)
		{
			return false;
		}
		MessageGetUserLegendHelperSetting messageGetUserLegendHelperSetting = (MessageGetUserLegendHelperSetting)message;
		MessageGetUserLegendHelperSetting.UesrLegendHelperSettingData legendHelperSettingData = messageGetUserLegendHelperSetting.legendHelperSettingData;
		// Reset to -1 so a reply without setting data counts as nothing saved.
		friendManualMode = -1;
		selectFriendUserList.Clear();
		selectFriendUserListBuf.Clear();
		if (legendHelperSettingData != null)
		{
			// Copies the five saved slots into both lists. For example, server ids 12, 0, 0, 0, 0
			// give [12,0,0,0,0] in each; a zero slot matches no friend panel in SetupRentalUser.
			selectFriendUserList.Add(legendHelperSettingData.legend_helper_user_id_1);
			selectFriendUserList.Add(legendHelperSettingData.legend_helper_user_id_2);
			selectFriendUserList.Add(legendHelperSettingData.legend_helper_user_id_3);
			selectFriendUserList.Add(legendHelperSettingData.legend_helper_user_id_4);
			selectFriendUserList.Add(legendHelperSettingData.legend_helper_user_id_5);
			for (int i = 0; i < selectFriendUserList.Count; i++)
			{
				selectFriendUserListBuf.Add(selectFriendUserList[i]);
			}
			friendManualMode = legendHelperSettingData.manual_mode;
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
			// With no saved setting the screen starts in auto mode, and friendManualMode stays -1.
			currentRadioState = RADIO_STATE.AUTO;
		}
		SetUpFriendSelectList();
		return true;
	}

	private void SetUpFriendSelectList()
	{
		GetFriendList();
	}

	/// <summary>
	/// Asks the friend manager for friendships. Nothing happens, and isPushButton is not cleared
	/// here, if no manager instance exists.
	/// </summary>
	public void GetFriendList()
	{
		FD_FriendDataManager instance = FD_FriendDataManager.GetInstance();
		if (instance != null)
		{
			instance.GetFriendships(CallbackFriendList);
		}
	}

	/// <summary>
	/// The order is needed: SetUpDeciButton sets the button text, and SetUpRadioButton then decides
	/// which of the decide and not buttons is visible. SetupFriendList must build the panels before
	/// SetUpSelectFriendPanel counts and locks them.
	/// </summary>
	private void CallbackFriendList(FD_FriendDataManager.RESULT _result)
	{
		isPushButton = false;
		if (_result == FD_FriendDataManager.RESULT.SUCCESS)
		{
			SetUpDeciButton();
			SetUpRadioButton();
			SetupFriendList();
			SetUpSelectFriendPanel();
		}
	}

	/// <summary>
	/// Turns the saved helper ids into friendSelectList, in saved order. Each id is matched against
	/// the panels in friendList. Ids with no panel, such as 0 or a user who is no longer a friend,
	/// are skipped. Matched panels are set to NO_SELECT, the state GetSelectFriendNum counts. The
	/// id list is then cleared, so later rebuilds in the same session keep the user's edits instead
	/// of reapplying the saved ids.
	/// </summary>
	private void SetupRentalUser()
	{
		if (selectFriendUserList.Count != 0)
		{
			CupFriendPanel cupFriendPanel = null;
			friendSelectList.Clear();
			for (int i = 0; i < selectFriendUserList.Count; i++)
			{
				for (int j = 0; j < friendList.Count; j++)
				{
					cupFriendPanel = friendList.GetItem(j).gameObject.GetComponent<CupFriendPanel>();
					if (cupFriendPanel != null && cupFriendPanel.friendData.UserData.id == selectFriendUserList[i])
					{
						friendSelectList.Add(cupFriendPanel);
						cupFriendPanel.currentState = CupFriendPanel.STATE.NO_SELECT;
						break;
					}
				}
			}
			selectFriendUserList.Clear();
		}
	}

	/// <summary>
	/// Builds the friend panels from the friend manager's data, skipping friendships still in the
	/// invited or inviting state. The no-friend message depends only on that filtered list.
	/// </summary>
	private void SetupFriendList()
	{
		FD_FriendDataManager instance = FD_FriendDataManager.GetInstance();
		if (instance != null)
		{
			_friendDataList.Clear();
			for (int i = 0; i < instance.friendDataList.Count; i++)
			{
                if (instance.friendDataList[i].FriendState != FriendData.STATE.STATUS_INVITED && instance.friendDataList[i].FriendState != FriendData.STATE.STATUS_INVITING)
                {
                    _friendDataList.Add(instance.friendDataList[i]);
                }
			}
			bool isNoData = _friendDataList.ToArray().Length == 0;
			SetFriendUI(isNoData);
            CupFriendListGenerator component = friendList.GetComponent<CupFriendListGenerator>();
            // The panels must exist before SetupRentalUser searches friendList for the saved ids,
            // and before SetSelectFriendNumber labels them.
            component.SetFriendList(_friendDataList.ToArray(), CallBackClickShortCutButton);
            Debug.LogWarning("_friendDataListNum " + _friendDataList.Count);
			SetupRentalUser();
			SetSelectFriendNumber();
		}
	}

	/// <summary>
	/// Shows the no-friend message only in manual mode. In auto mode it is hidden whatever the
	/// data.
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

	/// <summary>
	/// Toggles a friend panel in or out of friendSelectList when it is tapped. isShortCut blocks
	/// re-entry while the list is being updated. A panel in the NO_SELECT state is appended.
	/// Otherwise the entry with the same user id is removed. For example, list [A,B,C] with B
	/// removed becomes [A,C], and SetSelectFriendNumber then labels A as 1 and C as 2.
	/// </summary>
	public void CallBackClickShortCutButton(int _index, FriendData _data, ActivityData _adata, FM_FriendView.SHORTCUT_TYPE _stype)
	{
		if (isShortCut)
		{
			return;
		}
		FD_FriendDataManager instance = FD_FriendDataManager.GetInstance();
		if (instance != null && (_data != null || _adata != null))
		{
			isShortCut = true;
			friendScrollPos = friendList.ScrollPosition;
			int num = 0;
			CupFriendPanel component = friendList.GetItem(_index).gameObject.GetComponent<CupFriendPanel>();
			if (component != null)
			{
				if (component.currentState == CupFriendPanel.STATE.NO_SELECT)
				{
					friendSelectList.Add(component);
				}
				else
				{
					for (num = 0; num < friendSelectList.Count; num++)
					{
						if (friendSelectList[num].friendData.UserData.id == component.friendData.UserData.id)
						{
							friendSelectList.RemoveAt(num);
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
	/// Numbers the selected panels by their list position. Nothing is renumbered while friendList
	/// has no items.
	/// </summary>
	public void SetSelectFriendNumber()
	{
		if (friendList.Count != 0)
		{
			for (int i = 0; i < friendSelectList.Count; i++)
			{
				friendSelectList[i].currentNumber = i + 1;
				friendSelectList[i].numstr.Text = string.Format("{0}", friendSelectList[i].currentNumber);
			}
		}
	}

	/// <summary>
	/// Returns to panel 1 and redraws its buttons and panels from the state in memory, without a
	/// server call. The no-friend message is based on the number of built panels.
	/// </summary>
	public void BackFriendSelect()
	{
		panelManager.BringIn(1);
		SetUpDeciButton();
		SetUpRadioButton();
		if (friendList != null)
		{
			bool isNoData = friendList.Count == 0;
			SetFriendUI(isNoData);
		}
		SetUpSelectFriendPanel();
	}

	/// <summary>
	/// First unlocks every NON panel back to SELECT. If the selected count has reached
	/// FRIEND_SELECT_MAX, every SELECT panel is then set to NON. For example, with a limit of 5 and
	/// 5 chosen, only the chosen panels stay interactive; removing one unlocks the rest on the next
	/// call.
	/// </summary>
	public void SetUpSelectFriendPanel()
	{
		EnableSelectFrined();
		int selectFriendNum = GetSelectFriendNum();
		Debug.LogWarning("doneNum " + selectFriendNum);
		if (selectFriendNum >= FRIEND_SELECT_MAX)
		{
			DisableSelectFriend();
		}
		// In manual mode any selection change brings the decide button back in place of the not
		// button.
		if (currentRadioState == RADIO_STATE.MANUAL && selectFriendNum >= 0)
		{
			GameStateManager.DeactivateChildren(FriendSelectDeciButton.gameObject, true);
			GameStateManager.DeactivateChildren(FriendSelectNotButton.gameObject, false);
			FriendSelectDeciButton.gameObject.SetActiveRecursively(true);
			FriendSelectNotButton.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// The action depends on the panel and the mode. On panel 2 in manual mode it asks for
	/// confirmation, with a separate text when no friend is chosen. On panel 1 in auto mode it asks
	/// for confirmation directly, since there are no footballers to preview. On panel 1 in manual
	/// mode it fetches the chosen friends' footballers and moves to panel 2.
	/// </summary>
	public void onClickPlayerDeci()
	{
		if (!isPushButton)
		{
			isPushButton = true;
			if (panelManager.CurrentPanel.index == 2 && currentRadioState == RADIO_STATE.MANUAL)
			{
				string text = "C_CUP_FRIEND_SELECT_FOOTBALLER_CONFIRM_POPUP";
				int selectFriendNum = GetSelectFriendNum();
				if (selectFriendNum == 0)
				{
					text = "C_CUP_FRIEND_SELECT_FOOTBALLER_CONFIRM_ZERO_POPUP";
				}
				text = string.Format(TextDataManager.Change(text));
				ConfirmDialogMessage(text);
			}
            else if (panelManager.CurrentPanel.index == 1 && currentRadioState == RADIO_STATE.AUTO)
			{
				string text2 = "C_CUP_FRIEND_SELECT_CONFIRM_POPUP";
				text2 = string.Format(TextDataManager.Change(text2));
				ConfirmDialogMessage(text2);
			}
			else if (panelManager.CurrentPanel.index == 1)
			{
				GetSelectHelper();
			}
		}
	}

	/// <summary>
	/// Handles the save reply. INVALID_REQUEST_PARAMETER shows a warning that matches the mode, and
	/// the warning's OK reloads the settings. That case returns true because it is handled here;
	/// any other failure returns false.
	/// </summary>
	private bool CallSevaFriendSelect(Network.Message message)
	{
		isPushButton = false;
		MessageSaveLegendHelperSetting messageSaveLegendHelperSetting = (MessageSaveLegendHelperSetting)message;
		if (!message.IsSuccess)
		{
			if (messageSaveLegendHelperSetting.status_Code == StatusCode.INVALID_REQUEST_PARAMETER)
			{
				string text = string.Empty;
				text = ((currentRadioState != RADIO_STATE.AUTO) ? "C_CUP_FRIEND_SELECT_WARNING_POPUP" : "C_CUP_FRIEND_AUTO_WARNING_POPUP");
				text = TextDataManager.Change(text);
				ShowWarningDialog(text);
				return true;
			}
			return false;
		}
		// The saved values become the new baseline. Later comparisons in SetUpRadioButton and
		// SetupRentalDeciButton then treat the new setting as unchanged.
		friendManualMode = messageSaveLegendHelperSetting.saveHelperSettingData.manual_mode;
		selectFriendUserListBuf.Clear();
		selectFriendUserListBuf.Add(messageSaveLegendHelperSetting.saveHelperSettingData.legend_helper_user_id_1);
		selectFriendUserListBuf.Add(messageSaveLegendHelperSetting.saveHelperSettingData.legend_helper_user_id_2);
		selectFriendUserListBuf.Add(messageSaveLegendHelperSetting.saveHelperSettingData.legend_helper_user_id_3);
		selectFriendUserListBuf.Add(messageSaveLegendHelperSetting.saveHelperSettingData.legend_helper_user_id_4);
		selectFriendUserListBuf.Add(messageSaveLegendHelperSetting.saveHelperSettingData.legend_helper_user_id_5);
		string text2 = string.Empty;
		text2 = ((currentRadioState != RADIO_STATE.AUTO) ? "C_CUP_FRIEND_SELECT_SAVE_POPUP" : "C_CUP_FRIEND_AUTO_SAVE_POPUP");
		text2 = TextDataManager.Change(text2);
		ShowDialogMessage(text2);
		return true;
	}

	/// <summary>
	/// On Yes (result 1) it builds and sends the five helper slots, all starting at 0. In manual
	/// mode they hold the first five selected friends in order. For example, chosen ids 7 and 9
	/// give [7,9,0,0,0]. In auto mode the previously saved ids are resent unchanged, so only the
	/// mode changes. On No, the busy flag is cleared.
	/// </summary>
	public void ConfirmDialogMessage(string str)
	{
		DialogManager.Instance.CallAppliDialog(str, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dialog, int result)
		{
			if (result == 1)
			{
				MessageSaveLegendHelperSetting.SaveHelperSettingData sendData = new MessageSaveLegendHelperSetting.SaveHelperSettingData();
				int num = 5;
				int[] array = new int[num];
				for (int i = 0; i < num; i++)
				{
					array[i] = 0;
				}
				if (currentRadioState == RADIO_STATE.MANUAL)
				{
					for (int j = 0; j < friendSelectList.Count; j++)
					{
						if (j >= num)
						{
							break;
						}
						array[j] = friendSelectList[j].friendData.UserData.id;
					}
				}
				else
				{
					for (int k = 0; k < selectFriendUserListBuf.Count; k++)
					{
						array[k] = selectFriendUserListBuf[k];
					}
				}
				sendData.manual_mode = (int)currentRadioState;
				sendData.legend_helper_user_id_1 = array[0];
				sendData.legend_helper_user_id_2 = array[1];
				sendData.legend_helper_user_id_3 = array[2];
				sendData.legend_helper_user_id_4 = array[3];
				sendData.legend_helper_user_id_5 = array[4];
				new MessageSaveLegendHelperSetting(sendData, CallSevaFriendSelect).Send();
			}
			else
			{
				isPushButton = false;
			}
		});
	}

	/// <summary>
	/// After OK it returns to panel 1, so the buttons are redrawn against the friendManualMode that
	/// was just saved.
	/// </summary>
	public void ShowDialogMessage(string str)
	{
		DialogManager.Instance.CallAppliDialog(str, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
		{
			BackFriendSelect();
		});
	}

	/// <summary>
	/// With no friend chosen there is nothing to request, so panel 2 opens at once with an empty
	/// helper list. Otherwise the chosen ids are sent, and CallBackGetSelectHelper opens panel 2.
	/// </summary>
	private void GetSelectHelper()
	{
		List<int> list = new List<int>();
		for (int i = 0; i < friendSelectList.Count; i++)
		{
			list.Add(friendSelectList[i].friendData.UserData.id);
		}
		if (friendSelectList.Count == 0)
		{
			isPushButton = false;
			selecthelperList.Clear();
			SetupSelectFriend();
			panelManager.BringIn(2);
			SetupRentalDeciButton();
		}
		else
		{
			new MessageGetUserLegendHelperFootballer(list, CallBackGetSelectHelper).Send();
		}
	}

	/// <summary>
	/// Wraps each returned footballer in a CupHelper with rank_skip 1 and replaces selecthelperList
	/// with the result. A failed reply returns false without changing panels. A null message still
	/// opens panel 2 with the previous helper list.
	/// </summary>
	public bool CallBackGetSelectHelper(Network.Message _message)
	{
		isPushButton = false;
		if (_message != null)
		{
			MessageGetUserLegendHelperFootballer messageGetUserLegendHelperFootballer = (MessageGetUserLegendHelperFootballer)_message;
			if (!messageGetUserLegendHelperFootballer.IsSuccess)
			{
				return false;
			}
			List<CupHelper> list = new List<CupHelper>();
			List<MessageGetUserLegendHelperFootballer.UserLegendHelperFootballerData> legendHelperList = messageGetUserLegendHelperFootballer.LegendHelperList;
			int num = 0;
			num = 0;
			while (num < legendHelperList.Count)
			{
				CupHelper cupHelper = new CupHelper();
				cupHelper.user = legendHelperList[num].user;
				cupHelper.user_footballer = legendHelperList[num].user_footballer;
				cupHelper.footballer_type = legendHelperList[num].footballer_type;
				cupHelper.footballer_id = legendHelperList[num].footballer_id;
				cupHelper.footballer = legendHelperList[num].footballer;
				cupHelper.rank_skip = 1;
				cupHelper.Setup();
				list.Add(cupHelper);
				num++;
			}
			selecthelperList = list;
		}
		isPushButton = false;
		SetupSelectFriend();
		panelManager.BringIn(2);
		SetupRentalDeciButton();
		return true;
	}

	/// <summary>
	/// Decides whether panel 2 offers a save. The selected ids are padded with zeros to the length
	/// of the saved list and compared slot by slot. For example, saved [7,9,0,0,0] against
	/// selection [7] becomes [7,0,0,0,0], which differs at slot 1, so the decide button is shown.
	/// Selecting more friends than there are saved slots, or a mode different from
	/// friendManualMode, also counts as a change. With no saved setting, friendManualMode is -1, so
	/// the result is always a change.
	/// </summary>
	private void SetupRentalDeciButton()
	{
		bool flag = false;
		int num = 0;
		List<int> list = new List<int>();
		for (int i = 0; i < friendSelectList.Count; i++)
		{
			list.Add(friendSelectList[i].friendData.UserData.id);
		}
		int num2 = selectFriendUserListBuf.Count - list.Count;
		if (num2 >= 0)
		{
			num = 0;
			while (num < num2)
			{
				list.Add(0);
				num++;
			}
			num = 0;
			while (num < list.Count)
			{
				if (selectFriendUserListBuf[num] != list[num])
				{
					flag = true;
					Debug.LogWarning("selectFriendUserListBuf " + selectFriendUserListBuf[num]);
					break;
				}
				num++;
			}
		}
		else
		{
			flag = true;
		}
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
	/// Fills the panel 2 list with the helper footballers. Its taps go to
	/// CallbackPlayerListShortCut, the same handler the dispatch list uses.
	/// </summary>
	private void SetupSelectFriend()
	{
		CupFriendPlayerListGenerator component = ListSelectFriend.GetComponent<CupFriendPlayerListGenerator>();
		if (component != null)
		{
			component.SetupList(selecthelperList.ToArray(), currentScheduleID, CallbackPlayerListShortCut);
		}
	}

	/// <summary>
	/// Counts the panels in friendList that are in the NO_SELECT state, rather than reading
	/// friendSelectList. Returns 0 when there is no list.
	/// </summary>
	private int GetSelectFriendNum()
	{
		if (friendList == null)
		{
			return 0;
		}
		int num = 0;
		int result = 0;
		for (num = 0; num < friendList.Count; num++)
		{
			CupFriendPanel component = friendList.GetItem(num).gameObject.GetComponent<CupFriendPanel>();
			if (component != null && component.currentState == CupFriendPanel.STATE.NO_SELECT)
			{
				result++;
			}
		}
		return result;
	}

	/// <summary>
	/// Sets every SELECT panel to NON. Panels already chosen keep the NO_SELECT state.
	/// </summary>
	private void DisableSelectFriend()
	{
		if (!(friendList == null))
		{
			int num = 0;
			for (num = 0; num < friendList.Count; num++)
			{
				CupFriendPanel component = friendList.GetItem(num).gameObject.GetComponent<CupFriendPanel>();
				if (component != null && component.currentState == CupFriendPanel.STATE.SELECT)
				{
					component.currentState = CupFriendPanel.STATE.NON;
				}
			}
		}
	}

	/// <summary>
	/// Undoes DisableSelectFriend by returning every NON panel to SELECT.
	/// </summary>
	private void EnableSelectFrined()
	{
		if (!(friendList == null))
		{
			int num = 0;
			for (num = 0; num < friendList.Count; num++)
			{
				CupFriendPanel component = friendList.GetItem(num).gameObject.GetComponent<CupFriendPanel>();
				if (component != null && component.currentState == CupFriendPanel.STATE.NON)
				{
					component.currentState = CupFriendPanel.STATE.SELECT;
				}
			}
		}
	}

	/// <summary>
	/// Shows the radio tab that matches the current mode. The screen cover is shown in auto mode.
	/// The decide button appears when nothing is saved yet (friendManualMode -1) or when the mode
	/// differs from the saved one. Otherwise the not button appears, labelled by mode.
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
		if (currentRadioState == RADIO_STATE.AUTO)
		{
			FriendSelectNotButton.Text = TextDataManager.Change("C_CUP_FRIEND_AUTO_NOW_BUTTON");
		}
		else
		{
			FriendSelectNotButton.Text = TextDataManager.Change("C_CUP_DISPATCH_NOT_SELECT_BUTTON");
		}
	}

	/// <summary>
	/// Sets the decide button's text and a default visibility for the mode. Callers run
	/// SetUpRadioButton next, which sets the visibility again.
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
	/// Switching to auto only changes local state and redraws panel 1. Nothing is saved until the
	/// decide button is confirmed. The manual selection list is kept.
	/// </summary>
	private void onClickAuto()
	{
		if (!isPushButton)
		{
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
	}

	/// <summary>
	/// Mirrors onClickAuto for manual mode. The previous friend selection reappears because
	/// friendSelectList is kept.
	/// </summary>
	private void onClickManual()
	{
		if (!isPushButton)
		{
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
	}

	/// <summary>
	/// Hides both dispatch buttons until the player list is ready, then asks the server for the
	/// user's own helper footballer. If there is no user data, an empty id list is sent.
	/// </summary>
	private void GetDispatchPlayer()
	{
		GameStateManager.DeactivateChildren(DispatchDeciButton.gameObject, false);
		GameStateManager.DeactivateChildren(DispatchNotButton.gameObject, false);
		DispatchDeciButton.gameObject.SetActiveRecursively(false);
		DispatchNotButton.gameObject.SetActiveRecursively(false);
		List<int> list = new List<int>();
		UserData value = GameStateManager.UserData.Value;
		if (value != null)
		{
			list.Add(value.id);
		}
		new MessageGetUserLegendHelperFootballer(list, CallGetDisPatchSelect).Send();
	}

	/// <summary>
	/// Takes the first returned entry as the saved dispatch footballer. Its id is replaced by 0
	/// when is_legend_helper is not 1, and GetUserFootBaller then finds no record unless an owned
	/// footballer has id 0, so the choice stays automatic. Both the current and saved fields hold
	/// the same reference, so nothing counts as changed yet.
	/// </summary>
	private bool CallGetDisPatchSelect(Network.Message message)
	{
		isPushButton = false;
		if (!message.IsSuccess)
		{
			return false;
		}
		long disPatchFootballerID = 0L;
		MessageGetUserLegendHelperFootballer messageGetUserLegendHelperFootballer = (MessageGetUserLegendHelperFootballer)message;
		if (messageGetUserLegendHelperFootballer.LegendHelperList != null)
		{
			disPatchFootballerID = messageGetUserLegendHelperFootballer.LegendHelperList[0].user_footballer.id;
			if (messageGetUserLegendHelperFootballer.LegendHelperList[0].user_footballer.is_legend_helper != 1)
			{
				disPatchFootballerID = 0L;
			}
		}
		dispatchFootballerData = GetUserFootBaller(disPatchFootballerID);
		dispatchFootballerDataBuf = dispatchFootballerData;
		PlayerSelectList();
		return true;
	}

	/// <summary>
	/// Fetches gifts and builds the dispatch candidate list from the footballers they refer to.
	/// When the result is null, no list is built, but the busy flag is still cleared. The saved
	/// choice is restored only when one exists.
	/// </summary>
	private void PlayerSelectList()
	{
		mPresentMessenger.sendGetGifts(mPresentCountPerRequest, delegate(Dictionary<int, MessageGetGifts.ItemGift> itemGifts)
		{
			if (itemGifts != null)
			{
				mItemGift = itemGifts.Values;
				collectItems(mItemGift);
				footballerFilterAndSort.SetFootballerList(footBallerList);
				if (dispatchFootballerDataBuf != null)
				{
					dispatchFootballerData = dispatchFootballerDataBuf;
				}
				UpdatePlayerList();
				panelManager.BringIn(3);
				SetDispatchTitleLabel(dispatchFootballerData);
			}
			isPushButton = false;
		}, collBackGetGiftsFailed);
	}

	private void collBackGetGiftsFailed()
	{
		isPushButton = false;
	}

	/// <summary>
	/// Keeps only the gifts that are not plain items. PC_FOOTBALLER gifts are looked up as Pc
	/// footballers and all other types as Barcode footballers. Each found record gets the gift's
	/// state in Present_sale_state before being added. Gifts with no owned record are dropped.
	/// </summary>
	private void collectItems(Dictionary<int, MessageGetGifts.ItemGift>.ValueCollection itemGifts)
	{
		footBallerList.Clear();
		foreach (MessageGetGifts.ItemGift itemGift in itemGifts)
		{
			if (!itemGift.type.Equals(MessageSellItem.ItemType.ITEM.GetLabel()))
			{
				OwnedFootballerData oFd = null;
				oFd = ((!itemGift.type.Equals(MessageSellItem.ItemType.PC_FOOTBALLER.GetLabel())) ? SearchOwnedFootballerData(OwnedFootballerType.Barcode, itemGift.id) : SearchOwnedFootballerData(OwnedFootballerType.Pc, itemGift.id));
				if (oFd != null)
				{
					oFd.commonData.Present_sale_state = itemGift.state;
					footBallerList.Add(oFd);
				}
			}
		}
	}

	/// <summary>
	/// Returns the first owned footballer whose type and footballer_id both match. Returns null
	/// when there is no match or the owned data has not been loaded.
	/// </summary>
	private OwnedFootballerData SearchOwnedFootballerData(OwnedFootballerType _type, long playerId)
	{
		if (GameStateManager.OwnedFootballerData.Value != null)
		{
			foreach (OwnedFootballerData value in GameStateManager.OwnedFootballerData.Value.Values)
			{
				if (_type == value.footballer_type)
				{
					if (value.footballer_id == playerId)
					{
						return value;
					}
				}
				else if (_type == value.footballer_type && value.footballer_id == playerId)
				{
					return value;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// _result 1 opens the information window for the tapped footballer. Any other value toggles
	/// the dispatch choice. The tap is ignored while busy.
	/// </summary>
	private void CallbackPlayerListShortCut(int _index, OwnedFootballerData _data, int _result)
	{
		Debug.Log("CallbackPlayerListShortCut");
		if (isPushButton)
		{
			return;
		}
		if (_result == 1)
		{
			isPushButton = true;
			if (infoView != null)
			{
				return;
			}
			Debug.Log("infoView");
			GameStateManager.DeactivateChildren(GUIModelLight, false);
			GUIModelLight.SetActiveRecursively(false);
			// The window is created from the prefab and then found by type, so a second
			// PlayerInformationWindow already in the scene could be picked up instead.
			infoViewPrefab = Resources.Load("LegendMission/Player Information Window");
			UnityEngine.Object.Instantiate(infoViewPrefab);
			infoView = UnityEngine.Object.FindObjectOfType(typeof(PlayerInformationWindow)) as PlayerInformationWindow;
			Debug.LogWarning("infoView " + infoView);
			Debug.LogWarning("infoView " + (infoView == null));
			bool canExile = false;
			UserData value = GameStateManager.UserData.Value;
			if (value != null)
			{
				// The exile option is offered only when the footballer belongs to a different user
				// than the current one.
				canExile = _data.user_id != value.id;
			}
			avaterObjct = CreatePlayerData(_data);
			Player component = avaterObjct.gameObject.GetComponent<Player>();
			if (component != null)
			{
				component.footballer_type = _data.footballer_type;
				component.id = _data.footballer_id;
			}
			infoView.UpdateTheInformation(avaterObjct.gameObject, canExile, false, CallbackCloseWindow);
			// The panels stay hidden while the window is open. CallbackCloseWindow brings them
			// back.
			GameStateManager.DeactivateChildren(panelManager.gameObject, false);
			panelManager.gameObject.SetActiveRecursively(false);
		}
		else
		{
			int num = 0;
			// The tapped panel's type decides the action. If it reads DISPATCH, that footballer
			// becomes the choice and every other panel returns to SELECT, so only one is marked.
			// Otherwise the choice is cleared, which means automatic dispatch.
			CupPlayerListPanel component2 = playerList.GetItem(_index).gameObject.GetComponent<CupPlayerListPanel>();
			if (component2 != null)
			{
				if (component2.currentType == CupPlayerListPanel.TYPE.DISPATCH)
				{
					dispatchFootballerData = _data;
					SetDispatchTitleLabel(dispatchFootballerData);
					for (num = 0; num < playerList.Count; num++)
					{
						component2 = playerList.GetItem(num).gameObject.GetComponent<CupPlayerListPanel>();
						if (num != _index)
						{
							component2.currentType = CupPlayerListPanel.TYPE.SELECT;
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
	/// Tears down the avatar and the window, frees their assets, and clears the busy flag. It then
	/// shows the current panel again and refreshes the controls that panel depends on.
	/// </summary>
	private void CallbackCloseWindow(int _result)
	{
		UnityEngine.Object.Destroy(avaterObjct.gameObject);
		avaterObjct = null;
		UnityEngine.Object.Destroy(infoView.gameObject);
		infoView = null;
		infoViewPrefab = null;
		Resources.UnloadUnusedAssets();
		GC.Collect();
		GameStateManager.DeactivateChildren(GUIModelLight, true);
		GUIModelLight.SetActiveRecursively(true);
		isPushButton = false;
		panelManager.gameObject.SetActiveRecursively(true);
		panelManager.BringIn(panelManager.CurrentPanel.index);
		if (panelManager.CurrentPanel.index == 3)
		{
			SetDispatchTitleLabel(dispatchFootballerData);
		}
		else if (panelManager.CurrentPanel.index == 2)
		{
			SetupRentalDeciButton();
		}
		CupPlayerListGenerator component = playerList.GetComponent<CupPlayerListGenerator>();
		component.RefreshList();
		SetupPageUI();
	}

	/// <summary>
	/// Builds a posed 3D avatar for the information window, using the keeper uniform and body
	/// textures for goalkeepers and the field ones otherwise. Returns null when either the
	/// footballer or the user data is missing.
	/// </summary>
	private PlayerAvatar.AvatarController CreatePlayerData(OwnedFootballerData _data)
	{
		PlayerAvatar.AvatarController avatarController = null;
		if (_data != null)
		{
			UserData value = GameStateManager.UserData.Value;
			if (value != null)
			{
				UniformAvatarInfomation uniformAvatarInfomation = null;
				Texture[] _bodyTextures = null;
				if (_data.commonData.position_id != FootballerPositionType.GK)
				{
					uniformAvatarInfomation = value.field_uniform;
					_bodyTextures = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				}
				else
				{
					uniformAvatarInfomation = value.keeper_uniform;
					_bodyTextures = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}
				avatarController = CreatePlayerAvatar(1, _data, uniformAvatarInfomation, _bodyTextures);
				avatarController.name = _data.commonData.name;
				avatarController.gameObject.transform.localScale = new Vector3(75f, 75f, 75f);
				avatarController.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 200f, 0f));
				avatarController.PlayAnimation(PlayerAvatar.AnimationId.C_Select);
				avatarController.gameObject.transform.localPosition = new Vector3(0f, -45f, 600f);
			}
		}
		return avatarController;
	}

	/// <summary>
	/// Sets the named layer on the target and all of its descendants by recursing through every
	/// child transform.
	/// </summary>
	private void ChangeTargetLayer(Transform _target, string _layerName)
	{
		if (_target != null)
		{
			_target.gameObject.layer = LayerMask.NameToLayer(_layerName);
			foreach (Transform item in _target)
			{
				item.gameObject.layer = LayerMask.NameToLayer(_layerName);
				ChangeTargetLayer(item, _layerName);
			}
		}
	}

	/// <summary>
	/// Builds an avatar from the footballer's appearance, which comes from the pc or barcode data
	/// depending on the footballer type. It then attaches a GoalKeeper or FieldPlayer component
	/// with the matching tag and layer. A shirt number is set only when _no is below 12; the only
	/// caller shown passes 1. Returns null if the avatar cannot be created.
	/// </summary>
	private PlayerAvatar.AvatarController CreatePlayerAvatar(int _no, OwnedFootballerData pData, UniformAvatarInfomation playerUniform, Texture[] _bodyTextures)
	{
		PlayerAvatarInfomation playerAvatarInfomation = new PlayerAvatarInfomation();
		PlayerAvatar.AvatarInfomation avatarInformation = new PlayerAvatar.AvatarInfomation();
		PlayerAvatar.AvatarController avatarController = null;
		if (pData.footballer_type == OwnedFootballerType.Pc)
		{
			PcFootballerData pcData = pData.pcData;
			playerAvatarInfomation.person = pcData.person;
		}
		else
		{
			BarcodeFootballerData barcodeData = pData.barcodeData;
			playerAvatarInfomation.person = barcodeData.appearance;
		}
		playerAvatarInfomation.uniform = playerUniform;
		if (_no < 12)
		{
			playerAvatarInfomation.number = _no;
		}
		avatarInformation.SetInfomation(playerAvatarInfomation);
		avatarController = PlayerAvatar.AvatarController.Create(avatarInformation);
		if (avatarController == null)
		{
			return null;
		}
		if (pData.commonData.position_id == FootballerPositionType.GK)
		{
			avatarController.gameObject.tag = "Goal Keeper";
			ChangeTargetLayer(avatarController.gameObject.transform, "Goal Keeper");
			GoalKeeper goalKeeper = avatarController.gameObject.AddComponent<GoalKeeper>();
			// StartCoroutine runs the coroutine body immediately up to its first yield, so the
			// keeper's stats are filled in before this call returns.
			StartCoroutine(GetGoalKeeperPrameter(goalKeeper, pData));
			goalKeeper.positionID = _no;
			goalKeeper.NumberInTheClub = pData.id;
		}
		else
		{
			avatarController.gameObject.tag = "Field Player";
			ChangeTargetLayer(avatarController.gameObject.transform, "Field Player");
			FieldPlayer fieldPlayer = avatarController.gameObject.AddComponent<FieldPlayer>();
			StartCoroutine(GetFieldPlayerPrameter(fieldPlayer, pData));
			fieldPlayer.NumberInTheClub = pData.id;
			fieldPlayer.isNoGame = true;
			// 12 is the default when the footballer is not in the team's field lineup. Otherwise
			// it is replaced by the footballer's index in fieldPlayers; for example, a match at
			// index 3 gives 3.
			fieldPlayer.positionID = 12;
			if (GameStateManager.TeamData.Value != null)
			{
				fieldPlayer.formationID = GameStateManager.TeamData.Value.formation_id;
				long[] fieldPlayers = GameStateManager.TeamData.Value.fieldPlayers;
				if (fieldPlayers != null)
				{
					for (int i = 0; i < fieldPlayers.Length; i++)
					{
						if (pData.id == fieldPlayers[i])
						{
							fieldPlayer.positionID = i;
							break;
						}
					}
				}
			}
		}
		return avatarController;
	}

	/// <summary>
	/// Copies the footballer's profile, stats, level, experience and up to three skills onto the
	/// FieldPlayer. Skill slots with an id of 0 or less stay unset.
	/// </summary>
	private IEnumerator GetFieldPlayerPrameter(FieldPlayer player, OwnedFootballerData playerData)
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
		RarityData data = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(playerData.commonData.rarity_id);
		player.rarityCount = data.id;
		player.nationalityID = playerData.commonData.nationality_id;
		yield return true;
	}

	/// <summary>
	/// Copies the keeper's profile and stats onto the GoalKeeper, with positionCategory fixed at 4.
	/// Skills are copied the same way as for field players.
	/// </summary>
	private IEnumerator GetGoalKeeperPrameter(GoalKeeper goalKeeper, OwnedFootballerData keeperData)
	{
		goalKeeper.Name = keeperData.commonData.name;
		goalKeeper.PlayingYear = keeperData.commonData.playing_year;
		goalKeeper.ParentFootballerID = keeperData.commonData.parent_footballer_id;
		goalKeeper.NumberInTheClub = keeperData.id;
		goalKeeper.positionCategory = 4;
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
		RarityData data = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(keeperData.commonData.rarity_id);
		goalKeeper.rarityCount = data.id;
		goalKeeper.nationalityID = keeperData.commonData.nationality_id;
		yield return true;
	}

	/// <summary>
	/// Writes skill slot i as three columns: the skill id, the level and the logic skill id, all
	/// read from the skill master data.
	/// </summary>
	private void CopySkillData(int i, Player player, int skillID)
	{
		SkillData data = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillID);
		player.ownedSkill[i, 0] = data.skill_id;
		player.ownedSkill[i, 1] = data.level;
		player.ownedSkill[i, 2] = data.logic_skill_id;
	}

	/// <summary>
	/// Confirms and saves the dispatch choice. With no footballer chosen, id 0 is sent with the
	/// generic confirm text. Otherwise the footballer's name goes into the dispatch text.
	/// </summary>
	public void onClickDisPatchPlayerDeci()
	{
		if (!isPushButton)
		{
			isPushButton = true;
			string text = "C_CUP_FRIEND_SELECT_CONFIRM_POPUP";
			string text2 = string.Empty;
			long user_footBaller_id = 0L;
			if (dispatchFootballerData != null)
			{
				text2 = dispatchFootballerData.commonData.name;
				user_footBaller_id = dispatchFootballerData.id;
				text = "C_CUP_DISPATCH_SELECT_POPUP";
			}
			text = string.Format(TextDataManager.Change(text), text2);
			DialogManager.Instance.CallAppliDialog(text, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dialog, int result)
			{
				if (result == 1)
				{
					new MessageUserSaveLegendHelperFootballer(user_footBaller_id, CallSevaDisPatchSelect).Send();
				}
				else
				{
					isPushButton = false;
				}
			});
		}
	}

	/// <summary>
	/// On success the saved choice becomes the current one, so SetDispatchDeciButton switches back
	/// to the not button. A result dialog follows, chosen by whether a footballer is now set.
	/// </summary>
	private bool CallSevaDisPatchSelect(Network.Message message)
	{
		isPushButton = false;
		if (!message.IsSuccess)
		{
			return false;
		}
		dispatchFootballerDataBuf = dispatchFootballerData;
		SetDispatchTitleLabel(dispatchFootballerData);
		string text = string.Empty;
		text = ((dispatchFootballerData == null) ? TextDataManager.Change("C_CUP_FRIEND_AUTO_SAVE_POPUP") : TextDataManager.Change("C_CUP_DISPATCH_SAVE_POPUP"));
		text = TextDataManager.Change(text);
		DialogManager.Instance.CallAppliDialog(text, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
		{
		});
		return true;
	}

	/// <summary>
	/// After OK it reloads the friend settings from the server through MoveFriendSelect. This drops
	/// any unsaved selection, although the radio mode is kept because RadioInit is already set.
	/// </summary>
	public void ShowWarningDialog(string str)
	{
		str = string.Format(TextDataManager.Change(str));
		DialogManager.Instance.CallAppliDialog(str, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
		{
			MoveFriendSelect();
		});
	}

	/// <summary>
	/// Shows the footballer's name in the title, or the auto-setting text when the argument is
	/// null. It then refreshes the dispatch buttons.
	/// </summary>
	public void SetDispatchTitleLabel(OwnedFootballerData _data)
	{
		string text = string.Empty;
		text = ((_data != null) ? string.Format(TextDataManager.Change("C_CUP_DISPATCH_SELECT_FOOTBALLER"), _data.commonData.name) : TextDataManager.Change("C_CUP_DISPATCH_AUTO_SETTING"));
		dispatchTitleLabel.Text = text;
		SetDispatchDeciButton();
	}

	/// <summary>
	/// Matches on the owned record's id, not on footballer_id. Returns null when there is no match
	/// or the owned data is missing.
	/// </summary>
	public OwnedFootballerData GetUserFootBaller(long userFootBaller_id)
	{
		if (GameStateManager.OwnedFootballerData.Value != null)
		{
			foreach (OwnedFootballerData value in GameStateManager.OwnedFootballerData.Value.Values)
			{
				if (value.id == userFootBaller_id)
				{
					return value;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Shows the decide button only when the current choice is a different reference from the saved
	/// one. Two nulls count as unchanged. Every player panel then redraws its own buttons.
	/// </summary>
	public void SetDispatchDeciButton()
	{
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
		int num = 0;
		CupPlayerListPanel cupPlayerListPanel = null;
		for (num = 0; num < playerList.Count; num++)
		{
			cupPlayerListPanel = playerList.GetItem(num).gameObject.GetComponent<CupPlayerListPanel>();
			if (cupPlayerListPanel != null)
			{
				cupPlayerListPanel.SetUpButton();
			}
		}
	}

	/// <summary>
	/// Returns from panel 2 to panel 1 without saving, unless a request is in flight.
	/// </summary>
	public void OnClickBackButton2()
	{
		if (!isPushButton)
		{
			BackFriendSelect();
		}
	}

	public void OnClickBackButton()
	{
		if (!isPushButton)
		{
			GameStateManager.GotoScene(GameScene.Top);
		}
	}

	/// <summary>
	/// Picks a heal item to offer, falling back to the HEAL_ITEM_LEGEND_POINT constant when none is
	/// owned. Among owned items in the configured category, it keeps the one with the lowest
	/// can_gift, and the first wins ties. For example, owned items (101,1), (102,0) and (103,0)
	/// give 102.
	/// </summary>
	private int getHealItem()
	{
		int intValue = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("HEAL_ITEM_LEGEND_POINT").intValue;
		int intValue2 = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("HEAL_ITEM_CATEGORY_LEGEND_POINT").intValue;
		int num = 0;
		int itemCountFromCategoryID = ItemDataManager.GetItemCountFromCategoryID((ItemCategoryId)intValue2);
		List<AutoUseHealItem> list = new List<AutoUseHealItem>();
		for (int i = 0; i < itemCountFromCategoryID; i++)
		{
			ItemData itemFromCategoryID = ItemDataManager.GetItemFromCategoryID((ItemCategoryId)intValue2, i);
			if (itemFromCategoryID != null)
			{
				num = GameStateManager.HaveItemStack(itemFromCategoryID.id);
				if (num > 0)
				{
					list.Add(new AutoUseHealItem(itemFromCategoryID.id, itemFromCategoryID.can_gift));
				}
			}
		}
		if (list.Count > 0)
		{
			intValue = list[0].nItemID;
			int nCanGift = list[0].nCanGift;
			for (int j = 0; j < list.Count; j++)
			{
				if (nCanGift > list[j].nCanGift)
				{
					nCanGift = list[j].nCanGift;
					intValue = list[j].nItemID;
				}
			}
		}
		list.Clear();
		return intValue;
	}

	/// <summary>
	/// If legend points are already full, it only shows a message. If the chosen heal item is
	/// owned, Yes goes to the inventory. If not, Yes records an access history entry and then goes
	/// to the shop for that item id. No, or the info dialog's OK, clears the busy flag.
	/// </summary>
	public void OnClickItemButton()
	{
		if (isPushButton)
		{
			return;
		}
		DialogManager instance = DialogManager.Instance;

		UserData value = GameStateManager.UserData.Value;
		if (value == null)
		{
			return;
		}
		isPushButton = true;
		if (value.legend_point == value.max_legend_point)
		{
			instance.CallAppliDialog(LegendTextDataManager.Change("LEGEND_MESSAGE_NOT_NEED_HEAL_COST"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate
			{
				isPushButton = false;
			});
		}
		else
		{
			int item_id = getHealItem();
			GameObject gameObject = Resources.Load("LegendMission/LegendDialog") as GameObject;
			Debug.Log("<color=lime>item_id=</color>" + item_id);
			if (GameStateManager.HaveItemStack(item_id) > 0)
			{
				instance.CallAppliDialog(LegendTextDataManager.Change("LEGEND_MESSAGE_CONFIRM_USE_ITEM"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dlg, int result)
				{
					if (result == 1)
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
			instance.CallAppliDialog(LegendTextDataManager.Change("LEGEND_MESSAGE_CONFIRM_BUY_ITEM"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dlg, int result)
			{
				if (result == 1)
				{
					new MessageSaveAccessHistory(1, 15, delegate(Network.Message _message)
					{
						if (!_message.IsSuccess)
						{
							return false;
						}
						GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, item_id);
						return true;
					}).Send();
				}
				else
				{
					isPushButton = false;
				}
			});
		}
	}

	/// <summary>
	/// Each paging, sort or filter click changes state in footballerFilterAndSort, and
	/// UpdatePlayerList then rebuilds the visible page.
	/// </summary>
	public void OnClickNextPage()
	{
		footballerFilterAndSort.NextPage();
		UpdatePlayerList();
	}

	public void OnClickPrevPage()
	{
		footballerFilterAndSort.PrevPage();
		UpdatePlayerList();
	}

	public void OnClickSort()
	{
		footballerFilterAndSort.NextSort();
		UpdatePlayerList();
	}

	public void OnClickFilter()
	{
		footballerFilterAndSort.NextFilter();
		UpdatePlayerList();
	}

	/// <summary>
	/// Rebuilds the player list from the processed list, passing the current page's start index and
	/// length. The page controls are refreshed even when there is no processed list.
	/// </summary>
	private void UpdatePlayerList()
	{
		List<OwnedFootballerData> processedFootballerList = footballerFilterAndSort.GetProcessedFootballerList();
		if (processedFootballerList != null)
		{
			CupPlayerListGenerator component = playerList.GetComponent<CupPlayerListGenerator>();
			if (component != null)
			{
				component.ClearALL();
				component.SetList(processedFootballerList.ToArray(), CallbackPlayerListShortCut, footballerFilterAndSort.GetPageStartIndex(), footballerFilterAndSort.GetPageLength());
			}
		}
		SetupPageUI();
	}

	/// <summary>
	/// Runs after the list generator finishes. It marks the panel whose data id matches the
	/// dispatch choice and adopts that panel's data reference; -1 is used when there is no choice.
	/// It then restores the scroll position, clamped to the range 0 to 1.
	/// </summary>
	private void FinishSetupList()
	{
		long num = 0L;
		CupPlayerListPanel cupPlayerListPanel = null;
		num = ((dispatchFootballerData != null) ? dispatchFootballerData.id : (-1));
		for (int i = 0; i < playerList.Count; i++)
		{
			cupPlayerListPanel = playerList.GetItem(i).gameObject.GetComponent<CupPlayerListPanel>();
			if (cupPlayerListPanel != null && cupPlayerListPanel.data.id == num)
			{
				cupPlayerListPanel.currentType = CupPlayerListPanel.TYPE.DISPATCH;
				dispatchFootballerData = cupPlayerListPanel.data;
				break;
			}
		}
		if (playerScrollPos < 0f)
		{
			playerScrollPos = 0f;
		}
		if (playerScrollPos > 1f)
		{
			playerScrollPos = 1f;
		}
		playerList.ScrollListTo(playerScrollPos);
	}

	/// <summary>
	/// Shows the previous and next buttons only when those pages exist. It also updates the range,
	/// page, filter and sort labels from footballerFilterAndSort.
	/// </summary>
	private void SetupPageUI()
	{
		m_prevButton.gameObject.SetActive(footballerFilterAndSort.HasPrevPage());
		m_nextButton.gameObject.SetActive(footballerFilterAndSort.HasNextPage());
		m_fromCountLabel.Text = footballerFilterAndSort.GetFromCountText();
		m_toCountLabel.Text = footballerFilterAndSort.GetToCountText();
		m_currentPageLabel.Text = footballerFilterAndSort.GetCurrentPageText();
		m_maxPageLabel.Text = footballerFilterAndSort.GetMaxPageText();
		m_currentFilterLabel.Text = footballerFilterAndSort.GetFilterText();
		m_currentSortLabel.Text = footballerFilterAndSort.GetSortText();
	}
}
