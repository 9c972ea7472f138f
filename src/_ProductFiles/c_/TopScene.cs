/*
 * Runs the club's top screen. Start first swaps a few rank textures for ones from a cached locale
 * asset bundle. It then fills the club, league-ranking and team-power labels from GameStateManager
 * data, builds the cup text and rank image, and reads the cup and night-cup schedules. The
 * night-cup step finishes in StartShowInfo, which sets procState to RECOVERY_START, and Update
 * then steps through a purchase-recovery check, an optional one-time web view and the login bonus
 * before switching on the banner camera. Button handlers share two fields: isPushButton, which
 * blocks scene jumps, and procState, which the web-view buttons may only change outside the
 * WEBVIEW state.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using Network;
using ICSharpCode.SharpZipLib.Zip;


/// <summary>
/// Scene component whose public labels, textures and objects are assigned in the scene; the texture
/// arrays are indexed by rank and digit as SetCupRank expects.
/// </summary>
public class TopScene : MonoBehaviour {
     public Label clubNameView;
     public Label clubLevelView;
     public Label clubLevelView_NextLv;
     public ProgressMeter clubExpMeterProgress;
     public Label supporterValue;
     public Label teamPowerValue;

     public GameObject emblemImageView;

     // 現在開催中リーグ
     public Label labelLeagueRankingArea;
     public Label labelLeagueRankingCountry;
     public Label valueLeagueRankingArea;
     public Label valueLeagueRankingCountry;
     public Label m_labelCupInfo;
     public Label m_labelCupSchedule;

    /// <summary>
    /// Hours after a previous night cup ends during which the night label still shows the end
    /// message; setNightDateText compares GetTimeSpanFromEnd(...).TotalHours against it.
    /// </summary>
    public static readonly float END_MESSAGE_TIME = 24f;

    public GameObject imageLeagueRankingEmblem;

    public Label nightLabelCupInfo;

    public LabelButton buttonGotoCup;

    /// <summary>
    /// Template that SetCupRank instantiates once per rank piece; the chosen texture goes on its
    /// renderer material and its scale follows the texture size.
    /// </summary>
    public GameObject texPrefab;
    /// <summary>
    /// Anchor for the rank image row; every piece is placed relative to its position and parented
    /// to its parent.
    /// </summary>
    public GameObject rankPos;
    /// <summary>
    /// Digit textures indexed by digit value 0 to 9, used for ranks of 4 and above.
    /// </summary>
    public Texture2D[] TexNumberList;
    /// <summary>
    /// Index 0 is the rank-out image (ReplaceImagesByAssetBundle may replace it) and indices 1 to 3
    /// are drawn for ranks 1 to 3; the height of element 1 also sets the vertical offset of the
    /// rank label image.
    /// </summary>
    public Texture2D[] TexTop3List;
    public Texture2D TexWinByDefault;
    public Texture2D TexRank;

    /// <summary>
    /// While true, the emblem and social buttons ignore clicks; it is true from Awake until Start
    /// has yielded once, and set back to true when one of those buttons starts a scene change.
    /// </summary>
    private bool isPushButton;

    /// <summary>
    /// Current step of the Update state machine; starts at NULL and is first moved by StartShowInfo
    /// or by the web-view buttons.
    /// </summary>
    private STATE procState;

    /// <summary>
    /// Cup schedule data resolved by getCupState from the ids in GameStateManager.CupInfo; null
    /// when the id is 0 or the lookup finds nothing.
    /// </summary>
    private CupScheduleData nowSchedule;
    private CupScheduleData previousSchedule;
    private CupScheduleData nextSchedule;
    private int currentScheduleID;
    private int previousScheduleID;
    private int nextScheduleID;
    private CupResultInfo nowCupResult;

    public GameObject m_CompensationWindowObj;
    public Camera m_bannerCamera;
    public AwardWindow m_awardWindow;
    public GameObject m_nightCupWindow;
    /// <summary>
    /// When false, SetCupRank moves rankPos to the same x as buttonGotoCup before it lays out the
    /// rank pieces.
    /// </summary>
    public bool m_isReverse;

    /// <summary>
    /// Holds every object created by SetCupRank so that CupRankImageClear can destroy them before
    /// the next layout.
    /// </summary>
    private List<GameObject> cupRankImageList = new List<GameObject>();

    /// <summary>
    /// 初期化
    /// </summary>
    public void Awake()
    {
        Debug.Log("TopScene#Awake");

        // Input stays blocked until Start has run its first pass and yielded.
        isPushButton = true;
        GameStateManager.SetUseFullScreen( false );
        CameraUtility.setupCamera();

    }
    /// <summary>
    /// Loads three named textures from the locale bundle cache and puts them in place of
    /// TexTop3List[0], TexWinByDefault and TexRank; any texture that is missing keeps its
    /// scene-assigned value and logs an error. The release call runs whenever the cache entry
    /// exists, even when its bundle is null.
    /// </summary>
    private void ReplaceImagesByAssetBundle(){
        var cachedata=ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.LOCALE.GetLabel());
        if(cachedata!=null){
            if(cachedata.bundle!=null){
                Texture2D wDrawTexture = cachedata.bundle.Load("TopPage_uiRepresentationGameRankOut") as Texture2D;
                if(wDrawTexture!=null){
                    // The rank-out slot is only overwritten when the array has at least one
                    // element.
                    if(TexTop3List!=null&& TexTop3List.Length>0){
                        TexTop3List[0] = wDrawTexture;
                    }
                }else{
                    Debug.LogError("TopPage_uiRepresentationGameRankOut is missing");
                }                
                Texture2D wDrawTexture2 = cachedata.bundle.Load("TopPage_uiTopWinByDefault") as Texture2D;
                if(wDrawTexture2!=null){                    
                    TexWinByDefault = wDrawTexture2;
                }else{
                    Debug.LogError("TopPage_uiTopWinByDefault is missing");
                }
                
                Texture2D wDrawTexture3 = cachedata.bundle.Load("TopPage_uiTopGrade") as Texture2D;
                if(wDrawTexture3!=null){                    
                    TexRank = wDrawTexture3;
                }else{
                    Debug.LogError("TopPage_uiTopGrade is missing");
                }
            }
            //cacheを再度生成する前に先に解放
            ResourceLoaderCache.Instance.releaseCacheData( AssetBundleData.Type.LOCALE.GetLabel() );//cacheを生成時にリファレンスカウントを追加しているから
        }        
    }
         
    /// <summary>
    /// 初期化
    /// </summary>
    private IEnumerator Start()
    {
        FieldPlayer.InitCoachSys();

        //bundleから画像を置き換え
        ReplaceImagesByAssetBundle();
        
        // Runs after the texture replacement so that SetCupInfo, through SetCupRank, already draws
        // with the bundle textures.
        UpdateView();
        SetCupInfo();
        // Ends in StartShowInfo, which starts the Update state machine at RECOVERY_START unless
        // the memory warning dialog postpones it.
        getCupState();

        // タッチを有効にする
        yield return false;

        // Runs on the frame after the views were built, so buttons only respond once the screen is
        // filled.
        isPushButton = false;
    }

    /// <summary>
    /// 破棄時に呼び出されます
    /// </summary>
    void OnDestroy()
    {
        // Destroys the legend appearance object that callLegendAppearance may have created. The
        // award data manager is reset only if an instance already exists, so no instance is
        // created here.
        if(m_appearanceLegendObj!=null){
            Destroy(m_appearanceLegendObj);
            m_appearanceLegendObj = null;
        }

        if( CupAwardDataManager.IsExistInstance ){
            CupAwardDataManager.Instance.Reset();
        }
    }

    /// <summary>
    /// Update walks through RECOVERY_START, RECOVERY_WAIT, INIT, then either WEBVIEW or
    /// LOGIN_BONUS, then END. CONFIRM_INIT, NEWS_INIT and RANKING_INIT are entered only from button
    /// handlers and go on to WEBVIEW. FADE_IN and FADE_OUT are never set in this class.
    /// </summary>
    private enum STATE
    {
        NULL = 0,
        RECOVERY_START,    // 復帰処理開始
        RECOVERY_WAIT,     // 復帰処理待ち
        INIT,              // 初期化
        CONFIRM_INIT,              // 初期化
        NEWS_INIT,              // 初期化
        RANKING_INIT,              // 初期化
        WEBVIEW,           // ニュース画面待ち
        LOGIN_BONUS,       // ログインボーナス
        FADE_IN,           // フェードイン
        FADE_OUT,          // フェードアウト
        END,
    }

    /// <summary>
    /// 毎フレーム呼び出されます
    /// </summary>
    public void Update()
    {
        // The default branch handles NULL, END and the two fade states.
        switch (procState)
        {
        case STATE.RECOVERY_START:
            // Starts the inventory query once, then waits in RECOVERY_WAIT for as many frames as
            // isRecovery reports true.
            BFBGoogleIABEventListener.queryInventory();
            procState = STATE.RECOVERY_WAIT;
            break;
        case STATE.RECOVERY_WAIT:
            if (BFBGoogleIABEventListener.isRecovery() == true)
            {
                return;
            }
            else
            {
                procState = STATE.INIT;
            }
            break;
        case STATE.INIT:
        {
            // The web view opens only when three things hold: the campaign data asks for it, the
            // tutorial is complete, and the top web view has not yet been checked in this session.
            isWebViewEnable = 0;
            if (CampaginSchedulesDataManager.IsWebView() == true)
            {
                isWebViewEnable = 1;
            }
            // ログインボーナスに対応
            UserData userData = GameStateManager.UserData.Value;
            if (userData.tutorial != TutorialState.COMPLETION)
            {
                isWebViewEnable = 0;
            }
            // 起動時一回のみしかWEBビュー表示しない
            if( GameStateManager.IsCheckTopWebView) {
                isWebViewEnable = 0;
            }
            // Set whether or not the page opens, so any later entry into INIT skips the web view.
            GameStateManager.IsCheckTopWebView = true;

            if (isWebViewEnable == 1){
                procState = STATE.WEBVIEW;
                // Query string built from the login-after URL (release or debug variant), the
                // user's invitation_id, and the current locale and server name.
                newsView.Open(string.Format("{0}?invitation_id={1}&locale={2}&server={3}",
                    UrlWebViewDataManager.GetLoginAfter( Settings.Instance.ForRelease == false ), userData.invitation_id, 
                    Settings.Instance.Current.LOCALE,
                    Settings.Instance.Current.SERVER_NAME));
                procState = STATE.WEBVIEW;
            }else{
                procState = STATE.LOGIN_BONUS;
            }
        }
        break;
        // Each of these three states opens its own page and then waits in WEBVIEW, just like the
        // startup web view.
        case STATE.CONFIRM_INIT:
                    newsView.Open(UrlWebViewDataManager.GetLoginBonus( Settings.Instance.ForRelease == false ));
                    procState = STATE.WEBVIEW;
        break;
        case STATE.NEWS_INIT:
                    newsView.Open(UrlWebViewDataManager.GetTopNews( Settings.Instance.ForRelease == false ));
                    procState = STATE.WEBVIEW;
        break;
        case STATE.RANKING_INIT:
            newsView.Open(UrlWebViewDataManager.GetRanking( Settings.Instance.ForRelease == false ));
            procState = STATE.WEBVIEW;
            break;
        case STATE.WEBVIEW:
            // Polled every frame; once the view reports closed, the next frame runs the login
            // bonus step again.
            if (newsView.IsOpen() == false)
            {
                procState = STATE.LOGIN_BONUS;
            }
            break;
        // LoginShowInfo runs every time this state is reached, including after each page the
        // buttons open.
        case STATE.LOGIN_BONUS:
            LoginShowInfo();
            procState = STATE.END;
            break;
        default:
            if(m_bannerCamera.gameObject.activeSelf == false){
                m_bannerCamera.gameObject.SetActive(true);
                // The XOR toggles the GUI-Standard layer bit and the OR then sets it, so either
                // way the camera ends up including that layer (bit clear: XOR sets, OR keeps; bit
                // set: XOR clears, OR sets).
                m_bannerCamera.cullingMask ^= 1 << LayerMask.NameToLayer("GUI-Standard");
                m_bannerCamera.cullingMask |= 1 << LayerMask.NameToLayer("GUI-Standard");
            }
            break;
        }
   }
    /// <summary>
    /// トランザクションIDの入手が完了した通信結果を受け取ります
    /// </summary>
    private bool GetTransactionCallback(Network.Message message)
    {
        // First step of a two-message chain: on success it takes the transaction id from the reply
        // and sends MessageStartLeagueMatch, whose reply goes to StartTheGameCallback. It returns
        // false on a failed reply.
        if (message.IsSuccess == false)
        {
            Debug.LogWarning("League：MessageStartLeagueMatch  Sent");
            return false;
        }

        // The message is cast directly, so this callback must only be attached to a
        // MessageBeginLeagueMatchTransaction request.
        MessageBeginLeagueMatchTransaction subject = (MessageBeginLeagueMatchTransaction)message;

        string transactionId = subject.TransactionId;

        MessageStartLeagueMatch.SendParameter param;
        param = new MessageStartLeagueMatch.SendParameter();
        param.transaction_id = transactionId;
        Debug.LogWarning("League：MessageStartLeagueMatch  Sent");
        new MessageStartLeagueMatch(StartTheGameCallback, param).Send();
        return true;
    }
    /// <summary>
    /// START_JUDGEを呼外した応答を受け取ります
    /// </summary>
    private bool StartTheGameCallback(Network.Message message)
    {
        if (message.IsSuccess == false)
        {
            Debug.LogWarning("League：MessageStartLeagueMatch  Sent");
            return false;
        }
        // Starts the match cost process in KNOCKOUT mode with no callback; it is reached only
        // after both requests have succeeded.
        CostProcess.StartProcess(CostProcess.CostType.Match,(int)CostProcess.MatchMode.KNOCKOUT,false,null);
        return true;
    
    }

    /// <summary>
    /// 伝説選手ミッションの演出を呼び出す
    /// （伝説選手はチームの外、AssetBundlePrefab）
    /// 必要な条件を満たしていなければ呼び出さない
    /// オブジェクトがNULLの場合はインスタンス生成
    /// </summary>
    public CLegendAppearanceScene m_appearanceLegendPrefab;
    /// <summary>
    /// Instance created by callLegendAppearance from m_appearanceLegendPrefab; OnDestroy clears it,
    /// and so does the fall-through path of callLegendAppearance.
    /// </summary>
    private CLegendAppearanceScene m_appearanceLegendObj = null;
    /// <summary>
    /// Set once the legend appearance has been instantiated. Nothing in this class resets it, so
    /// the appearance is created at most once per TopScene instance.
    /// </summary>
    private bool m_isCallLegendAppearance = false;

    /// <summary>
    /// Decides which legend step to report through in_callBack, and reads only element 1 of the
    /// circle result arrays, so those arrays need at least two entries. Three outcomes are
    /// possible: it starts the appearance scene (which receives the callback), it calls back with
    /// LEGEND_RESULT and the previous schedule data, or it calls back with NON. Paths that neither
    /// start the scene nor return early reach the final block, which destroys any existing
    /// appearance object and reports NON.
    /// </summary>
    public void callLegendAppearance(CLegendAppearanceScene._callBack in_callBack){
        LegendInfo wLegInfo = GameStateManager.LegendInfo.Value;

        // The blink flag is cleared up front and set again only in the branch where the entry is
        // shown but the result is not.
        GameStateManager.SetBlinkLegendMission(false);
        bool wIsFinishProduce = false;
        // Looked up before the id is checked, but used only when the current id is non-zero.
        LegendScheduleData wNewScheduleData = LegendScheduleDataManager.GetData(wLegInfo.legend_schedule_id);
        if(wLegInfo.legend_schedule_id != 0){
            TimeSpan wTimespan = wNewScheduleData.GetTimeSpanFromEnd(DateTime.Now);
            // A negative span means the current legend schedule has not reached its end yet.
            if(wTimespan.TotalSeconds<0){
                //通常挑戦状態
                LegendCircleResult target_circle = wLegInfo.legend_circle_result[1];
                // An unseen result from the previous schedule comes before the current schedule:
                // if its entry was shown but its result was not, the callback gets LEGEND_RESULT
                // and the method returns.
                if(wLegInfo.previous_legend_schedule_id != 0 && wLegInfo.previous_legend_circle_result != null && wLegInfo.previous_legend_circle_result[1].entry_viewed==GameDefine.LEGEND_VIEW_SHOW){
                    if(wLegInfo.previous_legend_circle_result[1].result_viewed==GameDefine.LEGEND_VIEW_NOSHOW){
                        LegendScheduleData wPreviousScheduleData = LegendScheduleDataManager.GetData(wLegInfo.previous_legend_schedule_id);
                        in_callBack(LegendInfo.STATE.LEGEND_RESULT,wPreviousScheduleData);
                        return;
                    }
                }
                // If the current entry has not been shown, the appearance scene is built once. A
                // later call while the object already exists, or after m_isCallLegendAppearance
                // was set, falls through to the final block, which destroys the object and reports
                // NON.
                if(target_circle.entry_viewed == GameDefine.LEGEND_VIEW_NOSHOW){
                    //演出が表示されていない
                    if(m_appearanceLegendObj == null && m_isCallLegendAppearance == false){
                        // If the schedule lookup fails, wIsFinishProduce stays false, so the final
                        // block destroys this new instance and reports NON.
                        m_appearanceLegendObj = Instantiate(m_appearanceLegendPrefab) as CLegendAppearanceScene;
                        if(m_appearanceLegendObj != null){
                            m_isCallLegendAppearance = true;
                            LegendScheduleData wScheduleData = LegendScheduleDataManager.GetData(GameStateManager.LegendInfo.Value.legend_schedule_id);
                            if(wScheduleData != null){
                                m_appearanceLegendObj.createLegendPlayerModel( wScheduleData );//伝説選手の取得
                                m_appearanceLegendObj.changeLightActive(false);//一旦ライトをオフに　別シーンに飛んでからライティングされたオブジェクトが表示されるためチラつく対策
                                // From here on the appearance scene owns in_callBack; the method
                                // itself does not call it on this path.
                                m_appearanceLegendObj.starteEngineRotation(in_callBack);
                                wIsFinishProduce = true;
                            }
                        }

                    }
                }else if(target_circle.result_viewed != GameDefine.LEGEND_VIEW_SHOW){
                    //結果が表示されていない（はじまっているけど、リザルトがきていない）
                    //戻ってきたあとに演出の開始をボタンのブリンクで知らせる
                    GameStateManager.SetBlinkLegendMission(true);
                }
            }else{
                //リザルト
                if(wLegInfo.previous_legend_schedule_id >0){
                    // Current schedule has ended and a previous one exists: LEGEND_RESULT only
                    // when the previous entry was shown and its result was not; every other case
                    // reports NON and returns.
                    if(wLegInfo.previous_legend_circle_result != null){
                        if(wLegInfo.previous_legend_circle_result[1].entry_viewed==GameDefine.LEGEND_VIEW_SHOW){ //リザルトがコンテニューにしか表示されない
                            if(wLegInfo.previous_legend_circle_result[1].result_viewed==GameDefine.LEGEND_VIEW_NOSHOW){
                                wIsFinishProduce = true;
                                LegendScheduleData wPreviousScheduleData = LegendScheduleDataManager.GetData(wLegInfo.previous_legend_schedule_id);
                                in_callBack(LegendInfo.STATE.LEGEND_RESULT,wPreviousScheduleData);
                            }else{
                                in_callBack(LegendInfo.STATE.NON,null);
                            }
                        }else{
                            in_callBack(LegendInfo.STATE.NON,null);
                        }
                    }else{
                        in_callBack(LegendInfo.STATE.NON,null);
                    }
                    // When previous_legend_schedule_id is 0 this path is skipped and the final
                    // block reports NON.
                    return;
                }else{
                    //リザルトもない場合（受け取ったあとで明日からの開催スケジュールに行っているとき）
                    //演出だけ非表示にする
                }
            }
        }else{
            //伝説カップが終了したあとのif
            if(wLegInfo.previous_legend_schedule_id != 0){
                // With no current schedule, a previous schedule reports LEGEND_RESULT when its
                // result is unseen, and NON otherwise. The entry_viewed check used on the other
                // path is not applied here.
                if(wLegInfo.previous_legend_circle_result != null){
                    if(wLegInfo.previous_legend_circle_result[1].result_viewed==GameDefine.LEGEND_VIEW_NOSHOW){
                        wIsFinishProduce = true;
                        LegendScheduleData wPreviousScheduleData = LegendScheduleDataManager.GetData(wLegInfo.previous_legend_schedule_id);
                        in_callBack(LegendInfo.STATE.LEGEND_RESULT,wPreviousScheduleData);
                    }else{
                        in_callBack(LegendInfo.STATE.NON,null);
                    }
                }else{
                    in_callBack(LegendInfo.STATE.NON,null);
                }
                return;
            }
        }

        // Reached only when no appearance was started and no earlier branch returned; this
        // includes the blink case, which also reports NON.
        if(wIsFinishProduce == false){
            if(m_appearanceLegendObj != null){
                Destroy(m_appearanceLegendObj.gameObject);
                m_appearanceLegendObj = null;
            }
            in_callBack(LegendInfo.STATE.NON,null);
        }
    }

    /// <summary>
    /// クラブ設定情報を表示
    /// </summary>
    public void UpdateView()
    {
        // Does nothing when user data is missing; otherwise it rewrites every top-panel label each
        // time it is called.
        UserData userData = GameStateManager.UserData.Value;
        if (userData == null)
        {
            return;
        }
        
        Debug.Log("greeted_list: " + userData.greeted_list);

        clubNameView.Text = userData.club_name;
        string supporter;
        string level = TextDataManager.Change("C_SELFTRAINING_LABEL_LV") + userData.level;
        string clubNextLvSupporter;

        // Number of supporters the current level needs. Example: 500 needed and
        // level_supporter_cnt 320 gives a next-level text of 180 and a meter of 320/500 = 0.64.
        int clubLvUpInfo = userData.clubLevelData.supporter_cnt;

        // At the level cap the "max" text replaces the remaining-supporter count, but the meter is
        // still computed from the same two values.
        if (userData.level < ClubLevelDataManager.Instance.LevelMax)
        {
            clubNextLvSupporter = string.Format(TextDataManager.Change("C_TOP_LABEL_LEVEL_VALUE_NEXT_LV"),
                clubLvUpInfo - userData.level_supporter_cnt );
        }
        else
        {
            clubNextLvSupporter = string.Format(TextDataManager.Change("C_TOP_LABEL_LEVEL_VALUE_NEXT_MAX"));
        }

        clubLevelView.Text = level;
        clubLevelView_NextLv.Text = clubNextLvSupporter;

        float nowValue = (float)userData.level_supporter_cnt;
        float maxValue = (float)clubLvUpInfo;

        float percent = nowValue / maxValue;
        clubExpMeterProgress.Progress = percent;

        string separator = TextDataManager.Change("C_TOP_LABEL_SEPARATOR");

        supporter = separator + string.Format(TextDataManager.Change("C_TOP_LABEL_SUPPORTER_VALUE"),
                                userData.supporter_cnt);

        supporterValue.Text = supporter;

        // 地域リーグ
        labelLeagueRankingArea.Text = HometownDataManager.Get(userData.hometown_id).name;
        labelLeagueRankingCountry.Text = TextDataManager.Change("C_TOP_LABEL_RANKING_COUNTRY");
        CupInfo cupInfo = GameStateManager.CupInfo.Value;
        // Both ranking values start as the rank-out text and are replaced only when the matching
        // ranking is above 0, so 0 or a missing CupInfo shows rank-out.
        string now_ranking = TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
        valueLeagueRankingArea.Text = now_ranking;
        valueLeagueRankingCountry.Text = now_ranking;
        if (cupInfo != null)
        {
            if (cupInfo.league_ranking_in_hometown > 0)
            {
                now_ranking = string.Format(TextDataManager.Change("C_TOP_VALUE_RANK"), cupInfo.league_ranking_in_hometown);
                valueLeagueRankingArea.Text = now_ranking;
            }
            if (cupInfo.league_ranking > 0)
            {
                now_ranking = string.Format(TextDataManager.Change("C_TOP_VALUE_RANK"),
                    cupInfo.league_ranking);
                valueLeagueRankingCountry.Text = now_ranking;
            }
        }

        // The emblem icon is loaded from the emblem id without a null check, so the id must
        // resolve to existing emblem data.
        EmblemData emblemData = EmblemDataManager.Get(userData.emblem_id);

        //エンブレム
        imageLeagueRankingEmblem.renderer.material.mainTexture = emblemData.LoadIcon();

        // Team power is computed again on every UpdateView through GetTeamTotal.
        teamPowerValue.Text = "" + GetTeamTotal();
    }

    void SetBanner()
    {

    }

    private void StartShowInfo()
    {
        // While CheckMemory reports true, it shows an OK dialog whose callback calls this method
        // again, so the state machine starts only once memory is no longer flagged.
        if (GameStateManager.CheckMemory() == true)
        {
            DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_TITLE_WARNING_MEMORY"), SystemDialog.AppearanceType.Infomation,
                    SystemDialog.ButtonType.Ok, delegate (Dialog dialog, int result) {
                        StartShowInfo(); return;
                    });  
            return;
        }

        // 終わった後に、チュートリアルが終わっていないときは、チュートリアル開始
        TutorialManager tutorialManager = TutorialManager.GetInstance();
        if (tutorialManager != null){
            tutorialManager.StartTutorial ();
        }
        // Sets RECOVERY_START after the tutorial has been started, so the next Update runs the
        // purchase recovery query.
        procState = STATE.RECOVERY_START;
    }

    private void LoginShowInfo()
    {
        // 新規じゃなければ
        UserData userData = GameStateManager.UserData.Value;
        // Players still in the tutorial get no login bonus dialog.
        if (userData.tutorial == TutorialState.COMPLETION)
        {
            GameStateManager.StartLoginBonusDialog();
        }
    }

    /// <summary>
    /// エンブレム変更ボタンクリック処理
    /// </summary>
    public void OnButtonClickEmblemChange()
    {
        // The first accepted click sets isPushButton, so later clicks are ignored while the scene
        // change runs.
        if (isPushButton == false)
        {
            isPushButton = true;
            GameStateManager.IsJumpItemEmblem = true;
            GameStateManager.GotoScene(GameScene.Inventory,false);
        }
    }
    public UIButton buttonSocial;
    public UIButton buttonTutorial2;
    public UIButton buttonBanner;

    /// <summary>
    /// ソーシャルボタンクリック処理
    /// </summary>
    private void OnButtonClickSocial()
    {
        //サウンド再生
        Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
        // The click sound plays even when the click is ignored.
        if (isPushButton == false)
        {
            isPushButton = true;
            GameStateManager.IsJumpInvite = true;
            GameStateManager.GotoSceneFromMenuBar(GameScene.Friends, null);
        }
    }

    Tutorial2Scene objectT2scene;

    /// <summary>
    /// キャンペーン情報表示開始
    /// </summary>
    public bool StartCampaignInfo(int _state, CampaignInfoDialog.Callback _callback)
    {
        // A non-zero _state instantiates a new campaign dialog on every call and keeps only the
        // latest one in objCampaign. It returns true only when the instance was created and
        // started.
        bool fRet = false;
        Debug.Log ("<color=lime> Campene _state = " + _state.ToString() + "</color>");
        if (_state != 0) { //ドメインのCampene状態確認

            {
                objCampaign = Instantiate(prefabCampaign) as CampaignInfoDialog;

                if (objCampaign != null)
                {
                    objCampaign.StartScene(_state, _callback);
                    fRet = true;
                }
            }
        }

        return fRet;
    }

    public CampaignInfoDialog prefabCampaign;
    CampaignInfoDialog objCampaign;

    public NewsView newsView;

    private int isWebViewEnable;

    /// <summary>
    /// T2ボタンクリック処理
    /// </summary>
    private void OnButtonClickTutorial2()
    {
        Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
        StartT2Scene();
    }

    /// <summary>
    /// T2操作説明開始
    /// </summary>
    public void StartT2Scene()
    {
        // T@_Scene オブジェクトが生成されていなかったら
        if (objectT2scene == null)
        {
            // Runs only when no Tutorial2Scene is held; the prefab is instantiated from Resources,
            // and the instance is then found through FindObjectOfType.
            UnityEngine.Object obj = Resources.Load(Tutorial2Scene.PREFAB_PATH);
            Instantiate(obj);
            objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
            if (objectT2scene != null)
            {
                // When the T2 scene finishes, CallbackTutorial2 runs with its result.
                objectT2scene.StartScene(this.CallbackTutorial2);
            }
        }
    }

    /// <summary>
    /// P2ミッションクリア開始
    /// </summary>
    public bool StartT2MissionClear(bool _complete)
    {
        bool fRet = false;

        return fRet;
    }


    /// <summary>
    /// T2収めた時のコールバック
    /// </summary>
    void CallbackTutorial2(int _result)
    {
        // Destroys the T2 scene, unloads unused assets and calls StartShowInfo, which resets
        // procState to RECOVERY_START whatever state it was in before.
        if (objectT2scene != null)
        {
            Destroy(objectT2scene.gameObject);
            objectT2scene = null;
            Resources.UnloadUnusedAssets();
        }

        StartShowInfo();
    }
    #region ボタンＣＬＩＣＫ処理
    public void OnClickConfirm()
    {
        // Ignored while a page is open; otherwise the next Update opens the matching page. This
        // can also interrupt the startup states.
        if (procState == STATE.WEBVIEW) return;
        procState = STATE.CONFIRM_INIT;
    }
    public void OnClickNews()
    {
        if (procState == STATE.WEBVIEW) return;
        procState = STATE.NEWS_INIT;
    }
    public void OnClickRanking()
    {
        if (procState == STATE.WEBVIEW) return;
        procState = STATE.RANKING_INIT;
    }

    public void OnButtonClickNewsBack()
    {
        // Only acts while a page is open; it moves on to LOGIN_BONUS without waiting for IsOpen to
        // report closed.
        if (procState != STATE.WEBVIEW) return;
        procState = STATE.LOGIN_BONUS;
    }

    public void OnClickBanner(){
    }

    public void OnClickGotoCup() {
        GameStateManager.GotoScene(GameScene.RepresentationGame, false);
    }

    /// <summary>
    /// Night-cup schedule data filled by getNigntCupState and read by setNightDateText; each stays
    /// null when its id is 0.
    /// </summary>
    private NightCupScheduleData nowSchedule_night;
    private NightCupScheduleData previousSchedule_night;
    private NightCupScheduleData nextSchedule_night;
    private int currentNightScheduleID;
    int previousNightScheduleID;
    int nextNightScheduleID;
    NightCupResultInfo nowCupResult_night;

    public void OnClickNightCup() {
        GameStateManager.GotoScene(GameScene.NightRepresentationGame, false);
    }

    public void SetCupInfo() {
        Debug.Log("SetCupInfo");

        // Chooses the cup bar text from CupInfo. A current schedule shows either the result (rank
        // images) or "opening"; once that schedule has ended, it shows the next cup or an end
        // message. With no current schedule, the next cup wins, then a recently ended previous
        // cup, then "undecided". A failed lookup of the current schedule returns and leaves the
        // labels as they were.
        var cupInfo = GameStateManager.CupInfo.Value;

        string str_result = string.Empty;
        string str_time = string.Empty;


        //カップ情報がNULLだったら
        if (cupInfo == null) {
            Debug.Log("NO DATA");
            return;
        }

        CupScheduleData info = null;

        if (cupInfo.current_cup_schedule_id != 0) {
            //スケジュールデータが存在する場合
            info = CupScheduleDataManager.Get(cupInfo.current_cup_schedule_id);

            if (info == null) {
                return;
            }

            //今行われているIDから新しくスケジュールデータを取得
            TimeSpan wTimespan = info.GetTimeSpanFromEnd(DateTime.Now);
            // A negative span means the current cup has not reached its end time.
            if (wTimespan.TotalSeconds < 0) {
                //カップ開催中

                //結果表示
                bool isShowResult = false;
                // phase_number starts at 1, so phase 2 reads index 1 of the group_number, ranking
                // and passed arrays.
                int groupIndex = info.phase_number-1;
                if (cupInfo.current_cup_result != null )
                {
                    // A result counts only if it belongs to this cup number and has a non-zero
                    // group for the current phase.
                    if( cupInfo.current_cup_result.cup_number == info.cup_number )
                    {
                        if( cupInfo.current_cup_result.group_number[ groupIndex ] != 0 )
                        {
                            isShowResult = true;
                        }
                    }
                }

                if( isShowResult ) {

                    //リザルト
                    m_labelCupInfo.drawAlign = Label.Align.Left;//Label(24 pixel)
                    m_labelCupInfo.transform.localPosition = new Vector3(1025,-36,-1);
                    m_labelCupInfo.Text = info.GetCupName(true);

                    ChnageRankObject(0,0,str_result);

                    m_labelCupSchedule.Text = string.Empty;


                    //ランキング情報
                    int ranking = (int)cupInfo.current_cup_result.ranking[groupIndex];
                    // A rank-out entry whose passed state is WIN_BY_DEFAULT is shown with the
                    // win-by-default image.
                    if (ranking == CupResultRankImage.RANK_OUT && cupInfo.current_cup_result.passed[groupIndex] == CupResultInfo.PASSED.WIN_BY_DEFAULT) {
                        ranking = CupResultRankImage.RANK_WIN_BY_DEFAULT;
                    }
                    SetCupRank(ranking);

                } else {
                    //準備中
                    m_labelCupInfo.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_OPENING"), info.GetCupName(true));
                    ChnageRankObject(1,1,str_result);
                    m_labelCupSchedule.Text = string.Empty;
                }
            } else {
                //終了
                if (cupInfo.next_cup_schedule_id != 0) {
                    // If the next schedule lookup returns null, the labels are left unchanged on
                    // this path.
                    info = CupScheduleDataManager.Get(cupInfo.next_cup_schedule_id);

                    if (info != null) {
                        m_labelCupInfo.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT"), info.GetCupName(false));
                        ChnageRankObject(1, 0, str_result);
                        m_labelCupSchedule.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT_TIME"), info.GetString_StartAt(false, false));
                    }
                } else {
                    // Here info is still the ended current schedule, so the end message names that
                    // cup.
                    m_labelCupInfo.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_END1"), info.GetCupName(false));
                    m_labelCupSchedule.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_END2"));
                    ChnageRankObject(2, 1, str_result, str_time);
                }
            }
        } else {
            //次があったら
            if (cupInfo.next_cup_schedule_id != 0) {
                // A resolvable next cup takes priority and returns; if the lookup fails, the
                // previous cup is checked instead.
                info = CupScheduleDataManager.Get(cupInfo.next_cup_schedule_id);

                if (info != null) {
                    m_labelCupInfo.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT"), info.GetCupName(false));
                    ChnageRankObject(1, 0, str_result);
                    m_labelCupSchedule.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT_TIME"), info.GetString_StartAt(false, false));
                    return;
                }
            }
            //前があったなら
            if (cupInfo.previous_cup_schedule_id != 0) {
                // The end message shows only while the time since the previous cup ended is under
                // RepresentationGameScene.END_MESSAGE_TIME hours; past that limit the undecided
                // text is shown.
                info = CupScheduleDataManager.Get(cupInfo.previous_cup_schedule_id);

                //終了メッセージをいつまで表示するのか
                if (info != null) {
                    // カップ終了から一定時間中はカップ終了メッセージを表示する

                    //現在時刻から終了時刻のを引いて経過した時間を引く
                    TimeSpan wTimespan = info.GetTimeSpanFromEnd(DateTime.Now);
                    //終了メッセージ表示時間以内だったら
                    if (wTimespan.TotalHours < RepresentationGameScene.END_MESSAGE_TIME) {
                        m_labelCupInfo.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_END1"), info.GetCupName(false));
                        m_labelCupSchedule.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_END2"), info.GetCupName(false));
                        ChnageRankObject(2, 1, str_result, str_time);
                        return;
                    }
                }
            }
            // Fallback when there is no next cup and no previous cup inside the end-message
            // window.
            m_labelCupInfo.Text = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT_UNDECIDED"));
            ChnageRankObject(1, 1, str_result);
            m_labelCupSchedule.Text = string.Empty;
        }
    }

    private void ChnageRankObject(int _type_text, int _type_button, string _text1, string _text2 = null) {
    }
    /// <summary>
    /// ランキング図を表示
    /// </summary>
    /// <param name="_rank">Rank.</param>
    public void SetCupRank(int _rank) {
        // Rebuilds the rank row from nothing. Pieces are placed at rankPos minus (wRELPosX + width
        // / 2), and wRELPosX grows after each piece, so every later piece sits further left than
        // the one before. The row starts 150 units to the right of rankPos.
        CupRankImageClear();//カップ結果用のランキング

        float wRELPosX = -150;

        Texture2D wImage = null;
        float wWidth = 0;
        float wHeight = 0;
        float wPosY = 6f;
        float wRankScale = 0.75f;

        // Keeps the button where it is and moves rankPos to the button's x.
        if(m_isReverse == false){
            float wImageOriginPosX = buttonGotoCup.gameObject.transform.position.x;
            buttonGotoCup.gameObject.transform.position = new Vector3(wImageOriginPosX, buttonGotoCup.gameObject.transform.position.y, buttonGotoCup.gameObject.transform.position.z);
            rankPos.transform.position = new Vector3(wImageOriginPosX, rankPos.transform.position.y, rankPos.transform.position.z);
        }

        if (_rank == CupResultRankImage.RANK_WIN_BY_DEFAULT) {
            GameObject work = Instantiate(texPrefab) as GameObject;
            wImage = TexWinByDefault;
            wWidth = wImage.width;
            wHeight = wImage.height;
            work.renderer.material.mainTexture = wImage;
            // Pieces are scaled to a tenth of their pixel size times 0.75; the TexRank label is
            // scaled to a tenth without the 0.75 factor.
            work.transform.localScale = new Vector3(wWidth / 10 * wRankScale, 1, wHeight / 10 * wRankScale);
            work.transform.parent = rankPos.transform.parent;
            work.transform.position = rankPos.transform.position - new Vector3(wRELPosX + wWidth / 2, wPosY, 0);
            cupRankImageList.Add(work);
            wRELPosX += wWidth;
        } else if (_rank == CupResultRankImage.RANK_OUT) {
            GameObject work = Instantiate(texPrefab) as GameObject;
            wImage = TexTop3List[0];
            wWidth = wImage.width;
            wHeight = wImage.height;
            work.renderer.material.mainTexture = wImage;
            work.transform.localScale = new Vector3(wWidth / 10 * wRankScale, 1, wHeight / 10 * wRankScale);
            work.transform.parent = rankPos.transform.parent;
            work.transform.position = rankPos.transform.position - new Vector3(wRELPosX + wWidth / 2, wPosY, 0);
            cupRankImageList.Add(work);
            wRELPosX += wWidth;
        } else {

            bool wIsReverseOrder = false;
            // The order is reversed only when the MATCH_RESULT_RANK_REVERSE_ORDER constant exists
            // with intValue 1; reversing moves the TexRank label from the right of the number to
            // its left.
            if( GameConstantDataManager.ContainsId("MATCH_RESULT_RANK_REVERSE_ORDER") == true ) {
                GameConstantData data = GameConstantDataManager.Get("MATCH_RESULT_RANK_REVERSE_ORDER");
                if( data != null && data.intValue==1) {
                    wIsReverseOrder = true;
                }
            }

            //"[順位]"を表示
            if( wIsReverseOrder == false ) {
                // Placed first, so it is the rightmost piece. It is lifted by half the height
                // difference to the rank-1 image plus 4, and set 0.1 toward the camera in z.
                GameObject work = Instantiate(texPrefab) as GameObject;
                wImage = TexRank;
                wWidth = wImage.width;
                wHeight = wImage.height;
                work.renderer.material.mainTexture = wImage;
                work.transform.localScale = new Vector3(wWidth / 10, 1, wHeight / 10);
                work.transform.parent = rankPos.transform.parent;
                work.transform.position = rankPos.transform.position - new Vector3(wRELPosX + wWidth / 2, (TexTop3List[1].height - wHeight) / 2 + 4, -0.1f);
                cupRankImageList.Add(work);
                wRELPosX += wWidth;
            }

            //順位を表示
            int dim = _rank;
            // Ranks below 4 use one medal image, TexTop3List[rank]; higher ranks are built from
            // digits.
            if (dim < 4) {//三位以内(金、銀、銅)
                GameObject work = Instantiate(texPrefab) as GameObject;
                wImage = TexTop3List[dim];
                wWidth = wImage.width;
                wHeight = wImage.height;
                work.renderer.material.mainTexture = wImage;
                work.transform.localScale = new Vector3(wWidth / 10 * wRankScale, 1, wHeight / 10 * wRankScale);
                work.transform.parent = rankPos.transform.parent;
                work.transform.position = rankPos.transform.position - new Vector3(wRELPosX + wWidth / 2, wPosY, 0);
                cupRankImageList.Add(work);
                wRELPosX += wWidth;
            } else {
                // Emits digits from least significant to most significant, each one further left,
                // so they read correctly. Example: rank 25 places 5 first, then 2 to its left. The
                // _wzero test guarantees at least one pass.
                for (int _wzero = 0; _wzero == 0 || dim != 0; _wzero++, dim /= 10) {//数字の構成
                    GameObject work = Instantiate(texPrefab) as GameObject;
                    wImage = TexNumberList[dim % 10];
                    wWidth = wImage.width;
                    wHeight = wImage.height;
                    work.renderer.material.mainTexture = wImage;
                    work.transform.localScale = new Vector3(wWidth / 10 * wRankScale, 1, wHeight / 10 * wRankScale);
                    work.transform.parent = rankPos.transform.parent;
                    work.transform.position = rankPos.transform.position - new Vector3(wRELPosX + wWidth / 2, wPosY, 0);
                    cupRankImageList.Add(work);
                    // Digits advance by their scaled width, so they sit closer together than the
                    // unscaled pieces.
                    wRELPosX += wWidth * wRankScale;
                }
            }

            //"[順位]"を表示
            if( wIsReverseOrder == true ) {
                GameObject work = Instantiate(texPrefab) as GameObject;
                wImage = TexRank;
                wWidth = wImage.width;
                wHeight = wImage.height;
                work.renderer.material.mainTexture = wImage;
                work.transform.localScale = new Vector3(wWidth / 10, 1, wHeight / 10);
                work.transform.parent = rankPos.transform.parent;
                work.transform.position = rankPos.transform.position - new Vector3(wRELPosX + wWidth / 2, (TexTop3List[1].height - wHeight) / 2 + 4, -0.1f);
                cupRankImageList.Add(work);
                wRELPosX += wWidth;
            }
        }
    }
    /// <summary>
    /// Destroys every rank piece that still exists and empties the list; SetCupRank calls it before
    /// each layout.
    /// </summary>
    public void CupRankImageClear(bool _unload = true) {
        if (cupRankImageList != null) {
            for (int _wi = 0; _wi < cupRankImageList.Count; _wi++) {
                if (cupRankImageList[_wi] != null) {
                    Destroy(cupRankImageList[_wi]);
                    cupRankImageList[_wi] = null;
                }
            }
            cupRankImageList.Clear();
        }
    }

    #endregion

    //チーム力の取得
    public int GetTeamTotal()
    {
        // Returns 0 when there is no owned footballer data; otherwise TeamData must be present.
        // The total is the keeper's total plus that of each field player, with bonuses added only
        // when FomationData has entries.
        int total = 0;

        // Loads formation data before the bonus helpers below use it.
        Formation.GetFormationData();

        if (GameStateManager.OwnedFootballerData.Value != null)
        {
            TeamData _tdt = GameStateManager.TeamData.Value;
            Debug.Log(_tdt.formation_id);

            //フィールドプレーヤーループ
            //伝説補正国籍判定
            Dictionary<int,int> nationalityCounts = new Dictionary<int, int>();
            // Counts nationalities among the owned footballers whose id matches one of the eleven
            // team slots, including the keeper.
            foreach (OwnedFootballerData tmpOfdt in GameStateManager.OwnedFootballerData.Value.Values)
            {
                if (tmpOfdt.id== _tdt.user_footballer_id1 || tmpOfdt.id == _tdt.user_footballer_id2 || tmpOfdt.id == _tdt.user_footballer_id3 || tmpOfdt.id == _tdt.user_footballer_id4 || tmpOfdt.id == _tdt.user_footballer_id5 
                 || tmpOfdt.id == _tdt.user_footballer_id6 || tmpOfdt.id == _tdt.user_footballer_id7 || tmpOfdt.id == _tdt.user_footballer_id8 || tmpOfdt.id == _tdt.user_footballer_id9 || tmpOfdt.id == _tdt.user_footballer_id10
                 || tmpOfdt.id == _tdt.user_footballer_id_keeper)
                {
                    int tmpNationalityID = tmpOfdt.commonData.nationality_id;
                    if (nationalityCounts.ContainsKey(tmpNationalityID))
                    {
                        nationalityCounts[tmpNationalityID]++;
                    }
                    else
                    {
                        nationalityCounts.Add(tmpNationalityID, 1);
                    }
                }
            }

            int maxNatiCount = 0;
            int maxNatiID = -1;
            foreach (KeyValuePair<int, int> _de in nationalityCounts)
            {
                // Because the test is >=, a tie goes to whichever nationality is enumerated last.
                // With no matches the count stays 0 and the id stays -1.
                if(_de.Value >= maxNatiCount)
                {
                    maxNatiCount = _de.Value;
                    maxNatiID = _de.Key;
                }
            }

            // Passes the most common nationality and its count to the bonus system before any
            // player bonus is computed.
            FieldPlayer.checkNationalityBonus(maxNatiCount, maxNatiID);


            //ゴールキーパー
            OwnedFootballerData ownedGKData = null;
            // The first owned footballer matching the keeper id is added once; without a match,
            // ownedGKData stays null.
            foreach (OwnedFootballerData _tmpof in GameStateManager.OwnedFootballerData.Value.Values)
            {
                if (_tmpof.id == _tdt.user_footballer_id_keeper)
                {
                    ownedGKData = _tmpof;
                    total += ownedGKData.GetTotal();
                    //GK伝説補正
                    if ( GameStateManager.FomationData.Value.Count > 0 )
                    {
                        total += FieldPlayer.GetGKBonusTotalPoint(_tdt, ownedGKData.commonData.nationality_id);
                    }
                    break;
                }
            }

            //フィールドプレーヤー：雇われた選手が存在する場合に足し合わせる
            int fieldPlayerNum = 0;

            //ボーナスを適応するかどうか
            //フィールドプレーヤー
            bool isBonus = GameStateManager.FomationData.Value.Count > 0;

            Debug.Log("<color=cyan? isBonus = " + isBonus + "</color>");

            // Field players are found through TeamData.fieldPlayers, not through the numbered
            // slots used for the nationality count. The array index becomes the position index for
            // the bonus, and the keeper's defense is passed as 0 when there is no keeper.
            foreach (OwnedFootballerData _tmpof in GameStateManager.OwnedFootballerData.Value.Values) {
                int field_player_index = GetTeamFieldPlayerIndex(_tmpof);
                if (field_player_index >= 0) {
                    total += _tmpof.GetTotal();
                    //ボーナス:isBonusがtrueだったらボーナス付与するように
                    if (isBonus)
                    {
                        total += FieldPlayer.GetBonusTotalPoint(_tmpof, _tdt, field_player_index, ownedGKData != null ? ownedGKData.dynamicData.defense : 0);
                    }
                    fieldPlayerNum++;
                }
            }

        }
        Debug.Log("total:" + total);
        return total;
    }

    /// <summary>
    /// 指定サッカー選手IDのフィールドプレーヤーのインデックスを取得する.
    /// フィールドプレーヤーでない場合は-1が返る.
    /// </summary>
    public int GetTeamFieldPlayerIndex(OwnedFootballerData _data) {
        // Linear search that returns the first matching slot; it returns -1 for a null footballer,
        // missing team data, a null array or no match.
        int index = -1;
        if (_data != null &&
            GameStateManager.TeamData.Value != null) {
            long[] football_id = GameStateManager.TeamData.Value.fieldPlayers;
            if (football_id != null) {
                for (int _wi = 0; _wi < football_id.Length; _wi++) {
                    if (_data.id == football_id[_wi]) {
                        index = _wi;
                        break;
                    }
                }
            }
        }
        return index;
    }

    public void OnClickTeamInfo() {
        GameStateManager.GotoScene(GameScene.Stats, false);
    }

    public void setNightCupWindowActive(int in_active) {
        // 0 hides the night cup window and any other value shows it; this decides whether
        // getNigntCupState reads night data.
        if (in_active == 0) {
            m_nightCupWindow.SetActive(false);
        } else {
            m_nightCupWindow.SetActive(true);
        }
    }

    public bool getCupState() {
        // Without CupInfo it moves straight to the night-cup step. Otherwise it stores the
        // current, previous and next schedules and the current result for the award window. It
        // returns true on both paths.
        CupInfo cupInfo = GameStateManager.CupInfo.Value;
        if (cupInfo == null) {
            getNigntCupState();
            return true;
        }
        currentScheduleID = cupInfo.current_cup_schedule_id;
        nowSchedule = null;//現在行われているカップのデータ
        if (currentScheduleID != 0) {
            nowSchedule = CupScheduleDataManager.Get(currentScheduleID);
        }
        previousScheduleID = cupInfo.previous_cup_schedule_id;
        previousSchedule = null;
        if (previousScheduleID != 0) {
            previousSchedule = CupScheduleDataManager.Get(previousScheduleID);
        }
        nextScheduleID = cupInfo.next_cup_schedule_id;
        nextSchedule = null;
        if (nextScheduleID != 0) {
            nextSchedule = CupScheduleDataManager.Get(nextScheduleID);
        }
        nowCupResult = cupInfo.current_cup_result;

        //カップのリザルト情報があり、カップのナンバーがあるか
        int cup_chkCNum = 0;
        if (nowCupResult != null) {
            cup_chkCNum = nowCupResult.cup_number;
        }
        // The award window takes the cup number of the current result; if that is 0 or there is no
        // result, it takes the next schedule's cup number; with neither, it gets 0.
        if (cup_chkCNum == 0 && nextSchedule != null) {
            cup_chkCNum = nextSchedule.cup_number;
        }

        Debug.Log("<color=cyan> awardsWindow:" + cup_chkCNum + "</color>");
        m_awardWindow.startChange(cup_chkCNum);

        // Runs last, so StartShowInfo comes after the award window has been set up.
        getNigntCupState();

        return true;
    }

    /// <summary>
    /// Exits to StartShowInfo when the night window is hidden or there is no NightCupInfo.
    /// Otherwise it stores the night schedules and the current result, updates the night label, and
    /// then calls StartShowInfo as well.
    /// </summary>
    public void getNigntCupState() {

        //ナイトカップウィンドウが非表示なら
        if (!m_nightCupWindow.activeSelf) {
            StartShowInfo();
            return;
        }


        NightCupInfo cupInfo = GameStateManager.NightCupInfo.Value;
        if (cupInfo == null) {
            StartShowInfo();
            return;
        }
        // setNightDateText reads these fields, so they must be assigned before that call.
        currentNightScheduleID = cupInfo.current_night_cup_schedule_id;
        nowSchedule_night = null;
        if (currentNightScheduleID != 0) {
            nowSchedule_night = NightCupScheduleDataManager.Get(currentNightScheduleID);
        }
        previousNightScheduleID = cupInfo.previous_night_cup_schedule_id;
        previousSchedule_night = null;
        if (previousNightScheduleID != 0) {
            previousSchedule_night = NightCupScheduleDataManager.Get(previousNightScheduleID);
        }
        nextNightScheduleID = cupInfo.next_night_cup_schedule_id;
        nextSchedule_night = null;
        if (nextNightScheduleID != 0) {
            nextSchedule_night = NightCupScheduleDataManager.Get(nextNightScheduleID);
        }
        nowCupResult_night = cupInfo.current_night_cup_result;


        //ナイトカップリザルト
        int cup_chkCNum = 0;
        if (nowCupResult_night != null) {
            cup_chkCNum = nowCupResult_night.cup_number;
        }
        if (cup_chkCNum == 0 && nextSchedule_night != null) {
            //次のスケジュールデータから、カップナンバーを取得
            cup_chkCNum = nextSchedule_night.id;
        }

        setNightDateText();

        StartShowInfo();
    }

    //本来なら日付と月のみだが、表示の仕様変更により、親の元で日付取得
    private void setNightDateText() {
        // Sets the night label text. A hidden window leaves it unchanged. Each call first moves
        // the label back to its normal position, and only the cup-running case moves it again.
        if (!m_nightCupWindow.activeSelf) {
            return;
        }
        //通常ラベルの位置に合わせる・変えられてたら戻す
        nightLabelCupInfo.gameObject.transform.localPosition = new Vector3(-140, 0, -1);

        // Read again here because the next schedules are fetched by id from this data.
        NightCupInfo cupInfo = GameStateManager.NightCupInfo.Value;
        NightCupScheduleData info = null;

        //カップ開催中のデータ
        if (nowSchedule_night != null) {

            //現在開催中カップのスケジュールデータを取得
            info = NightCupScheduleDataManager.Get(cupInfo.current_night_cup_schedule_id);

            //スケジュールデータが存在しない場合
            if (info == null) {
                return;
            }

            // A negative span means the current night cup is still running.
            TimeSpan wTimespan = info.GetTimeSpanFromEnd(DateTime.Now);
            //現在時刻が、カップ終了時間を超えてなかったら
            if (wTimespan.TotalSeconds < 0) {
                //カップ実行中

                //割り込んでリード文の位置を変える
                wTimespan = nowSchedule_night.GetTimeSpanFromEnd(DateTime.Now);
                if (wTimespan.TotalSeconds < 0) {
                    nightLabelCupInfo.gameObject.transform.localPosition = new Vector3(-97, -16, -1);
                    nightLabelCupInfo.Text = string.Format(TextDataManager.Change("C_CUP_BARTEXT_CUP_OPENING"), string.Empty);
                }

            } else {
                //カップ開始前
                if (nextSchedule_night != null) {
                    // After the current night cup has ended, a next schedule shows its start time
                    // followed by GetString_EndAt3; without one, the end message is shown.
                    info = NightCupScheduleDataManager.Get(cupInfo.next_night_cup_schedule_id);
                    //時間を書く
                    nightLabelCupInfo.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT_TIME"), info.GetString_StartAt(false, false)) + info.GetString_EndAt3();
                } else {
                    //今行われていたカップの終了時間を記述
                    nightLabelCupInfo.Text = TextDataManager.Change("C_TOP_LABEL_CUP_END2");
                }
            }
        } else {

            //実行スケジュール中がNULLの場合
            //次のデータがあれば、次のカップ情報を書く
            if (nextSchedule_night != null) {
                // With no current night cup, a next schedule is shown directly from the stored
                // data.
                info = nextSchedule_night;
                nightLabelCupInfo.Text = string.Format(TextDataManager.Change("C_TOP_LABEL_CUP_NEXT_TIME"), info.GetString_StartAt(false, false)) + info.GetString_EndAt3();
            } else {
                if (previousSchedule_night != null) {
                    // Example: a previous cup that ended 10 hours ago gives 10 < 24 and shows the
                    // end message, while one that ended 30 hours ago falls through to the
                    // undecided text.
                    if (previousSchedule_night.GetTimeSpanFromEnd(DateTime.Now).TotalHours < END_MESSAGE_TIME) {
                        nightLabelCupInfo.Text = TextDataManager.Change("C_TOP_LABEL_CUP_END2");
                        return;
                    }
                }
                //終了メッセージ表示時間を過ぎていたら
                nightLabelCupInfo.Text = TextDataManager.Change("C_CUP_BARTEXT_CUP_NEXT_UNDECIDED");
            }

        }
    }

}
