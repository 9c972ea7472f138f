/*
 * Drives the options screen. Awake picks full-screen mode, loads the help and campaign data when
 * those managers are empty, registers the social callback and shows or hides buttons from game
 * constants and settings, and OnDestroy resets the same managers. Most button handlers are gated
 * by the shared isPushButton flag, so only one window or action runs at a time. Windows are opened
 * with CallbackCloseWindow, which clears the flag and reapplies button visibility. Club phrase
 * edits go through a spawned comment view and a save-user request, and the three ids are rolled
 * back if the save fails. SkillListGenerator fills a list with skill names and ids, or with
 * default rows when no skills are set.
 */
using UnityEngine;

public class OptionScene : MonoBehaviour
{
	public GameObject		buttonInvitation;
	public GameObject		buttonInvitationGlay;
	public OP_OptionSetView	optionView;
	public OP_CreditView	creditView;
    public OP_HelpView      helpView;
	public FD_InviteInputWindow invitationView;
	public OP_SerialInputView serialView;
	public OP_TwitterSetView	twSetView;
	public OP_TwitterPinView	twSetPinView;
	public OP_DeviceChangeView deviceChangeView;
    public OP_ServerInfoView serverInfoView;
	public OP_HometownSwitcherWindow hometownWindow;

    public OP_AutomaticPlayView AutomaticPlayView;
    public OP_SceneViewer sceneViewer;
	
	public UIButton			twLoginButton;
	public UIButton			twLogoutButton;
	public UIButton			fbLoginButton;
	public UIButton			fbLogoutButton;
	public UIButton			switchHometownButton;
	
	public FacebookHelper fbHelper;
	
	/// <summary>
	/// Lock shared by most tap handlers. A handler sets it when its action starts, and it is
	/// cleared by CallbackCloseWindow, CallBackSocial, CallbackChangeCommentEnd or by handlers that
	/// finish at once. A second tap is ignored while it is set. OnButtonClickPush and
	/// OnButtonClickTwitter do not check it.
	/// </summary>
	private bool	isPushButton = false;
	public TP_ChangeCommentView changeCommentPrefab;
	/// <summary>
	/// Instance spawned from changeCommentPrefab while a club phrase edit is open. It is closed,
	/// destroyed and set to null on cancel, when nothing changed, or when the save reply arrives.
	/// </summary>
	TP_ChangeCommentView changeCommentObject;
	/// <summary>
	/// The club phrase ids held before an optimistic update, so CallbackMessageChangeComment can
	/// restore them if the save fails.
	/// </summary>
	private int old_id1;
	private int old_id2;
	private int old_id3;
	
	/// <summary>
	/// Optional buttons that SetupButton destroys when their game-constant key is off. Because they
	/// are destroyed rather than hidden, a later SetupButton call cannot bring them back.
	/// </summary>
	public GameObject objDeviceChangeButton = null;
	public GameObject objCampaignSerialButton = null;
	public GameObject objPushButton = null;
	public GameObject objQuestionaireButton = null;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake()
	{
		Debug.Log ("OptionScene.Awake()");

		// Outside a game session the options screen uses the full screen. When opened from inside
		// a game it does not.
		if ( !GameStateManager.IsInGame ){
			GameStateManager.SetUseFullScreen(true);
		}else{
			GameStateManager.SetUseFullScreen(false);
		}
	
		// ヘルプ設定データロード
		if( HelpMenuDataManager.Count == 0 )
			HelpMenuDataManager.Instance.Load();
	
		// ヘルプテキストデータロード
		if( HelpTextDataManager.Count == 0 )
			HelpTextDataManager.Instance.Load();

        // Each manager is loaded only when it is empty, so data already present is not loaded
        // twice. OnDestroy resets them, so the next entry to the scene loads again.
        if (CampaignDataManager.Count == 0)
            CampaignDataManager.Instance.Load();
        
		// Facebook login, logout and post results arrive in CallBackSocial, which also clears
		// isPushButton.
		fbHelper.SetCallBack( this.CallBackSocial );
		
		// ボタン設定
		SetupButton();

        // Runs after SetupButton. It only hides buttons found by name, so they must still be
        // active in the scene for GameObject.Find to see them.
        SetUpMelmagaButton();

        CameraUtility.setupCamera();

		// Hometown switching is hidden unless the game constant enables it. The null check lets
		// scenes without this button skip it.
		if (!Settings.Instance.IsEnableOnGameConstant("ENABLE_SWITCH_HOMETOWN") && switchHometownButton != null) 
		{
			switchHometownButton.gameObject.SetActive(false);
		}
	}

    public void OnDestroy()
    {
        Debug.Log("OnDestroy");
        // IsExistInstance is checked first, so teardown does not create managers just to reset
        // them.
        if (HelpMenuDataManager.IsExistInstance)
            HelpMenuDataManager.Instance.Reset();
        if (HelpTextDataManager.IsExistInstance)
            HelpTextDataManager.Instance.Reset();

        if (CampaignDataManager.IsExistInstance)
            CampaignDataManager.Instance.Reset();
    }

	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
		// 機種変更はゲーム定数で判定
		int nChangeEnable = GameConstantDataManager.Get( "TERMINAL_CHANGE_ENABLE" ).intValue;
		// A value of 0 hides the device change button and its children. Any other value leaves the
		// button as it is laid out in the scene.
		if( nChangeEnable == 0 )
		{
			GameObject btnTerChange = GameObject.Find( "OP_Button_DeviceChange" );
			if( btnTerChange != null )
			{
				GameStateManager.DeactivateChildren(btnTerChange,false);
				btnTerChange.SetActiveRecursively(false);
			}
		}

        int OptionQuestionnaireEnable = GameConstantDataManager.Get("OPTION_QUESTIONNAIRE_BUTTON_ENABLE").intValue;
        // A value of 0 hides the questionnaire button. Other values keep it.
        if (OptionQuestionnaireEnable == 0)
        {
            GameObject btn = GameObject.Find("OP_Button_Questionnaire");
            if (btn != null)
                btn.SetActive(false);
        }

        // The automatic play button is hidden whatever the setting is. ForRelease is only logged
        // here.
        GameObject autoPlay = GameObject.Find("OP_Button_AutomaticPlay");
        if (autoPlay != null) {
            Debug.Log ("<color=lime>Settings.Instance.ForRelease=" + Settings.Instance.ForRelease + "</color>");
            autoPlay.SetActiveRecursively (false);
            GameStateManager.DeactivateChildren (autoPlay, false);
        }			


		// プッシュボタンは今は常時ONなので...
		if (objPushButton != null)
		{
			// The children are activated along with the parent so the whole button shows. The null
			// check skips this when the field is unassigned.
			GameStateManager.DeactivateChildren(objPushButton,true);
			objPushButton.SetActiveRecursively(true);
		}
	}

	
	// ======================================================================
	/// <summary>
	/// Raises the application focus event.
	/// </summary>
	/// <param name="focus">If set to <c>true</c> focus.</param>
	private void OnApplicationFocus(bool focus)
	{
		// On Android, each time the app regains focus, the push class is asked whether the app was
		// opened from a notification. The parsed parameters are only logged.
		if (focus == true && Application.platform == RuntimePlatform.Android) // アプリケーションがアクティブになった時
		{
			AndroidJavaObject activity = LoginScene.getActivity();
			AndroidJavaClass dzPushClass  = LoginScene.getGcmClass();
			if(dzPushClass != null && activity != null)
			{
				int push = dzPushClass.CallStatic<int>("isPush", activity);
				if (push == 1) 
				{
					string massage = dzPushClass.CallStatic<string>("parseParametersString",activity);
					Debug.Log(massage);
				}
				else
				{
					Debug.Log("is not push");
				}
			}
		}
	}
	
	// ======================================================================
	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update()
	{
		// Runs every frame, so the login/logout pair follows the Facebook login state even when
		// that state changes outside this screen's callbacks.
		SetupFacebookButton();

	}

	/// <summary>
	/// Raises the button click back option event.
	/// </summary>
	public void OnButtonClickBack_Option()
	{
		// The lock is not cleared here, so further taps are ignored while the Login scene loads.
		if( isPushButton )
			return;
		isPushButton = true;
		// 通常ロード		
		GameStateManager.LoadLevelAndEffect("Login");
	}

	
	/// <summary>
	/// Raises the button click help event.
	/// </summary>
	public void OnButtonClickHelp(){
		if( isPushButton ) 
			return;
		isPushButton = true;
        // The view calls CallbackCloseWindow when it closes, which releases the lock and refreshes
        // the buttons.
        helpView.OpendWindow(CallbackCloseWindow);

	}
	
	/// <summary>
	/// Raises the button click credits event.
	/// </summary>
	public void OnButtonClickCredits(){
		if( isPushButton ) 
			return;
		isPushButton = true;
		creditView.OpendWindow( CallbackCloseWindow );
	}

    public void OnButtonClickSupport()
    {
        if (isPushButton) return;
        isPushButton = true;

        // The support page base comes from the manager: the non-release variant unless ForRelease
        // is set. The user's invitation id is appended as the invitation_id query parameter.
        string url = string.Format("{0}?invitation_id={1}",
            UrlWebViewDataManager.GetSupport(!Settings.Instance.ForRelease),
            GameStateManager.UserData.Value.invitation_id);
        Debug.Log("Encode: " + url);

        Application.OpenURL(url);

        // OpenURL hands the page to the system, so the lock is released at once instead of waiting
        // for a window callback.
        isPushButton = false;
    }


    /// <summary>
    /// Raises the button click questionnaire event.
    /// </summary>
    public void OnButtonClickQuestionnaire()
    {
        if (isPushButton)
            return;
        isPushButton = true;

        // Built the same way as the support URL, but from the survey base.
        string url = string.Format("{0}?invitation_id={1}",
            UrlWebViewDataManager.GetSurvey(!Settings.Instance.ForRelease), 
            GameStateManager.UserData.Value.invitation_id);

        Application.OpenURL(url);
        isPushButton = false;
    }

	/// <summary>
	/// Raises the button click sound event.
	/// </summary>
	public void OnButtonClickSound(){
		if( isPushButton ) 
			return;
		isPushButton = true;
		optionView.OpendWindow( CallbackCloseWindow );
	}

    public void OnButtonClickAutomaticPlay() {
            if (isPushButton) 
                    return;
            isPushButton = true;
    }

	/// <summary>
	/// 35タウンシーンを再生するボタン
	/// </summary>
	public void OnButtonClickSceneViewer() 
	{
		if (isPushButton) return;
		isPushButton = true;
	}	
	
	/// <summary>
	/// Raises the button click twitter event.
	/// </summary>
	public void OnButtonClickTwitter()
	{
	}
	
	/// <summary>
	/// Raises the button click facebook event.
	/// </summary>
	public void OnButtonClickFacebook()
	{
		if( isPushButton ) 
			return;

		isPushButton = true;
		
		// Toggles the state: logs in when logged out and logs out when logged in. The lock is
		// released before the call, and CallBackSocial clears it again when the result is
		// reported.
		if( !FacebookHelper.IsFacebookLogin( ) )
		{
			Debug.Log("Facebook log in");
			isPushButton = false;
			
			FacebookHelper.FacebookLogin();
		}
		else
		{
			Debug.Log("Facebook log out");
			isPushButton = false;
			
			FacebookHelper.FacebookLogout();
		}
	}
	
	/// <summary>
	/// Raises the button click invitation event.
	/// </summary>
	public void OnButtonClickInvitation()
	{
		if( isPushButton ) 
			return;
		isPushButton = true;
		// The invitation input window reports back through CallbackCloseWindow, which re-reads
		// was_invited so the invitation buttons update.
		invitationView.OpenWindow( CallbackCloseWindow );
	}
	
	/// <summary>
	/// Raises the button click serial event.
	/// </summary>
	public void OnButtonClickSerial()
	{
		if(isPushButton) 
			return;
		isPushButton = true;
		serialView.OpendWindow( CallbackCloseWindow );
	}
	
	/// <summary>
	/// Raises the button click device change event.
	/// </summary>
	public void OnButtonClickDeviceChange()
	{
		if(isPushButton) 
			return;
		
		isPushButton = true;
		
		if( deviceChangeView != null ){
			deviceChangeView.OpendWindow( CallbackCloseWindow );
		}
	}

    	/// <summary>
	/// Raises the button click push event.
	/// </summary>
	public void OnButtonClickPush(){
		
		// Opens the native push settings screen, on Android only. It does not check or set
		// isPushButton.
		if (Application.platform == RuntimePlatform.Android) 
		{

			AndroidJavaObject activity = LoginScene.getActivity();
			AndroidJavaClass pushClass  = LoginScene.getGcmClass();
			if(pushClass != null && activity != null)
			{
				pushClass.CallStatic("launchPerfActivity",activity);
			}
		}	

	}

    public void SetUpMelmagaButton()
    {
         // At 0, both the mail magazine and credit buttons are hidden. At any other value only the
         // credit button is hidden, so the credit button is hidden in both cases.
         int nMailMagajinEnable = GameConstantDataManager.Get("OPTION_MAILMAGAJIN_BUTTON_ENABLE").intValue;
             
         if( nMailMagajinEnable == 0 )
         {
             GameObject btnMelmag = GameObject.Find( "OP_Button_MaikMagajin" );
             if( btnMelmag != null )
             {                
                 btnMelmag.SetActive(false);
             }

             GameObject btnCredit = GameObject.Find( "OP_Button_Credit" );

             if( btnCredit != null )
             {                
                 btnCredit.SetActive(false);
             }

         }
         else
         {

             GameObject btnCredit = GameObject.Find( "OP_Button_Credit" );

             if( btnCredit != null )
             {                
                 btnCredit.SetActive(false);
             }

             Debug.Log("nMailMagajinEnable = "+nMailMagajinEnable);

         }

    }
	
	// ========================================================================
	/// <summary>
	/// Calls the back social.
	/// </summary>
	/// <param name="_type">_type.</param>
	/// <param name="_success">If set to <c>true</c> _success.</param>
	/// <param name="_error">_error.</param>
	public void CallBackSocial( FacebookHelper.TYPE _type, bool _success, string _error ) {
		// Every social result first releases the button lock and ends a pending network-access
		// indicator, then shows the dialog for its type.
		isPushButton = false;
		
		DialogManager manager = DialogManager.Instance;
		if( manager.IsNetworkAccess ) 
			manager.SubNetworkAccess();
		switch( _type ) {
		case FacebookHelper.TYPE.FB_LOGIN:
			if( _success ) {
				manager.CallAppliDialog( TextDataManager.Change("C_OPTION_MESSAGE_SOCIAL_LOGIN"), 
										SystemDialog.AppearanceType.Infomation, 
										SystemDialog.ButtonType.Ok, null );
				// After a successful login the buttons are refreshed, so the Facebook pair
				// switches to the logout button.
				SetupButton();
			}else {
				manager.CallAppliDialog( TextDataManager.Change( "C_OPTION_MESSAGE_SOCIAL_LOGIN_FAILED" ), 
									 SystemDialog.AppearanceType.Warning, 
									 SystemDialog.ButtonType.Ok, 
									 null );
			}
			break;
		case FacebookHelper.TYPE.FB_LOGOUT:
			// On logout the buttons are refreshed right away, and again when the dialog is
			// dismissed.
			manager.CallAppliDialog( TextDataManager.Change( "C_OPTION_MESSAGE_SOCIAL_LOGOUT" ), 
									 SystemDialog.AppearanceType.Infomation, 
									 SystemDialog.ButtonType.Ok, 
									 delegate(Dialog dialog, int result)
									 {
								SetupButton();
									 } );

			SetupButton();
			break;
		case FacebookHelper.TYPE.FB_POST:
			// Post results come from invite posting and only show a success or failure dialog. The
			// buttons are left unchanged.
			if( _success == false ) {
				manager.CallAppliDialog( TextDataManager.Change( "C_FRIEND_MESSAGE_INVITE_FACEBOOK_POST_FAILED" ), 
									 SystemDialog.AppearanceType.Warning, 
									 SystemDialog.ButtonType.Ok, 
									 null );
			}else {
				manager.CallAppliDialog( TextDataManager.Change( "C_FRIEND_MESSAGE_INVITE_FACEBOOK_POST_SUCCESS" ), 
									 SystemDialog.AppearanceType.Infomation,
									 SystemDialog.ButtonType.Ok, 
									 null );
			}
			break;
		}
	}
	
	
	// ========================================================================
	/// <summary>
	/// Calls the back twitter set.
	/// </summary>
	/// <param name="_result">_result.</param>
	/// <param name="_name">_name.</param>
	/// <param name="_pass">_pass.</param>
	public void CallBackTwitterSet( int _result, string _name, string _pass ) {
	}
	
	// ========================================================================
	/// <summary>
	/// Calls the back twitter pin.
	/// </summary>
	/// <param name="_result">_result.</param>
	/// <param name="_pin">_pin.</param>
	public void CallBackTwitterPin( int _result, string _pin ) {
	}

	/// <summary>
	/// Determines whether this instance is enable invite.
	/// </summary>
	/// <returns></returns>
	public static bool IsEnableInvite()
	{
		// Invitation is enabled only for a positive constant other than 3522. For example, 5 gives
		// true, while 0, -1 and 3522 give false.
		int version = GameConstantDataManager.Get("NO_INVITATION_VIEW_VERSION").intValue;
		return ( version > 0 && version != 3522);
	}
	
	// ボタン無効設定
	private void DisableButton( GameObject obj, string key )
	{
		// The object is destroyed, not hidden, when the game-constant key is off.
		if( !Settings.Instance.IsEnableOnGameConstant( key ) ) {
			GameObject.DestroyObject( obj );
		}
	}
	
	// ============================================================================
	// ボタンを設定する
	private void SetupButton() {
		// The two Twitter buttons are handled together, keyed on the login button being assigned.
		if( twLoginButton != null ) {
			DisableButton( twLoginButton.gameObject, "ENABLE_TWITTER_OPTION" );
			DisableButton( twLogoutButton.gameObject, "ENABLE_TWITTER_OPTION" );
		}
		
		DisableButton(objDeviceChangeButton,"ENABLE_DEVICE_CHANGE_OPTION");
		DisableButton(objCampaignSerialButton,"ENABLE_CAMPAIGN_SERIAL_OPTION");
		DisableButton(objPushButton,"ENABLE_PUSH_OPTION");
		DisableButton(objQuestionaireButton,"ENABLE_QUESTIONAIRE_OPTION");
		
		// When invitation is enabled, exactly one of the two buttons shows: the active one when
		// was_invited is 0, and the grey one otherwise. When it is disabled, both are hidden.
		if( IsEnableInvite() ){
			bool enableInviteCode = ( GameStateManager.UserData.Value.was_invited == 0 );
			
			GameStateManager.DeactivateChildren(buttonInvitation,enableInviteCode);
			GameStateManager.DeactivateChildren(buttonInvitationGlay,!enableInviteCode);
			
			buttonInvitation.SetActiveRecursively(enableInviteCode);
			buttonInvitationGlay.SetActiveRecursively(!enableInviteCode);
		}else{
			GameStateManager.DeactivateChildren(buttonInvitation,false);
			GameStateManager.DeactivateChildren(buttonInvitationGlay,false);
			
			buttonInvitation.SetActiveRecursively(false);
			buttonInvitationGlay.SetActiveRecursively(false);
		}
		
		// The Facebook pair is refreshed as well, so each caller of SetupButton also gets the
		// current login state.
		SetupFacebookButton();
	}
	
	/// <summary>
	/// Setups the facebook button.
	/// </summary>
	public void SetupFacebookButton(){
		// Exactly one of the login and logout buttons is active, matching FacebookHelper's login
		// state. Its children are set along with it.
		if( !FacebookHelper.IsFacebookLogin( ) ) {
			GameStateManager.DeactivateChildren(fbLoginButton.gameObject,true);
			GameStateManager.DeactivateChildren(fbLogoutButton.gameObject,false);
			
			fbLoginButton.gameObject.SetActiveRecursively( true );
			fbLogoutButton.gameObject.SetActiveRecursively( false );
		}else {
			GameStateManager.DeactivateChildren(fbLoginButton.gameObject,false);
			GameStateManager.DeactivateChildren(fbLogoutButton.gameObject,true);
			
			fbLoginButton.gameObject.SetActiveRecursively( false );
			fbLogoutButton.gameObject.SetActiveRecursively( true );
		}
	}

	// ======================================================================================================
	/// <summary>
	/// Callbacks the close window.
	/// </summary>
	/// <param name="_result">_result.</param>
	public void CallbackCloseWindow( int _result ) {
		// Close callback shared by every window. The result value is ignored, and SetupButton
		// re-reads the invitation and social state that the window may have changed.
		isPushButton = false;
		SetupButton();
	}
    // クラブ合言葉ボタン押下
    public void OnButtonClickClubPhraseChange()
    {      
        // A new view is created for each edit and given the current three phrase ids.
        // CallbackChangeCommentEnd receives the chosen ids.
        if (!isPushButton)
        {
            isPushButton = true;
            UserData user = GameStateManager.UserData.Value;
            if (user != null)
            {
				changeCommentObject = Instantiate(changeCommentPrefab) as TP_ChangeCommentView;
				changeCommentObject.OpenWindow(this.CallbackChangeCommentEnd, user.club_phrases_id1, user.club_phrases_id2, user.club_phrases_id3);
            }
        }
    }
    // メッセージ変更終了時
    private void CallbackChangeCommentEnd(int _result, int _id1, int _id2, int _id3)
    {
        // A result of -1 means cancel: the view is closed and destroyed and nothing is saved.
        if (_result == -1)//キャンセル
        {
			changeCommentObject.CloseWindow();
			Destroy(changeCommentObject.gameObject);
			changeCommentObject = null;
        }
        else
        {
            UserData user = GameStateManager.UserData.Value;
            // A save is sent only when at least one of the three ids differs. The new ids are
            // written into UserData before the request and the old ones are kept for rollback. The
            // view stays open until the reply arrives.
            if (user.club_phrases_id1 !=_id1 || user.club_phrases_id2 != _id2 || user.club_phrases_id3 != _id3)
            {
                old_id1 = user.club_phrases_id1;
                old_id2 = user.club_phrases_id2;
                old_id3 = user.club_phrases_id3;
                user.club_phrases_id1 = _id1;
                user.club_phrases_id2 = _id2;
                user.club_phrases_id3 = _id3;
                new Network.MessageSaveUser(this.CallbackMessageChangeComment, user).Send();
            }
            else
            {
                changeCommentObject.CloseWindow();
				Destroy(changeCommentObject.gameObject);
				changeCommentObject = null;
            }
        }
        // The lock is released here, even while a save request is still pending.
        isPushButton = false;
    }
    /// <summary>
    /// Callbacks the message change comment.
    /// </summary>
    /// <returns><c>true</c>, if message change comment was callbacked, <c>false</c> otherwise.</returns>
    /// <param name="message">Message.</param>
    private bool CallbackMessageChangeComment(Network.Message message)
    {
        // A reply for any other command returns false and leaves the view open.
        if (message.Command == Network.Command.SaveUser)
        {
            if (message.IsSuccess)
            {
				changeCommentObject.CloseWindow();
				Destroy(changeCommentObject.gameObject);
				changeCommentObject = null;
                return true;
            }
            // 失敗時は元に戻します
            UserData user = GameStateManager.UserData.Value;
            // Restores the ids kept before the request. For example, old ids 1,2,3 with attempted
            // ids 4,2,3 go back to 1,2,3. The view is then closed as on success, but the method
            // returns false.
            user.club_phrases_id1 = old_id1;
            user.club_phrases_id2 = old_id2;
            user.club_phrases_id3 = old_id3;

			changeCommentObject.CloseWindow();
			Destroy(changeCommentObject.gameObject);
			changeCommentObject = null;
        }
        return false;
    }

    public void OnButtonClickServerInfo() {
        if (isPushButton)
            return;
        isPushButton = true;
        serverInfoView.OpenWindow(CallbackCloseWindow);
    }

	public void OnButtonClickHometownSwitcher() 
	{
		if (isPushButton) return;
		isPushButton = true;
		hometownWindow.OpenWindow(CallbackCloseWindow);
	}
}

///----------------------------------------------------------------------------
/// <summary>
/// カットシーン表示用スキルリスト生成処理.
/// </summary>
///----------------------------------------------------------------------------
public class SkillListGenerator : ListGenerator
{
    /// <summary>
    /// Skill ids shown in the list. Null means no skill list has been set.
    /// </summary>
    private int[] cutsceneSkill;
    public string defaultName = string.Empty;
    // ======================================================================
    // Function
    // ======================================================================

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public SkillListGenerator() : base(false) { }
    /// <summary>
    /// スキルリストを設定する.
    /// </summary>
    /// <param name="skills">Skills.</param>
    public void SetSkillList(int[] skills)
    {
        // The array is stored before SetupList, because the count and item callbacks below read
        // from it.
        cutsceneSkill = skills;
        SetupList();
    }
    /// <summary>
    /// 項目数を返す.
    /// </summary>
    /// <returns></returns>
    protected override int GetListCount() { return (cutsceneSkill == null) ? 2 : cutsceneSkill.Length; }
    /// <summary>
    /// スキルリスト生成コールバック.
    /// </summary>
    /// <param name="item">Item.</param>
    protected override void SetListItem(ref IUIListObject item)
    {
        int index = item.Index;

        // A non-null list shows each id as its Player.SkillID enum name, and the raw id is kept in
        // Data.
        item.Text = (cutsceneSkill == null) ? this.defaultName : ((Player.SkillID)(cutsceneSkill[index])).ToString("F");
        item.Data = (cutsceneSkill == null) ? 1 : cutsceneSkill[index];
    }
}
