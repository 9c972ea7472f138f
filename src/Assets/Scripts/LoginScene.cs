/*
 * Runs the login screen as a chain of server messages that share one callback, CallbackMessage.
 * Start sends an application-status request, and the first successful reply only allows the news
 * page to open on its own. Later requests, sent from the start button or the server selector, go
 * on to master versions, then master data, then the asset bundle check, then the SetupData
 * coroutine, and finally the login message. The isPushButton flag blocks the buttons while one
 * flow is open. The static g_nState and the isSetupMaster flag pass work from callbacks to Update.
 * When the server config cannot be loaded, or the player asks to change device, a region and
 * server panel sets the config first.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Network;

/// <summary>
/// ログインシーン.
/// </summary>
public class LoginScene : MonoBehaviour
{
    /// <summary>
    /// Shown in labelDebugBuildVersion only when the build is not for release; release builds
    /// destroy that label in Awake.
    /// </summary>
    private readonly static string DEBUG_BUILD_VERSION 						= "20130411a";
    /// <summary>
    /// PlayerPrefs key read with a default of 0 in OnButtonClickStart. A positive value lets the
    /// first missing-config press pick a region by itself. This class only ever writes 0 back to
    /// it.
    /// </summary>
    private const string FirstLoginKey = "FIRST_LOGIN";
	  
    /// <summary>
    /// Set when master data arrives (GetMasters success). Update then polls GameTotalDataManager
    /// each frame until IsSetuping is false, clears this flag once and starts the asset bundle
    /// check.
    /// </summary>
    private bool					  isSetupMaster							= false;	// ネットワークアクセス表示切り替えフラグ.
    /// <summary>
    /// Start sets this to true before its status request, and the status callback clears it on
    /// every reply. As a result, only the first successful reply enables the news page, and every
    /// later success fetches master versions instead.
    /// </summary>
    private bool					  isFirstCheck							= true;		// 1回め起動チェックのステータス
    private bool					  isGetServerURL						= false;	// ServerURLを取得できたか
    /// <summary>
    /// While true, the start, device-change, option and news handlers return at once. It is cleared
    /// by every reply to CallbackMessage, by the device-change window closing and by cancelling the
    /// server panel.
    /// </summary>
    private bool					  isPushButton							= false;	// ボタンが押されて、ウィンドウを開いたか
    /// <summary>
    /// One-shot gate for opening the news page on its own. Awake clears it from a game constant,
    /// and Update clears it after its single attempt.
    /// </summary>
    private bool					  newsCheckFlag							= true;		// お知らせを自動で開くか

    /// <summary>
    /// Set only by the first successful application-status reply, so the news page cannot open by
    /// itself before the server has answered.
    /// </summary>
    private bool					  enableAutoNews						= false;

    public Label 					  labelDebugBuildVersion				= null;		// ビルドバージョンを表示するラベル.
    public Label 					  labelDebugMasterDataVersion			= null;		// マスターデータバージョン
    public Label 					  labelDebugDeviceToken					= null;		// 配信用端末トークン
    public LabelButtonWrapper		buttonTest								= null;
    public LabelButtonWrapper		buttonResetUiid							= null;
    public LabelButtonWrapper		buttonCMake								= null;
    public UIButton					buttonStart 							= null;		// ゲーム開始 ボタン
    public NewsView					newsView								= null;		// ゲームのお知らせ
    public Login_DeviceChangeView	loginDeviceChangeView					= null;		// 機種変更引き継ぎウィンドウ
    public Login_UserPolicyWindow	loginUserPolicyWindow					= null;		// 利用規約ウィンドウ
	public Login_UserPolicyScrollViewWindow loginUserPolicyScrollViewWindow	= null;		// 利用規約表示用スクロールビューウィンドウ
    public GameObject objLauncherButton = null;
    public GameObject objDeviceChangeButton = null;								// 端末引き継ぎボタン

    private string							  new_url								= null;		// ゲーム内お知らせユーザー向けPages

    /// <summary>
    /// Static, so setState can drive the policy flow without a scene reference, and the value stays
    /// across scene loads. Update moves it on every frame.
    /// </summary>
    private static int				 g_nState								= 0;						// シーンの状態

	/// <summary>
	/// Update moves through these states as follows. State 1 opens the policy window and becomes 2,
	/// or becomes 5 if there is no window. State 2 waits for the close callback, which sets 3.
	/// State 3 sends the agreement and becomes 4. State 4 waits for the server callback, which sets
	/// 5. State 5 starts the game and becomes 6. States 0, 2, 4 and 6 do nothing in Update.
	/// </summary>
	public const int STATE_NULL 					= 0;
	public const int STATE_OPEN_USER_POLICY_WINDOW  = 1;	// 利用規約ウィンドウ表示.
	public const int STATE_EXECUTE_USER_POLICY_WINDOW = 2;	// 利用規約ウィンドウ表示実行中.
	public const int STATE_AGREEMENT_USER_POLICY    = 3;	// 利用規約　同意フラグ送信
	public const int STATE_SEND_AGREEMENT_FLAG      = 4;	// 利用規約　同意フラグ送信完了まち
	public const int STATE_GAME_START               = 5;	// ゲームスタート
	public const int STATE_END                      = 6;	// 終了.
    
    /// <summary>
    /// Created in Start on Android only. Every call on it checks for null, so on other platforms
    /// the launcher button and the focus and pause hooks do nothing.
    /// </summary>
    AndroidJavaObject launcherObject = null;
    /// <summary>
    /// These two are only read by the static getters and by the null checks in Start and
    /// OnApplicationFocus that decide whether initGcmClass runs.
    /// </summary>
    private static AndroidJavaObject activity = null;
    private static AndroidJavaClass gcmClass = null;

    /// <summary>
    /// The new state is acted on the next time Update runs, not here.
    /// </summary>
    public static void setState( int nState )
    {
        g_nState = nState;
    }
    
    public static AndroidJavaObject getActivity()
    {
        return LoginScene.activity;
    }
    
    public static AndroidJavaClass getGcmClass()
    {
        return LoginScene.gcmClass;
    }
    
    /// <summary>
    /// 起動時の初期化処理.
    /// </summary>
    public void Awake()
    {
        Debug.Log("LoginScene#Awake");
        // フルスクリーンに変更
        GameStateManager.SetUseFullScreen(true);
		
		// Read once here and reused both for opening the news page on its own in Update and for
		// the news button.
		this.new_url = Settings.Instance.Current.NEWS_URL;	// お知らせアドレスを確定させる.
		
        // デバッグ
        if (Settings.Instance.ForRelease)
        {
            // Release builds remove every debug label and button. Start still checks
            // buttonResetUiid for null before hiding it.
            Destroy(this.labelDebugBuildVersion.gameObject);
            Destroy(this.labelDebugMasterDataVersion.gameObject);
            Destroy(this.labelDebugDeviceToken.gameObject);
            Destroy(this.buttonTest.gameObject);
            Destroy(this.buttonResetUiid.gameObject);
            Destroy(this.buttonCMake.gameObject);
        }
        else
        {
            this.labelDebugBuildVersion.Text = DEBUG_BUILD_VERSION;
            this.labelDebugMasterDataVersion.Text = "DataVer:" + TextDataManager.Instance.MasterVersion;
        }

        // Clears any game session and any open network session, so returning to this scene from a
        // game starts the login chain from nothing.
        GameStateManager.ExitGame();        // InitialSceneのScript(TestGame.cs)からゲームセッションクラスを削除する
        NetworkManager manager = NetworkManager.Instance;
        if ( manager.IsSession )
        {
            manager.EndSession();           // ゲームセッションがあれば削除する
        }
		
		// The news page opens by itself only when the WEBVIEW_AFTER_SPLASH constant is missing or
		// equals 1.
		if( GameConstantDataManager.ContainsId("WEBVIEW_AFTER_SPLASH") && GameConstantDataManager.Get("WEBVIEW_AFTER_SPLASH").intValue != 1  )
		{
			//  webview_after_splash = 1 なら お知らせを起動させる.
			//  その他は起動させない。
			this.newsCheckFlag = false;
		}
    }
    
    /// <summary>
    /// Destroys obj when the current client type's constant, key plus "_ANDROID" or "_IOS", is 0.
    /// Because &amp;&amp; binds tighter than ||, a key of "X" on Android reads only "X_ANDROID".
    /// Any exception, such as a failed constant lookup, is swallowed and the object is kept.
    /// </summary>
    private void DisableButton(GameObject obj, string key)
    {
        try
        {
            if(Settings.Instance.CLIENT_TYPE == Settings.DEVICE_TYPE.ANDROID
               && GameConstantDataManager.Get(key + "_ANDROID").intValue == 0 ||
               Settings.Instance.CLIENT_TYPE == Settings.DEVICE_TYPE.IOS
               && GameConstantDataManager.Get(key + "_IOS").intValue == 0)
            {
                Destroy(obj);
            }
        }
        catch(Exception)
        {
        }
    }
    
    
    /// <summary>
    /// 開始時の初期化処理
    /// </summary>
    public void Start()
    {
        Utility.ResetPushBadge();
        // Resetting this before StartGame means the first successful status reply only enables the
        // news page and does not start the master download.
        isFirstCheck = true;
        StartGame();                    // サーバーからゲーム状態の取得
        CameraUtility.setupCamera();    // カメラの設定
        
        // The device-change button is kept only when this game constant is enabled; the default is
        // false, so a missing constant removes the button.
        if (Settings.Instance.IsEnableOnGameConstant("ENABLE_DEVICE_CHANGE_OPTION", false) == false)
        {
            DestroyObject(this.objDeviceChangeButton);
        }
        
        // push register
        PushNotificationPlugin.Register(Settings.Instance.GCM_SENDER_IDS);
		
		//  通信初期化
		FacebookHelper.FacebookInit();
        
        // The UIID reset debug button is hidden on Android even in builds where Awake kept it.
        if (Application.platform == RuntimePlatform.Android && this.buttonResetUiid != null)
        {
            //Android であれば　ボタンを削除する.
            this.buttonResetUiid.gameObject.SetActive(false);
        }
        
        if(Application.platform == RuntimePlatform.Android)
        {
            if(LoginScene.activity == null || LoginScene.gcmClass == null)
            {
                initGcmClass();
            }
        }
        
        if(Application.platform == RuntimePlatform.Android)
        {
            // The using block disposes only the UnityPlayer class wrapper. The current activity
            // taken from it is passed to the launcher's constructor, which is stored for the
            // button and the pause and resume forwarding.
            using (AndroidJavaClass cls_UnityPlayer 
                = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ))
            {
                AndroidJavaObject obj_Activity 
                    = cls_UnityPlayer.GetStatic<AndroidJavaObject> ( "currentActivity" );

                this.launcherObject = new AndroidJavaObject( 
                    "jp.co.miladex.app.android.lib.applauncher.CyLauncher",
                    obj_Activity );
            }
        }
    }

    private void initGcmClass()
    {
    }
    
    /// <summary>
    /// 定期実行
    /// </summary>
    public void Update()
    {
        // The spinner added in the GetMasters callback is removed here and one is added again for
        // the asset bundle check. CallbackAssetBundle's error branch or the end of SetupData
        // removes that one, so each add has one matching remove.
        if (isSetupMaster)
        {
            if (GameTotalDataManager.Instance.IsSetuping == false)
            {
                isSetupMaster = false;
                // ぐるぐるを外す
                DialogManager.Instance.SubNetworkAccess();
                
                //　通学タイムアウト再チェック
                Network.NetworkDefine.SetupTimeOutValue();
                
                // アセットバンドルのチェック
                DialogManager.Instance.AddNetworkAccess();
                AssetBundleLoader.Instance.CheckAssetBundles(this.CallbackAssetBundle);
            }
		} else if(newsCheckFlag && enableAutoNews){
			
			// Tried only on frames when master setup is not pending. The page opens only if the
			// save data marks the user data as made, but the flag is cleared either way, so the
			// attempt happens once.
			if(SaveDataManager.Data.makeUserData)
			{
				newsView.Open(new_url);
			}
		
			newsCheckFlag = false;
        }

        //　利用規約ウィンドウの処理
        switch (g_nState)
        {
		case STATE_OPEN_USER_POLICY_WINDOW:
		{
            // Without a policy window the flow skips agreement and goes straight to starting the
            // game.
            if (loginUserPolicyWindow != null )
            {
			    this.loginUserPolicyWindow.OpendWindow( CallbackCloseUserPolicyWindow , this.loginUserPolicyScrollViewWindow );
			    g_nState = STATE_EXECUTE_USER_POLICY_WINDOW;
            }
            else
            {
                g_nState = STATE_GAME_START;
            }
		}break;
			
		// Sends the agreement with a single placeholder parameter. The state moves on in the same
		// frame, so the request goes out once and later frames wait in state 4 for
		// saveUseAgreementCallback.
		case STATE_AGREEMENT_USER_POLICY:
			{
				NetManager.WWWParam    param = new NetManager.WWWParam();
				param.strApiName = "save_use_agreement";
				param.pList.Add(new NetManager.KeyValue("dummy", "dummy", 0));
				param.callback     = saveUseAgreementCallback;
				
				// 通信開始
				NetManager.getInstance().connect(param);
				
				g_nState = STATE_SEND_AGREEMENT_FLAG;
			}break;
			
		case STATE_GAME_START:
	        {
	            // Moving to STATE_END right after this call keeps the game from being started
	            // twice on later frames.
	            GameStateManager.gameStartFromUserPolicy();
     			g_nState = STATE_END;
      	    }break;
		}
    }
    
    public void CallbackCloseUserPolicyWindow(int _result)
    {
		// The result is not inspected, so every close of the policy window moves on to sending the
		// agreement.
		g_nState = STATE_AGREEMENT_USER_POLICY;
	}
	
 	/// <summary>
 	/// Logs the error id and text, then moves to game start whatever nErrorID holds.
 	/// </summary>
 	public void saveUseAgreementCallback(int nErrorID, string strText)
    {
        Debug.Log("nErrorID = " + nErrorID);
        Debug.Log("strText = " + strText);
        
		g_nState = STATE_GAME_START;
    }

    public void OnButtonClickStart()
	{
		// Records the root check in GameTotalDataManager before any guard, so the flag is updated
		// even when the press is then ignored. The other handlers only log that flag.
		if (InitialScene.isRooted())
        {
            Debug.LogError("Rooted Checking 1 fail");
            GameTotalDataManager.Instance.setRootBreak(true);
        }
        else
        {
            Debug.LogError("Rooted Checking 1 pass ");
            GameTotalDataManager.Instance.setRootBreak(false);
        }
        
		//　お知らせが開かれていれば　押させない.
		if( this.newsView.IsOpen() == true )
		{
			return;
		}
		
		if ( isPushButton == true )
		{
			return;
		}

        // ボタンを押して、何かウィンドウが開くのか
        isPushButton = true;
        
		// Without a loaded config there is no server to ask, so the region and server panel must
		// set one before StartGame can run.
		bool isConfigSecceeded = Settings.Instance.LoadConfig();
		
		if (!isConfigSecceeded) {
			Debug.LogWarning("[LoginScene] missing server config");
			if (PlayerPrefs.GetInt(FirstLoginKey, 0) > 0) {
					PlayerPrefs.SetInt(FirstLoginKey, 0);
					PlayerPrefs.Save();
					// Opening the panel already runs SetDefaultRegion. It runs again here, and
					// when it yields a region the OK handler runs at once: it applies the config,
					// sends the status request and closes the panel, so the player does not have
					// to choose.
					this._OpenRegionAndServerSelector( SELECT_SERVER_MODE.START_GAME );
                    SetDefaultRegion();
                    if( this.regionData != null )
                    {
                        OnButtonClickOkForRegionAndServerSelector();
                    }
                    else
                    {
                        this._OpenRegionAndServerSelector( SELECT_SERVER_MODE.START_GAME );
                    }
			} else {
				this._OpenRegionAndServerSelector( SELECT_SERVER_MODE.START_GAME );
			}
		} else {
			// isFirstCheck is already false after Start's request, so a successful reply here
			// leads on to master versions and the login.
			StartGame();
		}
    }
    
    public void OnButtonClickDeviceChange()
    {
        if (GameTotalDataManager.Instance.getRootBreak())
        {
            Debug.LogError("Rooted Checking 2");
        }

		//　お知らせが開かれていれば　押させない.
		if( this.newsView.IsOpen() == true )
		{
			return;
		}
		
		if ( isPushButton == true )
		{
			return;
		}

        // ボタンを押して、何かウィンドウが開くのか
        isPushButton = true;

        // The device-change window itself opens only after a server is chosen and applied in the
        // panel's OK handler.
        if( loginDeviceChangeView != null )
        {
            this._OpenRegionAndServerSelector( SELECT_SERVER_MODE.CHANGE_DEVICE );
        }
    }
    
    // 機種変更ウィンドウが閉じた
    public void CallbackCloseWindow( int _result)
    {
        // Closing the device-change window is what allows the login buttons to be used again.
        isPushButton = false;
    }
    
    /// <summary>
    /// 「オプション」ボタンをクリック
    /// </summary>
    public void OnButtonClickOption()
    {
		//　お知らせが開かれていれば　押させない.
		if( this.newsView.IsOpen() == true )
		{
			return;
		}
        
		if ( isPushButton == true )
		{
			return;
		}
        
        //　ボタンを押して、何かウィンドウが開くのか
        isPushButton = true;

        // isPushButton is left set because this handler leaves the scene.
        GameStateManager.LoadLevelAndEffect("Option");
    }

    /// <summary>
    /// テストボタンをクリックした.
    /// </summary>
    public void OnButtonClickTest()
    {
        Debug.Log("BUTTON TEST");
        TutorialManager manager = TutorialManager.GetInstance();

        // Shows the tutorial finish screen as a test. Its start callback destroys the instance it
        // receives.
        ImageScreenForTutorialFinish instance   = (Instantiate(manager.prefabImageScreenFinish)) as ImageScreenForTutorialFinish;
        instance.SetStart((ImageScreenForTutorialFinish instance2) =>
        {
            Destroy(instance2.gameObject);
        });
    }
    
    public void OnButtonClickResetUiid()
    {
        Debug.Log("BUTTON RESET UIID");
        Debug.Log("UIID: " + NetworkManager.Instance.Uiid);
        DialogManager.Instance.CallAppliDialog(
            "UIID[" + NetworkManager.Instance.Uiid + "]。\n削除しますか？",
            SystemDialog.AppearanceType.Confirm,
            SystemDialog.ButtonType.YesNo,
            (Dialog dialog, int result) => {
            // Only a result of 1 from the Yes/No dialog resets the UIID. UpdateUiid runs before
            // the second dialog, so that dialog shows the new value.
            if(result == 1)
            {
                UiidUtility.Reset();
                NetworkManager.Instance.UpdateUiid();
                DialogManager.Instance.CallAppliDialog(
                    "リセットしました。\nUIID[" + NetworkManager.Instance.Uiid + "]。",
                    SystemDialog.AppearanceType.Infomation,
                    SystemDialog.ButtonType.Ok,
                    null);
            }
        });
    }

    /// <summary>
	/// お知らせの「お知らせ」ボタンを押された.
    /// </summary>
    public void OnButtonClickNews()
    {
        if (GameTotalDataManager.Instance.getRootBreak())
        {
            Debug.LogError("Rooted Checking 3");
        }

		// News is blocked while another button flow is open, but unlike the other handlers it is
		// not blocked by the news view itself; the view is simply not opened twice.
		if( isPushButton == true )
		{
			return;
		}
        
		//　お知らせがまだ開かれていなければ開く.
		if( this.newsView.IsOpen() == false )
		{
			this.newsView.Open(new_url);
		}
    }
    
    public void OnButtonClickPushLauncher()
    {
        if (GameTotalDataManager.Instance.getRootBreak())
        {
            Debug.LogError("Rooted Checking 4");
        }
        
        if (Application.platform == RuntimePlatform.Android)
        {
            if(this.launcherObject != null)
            {
                // Does nothing on other platforms or when the launcher object was not created in
                // Start.
                this.launcherObject.Call( "showLauncher" );
            }
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            // On Android, gaining focus retries initGcmClass if either static is still null and
            // forwards a resume to the launcher. OnApplicationPause forwards the matching pause.
            if(focus)
            {
                if(LoginScene.activity == null || LoginScene.gcmClass == null)
                {
                    initGcmClass();
                }
                if(this.launcherObject != null)
                {
                    this.launcherObject.Call( "onResume" );
                }

            }
        }
    }
    
	void OnApplicationPause(bool pause)
	{
        if(Application.platform == RuntimePlatform.Android)
        {
            if(pause)
            {
                if(this.launcherObject != null)
                {
                    this.launcherObject.Call( "onPause" );
                }
            }
        }
	}
    
      public void OnButtonClickCMake()
    {
        Debug.Log("BUTTON  CMAKE");
        // Loads the character-making scene directly, outside the login chain.
        Application.LoadLevel("CharaMake");
    }
    
    //------------------------------------------------------------
    // Method
    //------------------------------------------------------------
    
    /// <summary>
    /// ゲームを開始
    /// </summary>
    private void StartGame()
    {
        // The reply, and every message that follows from it in the login chain, goes to
        // CallbackMessage.
        MessageGetApplicationStatus message = new MessageGetApplicationStatus(CallbackMessage);
        message.Send();
    }
    
    // メッセージコールバック ゲーム用
    private bool CallbackMessage(Network.Message message)
    {
        // Clearing isPushButton on every reply, success or failure, allows the buttons to be used
        // again once the server has answered.
        NetworkManager manager      = NetworkManager.Instance;
        bool           isErrorAlert = false;

        // ボタンを押せる状態に戻しておく
        isPushButton = false;

        // 種類別の処理
        switch (message.Command)
        {
            case Command.GetApplicationStatus:
                {
                    MessageGetApplicationStatus msg = (MessageGetApplicationStatus)message;
                    
                    // The old value is kept before clearing, so only the first reply after Start
                    // takes the news branch.
                    bool oldFirst   = this.isFirstCheck;
                    isFirstCheck    = false;
                    
                    if (message.IsSuccess == true)
                    {
                        if( oldFirst == true )
                        {
                            //　ページを開く
                            this.enableAutoNews = true;
                        }
                        else
                        {
                            // マスター取り直し
                            MessageGetMasterVersions message_getMasterVersions = new MessageGetMasterVersions(CallbackMessage);
                            message_getMasterVersions.Send();
                        }
                        return true;
                    }
                    
                    // On failure, maintenance needs no extra step here. A version mismatch shows
                    // an error dialog whose button is relabelled for updating and opens
                    // msg.UpdateLocation.
                    switch (msg.ResultCode)
                    {
                        case MessageGetApplicationStatus.Result.ErrorMaintenance:   // メンテナンス中
                            break;
                            
                        case MessageGetApplicationStatus.Result.ErrorVersion:　//　バージョンが違う
                            SystemDialog dlgVersionDiff = DialogManager.Instance.CallSystemDialog(
                                TextDataManager.Change("C_NETWORK_MESSGE_ERROR_VERSION"),
                                SystemDialog.AppearanceType.Error,
                                SystemDialog.ButtonType.Ok,
                                delegate(Dialog dialog, int result)
                                {
                                    //　店舗へジャンプ！
                                    Application.OpenURL(msg.UpdateLocation);
                                }, 0f);
                            
                            //　ボタンの文字を「更新」にする
                            dlgVersionDiff.SetButtonLabel(SystemDialog.Result.Ok, TextDataManager.Change("C_NETWORK_BUTTON_UPDATE_VERSION"));
                            
                            // ボタンを押させないフラグを立てておく
                            isErrorAlert = true;
                            // This makes the final return true for the version case only. Every
                            // other unhandled failure returns false.
                            break;
                    }
                    
                    break;
                }

            // マスターのバージョン. 
            case Command.GetMasterVersions:
                {
                    MessageGetMasterVersions msg = (MessageGetMasterVersions)message;
                    
                    if (message.IsSuccess == true)
                    {
                        // Master data is downloaded only when the version check reports that an
                        // update is needed. Otherwise the flow goes straight to the asset bundle
                        // check.
                        if (GameTotalDataManager.Instance.CheckUpdateAll(msg.Versions) == true)
                        {
                            // マスターデータの獲得
                            MessageGetMasters message2 = new MessageGetMasters(CallbackMessage);
                            message2.Send();
                        }
                        else
                        {
                            //　通学タイムアウト再チェック
                            Network.NetworkDefine.SetupTimeOutValue();

                            // アセットバンドルのチェック
                            DialogManager.Instance.AddNetworkAccess();
                            
                            // アイドルタイマー解除
                            Screen.sleepTimeout = SleepTimeout.NeverSleep;
                            
                            // The screen is kept awake while bundles are checked.
                            // CallbackAssetBundle's error branch or SetupData sets the system
                            // sleep setting back.
                            AssetBundleLoader.Instance.CheckAssetBundles(this.CallbackAssetBundle);
                        }
                        return true;
                    }
                    break;
                }

            // マスター獲得 
            case Command.GetMasters:
                if (message.IsSuccess == true)
                {
                    MessageGetMasters msg = (MessageGetMasters)message;
                    // The setup can take several frames, so the handoff goes through isSetupMaster
                    // and Update's polling instead of starting the asset check here.
                    GameTotalDataManager.Instance.SetupAll(msg.Versions, msg.Datas);
                
                    // アセットバンドルのチェック
                    DialogManager.Instance.AddNetworkAccess();
                    this.isSetupMaster = true;
                    
                    return true;
                }
                break;

            // ログイン 
            case Command.Login:
                if (message.IsSuccess == true)
                {
                    MessageLogin msg = (MessageLogin)message;
                    // A successful login hands the session id, user id, server time, bonus data
                    // and blacklist type to the game start.
                    GameStateManager.StartGame(msg.SessionId, msg.UserId, msg.ServerTime, msg.BonusData, msg.BlackListType);
                    return true;
                }
                else if (((MessageLogin)message).IsUserNotFound == true)
                {
					// 新規ユーザーの場合
                    if( loginUserPolicyWindow != null )
                    {
                        // A new user must close the policy window, whose callback creates the
                        // temporary club and signs up. Returning true keeps the session from being
                        // ended below.
                        this.loginUserPolicyWindow.OpendWindow(CallbackCloseUserPolicyWindowNewUser, this.loginUserPolicyScrollViewWindow);
                    }
                    else
                    {
                        Debug.Log(" ******************* Login 1 ******************* " );
                        TemporaryClubCreate();	//　規約ウィンドウが破棄されていたら　とりあえず
                    }
                    return true;
                }
                else if ( ((MessageLogin)message).IsUserLoginNg == true )
                {
                    //　規約ページよりはやく！
                    string lblMessage = string.Empty;

                    // Checked before the policy window path is reached. The dialog's callback is
                    // empty, so the player stays on the login screen.
                    lblMessage = "C_BLACK_LIST_LOGIN_NG_USER";

                    DialogManager.Instance.CallAppliDialog
                    (
                        TextDataManager.Change(lblMessage),
                        SystemDialog.AppearanceType.Warning,
                        SystemDialog.ButtonType.Ok,
                        delegate(Dialog dialog, int result)
                        {
                        }
                    );
                    return true;
                }
                break;
                
            case Command.GetURLRedirect: 　
                {
                    MessageGetURLRedirect msg = (MessageGetURLRedirect)message;
                    if (msg.IsSuccess == true)
                    {
                        // The redirected server URL is stored before the status request is sent
                        // again, so that request and every later one use it.
                        Network.NetworkDefine.SetSeverURL(msg.URL);
                        this.isGetServerURL = true;
                        
                        //  ApplicationStatusチェックを行う
                        MessageGetApplicationStatus message2 = new MessageGetApplicationStatus(CallbackMessage);
                        message2.Send();                    
                        return true;
                    }
                        
                    break;
                }
        }

        // セッションが残っていれば削除しておく
        if (manager.IsSession == true)
        {
            // Reached only by replies that were not handled above, so any failed step ends the
            // network session before returning.
            manager.EndSession();
        }
        
        return isErrorAlert;
    }
    
    // 利用規約ウィンドウが閉じた
    public void CallbackCloseUserPolicyWindowNewUser( int _result)
    {
      Debug.Log(" ******************* Login 2 ******************* " );
      // ゲーム開始
      TemporaryClubCreate();
    }
    
    // アセットバンドルチェック完了コールバック
    private void CallbackAssetBundle(int _result, string _error)
    {
        // A nonzero result continues to data setup after a garbage collection. Zero shows an error
        // dialog and stops the chain.
        if (_result != 0)
        {
            // ガベージコレクション。
            MemoryUtility.SystemGC();
            
            // データのセットアップ
            StartCoroutine(SetupData());
        }
        else
        {
            string errorString  = null;


	        int statusCode = AssetBundleLoader.Instance.statusCode;
		    // This status code gets the plain connection message. Any other code is formatted with
		    // the code, the user id and the session id, each shown as "-" when unknown, so the
		    // failure can be traced on the server.
		    if(statusCode == 21000)
		    {
		    	errorString = TextDataManager.Change("C_ASSETBUNDLE_MESSGE_ERROR_CONNECT");
			}
            else
            {
                //　サーバーに通知して追跡可能にする
                string userID   = "-";
                string sessionID= "-";
                
                if(GameStateManager.UserData.Value != null)
                {
                    userID  = GameStateManager.UserData.Value.id.ToString();
                }
                
                if (!(string.IsNullOrEmpty(NetworkManager.Instance.SessionId)))
                {
                  sessionID = NetworkManager.Instance.SessionId;
                }
                
                errorString = string.Format(TextDataManager.Change("C_ASSETBUNDLE__MESSGE_ERROR_ETC"), statusCode, userID, sessionID);
            }

            // 通信エラーダイアログを表示
            DialogManager.Instance.CallSystemDialog(errorString, SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, null);

            // ぐるぐるを外して、アイドルタイマーを消す
            DialogManager.Instance.SubNetworkAccess();
            // Removes the spinner added for the bundle check and lets the screen sleep again,
            // because this path does not reach SetupData.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    // データのセットアップ終了.
    public IEnumerator SetupData()
    {
        // Runs as a coroutine. Each yield of false waits one frame between setup steps, and the
        // login message is sent only after every step has finished.
        Debug.Log("SetupData");
        AssetBundle bundle                  = null;
        AssetBundleLoader loader            = AssetBundleLoader.Instance;
		
        // モデル
        {
            Debug.Log("Model Setup");
            PlayerAvatar.AvatarController.InitialCheck();
            Debug.Log("end");
        }
        
		yield return false;

        // サウンド
        if (!Sound.IsSoundLoad)
        {
            Debug.Log("Sound Setup");
            // サウンド用アセットバンドルのロード.
            bundle = loader.LoadAssetBundleFromLocal(AssetBundleData.Type.SOUND.GetLabel());
			yield return StartCoroutine(Sound.GetInstance().SetupSound(bundle));

			// Unload(false) frees the bundle's data but keeps the assets already loaded from it,
			// which the sound setup has just used.
			bundle.Unload(false);
			Destroy(bundle);
			bundle = null;
            
            MemoryUtility.SystemGC();
        }
        Debug.Log("end");

        //　キャッシュを捨てる.
        Resources.UnloadUnusedAssets();
		yield return false;
        // ぐるぐるを外して、アイドルタイマーを消す
        DialogManager.Instance.SubNetworkAccess();
        // The spinner and the no-sleep setting end here, before the login reply arrives.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        // ログイン
        {
            MessageLogin message = new MessageLogin(CallbackMessage);
            message.Send();
        }
    }
    
    /// <summary>
    /// 一時的に作成中のクラブを登録します
    /// </summary>
    public void TemporaryClubCreate()
    {
        // とりあえず、格好っぽい名前と、紋章と、UniformSetの1番目をもたせるぞ
        UserData userData   = new UserData();
        // Fills placeholder user data: fixed name, emblem and hometown values, uniforms copied
        // from uniform set 1, and no invitation or social ids.
        userData.club_name  = "BFB";
        userData.emblem_id  = 1;
        userData.hometown_id= 38;
        UniformSetData uniformSetData   = UniformSetDataManager.Get(1);
        userData.field_uniform_items    = uniformSetData.field_uniform_items;
        userData.keeper_uniform_items   = uniformSetData.keeper_uniform_items;
		userData.invitation_id = null;
		userData.facebook_id   = null;
		userData.twitter_id    = null;

        // The reply goes to TemporaryCallbackMessage, not CallbackMessage, so a failed signup does
        // not end the session.
        MessageSignUpDummy message = new MessageSignUpDummy(TemporaryCallbackMessage, userData);
        message.Send();
    }
    
	// 一時的にクラブ登録
    bool TemporaryCallbackMessage(Network.Message message)
    {
        switch (message.Command)
        {
            case Command.SignUpDummy:
                {
                    MessageSignUpDummy msg = (MessageSignUpDummy)message;
                    if (message.IsSuccess == true)
                    {                       
                        // A successful signup starts the game with no bonus data and a blacklist
                        // type of 0.
                        GameStateManager.StartGame(msg.SessionId, msg.UserId, msg.ServerTime, null, 0);
                        return true;
                    }
                    else
                    {
                        // 通信失敗時にエラー処理.
                        string conplimentMessage = null;
                        Dialog.Callback callback = null;
                        if (msg.IsNotSupportedCharacter == true)
                        {
                            conplimentMessage   = TextDataManager.Change("C_NAME_ERROR_SIGNUP");
                            callback            = delegate(Dialog dialog, int result) {
                                GameStateManager.GotoLogin();
                            };
                        }
                        // Checked after the character error, so when both flags are set the
                        // device-token message is the one shown. Either dialog's OK goes back to
                        // the login screen.
                        if(msg.IsUsedOutDeviceToken == true){
                            conplimentMessage = TextDataManager.Change("C_DEVICE_TOKEN_ERROR_SIGNUP");
							
							//　デバイストークンが使われていたらやり直ししてもらう
                            callback            = delegate(Dialog dialog, int result) {
                                GameStateManager.GotoLogin();
                            };
                        }
                        
                        if (conplimentMessage != null)
                        {
                            // どちらにしても注意引くだけなので、ボタン押させて進ませるだけにしておこう。
                            DialogManager manager = DialogManager.Instance;
                            manager.CallAppliDialog(
                                conplimentMessage,
                                SystemDialog.AppearanceType.Warning,
                                SystemDialog.ButtonType.Ok,
                                callback);
                            return true;
                        }
                    }
                    
                    break;
                }
        }
        
        // Other signup failures, and any other command, fall through to false without a dialog.
        return false;
    }
    
    /// <summary>
    /// Debug helper that only logs the current user's club name, emblem and hometown, or logs that
    /// there is no user data.
    /// </summary>
    public void CheckUserParam()
    {
        if ( GameStateManager.UserData.Value != null )
        {
            Debug.Log(" ******************* GameStateManager.UserData.Value ********************" );
            Debug.Log("club_name = " + GameStateManager.UserData.Value.club_name);
            Debug.Log("emblem_id = " + GameStateManager.UserData.Value.emblem_id);
            Debug.Log("hometown_id = " + GameStateManager.UserData.Value.hometown_id);
        }
        else
        {
            Debug.Log(" ******************* GameStateManager.UserData.Value is not ********************" );
        }
    }
	
	//	===================================================================
	//	サーバーバージョン表示用.
	//	=================================================================
	private enum SELECT_SERVER_MODE
	{
		/// <summary>
		/// The mode decides what the OK handler does after setting the config: START_GAME sends the
		/// status request and CHANGE_DEVICE opens the device-change window. It is reset to NONE
		/// when the panel closes.
		/// </summary>
		NONE,
		START_GAME,		//　ゲーム開始ボタンを押して、自動でサーバー情報を獲得できなかった場合
		CHANGE_DEVICE,	//　機種変更
	}

    //UIはPrefabでは絶対に管理しない派なのでマニュアルで設置しましょう。
    public GameObject								regionAndServerSelector	    = null;	// 地域選択＋サーバー選択パネルオブジェクト
    public Choice									regionChoice				= null;	// 地域チョイス
    public Choice									serverChoice				= null;	// サーバーチョイス
    public LabelButton								okButton					= null;	// 決定ボタン
    public Label									labelServer				    = null;	// サーバーラベル
    public GameObject								maskOkButton				= null;	// 決定ボタンマスク

    private SELECT_SERVER_MODE                     selectServerMode             = SELECT_SERVER_MODE.NONE;  //　どの場所サーバーの設定を行おうとしているか保持している
    

    //	選択されたサーバーの設定内容
    private Settings.LOCALE_SETTING					regionData					= null;	// リージョン設定
    /// <summary>
    /// These are set by the choice callbacks and SetDefaultRegion. The OK handler needs regionData
    /// to be non-null and reads serverData's locale and server name.
    /// </summary>
    private Settings.SERVER_SETTING					serverData					= null;	// サーバー設定
	
	public void OnChoicePanelNameRegion()
	{
        // The server list is rebuilt for the new region before item 0 is read, so the default
        // server always belongs to the chosen region.
        this.regionData = (Settings.LOCALE_SETTING)this.regionChoice.list.SelectedItem.Data;
        this.UpdateServerList();
        if(this.regionData == null)
        {
            this.serverData = null;
		} else {
            this.serverData = (Settings.SERVER_SETTING)this.serverChoice.list.GetItem(0).Data;
        }
	}
	public void OnChoicePanelNameServer()
	{                
        // Replaces the default server picked in OnChoicePanelNameRegion with the player's choice.
        this.serverData = (Settings.SERVER_SETTING)this.serverChoice.list.SelectedItem.Data;
	}
    
    private void UpdateServerList()
    {        
        CreateServerListGenerator generator = this.serverChoice.list.GetComponent<CreateServerListGenerator>();
        // With no region, the server list is cleared and the OK button is disabled, greyed and
        // masked, so a config cannot be applied without a region.
        if(this.regionData == null)
        {
            if(generator.List != null)
            {
                generator.List.ClearList();
            }
            this.okButton.enabled = false;
            this.labelServer.textColor = Color.gray;
            this.maskOkButton.SetActive(true);
        }
        else
        {
            generator.SetRegion(this.regionData);
            this.okButton.enabled = true;
            this.labelServer.textColor = Color.white;
            this.maskOkButton.SetActive(false);
        }
        
        // Refreshes the server choice button after either branch so it matches the list.
        this.serverChoice.UpdateButton();
    }

    /// <summary>
    /// 「OK」ボタンをクリック
    /// </summary>
    public void OnButtonClickOkForRegionAndServerSelector()
    {
        if (this.regionData == null)
        {
            return;
        }

        // If SetConfig fails, the panel stays open and the mode is kept, so the player can choose
        // again.
        if(Settings.Instance.SetConfig(serverData.LOCALE, serverData.SERVER_NAME))
        {
            if( this.selectServerMode == SELECT_SERVER_MODE.START_GAME )
            {
                this.StartGame();
            }
            else if(this.selectServerMode == SELECT_SERVER_MODE.CHANGE_DEVICE)
            {                    
                this.loginDeviceChangeView.OpendWindow( this.CallbackCloseWindow );
            }
            // Closing comes after the mode has been acted on, because closing resets
            // selectServerMode to NONE.
            this._CloseRegionAndServerSelector();
        }
        else
        {
            Debug.LogWarning("[LoginScene]OnButtonClickOkForRegionAndServerSelector: SetConfig failed");
        }
    }
    
    /// <summary>
    /// 「キャンセル」ボタンをクリック
    /// </summary>
    public void OnButtonClickCancelForRegionAndServerSelector()
    {
        // Also pushed to EscapeHandler when the panel opens, so the back key cancels the same way.
        // Clearing isPushButton allows the login buttons again.
        this._CloseRegionAndServerSelector();
        this.isPushButton = false;
    }

    /// <summary>
    /// サーバー選択パネルを開く
    /// </summary>
    private void _OpenRegionAndServerSelector( SELECT_SERVER_MODE mode )
    {
        // Removed again in _CloseRegionAndServerSelector, so each time the panel opens and closes
        // the handler is added and removed once.
        EscapeHandler.Instance.Push(this.OnButtonClickCancelForRegionAndServerSelector);
			
        //　テキストデータベースを作成する.
        string messageWork = TextDataManager.Change("NX_REGION_SELECTION_MESSAGE1");
        
        // If the text lookup returns nothing or echoes the key back, the text data is not set up
        // yet, so local text is loaded before the panel shows its messages.
        if( string.IsNullOrEmpty(messageWork) || messageWork.Equals("NX_REGION_SELECTION_MESSAGE1"))
        {
			Debug.Log("text resource local setup");
            TextDataManager.Instance.LocalSetup();
        }
        
        this.selectServerMode = mode;
        
        // Development builds move the server choice to an x of 100 and keep its y and z.
        if( Settings.Instance.ForDevelopment )
        {
            //　開発環境では　移動 
            this.serverChoice.transform.localPosition = new Vector3(100,this.serverChoice.transform.localPosition.y,this.serverChoice.transform.localPosition.z);
        }
        
        // パネルを表示
        this.regionAndServerSelector.SetActive(true);
        
        // リージョン選択肢の作成
        this.regionChoice.SetupList();
        ListGenerator gen = this.regionChoice.list.GetComponent<ListGenerator>();
        
        // Creates an item at index 0 of the region list right after SetupList, before the default
        // region is chosen from the list.
        gen.List.CreateItem(gen.itemPrefab, 0);

        // Picks a region from the device time zone, which also fills the server list and a default
        // server.
        this.SetDefaultRegion();
    }
    
    /// <summary>
    /// サーバー選択パネルを閉じる
    /// </summary>
    private void _CloseRegionAndServerSelector()
    {
        EscapeHandler.Instance.RemoveIfContain(this.OnButtonClickCancelForRegionAndServerSelector);
        
        // パネルを非表示
        this.regionAndServerSelector.SetActive(false);

        // Each part is checked for null before the lists are hidden.
        if (regionChoice != null && regionChoice.list != null && regionChoice.list.gameObject != null)
        {            
            regionChoice.list.gameObject.SetActive(false);
        }
        if (serverChoice != null && serverChoice.list != null && serverChoice.list.gameObject != null)
        {            
            serverChoice.list.gameObject.SetActive(false);
        }
        
        this.selectServerMode = SELECT_SERVER_MODE.NONE;
    }
    
    /// <summary>
    /// リージョンの初期値設定
    /// </summary>
    private void SetDefaultRegion()
    {
        // Maps the device time zone to a country code; for example, "Asia/Taipei" or "ROC" gives
        // "TW". The code is compared with the settings keys, ignoring case, and then with each
        // region list item's data. The first item that matches is selected. When nothing matches,
        // item 0 is selected. Either way OnChoicePanelNameRegion then sets regionData and
        // serverData.
        string countryCode = string.Empty;
        Debug.Log("Current Time Zone: " + TimeZone.GetTimeZoneID());
        switch(TimeZone.GetTimeZoneID())
        {
        case "Asia/Chongqing":
        case "Asia/Chungking":
        case "Asia/Shanghai":
            countryCode = "CN";
            break;
        case "Asia/Taipei":
        case "ROC":
            countryCode = "TW";
            break;
        case "Asia/Hong_Kong":
        case "Hongkong":
            countryCode = "HK";
            break;
        case "Asia/Bangkok":
            countryCode = "TH";
            break;
        }
        Debug.Log("Country: " + countryCode);
        
        //　大文字小文字を無視して比較する.
        foreach(string key in Settings.Instance.All.Keys)
        {
            if( countryCode.Equals(key, StringComparison.OrdinalIgnoreCase))
            {
                for(int i=0; i<this.regionChoice.list.Count; i++)
                {
                    Settings.LOCALE_SETTING localeSetting = this.regionChoice.list.GetItem(i).Data as Settings.LOCALE_SETTING;
                    if(localeSetting != null
                       && localeSetting.Equals(Settings.Instance.All[key]))
                    {
                        this.regionChoice.SetSelectedItem(i);
                        this.OnChoicePanelNameRegion();
                        return;
                    }
                }
            }
        }
        this.regionChoice.SetSelectedItem(0);
        this.OnChoicePanelNameRegion();
    }
}
