/*
 * Drives the friend screen's tabs: friends, search, history and two invite/spread panels. Start
 * sets up the invite labels and asks FD_FriendDataManager for friendships; on the first load the
 * friend callback chains into the history request, whose callback builds both lists and picks the
 * opening panel. Row clicks and shortcut buttons open a detail or greeting window, or send
 * friendship requests whose result callbacks show a dialog and then refresh the lists. The flags
 * isPushButton, isShortCut and isOpenDetailed block input while a window or request is pending,
 * and deleteID and clubName carry the target user from a request to its dialog.
 */
using System.Collections.Generic;
using UnityEngine;

	public class FriendScene : MonoBehaviour {
		/// <summary>
		/// ChangePanel casts this value to int for panelManager.BringIn, so the order must match
		/// the manager's panel indices: FRIEND 0, SEARCH 1, HISTORY 2, SPREAD 3, SPREAD2 4.
		/// </summary>
		public enum PANEL_TYPE
		{
			PANEL_FRIEND,
			PANEL_SEARCH,
			PANEL_HISTORY,
			PANEL_SPREAD,
			PANEL_SPREAD2 ,
		};

		public UIPanelManager	panelManager;
		public FD_UserDetailedInfoView friendDetailedViewPrefab;
        FD_UserDetailedInfoView friendDetailedView;

		public FD_UserSearchView searchViewPrefab;
        FD_UserSearchView searchView;

		public FD_GreetingView greetingViewPrefab;
        FD_GreetingView greetingView;
		
		public OP_TwitterPinView twSetViewPrefab;
		OP_TwitterPinView twSetView;


		public ScrollList		friendList;
		public ScrollList		searchList;
		public ScrollList		historyList;

        public LabelButton buttonJumpSearch;
        public GameObject objectNoFriendMessage;

		public FacebookHelper fbHelper;

		/// <summary>
		/// Starts as PANEL_FRIEND, the enum's first value, so an early ChangePanel(PANEL_FRIEND)
		/// returns false and does not call BringIn.
		/// </summary>
		PANEL_TYPE currentPanelType;

		string clubName;

		/// <summary>
		/// While true, a successful friend load fetches history instead of rebuilding the friend
		/// list, and the history callback reruns the opening-panel choice. Start sets it and the
		/// first history success clears it; several error dialogs in CallBackFriendApply set it
		/// again.
		/// </summary>
		bool firstCheckFriend;

		/// <summary>
		/// Upper bound on the invitation count shown by SetupInvite; a count of 1500 is displayed
		/// as 999.
		/// </summary>
		private readonly int	INVITED_MAX = 999;

		public GameObject checkMarkPrefab;
		GameObject checkMarkObject;
		public LabelButton searchLevelButton;

		public Label messageNoHistory;
		public Label messageNoSearch;
		public Label messageNoSearch2;
		public Label labelFriendCount;
		public Label labelInvitingCount;
		public Label labelInvitedCount;
		public Label labelEnableCount;
		public Label labelFriendPoint;
		/// <summary>
		/// Accumulates seconds since the scene began through Update.
		/// </summary>
		public float flashTimer = 0.0f;
		/// <summary>
		/// Set when a detail window, search window or Facebook dialog opens. Tab clicks, list
		/// clicks and search buttons return early while it is set, and the matching close callback
		/// clears it.
		/// </summary>
		bool isPushButton;


		public GameObject[] spreadObjects;
	    public Label labelInviteID;
		public Label labelSpreadMessage;
		public LabelButton[] inviteButtons;
		public Label[] labelInvited;
		public Label	labelInvited2;
		
		public FD_InvitePresentPanel[] invitePresents;

		public FD_InviteInputWindow inputInviteIDWindowPrefab;
		FD_InviteInputWindow inputInviteIDWindowObject;

		/// <summary>
		/// Scroll positions saved from each list before a window hides or empties it; the
		/// Setup*List methods clamp them to 0..1 and scroll back there after rebuilding.
		/// </summary>
		float friendScrollPos;
		public float	searchScrollPos;
		float historyScrollPos;

		/// <summary>
		/// Passed to GetFriendships_Invite by GetInvitationList, which only sends the request when
		/// updateInvitationList is true and the search panel is showing.
		/// </summary>
		public string searchInvitation;
		public bool updateInvitationList;

		Tutorial2Scene objectT2scene;

		public GameObject twitterButton;
		public GameObject lineButton;
		public GameObject incentivizedSharingContent;
		public GameObject searchInvitationButton;

		/// <summary>
		/// Set while the user detail view is open; ClickListPanel and shortcut presses are ignored
		/// until CallBackDetailedWindow or a failed user fetch clears it.
		/// </summary>
		bool isOpenDetailed;
		/// <summary>
		/// True from a shortcut press until its request's result callback, the greeting window's
		/// close, or the detail view's close clears it, so a second shortcut cannot start
		/// meanwhile.
		/// </summary>
		bool isShortCut;
		/// <summary>
		/// Makes the spread panel fill its invite presents only the first time it is shown.
		/// </summary>
		bool isLoadInvitePresents;
		/// <summary>
		/// User id of the last friendship shortcut target, read by the completion callbacks to
		/// remove that user locally; -1 means no target.
		/// </summary>
		int deleteID = -1;

		/// <summary>
		/// Runs before Start: frees unused assets and collects garbage, loads the invite award
		/// table only when it is empty, and configures the camera.
		/// </summary>
		void Awake()
		{
			Debug.Log ("FriendScene#Awake");
			
			Resources.UnloadUnusedAssets();
			MemoryUtility.SystemGC();
			
			GameStateManager.SetUseFullScreen(false);
			
			if (InviteAwardDataManager.Count == 0)
			{
				InviteAwardDataManager.Instance.Load();
			}
	
			CameraUtility.setupCamera();

		}
		
		/// <summary>
		/// Resets the invite award manager if one exists and releases the ITEM and LOCALE caches
		/// that Start requested, so each getCacheData has a matching release.
		/// </summary>
		public void OnDestroy()
		{
			Debug.Log("OnDestroy");
			if (InviteAwardDataManager.IsExistInstance) {
				InviteAwardDataManager.Instance.Reset ();
			}
			ResourceLoaderCache.Instance.releaseCacheData (AssetBundleData.Type.ITEM.GetLabel());
			ResourceLoaderCache.Instance.releaseCacheData (AssetBundleData.Type.LOCALE.GetLabel());
		}
		
		// Use this for initialization
		void Start () {

			// SetupInvite runs first so fbHelper has its social callback. firstCheckFriend is set
			// before GetFriendList so the first successful load chains friends, then history, then
			// the panel choice.
			SetupInvite();
			firstCheckFriend = true;
			GetFriendList();

			messageNoSearch.Text = TextDataManager.Change( "C_FRIEND_MESSAGE_NO_SEARCH" );
			messageNoSearch2.Text = TextDataManager.Change( "C_FRIEND_MESSAGE_NO_SEARCH2" );

			if(twitterButton != null)
			{
				if(Settings.Instance.IsEnableOnGameConstant("ENABLE_TWITTER_OPTION") == false)
				{
					Destroy(twitterButton);
					twitterButton = null;
				}
			}

			if(lineButton != null)
			{
				if(Settings.Instance.IsEnableOnGameConstant("ENABLE_LINE_OPTION") == false)
				{
					Destroy(lineButton);
					lineButton = null;
				}
			}
			
			// The invitation search button stays unless the NO_INVITATION_IN_FRIEND_VERSION
			// constant exists with a value of 0 or less, or equal to 3522; a value of 5 keeps it,
			// and an absent constant keeps it.
			var seachEnabled = true;
			if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("NO_INVITATION_IN_FRIEND_VERSION"))
			{
				var value = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("NO_INVITATION_IN_FRIEND_VERSION").intValue;
				seachEnabled = value > 0 && (value != 3522);
			}
			if (searchInvitationButton != null && seachEnabled == false)
			{
				Destroy(searchInvitationButton);
				searchInvitationButton = null;
			}
			
			// Requests the ITEM and LOCALE cached data for this scene; OnDestroy releases both.
			ResourceLoaderCache.Instance.getCacheData (AssetBundleData.Type.ITEM.GetLabel());
			ResourceLoaderCache.Instance.getCacheData (AssetBundleData.Type.LOCALE.GetLabel());

		}
		
		// Update is called once per frame
		void Update () {

			// Adds each frame's delta time to the public flashTimer.
			flashTimer += Time.deltaTime;

		}

		/// <summary>
		/// Returns true only when the panel actually changes, and the tab handlers play the tab
		/// sound only then; asking for the current panel does nothing.
		/// </summary>
		bool ChangePanel(PANEL_TYPE _type)
		{
			if(currentPanelType != _type)
			{
				currentPanelType = _type;

				panelManager.BringIn( (int)currentPanelType );
				if(currentPanelType == PANEL_TYPE.PANEL_FRIEND)
				{
					SetupMyFriendCount();

                    // The jump-to-search button and the no-friend message are shown, and the
                    // button enabled, only when the friend scroll list has no rows.
                    GameStateManager.DeactivateChildren(buttonJumpSearch.gameObject, friendList.Count == 0);
					buttonJumpSearch.gameObject.SetActiveRecursively(friendList.Count == 0);
                    buttonJumpSearch.enabled = friendList.Count == 0;
                    GameStateManager.DeactivateChildren(objectNoFriendMessage, friendList.Count == 0) ;
                    objectNoFriendMessage.SetActiveRecursively(friendList.Count == 0);
				}
				else if(currentPanelType == PANEL_TYPE.PANEL_SPREAD)
				{
					// 一度だけデータを作る
					if (isLoadInvitePresents == false) {
						if (spreadObjects != null && invitePresents != null) {
							InviteAwardData[] datas = InviteAwardDataManager.MakeList(1);

							for (int i = 0; i < invitePresents.Length; i++) {
								invitePresents[i].SetData (datas [i]);
							}

						}
						isLoadInvitePresents = true;
					}
				}
				else if(currentPanelType == PANEL_TYPE.PANEL_SPREAD2)
				{
					// The incentivized sharing content is shown only when the
					// NX_ENABLE_INCENTIVIZED_SHARING setting is on, and hidden otherwise, each
					// time this panel is entered.
					if(incentivizedSharingContent)
					{
						if(Settings.Instance.IsEnableOnGameConstant("NX_ENABLE_INCENTIVIZED_SHARING")){
							incentivizedSharingContent.SetActive(true);
						}else{
							incentivizedSharingContent.SetActive(false);
						}
					}
				}
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Called after each successful friend load and after a greeting on the search panel. It
		/// only requests when invitation updating is on and the search tab is current, and the
		/// result arrives in CallbackSearch.
		/// </summary>
		public void GetInvitationList()
		{
			Debug.LogWarning("GetInvitationList = " + updateInvitationList);
			if(updateInvitationList == false)return;
			if(currentPanelType != PANEL_TYPE.PANEL_SEARCH)return ;
			
			Debug.LogWarning("GetInvitationList true");
			FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
			if(manager != null)
			{
				manager.GetFriendships_Invite(new FD_FriendDataManager.Callback(CallbackSearch) , searchInvitation);
			}
		}
		
		/// <summary>
		/// On success the search list is rebuilt from the manager's data. On failure the manager's
		/// search list is cleared, but the rows already shown are not rebuilt here.
		/// </summary>
		void CallbackSearch(FD_FriendDataManager.RESULT _result)
		{
			Debug.LogWarning("Scene CallbackSearch " + _result);
			FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
			if(manager != null)
			{
				if(_result == FD_FriendDataManager.RESULT.SUCCESS)
				{
					SetupSearchList();
				}
				else
				{
					manager.searchDataList.Clear();
				}
			}

		}


        /// <summary>
        /// Rebuilds the friend rows from the manager's current array, routing row shortcuts to
        /// CallBackClickShortCutButton. An empty array enables the jump-to-search button, and the
        /// no-friend visuals change only while the friend tab is current. The saved scroll position
        /// is clamped, so 1.3 becomes 1.0 and -0.2 becomes 0.0.
        /// </summary>
        void SetupFriendList()
		{
			FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();

			if (manager != null) {

				bool enabled = manager.GetFriendDataArray().Length == 0;

				Debug.Log("<color=cyan>FrendData = " + enabled + "</color>");

			    buttonJumpSearch.enabled = enabled;
                if (currentPanelType == PANEL_TYPE.PANEL_FRIEND)
                {
                    GameStateManager.DeactivateChildren(buttonJumpSearch.gameObject, enabled);
                    GameStateManager.DeactivateChildren(objectNoFriendMessage, enabled);
                    buttonJumpSearch.gameObject.SetActiveRecursively(enabled);
                    objectNoFriendMessage.SetActiveRecursively(enabled);
                }

				FD_FriendListGenerator generator = friendList.GetComponent<FD_FriendListGenerator>();
				generator.SetFriendList(manager.GetFriendDataArray() , new FD_FriendListGenerator.Callback(CallBackClickShortCutButton));

				if (friendScrollPos < 0.0f)
				{
					friendScrollPos = 0.0f;
				}
				
				if (friendScrollPos > 1.0f)
				{
					friendScrollPos = 1.0f;
				}
				
				friendList.ScrollListTo(friendScrollPos);
			}
		}

		public void HideFriendList()
		{


		}

		/// <summary>
		/// Also called from CallbackSearch, SetSearchListData and the search window's close. An
		/// empty result shows both no-search messages; any result clears them before the rows are
		/// rebuilt and scrolled back.
		/// </summary>
		public void SetupSearchList()
		{
			FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
			
			if (manager != null) {

				bool enabled =  manager.GetSearchDataArray().Length == 0;

				messageNoSearch.Text = enabled? TextDataManager.Change( "C_FRIEND_MESSAGE_NO_SEARCH" ) : string.Empty;
				messageNoSearch2.Text = enabled ? TextDataManager.Change( "C_FRIEND_MESSAGE_NO_SEARCH2" ) : string.Empty;

				FD_SearchListGenerator generator = searchList.GetComponent<FD_SearchListGenerator>();
				generator.SetSearchList(manager.GetSearchDataArray() , new FD_SearchListGenerator.Callback(CallBackClickShortCutButton));
				
				if (searchScrollPos < 0.0f)
				{
					searchScrollPos = 0.0f;
				}
				
				if (searchScrollPos > 1.0f)
				{
					searchScrollPos = 1.0f;
				}
				
				searchList.ScrollListTo(searchScrollPos);
			}
		}
		
		/// <summary>
		/// An empty history shows the no-history message, otherwise the label is blanked; the rows
		/// are rebuilt with the same shortcut handler and the scroll position is restored within
		/// 0..1.
		/// </summary>
		void SetupHistoryList()
		{
			FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
			
			if (manager != null) {

				bool enabled =  manager.GetHistoryDataArray().Length == 0;
				
				messageNoHistory.Text  = enabled? TextDataManager.Change( "C_FRIEND_MESSAGE_NO_HISTORY" ) : string.Empty;
								
				FD_ActivityListGenerator generator = historyList.GetComponent<FD_ActivityListGenerator>();
				generator.SetHistoryList(manager.GetHistoryDataArray() , new FD_ActivityListGenerator.Callback(CallBackClickShortCutButton));
				
				if (historyScrollPos < 0.0f)
				{
					historyScrollPos = 0.0f;
				}
				
				if (historyScrollPos > 1.0f)
				{
					historyScrollPos = 1.0f;
				}
				
				historyList.ScrollListTo(historyScrollPos);
			}
		}

		/// <summary>
		/// Passes null to the generator for the given panel, which drops its cached array and
		/// leaves the scroll list holding one null entry. This runs before a detail or search
		/// window opens, and the matching Setup*List call refills the list afterwards.
		/// </summary>
		public void ResetList(PANEL_TYPE _type)
		{
			if(_type == PANEL_TYPE.PANEL_FRIEND )
			{
				FD_FriendListGenerator friendGenerator = friendList.GetComponent<FD_FriendListGenerator>();
				if(friendGenerator != null )friendGenerator.SetFriendList( null , null);
			}
			else if(_type == PANEL_TYPE.PANEL_SEARCH )
			{
				FD_SearchListGenerator searchGenerator = searchList.GetComponent<FD_SearchListGenerator>();
				if(searchGenerator != null )searchGenerator.SetSearchList( null , null);
			}
			else if(_type == PANEL_TYPE.PANEL_HISTORY )
			{
				FD_ActivityListGenerator historyGenerator = historyList.GetComponent<FD_ActivityListGenerator>();
				if(historyGenerator != null )historyGenerator.SetHistoryList( null , null);
			}
		}
		
		/// <summary>
		/// Asks the manager for the friendship list; CallbackFriendList handles the result. With no
		/// manager instance the call does nothing.
		/// </summary>
		public void GetFriendList()
		{
			FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
			if(manager != null)
			{
				manager.GetFriendships(new FD_FriendDataManager.Callback(CallbackFriendList) );
			}
		}

		/// <summary>
		/// On the first load the friend result is not drawn yet; history is fetched and
		/// CallbackHistoryList builds both lists. Later loads rebuild the friend rows directly.
		/// Every success refreshes the counters and the invitation search; a failure does nothing.
		/// </summary>
		void CallbackFriendList(FD_FriendDataManager.RESULT _result)
		{
			if(_result == FD_FriendDataManager.RESULT.SUCCESS)
			{
				if(firstCheckFriend){
					GetHistoryList();
				}else{
					SetupFriendList();
				}
				SetupMyFriendCount();

				GetInvitationList();

 				Resources.UnloadUnusedAssets();
			}
		}

		/// <summary>
		/// Follows the same first-load versus later-load split as CallbackFriendList, without
		/// refreshing the counters or the invitation list.
		/// </summary>
		void CallbackFriendMatchStats(FD_FriendDataManager.RESULT _result)
		{
			if(_result == FD_FriendDataManager.RESULT.SUCCESS)
			{
				if(firstCheckFriend){
					GetHistoryList();
				}else{
					SetupFriendList();
				}
				Resources.UnloadUnusedAssets();
			}
		}
		 
		/// <summary>
		/// A null list is ignored; otherwise the list replaces the manager's search data and the
		/// rows are rebuilt.
		/// </summary>
		public void SetSearchListData(List<FriendData> _list)
		{
			if(_list == null)return ;
			
			FD_FriendDataManager.GetInstance().searchDataList = _list;			
			
			SetupSearchList();
			
		}
		
		/// <summary>
		/// Removes only the first search entry whose user id matches, then rebuilds. An id of -1 or
		/// one not in the list removes nothing but still triggers the rebuild.
		/// </summary>
		void RemoveSearchListUser(int _id)
		{
			for(int i = 0 ; i < FD_FriendDataManager.GetInstance().searchDataList.Count ; i++){
				Debug.Log (_id +"_"+ FD_FriendDataManager.GetInstance().searchDataList[i].UserData.id);
				if(_id == FD_FriendDataManager.GetInstance().searchDataList[i].UserData.id)
				{
					FD_FriendDataManager.GetInstance().searchDataList.RemoveAt(i);
					break;
				}
			}
			
			SetSearchListData(FD_FriendDataManager.GetInstance().searchDataList);
		}

		
		/// <summary>
		/// Requests activities from the manager; the result goes to CallbackHistoryList.
		/// </summary>
		public void GetHistoryList()
		{
			FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
			if(manager != null)
			{
				manager.GetActivities(new FD_FriendDataManager.Callback(CallbackHistoryList));
			}
		}
		
		/// <summary>
		/// On the first successful load both lists are built and the opening panel is chosen. A
		/// pending invite jump goes to the spread panel and its flag is cleared so it fires once.
		/// Otherwise, if the tutorial dialog was not started and the user has no friends, the
		/// search tab opens; if neither applies, the friend tab stays. Later loads only rebuild
		/// history.
		/// </summary>
		void CallbackHistoryList(FD_FriendDataManager.RESULT _result)
		{
			if(_result == FD_FriendDataManager.RESULT.SUCCESS)
			{
				if(firstCheckFriend){
					SetupFriendList();
					SetupHistoryList();

					if (GameStateManager.IsJumpInvite) {
						GameStateManager.IsJumpInvite = false;
						ChangePanel(PANEL_TYPE.PANEL_SPREAD);	
						
					} else if(!StartFriendTutorial ()) {
						FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
						if(manager != null &&  manager.friendDataList.Count == 0){
							ChangePanel(PANEL_TYPE.PANEL_SEARCH);	
						}
					}
					
					firstCheckFriend = false;
					
					
				}else{
					SetupHistoryList();
				}
				
			}
		}

		/// <summary>
		/// Ignored while a window is open; the tab sound plays only when ChangePanel reports a real
		/// change. The other tab handlers below follow the same pattern.
		/// </summary>
		void ClickFriendTab()
		{
			if(isPushButton)return;
			if(ChangePanel(PANEL_TYPE.PANEL_FRIEND))
			{
				// work31569 サウンド
				Sound.PlaySe( ItemConstants.SE_ITEM_TAB_CHANGE );
			}
			
		}
		
		void ClickSearchTab()
		{
			if(isPushButton)return;
			if(ChangePanel(PANEL_TYPE.PANEL_SEARCH))
			{
				// work31569 サウンド
				Sound.PlaySe( ItemConstants.SE_ITEM_TAB_CHANGE );
			}
			
		}
		
		void ClickHistoryTab()
		{
			if(isPushButton)return;
			if(ChangePanel(PANEL_TYPE.PANEL_HISTORY))
			{
				// work31569 サウンド
				Sound.PlaySe( ItemConstants.SE_ITEM_TAB_CHANGE );
			}
			
		}

		void ClickTabSpread()
		{
			if(isPushButton)return;
			if( ChangePanel(PANEL_TYPE.PANEL_SPREAD) )
			{
				// work31569 サウンド
				Sound.PlaySe( ItemConstants.SE_ITEM_TAB_CHANGE );
			}
		}

		
		/// <summary>
		/// Row index of the last opened user. CallBackDetailedWindow uses it to remove the search
		/// entry after an invitation made from the detail view.
		/// </summary>
		int selectindex = -1;
		/// <summary>
		/// Opens the detail view for the selected row of the current tab. The row index is used
		/// directly as an index into the manager's list, which holds because the generators create
		/// rows in array order. The scroll position is saved before OpenUserDetailedWindow empties
		/// the list through ResetList.
		/// </summary>
		void ClickListPanel()
		{

			Debug.Log (isShortCut + " ClickListPanel "+ isOpenDetailed);
			if(isShortCut ||  isOpenDetailed)return ;
			
			if(isPushButton)return;


			FriendData data = null;
			ActivityData adata = null;
			IUIListObject selectItem = null;
			
			selectindex = -1;
			Debug.Log("ClickListPanel: " + currentPanelType.ToString());

			int id = 0;
			switch(currentPanelType)
			{
				case PANEL_TYPE.PANEL_FRIEND:
					selectItem = friendList.SelectedItem;
					if(selectItem != null)
					{
						selectindex = selectItem.Index;
						data = FD_FriendDataManager.GetInstance().friendDataList[selectindex];
						id = data.UserData.id;

					    friendScrollPos = friendList.ScrollPosition;
					}
					else return;
					break;
				case PANEL_TYPE.PANEL_SEARCH:
					selectItem = searchList.SelectedItem;
					if(selectItem != null)
					{
						selectindex = selectItem.Index;
						data = FD_FriendDataManager.GetInstance().searchDataList[selectindex];
						id = data.UserData.id;

					    searchScrollPos = searchList.ScrollPosition;
					}
					else return;
					DeleteTutorialIcon();
					break;
				// History rows carry only activity data, so data stays null and the detail view is
				// opened by fetching the sender's user id from the server.
				case PANEL_TYPE.PANEL_HISTORY:
					selectItem = historyList.SelectedItem;
					if(selectItem != null)
					{
					    selectindex = selectItem.Index;
					    adata = FD_FriendDataManager.GetInstance().historyDataList[selectindex];
					    id = adata.from_user_id;

					    historyScrollPos = historyList.ScrollPosition;
					}
					else return;
					break;
				default:
					return;
			}				

			if(data != null || adata != null)
			{
				OpenUserDetailedWindow(data , id);
			}
			else return;

			// The flags are set after the open call starts; for the server-fetch path,
			// CallbackMessageGetUserData clears them again if the fetch fails.
			isPushButton = true;
			isOpenDetailed = true;

		}

		/// <summary>
		/// Receives shortcut presses from every list generator. FriendData takes priority for the
		/// target id and club name, and activity data supplies the sender's fields otherwise. When
		/// neither is present, the method returns before isShortCut is set.
		/// </summary>
		public void CallBackClickShortCutButton(int _index , FriendData _data , ActivityData _adata  , FD_FriendView.SHORTCUT_TYPE _stype)
		{
            if (isShortCut || isOpenDetailed) return;
		    FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
			if(manager != null)
			{
				int id = -1;
				string name = null;

				if(_data != null)
				{
					id = _data.UserData.id;
					name = _data.UserData.club_name;
					                    
				}
				else if(_adata != null)
				{
					id = _adata.from_user_id;
					name = _adata.from_user_club_name;
				}
				else
				{
					return;
				}

				// Blocks further shortcuts until the result callback or the closing window clears
				// the flag; the search tutorial check mark is removed on any search-tab shortcut.
				isShortCut = true;
				if(currentPanelType == PANEL_TYPE.PANEL_SEARCH)DeleteTutorialIcon();

				// The scroll position is saved before a request or window can rebuild or hide the
				// list.
				switch(currentPanelType)
				{
					case PANEL_TYPE.PANEL_FRIEND:
						friendScrollPos = friendList.ScrollPosition;
						break;
					case PANEL_TYPE.PANEL_SEARCH:
						searchScrollPos = searchList.ScrollPosition;
						break;
					case PANEL_TYPE.PANEL_HISTORY:
						historyScrollPos = historyList.ScrollPosition;
						break;
				}

				switch(_stype)
				{
					case FD_FriendView.SHORTCUT_TYPE.NONE:
						break;
					// Each friendship request stores the target id and club name; its result
					// callback reads clubName for the dialog text and deleteID when it removes the
					// user afterwards.
					case FD_FriendView.SHORTCUT_TYPE.INVITING:

						manager.ProposeFriendships(id , new FD_FriendDataManager.Callback(CallBackFriendApply) );
						deleteID = id;
						clubName = name;	
						break;
					case FD_FriendView.SHORTCUT_TYPE.INVITING_CANCEL:
						
						manager.ProposeCancelFriendships(id , new FD_FriendDataManager.Callback(CallBackFriendInvitingCancel) );
						deleteID = id;
						clubName = name;	
						break;
					case FD_FriendView.SHORTCUT_TYPE.INVITED_ACCEPT:
						
						manager.AcceptFriendshipProposals(id , new FD_FriendDataManager.Callback(CallBackFriendProposeAccept) );
						deleteID = id;
						clubName = name;	
						break;
					case FD_FriendView.SHORTCUT_TYPE.INVITED_CANCEL:
						
						manager.DeclineFriendshipProposals(id , new FD_FriendDataManager.Callback(CallBackFriendProposeDecline) );
						deleteID = id;
						clubName = name;	
						break;

					// The greeting window hides the current list; CallbackGreeting restores it and
					// clears isShortCut.
					case FD_FriendView.SHORTCUT_TYPE.GREETING:
						OpenGreetingWindow(id);
						break;

					// Works like ClickListPanel but uses the index supplied by the row itself. On
					// the history tab sdata stays null and the id from the activity is fetched
					// from the server. When no record is found the shortcut flag is cleared and
					// nothing opens.
					case FD_FriendView.SHORTCUT_TYPE.VISIT:

						FriendData sdata = null;
						ActivityData selectedAdata = null;
						selectindex = -1;
						switch (currentPanelType) {
						case PANEL_TYPE.PANEL_FRIEND:
								sdata = FD_FriendDataManager.GetInstance ().friendDataList [_index];
								selectindex = _index;
								break;
						case PANEL_TYPE.PANEL_SEARCH:
								sdata = FD_FriendDataManager.GetInstance ().searchDataList [_index];
								selectindex = _index;
								DeleteTutorialIcon ();

								break;
						case PANEL_TYPE.PANEL_HISTORY:
								selectedAdata = FD_FriendDataManager.GetInstance ().historyDataList [_index];
								selectindex = _index;
								break;
						}

						if (sdata != null || selectedAdata != null) {
								OpenUserDetailedWindow (sdata, id);
						} else { 
								isShortCut = false;
								return;
						}

						isPushButton = true;
						isOpenDetailed = true;
						break;

					// Sends a greeting with the fixed message number 1 without opening the
					// greeting window; CallBackSkipGreeting reports the point change.
					case FD_FriendView.SHORTCUT_TYPE.GREETING_SKIP:
						
						int message_no = 1;
						
						manager.Greeting( id , message_no , new FD_FriendDataManager.CallbackGreeting(CallBackSkipGreeting) );
						break;
					default:
						isShortCut = false;
						break;

				}
				
			}
			
		}

		/// <summary>
		/// Success shows the old and new greeting points, and an already-sent result shows a
		/// warning; both dialogs end in CallBackDialog and then CallbackGreeting, which clears
		/// isShortCut. Any other result clears the flag here.
		/// </summary>
		void CallBackSkipGreeting(FD_FriendDataManager.RESULT _result , int _old_point , int _new_point)
		{
			if(_result == FD_FriendDataManager.RESULT.SUCCESS)
			{
				DialogManager dialogManager = DialogManager.Instance;
				string messege = string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_COMPLETE_GREETING2" ) , _old_point , _new_point);
				float _adjustPositionY = 1f ;
				dialogManager.CallAppliDialog(messege  , SystemDialog.AppearanceType.Infomation , SystemDialog.ButtonType.Ok , new Dialog.Callback(CallBackDialog),_adjustPositionY , 
				                              -1 );
				
			}
			else if(_result == FD_FriendDataManager.RESULT.ALREADY_SEND)
			{
				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog( TextDataManager.Change ( "C_FRIEND_WARNNING_ALREADY_GREETING" ) , 
				                              SystemDialog.AppearanceType.Warning , SystemDialog.ButtonType.Ok , new Dialog.Callback(CallBackDialog) , 0f , 
				                              -1 );
			}
			else
			{
				isShortCut = false;
			}
		}
		/// <summary>
		/// When the tutorial-2 mission-clear sequence starts, the normal follow-up is skipped;
		/// CallbackTutorial2 calls this method again with result 1 once that sequence finishes.
		/// Otherwise the counters are refreshed and the greeting close path restores the list.
		/// </summary>
		void CallBackDialog(Dialog dialog , int _result)
		{
			if(StartT2MissionClear ())
			{
				return;
			}
			
			
			SetupMyFriendCount();
			CallbackGreeting(_result);
		}

		/// <summary>
		/// Result of a friend invitation; isShortCut is cleared before any dialog.
		/// </summary>
		void CallBackFriendApply(FD_FriendDataManager.RESULT _result)
		{
			DialogManager dialogManager = DialogManager.Instance;

			isShortCut = false;
			if(_result == FD_FriendDataManager.RESULT.SUCCESS)
			{
				dialogManager.CallAppliDialog( string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_COMPLETE_INVITING" ) , clubName) 
				                              ,SystemDialog.AppearanceType.Infomation , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackApplyComplete) ,
				                              0f , 
				                              -1 );
				
			}
			else if(_result == FD_FriendDataManager.RESULT.INVITER_OVER)
			{
				// The over-limit message shows the user's total of friends, sent and received
				// invitations, for example 20 + 3 + 2 = 25.
				UserData data = GameStateManager.UserData.Value;
				int count = data.friend_count + data.friend_inviting_count + data.friend_invited_count;
				dialogManager.CallAppliDialog( string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITER_OVER" ) , count), 
				                              SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , null , 0f , 
				                              -1 );
				
				Resources.UnloadUnusedAssets();
				
			}
			else if(_result == FD_FriendDataManager.RESULT.TARGET_OVER)
			{
				// When the target is full, closing the dialog removes that user from the search
				// results and clears deleteID.
				dialogManager.CallAppliDialog( string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_TARGET_OVER" ) , clubName) , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              delegate (Dialog _dialog , int __result){RemoveSearchListUser(deleteID);deleteID = -1;Resources.UnloadUnusedAssets();}
				                            , 0f , 
				                              -1 );
				
			}			
			else if(_result == FD_FriendDataManager.RESULT.ALREADY_INVITING)
			{

				dialogManager.CallAppliDialog( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY")
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              delegate (Dialog _dialog , int __result){firstCheckFriend = true;CallBackApplyComplete(null , 0);} , 0f , 
				                              -1 );
				

			}
			else if(_result == FD_FriendDataManager.RESULT.ALREADY_INVITED)
			{
				
				dialogManager.CallAppliDialog( string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY" ) , clubName)
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              delegate (Dialog _dialog , int __result){firstCheckFriend = true;CallBackApplyComplete(null , 0);} , 0f , 
				                              -1 );
				

			}
			else if(_result == FD_FriendDataManager.RESULT.ALREADY_FRIEND)
			{
				
				dialogManager.CallAppliDialog( string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY" ) , clubName)
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 	
				                              delegate (Dialog _dialog , int __result){firstCheckFriend = true;CallBackApplyComplete(null , 0);} , 0f , 
				                              -1 );
				

			}
			else if(_result == FD_FriendDataManager.RESULT.NOT_FRIEND)
			{
				
				dialogManager.CallAppliDialog( string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_NOT_FRIEND" ) , clubName)
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              delegate (Dialog _dialog , int __result){firstCheckFriend = true;CallBackApplyComplete(null , 0);} , 0f , 
				                              -1 );
				
				
			}
			else if(_result == FD_FriendDataManager.RESULT.INVALID_STATE)
			{
				dialogManager.CallAppliDialog( TextDataManager.Change( "C_FRIEND_MESSAGE_FAILED_INVITING")
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              delegate (Dialog _dialog , int __result){firstCheckFriend = true;CallBackApplyComplete(null , 0);} , 0f , 
				                              -1 );
				
				
			}
			else if(_result == FD_FriendDataManager.RESULT.ERROR)
			{
				
			}

		}

		/// <summary>
		/// Drops the invited user from the search results, clears the target and refetches friends.
		/// A null dialog means an error path, which only unloads assets; a real success dialog
		/// instead checks for the tutorial-2 mission clear.
		/// </summary>
		void CallBackApplyComplete(Dialog _dialog , int _result)
		{
			RemoveSearchListUser(deleteID);
			deleteID = -1;
			GetFriendList();
			if(_dialog == null)
			{
				Resources.UnloadUnusedAssets();
			}
			else
			{
				if(StartT2MissionClear ()) return;
			}

		}
		
		/// <summary>
		/// Result of cancelling an invitation. Over-limit results show a dialog with no callback,
		/// so nothing is removed locally and deleteID stays set; the other results remove the user
		/// through CallBackInvitingCancelComplete.
		/// </summary>
		void CallBackFriendInvitingCancel(FD_FriendDataManager.RESULT _result)
		{
			DialogManager dialogManager = DialogManager.Instance;
			
			isShortCut = false;
			if(_result == FD_FriendDataManager.RESULT.SUCCESS)
			{
				dialogManager.CallAppliDialog( string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_COMPLETE_INVITING_CANCEL" ) , clubName) ,
				                              SystemDialog.AppearanceType.Infomation , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackInvitingCancelComplete) ,
				                              0f , 
				                              -1 );
				
			}
			else if(_result == FD_FriendDataManager.RESULT.INVITER_OVER)
			{
				UserData data = GameStateManager.UserData.Value;
				int count = data.friend_count + data.friend_inviting_count + data.friend_invited_count;
				dialogManager.CallAppliDialog( string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITER_OVER" ) , count), 
				                              SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , null , 0f , 
				                              -1 );
				
				Resources.UnloadUnusedAssets();
				
			}
			else if(_result == FD_FriendDataManager.RESULT.TARGET_OVER)
			{
				dialogManager.CallAppliDialog( string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_TARGET_OVER" ) , clubName) , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , null , 0f , 
				                              -1 );
				
				Resources.UnloadUnusedAssets();
			}			
			else if(_result == FD_FriendDataManager.RESULT.ALREADY_INVITING)
			{
				
				dialogManager.CallAppliDialog(  TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY")
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackInvitingCancelComplete) , 0f , 
				                              -1 );
				
				
			}
			else if(_result == FD_FriendDataManager.RESULT.ALREADY_INVITED)
			{
				
				dialogManager.CallAppliDialog( string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY" ) , clubName) 
				                              ,SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackInvitingCancelComplete) , 0f , 
				                              -1 );
				
				
			}
			else if(_result == FD_FriendDataManager.RESULT.ALREADY_FRIEND)
			{
				
				dialogManager.CallAppliDialog( string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY" ) , clubName) 
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackInvitingCancelComplete) , 0f , 
				                              -1 );
				
				
				
			}
			else if(_result == FD_FriendDataManager.RESULT.NOT_FRIEND)
			{
				
				dialogManager.CallAppliDialog(string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_NOT_FRIEND" ) , clubName) 
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackInvitingCancelComplete) , 0f , 
				                              -1 );
				
			}
			else if(_result == FD_FriendDataManager.RESULT.INVALID_STATE)
			{
				dialogManager.CallAppliDialog(TextDataManager.Change( "C_FRIEND_MESSAGE_FAILED" )
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackInvitingCancelComplete) , 0f , 
				                              -1 );
				
				
			}


		}

		/// <summary>
		/// Removes the cancelled user from the cached data and redraws at once, then refetches so
		/// the list also matches the server.
		/// </summary>
		void CallBackInvitingCancelComplete(Dialog _dialog , int _result)
		{
			FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
			if(manager != null)
			{
				manager.RemoveFriendDataFromID(deleteID);
				SetupFriendList();	
			}
			GetFriendList();
		}

		/// <summary>
		/// Result of accepting an invitation; the completion only refetches, because the accepted
		/// user stays in the friend data with a new state.
		/// </summary>
		void CallBackFriendProposeAccept(FD_FriendDataManager.RESULT _result)
		{

			DialogManager dialogManager = DialogManager.Instance;
			
			isShortCut = false;
			if(_result == FD_FriendDataManager.RESULT.SUCCESS)
			{
				dialogManager.CallAppliDialog( string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_COMPLETE_INVITED_ACCEPT" ) , clubName) 
				                              , SystemDialog.AppearanceType.Infomation , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackAcceptComplete) , 0f , 
				                              -1 );
				
			}
			else if(_result == FD_FriendDataManager.RESULT.INVITER_OVER)
			{
				UserData data = GameStateManager.UserData.Value;
				int count = data.friend_count + data.friend_inviting_count + data.friend_invited_count;
				dialogManager.CallAppliDialog( string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITER_OVER" ) , count), 
				                              SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , null , 0f , 
				                              -1 );
				
				Resources.UnloadUnusedAssets();
				
			}
			else if(_result == FD_FriendDataManager.RESULT.TARGET_OVER)
			{
				dialogManager.CallAppliDialog( string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_TARGET_OVER" ) , clubName) , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , null , 0f , 
				                              -1 );
				
				Resources.UnloadUnusedAssets();
			}			
			else if(_result == FD_FriendDataManager.RESULT.ALREADY_INVITING)
			{
				
				dialogManager.CallAppliDialog( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY")
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackAcceptComplete) , 0f , 
				                              -1 );
				
				
			}
			else if(_result == FD_FriendDataManager.RESULT.ALREADY_INVITED )
			{
				
				dialogManager.CallAppliDialog(string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY" ) , clubName) 
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackAcceptComplete) , 0f , 
				                              -1 );
				
				
			}
			else if(_result == FD_FriendDataManager.RESULT.ALREADY_FRIEND)
			{
				
				dialogManager.CallAppliDialog(string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY" ) , clubName) 
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackAcceptComplete) , 0f , 
				                              -1 );
				
				
			}
			else if(_result == FD_FriendDataManager.RESULT.NOT_FRIEND)
			{
				
				dialogManager.CallAppliDialog(string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_NOT_FRIEND" ) , clubName) 
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackAcceptComplete) , 0f , 
				                              -1 );
				
				
			}
			else if(_result == FD_FriendDataManager.RESULT.INVALID_STATE)
			{
				dialogManager.CallAppliDialog(TextDataManager.Change( "C_FRIEND_MESSAGE_FAILED_INVITING")
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackAcceptComplete) , 0f , 
				                              -1 );
				
				
			}

		}
		/// <summary>
		/// Refetches friends and clears the target; nothing is removed locally.
		/// </summary>
		void CallBackAcceptComplete(Dialog _dialog , int _result)
		{
			GetFriendList();
			deleteID = -1;
			Resources.UnloadUnusedAssets();
		}
		/// <summary>
		/// Result of declining an invitation; its completion removes the decliner locally like the
		/// cancel path.
		/// </summary>
		void CallBackFriendProposeDecline(FD_FriendDataManager.RESULT _result)
		{

			DialogManager dialogManager = DialogManager.Instance;
			
			isShortCut = false;
			if(_result == FD_FriendDataManager.RESULT.SUCCESS)
			{
				dialogManager.CallAppliDialog(string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_COMPLETE_INVITED_DECLINE" ) , clubName) 
				                              , SystemDialog.AppearanceType.Infomation , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackDeclineComplete) , 0f , 
				                              -1 );
				
			}
			else if(_result == FD_FriendDataManager.RESULT.INVITER_OVER)
			{
				UserData data = GameStateManager.UserData.Value;
				int count = data.friend_count + data.friend_inviting_count + data.friend_invited_count;
				dialogManager.CallAppliDialog( string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITER_OVER" ) , count), 
				                              SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , null , 0f , 
				                              -1 );
				
				Resources.UnloadUnusedAssets();
				
			}
			else if(_result == FD_FriendDataManager.RESULT.TARGET_OVER)
			{
				dialogManager.CallAppliDialog(string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_TARGET_OVER" ) , clubName) , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , null , 0f , 
				                              -1 );
				
				Resources.UnloadUnusedAssets();
			}			
			else if(_result == FD_FriendDataManager.RESULT.ALREADY_INVITING)
			{
				
				dialogManager.CallAppliDialog( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY")
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackDeclineComplete) , 0f , 
				                              -1 );
				
				
			}
			else if(_result == FD_FriendDataManager.RESULT.ALREADY_INVITED)
			{
				
				dialogManager.CallAppliDialog(string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY" ) , clubName) 
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackDeclineComplete) , 0f , 
				                              -1 );
				
				
			}
			else if(_result == FD_FriendDataManager.RESULT.ALREADY_FRIEND)
			{
				
				dialogManager.CallAppliDialog( string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY" ) , clubName) 
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackDeclineComplete) , 0f , 
				                              -1 );
				
				
			}
			else if(_result == FD_FriendDataManager.RESULT.NOT_FRIEND)
			{
				
				dialogManager.CallAppliDialog( string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_NOT_FRIEND" ) , clubName) 
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackDeclineComplete) , 0f , 
				                              -1 );
				
				
			}
			else if(_result == FD_FriendDataManager.RESULT.INVALID_STATE)
			{
				dialogManager.CallAppliDialog(TextDataManager.Change( "C_FRIEND_MESSAGE_FAILED")
				                              , SystemDialog.AppearanceType.Warning , 
				                              SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackDeclineComplete) , 0f , 
				                              -1 );
				
				
			}
			
		}
		/// <summary>
		/// Local removal and redraw, then a server refetch, then the target is cleared.
		/// </summary>
		void CallBackDeclineComplete(Dialog _dialog , int _result)
		{
			FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
			if(manager != null)
			{
				manager.RemoveFriendDataFromID(deleteID);
				SetupFriendList();	
			}
			GetFriendList();
			deleteID = -1;
			Resources.UnloadUnusedAssets();
		}
		
		/// <summary>
		/// With FriendData in hand, the current list is emptied and the view always opens in FRIEND
		/// mode. Without data, the user is fetched by id when the id is positive; an id of 0 or
		/// less opens nothing.
		/// </summary>
		void OpenUserDetailedWindow(FriendData _data , int _user_id)
		{
			if (_data != null)
			{
				ResetList(currentPanelType);
				friendDetailedView = Instantiate(friendDetailedViewPrefab) as FD_UserDetailedInfoView;
				friendDetailedView.SetUserData(_data);
				
				friendDetailedView.OpendWindow(FD_UserDetailedInfoView.VIEW_TYPE.FRIEND , new FD_UserDetailedInfoView.Callback(CallBackDetailedWindow));
				Resources.UnloadUnusedAssets();
				
			}
			else
			{
				if(_user_id > 0)
				{
					new Network.MessageGetUser(CallbackMessageGetUserData, _user_id).Send();
				}
			}
		}
		/// <summary>
		/// A failed fetch clears all three input flags so the screen accepts clicks again. On
		/// success the server's friend status selects the view mode: INVITING maps to INVITING,
		/// INVITED to PROPOSE, FRIEND to FRIEND, and INITIAL or any other value to NORMAL.
		/// </summary>
		bool CallbackMessageGetUserData(Network.Message _message)
		{
			if (_message.IsSuccess == false)
			{
				isOpenDetailed = false;
				isPushButton = false;
				isShortCut = false;
				return false;
			}
			
			var message = (Network.MessageGetUser)_message;
			FriendData data = new FriendData(message.UserData, (FriendData.STATE)message.FriendStatus, null, false);
			
			ResetList(currentPanelType);
			friendDetailedView = Instantiate(friendDetailedViewPrefab) as FD_UserDetailedInfoView;
			friendDetailedView.SetUserData(data);
			
			FD_UserDetailedInfoView.VIEW_TYPE viewType = FD_UserDetailedInfoView.VIEW_TYPE.NORMAL;
			switch (data.FriendState)
			{
			case FriendData.STATE.STATUS_INITIAL:
				break;
				
			case FriendData.STATE.STATUS_INVITING:
				viewType = FD_UserDetailedInfoView.VIEW_TYPE.INVITING;
				break;
				
			case FriendData.STATE.STATUS_INVITED:
				viewType = FD_UserDetailedInfoView.VIEW_TYPE.PROPOSE;
				break;
				
			case FriendData.STATE.STATUS_FRIEND:
				viewType = FD_UserDetailedInfoView.VIEW_TYPE.FRIEND;
				break;
				
			default:
				break;
			}
			
			friendDetailedView.OpendWindow(viewType , new FD_UserDetailedInfoView.Callback(CallBackDetailedWindow));
			Resources.UnloadUnusedAssets();
			
			return true;
		}

		/// <summary>
		/// Runs when the detail view closes. The list that ResetList emptied is rebuilt first, then
		/// the result is applied. At the end the view is destroyed and all three input flags are
		/// cleared.
		/// </summary>
		void CallBackDetailedWindow(FriendData _data , FD_UserDetailedInfoView.RESULT _result)
		{
			Debug.Log ("CallBackDetailedWindow " + _result);
			FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
			// Without a manager the view is still closed and the flags cleared, so input is not
			// left blocked.
			if(manager == null)
			{
				Destroy(friendDetailedView.gameObject);
				friendDetailedView = null;
				isOpenDetailed = false;
				
				isPushButton = false;

				isShortCut = false;

				Resources.UnloadUnusedAssets();
				return;
			}

			int id = -1;
			if(_data != null)
			{
				id = _data.UserData.id;
			}
			
			if(currentPanelType == PANEL_TYPE.PANEL_FRIEND){
				SetupFriendList();
			}else if(currentPanelType == PANEL_TYPE.PANEL_SEARCH){
				SetupSearchList();
			}else if(currentPanelType == PANEL_TYPE.PANEL_HISTORY){
				SetupHistoryList();
			}

			switch(_result)
			{
				case FD_UserDetailedInfoView.RESULT.NONE:
					break;
				case FD_UserDetailedInfoView.RESULT.INVITING:
					
					// An invitation from the search tab removes the row at selectindex, the index
					// recorded when the view was opened.
					if(currentPanelType == PANEL_TYPE.PANEL_SEARCH)
					{
						manager.RemoveSearchData(selectindex);
						SetupSearchList();
					}
					
					GetFriendList();
					break;
				// Cancel, decline and remove drop the user by id from the cached data for an
				// immediate redraw, then refetch; an accept only refetches.
				case FD_UserDetailedInfoView.RESULT.CANCEL_INVITING:
					
					manager.RemoveFriendDataFromID(id);
					SetupFriendList();
					GetFriendList();
					break;
				case FD_UserDetailedInfoView.RESULT.ACCEPT_INVITED:
					
					GetFriendList();
					break;
				case FD_UserDetailedInfoView.RESULT.CANCEL_INVITED:
					manager.RemoveFriendDataFromID(id);
					
					SetupFriendList();
					GetFriendList();
					break;
				case FD_UserDetailedInfoView.RESULT.REMOVE:
					manager.RemoveFriendDataFromID( id);
					
					SetupFriendList();
					GetFriendList();
					
					break;
				case FD_UserDetailedInfoView.RESULT.GREETING:
					break;
			}

			
			Destroy(friendDetailedView.gameObject);
			friendDetailedView = null;
			isOpenDetailed = false;
			
			isPushButton = false;

			isShortCut = false;

			Resources.UnloadUnusedAssets();
		}

		/// <summary>
		/// Hides the current tab's list and saves its scroll position before the greeting view is
		/// created; CallbackGreeting shows the list again.
		/// </summary>
		void OpenGreetingWindow(int _user_id)
		{
			switch(currentPanelType)
			{
				case PANEL_TYPE.PANEL_FRIEND:
					GameStateManager.DeactivateChildren(friendList.gameObject, false);
					friendList.gameObject.SetActiveRecursively(false);
					friendScrollPos = friendList.ScrollPosition;
					break;
				case PANEL_TYPE.PANEL_SEARCH:
					GameStateManager.DeactivateChildren(searchList.gameObject, false);
					searchList.gameObject.SetActiveRecursively(false);

					searchScrollPos = searchList.ScrollPosition;

					break;
				case PANEL_TYPE.PANEL_HISTORY:
					GameStateManager.DeactivateChildren(historyList.gameObject, false);
					historyList.gameObject.SetActiveRecursively(false);
					historyScrollPos = historyList.ScrollPosition;

					break;
			}



            greetingView = Instantiate(greetingViewPrefab) as FD_GreetingView;
			greetingView.OpendWindow( _user_id ,   new FD_GreetingView.Callback(CallbackGreeting) );
		}

	    /// <summary>
	    /// A nonzero result means a greeting was sent. The friend and history tabs then rebuild the
	    /// friend rows, and the search tab re-requests invitations. The hidden list is reactivated
	    /// and the view destroyed in every case, and greeting buttons on the current rows are
	    /// refreshed.
	    /// </summary>
	    public void CallbackGreeting(int _result)
		{
			isShortCut = false;
			
			switch(currentPanelType)
			{
				case PANEL_TYPE.PANEL_FRIEND:
					if(_result != 0)SetupFriendList();

					GameStateManager.DeactivateChildren(friendList.gameObject, true);
					friendList.gameObject.SetActiveRecursively(true);
					break;
				case PANEL_TYPE.PANEL_SEARCH:
					GameStateManager.DeactivateChildren(searchList.gameObject, true);
					searchList.gameObject.SetActiveRecursively(true);

					if(_result != 0)GetInvitationList();
					
					break;
				case PANEL_TYPE.PANEL_HISTORY:
					if(_result != 0)SetupFriendList();
					GameStateManager.DeactivateChildren(historyList.gameObject, true);
					historyList.gameObject.SetActiveRecursively(true);
					break;
			}
			
			if(greetingView != null)
			{
				Destroy(greetingView.gameObject);
				greetingView = null;
				Resources.UnloadUnusedAssets();
			}

			SetupGreeingButton();
		}

		/// <summary>
		/// Removes the tutorial check mark and empties the search rows; CallBackCloseSearchWindow
		/// rebuilds them from the manager's search data and clears isPushButton.
		/// </summary>
		void OpenSearchWindow(FD_UserSearchView.SEARCH_TYPE _type)
		{

			DeleteTutorialIcon();
			ResetList(PANEL_TYPE.PANEL_SEARCH );

            searchView = Instantiate(searchViewPrefab) as FD_UserSearchView;
			searchView.OpendWindow( _type ,   new FD_UserSearchView.Callback(CallBackCloseSearchWindow) );
		}
		void CallBackCloseSearchWindow(int _result)
		{

			SetupSearchList();
			
			if(searchView != null)
			{
				Destroy(searchView.gameObject);
				Resources.UnloadUnusedAssets();
			}
			searchView = null;
			isPushButton = false;
		}

		/// <summary>
		/// Search buttons work only on the search tab and while nothing else is open; isPushButton
		/// is set before the window opens so repeated taps are ignored.
		/// </summary>
		void ClickSearchButtonName()
		{
			if(currentPanelType != PANEL_TYPE.PANEL_SEARCH)return;
			if(isPushButton)return;
			isPushButton = true;
			OpenSearchWindow(FD_UserSearchView.SEARCH_TYPE.NAME);
		}
		
		void ClickSearchButtonTown()
		{
			if(currentPanelType != PANEL_TYPE.PANEL_SEARCH)return;
			if(isPushButton)return;
			isPushButton = true;
			OpenSearchWindow(FD_UserSearchView.SEARCH_TYPE.TOWN);
		}
		
		void ClickSearchButtonLevel()
		{
			if(currentPanelType != PANEL_TYPE.PANEL_SEARCH)return;
			if(isPushButton)return;
			isPushButton = true;
			OpenSearchWindow(FD_UserSearchView.SEARCH_TYPE.LEVEL);
		}
		
		void ClickSearchButtonInvaitation()
		{
			if(currentPanelType != PANEL_TYPE.PANEL_SEARCH)return;
			if(isPushButton)return;
			isPushButton = true;
			OpenSearchWindow(FD_UserSearchView.SEARCH_TYPE.INVAIT);
		}

		/// <summary>
		/// The social callback is registered before the user-data check, so Facebook results are
		/// handled even when no user data exists. When invites are disabled, the spread objects,
		/// count labels and code label are destroyed and the arrays nulled. When enabled, spread
		/// objects take this object's layer and the counts are filled, capped at 999.
		/// </summary>
		void SetupInvite()
		{
			Debug.Log ("SetupInvite");
			fbHelper.SetCallBack(CallBackSocial);
			UserData _data = GameStateManager.UserData.Value;
			if(_data == null)return ;

			labelInviteID.Text = string.Format(TextDataManager.Change( "C_FRIEND_LABEL_MY_INVITE_ID" ) , _data.invitation_id);


			// The spread bonus amount comes from the SPREAD_BONUS_ITEM_AMOUNT constant and is
			// inserted into the spread message.
			int spread_bonus_item_amount = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( "SPREAD_BONUS_ITEM_AMOUNT" ).intValue;
			labelSpreadMessage.Text = string.Format( TextDataManager.Change( "C_FRIEND_LABEL_INVITE_2" ), spread_bonus_item_amount );


			if(spreadObjects != null)
			{
				bool enable_invite = OptionScene.IsEnableInvite() ;
				for(int i = 0 ; i < spreadObjects.Length ; i++){
					if(enable_invite)
					{
						Utility.SetLayerRecursively(spreadObjects[i], gameObject.layer);
					}
					else
					{
						Destroy(spreadObjects[i]);
						spreadObjects[i] = null;
					}
				}
				int invited_count = _data.invitation_count;
				if(invited_count > INVITED_MAX)invited_count = INVITED_MAX;
				for(int i = 0 ; i < labelInvited.Length ; i++){
					if(enable_invite)
					{
						labelInvited[i].Text = string.Format( TextDataManager.Change( "FRIEND_INVITE_COUNT" ), invited_count);
					}
					else
					{
						Destroy(labelInvited[i]);
						labelInvited[i] = null;
					}
				}
				if(enable_invite)
				{
					labelInvited2.Text = string.Format( TextDataManager.Change( "FRIEND_INVITE_CODE" ), _data.invitation_id);
				}
				else
				{
					Destroy(labelInvited2);
					labelInvited2 = null;
				}
				
				if(enable_invite == false)
				{
					spreadObjects = null;
					labelInvited = null;
					
				}

			}

			// Once the user has been invited, the invite buttons are destroyed and the array
			// nulled; CallBackCloseInputInviteIDWindow repeats this check.
			if(_data.was_invited != 0)
			{
				if(inviteButtons != null)
				{
					for(int i = 0 ; i < inviteButtons.Length ; i++)
					{
						if(inviteButtons[i] != null)
						{
							Destroy(inviteButtons[i].gameObject);
							inviteButtons[i] = null;
						}
					}
					inviteButtons = null;
				}
			}

		}
		public void OnButtonClickSpread()
		{
			ChangePanel(PANEL_TYPE.PANEL_SPREAD2);
		}
		/// <summary>
		/// The window reports back through CallBackCloseInputInviteIDWindow.
		/// </summary>
		public void OnButtonClickInputInviteID()
		{
			inputInviteIDWindowObject = Instantiate(inputInviteIDWindowPrefab) as FD_InviteInputWindow;

            if (inputInviteIDWindowObject != null)
			{
				inputInviteIDWindowObject.OpenWindow(CallBackCloseInputInviteIDWindow);
			}
		}

		/// <summary>
		/// Destroys the input window, then re-reads was_invited and removes the invite buttons once
		/// it is nonzero, matching the check in SetupInvite.
		/// </summary>
		public void CallBackCloseInputInviteIDWindow(int _result)
		{
			if(inputInviteIDWindowObject != null)
			{
				Destroy(inputInviteIDWindowObject.gameObject);
				inputInviteIDWindowObject = null;
			}

			Resources.UnloadUnusedAssets();

			UserData _data = GameStateManager.UserData.Value;
			if(_data != null)
			{
				if(_data.was_invited != 0)
				{

					if(inviteButtons != null)
					{
						for(int i = 0 ; i < inviteButtons.Length ; i++)
						{
							if(inviteButtons[i] != null)
							{
								Destroy(inviteButtons[i].gameObject);
								inviteButtons[i] = null;
							}
						}
						inviteButtons = null;
					}
				}
			}
		}

		public void OnButtonClickTwitter()
		{
		}
		
		void CallBackTwitterDialog(Dialog _dialog , int _result)
		{
		}
		
		void CallBackTwitterLoginDialog(Dialog _dialog , int _result)
		{
		}

		/// <summary>
		/// Only acts on the SPREAD2 panel while nothing else is open. Without a Facebook login it
		/// shows a warning; otherwise it asks to confirm a preview of the post. Both dialogs return
		/// to CallBackFacebookDialog, which clears isPushButton.
		/// </summary>
		public void OnButtonClickFacebook()
		{
			if(currentPanelType != PANEL_TYPE.PANEL_SPREAD2)return;
			if(isPushButton)return;
			isPushButton = true;


			DialogManager dialogManager = DialogManager.Instance;
			
			if(FacebookHelper.IsFacebookLogin() == false)
			{
				dialogManager.CallAppliDialog(TextDataManager.Change ( "C_OPTION_WARNNING_NOT_LOGIN" ) , SystemDialog.AppearanceType.Warning , SystemDialog.ButtonType.Ok , 
				                              new Dialog.Callback(CallBackFacebookDialog) ,
				                              0f ,
				                              -1 );
			}
			else
			{
				System.DateTime now = System.DateTime.Now;
				// Appends the local time with two-digit fields, so 9:05:03 becomes " (09:05:03)".
				string time = string.Format(" ({0:d2}:{1:d2}:{2:d2})" , now.Hour , now.Minute , now.Second ) ;

				UserData data = GameStateManager.UserData.Value;

				string message = string.Format( TextDataManager.Change("C_FRIEND_MESSAGE_INVITE_FACEBOOK_POST_MESSAGE"), data.invitation_id , 
				                               string.Format( "{0}-{1}" , Settings.Instance.Current.LOCALE ,Settings.Instance.Current.GAME_SERVER_NAME ),
				                               data.club_name) + time;
			
				// Only the preview is shortened: over 110 characters it keeps the first 109 and
				// adds "...", so a 130-character message shows as 112. The posted text is rebuilt
				// untruncated in CallBackFacebookDialog.
				if(message.Length > 110)
				{
					message = message.Substring(0 , 109) + "..."; 
				}
				
				dialogManager.CallAppliDialog(string.Format(TextDataManager.Change ( "C_FRIEND_MESSAGE_INVITE_FACEBOOK_POST_CONFIRM" ) ,
				                              message) , 
				                              SystemDialog.AppearanceType.Confirm , SystemDialog.ButtonType.YesNo , 
				                              new Dialog.Callback(CallBackFacebookDialog) ,
				                              0f ,
				                              -1 );


 			}
		}
		
		/// <summary>
		/// Result 0 offers a Facebook login, and result 1 posts the message; any other result only
		/// clears isPushButton.
		/// </summary>
		void CallBackFacebookDialog(Dialog _dialog , int _result)
		{
			DialogManager dialogManager = DialogManager.Instance;
			
			isPushButton = false;


			if(_result == 0)
			{
				// Confirm YesNo
				dialogManager.CallAppliDialog( TextDataManager.Change ( "C_FRIEND_MESSAGE_INVITE_CONFIRM_FACEBOOK_LOGIN" ) , SystemDialog.AppearanceType.Confirm , SystemDialog.ButtonType.YesNo , 
				                              new Dialog.Callback(CallBackFacebookLoginDialog) ,
				                              0f ,
				                              -1 );

			}
			else if(_result == 1)
			{
				

				// Marks a network access as pending; CallBackSocial ends it when the post result
				// arrives.
				dialogManager.AddNetworkAccess();

				System.DateTime now = System.DateTime.Now;
				string time = string.Format(" ({0:d2}:{1:d2}:{2:d2})" , now.Hour , now.Minute , now.Second ) ;
				
				UserData data = GameStateManager.UserData.Value;

				// Rebuilt with a fresh timestamp, so the posted text can differ from the preview
				// in its time and in length.
				string message =  string.Format( TextDataManager.Change("C_FRIEND_MESSAGE_INVITE_FACEBOOK_POST_MESSAGE"), data.invitation_id , 
				                                string.Format( "{0}-{1}" , Settings.Instance.Current.LOCALE ,Settings.Instance.Current.GAME_SERVER_NAME ),
				                                data.club_name) + time;
				
				FacebookHelper.FacebookFeedMessage(message, CallBackSocial);
                

			}
			else
			{

			}
		}

		/// <summary>
		/// Starts the Facebook login only on result 1; CallBackSocial reports its outcome.
		/// </summary>
		void CallBackFacebookLoginDialog(Dialog _dialog , int _result)
		{
			if(_result == 1)
			{

                FacebookHelper.FacebookLogin();
			
			}
		}



		public void OnButtonClickLine()
		{
		}

		/// <summary>
		/// Handles login and post results from FacebookHelper. Any pending network access is ended
		/// first. A successful post is reported to the server, and failures show a warning that
		/// depends on the error text.
		/// </summary>
		public void CallBackSocial(FacebookHelper.TYPE _type , bool _success,  string _error)
		{

			DialogManager dialogManager = DialogManager.Instance;

			if(dialogManager.IsNetworkAccess)dialogManager.SubNetworkAccess();

			switch(_type)
			{
				case FacebookHelper.TYPE.FB_LOGIN:
					if(_success)
					{
						dialogManager.CallAppliDialog(TextDataManager.Change ( "C_OPTION_MESSAGE_SOCIAL_LOGIN" ) , SystemDialog.AppearanceType.Infomation , SystemDialog.ButtonType.Ok , null , 0f ,
						                              -1 );
					}
					else
					{
						dialogManager.CallAppliDialog(TextDataManager.Change ( "C_OPTION_MESSAGE_SOCIAL_LOGIN_FAILED" ) , SystemDialog.AppearanceType.Warning , SystemDialog.ButtonType.Ok , null , 0f ,
						                              -1 );
					}
					break;
				case FacebookHelper.TYPE.FB_POST:
					if(_success)
					{
						new Network.MessageSpreadResult(1, CallBackMessageSpread ).Send();
					}
					else
					{
						//30341	投稿に失敗しました（後で投稿してください）※エラーNo341の場合
						//30927	投稿に失敗しました。※以外、共通
						if( !string.IsNullOrEmpty( _error ) && _error.Contains( "341" ) )
						{
							dialogManager.CallAppliDialog( TextDataManager.Change ( "NX_FRIEND_MESSAGE_INVITE_FACEBOOK_POST_FAILED_LATER" ) , SystemDialog.AppearanceType.Warning , SystemDialog.ButtonType.Ok , null , 0f ,
					                               -1 );
						}
						else
						{
							dialogManager.CallAppliDialog(TextDataManager.Change ( "C_FRIEND_MESSAGE_INVITE_FACEBOOK_POST_FAILED" ) , SystemDialog.AppearanceType.Warning , SystemDialog.ButtonType.Ok , null , 0f ,
					                               -1 );
						}

					}
					break;
			}
		}
		public void CallBackTwitterSet(int _result , string _pin)
		{
		}

	    /// <summary>
	    /// On success a bonus dialog or a plain success message is shown, and the server's counts
	    /// are copied into the cached user data and sent to GameStateManager. When the user has
	    /// already spread, the release time plus the stored TIME_DIFFERENCE offset is shown, so
	    /// 03:30 plus 09:00:00 shows 12:30; that case also returns true.
	    /// </summary>
	    public bool CallBackMessageSpread(Network.Message _message)
		{
			Debug.Log ("CallBackMessageSpread");
			var server = (Network.MessageSpreadResult)_message;

			bool result = server.IsSuccess;
			DialogManager dialogManager = DialogManager.Instance;

		 	if (server.IsSuccess)
			{
				if (server.BonusItems.isBonus)
				{
					ShowSpreadBonus(server.BonusItems);
				}
				else
				{
					dialogManager.CallAppliDialog(TextDataManager.Change ( "C_FRIEND_MESSAGE_SCCESS_SPREAD" ) , SystemDialog.AppearanceType.Infomation , SystemDialog.ButtonType.Ok , null , 0f  ,
					                              -1 );
				}
				
				if (server.MyData != null)
				{
					UserData data = GameStateManager.UserData.Value;
					data.friend_count = server.MyData.friend_count;
					data.friend_invited_count = server.MyData.friend_invited_count;
					data.friend_inviting_count = server.MyData.friend_inviting_count;
					data.greeting_point = server.MyData.greeting_point;
					data.user_box_cnt = server.MyData.user_box_cnt;
					Debug.Log ("SetInvitedNum:" + data.friend_invited_count );
					Debug.Log ("SetInboxNum:" + data.user_box_cnt );
					GameStateManager.SetInvitedNum(data.friend_invited_count);
					GameStateManager.SetInboxNum(data.user_box_cnt);
				}
			}
			else if (server.IsAlreadySpread)
            {
                string releaseTime = server.ReleaseTime;
				Debug.Log("time:" + releaseTime);
                System.DateTime localTime = System.DateTime.Parse(releaseTime).Add(System.TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
				string time = string.Format(TextDataManager.Change( "C_FRIEND_LABEL_TIME_VALUE" ) , 
				                            localTime.Year ,
				                            localTime.Month , 
				                            localTime.Day , 
				                            localTime.Hour ,
				                            localTime.Minute );
				dialogManager.CallAppliDialog(string.Format(TextDataManager.Change( "C_FRIEND_MESSAGE_ALREADY_SPREAD" ) , time) , SystemDialog.AppearanceType.Infomation , SystemDialog.ButtonType.Ok , null , 0f  ,
				                              -1 );
				result = true;
			}

			return result;

		}

		/// <summary>
		/// Builds one line per bonus item from the text template, reading item_amount at the same
		/// index as item_id. The separator is added before every entry after the first, even when
		/// an item id is not in the item table, so two found items give "line0#%$p#line1".
		/// </summary>
		void ShowSpreadBonus(LoginBonus _data)
		{
			if (_data != null)
			{
				string text_message = TextDataManager.Change( "C_FRIEND_MESSAGE_GET_SPREAD_BONUS" ) ;
				string message = string.Empty;
				for (var i = 0; i < _data.item_id.Count; i++)
				{
					if (i != 0)
					{
						message += "#%$p#";
					}
					
					ItemData item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(_data.item_id[i]);
					if (item != null)
					{
						string itemName = item.name;
						int itemNum = _data.item_amount[i];
						message += string.Format(text_message, itemName, itemNum);
					}
				}

				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog(message , SystemDialog.AppearanceType.Infomation , SystemDialog.ButtonType.Ok , null , 0f  ,
				                              -1 );

			}
		}

	    /// <summary>
	    /// Handles the LINE spread result the same way as CallBackMessageSpread, using the LINE
	    /// text keys.
	    /// </summary>
	    public bool CallBackMessageSpreadLine(Network.Message _message)
		{
			Debug.Log ("CallBackMessageSpreadLine");
			var server = (Network.MessageSpreadResult)_message;

			bool result = server.IsSuccess;
			DialogManager dialogManager = DialogManager.Instance;
			
		 	if (server.IsSuccess)
			{
				if (server.BonusItems.isBonus)
				{
					ShowSpreadBonusLine(server.BonusItems);
				}
				else
				{
					dialogManager.CallAppliDialog(TextDataManager.Change ( "C_FRIEND_MESSAGE_SCCESS_SPREAD_LINE" ) , SystemDialog.AppearanceType.Infomation , SystemDialog.ButtonType.Ok , null , 0f  ,
					                              -1 );
				}
				
				if (server.MyData != null)
				{
					UserData data = GameStateManager.UserData.Value;
					data.friend_count = server.MyData.friend_count;
					data.friend_invited_count = server.MyData.friend_invited_count;
					data.friend_inviting_count = server.MyData.friend_inviting_count;
					data.greeting_point = server.MyData.greeting_point;
					data.user_box_cnt = server.MyData.user_box_cnt;
					Debug.Log ("SetInvitedNum:" + data.friend_invited_count );
					Debug.Log ("SetInboxNum:" + data.user_box_cnt );
					GameStateManager.SetInvitedNum(data.friend_invited_count);
					GameStateManager.SetInboxNum(data.user_box_cnt);
				}
			}
			else if (server.IsAlreadySpread)
            {
                string releaseTime = server.ReleaseTime;
				Debug.Log("time:" + releaseTime);
                System.DateTime localTime = System.DateTime.Parse(releaseTime).Add(System.TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
				string time = string.Format(TextDataManager.Change( "C_FRIEND_LABEL_TIME_VALUE_LINE" ) , 
				                            localTime.Year ,
				                            localTime.Month , 
				                            localTime.Day , 
				                            localTime.Hour ,
				                            localTime.Minute );
				dialogManager.CallAppliDialog(string.Format( TextDataManager.Change ( "C_FRIEND_MESSAGE_ALREADY_SPREAD_LINE" ) , time) , SystemDialog.AppearanceType.Infomation , SystemDialog.ButtonType.Ok , null , 0f ,
				                             -1 );
				result = true;
			}

			return result;

		}
		/// <summary>
		/// Same message building as ShowSpreadBonus, using the LINE bonus template.
		/// </summary>
		void ShowSpreadBonusLine(LoginBonus _data)
		{
			if (_data != null)
			{
				string text_message = TextDataManager.Change( "C_FRIEND_MESSAGE_GET_SPREAD_BONUS_LINE" ) ;
				string message = string.Empty;
				for (var i = 0; i < _data.item_id.Count; i++)
				{
					if (i != 0)
					{
						message += "#%$p#";
					}

					ItemData item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(_data.item_id[i]);
					if (item != null)
					{
						string itemName = item.name;
						int itemNum = _data.item_amount[i];
						message += string.Format(text_message, itemName, itemNum);
					}
				}

				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog(message , SystemDialog.AppearanceType.Infomation , SystemDialog.ButtonType.Ok , null , 0f,
				                             -1  );

			}
		}


		/// <summary>
		/// Returns true when the Friends help flag is unset and the tutorial dialog was shown,
		/// which stops CallbackHistoryList from choosing the search tab itself; the tutorial chain
		/// then opens it.
		/// </summary>
		bool StartFriendTutorial()
		{
			UserData data = GameStateManager.UserData.Value;
			if(data.IsHelp(HelpFlag.Friends) == false)
			{
				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog( TextDataManager.Change ( "C_FRIEND_MESSAGE_TUTORIAL_SEARCH_FRIEND" ) , SystemDialog.AppearanceType.Tutorial , SystemDialog.ButtonType.Ok , new Dialog.Callback(CallBackFriendTutorial) );
				
				return true;
			}

			return false;
		}
		/// <summary>
		/// Parents the check mark to the level search button, 55 units above it and at z minus 10;
		/// DeleteTutorialIcon removes it on search actions.
		/// </summary>
		void SetTutorialIcon()
		{
			checkMarkObject = Instantiate(checkMarkPrefab) as GameObject;
			float _adjustPositionX = 0f;
			float _adjustPositionY = 55f;
			
			checkMarkObject.gameObject.transform.parent  = searchLevelButton.gameObject.transform;
			checkMarkObject.gameObject.transform.position = searchLevelButton.gameObject.transform.position + new Vector3(-_adjustPositionX, _adjustPositionY, -10);
		}
		void DeleteTutorialIcon()
		{

			if(checkMarkObject != null)
			{
				Destroy(checkMarkObject);
				checkMarkObject = null;
			}

		}

		/// <summary>
		/// Marks the friends tutorial as seen and saves the user; only a successful save switches
		/// to the search tab and places the check mark.
		/// </summary>
		void CallBackFriendTutorial(Dialog _dialog , int _result)
		{
			UserData data = GameStateManager.UserData.Value;
			data.SetHelp(HelpFlag.Friends, true);
			new Network.MessageSaveUser(CallbackMessageSaveUser, data).Send();			
		}

		bool CallbackMessageSaveUser(Network.Message message)
		{
			if(message.IsSuccess)
			{
				ChangePanel (PANEL_TYPE.PANEL_SEARCH);
				SetTutorialIcon();
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Remaining slots are the club level's max_friend_cnt minus friends, sent and received
		/// invitations; a max of 30 with 20 + 3 + 2 shows 5.
		/// </summary>
		public void SetupMyFriendCount()
		{
			UserData data = GameStateManager.UserData.Value;
			if(data != null)
			{
				labelFriendCount.Text = data.friend_count.ToString();
				
				labelInvitingCount.Text = data.friend_inviting_count.ToString();
				
				labelInvitedCount.Text = data.friend_invited_count.ToString();

                ClubLevelData _data = DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.Get(data.level);
                int count = _data.max_friend_cnt - (data.friend_count + data.friend_inviting_count + data.friend_invited_count);
				labelEnableCount.Text = count.ToString() ;

				labelFriendPoint.Text = data.greeting_point.ToString() + "pt";
			}

		}

		/// <summary>
		/// Refreshes the greeting button on each friend and history row that has a panel component
		/// on the row object; rows without one are skipped.
		/// </summary>
		public void SetupGreeingButton()
		{
            for (int i = 0; i < friendList.Count; i++)
            {
                UIListItem item = (UIListItem)friendList.GetItem(i);
                if (item != null)
                {
                    FD_FriendPanel panel = item.gameObject.GetComponent<FD_FriendPanel>();
                    if (panel != null)
                    {
                        panel.SetupGreetingButton();
                    }
                }
            }

            for (int i = 0; i < historyList.Count; i++)
            {
                UIListItem item = (UIListItem)historyList.GetItem(i);
                if (item != null)
                {
                    FD_HistoryPanel panel = item.gameObject.GetComponent<FD_HistoryPanel>();
                    if (panel != null)
                    {
                        panel.SetupGreetingButton();
                    }
                }
            }
		}

		/// <summary>
		/// Runs only when tutorial-2 progress equals TUTORIAL_PROGRESS_1 and mission 8 is clear. It
		/// loads the tutorial prefab, finds the Tutorial2Scene and starts its clear action,
		/// returning true only when that scene was found, so callers skip their own follow-up.
		/// </summary>
		bool StartT2MissionClear()
		{
			bool ret = false;
			UserData data =  GameStateManager.UserData.Value;
			if(data != null && data.tutorial2.progress == Tutorial2Scene.TUTORIAL_PROGRESS_1)
			{
				int mission_no = Tutorial2Scene.MISSION_NO_8;
				if (data.tutorial2.IsClear(mission_no))
				{
					Object _prefab = Resources.Load(Tutorial2Scene.PREFAB_PATH);
					Instantiate(_prefab);
					objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
					if(objectT2scene != null)
					{
						objectT2scene.StartClearAction( mission_no , new Tutorial2Scene.Callback( CallbackTutorial2 ));						
						ret = true;
					}
				}
			}
			return ret;
		}
		/// <summary>
		/// Destroys the tutorial scene object, then resumes the normal dialog follow-up with result
		/// 1.
		/// </summary>
		void CallbackTutorial2(int _result)
		{
			if(objectT2scene != null)
			{
				Destroy(objectT2scene.gameObject);
				objectT2scene = null;
				Resources.UnloadUnusedAssets();
			}
			
			
			CallBackDialog( null , 1 );
		}
		
	}
