/*
 * Drives a friend-search dialog that searches by level, name, hometown or invite ID. A caller
 * opens it with OpendWindow, which resets the input, adds a screen mask, clears the scene's search
 * panel and shows only the widgets for the chosen mode; in invite mode a separate input window is
 * spawned instead. Typed input is cleaned and validated in OnFieldInputSearchStr and kept in
 * searchStr, while hometown mode keeps areaId and hometownId in step with the two choice lists.
 * The OK button or the invite window's close sends a request through FD_FriendDataManager, and
 * CallbackSearch fills the scene's list and closes the dialog, which reports back through the
 * stored callback.
 */
using UnityEngine;

public class FM_UserSearchView : MonoBehaviour {
	/// <summary>
	/// Values start at 1 and are sent as integers to GetFriendCandidates, so LEVEL is 1, TOWN 2,
	/// NAME 3 and INVAIT 4; reordering the members changes what is sent.
	/// </summary>
	public enum SEARCH_TYPE {
		LEVEL = 1,
		TOWN,
		NAME,
		INVAIT,
	};

	/// <summary>
	/// Set in OpendWindow; decides which widgets SetupWindow shows and how input is checked. Any
	/// value other than NAME, TOWN or INVAIT is handled as a level search.
	/// </summary>
	private SEARCH_TYPE		searchType;

	public TextField		InputSearchField;
	public Label			SearchMessage;
	public Choice			townChoice;
	public Choice			areaChoice;
	public ScrollList		townList;
	public ScrollList		areaList;

	public FriendMatchScene	scene = null;

	public GameObject		windowLevel;
	public GameObject		windowName;
	public GameObject		windowHomeTown;

	public GameObject		prefabScreenMask;
	private GameObject		objectScreenMask;

	private int				areaId;
	/// <summary>
	/// Selected hometown id for hometown mode; 0 means no town is selected, which UpdateTownList
	/// sets whenever the area changes and which ClickSearchButton_OK rejects.
	/// </summary>
	private int				hometownId;

	/// <summary>
	/// Last accepted input; when new level input is rejected it is written back into the field, and
	/// ClickSearchButton_OK checks and sends it.
	/// </summary>
	private string			searchStr = string.Empty; // 検索用文字列

	public delegate void Callback(int _result);
	private Callback callback;

	/// <summary>
	/// Blocks repeated OK and cancel presses: set while a request or close is under way, cleared
	/// when a check fails or when CallbackSearch runs.
	/// </summary>
	private bool isPushButton = false;

	public FD_SearchInviteInputWindow inputInviteIDWindowPrefab;
	private FD_SearchInviteInputWindow inputInviteIDWindowObject = null;

	public	LabelButton[]		inviteButtons;
	public	LabelButton			buttonOk;
	public 	LabelButton			buttonCancel;

	/// <summary>
	/// Hides every mode-specific widget up front so SetupWindow only has to turn on the ones for
	/// the selected mode.
	/// </summary>
	void Awake() {
		GameStateManager.DeactivateChildren( townList.gameObject );
		GameStateManager.DeactivateChildren( areaList.gameObject );
		townList.gameObject.SetActiveRecursively( false );
		areaList.gameObject.SetActiveRecursively( false );

		GameStateManager.DeactivateChildren( townChoice.gameObject );
		GameStateManager.DeactivateChildren( areaChoice.gameObject );
		townChoice.gameObject.SetActiveRecursively( false );
		areaChoice.gameObject.SetActiveRecursively( false );

		GameStateManager.DeactivateChildren( windowLevel.gameObject );
		GameStateManager.DeactivateChildren( windowName.gameObject );
		GameStateManager.DeactivateChildren( windowHomeTown.gameObject );
		
		windowLevel.gameObject.SetActiveRecursively( false );
		windowName.gameObject.SetActiveRecursively( false );
		windowHomeTown.gameObject.SetActiveRecursively( false );
	
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetCallback( Callback _callback )
	{
		callback = _callback;
	}

	public void OpendWindow( SEARCH_TYPE type, Callback _callback ) 
	{
		// Lets the back key close the dialog through the same cancel path as the button;
		// CloseWindow removes this entry again.
		EscapeHandler.Instance.Push( new EscapeHandler.Callback( ClickSearchButton_Cancel ) );

		scene = FindObjectOfType( typeof( FriendMatchScene ) ) as FriendMatchScene;
		searchType 			= type;
		searchStr 			= string.Empty;// 検索用文字列
		InputSearchField.Text 		= searchStr;
		
		SearchMessage.Text	= string.Empty;
		
		// The mask is parented to this dialog and destroyed in CloseWindow.
		objectScreenMask	= Instantiate( prefabScreenMask ) as GameObject;
		objectScreenMask.transform.parent = this.transform;

		scene.ResetList( FriendMatchScene.PANEL_TYPE.PANEL_SEARCH );
		SetupWindow();
		
		SetCallback( _callback );
	}
	
	public void CloseWindow()
	{
		EscapeHandler.Instance.RemoveIfContain( new EscapeHandler.Callback( ClickSearchButton_Cancel ) );

		Destroy( objectScreenMask );
	
		// Reports the close to the opener with result 0 in every case, whether a search ran or the
		// dialog was cancelled.
		if( callback != null ) {
			callback( 0 );
		}
	}

	private void SetupWindow() {
		UserData userdata = GameStateManager.UserData.Value;
		
		if ( searchType == SEARCH_TYPE.NAME ) {
			SearchMessage.Text = TextDataManager.Change( "C_FRIEND_LABEL_SEARCH_NAME" );
			SearchMessage.UpdateView();
			
			GameStateManager.DeactivateChildren( windowName.gameObject, true );
			GameStateManager.DeactivateChildren( windowLevel.gameObject, false );
			GameStateManager.DeactivateChildren( windowHomeTown.gameObject, false );

			windowName.gameObject.SetActiveRecursively( true );
			windowLevel.gameObject.SetActiveRecursively( false );
			windowHomeTown.gameObject.SetActiveRecursively( false );
			
			GameStateManager.DeactivateChildren( townChoice.gameObject );
			GameStateManager.DeactivateChildren( areaChoice.gameObject );
			townChoice.gameObject.SetActiveRecursively( false );
			areaChoice.gameObject.SetActiveRecursively( false );
			
			GameStateManager.DeactivateChildren( InputSearchField.gameObject, true );
			InputSearchField.gameObject.SetActiveRecursively( true );
			InputSearchField.type 	= TouchScreenKeyboardType.Default;
		}
		else if ( searchType == SEARCH_TYPE.TOWN ) {
			SearchMessage.Text = TextDataManager.Change( "C_FRIEND_LABEL_SEARCH_HOMETOWN" );
			SearchMessage.UpdateView();
			
			GameStateManager.DeactivateChildren( windowHomeTown.gameObject, true );
			GameStateManager.DeactivateChildren( windowName.gameObject, false );
			GameStateManager.DeactivateChildren( windowLevel.gameObject, false );
			
			windowHomeTown.gameObject.SetActiveRecursively( true );
			windowName.gameObject.SetActiveRecursively( false );
			windowLevel.gameObject.SetActiveRecursively( false );
			
			GameStateManager.DeactivateChildren( InputSearchField.gameObject );
			GameStateManager.DeactivateChildren( townChoice.gameObject, true );
			GameStateManager.DeactivateChildren( areaChoice.gameObject, true );
			InputSearchField.gameObject.SetActiveRecursively( false );
			townChoice.gameObject.SetActiveRecursively( true );
			areaChoice.gameObject.SetActiveRecursively( true );
			
			// Hometown mode starts at the user's own hometown and the area that hometown belongs
			// to.
			HometownData hometown = DataBase.ManagerBase<HometownDataManager, HometownData>.Get( userdata.hometown_id );
			areaId 				= hometown.area_id;
			hometownId			= hometown.id;
			
			CreateClubAreaListGenerator areaListGenerator = areaChoice.list.GetComponent<CreateClubAreaListGenerator>() as CreateClubAreaListGenerator;
			
			areaListGenerator.SetupList();
			// UpdateTownList rebuilds the town list for areaId but zeroes hometownId, so the
			// user's hometown id is assigned again afterwards.
			UpdateTownList();
			
			hometownId = hometown.id;
			areaChoice.SetSelectedItem(areaId);
			// Town ids are assumed to run on from the id at list index 1; if that item's Data is
			// 11, itemSkip is 10, and hometown 13 selects index 3.
			int itemSkip = (int)((IEZDragDrop)townChoice.list.GetItem(1)).Data - 1;
			townChoice.SetSelectedItem(hometownId - itemSkip);
			hometownId = hometown.id;
		}
		else if ( searchType == SEARCH_TYPE.INVAIT ) {
			// Invite mode hides the dialog's own field and buttons, because input and confirmation
			// come from a separate FD_SearchInviteInputWindow. Any earlier instance is destroyed
			// first so only one exists.
			GameStateManager.DeactivateChildren( InputSearchField.gameObject, false );
			GameStateManager.DeactivateChildren( buttonOk.gameObject, false );
			GameStateManager.DeactivateChildren( buttonCancel.gameObject, false );
			
			InputSearchField.gameObject.SetActiveRecursively( false );
			buttonOk.gameObject.SetActiveRecursively( false );
			buttonCancel.gameObject.SetActiveRecursively( false );

			if( inputInviteIDWindowObject != null ) {
				Destroy( inputInviteIDWindowObject.gameObject );
				inputInviteIDWindowObject = null;
			}	
			inputInviteIDWindowObject = Instantiate( inputInviteIDWindowPrefab ) as FD_SearchInviteInputWindow;
			if( inputInviteIDWindowObject != null ) {
				inputInviteIDWindowObject.OpenWindow( CallBackCloseInputInviteIDWindow );
			}
		}
		else {
			// Level mode, also used for any unmatched value: it pre-fills the field with the
			// user's level and switches to a number pad.
			SearchMessage.Text = TextDataManager.Change( "C_FRIEND_LABEL_SEARCH_LEVEL" );
			SearchMessage.UpdateView();
			
			GameStateManager.DeactivateChildren( windowLevel.gameObject, true );
			GameStateManager.DeactivateChildren( windowHomeTown.gameObject, false );
			GameStateManager.DeactivateChildren( windowName.gameObject, false );

			windowLevel.gameObject.SetActiveRecursively( true );
			windowHomeTown.gameObject.SetActiveRecursively( false );
			windowName.gameObject.SetActiveRecursively( false );
			
			GameStateManager.DeactivateChildren( townChoice.gameObject );
			GameStateManager.DeactivateChildren( areaChoice.gameObject );
			townChoice.gameObject.SetActiveRecursively( false );
			areaChoice.gameObject.SetActiveRecursively( false );
			
			GameStateManager.DeactivateChildren( InputSearchField.gameObject, true );
			InputSearchField.gameObject.SetActiveRecursively( true );
			
			searchStr = userdata.level.ToString();
			InputSearchField.Text = searchStr;
			InputSearchField.type = TouchScreenKeyboardType.NumberPad;
		}
	}
	
	/// <summary>
	/// Runs when the invite-ID window closes. It reads the typed ID and whether a search was asked
	/// for, then destroys the window. After that it either searches by that ID or closes the
	/// dialog.
	/// </summary>
	public void CallBackCloseInputInviteIDWindow( int _result )
	{
		bool isDoSearch = false;
		string inputStr = inputInviteIDWindowObject.inputStrBuf;

		Debug.LogWarning( "CallBackCloseInputInviteIDWindow " + inputStr );

		if(inputInviteIDWindowObject != null) 
		{
			isDoSearch = inputInviteIDWindowObject.isSearchStart;
			Destroy( inputInviteIDWindowObject.gameObject );
			inputInviteIDWindowObject = null;
		}

		Resources.UnloadUnusedAssets();

		UserData userdata = GameStateManager.UserData.Value;
		if ( userdata != null ) {
			// Once the user has been invited, the invite buttons are destroyed and the array set
			// to null, so this cleanup happens only once.
			if( userdata.was_invited != 0 && inviteButtons != null ) {
				for (int i=0; i < inviteButtons.Length; i++) {
					if( inviteButtons[i] != null ) {
						Destroy( inviteButtons[i].gameObject );
						inviteButtons[i] = null;
					}
				}
				inviteButtons = null;
			}
		}

		// Both success and failure of this request end in CallbackSearch, which closes the dialog.
		if( isDoSearch == true ) {
			FD_FriendDataManager dataManager = FD_FriendDataManager.GetInstance();
			if( dataManager != null ) {
				dataManager.GetFriendships_Invite( this.CallbackSearch, inputStr );
			}
		}
		else {
			CloseWindow();
		}


	}

	public void OnFieldInputSearchStr() {
	
		// Newlines are removed and surrounding whitespace trimmed before any check, so a pasted
		// multi-line value becomes one line.
		InputSearchField.Text = InputSearchField.Text.Replace("\r","").Replace("\n","").Trim();
	
		if ( searchType == SEARCH_TYPE.NAME ) {
			// The name limit comes from the LENGTH_CLUB_NAME constant; longer input is cut to that
			// length and a warning naming the limit is shown.
			int maxNameMessage = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get("LENGTH_CLUB_NAME").intValue;
			int _maxName = maxNameMessage;
			
			if ( InputSearchField.Text.Length > _maxName ) {
				searchStr = InputSearchField.Text.Substring(0, _maxName);
				InputSearchField.Text = searchStr;
				InputSearchField.Update();
				
				DialogManager dialog = DialogManager.Instance;
				dialog.CallAppliDialog( string.Format( TextDataManager.Change("C_CREATECLUB_MESSAGE_INPUTNAME_MAX_OVER"), _maxName ),
				                       SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0.0f );
			} else {
				searchStr = InputSearchField.Text;
			}

		} else if( searchType == SEARCH_TYPE.LEVEL ) {
			// Clearing the field restores the last accepted value instead of storing an empty
			// string.
			if (string.IsNullOrEmpty(InputSearchField.Text)) {
				InputSearchField.Text = searchStr;
				return;
			}
			
			// レベルの下限と上限
			int LV_MIN = 1;
			int LV_MAX = DataBase.ManagerBase<ClubLevelDataManager,ClubLevelData>.GetInstance().LevelMax;
			
			// ユーザーが入力した値
			double	num;
			
			// 数字以外の文字が含まれている場合
			if (!double.TryParse(InputSearchField.Text,System.Globalization.NumberStyles.Any,null,out num)) {
				// 入力した値を元に戻す
				searchStr = GameStateManager.UserData.Value.level.ToString();
				// Unlike the later checks, a non-numeric entry reverts to the user's own level
				// rather than to the previous searchStr.
				InputSearchField.Text = searchStr;
				InputSearchField.Update();
				
				DialogManager dialog = DialogManager.Instance;
				dialog.CallAppliDialog(string.Format (TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), LV_MIN, LV_MAX ),
				                       SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0.0f ); 
				return;
			}
			
			// LV_MAXの入力桁数制限
			int maxValue=0;
			// Counts the digits of LV_MAX by repeated division: for LV_MAX 150 the loop sees 150,
			// 15 and 1, so maxValue is 3 and a four-character entry is rejected before parsing.
			for( int i=LV_MAX; i > 0; i/=10 ) {
				maxValue++;
			}
			if ( InputSearchField.Text.Length > maxValue ) {
				// 入力した値を元に戻す
				InputSearchField.Text = searchStr;
				InputSearchField.Update();
				
				DialogManager dialog = DialogManager.Instance;
				dialog.CallAppliDialog(string.Format (TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), LV_MIN, LV_MAX ),
				                       SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0.0f ); 
				return;
			}
			
			// The range checks keep searchStr between 1 and LV_MAX; a rejected value leaves
			// searchStr unchanged and puts it back in the field.
			if (int.Parse(InputSearchField.Text) < LV_MIN) {
				// 入力した値を元に戻す
				InputSearchField.Text = searchStr;
				InputSearchField.Update();
				
				DialogManager dialog = DialogManager.Instance;
				dialog.CallAppliDialog(string.Format (TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), LV_MIN, LV_MAX ),
				                       SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0.0f ); 
				return;
			}
			
			if (int.Parse(InputSearchField.Text) > LV_MAX) {
				// 入力した値を元に戻す
				InputSearchField.Text = searchStr;
				InputSearchField.Update();
				
				DialogManager dialog = DialogManager.Instance;
				dialog.CallAppliDialog(string.Format (TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), LV_MIN, LV_MAX ),
				                       SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0.0f ); 
				return;
			}
			searchStr = InputSearchField.Text;
		} else {
			// Other modes store the cleaned text without further checks.
			searchStr = InputSearchField.Text;
		}
		
		Debug.Log("Input:" + searchStr);
	}
	
	public void ClickSearchButton_OK() {
		// A second tap while a request is pending is ignored; each failed check below clears the
		// flag so the user can try again.
		if ( isPushButton ) return;
		isPushButton = true;
		
		DialogManager dialog = DialogManager.Instance;
		
		string search = null;
		
		if ( searchType == SEARCH_TYPE.NAME ) {
			if (string.IsNullOrEmpty(searchStr)) {
				dialog.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INPUT_NAME"),
				                       SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0.0f );
				isPushButton = false;
				return;
			} else {
				search = searchStr;
			}
		} else if ( searchType == SEARCH_TYPE.TOWN ) {
			// hometownId is 0 after an area change until a town is picked, so this forces a town
			// choice.
			if ( hometownId == 0 ) {
				dialog.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_SELECT_HOMETOWN"),
				                       SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0.0f );
				isPushButton = false;
				return;
			} else {
				search = hometownId.ToString();
			}
		} else {
			// The level checks are repeated here on searchStr itself, the value that is actually
			// sent.
			if (string.IsNullOrEmpty(searchStr)) {
				dialog.CallAppliDialog(TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL"),
				                       SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0.0f );
				isPushButton = false;
				return;
			} else {
				// レベルの下限と上限
				int LV_MIN = 1;
				int LV_MAX = DataBase.ManagerBase<ClubLevelDataManager,ClubLevelData>.GetInstance().LevelMax;
				
				// ユーザーが入力した値
				double	num;
				
				// 数字以外の文字が含まれている場合
				if (!double.TryParse(searchStr,System.Globalization.NumberStyles.Any,null,out num)) {
					dialog.CallAppliDialog(string.Format (TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), LV_MIN, LV_MAX ),
					                       SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0.0f ); 
					isPushButton = false;
					return;
				}
				
				if (int.Parse(searchStr) < LV_MIN) {
					dialog.CallAppliDialog(string.Format (TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), LV_MIN, LV_MAX ),
					                       SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0.0f ); 
					isPushButton = false;
					return;
				}
				
				if (int.Parse(searchStr) > LV_MAX) {
					dialog.CallAppliDialog(string.Format (TextDataManager.Change("C_FRIEND_MESSAGE_ERROR_INPUT_LEVEL_NOTNUMBER"), LV_MIN, LV_MAX ),
					                       SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0.0f ); 
					isPushButton = false;
					return;
				}
				
				search = searchStr;
			}
		}

		FD_FriendDataManager dataManager = FD_FriendDataManager.GetInstance();
		if( dataManager != null ) {
			// The mode's enum value is sent as the search type, and the key is the name text, the
			// hometown id as text, or the level text. The flag stays set until CallbackSearch
			// clears it.
			dataManager.GetFriendCandidates( this.CallbackSearch, ((int)searchType), search );
		}
	}

	public void ClickSearchButton_Cancel() {
		// Shared by the cancel button and the escape handler. It does nothing while a search is
		// pending, and setting the flag blocks further OK or cancel presses.
		if( isPushButton == false ) {
			isPushButton = true;
			CloseWindow();
		}
	}

	/// <summary>
	/// Handles the result of both candidate and invite searches: the scroll position is reset,
	/// success rebuilds the scene's search list with a not-found notice when it is empty, and
	/// failure clears the stored results. The press flag is then always cleared and the dialog
	/// closed, even when the data manager is missing.
	/// </summary>
	private void CallbackSearch( FD_FriendDataManager.RESULT _result )
	{
		scene.searchScrollPos = 0f;

		Debug.Log( "CallbackSearch " + _result );

		FD_FriendDataManager dataManager = FD_FriendDataManager.GetInstance();
		
		if( dataManager != null ) {
			if ( _result == FD_FriendDataManager.RESULT.SUCCESS ) {
				scene.SetupSearchList();

				if( dataManager.GetSearchDataArray().Length == 0 ) {
					DialogManager dialog = DialogManager.Instance;
					dialog.CallAppliDialog( TextDataManager.Change("C_FRIEND_MESSAGE_SEARCH_NOT_FOUND"),
					                       SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null, 0.0f );
				}
			}
			else {
				dataManager.searchDataList.Clear();
				CloseWindow();
			}
		}
		
		isPushButton = false;
		CloseWindow();
	}

	/// <summary>
	/// Same result handling as CallbackSearch, but it leaves the dialog open and does not change
	/// the scroll position or the press flag.
	/// </summary>
	private void CallbackSearchMatchStats( FD_FriendDataManager.RESULT _result )
	{
		FD_FriendDataManager dataManager = FD_FriendDataManager.GetInstance();
		if( dataManager != null ) {
			if ( _result == FD_FriendDataManager.RESULT.SUCCESS ) {
				scene.SetupSearchList();
				
				if( dataManager.GetSearchDataArray().Length == 0 ) {
					DialogManager dialog = DialogManager.Instance;
					dialog.CallAppliDialog( TextDataManager.Change("C_FRIEND_MESSAGE_SEARCH_NOT_FOUND"),
					                       SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null, 0.0f );
				}
			}
			else {
				dataManager.searchDataList.Clear();
			}
		}

	}

	/// <summary>
	/// Picking an area rebuilds the town list, which clears hometownId until OnChoiceTown runs.
	/// </summary>
	public void OnChoiceArea() {
		Debug.LogWarning("OnChoiceArea");
		areaId = (int)((IEZDragDrop)areaChoice.list.SelectedItem).Data;
		UpdateTownList();
	}
	
	public void OnChoiceTown() {
		Debug.LogWarning("OnChoiceTown");
		// The selected item's Data holds the hometown id.
		hometownId = (int)((IEZDragDrop)townChoice.list.SelectedItem).Data;
	}

	/// <summary>
	/// Points the town list generator at areaId and refreshes the choice button. It then clears
	/// hometownId and returns the id it held before.
	/// </summary>
	private int UpdateTownList() {
		Debug.LogWarning("UpdateTownList");
		CreateClubTownListGenerator townListGenerator = townChoice.list.GetComponent<CreateClubTownListGenerator>() as CreateClubTownListGenerator;
		townListGenerator.SetArea(areaId);
		townChoice.UpdateButton();
		int tmp = hometownId;
		hometownId = 0;
		
		return tmp;
	}
}
