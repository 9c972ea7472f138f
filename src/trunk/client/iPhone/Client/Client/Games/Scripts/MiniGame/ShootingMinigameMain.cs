/*
 * Runs a timed shooting minigame: balls fly across the screen, the player taps them, and each tap
 * is graded excellent, good or miss. Awake loads a stadium model. Start puts the mode machine in
 * MODE_INIT_DATA. Each Update then runs the current mode handler and applies any queued mode
 * change, so play moves from the countdown to the timed game to sending data to the end. Static
 * fields carry the setup and network parameters across scenes. At the end the score becomes
 * experience, is checked against two independent tallies, saved to the server, and handed on in a
 * MinigameResult to the SelfTraining scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Network;

public class ShootingMinigameMain : MonoBehaviour
{

    /// <summary>
    /// Compared against null in MinigameSendDataMode: a null id makes the game skip the save and go
    /// straight to MODE_END.
    /// </summary>
    public static string TransactionId
    {
        get { return s_strTransactionId; }
        set { s_strTransactionId = value; }
    }

    public static MessageMiniGameTransactionState.SendParameter SendParameterTransaction
    {
        get { return ShootingMinigameMain.sendParameterTransaction; }
        set { ShootingMinigameMain.sendParameterTransaction = value; }
    }

    public static MessageMiniGameStartState.SendParameter SendParameterStart
    {
        get { return ShootingMinigameMain.sendParameterStart; }
        set { ShootingMinigameMain.sendParameterStart = value; }
    }

    public static MessageMiniGameSaveState.SendParameter SendParameterSave
    {
        get { return ShootingMinigameMain.sendParameterSave; }
        set { ShootingMinigameMain.sendParameterSave = value; }
    }

    /// <summary>
    /// Read when the main mode begins (time limit and speed), by GetMiniGameExp and by
    /// SaveMiniGame; GetMiniGameExp dereferences it without a null check.
    /// </summary>
    public static IndividualTrainingData TrainingData
    {
        get { return s_TrainingData; }
        set { s_TrainingData = value; }
    }

    public static int PlayerId
    {
        get { return s_nPlayerId; }
        set { s_nPlayerId = value; }
    }

    public static int PlayerLevel
    {
        get { return s_nPlayerLevel; }
        set { s_nPlayerLevel = value; }
    }

    public static int CurExp
    {
        get { return s_nUserParamCurExp; }
        set { s_nUserParamCurExp = value; }
    }

    public static int NextExp
    {
        get { return s_nUserParamNextExp; }
        set { s_nUserParamNextExp = value; }
    }

    public static OwnedFootballerData Player
    {
        get { return ShootingMinigameMain.m_Player; }
        set { ShootingMinigameMain.m_Player = value; }
    }

    public static int GetExpMin
    {
        get { return s_nGetExpMin; }
        set { s_nGetExpMin = value; }
    }

    public static int GetExpMax
    {
        get { return s_nGetExpMax; }
        set { s_nGetExpMax = value; }
    }

    /// <summary>
    /// Multiplied with TrainingData.exp_per_save in GetMiniGameExp; the default of 0 makes every
    /// result zero unless it is set beforehand.
    /// </summary>
    public static float CoefficientExp
    {
        get { return s_nCoefficientExp; }
        set { s_nCoefficientExp = value; }
    }

    /// <summary>
    /// Filled in by SaveMiniGameCallback and passed to the next scene through
    /// GameStateManager.SceneDeliveryData in MinigameEndMode.
    /// </summary>
    private MinigameResult gameresult = new MinigameResult();
    /// <summary>
    /// Grows by one character per point scored, so its length is a second running score (ScoreA)
    /// kept apart from m_nScorePoint.
    /// </summary>
    private string scoreFraction = string.Empty;

	/// <summary>
	/// Empties the character tally so ScoreA starts again from zero.
	/// </summary>
	private void InitScoreCheck()
	{
		scoreFraction = string.Empty;
	}

	/// <summary>
	/// Appends one random character from randomText for each point; only the resulting length is
	/// ever read. For example, an excellent worth 5 adds 5 characters.
	/// </summary>
	private void IncScoreCheck(int score)
	{
		for(int i=0; i<score; i++) {
			scoreFraction += randomText[UnityEngine.Random.Range(0, randomText.Length)];
		}
	}

	private int ScoreA()
	{
		return scoreFraction.Length;
	}

	/// <summary>
	/// Rebuilds the score from the hit counters: 3 excellents at 5 and 2 goods at 1 give 3*5 + 2*1
	/// = 17.
	/// </summary>
	private int ScoreB()
	{
		return excellentCnt * m_nExcellentPoint + goodCnt * m_nGoodPoint;
	}

	/// <summary>
	/// True only when the displayed score, the character-tally length and the counter-based total
	/// all agree. The check is only consulted in MinigameSendDataMode, when a game constant enables
	/// it.
	/// </summary>
	private bool ScoreChecksum()
	{
		return m_nScorePoint == ScoreA() && m_nScorePoint == ScoreB();
	}

    /// <summary>
    /// Resets the shared static state before a new run and re-enables SimpleButton and
    /// CoverFlowList. The ball count and time limit it writes only take effect on the next
    /// instance, because the instance field initializers read them at construction.
    /// </summary>
    public static void Clean()
    {
        ShootingMinigameMain.s_strTransactionId = null;

        ShootingMinigameMain.s_nPlayerId = -1;
        ShootingMinigameMain.s_nPlayerLevel = 1;
        // This writes 0 to the next-experience value, while its field initializer starts it at
        // 100.
        ShootingMinigameMain.s_nUserParamCurExp = ShootingMinigameMain.s_nUserParamNextExp = 0;
        ShootingMinigameMain.m_Player = null;
        ShootingMinigameMain.s_nInitBallNum = 2;
        ShootingMinigameMain.s_nInitTimeLimit = 30f;

        SimpleButton.Enable = true;
        CoverFlowList.Enable = true;
        Sound.AudioListner = false;
    }

    private delegate void CallbackSendAfter(); 
    private CallbackSendAfter callbackSendAfter;

    /// <summary>
    /// Static, so the parameters outlive this scene object; sendParameterSave is cleared to its
    /// default value after a successful save.
    /// </summary>
    private static MessageMiniGameTransactionState.SendParameter sendParameterTransaction;
    public  static MessageMiniGameStartState.SendParameter sendParameterStart;
    private static MessageMiniGameSaveState.SendParameter sendParameterSave;

	private static string s_strTransactionId = null;

    public static IndividualTrainingData s_TrainingData;

	/// <summary>
	/// -1 marks "no footballer chosen"; SaveMiniGame casts it to long for user_footballer_id.
	/// </summary>
	public static int s_nPlayerId = -1;
    /// <summary>
    /// Level before the game. SaveMiniGameCallback subtracts it from the server's new level to
    /// count level-ups.
    /// </summary>
    public static int s_nPlayerLevel = 1;
    public static int s_nUserParamCurExp = 0;
    public static int s_nUserParamNextExp = 100;

    public static OwnedFootballerData m_Player;

    public static int s_nGetExpMin;
    public static int s_nGetExpMax;
    public static float s_nCoefficientExp = 0f;

    /// <summary>
    /// Sizes every per-ball array and sets m_nBallNum, so it must be the same value when those
    /// instance fields are initialized.
    /// </summary>
    private static int s_nInitBallNum = 2;
    private static float s_nInitTimeLimit = 120f;

    //新規のUIに切り替え
    public UIPanelManager m_uiPanelManager = null;

    /// <summary>
    /// Counts frames in half-second windows of real time; the first call only records the start
    /// time.
    /// </summary>
    private void CheckFps()
    {
        // A stored time of exactly 0 means no window has started yet.
        if( 0.0f == m_fOldFpsTime ) {
            m_fOldFpsTime = Time.realtimeSinceStartup;
        }
        else {
            m_nFrame++;
            float d       = Time.realtimeSinceStartup - m_fOldFpsTime;
            // When half a second has passed, a new window starts and the frame count goes back to
            // zero.
            if( d >= 0.5f ) {
                m_fOldFpsTime = Time.realtimeSinceStartup;
                m_nFrame      = 0;
            }
        }
    }

    //========================================================================
    //定数
    public readonly float m_fTargetMinX = -1200.0f;							// 画面左端
    /// <summary>
    /// The target's X position is drawn from this range, on the side opposite the ball's start.
    /// m_fTargetZ is the depth of both the target and the end of a hit ball's flight.
    /// </summary>
    public readonly float m_fTargetMaxX = 1200.0f;							// 画面右端
    public readonly float m_fTargetMinY = -100.0f;							// 画面下端
    public readonly float m_fTargetMaxY = 100.0f;							// 画面上端
    public readonly float m_fTargetZ    = 6200.0f;						// ボールを投げる奥行

    /// <summary>
    /// Balls start on an edge of this rectangle, and are removed once they leave it.
    /// </summary>
    public readonly float m_fLeft   = -1500.0f;							// 画面左端
    public readonly float m_fTop    = -800.0f;							// 画面下端
    public readonly float m_fRight  = 1500.0f;							// 画面右端
    public readonly float m_fBottom = 800.0f;							// 画面上端

    /// <summary>
    /// Counted down once per BallProc call, so the popup lasts this many frames whatever the frame
    /// rate.
    /// </summary>
    public readonly int   m_nDispBallPointCount = 30;					// ポイント表示時間：30FPSの場合30で1秒
    /// <summary>
    /// Public defaults; MinigameMainMode replaces them from game constants. ScoreB depends on them,
    /// so changing them mid-game would break the checksum.
    /// </summary>
    public int   m_nExcellentPoint = 5;							// エクセレント加算ポイント
    public int   m_nGoodPoint      = 1;							// グッド加算ポイント

    /// <summary>
    /// Compared as squared distances against the tap position projected to ball depth. Excellent is
    /// tested first, then good, then bad. A tap farther than m_fBadDist does nothing.
    /// </summary>
    public readonly float m_fExcellentDist = 150.0f;					// エクセレント判定距離
    public readonly float m_fGoodDist      = 250.0f;					// グッド判定距離
    public readonly float m_fBadDist       = 300.0f;					// ミス判定距離

    /// <summary>
    /// Radius around the target object. A tap inside it is required before a ball can be graded
    /// excellent.
    /// </summary>
    public readonly float m_fInTargetDist = 600.0f;					// ターゲット判定距離
    //========================================================================

    public UnityEngine.GameObject m_objTabWindowPrefub;
    public UnityEngine.GameObject m_objProgressBar;
    public Label m_objResultScoreText;
    public Label m_objExpText;
    public UnityEngine.GameObject m_objHelpPrefub;
    public UnityEngine.GameObject m_objScreenShotPrefub;
    public UnityEngine.GameObject m_objBallPrefub;
    public UnityEngine.GameObject m_objOjamaPrefub;

    public UnityEngine.GameObject m_objHitPerticlePrefub;
    public UnityEngine.GameObject m_objExcellentPerticlePrefub;
    public UnityEngine.GameObject m_objGoodPerticlePrefub;

    public UnityEngine.GameObject m_objGoodPrefub;
    public UnityEngine.GameObject m_objExcellentPrefub;
    public UnityEngine.GameObject m_objMissPrefub;

    public UnityEngine.GameObject m_objCount3;
    public UnityEngine.GameObject m_objCount2;
    public UnityEngine.GameObject m_objCount1;
    public UnityEngine.GameObject m_objStart;
    public UnityEngine.GameObject m_objFinish;
    public UnityEngine.GameObject m_objLevelup;
    public UnityEngine.GameObject m_objLevelupArrow;

    public UnityEngine.Camera m_camGui;
    public UnityEngine.Camera m_camDef;

    /// <summary>
    /// Parallel per-ball slots indexed 0..m_nBallNum-1; state -1 marks a free slot that StartBall
    /// may fill.
    /// </summary>
    private int   m_nBallNum = s_nInitBallNum;					// ボールの数
    private int   m_nBallIndex;									// ボールを投げるボール配列
    private int[] m_nBallState = new int[ s_nInitBallNum ];		// ボールの状態
    /// <summary>
    /// Frames left before the ball may be removed; StartBall sets it and BallProc decrements it.
    /// </summary>
    private int[] m_nBallCount = new int[ s_nInitBallNum ];		// ボールのカウント

    /// <summary>
    /// Balls move in a fixed plane at this depth until hit; taps are projected to this depth for
    /// grading.
    /// </summary>
    private float m_fBallZ = 750.0f;							// ボールの奥行位置（固定）

    /// <summary>
    /// Per-ball velocity in units per second: x, y, z. Z is only non-zero after a hit.
    /// </summary>
    private float[ , ] m_fBallSpeed = new float[ s_nInitBallNum, 3 ];	// ボール移動スピード
    /// <summary>
    /// The first three values form the rotation axis and the fourth is the angle, which BallProc
    /// increases every frame.
    /// </summary>
    private float[ , ] m_fBallRot   = new float[ s_nInitBallNum, 4 ];	// ボールの回転角度

    private GameObject[] m_objBall = new GameObject[ s_nInitBallNum ];	// ボールオブジェクト

    private int   m_nHitBallCount = 0;						// ヒットしたボールの数
    private int   m_nFlyBallCount = 0;						// 投げたボールの数
    /// <summary>
    /// One pending grade shared by all balls. A tap sets it, and it is consumed when a hit or
    /// missed ball leaves the screen.
    /// </summary>
    private REQ_BALL_POINT m_nRequestBallPoint;				// ポイントメッセージ描画要求

    private int   m_nScorePoint;							// 得点
    private int   m_nResultPoint;							// 経験値

    /// <summary>
    /// Current and queued mode; ChangeMode only sets m_nNextMode, and the switch happens at the end
    /// of the frame in ChangeModeProc.
    /// </summary>
    private int   m_nMode = -1;								// モード
    private int   m_nNextMode = -1;							// 次モード
    private int   m_nCount;									// モードに入ってからのカウント
    private int   m_nSubMode = -1;							// サブモード
    private int   m_nSubCount;								// サブモードに入ってからのカウント
    /// <summary>
    /// Remaining time in milliseconds; SetTimerWindow shows it as seconds and hundredths.
    /// </summary>
    private float m_fTimer;									// 制限時間タイマー
    private float m_fOldTime;								// ミニタイマー計算用

    /// <summary>
    /// Multiplies ball launch timing and speed. Start overwrites the 10 with 4.
    /// </summary>
    private float m_fGameSpeed = 10.0f;						// ゲーム速度
    public  float m_fUserParamBallStart = 2.0f;				// ボールを投げ開始するタイミング
    public  float m_fUserParamBallT = 2.0f;					// ボールを投げてから到達までの時間[s]
    public  float m_fUserParamOjamaRate = 30.0f;				// お邪魔ボールの割合
    public  float m_fUserParamTimeLimit = s_nInitTimeLimit;		// 制限時間

    private GameObject m_objBallPoint;						// ポイント表示オブジェクト

    private int   m_nCurDispBallPointCount;					// 現在のポイント表示カウント

    /// <summary>
    /// Set when a tap lands inside the goal bounds and cleared on every frame without a tap. The
    /// good grade requires it.
    /// </summary>
    private bool  m_bGaolTouch = false;						// ゴールタッチエリア触れたかどうか

    public GameObject m_objTarget;							// ターゲットプレハブ
    public Renderer m_GoalTouchArea;						// ゴールタッチエリア
    /// <summary>
    /// Cached once in Start from the renderer bounds, so later movement of the goal area is not
    /// reflected.
    /// </summary>
    private Bounds  m_GoalBounds;							// ゴールエリアの範囲

    public GameObject m_posProgress;

    private readonly string BGM_READY_GAME = "03_shiai_jyunbi";	//待機
    private readonly string BGM_MINIGAME   = "02_shiai_tyu";	//ゲーム中

    private readonly string SE_SHOOT       = "22_shoot";		//シュート時
    private readonly string SE_COUNT_DOWN  = "23_countdown";	//カウントダウン
    private readonly string SE_START       = "24_start";		//スタート時
    
    private readonly string SE_EXCELLENT    = "30_excellent";	//ターゲット内ならエクセレント
    private readonly string SE_GOOD         = "31_good";		//ゴールプレハブ内ならグッド
    private readonly string SE_MISS         = "25_miss";		//失敗時

    /// <summary>
    /// New random aim point at each launch; BallProc moves the target object there while any ball
    /// exists.
    /// </summary>
    private Vector3 m_vTargetPos;							// ターゲット位置

    private float   m_fOldFpsTime;
    private int     m_nFrame;

    // スコアとタイムの表示を画像に変える
    public GameObject[] timeObject;
    public Texture2D[] timeCountTexture;
    public GameObject[] scoreObject;
    public Texture2D[] scoreCountTexture;

    // ベース移動速度
    private int   baseSpeed;

    //Excellent,Goodの回数
    int excellentCnt;
    /// <summary>
    /// Incremented when a graded ball leaves the screen. The excellent and good counts feed ScoreB
    /// and the result screen.
    /// </summary>
    int goodCnt;
    int missCnt;

    // 表示する球場の3Dモデル
    [HideInInspector]
    public static GameObject   stadium;
    /// <summary>
    /// Seconds accumulated for the one-second countdown steps and the five-second finish wait.
    /// </summary>
    private float              wait;

    /// <summary>
    /// Static like stadium, so a loaded bundle survives until DestroyStadium unloads it.
    /// </summary>
    private static AssetBundle m_pAssetBundle = null;


    //========================================================================
    // ミニゲーム関係I/F
    //========================================================================
    void Awake()
    {
        // Reads the stadium ID from a game constant, falling back to ID 3 when the constant is
        // missing.
        Debug.Log("Minigame#Awake");
        GameStateManager.SetUseFullScreen(true);
        CameraUtility.setupCamera();

        //Setting SoccerStadium
        if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("TRAINING_SHOOTING_STADIUM"))
        {
            int id = (int)DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("TRAINING_SHOOTING_STADIUM").intValue;
            SetStadium(id);
        } else {
            SetStadium(3);//デフォルト値;
        }
    }

    void Start()
    {
		// The scene-change handler stops this game's music and restores the default BGM whenever
		// the scene switches.
		Debug.Log( "Minigame#Start" ) ;
        GameStateManager.OnChangeScene = delegate(GameScene next) {
            Sound.AudioListner = false;
            Sound.StopBgm();
            Sound.PlayBgm(GameStateManager.DEFAULT_BGM_PLAY);
            return true;
        };
		SimpleButton.Enable = true;
		CoverFlowList.Enable = true;
        // Caching must happen before play, since BallProc tests taps against these bounds every
        // frame.
        m_GoalBounds = m_GoalTouchArea.bounds;

        m_fGameSpeed = 4.0f;

        Sound.AudioListner = false;

        //Init状態を待たずに、start画面を表示
        m_uiPanelManager.BringIn((int)DepotUIPanelData.PANEL_ID.Start);
        // Setting both mode fields means ChangeModeProc sees no change, so m_nCount is not reset
        // and MinigameInitMode runs with m_nCount 1.
        m_nMode = MODE_INIT_DATA;
        m_nNextMode = MODE_INIT_DATA;
        m_nCount = 0;
    }

    void Update()
    {
        CheckFps();
        MiniGameMainProc();
    }

    
    /// <summary>
    /// Dispatches on the current mode. Mode changes queued during the handler apply only
    /// afterwards, so each handler sees m_nCount == 0 on its first frame.
    /// </summary>
    private void MiniGameMainProc()
    {
        switch( m_nMode ) {
        case MODE_INIT_DATA :	MinigameInitMode();	break;	// 初期化時
        case MODE_PREPARE :	MinigamePrepareMode();	break;	// 準備中
        case MODE_MAIN :		MinigameMainMode();	break;	// メインゲーム
        case MODE_RESULT :	MinigameResultMode();	break;	// リザルト
        case MODE_SEND_DATA :	MinigameSendDataMode();	break;	// データ送信
        case MODE_END :		MinigameEndMode();	break;	// 終了
        }
        ChangeModeProc();										// モードを変化させる
    }

    private void ChangeMode( int nMode )
    {
        m_nNextMode = nMode;
    }

    private void ChangeModeProc()
    {
        // Counts frames spent in the mode; it resets to 0 on a switch so the new mode's
        // first-frame setup runs exactly once.
        m_nCount++;

        if( m_nNextMode != m_nMode ) {
            m_nMode  = m_nNextMode;
            m_nCount = 0;
        }
    }

    // *****************************************************************	
    // ミニゲーム メイン関係
    // *****************************************************************	
    private void InitMinigame( float fBallStartTiming, float fBallFlyingTime, float fOjamaPercent, float fTimeLimit )
    {
        // 設定値を保持する
        m_fUserParamBallStart  = fBallStartTiming;
        // Stores the tuning values and restarts launching from ball slot 0.
        m_fUserParamBallT      = fBallFlyingTime;
        m_fUserParamOjamaRate  = fOjamaPercent;
        m_fUserParamTimeLimit  = fTimeLimit;
        m_nBallIndex = 0;
    }

    /// <summary>
    /// Initialization only acts on a frame where m_nCount is 0.
    /// </summary>
    private void MinigameInitMode()
    {
        if (m_nCount == 0)
        {
            //新規UIのシステム
            m_uiPanelManager.BringIn((int)DepotUIPanelData.PANEL_ID.Start);
            this.InitBall();
            Sound.PlayBgm(this.BGM_READY_GAME);
            ChangeMode(MODE_MAIN);
        }
    }

    public void PushMinigameStart()
    {
        // Queues a jump straight to the main mode; the countdown then starts on the next frame.
        this.ChangeMode(MODE_MAIN);
    }

    // *****************************************************************	
    // 準備中モード
    // *****************************************************************
    private void MinigamePrepareMode()
    {
        // First frame only: clears the balls, starts the waiting BGM and brings in the Prepare
        // panel.
        if( m_nCount == 0 ) {
            this.InitBall();
            Sound.PlayBgm(this.BGM_READY_GAME);
            m_uiPanelManager.BringIn((int)DepotUIPanelData.PANEL_ID.Prepare);
        }
    }

    // *****************************************************************	
    // ボール関係
    // *****************************************************************	
    //
    // ボール初期化
    //
    private void InitBall()
    {
        // Frees every slot and destroys the ball objects and the score popup, so no stale ball
        // keeps moving into the next phase.
        for( int i=0; i<m_nBallNum; i++ ) {
            m_nBallCount[ i ]= 0;
            m_nBallState[ i ] = -1;

            UnityEngine.Object.Destroy( m_objBall[ i ] );
        }

        UnityEngine.Object.Destroy( m_objBallPoint ); //点数表示消す
    }
    //
    // ボール開始
    //
    private void StartBall()
    {
        // Uses the round-robin slot. If that slot is still busy, nothing is launched, but the
        // index still advances.
        int nBallIndex = this.m_nBallIndex;
        if( m_nBallState[ nBallIndex ] == -1 ){
            this.m_nBallCount[ nBallIndex ]= 0;
            this.m_nBallState[ nBallIndex ] = -1;

            // Random lifetime between T and 2T, scaled by game speed. With T=2 and speed 4 this
            // gives 8..16, so the frame count becomes 9..17.
            float fBallTimeing = UnityEngine.Random.Range( this.m_fUserParamBallT, this.m_fUserParamBallT * 2.0f ) * m_fGameSpeed;
            m_nBallCount[ nBallIndex ] = ( int )( fBallTimeing + 1 );
            if( fBallTimeing <= 0.1f ) {
                fBallTimeing = 0.1f;
            }

            // Random.Range on floats truncated to int gives 0, 1 or 2 most of the time, and 3 only
            // for values from 3.0 to 3.9.
            int ballDir     = ( int )UnityEngine.Random.Range( 0.0f, 3.9f );
            float fStartX   = 0.0f;
            float fStartY   = 0.0f;
            float fGoalX    = 0.0f;
            float fGoalY    = 0.0f;
            float fTargetX  = 0.0f;
            float fTargetY  = 0.0f;

            // ベース移動速度を一から作ってみた
            float center = (m_fLeft + m_fRight) * 0.5f;
            // 0 runs top to bottom, 1 bottom to top, 2 left to right, 3 right to left. The start
            // point is kept; the goal chosen here is replaced further down.
            switch( ballDir )
            {
            case 0:
            default:
                fStartX  = UnityEngine.Random.Range( this.m_fLeft, this.m_fRight );
                fStartY  = this.m_fTop;
                fGoalX   = UnityEngine.Random.Range( this.m_fLeft, this.m_fRight  );
                fGoalY   = this.m_fBottom;
                break;
            case 1:
                fStartX  = UnityEngine.Random.Range( this.m_fLeft, this.m_fRight  );
                fStartY  = this.m_fBottom;
                fGoalX   = UnityEngine.Random.Range( this.m_fLeft, this.m_fRight  );
                fGoalY   = this.m_fTop;
                break;
            case 2:
                fStartX  = this.m_fLeft;
                fStartY  = UnityEngine.Random.Range( this.m_fTop, this.m_fBottom );
                fGoalX   = this.m_fRight;
                fGoalY   = UnityEngine.Random.Range( this.m_fTop, this.m_fBottom );
                break;
            case 3:
                fStartX  = this.m_fRight;
                fStartY  = UnityEngine.Random.Range( this.m_fTop, this.m_fBottom );
                fGoalX   = this.m_fLeft;
                fGoalY   = UnityEngine.Random.Range( this.m_fTop, this.m_fBottom );
                break;
            }

            // The target X is drawn on the opposite half from the start, so the ball always
            // crosses the centre line.
            if (fStartX < center)
                fTargetX = UnityEngine.Random.Range( center, this.m_fTargetMaxX );
            else
                fTargetX = UnityEngine.Random.Range( this.m_fTargetMinX, center );

            //ゴールも画面内に収める
            float zratio=m_fBallZ / m_fTargetZ;
            // The goal becomes the target scaled by 750/6200, about 0.12, at ball depth. fTargetY
            // is still 0, so the goal Y is always 0.
            fGoalX=fTargetX * zratio;
            fGoalY=fTargetY * zratio;

            //目標点設定
            this.m_vTargetPos.x = fTargetX;
            this.m_vTargetPos.y = UnityEngine.Random.Range( this.m_fTargetMinY, this.m_fTargetMaxY );
            this.m_vTargetPos.z = this.m_fTargetZ;

            //ベース移動速度からのこのボールの速度
            float fDistanceX = fGoalX - fStartX;
            // Normalizes the start-to-goal vector and scales it. With baseSpeed 100 and game speed
            // 4, the speed is 300..400 units per second.
            float fDistanceY = fGoalY - fStartY;
            float fDistance  = UnityEngine.Mathf.Sqrt( fDistanceX * fDistanceX + fDistanceY * fDistanceY );
            float speed      = baseSpeed * UnityEngine.Random.Range(0.75f,1.0f);
            this.m_fBallSpeed[ nBallIndex, 0 ] = ( fDistanceX / fDistance ) * speed * m_fGameSpeed;
            this.m_fBallSpeed[ nBallIndex, 1 ] = ( fDistanceY / fDistance ) * speed * m_fGameSpeed;
            this.m_fBallSpeed[ nBallIndex, 2 ] = 0;

            Debug.Log("ballSpeed:" + speed + "__" + baseSpeed);
            Debug.Log("X:" + fDistanceX + " " + fDistance + " " + this.m_fBallSpeed[ nBallIndex, 0 ]);
            Debug.Log("Y:" + fDistanceY + " " + fDistance + " " + this.m_fBallSpeed[ nBallIndex, 1 ]);

            // 回転角度はランダム
            this.m_fBallRot[ nBallIndex, 0 ] = UnityEngine.Random.Range( 0.0f, 90.0f );
            // Random axis components and angle. BallProc keeps the same axis and only increases
            // the angle.
            this.m_fBallRot[ nBallIndex, 1 ] = UnityEngine.Random.Range( 0.0f, 90.0f );
            this.m_fBallRot[ nBallIndex, 2 ] = UnityEngine.Random.Range( 0.0f, 90.0f );
            this.m_fBallRot[ nBallIndex, 3 ] = UnityEngine.Random.Range( 0.0f, 90.0f );
            UnityEngine.Quaternion q;
            q = UnityEngine.Quaternion.AngleAxis( this.m_fBallRot[ nBallIndex, 3 ], new UnityEngine.Vector3( this.m_fBallRot[ nBallIndex, 0 ], this.m_fBallRot[ nBallIndex, 1 ], this.m_fBallRot[ nBallIndex, 2 ] ) );

            // State 0 is an ordinary live ball; the slot counts as occupied from here until
            // BallProc sets it back to -1.
            m_nBallState[ nBallIndex ] = 0;
            m_objBall[ nBallIndex ] =                                                           // ボールを生成
                (UnityEngine.GameObject)Instantiate( this.m_objBallPrefub,
                    new UnityEngine.Vector3(fStartX, fStartY, this.m_fBallZ), //startの位置
                    q );
            ++this.m_nFlyBallCount;
        }

        // Advances the slot even when nothing was launched, wrapping to 0 at m_nBallNum.
        ++nBallIndex;
        if( nBallIndex >= m_nBallNum ) {
            nBallIndex = 0;
        }
        this.m_nBallIndex = nBallIndex;
    }
    //
    // ボール処理
    //
    private void BallProc( Vector3 vTouch, bool bTouch )
    {
        // Takes the screen-space tap and whether a tap began this frame. It moves each live ball,
        // grades tapped balls, and removes balls that have left the screen. The next ball is
        // launched right away for an ungraded ball, or after the score popup for a graded one.
        vTouch.z = m_fBallZ;
        UnityEngine.Vector3 vTouchPos = vTouch;
        UnityEngine.Vector3 vTargetPos = this.m_objTarget.transform.position;

        bool bExist = false;
        bool bTouchTarget = false;

        // ターゲットの近くをタッチしたかどうか調べておく
        if( true == bTouch ) {
            // First projection at target depth, for the near-target test and the goal-bounds test.
            vTouch.z = this.m_fTargetZ;
            vTouchPos = m_camDef.ScreenToWorldPoint( vTouch );

            float fDistX = vTargetPos.x - vTouchPos.x;
            float fDistY = vTargetPos.y - vTouchPos.y;
            float fDist = fDistX * fDistX + fDistY * fDistY;
            float fDist2 = this.m_fInTargetDist * this.m_fInTargetDist;
            if( fDist < fDist2 ) {
                bTouchTarget = true;
                Debug.Log( "Now, touching target !!!!!!" );
            }

            // ゴールタッチしたかどうか
            Vector3 vRayPos = m_camDef.ScreenToWorldPoint(vTouch);
            // Contains is tested against the bounds cached in Start, in world space.
            if (m_GoalBounds.Contains(vRayPos) == true) {
                m_bGaolTouch = true;
            }

            // Second projection at ball depth, so the per-ball distance checks compare points in
            // the same plane.
            vTouch.z = m_fBallZ;
            vTouchPos = m_camDef.ScreenToWorldPoint(vTouch);
        }else{
            m_bGaolTouch = false;
        }

        // 各ボールの処理
        for( int i=0; i<m_nBallNum; i++ ) {
            // Only occupied slots are processed; a slot whose object is already gone still runs
            // the removal countdown below.
            if( m_nBallState[ i ] != -1 ) // ボールが存在している時
            {
                if( m_objBall[ i ] ) {
                    bExist = true;

                    Vector3 vBallPos = this.m_objBall[ i ].transform.position;
                    float fRotSpeed = 2.0f;
                    vBallPos.x += this.m_fBallSpeed[ i, 0 ] * Time.deltaTime;
                    vBallPos.y += this.m_fBallSpeed[ i, 1 ] * Time.deltaTime;
                    // State 2 (hit) flies into depth and spins fast. State 3 (missed) creeps
                    // forward and speeds up 5% per frame. Only states 0 and 1 can be graded by a
                    // tap.
                    if( m_nBallState[ i ] == 2 ) {
                        fRotSpeed = 30.0f;
                        vBallPos.z += this.m_fBallSpeed[ i, 2 ] * Time.deltaTime;
                    } else if( m_nBallState[ i ] == 3 ) {
                        fRotSpeed = 30.0f;
                        vBallPos.z += 1;
                        this.m_fBallSpeed[ i, 0 ] *= 1.05f;
                        this.m_fBallSpeed[ i, 1 ] *= 1.05f;
                    } else if( true == bTouch ) {
                        float fDistX = vBallPos.x - vTouchPos.x;// ボール位置とタッチ位置の位置関係を求めている
                        float fDistY = vBallPos.y - vTouchPos.y;
                        float fDist  = fDistX * fDistX + fDistY * fDistY;
                        float fDist2 = this.m_fGoodDist      * this.m_fGoodDist;
                        float fDist3 = this.m_fExcellentDist * this.m_fExcellentDist;
                        float fDist4 = this.m_fBadDist       * this.m_fBadDist;

                        // excellentかどうか
                        bool playSkill=false;
                        // Excellent needs the ball within 150 units and the tap near the target. A
                        // state-1 ball graded here records a miss instead.
                        if( fDist < fDist3 && bTouchTarget == true ) {
                            if( m_nBallState[ i ] == 0 ) {
                                m_nRequestBallPoint = REQ_BALL_POINT.EX;
                                playSkill=true;
                            } else if( m_nBallState[ i ] == 1 ) {
                                m_nRequestBallPoint = REQ_BALL_POINT.MISS;
                            }
                            m_nBallState[ i ] = 2;
                            float sclamp=m_fUserParamBallT;

                            // ターゲットへ行くように速度を設定
                            this.m_fBallSpeed[ i, 0 ] = ( m_vTargetPos.x ) / sclamp * m_fGameSpeed;
                            this.m_fBallSpeed[ i, 1 ] = ( m_vTargetPos.y ) / sclamp * m_fGameSpeed;
                            this.m_fBallSpeed[ i, 2 ] = ( m_vTargetPos.z ) / sclamp * m_fGameSpeed;
                        }

                        // goodかどうか
                        else if( fDist < fDist2 && m_bGaolTouch == true ) {
                            // Good needs the ball within 250 units and the tap inside the goal. An
                            // excellent-range tap away from the target can still land here.
                            if( m_nBallState[ i ] == 0 ) {
                                m_nRequestBallPoint = REQ_BALL_POINT.GOOD;
                                playSkill=true;
                            } else if( m_nBallState[ i ] == 1 ) {
                                m_nRequestBallPoint = REQ_BALL_POINT.MISS;
                            }
                            m_nBallState[ i ] = 2;
                            // rx1 is a radius of 400..800 and rx2 a random X offset within it; ry
                            // becomes the matching Y on that circle, so the ball aims at a point
                            // on a ring around the target.
                            float rx1 = UnityEngine.Random.Range( 400.0f, 800.0f );
                            float rx2 = UnityEngine.Random.Range( -rx1, rx1 );
                            float ry = rx1 * rx1 - rx2 * rx2;
                            if( ry > 0.0f ) {
                                // The integer range -10..9 has 11 of its 20 values at or below
                                // zero, so the downward side is chosen slightly more often.
                                int ryOffset = UnityEngine.Random.Range( -10, 10 );
                                ry = UnityEngine.Mathf.Sqrt( ry );
                                if( ryOffset <= 0 ) {
                                    ry = -ry;
                                }
                            }
                            //target位置 + 広がる値
                            rx2 += this.m_vTargetPos.x;
                            ry  += this.m_vTargetPos.y;
                            
                            float sclamp=m_fUserParamBallT;
                            this.m_fBallSpeed[ i, 0 ] = (rx2) / sclamp * m_fGameSpeed;
                            this.m_fBallSpeed[ i, 1 ] = (ry) / sclamp * m_fGameSpeed;
                            this.m_fBallSpeed[ i, 2 ] = ( m_vTargetPos.z ) / sclamp * m_fGameSpeed;
                        }
                        // badかどうか
                        else if( fDist < fDist4 ) {
                            // Inside 300 but not graded: the X and Y speeds are swapped, with the
                            // new Y forced positive, which deflects the ball away.
                            m_nRequestBallPoint = REQ_BALL_POINT.MISS;
                            m_nBallState[ i ] = 3;
                            float tmp = this.m_fBallSpeed[ i, 0 ];
                            this.m_fBallSpeed[ i, 0 ] = this.m_fBallSpeed[ i, 1 ];
                            if( tmp < 0.0f ) {
                                tmp = -tmp;
                            }   // 必ず正に
                            this.m_fBallSpeed[ i, 1 ] = tmp;
                        }
                        // Hit effects only for state-0 balls graded excellent or good, not for
                        // misses.
                        if (playSkill) {
                            Instantiate(m_objHitPerticlePrefub, this.m_objBall[i].transform.position, Quaternion.identity);
                            Sound.PlaySe(SE_SHOOT);
                        }
                    }
                    
                    m_objBall[ i ].transform.position = vBallPos;

                    this.m_fBallRot[ i, 3 ] += fRotSpeed;
                    Quaternion q = UnityEngine.Quaternion.AngleAxis( this.m_fBallRot[ i, 3 ], new UnityEngine.Vector3( this.m_fBallRot[ i, 0 ], this.m_fBallRot[ i, 1 ], this.m_fBallRot[ i, 2 ] ) );
                    this.m_objBall[ i ].transform.rotation = q;
                }

                // ボールをDestroyする条件
                m_nBallCount[i]--;
                // Removal waits until the frame counter drops below T/2 (1 when T=2); then a ball
                // outside the rectangle or past depth 5200 is removed.
                Vector3 curBallPos = m_objBall[ i ].transform.position;
                if( m_nBallCount[ i ] < m_fUserParamBallT * 0.5f ) {
                    if( curBallPos.x < this.m_fLeft ||
                        curBallPos.x > this.m_fRight ||
                        curBallPos.y < this.m_fTop ||
                        curBallPos.y > this.m_fBottom ||
                        curBallPos.z >= this.m_fTargetZ - 1000.0f
                        ) {
                            // Graded balls show the popup and score. Points are added to
                            // m_nScorePoint, the character tally and the counters together, so the
                            // three totals stay equal.
                            if( m_nBallState[ i ] == 2 || m_nBallState[ i ] == 3 ) {
                                UnityEngine.Object.DestroyObject( m_objBallPoint );
                                UnityEngine.Quaternion q0 = UnityEngine.Quaternion.AngleAxis( 90.0f, new UnityEngine.Vector3( 1, 0, 0 ) );
                                UnityEngine.Quaternion q1 = UnityEngine.Quaternion.AngleAxis( 180.0f, new UnityEngine.Vector3( 0, 0, 1 ) );

                                UnityEngine.Vector3 vPos = new UnityEngine.Vector3( 0, 0, 1 );
                                // Starts the popup timer; when it expires at the bottom of
                                // BallProc, the next ball is launched.
                                m_nCurDispBallPointCount = m_nDispBallPointCount;
                                if( m_nRequestBallPoint == REQ_BALL_POINT.EX ) {
                                    m_objBallPoint = (UnityEngine.GameObject)UnityEngine.Object.Instantiate( m_objExcellentPrefub, vPos, q0 * q1 );
                                    m_nScorePoint += m_nExcellentPoint;
									IncScoreCheck(m_nExcellentPoint);
                                    m_nHitBallCount++;
                                    excellentCnt++;
                                    Debug.Log("x:"+curBallPos.x+" y:"+curBallPos.y+" z:"+curBallPos.z);
                                    Instantiate(m_objExcellentPerticlePrefub, new Vector3(curBallPos.x, curBallPos.y, m_fTargetZ - 500), Quaternion.identity);
                                    Sound.PlaySe(SE_EXCELLENT);
                                } else if( m_nRequestBallPoint == REQ_BALL_POINT.GOOD ) {
                                    m_objBallPoint = (UnityEngine.GameObject)UnityEngine.Object.Instantiate( m_objGoodPrefub, vPos, q0 * q1 );
                                    m_nScorePoint += m_nGoodPoint;
									IncScoreCheck(m_nGoodPoint);
                                    m_nHitBallCount++;
                                    goodCnt++;
                                    Debug.Log("x:"+curBallPos.x+" y:"+curBallPos.y+" z:"+curBallPos.z);
                                    Instantiate(m_objGoodPerticlePrefub, new Vector3(curBallPos.x, curBallPos.y, m_fTargetZ - 500), Quaternion.identity);
                                    Sound.PlaySe(SE_GOOD);
                                } else if( m_nRequestBallPoint == REQ_BALL_POINT.MISS ) {
                                    m_objBallPoint = (UnityEngine.GameObject)UnityEngine.Object.Instantiate( m_objMissPrefub, vPos, q0 * q1 );
                                    missCnt++;
                                    Sound.PlaySe(SE_MISS);
                                }
                            } else {
                                // An ungraded ball that leaves the screen is replaced immediately,
                                // with no popup.
                                StartBall();
                            }
                            m_nBallState[ i ] = -1;
                            UnityEngine.Object.Destroy( m_objBall[ i ] );
                        }
                }
            }
        }

        // ターゲットの表示
        if( true == bExist ) {
            // The target is shown only while at least one ball exists.
            m_objTarget.active = true;
            m_objTarget.transform.localPosition = m_vTargetPos;
        } else {
            m_objTarget.active = false;
        }

        // Popup countdown, one step per frame. At zero the pending grade is cleared and a new ball
        // is launched.
        if( m_nCurDispBallPointCount > 0 ) {
            m_nCurDispBallPointCount--;
            if( m_nCurDispBallPointCount <= 0 ) {
                UnityEngine.Object.DestroyObject( m_objBallPoint );
                m_nRequestBallPoint = REQ_BALL_POINT.NONE;
                StartBall();
            }
        }
    }

    //========================================================================
    // ゲーム中モード
    //========================================================================
    enum REQ_BALL_POINT
    {
        /// <summary>
        /// Pending popup grade; NONE means nothing is waiting.
        /// </summary>
        NONE,
        EX,
        GOOD,
        MISS,
    };

    /// <summary>
    /// Runs the play phase as sub-modes: 0-3 show 3, 2, 1, START for one second each, 4 is timed
    /// play, and 5 shows FINISH for five seconds before queuing MODE_SEND_DATA.
    /// </summary>
    private void MinigameMainMode()
    {
        if( m_nCount == 0 ) {    	//===============
            m_nHitBallCount = 0;		// ヒットした回数
            m_nFlyBallCount = 0;		// 発射した回数

            GameStateManager.SetUseFullScreen(true);
            Sound.PlayBgm(this.BGM_MINIGAME);
            this.m_uiPanelManager.BringIn((int)DepotUIPanelData.PANEL_ID.Minigame);
            m_nCount = 0;
            m_nSubMode = 0;
            m_nSubCount = 0;

            baseSpeed = 100;
            if (TrainingData != null) {
                // Training data, when present, overrides the time limit and the base ball speed of
                // 100.
                this.m_fUserParamTimeLimit = TrainingData.timelimit;
                baseSpeed = TrainingData.speed;
            }

            //ゲーム定数を利用する
            if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("SHOOTING_MINIGAME_EXCELLENT_POINT"))
                m_nExcellentPoint = (int)DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SHOOTING_MINIGAME_EXCELLENT_POINT").intValue;
            if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("SHOOTING_MINIGAME_GOOD_POINT"))
                m_nGoodPoint = (int)DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SHOOTING_MINIGAME_GOOD_POINT").intValue;

            // Converted to milliseconds, e.g. 30 seconds becomes 30000.
            this.m_fTimer = this.m_fUserParamTimeLimit * 1000.0f;

            this.m_objCount3.active = false;
            this.m_objCount2.active = false;
            this.m_objCount1.active = false;
            this.m_objStart.active = false;
            this.m_objFinish.active = false;

            wait = 0;
        }
        int nSubMode = m_nSubMode;
        switch (nSubMode)
        {
        // *****************************************************************	
        // ゲーム開始のカウント
        // *****************************************************************
        case 0:	// 3
        // The first frame of each sub-mode shows its image and plays a sound; after more than one
        // second it is hidden and the next sub-mode follows. START also launches the first ball.
        case 1:	// 2
        case 2:	// 1
        case 3:	// START
            if (m_nSubCount == 0)
            {
                if (nSubMode == 0)
                {
                    m_objCount3.active = true;
                    Sound.PlaySe(SE_COUNT_DOWN);
                }
                else if (nSubMode == 1)
                {
                    m_objCount2.active = true;
                    Sound.PlaySe(SE_COUNT_DOWN);
                }
                else if (nSubMode == 2)
                {
                    m_objCount1.active = true;
                    Sound.PlaySe(SE_COUNT_DOWN);
                }
                else if (nSubMode == 3)
                {
                    m_objStart.active = true;
                    Sound.PlaySe(SE_START);
                }
            }
            wait += Time.deltaTime;
            if (wait > 1f)
            {
                if (nSubMode == 0)
                {
                    m_objCount3.active = false;
                }
                if (nSubMode == 1)
                {
                    m_objCount2.active = false;
                }
                if (nSubMode == 2)
                {
                    m_objCount1.active = false;
                }
                if (nSubMode == 3)
                {
                    m_objStart.active = false;
                    this.StartBall();
                }
                nSubMode++;
                wait = 0;
            }
            break;

        // *****************************************************************	
        // ゲーム中
        // *****************************************************************
        case 4:
            //時間の取得
            if (m_nSubCount == 0)
                this.m_fOldTime = UnityEngine.Time.realtimeSinceStartup;

            //タッチ検出
            UnityEngine.Vector3 vTouchVector3 = new UnityEngine.Vector3(0f, 0f, 0f);
            // A mouse press takes priority; otherwise only the first touch that began this frame
            // counts, so one tap at most is processed per frame.
            bool bTouch = false;
            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                vTouchVector3 = UnityEngine.Input.mousePosition;
                bTouch = true;
            }
            else	// マルチタッチ
            {
                int nTouchCount = UnityEngine.Input.touchCount;
                for (int i = 0; i < nTouchCount; i++)
                {
                    UnityEngine.Touch touch = UnityEngine.Input.GetTouch(i);
                    if (touch.phase == UnityEngine.TouchPhase.Began)
                    {
                        vTouchVector3 = touch.position;
                        bTouch = true;
                        break;
                    }
                }
            }
            // Must run every frame even without a tap, because ball movement and removal happen
            // inside it.
            this.BallProc(vTouchVector3, bTouch);

            //タイマーカウントダウン
            float msTime = UnityEngine.Time.realtimeSinceStartup;
            // Real-time delta in milliseconds. A gap of 5 seconds or more, as after a pause, is
            // not subtracted.
            float elapsedTime = (msTime - this.m_fOldTime) * 1000.0f;
            this.m_fOldTime = msTime;
            if (elapsedTime < 5000.0f)
                this.m_fTimer -= elapsedTime;

            // When time runs out the timer is clamped to 0, the balls are cleared and the finish
            // sub-mode follows.
            if (m_fTimer <= 0.0f)
            {
                m_fTimer = 0.0f;
                this.InitBall();
                nSubMode++;
                Sound.PlaySe(SE_START);
            }
            break;

        // *****************************************************************	
        // ゲーム終了処理
        // *****************************************************************
        case 5:
            // Clears any balls and popup left over, then waits five seconds before sending.
            if (m_nSubCount == 0)
            {
                m_objFinish.active = true;

                for (int i = 0; i < m_nBallNum; i++)
                {
                    Destroy(m_objBall[i]);
                }
                Destroy(m_objBallPoint);
                wait = 0;
            }
            wait += Time.deltaTime;
            if (wait > 5.0f)
            {
                ChangeMode(MODE_SEND_DATA);
            }
            break;
        }
        // The score and timer images are refreshed every frame in every sub-mode.
        SetScoreWindow(m_nScorePoint);
        SetTimerWindow((int)this.m_fTimer);

        // m_nSubCount resets to 0 when the sub-mode changed this frame, so each sub-mode's
        // first-frame block runs once.
        if (m_nSubMode == nSubMode)
        {
            m_nSubCount++;
        }
        else
        {
            m_nSubCount = 0;
        }
        m_nSubMode = nSubMode;
    }

    // Time Window
    void SetTimerWindow(int _time)
    {
        // Takes milliseconds. For 12345, milisecond is 12 and seconds is (1234) % 100 = 34, so the
        // four digits show 1, 2, 3, 4.
        int data;

        int milisecond = _time / 1000;
        int seconds = (_time / 10) % 100;

        //0 秒 10の位
        data = milisecond / 10;
        // Texture indices must be 0-9, so values of 100 or more in either variable would index
        // past a ten-texture array.
        timeObject[0].renderer.material.mainTexture = timeCountTexture[data];
        
        //1 秒 1の位
        data = milisecond % 10;
        timeObject[1].renderer.material.mainTexture = timeCountTexture[data];
        
        //2 1/100秒 10の位
        data = seconds / 10;
        timeObject[2].renderer.material.mainTexture = timeCountTexture[data];
        
        //3 1/100秒 1の位
        data = seconds % 10;
        timeObject[3].renderer.material.mainTexture = timeCountTexture[data];
    }

    // Score Window
    void SetScoreWindow(int _score)
    {
        int data;
        data = _score;
        // The units digit is always drawn. Higher digits are drawn only when the score reaches 10,
        // 100 or 1000, so 57 shows 5 and 7 and hides the other two.
        scoreObject[0].renderer.material.mainTexture = scoreCountTexture[data % 10];

        if (_score >= 10)
        {
            data /= 10;
            scoreObject[1].renderer.enabled = true;
            scoreObject[1].renderer.material.mainTexture = scoreCountTexture[data % 10];
        } else {
            scoreObject[1].renderer.enabled = false;
        }

        if (_score >= 100)
        {
            data /= 10;
            scoreObject[2].renderer.enabled = true;
            scoreObject[2].renderer.material.mainTexture = scoreCountTexture[data % 10];
        } else {
            scoreObject[2].renderer.enabled = false;
        }

        if (_score >= 1000)
        {
            data /= 10;
            scoreObject[3].renderer.enabled = true;
            scoreObject[3].renderer.material.mainTexture = scoreCountTexture[data % 10];
        } else {
            scoreObject[3].renderer.enabled = false;
        }
    }

    // *****************************************************************	
    // リザルト中モード
    // *****************************************************************	
    private void MinigameResultMode()
    {
    }

    /// <summary>
    /// Runs once, on the first frame: computes experience, then either saves it or, with no
    /// transaction id, ends at once.
    /// </summary>
    private void MinigameSendDataMode()
    {
        Debug.Log("MinigameSendDataMode");
        if( this.m_nCount == 0 )
        {
            m_nResultPoint = this.GetMiniGameExp();
            if( TransactionId != null )
            {
                // When the check is enabled (value 1) and the three score tallies disagree, the
                // tallies are reported and the save waits for LogCheatCallback.
                if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("ENABLE_INDIVIDUAL_TRAINING_SHOOTING_CHECKSUM") &&
                    DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_INDIVIDUAL_TRAINING_SHOOTING_CHECKSUM").intValue == 1 && !ScoreChecksum()) {
                    this.LogCheat();
                    return;
                }
                this.SaveMiniGame();
            }
            else
            {
                this.ChangeMode(MODE_END);
            }
        }
    }

	/// <summary>
	/// Sends the score and both tallies as JSON built by JsonHelper and MiniJSON, with type 6; the
	/// reply is handled in LogCheatCallback.
	/// </summary>
	private void LogCheat()
	{
		MessageLogCheat.SendParameter send = new MessageLogCheat.SendParameter();
		send.type = 6;
		CheatData cheatData = new CheatData();
		cheatData.individualTrainingScoreData = new IndividualTrainingScoreData();
		cheatData.individualTrainingScoreData.score = (int)m_nScorePoint;
		cheatData.individualTrainingScoreData.scoreA = (int)ScoreA();
		cheatData.individualTrainingScoreData.scoreB = (int)ScoreB();
		IDictionary dic = JsonHelper.ToJson(cheatData);
		string txt = MiniJSON.Json.Serialize(dic);
		send.msg = txt;
		send.int_0 = 1;
		send.string_0 = "TRAINING_TYPE";	//プレイ種別
		new MessageLogCheat(new Network.Message.Callback(LogCheatCallback), send).Send();
	}

	public bool LogCheatCallback(Network.Message message)
	{
		// On a failed request it returns false without saving or changing mode.
		if (message.IsSuccess == false)
		{
			return false;
		}
		MessageLogCheat m = (MessageLogCheat)message;
		bool forceQuit = m.forceQuit;
		
		//強制終了が必要
		if (forceQuit == true) {
            // A forced quit shows an error dialog whose OK leads to GotoLoginPage. Otherwise the
            // save goes ahead as usual.
            DialogManager.Instance.CallSystemDialog (
			                                         TextDataManager.Change( "C_DONT_HACKING_MESSAGE" ),
			                                         SystemDialog.AppearanceType.Error,
			                                         SystemDialog.ButtonType.Ok,
			                                         new Dialog.Callback(GotoLoginPage),
			                                         0.0f );
		} else {   

			SaveMiniGame();
		}
		return true;
	}
	
    /// <summary>
    /// Fills the static save parameters from the transaction id, the player id, the computed
    /// experience and the training cost, then sends them. Connection errors are routed to
    /// OnCallbackErrorDialog.
    /// </summary>
    private void SaveMiniGame()
    {
        sendParameterSave.transaction_id = TransactionId;
        sendParameterSave.user_footballer_id = (long)PlayerId;
        sendParameterSave.experience = (int)m_nResultPoint;
        sendParameterSave.training_type = (int)TRAINING_TYPE.TRAINING_TYPE_SHOOTING;
        sendParameterSave.training_point = (int)SelfTrainingScene.GetTraningCost(TrainingData);

        //転送する
        new MessageMiniGameSaveState(sendParameterSave, 
                                     new Network.Message.Callback(this.SaveMiniGameCallback),
                                     new Network.Message.CallbackErrorDialog(OnCallbackErrorDialog)
        ).Send();
    }

    public bool SaveMiniGameCallback(Network.Message message)
    {
        // The cast happens before the success check, so the callback expects a
        // MessageMiniGameSaveState.
        MessageMiniGameSaveState _message = (MessageMiniGameSaveState)message;
        if (message.IsSuccess == true)
        {

            sendParameterSave = default(MessageMiniGameSaveState.SendParameter);

            // Both old and new user data are kept for the result screen before the shared user
            // data is replaced.
            UserData userData = GameStateManager.UserData.Value;
            if (userData != null && _message.MyData != null)
            {
                this.gameresult.oldUserData = GameStateManager.UserData.Value;
                this.gameresult.newUserData = _message.MyData;

                // Tutorial2Update.
                Tutorial2State restoreTutorial2 = userData.tutorial2;
                // The server's tutorial2 values are copied into the object held by the current
                // user data, and that object is assigned back after UpdateData.
                restoreTutorial2.CopyFrom(_message.MyData.tutorial2);

                GameStateManager.UserData.UpdateData(_message.MyData);

                GameStateManager.UserData.Value.tutorial2 = restoreTutorial2;
            }

            // The returned footballer's id selects which locally owned footballer receives the new
            // level, experience and bonus.
            OwnedFootballerData _ownedFootballer = _message.OwnedFootballer;
            long _ownedId = _ownedFootballer.id;

            // 所持選手データを更新
            var ownedData = GameStateManager.OwnedFootballerData.Value;
            if (ownedData != null)
            {
                foreach (var ownedFootballerData in ownedData)
                {
                    var ownedFootballer = ownedFootballerData.Value;
                    if (ownedFootballer.id == _ownedId)
                    {
                        ownedFootballer.bonus_point = _ownedFootballer.bonus_point;
                        ownedFootballer.level = _ownedFootballer.level;
                        ownedFootballer.level_experience = _ownedFootballer.level_experience;
                        ownedFootballer.SetupMyTeam();
                        ownedFootballer.levelData.AfterSetup();

                        gameresult.ownedData = _ownedFootballer;
                        // Level-ups are the new level minus the level before the game, e.g. 5 - 3
                        // = 2.
                        gameresult.levelupCnt = ownedFootballer.level - s_nPlayerLevel;
                        gameresult.score = m_nScorePoint;
                        gameresult.getExp = (int)m_nResultPoint;
                        gameresult.trainingType = 1;

                        // Only after the tutorial: during an experience campaign the displayed
                        // gain is multiplied by target_id, e.g. 40 * 2 = 80; the saved experience
                        // is not changed.
                        if (GameStateManager.UserData.Value.tutorial == TutorialState.COMPLETION)
                        {
                            if (CampaginSchedulesDataManager.IsExpDouble(DateTime.Now))
                            {
                                int type = (int)DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAMPAIGN_TYPE_EXP_UP").intValue;
                                CampaginSchedulesData data = CampaginSchedulesDataManager.GetSchduleData(DateTime.Now, type);
                                if (data != null)
                                {
                                    gameresult.getExp = (int)m_nResultPoint * data.target_id;
                                    Debug.Log("EXP*=" + data.target_id);
                                }
                            }
                        }
                        gameresult.excellentCnt = excellentCnt;
                        gameresult.goodCnt = goodCnt;
                        
                        // The end mode starts only when a matching footballer was found; otherwise
                        // the callback returns false and the mode stays.
                        ChangeMode(MODE_END);
                        return true;
                    }
                }
            }
        }
        else if (_message.IsInvalidTransaction == true)
        {
        }

        return false;
    }

	public void GotoLoginPage( Dialog _dialog, int _result )
	{
		GameStateManager.GotoLogin();
	}

    /// <summary>
    /// Connection errors resend the same message and report the error as handled; every other error
    /// returns false.
    /// </summary>
    private bool OnCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
    {
        if (error == Network.ErrorType.Connect)
        {
            message.Send();
            return true;
        }
        else
        {
            return false;
        }
    }
          

    // *****************************************************************	
    // 終了モード
    // *****************************************************************	
    private void MinigameEndMode()
    {
        // First frame: hand the result to the next scene and load SelfTraining.
        if( m_nCount == 0 ) {
            GameStateManager.SceneDeliveryData = gameresult;
            ReturnSelfTrainingScene();
        }
    }

    /// <summary>
    /// Experience equals score × exp_per_save × CoefficientExp, truncated. With score 12, 10 per
    /// save and a coefficient of 0.5, the result is 60. It is zero when no ball was hit.
    /// </summary>
    private int GetMiniGameExp()
    {
        int result = 0;

        float fCoefficient = (float)TrainingData.exp_per_save * CoefficientExp;
        if( m_nHitBallCount > 0 )
        {
            result = (int)((float)m_nScorePoint * fCoefficient);
        }

        Debug.Log(result+" = "+m_nScorePoint+" * "+fCoefficient);

        return result;
    }

    /// <summary>
    /// Stops this game's music and restores the default BGM before loading the SelfTraining scene.
    /// </summary>
    private void ReturnSelfTrainingScene()
    {
        Sound.AudioListner = false;
        Sound.StopBgm();
        Sound.PlayBgm(GameStateManager.DEFAULT_BGM_PLAY);

        GameStateManager.LoadLevelAndEffect("SelfTraining");
    }

    /// <summary>
    /// Loads the stadium model only when none is loaded yet. IDs 1-9 map to bundle types that are
    /// not in numeric order, and other IDs leave m_pAssetBundle unchanged.
    /// </summary>
    public void SetStadium(int stadiumID)
    {
        Debug.Log("SetStadium:"+(stadium!=null));
        if (stadium == null)
        {
            //Load MODEL
            switch (stadiumID)
            {
                case 1: m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM1.GetLabel()); break;
                case 2: m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM2.GetLabel()); break;
                case 3: m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM3.GetLabel()); break;
                case 4: m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM5.GetLabel()); break;
                case 5: m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM4.GetLabel()); break;
                case 6: m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM8.GetLabel()); break;
                case 7: m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM9.GetLabel()); break;
                case 8: m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM7.GetLabel()); break;
                case 9: m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM6.GetLabel()); break;
            }
            if (m_pAssetBundle != null)
            {
                // The model is placed far behind the play area at a fixed offset, turned 270
                // degrees about Y and scaled ×350.
                stadium = Instantiate(m_pAssetBundle.Load("stadiummodel") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
                Vector3 position = new Vector3(-12f, -835f, -12250f);
                stadium.transform.localPosition = position;
                Vector3 vector2 = Vector3.zero;
                vector2.y = 270f;
                stadium.transform.eulerAngles = vector2;
                stadium.transform.localScale = new Vector3(350, 350, 350);
                // Frees assets no longer referenced after loading, then runs MemoryUtility's
                // collection.
                Resources.UnloadUnusedAssets();
                MemoryUtility.SystemGC();
            }
        }
    }

    /// <summary>
    /// Called when the scene object is destroyed, so the static stadium and bundle do not stay
    /// loaded into the next scene.
    /// </summary>
    public void OnDestroy()
    {
        DestroyStadium();
    }

    public void DestroyStadium()
    {
        Debug.Log("DestroyStadium");
        if (stadium != null)
        {
            Destroy(stadium);
            stadium = null;
            Resources.UnloadUnusedAssets();
        }

        if (m_pAssetBundle != null)
        {
            // Unload(false) releases the bundle but leaves objects already loaded from it alone.
            m_pAssetBundle.Unload(false);
            Destroy(m_pAssetBundle);
            m_pAssetBundle = null;
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Only the character count drawn from it matters; IncScoreCheck picks characters at random.
    /// </summary>
    private static string randomText = "XnkECP53ZMpOLwguANWtJsidQ610fVRvqTHcBSUo4a9GKjzmF82";

    //モード定数
    private const int MODE_NONE = -1;
    /// <summary>
    /// Values dispatched by MiniGameMainProc; m_nMode starts at -1 before Start sets it.
    /// </summary>
    private const int MODE_INIT_DATA = 0;	// 初期化時
    private const int MODE_PREPARE = 1;		// 準備中
    private const int MODE_MAIN = 2;			// メインモード
    private const int MODE_RESULT = 3;		// ゲーム終了後の処理
    private const int MODE_SEND_DATA = 4;		// データ送信中
    private const int MODE_END = 5;			// 終了

    //ボールステータス
    private const int BALL_ST_NONE=-1;
    /// <summary>
    /// Named forms of the literal slot states used in StartBall and BallProc: -1 free, 0 live, 1
    /// alternate ball, 2 hit, 3 missed.
    /// </summary>
    private const int BALL_ST_BALL=0;
    private const int BALL_ST_OJAMA=1;
    private const int BALL_ST_HIT=2;
    private const int BALL_ST_MISS=3;

    private const float s_fINTERVAL = 0.5f;				// フレームレート測定時間

}
