/*
 * Shows one other user's profile in a modal window and lets the player act on the friendship:
 * send, cancel, accept or decline a request, remove a friend, send a greeting, or open the present
 * screen. A caller fills the labels with SetUserData and then calls OpendWindow, which shows the
 * window, picks buttons from the friend state and stores the callback. Each friendship button sets
 * isPushButton to block repeat taps and asks FD_FriendDataManager to act. The server's answer is
 * shown in a dialog, and when that dialog closes a RESULT is recorded and CloseWindow hands
 * friendData and that RESULT to the caller. The greeting and present flows open child views and
 * leave this window open afterward.
 */
using UnityEngine;
using System;

/// <summary>
/// MonoBehaviour on the window's root object; its public fields are scene references set in the
/// Inspector, and OnClickPresentButton looks up mPanelManager, mTabButtonGroup and mUiCamera itself
/// when they are left null.
/// </summary>
public class FD_UserDetailedInfoView : MonoBehaviour {
	//
	// public
	//

	// callback
	public delegate void Callback( FriendData _data, RESULT _result );

	/// <summary>
	/// Outcome passed to the Callback by CloseWindow; OpendWindow resets it to NONE, so closing
	/// with the back button or escape reports NONE unless a greeting was sent first.
	/// </summary>
	public enum RESULT
	{
		NONE = 0,			//何もしていない
		INVITING,			//フレンド申請を送った
		CANCEL_INVITING,	//フレンド申請をキャンセルした
		ACCEPT_INVITED,		//フレンド申請を許可した
		CANCEL_INVITED,		//フレンド申請を拒否した
		REMOVE,				//フレンド解除をした
		GREETING,			//ごあいさつを送った
	}
	
	
	/// <summary>
	/// Stored in viewType and passed back to SetupButtons after the present screen returns; the
	/// buttons actually shown are chosen from friendData's FriendState.
	/// </summary>
	public enum VIEW_TYPE{
		NORMAL = 0,	// 通常（フレンドボタンなし）
		FRIEND,		// フレンド
		SEARCH,		// 検索
		PROPOSE,	// 申請
		INVITING,	// 申請中（相手にOK/NGされることはない）
		GREETING,	// ごあいさつ
		PRESENT,    // プレゼント
		NPC,        		// NPC
	};

	//
	// private
	//

	private FriendData		friendData;

	/// <summary>
	/// Renderer-based images: SetUserData writes loaded textures into their materials and OnDestroy
	/// clears them again.
	/// </summary>
	public GameObject		emblemView;
	public GameObject		clubHouseView;
	/// <summary>
	/// Text labels filled by SetUserData; OnDestroy clears each one's material through labelDelete.
	/// </summary>
	public Label			nameView;
	public Label			levelView;
	public Label			hometownView;
	public Label			leagueView;
	public Label	 		supporterView;
	public Label			commentView;
	/// <summary>
	/// Action buttons: SetupButtons hides all of them first, then shows only the set that matches
	/// the current FriendState.
	/// </summary>
	public GameObject		buttonFriendApply;
	public GameObject		buttonFriendApplyCancel;
	public GameObject		buttonFriendRemove;
	public GameObject		buttonPresent;
	public GameObject		buttonGreeting;
	public GameObject		buttonFriendApproval_OK;
	public GameObject		buttonFriendApproval_NG;
	/// <summary>
	/// Shows the already-greeted text; SetupButtons sets it on each call, and CallbackGreeting sets
	/// it after a greeting is sent.
	/// </summary>
	public Label			labelGreeted;

	/// <summary>
	/// Prefab for the greeting dialog; OnClickGreetingButton creates one instance per tap and
	/// CallbackGreeting destroys it.
	/// </summary>
	public FD_GreetingView	greetingViewPrefab;
	private FD_GreetingView	greetingView = null;

	// BG
	public GameObject		prefabBG;
	/// <summary>
	/// Destroyed by CloseWindow together with the screen mask.
	/// </summary>
	private GameObject		objectBG = null;
	// Screen Mask
	public GameObject		prefabScreenMask;
	/// <summary>
	/// Created again by each OpendWindow as a child of this view and destroyed by CloseWindow, so
	/// every open gets its own mask.
	/// </summary>
	private GameObject		objectScreenMask = null;

	/// <summary>
	/// Written by the dialog callbacks and by CallbackGreeting, and read once when CloseWindow
	/// invokes the callback.
	/// </summary>
	private RESULT			result = RESULT.NONE;
	/// <summary>
	/// Written only by CallBackFriendPropose; CallbackDialogFriendPropose turns true into
	/// RESULT.INVITING and false into RESULT.NONE.
	/// </summary>
	private bool			removeFlag = false;

	/// <summary>
	/// Caller's completion handler from OpendWindow; CloseWindow invokes it with friendData and
	/// result when it is non-null.
	/// </summary>
	private Callback		callback;

	/// <summary>
	/// Double-tap guard: each handler returns early while it is set, sets it when its flow starts,
	/// and clears it when that flow ends. CloseWindow leaves it as it is, so OpendWindow resets it
	/// for the next open.
	/// </summary>
	private bool		isPushButton = false;

	/// <summary>
	/// Kept so the present flow can rebuild the same buttons when this view is shown again.
	/// </summary>
	public VIEW_TYPE viewType = VIEW_TYPE.FRIEND;

    /// <summary>
    /// Instantiated by OnClickPresentButton under mPanelManager and destroyed when the present
    /// screen reports that it has finished.
    /// </summary>
    public GameObject mPresentPrefab;		// プレゼントシーンのプレハブ

    /// <summary>
    /// Used by CloseWindow to return to the initial panel when a StatsScene exists, and by the
    /// present flow to remember and restore the current panel.
    /// </summary>
    public UIPanelManager mPanelManager;

    // Presentシーンのために追加
    public Camera mUiCamera;		// カメラ
    /// <summary>
    /// Footer tab group that the present flow hides while the present screen is up and shows again
    /// afterward; found by the name "TabButtonGroup" when it is not assigned.
    /// </summary>
    public GameObject mTabButtonGroup;

	//--------------------------------------------------------------------------
	/*
	 * Awake.
	 */
	//--------------------------------------------------------------------------
	void Awake()
	{
	}
	
	//--------------------------------------------------------------------------
	/*
	 * Use this for initialization.
	 */
	//--------------------------------------------------------------------------
	void Start()
	{
	}
	
	//--------------------------------------------------------------------------
	/*
	 * Update is called once per frame.
	 */
	//--------------------------------------------------------------------------
	void Update()
	{
	}
	
	//--------------------------------------------------------------------------
	/*
	 * Destroy.
	 */
	//--------------------------------------------------------------------------
	void OnDestroy()
	{
		// Clears the texture before dropping the material, so the destroyed view keeps no
		// reference to the emblem image that SetUserData loaded.
		if( emblemView != null && emblemView.renderer != null )
		{
			if( emblemView.renderer.material != null )
			{
				emblemView.renderer.material.mainTexture = null;
			}
			emblemView.renderer.material = null;
		}
		// Same clearing for the club house background that SetUserData loads through
		// ClubLevelData.LoadBackground.
		if( clubHouseView != null && clubHouseView.renderer != null )
		{
			if( clubHouseView.renderer.material != null )
			{
				clubHouseView.renderer.material.mainTexture = null;
			}
			clubHouseView.renderer.material = null;
		}

		// Each label is cleared the same way through labelDelete, which skips labels that are null
		// or have no renderer or material.
		labelDelete( nameView );
		labelDelete( levelView );
		labelDelete( hometownView );
		labelDelete( leagueView );
		labelDelete( supporterView );
		labelDelete( commentView );
		labelDelete( labelGreeted );
	}
	
	/// <summary>
	/// Detaches the texture and material from one label's renderer; the three-part null check makes
	/// it a no-op for missing labels, renderers or materials.
	/// </summary>
	private void labelDelete( Label in_label )
	{
		if( in_label != null && in_label.renderer != null && in_label.renderer.material != null )
		{
			if( in_label.renderer.material.mainTexture != null )
			{
				in_label.renderer.material.mainTexture = null;
			}
			in_label.renderer.material = null;
		}
	}

	//--------------------------------------------------------------------------
	/**
	   ユーザ詳細表示画面を開く
	   
	   @param <_type>	表示用のデータ構築時に利用するプロフィールタイプ
	   @param <_callback>	格納先
	 */
	//--------------------------------------------------------------------------
	public void OpendWindow( VIEW_TYPE _type, Callback _callback )
	{
		// Registers the close handler so the escape/back key closes this window; CloseWindow
		// removes it again with RemoveIfContain.
		EscapeHandler.Instance.Push( OnClickCloseButton );
		
		// Add ScreenMask
		objectScreenMask = UnityEngine.Object.Instantiate( prefabScreenMask ) as GameObject;
		// Parenting the mask to this view keeps it inside the window's hierarchy until CloseWindow
		// destroys it.
		objectScreenMask.transform.parent = this.transform;
		
		// Every visibility change in this class is made in two steps, a DeactivateChildren call
		// and SetActiveRecursively, each given the same flag.
		GameStateManager.DeactivateChildren( this.gameObject, true );
		this.gameObject.SetActiveRecursively( true );
		
		// common
		viewType = _type;
		// SetupButtons reads friendData, so SetUserData must come before OpendWindow; if
		// friendData is still null, every button stays hidden and the greeted label is empty.
		SetupButtons( viewType );
		// Resets the per-open state, because CloseWindow leaves result, isPushButton and
		// removeFlag as they were at the last close.
		result = RESULT.NONE;
		callback = _callback;
		isPushButton = false;
		removeFlag = false;
		
		Debug.Log ("viewType:" + viewType);
	}
	
	public void CloseWindow()
	{
		// Unregisters the escape handler before tearing down, so another escape press cannot reach
		// this closed window.
		EscapeHandler.Instance.RemoveIfContain( OnClickCloseButton );
		// Destroys the mask created by OpendWindow, together with the background object.
		GameObject.Destroy( objectScreenMask );
		GameObject.Destroy( objectBG );
		
		GameStateManager.DeactivateChildren( this.gameObject, false );
		this.gameObject.SetActiveRecursively( false );
        // When a StatsScene is present, the panel manager is sent back to its initial panel before
        // the caller is told the window closed.
        StatsScene statsScene = GameObject.FindObjectOfType(typeof(StatsScene)) as StatsScene;
        bool IsStatsScene = statsScene != null;
        if (IsStatsScene)
        {
            mPanelManager.BringIn(mPanelManager.initialPanel);
        }

		// The caller receives the shared friendData and the last recorded result, for example
		// REMOVE after a completed friend removal.
		if (callback != null) {
		    callback( friendData, result );
		}
	}
	
	/// <summary>
	/// Rebuilds the button set: every action button is hidden, then one set is shown according to
	/// friendData.FriendState, and labelGreeted is set last from the greeting state.
	/// </summary>
	public void SetupButtons( VIEW_TYPE _type )
	{
		// Hiding everything first means a later call after the state changes cannot leave buttons
		// from the previous state showing.
		GameStateManager.DeactivateChildren( buttonFriendApply.gameObject, false );
		GameStateManager.DeactivateChildren( buttonFriendRemove.gameObject, false );
		GameStateManager.DeactivateChildren( buttonFriendApplyCancel.gameObject, false );
		buttonFriendApply.gameObject.SetActiveRecursively( false );
		buttonFriendRemove.gameObject.SetActiveRecursively( false );
		buttonFriendApplyCancel.gameObject.SetActiveRecursively( false );
		
		GameStateManager.DeactivateChildren( buttonPresent.gameObject, false );
		GameStateManager.DeactivateChildren( buttonGreeting.gameObject, false );
		buttonPresent.gameObject.SetActiveRecursively( false );
		buttonGreeting.gameObject.SetActiveRecursively( false );
		
		GameStateManager.DeactivateChildren( buttonFriendApproval_OK.gameObject, false );
		GameStateManager.DeactivateChildren( buttonFriendApproval_NG.gameObject, false );
		buttonFriendApproval_OK.gameObject.SetActiveRecursively( false );
		buttonFriendApproval_NG.gameObject.SetActiveRecursively( false );
		
		// Stays empty unless a branch below finds that a greeting was already sent, so
		// labelGreeted is cleared in every other case.
		string str = string.Empty;

		Debug.Log ("SetupButtons:"+_type);
		// A null friendData skips the switch, leaving all buttons hidden and the label empty.
		if( friendData != null ) {
			bool isGreeting = false;
			// Asks the logged-in user's data whether this friend's id has already been greeted;
			// the greeting button is shown only while this is false.
			isGreeting = GameStateManager.UserData.Value.IsGreeting( friendData.UserData.id );

			Debug.Log (friendData.FriendState);
			// STATUS_NPC and any other state without a case leave every button hidden.
			switch( friendData.FriendState ) {
			// No relation yet: shows the request button, plus the greeting button until a greeting
			// has been sent.
			case FriendData.STATE.NONE:
			case FriendData.STATE.STATUS_INITIAL:
				GameStateManager.DeactivateChildren( buttonFriendApply.gameObject, true );
				// The greeting button gets the negated flag: shown when not yet greeted, hidden
				// with the greeted text when greeted.
				GameStateManager.DeactivateChildren( buttonGreeting.gameObject, !isGreeting );
				buttonFriendApply.gameObject.SetActiveRecursively( true );
				buttonGreeting.gameObject.SetActiveRecursively( !isGreeting );
				if( isGreeting == true ) {
					str = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
				}
				break;

			// Existing friend: shows remove and present, plus greeting until one has been sent.
			case FriendData.STATE.STATUS_FRIEND:
				GameStateManager.DeactivateChildren( buttonFriendRemove.gameObject, true );
				GameStateManager.DeactivateChildren( buttonGreeting.gameObject, !isGreeting );
				GameStateManager.DeactivateChildren( buttonPresent.gameObject, true );
				buttonFriendRemove.gameObject.SetActiveRecursively( true );
				buttonGreeting.gameObject.SetActiveRecursively( !isGreeting );
				buttonPresent.gameObject.SetActiveRecursively( true );
                // The NX_DISABLE_GIFT game constant, defaulting to false, hides the present button
                // again right after it was shown.
                if (Settings.Instance.IsEnableOnGameConstant("NX_DISABLE_GIFT", false))
                {
                    GameStateManager.DeactivateChildren(buttonPresent.gameObject, false);
                    buttonPresent.gameObject.SetActiveRecursively(false);
                }
				if( isGreeting == true ) {
					str = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
				}
				break;
				
			// The other user sent a request: only the accept and decline buttons are shown, with
			// no greeting button and no greeted text.
			case FriendData.STATE.STATUS_INVITED:
				GameStateManager.DeactivateChildren( buttonFriendApproval_OK.gameObject, true );
				GameStateManager.DeactivateChildren( buttonFriendApproval_NG.gameObject, true );
				buttonFriendApproval_OK.gameObject.SetActiveRecursively( true );
				buttonFriendApproval_NG.gameObject.SetActiveRecursively( true );
				break;

			// The player sent a request: shows the cancel-request button, plus greeting until one
			// has been sent.
			case FriendData.STATE.STATUS_INVITING:
				GameStateManager.DeactivateChildren( buttonFriendApplyCancel.gameObject, true );
				GameStateManager.DeactivateChildren( buttonGreeting.gameObject, !isGreeting );
				buttonFriendApplyCancel.gameObject.SetActiveRecursively( true );
				buttonGreeting.gameObject.SetActiveRecursively( !isGreeting );
				if( isGreeting == true ) {
					str = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
				}
				break;
			}
		}
		// Written unconditionally so the label always matches the branch above, including the
		// empty case.
		labelGreeted.Text = str;
	}
	
	//--------------------------------------------------------------------------
	/**
	   ユーザデータを再構築する
	   
	   @param <_data>	ユーザデータ
	 */
	//--------------------------------------------------------------------------
	public void SetUserData( FriendData _data )
	{
		// _data must be non-null because its UserData is read on the next line; a null UserData is
		// tolerated and leaves every label as it was.
		friendData = _data;
		UserData userData = friendData.UserData;
		
		if( userData != null ) {

			// NPC profiles show a dash in place of league, hometown and supporter count, get a
			// fixed background id and an empty comment.
			bool isNPC = (friendData.FriendState == FriendData.STATE.STATUS_NPC)? true: false;

			// Prefixed to the league, hometown and supporter texts so the three rows share the
			// same leading separator.
			string separator = TextDataManager.Change( "C_TOP_LABEL_SEPARATOR" );
			string str = string.Empty;
			nameView.Text = userData.club_name;
			// For example, level 12 is shown as "Lv.12".
			levelView.Text = "Lv." + userData.level;
			
			// The league name comes from LeagueDataManager by league_id for real users only.
			if( isNPC == false ) {
				str = LeagueDataManager.Get( userData.league_id ).name;
			} else {
				str = "−";
			}
			leagueView.Text = separator + str;
			if( isNPC == false ) {
				str = string.Empty;
				// A hometown_id of 0, or an id with no HometownData, leaves the hometown text
				// empty after the separator.
				if( userData.hometown_id != 0 ) {
					HometownData homwtownData = HometownDataManager.Get( userData.hometown_id );
					if( homwtownData != null ) {
						str = homwtownData.name;
					}
				}
			} else {
				str = "−";
			}
			hometownView.Text = separator + str;

			// NPCなので
			if( isNPC == false ) {
				str = userData.supporter_cnt.ToString();
			} else {
				str = "−";
			}
			// The count, or the NPC dash, is put into a localized format string before the
			// separator is added.
			str = string.Format (TextDataManager.Change ("C_TOP_LABEL_SUPPORTER_VALUE"), str );
			supporterView.Text = separator + str;
			
			// エンブレム
			if( userData.emblem_id > 0 ) {
				EmblemData emblemData = EmblemDataManager.Get(userData.emblem_id);
				emblemView.renderer.material.mainTexture = emblemData.LoadIcon();
			}
			
			// クラブハウス
			int backgroundId = 1;
			// Real users take the background id from their club level data; NPCs use the fixed id
			// 1.
			if( isNPC == false ) {
				backgroundId = userData.clubLevelData.background_id;
			} else {
				// NPCは決め打ち
				backgroundId = 1;
			}
			clubHouseView.gameObject.renderer.material.mainTexture = ClubLevelData.LoadBackground( backgroundId );
			
			// ひとこと
			if( isNPC == false ) {
				// The comment line is built by the user data itself; NPCs get an empty comment.
				str = userData.CreateClubPhrase();
			} else {
				str = string.Empty;
			}
			commentView.Text = str;
		}
	}
	
	//--------------------------------------------------------------------------
	/*
	 * 戻るボタン
	 */
	//--------------------------------------------------------------------------
	private void OnClickCloseButton()
	{
		// The click sound plays even when the guard below drops a repeated tap.
		Sound.PlaySe( LabelButton.DEFAULT_SE_CLICK );
		
		// Closing only once per open: a second tap or escape press is ignored until OpendWindow
		// resets the flag.
		if( isPushButton == true ) return;
		isPushButton = true;
		
		CloseWindow();
	}

	
	// フレンド申請ボタン：押下
	private void OnClickFriendProposeButton()
	{
		// Any flow already in progress blocks a new request.
		if( isPushButton == true )
		{
			return;
		}
		isPushButton = true;

		FD_FriendDataManager friendDataManager = FD_FriendDataManager.GetInstance();
		if ( friendDataManager != null ) {
			// Sends the friend request for the shown user; CallBackFriendPropose receives the
			// server's answer.
			friendDataManager.ProposeFriendships (friendData.UserData.id, new FD_FriendDataManager.Callback( CallBackFriendPropose ) );
		}
	}

	//-------------------------------------------------------
	/**
	   フレンド申請のDB申請結果WebAPI
	 */
	//-------------------------------------------------------
	private void CallBackFriendPropose( FD_FriendDataManager.RESULT _result )
	{
		// Maps each server result to a dialog message and sets removeFlag; every dialog ends in
		// CallbackDialogFriendPropose, which turns removeFlag into the reported RESULT.
		DialogManager dialogManager = DialogManager.Instance;
		// Request accepted by the server: the dialog confirms it and the window reports INVITING.
		if ( _result == FD_FriendDataManager.RESULT.COMPLETE ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_COMPLETE_INVITING" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Infomation
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendPropose
			                              , 0, -1 );
			// True makes CallbackDialogFriendPropose report INVITING, so the caller gets INVITING
			// once this dialog closes.
			removeFlag = true;
		}
		else if ( _result == FD_FriendDataManager.RESULT.INVITER_OVER ) {
			UserData userData = GameStateManager.UserData.Value;
			// The message shows the player's total of friends plus sent and received requests, for
			// example 20 + 3 + 2 = 25.
			int totalCount = userData.friend_count + userData.friend_inviting_count + userData.friend_invited_count;
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITER_OVER" ), totalCount );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendPropose
			                              , 0, -1 );
			// The player's own limit is full, so nothing changed and the caller gets RESULT.NONE.
			removeFlag = false;
		}
		else if ( _result == FD_FriendDataManager.RESULT.TARGET_OVER ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_TARGET_OVER" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendPropose
			                              , 0, -1 );
			// Each remaining error also sets removeFlag, so those cases are reported as INVITING
			// when the dialog closes.
			removeFlag = true;
		}
		else if ( _result == FD_FriendDataManager.RESULT.ALREADY_INVITING ) {
			string msg = TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY" );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendPropose
			                              , 0, -1 );
			removeFlag = true;
		}
		else if ( _result == FD_FriendDataManager.RESULT.ALREADY_INVITED ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendPropose
			                              , 0, -1 );
			removeFlag = true;
		}
		else if ( _result == FD_FriendDataManager.RESULT.ALREADY_FRIEND ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendPropose
			                              , 0, -1 );
			removeFlag = true;
		}
		else if ( _result == FD_FriendDataManager.RESULT.NOT_FRIEND ) {
			// This branch leaves removeFlag as it was, which is false after OpendWindow, so the
			// window reports NONE.
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_NOT_FRIEND" ), friendData.UserData.club_name );
			// [ST-3226] エラーメッセージを表示してメニュー画面に戻る
			dialogManager.CallAppliDialog( msg, 
			                              SystemDialog.AppearanceType.Warning, 
			                              SystemDialog.ButtonType.Ok, 
			                              CallbackDialogFriendPropose,
			                              0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.INVALID_STATE ) {
			string msg = TextDataManager.Change( "C_FRIEND_MESSAGE_FAILED_INVITING" );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendPropose
			                              , 0, -1 );
			removeFlag = true;
		}
		else {
			// Any other result shows no dialog and only releases the guard, leaving the window
			// open for another tap.
			isPushButton = false;
		}
	}
	
	//-------------------------------------------------------
	/**
	   フレンド申請の申請完了ダイアログコールバック
	 */
	//-------------------------------------------------------
	private void CallbackDialogFriendPropose( Dialog dialog, int _result )
	{
		// Runs when the player dismisses any dialog from CallBackFriendPropose; it picks the
		// RESULT from removeFlag and then closes the window.
		isPushButton = false;

		// For example, ALREADY_FRIEND left removeFlag true, so the caller is told INVITING.
		if ( removeFlag == true ) {
			result = RESULT.INVITING;
		}
		else {
			result = RESULT.NONE;
		}
		CloseWindow();
	}

	// フレンド申請キャンセルボタン：押下
	private void OnClickFriendProposeCancelButton()
	{
		if( isPushButton == true )
		{
			return;
		}
		isPushButton = true;
		
		FD_FriendDataManager friendDataManager = FD_FriendDataManager.GetInstance();
		if ( friendDataManager != null ) {
			// Withdraws the request already sent to this user; CallBackFriendProposeCancel
			// receives the answer.
			friendDataManager.ProposeCancelFriendships (friendData.UserData.id, new FD_FriendDataManager.Callback( CallBackFriendProposeCancel ) );
		}
	}
	
	//-------------------------------------------------------
	/**
	   フレンド申請のDBキャンセル申請結果WebAPI
	 */
	//-------------------------------------------------------
	private void CallBackFriendProposeCancel( FD_FriendDataManager.RESULT _result )
	{
		DialogManager dialogManager = DialogManager.Instance;
		// Every branch here, success or error, routes to CallbackDialogFriendProposeCancel; no
		// flag is set.
		if ( _result == FD_FriendDataManager.RESULT.COMPLETE ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_COMPLETE_INVITING_CANCEL" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Infomation
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeCancel
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.INVITER_OVER ) {
			UserData userData = GameStateManager.UserData.Value;
			// Same total as in the request flow: friends plus sent and received requests.
			int totalCount = userData.friend_count + userData.friend_inviting_count + userData.friend_invited_count;
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITER_OVER" ), totalCount );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeCancel
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.TARGET_OVER ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_TARGET_OVER" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeCancel
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.ALREADY_INVITING ) {
			string msg = TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY" );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeCancel
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.ALREADY_INVITED ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeCancel
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.ALREADY_FRIEND ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeCancel
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.NOT_FRIEND ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_NOT_FRIEND" ), friendData.UserData.club_name );
			// [ST-3226] エラーメッセージを表示してメニュー画面に戻る
			dialogManager.CallAppliDialog( msg, 
			                              SystemDialog.AppearanceType.Warning, 
			                              SystemDialog.ButtonType.Ok, 
			                              CallbackDialogFriendProposeCancel,
			                              0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.INVALID_STATE ) {
			string msg = TextDataManager.Change( "C_FRIEND_MESSAGE_FAILED" );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeCancel
			                              , 0, -1 );
		}
		else {
			// An unlisted result only releases the guard and keeps the window open.
			isPushButton = false;
		}
	}
	
	//-------------------------------------------------------
	/**
	   フレンド申請キャンセルの申請完了ダイアログコールバック
	 */
	//-------------------------------------------------------
	private void CallbackDialogFriendProposeCancel( Dialog _dialog, int _result )
	{
		// Every dialog from CallBackFriendProposeCancel ends here, so the caller receives
		// CANCEL_INVITING whichever message was shown.
		isPushButton = false;
		result = RESULT.CANCEL_INVITING;
		CloseWindow();
	}


	//--------------------------------------------------------------------------
	/*
	 * フレンド解除
	 */
	//--------------------------------------------------------------------------
	private void OnClickFriendCancelButton()
	{
		if( isPushButton == true )
		{
			return;
		}
		isPushButton = true;
		
		DialogManager dialogManager = DialogManager.Instance;
		// Removing a friend is confirmed first with a Yes/No dialog naming the club; the server
		// call is made only after Yes.
		dialogManager.CallAppliDialog( string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_CHECK_REMOVE" ), friendData.UserData.club_name )
		                              , SystemDialog.AppearanceType.Confirm
		                              , SystemDialog.ButtonType.YesNo
		                              , CallbackDialogCheckFriendCancel
		                              , 0, -1 );
	}

	//-------------------------------------------------------
	/**
	   フレンド解除確認ダイアログコールバック
	 */
	//-------------------------------------------------------
	private void CallbackDialogCheckFriendCancel( Dialog _dialog, int _result )
	{
		// Only the value 1 is treated as Yes; any other value releases the guard and leaves the
		// friendship untouched.
		if ( _result == 1 ) { // YES
			FD_FriendDataManager friendDataManager = FD_FriendDataManager.GetInstance();
			if ( friendDataManager != null ) {
				friendDataManager.CancelFriendships (friendData.UserData.id, new FD_FriendDataManager.Callback( CallBackFriendCancel ) );
			}
		}
		else { // NO
			isPushButton = false;
		}
	}

	//-------------------------------------------------------
	/**
	   フレンド解除のDB申請結果WebAPI
	 */
	//-------------------------------------------------------
	private void CallBackFriendCancel( FD_FriendDataManager.RESULT _result )
	{
		DialogManager dialogManager = DialogManager.Instance;
		// Every dialog here leads to CallbackDialogFriendCancel, which reports REMOVE.
		if ( _result == FD_FriendDataManager.RESULT.COMPLETE ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_COMPLETE_REMOVE" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Infomation
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendCancel
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.INVITER_OVER ) {
			UserData userData = GameStateManager.UserData.Value;
			int totalCount = userData.friend_count + userData.friend_inviting_count + userData.friend_invited_count;
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITER_OVER" ), totalCount );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendCancel
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.TARGET_OVER ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_TARGET_OVER" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok, CallbackDialogFriendCancel
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.ALREADY_INVITING ) {
			string msg = TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY" );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok, CallbackDialogFriendCancel
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.ALREADY_INVITED ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendCancel
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.ALREADY_FRIEND ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendCancel
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.NOT_FRIEND ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_NOT_FRIEND" ), friendData.UserData.club_name );
			// [ST-3226] エラーメッセージを表示してメニュー画面に戻る
			dialogManager.CallAppliDialog( msg, 
			                              SystemDialog.AppearanceType.Warning, 
			                              SystemDialog.ButtonType.Ok, 
			                              CallbackDialogFriendCancel,
			                              0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.INVALID_STATE ) {
			string msg = TextDataManager.Change( "C_FRIEND_MESSAGE_FAILED" );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok, CallbackDialogFriendCancel
			                              , 0, -1 );
		}
		else {
			// An unlisted result only releases the guard and keeps the window open.
			isPushButton = false;
		}
	}

	/// <summary>
	/// Runs when any removal result dialog closes; it records REMOVE and closes the window.
	/// </summary>
	private void CallbackDialogFriendCancel( Dialog _dialog, int _result )
	{
		isPushButton = false;
		result = RESULT.REMOVE;
		CloseWindow();
	}
	
	// 申請承認ボタン：押下
	private void OnClickFriendProposeAcceptButton()
	{
		if( isPushButton == true )
		{
			return;
		}
		isPushButton = true;
		
		FD_FriendDataManager friendDataManager = FD_FriendDataManager.GetInstance();
		if ( friendDataManager != null ) {
			// Accepts the request this user sent; CallBackFriendProposeAccept receives the answer.
			friendDataManager.AcceptFriendshipProposals (friendData.UserData.id, new FD_FriendDataManager.Callback( CallBackFriendProposeAccept ) );
		}
	}
	
	//-------------------------------------------------------
	/**
	   フレンド承認のDB申請結果WebAPI
	 */
	//-------------------------------------------------------
	private void CallBackFriendProposeAccept( FD_FriendDataManager.RESULT _result )
	{
		DialogManager dialogManager = DialogManager.Instance;
		// All listed results show a dialog that ends in CallbackDialogFriendProposeAccept.
		if ( _result == FD_FriendDataManager.RESULT.COMPLETE ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_COMPLETE_INVITED_ACCEPT" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Infomation
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeAccept
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.INVITER_OVER ) {
			UserData userData = GameStateManager.UserData.Value;
			int totalCount = userData.friend_count + userData.friend_inviting_count + userData.friend_invited_count;
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITER_OVER" ), totalCount );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeAccept
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.TARGET_OVER ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_TARGET_OVER" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeAccept
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.ALREADY_INVITING ) {
			string msg = TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY" );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeAccept
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.ALREADY_INVITED ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeAccept
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.ALREADY_FRIEND ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeAccept
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.NOT_FRIEND ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_NOT_FRIEND" ), friendData.UserData.club_name );
			// [ST-3226] エラーメッセージを表示してメニュー画面に戻る
			dialogManager.CallAppliDialog( msg, 
			                              SystemDialog.AppearanceType.Warning, 
			                              SystemDialog.ButtonType.Ok, 
			                              CallbackDialogFriendProposeAccept,
			                              0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.INVALID_STATE ) {
			string msg = TextDataManager.Change( "C_FRIEND_MESSAGE_FAILED_INVITING" );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeAccept
			                              , 0, -1 );
		}
		else {
			// An unlisted result only releases the guard and keeps the window open.
			isPushButton = false;
		}
	}
	
	//-------------------------------------------------------
	/**
	   フレンド承認の申請完了ダイアログコールバック
	 */
	//-------------------------------------------------------
	private void CallbackDialogFriendProposeAccept( Dialog _dialog, int _result )
	{
		isPushButton = false;
		// Reached from every accept dialog, so ACCEPT_INVITED is reported after any of those
		// messages.
		result = RESULT.ACCEPT_INVITED;
		CloseWindow();
	}


	// 申請拒否ボタン：押下
	private void OnClickFriendProposeDeclineButton()
	{
		if( isPushButton == true )
		{
			return;
		}
		isPushButton = true;
		
		FD_FriendDataManager friendDataManager = FD_FriendDataManager.GetInstance();
		if ( friendDataManager != null ) {
			// Declines the request this user sent; CallBackFriendProposeDecline receives the
			// answer.
			friendDataManager.DeclineFriendshipProposals (friendData.UserData.id, new FD_FriendDataManager.Callback( CallBackFriendProposeDecline ) );
		}
	}
	
	//-------------------------------------------------------
	/**
	   フレンド承認拒否のDB申請結果WebAPI
	 */
	//-------------------------------------------------------
	private void CallBackFriendProposeDecline( FD_FriendDataManager.RESULT _result )
	{
		DialogManager dialogManager = DialogManager.Instance;
		// All listed results show a dialog that ends in CallbackDialogFriendProposeDecline.
		if ( _result == FD_FriendDataManager.RESULT.COMPLETE ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_COMPLETE_INVITED_DECLINE" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Infomation
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeDecline
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.INVITER_OVER ) {
			UserData userData = GameStateManager.UserData.Value;
			int totalCount = userData.friend_count + userData.friend_inviting_count + userData.friend_invited_count;
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITER_OVER" ), totalCount );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeDecline
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.TARGET_OVER ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_TARGET_OVER" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeDecline
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.ALREADY_INVITING ) {
			string msg = TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITING_ALREADY" );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeDecline
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.ALREADY_INVITED ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_INVITED_ALREADY" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeDecline
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.ALREADY_FRIEND ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_FRIEND_ALREADY" ), friendData.UserData.club_name );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeDecline
			                              , 0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.NOT_FRIEND ) {
			string msg = string.Format( TextDataManager.Change( "C_FRIEND_MESSAGE_ERROR_NOT_FRIEND" ), friendData.UserData.club_name );
			// [ST-3226] エラーメッセージを表示してメニュー画面に戻る
			dialogManager.CallAppliDialog( msg, 
			                              SystemDialog.AppearanceType.Warning, 
			                              SystemDialog.ButtonType.Ok, 
			                              CallbackDialogFriendProposeDecline,
			                              0, -1 );
		}
		else if ( _result == FD_FriendDataManager.RESULT.INVALID_STATE ) {
			string msg = TextDataManager.Change( "C_FRIEND_MESSAGE_FAILED_INVITING" );
			dialogManager.CallAppliDialog( msg
			                              , SystemDialog.AppearanceType.Warning
			                              , SystemDialog.ButtonType.Ok
			                              , CallbackDialogFriendProposeDecline
			                              , 0, -1 );
		}
		else {
			isPushButton = false;
		}
	}
	
	//-------------------------------------------------------
	/**
	   フレンド承認拒否の申請完了ダイアログコールバック
	 */
	//-------------------------------------------------------
	private void CallbackDialogFriendProposeDecline( Dialog _dialog, int _result )
	{
		isPushButton = false;
		// Reached from every decline dialog, so the caller receives CANCEL_INVITED.
		result = RESULT.CANCEL_INVITED;
		CloseWindow();
	}

	//--------------------------------------------------------------------------
	/*
	 * ごあいさつ
	 */
	//--------------------------------------------------------------------------
	private void OnClickGreetingButton()
	{
		if( isPushButton == true )
		{
			return;
		}
		isPushButton = true;

		// A new greeting view is created for each tap; CallbackGreeting destroys it and clears the
		// reference.
		greetingView = UnityEngine.Object.Instantiate( greetingViewPrefab ) as FD_GreetingView;
		// The greeting view is given the target user id and reports back through CallbackGreeting.
		greetingView.OpendWindow( friendData.UserData.id, CallbackGreeting );
	}
	
	//-------------------------------------------------------
	/**
	   ごあいさつのコールバック
	 */
	//-------------------------------------------------------
	public void CallbackGreeting( int _result )
	{
		Debug.Log( "CallbackGreeting" );

		// A non-zero result means the greeting went through; zero only tears down the greeting
		// view, and the buttons stay as they were.
		if( _result != 0 ) {
			// add greeting
			UserData userData = GameStateManager.UserData.Value;
			if( userData != null ) {
				// Records the greeting on the shown user's data under the player's id, so the
				// shared friendData also holds it.
				friendData.UserData.SetGreeting( userData.id );
			}

			// Updates the buttons directly in place of a SetupButtons call: the greeting button is
			// hidden and the greeted text is shown.
			GameStateManager.DeactivateChildren( buttonGreeting.gameObject, false );
			buttonGreeting.gameObject.SetActiveRecursively( false );
			labelGreeted.Text = TextDataManager.Change( "C_FRIEND_LABEL_GREETED" );

			result = RESULT.GREETING;
		}

		// The greeting view is destroyed whatever the result, and this window stays open.
		UnityEngine.Object.Destroy( greetingView.gameObject );
		greetingView = null;

		// Assets used by the greeting view can be released now that its instance is gone.
		Resources.UnloadUnusedAssets();
		
		// The guard is released last, after the greeting view has been destroyed.
		isPushButton = false;
	}

	//--------------------------------------------------------------------------
	/*
	 * プレゼント
	 */
	//--------------------------------------------------------------------------
	private void OnClickPresentButton()
	{
        //=============================================================================================
        // プレゼントリクエストリミット条件判定
        //=============================================================================================
		if( isPushButton == true )
		{
			return;
		}
		isPushButton = true;

		// データ取得
		UserData userData = GameStateManager.UserData.Value;
		// The first entry of TotalLoginData is used as the player's login-day count.
		int currentLoginDays = GameStateManager.TotalLoginData.Value[0];
		// Both thresholds come from game constants; a player must reach both before a present
		// request can be sent.
		int loginLimit = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("PRESENT_LIMIT_LOGIN_DAY").intValue;
		int levelLimit = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("PRESENT_LIMIT_CLUB_LEVEL").intValue;
		// For example, with limits of 7 days and level 10, a player with 5 days at level 15 is
		// refused because one condition fails.
		int currentClubLevel = userData.level;

		// プレゼントリクエスト送信条件を満たしていない場合
		if (currentLoginDays < loginLimit || currentClubLevel < levelLimit)
		{
		    // エラーダイアログを出して処理終了
		    string errMes = string.Format(TextDataManager.Change("C_PRESENT_LABEL_SEND_LIMIT_MESSAGE"), loginLimit, levelLimit);
		    // The refusal dialog's handler only releases the guard, so the profile window stays
		    // open and usable.
		    DialogManager dialogManager = DialogManager.Instance;
            dialogManager.CallAppliDialog(errMes, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result) { isPushButton = false; }, 0, -1);
		    return;
		}

        //=============================================================================================
        // Prefabから生成、リソース初期化
        //=============================================================================================
		if( mPanelManager == null ) {
			// Missing scene references are found at the first use: the panel manager by type, the
			// tab group and the camera by object name.
			mPanelManager = GameObject.FindObjectOfType(typeof(UIPanelManager)) as UIPanelManager;
		}

		if( mTabButtonGroup == null ) {
			mTabButtonGroup = GameObject.Find("TabButtonGroup");
		}

		if( mUiCamera == null ) {
			mUiCamera = GameObject.Find("GUI Camera Default").camera;
		}

		// Saved before anything is hidden so the completion handler can bring the same panel back.
		UIPanelBase currentPanel = mPanelManager.CurrentPanel;

		// 非表示
		GameStateManager.DeactivateChildren( this.gameObject, false );
		// The profile view and the footer tabs are hidden while the present screen is up, and
		// shown again in the completion handler.
		this.gameObject.SetActiveRecursively( false );
		
		// フッターのタブや、ヘッダー、スライドメニューは非表示にする
		if( mTabButtonGroup != null ) {
			GameStateManager.DeactivateChildren( mTabButtonGroup, false );
			mTabButtonGroup.SetActiveRecursively( false );
		}

		// プレハブ生成
		GameObject presentObj = (GameObject)GameObject.Instantiate( mPresentPrefab );
		// The present screen lives under the panel manager, not under this view, which has just
		// been deactivated.
		presentObj.transform.parent = mPanelManager.transform;
		PresentScene presentView = presentObj.GetComponent<PresentScene>();
		// The delegate runs when the present screen finishes; it restores panels, destroys the
		// present object, frees memory and shows this view again.
		presentView.presentStart( friendData.UserData.id, friendData.UserData.club_name,  mPanelManager, mUiCamera,
		                         delegate() {

 			// When a StatsScene exists, the panel is not brought back here, so the friend-side
 			// restore below is skipped.
 			StatsScene statsScene = GameObject.FindObjectOfType(typeof(StatsScene)) as StatsScene;
			bool isStatsScene = (statsScene != null)? true: false;

			// フレンド画面に戻るので、ない場合しかやる必要がない
			if( isStatsScene == false ) {
				// Returns to the panel saved before the present screen opened and hides the friend
				// list if a FriendScene exists.
				mPanelManager.BringIn(currentPanel);
                FriendScene fs = GameObject.FindObjectOfType(typeof(FriendScene)) as FriendScene;
                if (fs != null) {
                    fs.HideFriendList();
                }
			}
		
			// 除去
			UnityEngine.Object.Destroy( presentObj );
			// After the present object is destroyed, unused assets are unloaded and a collection
			// is requested before this view is shown again.
			presentObj = null;
			// リソースを開放
			Resources.UnloadUnusedAssets();
			// メモリ開放
			MemoryUtility.SystemGC();
			
			// 再表示
			GameStateManager.DeactivateChildren( this.gameObject, true );
			this.gameObject.SetActiveRecursively( true );
			// Buttons are rebuilt from the current friendData, since the show above may have
			// activated every child button.
			SetupButtons( viewType );
			if( mTabButtonGroup != null ) {
				GameStateManager.DeactivateChildren( mTabButtonGroup, true );
				mTabButtonGroup.SetActiveRecursively( true );
			}
		
			// Released only after the view and tabs are visible again, so no other action starts
			// during the present flow.
			isPushButton = false;
		} );
	}

	//--------------------------------------------------------------------------
    /*
	 * プレゼントシーン
	 */
	//--------------------------------------------------------------------------
	void PresentStart() {

	}

}
