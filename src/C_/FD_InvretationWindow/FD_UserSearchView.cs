/*
 * Drives a modal friend-search window that collects one search condition (level, name, hometown or
 * invite ID) and sends it to FD_FriendDataManager. OpendWindow makes the escape key act as Cancel
 * and spawns a screen mask. It also clears the scene's search panel, shows only the widgets for
 * the chosen type through SetupWindow, and stores the caller's callback. Input handlers keep
 * searchStr, areaId and hometownId current, and ClickSearchButton_OK validates them again before
 * starting the request, whose reply lands in CallbackSearch. CloseWindow undoes the escape
 * registration, destroys the mask and invokes the callback with 0.
 */
using UnityEngine;
using System;

/// <summary>
/// 検索ウィンドウ制御クラス
/// </summary>
public class FD_UserSearchView : MonoBehaviour
{
	/// <summary>
	/// Receives the close result; CloseWindow always passes 0.
	/// </summary>
	public delegate void Callback (int _result);
	/// <summary>
	/// Member values go to the server as the search kind: ClickSearchButton_OK passes
	/// searchType.GetHashCode(), which for an int-backed enum is its underlying value, so LEVEL is
	/// sent as 1 and NAME as 3.
	/// </summary>
	public enum SEARCH_TYPE
	{
		LEVEL = 1,
		TOWN = 2,
		NAME = 3,
		INVAIT = 4,
	};
	private SEARCH_TYPE searchType;
	public TextField InputSearchField;
	public Label SearchMessage;
	public Choice townChoice;
	public Choice areaChoice;
	public ScrollList townList;
	public ScrollList areaList;
	public LabelButton buttonOk;
	public LabelButton buttonCancel;
	/// <summary>
	/// Last accepted text for NAME or LEVEL; the level handler restores it when new input is
	/// rejected, and OK validates and sends it.
	/// </summary>
	private string searchStr = string.Empty;
	/// <summary>
	/// OpendWindow overwrites this with the FriendScene found in the loaded scene, so an Inspector
	/// assignment is replaced on each open.
	/// </summary>
	public FriendScene scene;
	public GameObject windowLevel;
	public GameObject windowName;
	public GameObject windowHomeTown;
	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;
	/// <summary>
	/// Selected area for TOWN mode; UpdateTownList filters the town choice by it.
	/// </summary>
	private int areaId;
	/// <summary>
	/// Selected hometown id for TOWN mode, sent as the keyword; 0 means no town is chosen and makes
	/// OK show the select-hometown warning.
	/// </summary>
	private int hometownId;
	//コールバック
	private FD_UserSearchView.Callback callback = null;

	
	void Awake ()
	{
		// Start with every list, choice and condition window hidden so nothing shows before
		// SetupWindow activates the parts for the chosen search type.
		GameStateManager.DeactivateChildren(townList.gameObject, false);
		GameStateManager.DeactivateChildren(areaList.gameObject, false);
		townList.gameObject.SetActiveRecursively(false);
		areaList.gameObject.SetActiveRecursively(false);

		GameStateManager.DeactivateChildren (townChoice.gameObject, false);
		GameStateManager.DeactivateChildren (areaChoice.gameObject, false);
		townChoice.gameObject.SetActiveRecursively (false);
		areaChoice.gameObject.SetActiveRecursively (false);
		
		// 検索条件入力窓を無効化
		GameStateManager.DeactivateChildren (windowLevel.gameObject, false);
		GameStateManager.DeactivateChildren (windowName.gameObject, false);
		GameStateManager.DeactivateChildren (windowHomeTown.gameObject, false);
		windowLevel.gameObject.SetActiveRecursively (false);
		windowName.gameObject.SetActiveRecursively (false);
		windowHomeTown.gameObject.SetActiveRecursively (false);

	}
	
	void Start ()
	{

	}
	
	void Update ()
	{

	}
	
	///////////////////////////////////////
	/// コールバック
	///////////////////////////////////////
	public void SetCallback (FD_UserSearchView.Callback _callback)
	{
		callback = _callback;
	}

	#region 窓制御
	/// <summary>
	/// ウィンドウ表示
	/// </summary>
	public void OpendWindow(SEARCH_TYPE type, FD_UserSearchView.Callback _callback)
	{
		// Escape or back acts as Cancel while the window is open; CloseWindow removes this handler
		// again.
		EscapeHandler.Instance.Push(ClickSearchButton_Cancel);
		
		scene = FindObjectOfType (typeof(FriendScene)) as FriendScene;
		
		searchType = type;
		// Search results must not be mixed with other players' invitations; only an invite-ID
		// search in CallBackCloseInputInviteIDWindow turns this back on.
		scene.updateInvitationList = false;//自分のinvitation以外の見れない設定にする
		
		// 入力初期化
		searchStr = string.Empty;
		InputSearchField.Text = searchStr;
		SearchMessage.Text = string.Empty;

		// スクリーンマスク生成
		objectScreenMask = Instantiate (prefabScreenMask) as GameObject;
		objectScreenMask.transform.parent = this.transform;

		// シーンからリストを撤去
		scene.ResetList(FriendScene.PANEL_TYPE.PANEL_SEARCH);
		
		// 窓の表示設定
		SetupWindow();
		
		// 呼び出し側にリストをセット
		SetCallback(_callback);
	}
	
	/// <summary>
	/// ウィンドウを閉じる
	/// </summary>
	public void CloseWindow()
	{
		// Undoes the Push made in OpendWindow.
		EscapeHandler.Instance.RemoveIfContain(ClickSearchButton_Cancel);
		
		// スクリーンマスク撤去
		Destroy(objectScreenMask);

		// 呼び出し側にリストをセット
		if (callback != null)
			callback (0);
		}
	#endregion 窓制御
	
	#region 検索窓表示設定
	/// <summary>
	/// 検索ウィンドウの初期セットアップ
	/// </summary>
	private void SetupWindow()
	{
		// The current player's data seeds the defaults: their hometown for TOWN and their level
		// for LEVEL.
		UserData userData = GameStateManager.UserData.Value;

		// Each branch shows its own condition window and hides the other two, then shows either
		// the text field or the area and town choices.
		if(searchType == SEARCH_TYPE.NAME)
        {
            SearchMessage.Text = TextDataManager.Change ("C_FRIEND_LABEL_SEARCH_NAME");
            SearchMessage.UpdateView ();
            
            GameStateManager.DeactivateChildren (windowName.gameObject, true);
            GameStateManager.DeactivateChildren (windowLevel.gameObject, false);
            GameStateManager.DeactivateChildren (windowHomeTown.gameObject, false);
            windowName.gameObject.SetActiveRecursively (true);
            windowLevel.gameObject.SetActiveRecursively (false);
            windowHomeTown.gameObject.SetActiveRecursively (false);
            
            GameStateManager.DeactivateChildren (townChoice.gameObject, false);
            GameStateManager.DeactivateChildren (areaChoice.gameObject, false);
            townChoice.gameObject.SetActiveRecursively (false);
            areaChoice.gameObject.SetActiveRecursively (false);
            GameStateManager.DeactivateChildren (InputSearchField.gameObject, true);
            InputSearchField.gameObject.SetActiveRecursively (true);
            InputSearchField.type = TouchScreenKeyboardType.Default;

		}
		else if(searchType == SEARCH_TYPE.TOWN)
		{
            SearchMessage.Text = TextDataManager.Change ("C_FRIEND_LABEL_SEARCH_HOMETOWN");
            SearchMessage.UpdateView ();
            
            GameStateManager.DeactivateChildren (windowHomeTown.gameObject, true);
            GameStateManager.DeactivateChildren (windowName.gameObject, false);
            GameStateManager.DeactivateChildren (windowLevel.gameObject, false);
            windowHomeTown.gameObject.SetActiveRecursively (true);
            windowName.gameObject.SetActiveRecursively (false);
            windowLevel.gameObject.SetActiveRecursively (false);

            GameStateManager.DeactivateChildren (InputSearchField.gameObject, false);
            GameStateManager.DeactivateChildren (townChoice.gameObject, true);
            GameStateManager.DeactivateChildren (areaChoice.gameObject, true);
            InputSearchField.gameObject.SetActiveRecursively (false);
            townChoice.gameObject.SetActiveRecursively (true);
            areaChoice.gameObject.SetActiveRecursively (true);
            
            // Preselect the player's own hometown and the area it belongs to.
            HometownData hometownData = HometownDataManager.Get (userData.hometown_id);
            areaId = hometownData.area_id;
            hometownId = hometownData.id;
            
            CreateClubAreaListGenerator generator = areaChoice.list.GetComponent<CreateClubAreaListGenerator> ();
            // The area list is filled before SetSelectedItem picks areaId from it.
            generator.SetupList ();
            
            // UpdateTownList rebuilds the towns for areaId but resets hometownId to 0, so the id
            // is restored from hometownData afterwards.
            UpdateTownList ();
            
            hometownId = hometownData.id;
            areaChoice.SetSelectedItem (areaId);
            // Town items are selected by position, not id: the first item's Data minus 1 gives the
            // offset. Example: if item 1 holds id 12, topValue is 11 and hometown 14 is selected
            // as item 3, which matches when ids run consecutively from item 1.
            int topValue = (int)townChoice.list.GetItem (1).Data - 1;
            townChoice.SetSelectedItem (hometownId - topValue);
            
            hometownId = hometownData.id;
		}
        else if(searchType == SEARCH_TYPE.INVAIT)
        {
            // Invite-ID search uses its own input window, so the shared field and the OK and
            // Cancel buttons are hidden.
            GameStateManager.DeactivateChildren(InputSearchField.gameObject, false);
            GameStateManager.DeactivateChildren(buttonOk.gameObject, false);
            GameStateManager.DeactivateChildren(buttonCancel.gameObject, false);
            InputSearchField.gameObject.SetActiveRecursively(false);
            buttonOk.gameObject.SetActiveRecursively(false);
            buttonCancel.gameObject.SetActiveRecursively(false);
		    

            //inviteIIDで検索する場合は 入力窓を開く
            if (inputInviteIDWindowObject != null)
            {
                Destroy(inputInviteIDWindowObject.gameObject);
                inputInviteIDWindowObject = null;
            }
            inputInviteIDWindowObject = Instantiate(inputInviteIDWindowPrefab) as FD_SearchInviteInputWindow;

		    if (inputInviteIDWindowObject != null)
		    {
                 // Closing that window ends in CallBackCloseInputInviteIDWindow, which decides
                 // between searching and closing.
                 inputInviteIDWindowObject.OpenWindow(CallBackCloseInputInviteIDWindow);
		    }
        }
        else
		{
            SearchMessage.Text = TextDataManager.Change ("C_FRIEND_LABEL_SEARCH_LEVEL");
            SearchMessage.UpdateView ();
            
            GameStateManager.DeactivateChildren (windowLevel.gameObject, true);
            GameStateManager.DeactivateChildren (windowHomeTown.gameObject, false);
            GameStateManager.DeactivateChildren (windowName.gameObject, false);
            windowLevel.gameObject.SetActiveRecursively (true);
            windowHomeTown.gameObject.SetActiveRecursively (false);
            windowName.gameObject.SetActiveRecursively (false);
            
            GameStateManager.DeactivateChildren (townChoice.gameObject, false);
            GameStateManager.DeactivateChildren (areaChoice.gameObject, false);
            townChoice.gameObject.SetActiveRecursively (false);
            areaChoice.gameObject.SetActiveRecursively (false);
            

            GameStateManager.DeactivateChildren (InputSearchField.gameObject, true);
            InputSearchField.gameObject.SetActiveRecursively (true);
            // Level search starts prefilled with the player's own level and uses a numeric keypad.
            searchStr = userData.level.ToString();
            InputSearchField.Text = searchStr;
            InputSearchField.type = TouchScreenKeyboardType.NumberPad;
            


		}
	}






	/// <summary>
	/// Handles the invite-ID window closing: reads its text and whether the user confirmed,
	/// destroys it, then either requests friendships for that ID or closes the search window.
	/// </summary>
	public void CallBackCloseInputInviteIDWindow(int _result)
	{
		
        // Cleared first so a cancelled entry leaves no invite filter on the scene.
        scene.searchInvitation = string.Empty;
        bool isSearchStart = false;
        string inputText = inputInviteIDWindowObject.inputStrBuf;

        Debug.LogWarning("CallBackCloseInputInviteIDWindow " + inputText);
        
        if(inputInviteIDWindowObject != null)
        {
            isSearchStart = inputInviteIDWindowObject.isSearchStart;
			Destroy (inputInviteIDWindowObject.gameObject);
			inputInviteIDWindowObject = null;
		}

		// Releases assets the destroyed input window no longer references.
		Resources.UnloadUnusedAssets ();

        // FD_InviteButtonが閉じられてない場合に閉じる
        UserData userData = GameStateManager.UserData.Value;
        // Invite buttons are destroyed only for a player with a nonzero was_invited, and the array
        // is set to null so this runs once.
        if (userData != null && userData.was_invited != 0 && inviteButtons != null)
        {
            for (int i = 0; i < inviteButtons.Length; i++)
            {
                if (inviteButtons[i] != null)
                {
                    Destroy(inviteButtons[i].gameObject);
                    inviteButtons[i] = null;
                }
            }
            inviteButtons = null;
        }
        
		if(isSearchStart)
        {
            // 招待IDで検索
            FD_FriendDataManager friendDataManager;
            friendDataManager = FD_FriendDataManager.GetInstance();
            if(friendDataManager != null)
		    {
                // The scene records the searched ID and may show other players' invitations again
                // before the request goes out; the reply goes to CallbackSearch.
                scene.searchInvitation = inputText;
                scene.updateInvitationList = true;//自分以外のinvitationが見れなくなっているので直す

                friendDataManager.GetFriendships_Invite(CallbackSearch, inputText);
            }
        }
        else
        {
            //キャンセルして窓を閉じる
            CloseWindow();
        }
	}
	#endregion 検索窓表示設定
	
	#region ボタンイベント
	/// <summary>
	/// Prefab for the invite-ID input window; inputInviteIDWindowObject holds the live instance, or
	/// null when none is open.
	/// </summary>
	public FD_SearchInviteInputWindow inputInviteIDWindowPrefab;
	private FD_SearchInviteInputWindow inputInviteIDWindowObject;
	public LabelButton[] inviteButtons;
	/// <summary>
	/// 入力フィールド
	/// </summary>
	public void OnFieldInputSearchStr ()
	{
		// Line breaks and surrounding spaces are stripped before any check, so the length and
		// digit tests see only the typed text.
		InputSearchField.Text = InputSearchField.Text.Replace ("\r", string.Empty).Replace ("\n", string.Empty).Trim ();

		if (searchType == SEARCH_TYPE.NAME) {

			// Name input is limited by the LENGTH_CLUB_NAME constant; longer text is cut to that
			// many characters and the warning shows the limit.
			int max = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get ("LENGTH_CLUB_NAME").intValue;
			
			if (InputSearchField.Text.Length > max) {
				searchStr = InputSearchField.Text.Substring (0, max);
				InputSearchField.Text = searchStr;
				InputSearchField.Update ();
				
				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog(
					string.Format (TextDataManager.Change ("C_CREATECLUB_MESSAGE_INPUTNAME_MAX_OVER"), max),
					SystemDialog.AppearanceType.Warning, 
					SystemDialog.ButtonType.Ok, 
					null, 
					0);
				
			} else {
				searchStr = InputSearchField.Text;
			}
		} else if(searchType == SEARCH_TYPE.LEVEL)
		{
			// Empty level input puts back the last accepted value instead of leaving the field
			// blank.
			if (string.IsNullOrEmpty (InputSearchField.Text)) {
				InputSearchField.Text = searchStr;
				return;
			}
			//最小値取得
			int min = 1;
			//最大値取得
			ClubLevelDataManager manager = ClubLevelDataManager.GetInstance ();
			int max = manager.LevelMax;
			
			//数値以外が入力された場合は戻る
			double result;
			// Non-numeric text is replaced with the player's own level rather than the previous
			// input.
			if (!double.TryParse (InputSearchField.Text, System.Globalization.NumberStyles.Any, null, out result)) {
				searchStr = GameStateManager.UserData.Value.level.ToString();
				InputSearchField.Text = searchStr;
				InputSearchField.Update();
				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog(
					string.Format (TextDataManager.Change ("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), min, max), 
					SystemDialog.AppearanceType.Warning, 
					SystemDialog.ButtonType.Ok, 
					null, 
					0);
				return;
			}
			
			//桁数オーバーチェック
			int decimalPlaces = 0;
			// Counts the digits of max by dividing by 10. Example: max 99 steps through 99, 9,
			// then 0, giving 2 digits, so input "100" (3 characters) is rejected.
			for (int i = max; i > 0; i /= 10) {
				decimalPlaces ++;
			}
			
			//桁数オーバーしてしまった場合は前の値を復元
			if (InputSearchField.Text.Length > decimalPlaces) {
				InputSearchField.Text = searchStr;
				InputSearchField.Update();
				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog(
					string.Format (TextDataManager.Change ("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), min, max), 
					SystemDialog.AppearanceType.Warning, 
					SystemDialog.ButtonType.Ok, 
					null, 
					0);
				return;
			}
			
			//仕様外の値が入力された場合はもとの値を表示する
			if (int.Parse (InputSearchField.Text) < min) {
				InputSearchField.Text = searchStr;
				InputSearchField.Update();
				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog(
					string.Format (TextDataManager.Change ("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), min, max), 
					SystemDialog.AppearanceType.Warning, 
					SystemDialog.ButtonType.Ok, 
					null, 
					0);
				return;
			}
			if (int.Parse (InputSearchField.Text) > max) {
				InputSearchField.Text = searchStr;
				InputSearchField.Update();
				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog(
					string.Format (TextDataManager.Change ("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), min, max), 
					SystemDialog.AppearanceType.Warning, 
					SystemDialog.ButtonType.Ok, 
					null, 
					0);
				return;
			}
			searchStr = InputSearchField.Text;
		}
		else
		{
			searchStr = InputSearchField.Text;
		}

		Debug.Log ("Input:" + searchStr);
	}
	
	
	/// <summary>
	/// Set by OK and Cancel so further presses are ignored; cleared on every OK validation failure
	/// and in CallbackSearch.
	/// </summary>
	bool isPushButton = false;

	/// <summary>
	/// 実行
	/// </summary>
	public void ClickSearchButton_OK()
	{
		if (isPushButton)
			return;
		
		isPushButton = true;
		DialogManager dialogManager = DialogManager.Instance;

		string keyword = null;
		
		// Builds the keyword per type: the name text, the hometown id as a string, or the level
		// text. The level is checked again here because searchStr can still be the prefilled level
		// if OnFieldInputSearchStr never ran.
		if (searchType == SEARCH_TYPE.NAME) {
			
			if (string.IsNullOrEmpty (searchStr)) {
				dialogManager.CallAppliDialog (
					TextDataManager.Change ("C_FRIEND_MESSAGE_ERROR_INPUT_NAME"), 
					SystemDialog.AppearanceType.Warning, 
					SystemDialog.ButtonType.Ok, 
					null, 
					0);
				
				isPushButton = false;
				return;
			}
			
			keyword = searchStr;
			
		} else if (searchType == SEARCH_TYPE.TOWN) {
			
			// After an area change hometownId stays 0 until a town is picked, because
			// UpdateTownList resets it.
			if (hometownId == 0) {
				dialogManager.CallAppliDialog (
					TextDataManager.Change ("C_FRIEND_MESSAGE_ERROR_SELECT_HOMETOWN"), 
					SystemDialog.AppearanceType.Warning, 
					SystemDialog.ButtonType.Ok, 
					null, 
					0);
				
				isPushButton = false;
				return;
			}
			
			keyword = hometownId.ToString();
			
		} else{
			
			if (string.IsNullOrEmpty (searchStr)) {
				dialogManager.CallAppliDialog (
					TextDataManager.Change ("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL"), 
					SystemDialog.AppearanceType.Warning, 
					SystemDialog.ButtonType.Ok, 
					null, 
					0);
				
				isPushButton = false;
				return;
			}
			
			//最小値取得
			int min = 1;
			//最大値取得
			ClubLevelDataManager manager = ClubLevelDataManager.GetInstance ();
			int max = manager.LevelMax;
			
			//数値以外が入力された場合は戻る
			double result;
			if (!double.TryParse (searchStr, System.Globalization.NumberStyles.Any, null,out result)) {
				
				dialogManager.CallAppliDialog (
					string.Format (TextDataManager.Change ("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), min, max), 
					SystemDialog.AppearanceType.Warning, 
					SystemDialog.ButtonType.Ok, 
					null, 
					0);
				isPushButton = false;
				
				return;
			}
			
			//仕様外の値が入力された場合はもとの値を表示する
			if (int.Parse (searchStr) < min) {
				dialogManager.CallAppliDialog (
					string.Format (TextDataManager.Change ("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), min, max), 
					SystemDialog.AppearanceType.Warning, 
					SystemDialog.ButtonType.Ok, 
					null, 
					0);
				
				isPushButton = false;
				return;
			}
			if (int.Parse (searchStr) > max) {
				dialogManager.CallAppliDialog (
					string.Format (TextDataManager.Change ("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), min, max), 
					SystemDialog.AppearanceType.Warning, 
					SystemDialog.ButtonType.Ok, 
					null, 
					0);
				
				isPushButton = false;
				return;
			}
			
			keyword = searchStr;
		}

		FD_FriendDataManager friendDataManager;
		friendDataManager = FD_FriendDataManager.GetInstance();

		if(friendDataManager != null)
		{
            // The reply from the candidate search is handled in CallbackSearch.
            friendDataManager.GetFriendCandidates(CallbackSearch, searchType.GetHashCode(), keyword);
        }
	}

	public void ClickSearchButton_Cancel ()
	{
		// Cancel is ignored while a search is pending; CloseWindow does not clear the flag that
		// Cancel sets.
		if (isPushButton)
			return;
		
		isPushButton = true;
		CloseWindow ();
	}
	
	/// <summary>
	/// 検索結果
	/// </summary>
	/// <param name="_result">サーバ返却値</param>
	private void CallbackSearch(FD_FriendDataManager.RESULT _result)
	{
		// New results are shown scrolled to the top.
		scene.searchScrollPos = 0f;

		Debug.Log("CallbackSearch " + _result);

		FD_FriendDataManager friendDataManager;
		friendDataManager = FD_FriendDataManager.GetInstance();

		if(friendDataManager != null)
		{
			//要求成功
			if(_result == FD_FriendDataManager.RESULT.SUCCESS)
			{
                // On success the scene rebuilds its search list from the manager's data before the
                // empty-result check.
                scene.SetupSearchList ();
				//0件
                if (friendDataManager.GetSearchDataArray().Length == 0)
                {
					DialogManager dialogManager = DialogManager.Instance;
					dialogManager.CallAppliDialog(
						TextDataManager.Change ("C_FRIEND_MESSAGE_SEARCH_NOT_FOUND"), 
						SystemDialog.AppearanceType.Infomation, 
						SystemDialog.ButtonType.Ok, 
						null, 
						0);
				}
            }
			else
			{
				// 同期エラー
				//TOP画面に戻る
                friendDataManager.searchDataList.Clear();
                CloseWindow();
            }
        }
        // Whatever the outcome, the flag is cleared and the window closed, which hands 0 to the
        // caller's callback.
        isPushButton = false;
        CloseWindow();
    }

    /// <summary>
    /// 検索結果
    /// </summary>
    /// <param name="_result">サーバ返却値</param>
    private void CallbackSearchMatchStats(FD_FriendDataManager.RESULT _result)
    {
        // Handles a search reply the same way CallbackSearch does, but leaves the scroll position,
        // the press flag and the window unchanged.
        FD_FriendDataManager friendDataManager;
        friendDataManager = FD_FriendDataManager.GetInstance();

        if (friendDataManager != null)
        {
            //要求成功
            if (_result == FD_FriendDataManager.RESULT.SUCCESS)
            {
                scene.SetupSearchList();
                //0件
                if (friendDataManager.GetSearchDataArray().Length == 0)
                {
                    DialogManager dialogManager = DialogManager.Instance;
                    dialogManager.CallAppliDialog(
                        TextDataManager.Change("C_FRIEND_MESSAGE_SEARCH_NOT_FOUND"),
                        SystemDialog.AppearanceType.Infomation,
                        SystemDialog.ButtonType.Ok,
                        null,
                        0);
                }
            }
            else
            {
                // 同期エラー
                friendDataManager.searchDataList.Clear();
            }
        }
    }
    #endregion ボタンイベント

	// エリアが変更された
	public void OnChoiceArea ()
	{
		// Changing the area rebuilds the town list, which clears hometownId until a town is
		// chosen.
		areaId = (int)areaChoice.list.SelectedItem.Data;
		
		UpdateTownList ();
	}
	
	// 街が変更された
	public void OnChoiceTown ()
	{
		// Town item Data holds the hometown id directly.
		hometownId = (int)townChoice.list.SelectedItem.Data;
	}
	
	/// <summary>
	/// Filters the town choice to areaId, refreshes its button and resets hometownId to 0. The
	/// previous id is returned, but SetupWindow and OnChoiceArea ignore it.
	/// </summary>
	private int UpdateTownList ()
	{
		CreateClubTownListGenerator generator = townChoice.list.GetComponent<CreateClubTownListGenerator> ();
		generator.SetArea (areaId);
		townChoice.UpdateButton ();
		int wasHometownId = hometownId;
		hometownId = 0;
		return wasHometownId;
	}
}
