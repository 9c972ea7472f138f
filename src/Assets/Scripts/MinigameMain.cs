/*
 * Runs a timed tap minigame in Unity. Update drives a mode machine: data init, then a countdown
 * and play phase, then sending results, then returning to the training scene. TrainingType selects
 * the play loop. Type 1 launches balls from the screen edges that the player taps toward a target;
 * type 2 is a juggle loop where taps keep one ball aloft under per-frame gravity. The score turns
 * into experience, which is saved through a server message, after an optional checksum comparison.
 * Static fields carry player and training data in, and the result object leaves through
 * GameStateManager.SceneDeliveryData.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinigameMain : MonoBehaviour
{
	///////////////////////////////////////////////////////////////////
	// 定数
	///////////////////////////////////////////////////////////////////
	private const int MODE_NONE	= -1;
	/// <summary>
	/// Values for m_nMode and m_nNextMode. MiniGameMainProc dispatches on m_nMode each frame, and
	/// ChangeModeProc applies a requested change only after the current handler has returned.
	/// </summary>
	private const int MODE_INIT_DATA = 0;
	private const int MODE_PREPARE	= 1;
	private const int MODE_MAIN 	= 2;
	private const int MODE_RESULT	= 3;
	private const int MODE_SEND_DATA = 4;
	private const int MODE_END 		= 5;
	
	/// <summary>
	/// Per-slot ball state in m_nBallState. NONE marks a free slot that the start methods may fill.
	/// HIT and MISS balls fly away and are scored once they leave the play area.
	/// </summary>
	private const int BALL_ST_NONE	= -1;
	private const int BALL_ST_BALL	= 0;
	private const int BALL_ST_OJAMA	= 1;
	private const int BALL_ST_HIT	= 2;
	private const int BALL_ST_MISS	= 3;
	
	// FPS計測間隔
	private const float s_fINTERVAL = 0.5f;
	
	
	///////////////////////////////////////////////////////////////////
	// 変数
	///////////////////////////////////////////////////////////////////
	// メンバ変数
	public readonly float m_fTargetMinX	= -1200;
	public readonly float m_fTargetMaxX	= 1200;
	public readonly float m_fTargetMinY	= -100;
	public readonly float m_fTargetMaxY	= 100;
	public readonly float m_fTargetZ		= 6200;
	/// <summary>
	/// The spawn rectangle, which is also the area outside which a ball is retired. Top is -800 and
	/// Bottom is 800, so "top" is the smaller y value.
	/// </summary>
	public readonly float m_fLeft		= -1500;
	public readonly float m_fTop		= -800;
	public readonly float m_fRight		= 1500;
	public readonly float m_fBottom		= 800;
	
	/// <summary>
	/// m_nDispBallPointCount is the number of frames a points popup stays before the next ball is
	/// launched. A scored excellent adds 5 and a scored good adds 1.
	/// </summary>
	public readonly int m_nDispBallPointCount	= 30;
	public readonly int m_nExcellentPoint		= 5;
	public readonly int m_nGoodPoint			= 1;
	
	/// <summary>
	/// Each radius is squared and compared with a squared distance. In the shooting loop, a tap
	/// within 150 of a ball counts as excellent only when the tap is also within 600 of the target.
	/// Within 250 it counts as good only when the tap lies inside the goal bounds. Within 300 it is
	/// a miss whatever the flags.
	/// </summary>
	public readonly float m_fExcellentDist	= 150;
	public readonly float m_fGoodDist		= 250;
	public readonly float m_fBadDist		= 300;
	public readonly float m_fInTargetDist	= 600;
	
	private readonly string BGM_READY_GAME = "03_shiai_jyunbi";
	private readonly string BGM_MINIGAME = "02_shiai_tyu";
	private readonly string SE_SHOOT = "22_shoot";
	private readonly string SE_COUNT_DOWN = "23_countdown";
	private readonly string SE_START = "24_start";
	private readonly string SE_EXCELLENT = "30_excellent";
	private readonly string SE_GOOD = "31_good";
	private readonly string SE_MISS = "25_miss";
	
	/// <summary>
	/// Overwritten in Start from JUGGLE_MINIGAME_MAX_COUNT. The juggle loop passes when
	/// m_nScorePoint becomes exactly equal to it.
	/// </summary>
	private int m_clearPoint = 50 ;	//ミニゲームのクリア条件ポイント（仮

	
	// ボール用
	private int m_nBallNum = s_nInitBallNum;
	/// <summary>
	/// These arrays run in parallel, one entry per ball slot, and are sized from s_nInitBallNum
	/// when the component is created. In m_fBallSpeed, columns 0 to 2 are x, y and z velocity. In
	/// m_fBallRot, columns 0 to 2 are a rotation axis and column 3 is the angle in degrees.
	/// </summary>
	private int[] m_nBallState = new int[s_nInitBallNum];
	private int[] m_nBallCount = new int[s_nInitBallNum];
	private float[,] m_fBallSpeed = new float[s_nInitBallNum, 3];
	private float[,] m_fBallRot = new float[s_nInitBallNum, 4];
	private GameObject[] m_objBall = new GameObject[s_nInitBallNum];
	/// <summary>
	/// Depth at which balls spawn. Touch points are converted to world space at this depth for ball
	/// hit tests.
	/// </summary>
	private float m_fBallZ = 750;

	private delegate void CallbackSendAfter();
	private CallbackSendAfter callbackSendAfter;
	
	
	/// <summary>
	/// Multiplier on ball velocities and lifetimes; Start sets it to 4 before play.
	/// </summary>
	private float m_fGameSpeed = 10;
	/// <summary>
	/// m_fUserParamBallT sets the lifetime range and the flight time after a hit, and it is also
	/// the retire threshold. m_fUserParamTimeLimit is in seconds and becomes the millisecond timer;
	/// TrainingData.timelimit replaces it when TrainingData is set.
	/// </summary>
	public float m_fUserParamBallStart = 2;
	public float m_fUserParamBallT = 2;
	public float m_fUserParamOjamaRate = 30;
	public float m_fUserParamTimeLimit = s_nInitTimeLimit;
	
	// UIフレームワーク用
	public UIPanelManager m_uiPanelManager;
	
	//ユーザー入力用.
	private static MessageMiniGameTransactionState.SendParameter sendParameterTransaction;
	public static MessageMiniGameStartState.SendParameter sendParameterStart;
	private static MessageMiniGameSaveState.SendParameter sendParameterSave; 
	/// <summary>
	/// SaveMiniGame fills fields on this shared static value, and a successful save resets it with
	/// default(...).
	/// </summary>
	public static MessageMiniGameSaveState.SendParameter SendParameterSave
	{
		set{ sendParameterSave = value; }
		get{ return sendParameterSave; }
	}
	
	// 結果返却用
	private MinigameResult gameresult = new MinigameResult();
	
	/// <summary>
	/// When this is null, the send-data mode skips all network calls and goes straight to the end
	/// mode.
	/// </summary>
	private static string s_strTransactionId;
	public static MessageMiniGameTransactionState.SendParameter SendParameterTransaction {
		get { return sendParameterTransaction; }
		set { sendParameterTransaction = value; }
	}
	public static MessageMiniGameStartState.SendParameter SendParameterStart {
		get { return sendParameterStart; }
		set { sendParameterStart = value; }
	}
	public static string TransactionId {
		get { return s_strTransactionId; }
		set { s_strTransactionId = value; }
	}
	
	// Back End To Minigame
	public static int s_nPlayerId = -1;				// 育成選手のID
	/// <summary>
	/// The level before the game. SaveMiniGameCallback subtracts it from the saved level to get the
	/// level-up count.
	/// </summary>
	public static int s_nPlayerLevel = 1;				// 育成選手のLv
	public static int s_nUserParamCurExp = 0;			// 現在EXP
	public static int s_nUserParamNextExp = 100;		// 次LV

	public static int PlayerId {
		get { return s_nPlayerId; }
		set { s_nPlayerId = value; }
	}
	public static int PlayerLevel {
		get { return s_nPlayerLevel; }
		set { s_nPlayerLevel = value; }
	}
	public static int CurExp {
		get { return s_nUserParamCurExp; }
		set { s_nUserParamCurExp = value; }
	}
	public static int NextExp {
		get { return s_nUserParamNextExp; }
		set { s_nUserParamNextExp = value; }
	}
	
	/// <summary>
	/// Play modes fall back to built-in speeds and the time limit when this is null. GetMiniGameExp
	/// reads exp_per_save from it, so it must be set before the send-data mode runs.
	/// </summary>
	public static IndividualTrainingData s_TrainingData;
	public static IndividualTrainingData TrainingData {
		get { return s_TrainingData; }
		set { s_TrainingData = value; }
	}
	public static OwnedFootballerData m_Player;
	public static OwnedFootballerData Player {
		get { return m_Player;}
		set { m_Player = value; }
	}

	public static int s_nGetExpMin	= 0;
	public static int s_nGetExpMax	= 100;
	/// <summary>
	/// CoefficientExp scales exp_per_save in GetMiniGameExp. TrainingType 1 runs the shooting loop
	/// and 2 the juggle loop; any other value leaves the main mode doing nothing each frame.
	/// </summary>
	public static float s_nCoefficientExp	= 1.0f;
	public static int s_nTrainingType = 1 ;
	
	// ミニゲームの結果
	public static string s_nResult = "null";
	
	public static int GetExpMin {
		get {return s_nGetExpMin;}
		set {s_nGetExpMin = value;}
	}
	public static int GetExpMax {
		get {return s_nGetExpMax;}
		set {s_nGetExpMax = value;}
	}
	public static float CoefficientExp {
		get {return s_nCoefficientExp;}
		set {s_nCoefficientExp = value;}
	}
	public static int TrainingType {
		get {return s_nTrainingType;}
		set {s_nTrainingType = value;}
	}
	/// <summary>
	/// The juggle loop sets "pass" on reaching m_clearPoint and "fail" when the ball drops out; the
	/// value is copied into gameresult.result.
	/// </summary>
	public static string Result {
		get {return s_nResult;}
		set {s_nResult = value;}
	}
	//ホールドしているボールのインデックス.
	private int m_nBallIndex = 0;
	// ヒットしたボールの数
	private int m_nHitBallCount;
	// 投げたボールの数
	private int m_nFlyBallCount;
	// ボール数
	private static int s_nInitBallNum = 2;
	
	// タイムリミット
	private static float s_nInitTimeLimit = 120 ;	// 120秒
	
	// 現ゲームモード
	private int m_nMode = MODE_NONE;
	/// <summary>
	/// ChangeMode writes only m_nNextMode. m_nSubMode steps through the countdown (0 to 3), play
	/// (4) and finish (5) inside the main mode.
	/// </summary>
	private int m_nNextMode = MODE_NONE;
	private int m_nSubMode = -1;
	
	// ターゲット
	public GameObject m_objTarget;
	/// <summary>
	/// The bounds are read once in Start. A touch whose world point falls inside them sets
	/// m_bGaolTouch, which a good hit requires.
	/// </summary>
	public Renderer m_GoalTouchArea;
	private Bounds m_GoalBounds;
	private Vector3 m_vTargetPos = new Vector3();
	
	// タブウインドウプレハブ
	public GameObject m_objTabWindowPrefub;
	
	// プログレスバー
	public GameObject m_objProgressBar;
	
	// ポイント
	private int m_nScorePoint = 0;
	private int m_nResultPoint = 0;
	/// <summary>
	/// Juggle-only counter that feeds the quadratic added to the upward kick speed.
	/// </summary>
	private int m_nspeedPoint = 0;
	
	// ラベル
	public Label m_objResultScoreText;
	public Label m_objExpText;
	
	// ヘルププレハブ
	public GameObject m_objHelpPrefub;
	
	// スクリーンショットプレファブ
	public GameObject m_objScreenShotPrefub;
	
	// ボールプレファブ
	public GameObject m_objBallPrefub;
	
	// お邪魔プレハブ
	public GameObject m_objOjamaPrefub;

	// ポイント表示プレハブ
	public GameObject m_objHitPerticlePrefub;
	public GameObject m_objExcellentPerticlePrefub;
	public GameObject m_objGoodPerticlePrefub;
	public GameObject m_objGoodPrefub;
	public GameObject m_objExcellentPrefub;
	public GameObject m_objMissPrefub;

	// ポイント表示オブジェクト
	private GameObject m_objBallPoint;
	/// <summary>
	/// Set when a ball is struck and read when that ball leaves the area, to pick the popup and the
	/// points. It goes back to NONE when the popup expires. m_nCurDispBallPointCount is the popup's
	/// remaining frame count.
	/// </summary>
	private REQ_BALL_POINT m_nRequestBallPoint;
	private int m_nCurDispBallPointCount;
	private enum REQ_BALL_POINT
	{
		NONE = 0,
		EX,
		GOOD,
		MISS,
	}

	
	// スタートプレハブ
	public GameObject m_objCount3;
	public GameObject m_objCount2;
	public GameObject m_objCount1;
	public GameObject m_objStart;
	public GameObject m_objFinish;
	public GameObject m_objLevelup;
	public GameObject m_objLevelupArrow;
	// カウント
	private int m_nCount = 0;
	/// <summary>
	/// m_nSubCount counts the frames spent in the current sub-mode and is 0 on the frame a sub-mode
	/// is entered.
	/// </summary>
	private int m_nSubCount = 0;
	
	// タイマー
	private float m_fTimer = 0;
	/// <summary>
	/// m_fTimer holds the remaining time in milliseconds. m_fOldTime is the real-time stamp of the
	/// previous play frame.
	/// </summary>
	private float m_fOldTime = 0;
	
	/// <summary>
	/// Stays true from the first touch inside the goal bounds until a frame arrives with no touch.
	/// </summary>
	private bool m_bGaolTouch;
	
	public GameObject m_posProgress;
	
	//fps確認用.
	private float m_fOldFpsTime = 0;
	private int m_nFrame = 0;

	/// <summary>
	/// Hit tallies copied into the result object after a successful save.
	/// </summary>
	private int excellentCnt;
	private int goodCnt;
	private int missCnt;
	
	
	//スタジアム背景.
	[HideInInspector]
	public static GameObject stadium;
	
	/// <summary>
	/// Four digit renderers each for the timer and the score. The texture arrays are indexed by a
	/// digit from 0 to 9.
	/// </summary>
	public GameObject timerWindow;
	public GameObject[] timeObject;
	public Texture2D[] timeCountTexture;
	public GameObject[] scoreObject;
	public Texture2D[] scoreCountTexture;
	public GameObject goalModel;
	public GameObject groundModel;
	
	
	/// <summary>
	/// baseSpeed is 100 unless TrainingData.speed replaces it. baseSpinSpeed and baseAngle are used
	/// only by the juggle kick.
	/// </summary>
	private int baseSpeed;
	private int baseSpinSpeed;
	private float baseAngle;
	
	public Camera m_camGui;
	public Camera m_camDef;
	
	// リフティング用
	private float shotPowerAdjust = 4f;
	/// <summary>
	/// Subtracted from vertical speed once per frame, not scaled by deltaTime, so the fall rate
	/// depends on the frame rate.
	/// </summary>
	private float m_gravity = 50f;
	private int shotPowerLimit = 60;
	/// <summary>
	/// Cleared after a juggle kick and set again once vertical speed turns negative, so only a
	/// falling ball can be kicked.
	/// </summary>
	private bool canHit = true;
	/// <summary>
	/// A juggle kick also needs the ball's y to be below this value.
	/// </summary>
	private float ballTouchArea = -120f;
	private float m_ballSpin;
	private float m_ballSpinSpeed;
	/// <summary>
	/// Added to the spin angle each frame along with m_ballSpinSpeed.
	/// </summary>
	private float m_airResistance = -3f;
	private float m_isTouchingTimer = -1f;
	
	// 待ち時間
	private float wait;

	void InitScoreCheck()
	{
		scoreFraction = string.Empty;
		scoreChecksum = randomText[0].ToString();
	}
	
	/// <summary>
	/// Each scored point in the juggle loop calls this. It appends one random character, so
	/// scoreFraction's length counts the calls, and it moves scoreChecksum to the next character of
	/// randomText, so its index also counts the calls. After 3 calls, ScoreA and ScoreB both read
	/// 3.
	/// </summary>
	void IncScoreCheck()
	{
		scoreFraction += randomText[Random.Range(0, randomText.Length)].ToString();
		scoreChecksum = randomText[randomText.IndexOf(scoreChecksum) + 1].ToString();
	}
	
	/// <summary>
	/// Only character positions matter here: ScoreB reports where scoreChecksum sits in this
	/// sequence.
	/// </summary>
	private static string randomText = "XnkECP53ZMpOLwguANWtJsidQ610fVRvqTHcBSUo4a9GKjzmF82";
	private string scoreFraction = string.Empty;
	private string scoreChecksum = randomText[0].ToString();

	
	/// <summary>
	/// Number of IncScoreCheck calls since the field initializer.
	/// </summary>
	int ScoreA()
	{
		return scoreFraction.Length;
	}
	
	/// <summary>
	/// Position of scoreChecksum in randomText, found with IndexOf.
	/// </summary>
	int ScoreB()
	{
		return randomText.IndexOf(scoreChecksum);
	}
	
	/// <summary>
	/// True only when the score equals both counters, meaning every point was added alongside a
	/// matching IncScoreCheck.
	/// </summary>
	bool ScoreChecksum()
	{
		return m_nScorePoint == ScoreA() && m_nScorePoint == ScoreB();
	}
	
	///////////////////////////////////////////////////////////////////
	// 関数
	///////////////////////////////////////////////////////////////////
	public static void Clean(){
		// Resets the shared statics between runs. NextExp returns to 0 rather than its initializer
		// value of 100. s_nInitTimeLimit becomes 30, which the next instance picks up through its
		// m_fUserParamTimeLimit initializer.
		s_strTransactionId =null;
		s_nPlayerId = -1;
		s_nPlayerLevel = 1;
		s_nUserParamCurExp = 0;
		s_nUserParamNextExp = 0;
		m_Player = null;
		s_nInitBallNum = 2;
		s_nInitTimeLimit = 30 ;
		SimpleButton.Enable = true;
		CoverFlowList.Enable = true;
		Sound.AudioListner = false;
	}
	
	
	/// <summary>
	/// The first call only records a start time. Later calls count frames and restart the count
	/// every s_fINTERVAL seconds of real time.
	/// </summary>
	private void CheckFps()
	{
		if (0 == m_fOldFpsTime) {
			m_fOldFpsTime = Time.realtimeSinceStartup;
		} else {
			m_nFrame++;
			
			float fDt = Time.realtimeSinceStartup - m_fOldFpsTime;
			
			// 0.5秒毎に更新
			if (fDt >= s_fINTERVAL) {
				// 引き続き測定
				m_fOldFpsTime = Time.realtimeSinceStartup;
				m_nFrame = 0;
			}
		}
	}
	
	// Use this for initialization
	void Awake()
	{
		// Picks the stadium from the TRAINING_JUGGLE_STADIUM game constant, or uses id 3 when the
		// constant is absent. It then caps the frame rate at 30, which ReturnSelfTrainingScene
		// restores from save data.
		Debug.Log("Minigame#Awake");
		GameStateManager.SetUseFullScreen(true);
		CameraUtility.setupCamera();
		if(DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId ("TRAINING_JUGGLE_STADIUM"))
		{
			int stadiumID = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("TRAINING_JUGGLE_STADIUM").intValue;
			SetStadium(stadiumID);
		}else{
			SetStadium(3);
		}
		
		//FPSを30に制限
		Application.targetFrameRate = 30;
	}
	
	/// <summary>
	/// Static, so the bundle outlives this component until DestroyStadium unloads it.
	/// </summary>
	private static AssetBundle m_pAssetBundle;
	
	void Start()
	{
		Debug.Log("Minigame#Start");

		// When the scene changes by any route, the audio listener is cleared and the default BGM
		// restarts.
		GameStateManager.OnChangeScene = (next) => {
			Sound.AudioListner = false;
			Sound.StopBgm();
			Sound.PlayBgm(GameStateManager.DEFAULT_BGM_PLAY);
			return true;
		};

		SimpleButton.Enable = true;
		CoverFlowList.Enable = true;
		
		// Cached once, so moving the goal after Start does not change the goal-touch test.
		m_GoalBounds = m_GoalTouchArea.bounds;
		
		m_fGameSpeed = 4;
		Sound.AudioListner = false;
		
		// 初期化モードへ移行
		m_uiPanelManager.BringIn(0);
		// Both mode fields start at INIT and m_nCount is 0, so the first Update runs the init
		// handler's first-frame block.
		m_nMode = MODE_INIT_DATA;
		m_nNextMode = MODE_INIT_DATA;
		m_nCount = 0;

		// The juggle touch rate limit is off unless the game constant enables it.
		// TOUCH_LIMIT_TIME_FOR_JUGGLE is read only in that case.
		if (Settings.Instance.IsEnableOnGameConstant("ENABLE_TOUCH_LIMIT_TIME_FOR_JUGGLE", false)) { // バレー用制限ON
			ENABLE_TOUCH_LIMIT_TIME_FOR_JUGGLE = true;
			if(DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId ("TOUCH_LIMIT_TIME_FOR_JUGGLE")) {
				TOUCH_LIMIT_TIME_FOR_JUGGLE = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("TOUCH_LIMIT_TIME_FOR_JUGGLE").floatValue;
			}
		}
		// This starting score is read whenever the key exists, with no platform check in this
		// code.
		string startScoreKeyForAndroid = "START_SCORE_FOR_JUGGLE_ANDROID";
		if(DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId (startScoreKeyForAndroid)) {
			START_SCORE_FOR_JUGGLE = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(startScoreKeyForAndroid).intValue;
		}
		
		//落下敵ポイント設定.
		string breakUpDownPoint = "JUGGLE_MINIGAME_MAX_COUNT";
		if(DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId (breakUpDownPoint)){
			m_clearPoint = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(breakUpDownPoint).intValue;
		}
	}
	
	/// <summary>
	/// The rate limit applies only once m_nScorePoint is at least START_SCORE_FOR_JUGGLE; with the
	/// default of 0 it applies from the first kick. lastTouchTime is the time of the last accepted
	/// tap.
	/// </summary>
	private bool ENABLE_TOUCH_LIMIT_TIME_FOR_JUGGLE = false;
	private int START_SCORE_FOR_JUGGLE = 0;
	
	private float lastTouchTime = 0;
	private float lastCallTouchTime = 0;
	private float TOUCH_LIMIT_TIME_FOR_JUGGLE = 0.1f;
	
	// Update is called once per frame
	void Update()
	{
		CheckFps();
		MiniGameMainProc();
	}
	
	//終了処理
	public void OnDestroy()
	{
		DestroyStadium();
	}
	
	private void MiniGameMainProc()
	{
		// Runs one handler per frame, then lets ChangeModeProc commit any requested mode.
		// MODE_PREPARE and MODE_RESULT have handlers, but the transitions shown go from INIT to
		// MAIN, SEND_DATA and END.
		switch (m_nMode) {
		// 初期化モード
		case MODE_INIT_DATA:
			MinigameInitMode();
			break;
			
		// 準備モード
		case MODE_PREPARE:
			MinigamePrepareMode();
			break;
			
		// メインモード
		case MODE_MAIN:
			if(TrainingType == 1)
			{
				MinigameMainMode();
			}
			else if(TrainingType == 2)
			{
				MinigameJuggleMainMode();
			}
			break;
			
		// 結果モード
		case MODE_RESULT:
			MinigameResultMode();
			break;
			
		// データ送信モード
		case MODE_SEND_DATA:
			MinigameSendDataMode();
			break;
			
		// 終了モード
		case MODE_END:
			MinigameEndMode();
			break;
		}
		
		// モード切替判定
		ChangeModeProc();
	}
	
	// 次のモードへの切替
	private void ChangeMode(int nMode)
	{
		m_nNextMode = nMode;
	}
	
	// モード切替判定
	private void ChangeModeProc()
	{
		// カウント増加
		m_nCount++;
		
		// モード切替
		if (m_nNextMode != m_nMode) {
			// Resetting m_nCount lets the new handler run its first-frame setup on the next
			// Update.
			m_nMode = m_nNextMode;
			m_nCount = 0;
		}
	}
	
	// ミニゲーム用パラメータの初期化
	private void InitMinigame(float fBallStartTiming, float fBallFlyingTime, float fOjamaPercent, float fTimeLimit)
	{
		m_fUserParamBallStart = fBallStartTiming;
		m_fUserParamBallT = fBallFlyingTime;
		m_fUserParamOjamaRate = fOjamaPercent;
		m_fUserParamTimeLimit = fTimeLimit;
		m_nBallIndex = 0;
	}
	
	// データ初期化モード
	private void MinigameInitMode()
	{
		// On its first frame it shows panel 0, clears balls, starts the ready BGM and requests the
		// main mode.
		if (m_nCount == 0) {
			m_uiPanelManager.BringIn(0);
			
			InitBall();
			Sound.PlayBgm(BGM_READY_GAME);
			
			// メインモードへ移行
			ChangeMode(MODE_MAIN);
		}
	}
	
	public void PushMinigameStart()
	{
		// Takes effect only after the current frame's handler has finished.
		ChangeMode(MODE_MAIN);
	}
	
	private void MinigamePrepareMode()
	{
		// On entry it clears balls, starts the ready BGM and shows panel 1.
		if (m_nCount == 0) {
			InitBall();

			Sound.PlayBgm(BGM_READY_GAME);
			m_uiPanelManager.BringIn(1);
		}
	}
	
	private void InitBall()
	{
		//ボールやポイントの表示を消す.
		for (int i = 0; i < m_nBallNum; i++) {
			// Resets every slot to free with a zero lifetime and destroys its ball, then removes
			// any points popup.
			m_nBallCount[i] = 0;
			m_nBallState[i] = BALL_ST_NONE;
			Destroy(m_objBall[i]);
		}
		Destroy(m_objBallPoint);
	}
	
	private void StartBall()
	{
		// Spawns only when the slot at m_nBallIndex is free. Either way it advances the index
		// round-robin, so with two slots, calls alternate between slot 0 and slot 1.
		int nIndex = m_nBallIndex;
		if (m_nBallState[nIndex] == BALL_ST_NONE)
		{
			//球を消す.
			m_nBallCount[nIndex] = 0;
			m_nBallState[nIndex] = BALL_ST_NONE;
			float fBallGameCount = Random.Range(m_fUserParamBallT, m_fUserParamBallT * 2f) * m_fGameSpeed;	// ボールの存在時間
			// Lifetime in frames. With T=2 and a game speed of 4, the random value falls in 8 to
			// 16 and is stored as 9 to 17 after adding 1 and truncating.
			m_nBallCount[nIndex] = (int)(fBallGameCount + 1.0f);
			if (fBallGameCount <= 0.1f)
			{
				fBallGameCount = 0.1f;
			}
			// 球の初期位置を設定.
			int nPos = (int)Random.Range(0.0f, 3.9f);
			// 球の初期位置.
			float fInitPositionX = 0.0f;
			float fInitPositionY = 0.0f;
			// ボールの終点.
			float fEndPositionX = 0;
			float fEndPositionY = 0;
			// ターゲットのX位置.
			float fTargetX = 0;
			float fTargetY = 0;
			// ターゲットのマックスXのセンター.
			float fMaxCenter = (m_fLeft + m_fRight) * 0.5f;
			switch (nPos) {
			case 0:
			default:
				fInitPositionX = Random.Range(m_fLeft, m_fRight);
				fInitPositionY = m_fTop;
				fEndPositionX = Random.Range(m_fLeft, m_fRight);
				fEndPositionY = m_fBottom;
				break;
			case 1:
				fInitPositionX = Random.Range(m_fLeft, m_fRight);
				fInitPositionY = m_fBottom;
				fEndPositionX = Random.Range(m_fLeft, m_fRight);
				fEndPositionY = m_fTop;
				break;
			case 2:
				fInitPositionX = m_fLeft;
				fInitPositionY = Random.Range(m_fTop, m_fBottom);
				fEndPositionX = m_fRight;
				fEndPositionY = Random.Range(m_fTop, m_fBottom);
				break;
			case 3:
				fInitPositionX = m_fRight;
				fInitPositionY = Random.Range(m_fTop, m_fBottom);
				fEndPositionX = m_fLeft;
				fEndPositionY = Random.Range(m_fTop, m_fBottom);
				break;
			}
			// ターゲット位置の設定.
			if (fInitPositionX < fMaxCenter) {
				fTargetX = Random.Range(fMaxCenter, m_fTargetMaxX);
			} else {
				fTargetX = Random.Range(m_fTargetMinX, fMaxCenter);
			}
			
			// 球の描画位置.
			float fRate = m_fBallZ / m_fTargetZ;
			fEndPositionX = fTargetX * fRate;
			fEndPositionY = fTargetY * fRate;
			// ターゲット設定.
			m_vTargetPos.x = fTargetX;
			m_vTargetPos.y = Random.Range(m_fTargetMinY, m_fTargetMaxY);
			m_vTargetPos.z = m_fTargetZ;
			// ボールスピード設定.
			float fBallSpeedX = fEndPositionX - fInitPositionX;
			float fBallSpeedY = fEndPositionY - fInitPositionY;
			float fBallSpeed = Mathf.Sqrt(fBallSpeedX * fBallSpeedX + fBallSpeedY * fBallSpeedY);
			float fBallSpeedZ = baseSpeed *  Random.Range(0.75f,1f);	//球の速さ.
			m_fBallSpeed[nIndex, 0] = fBallSpeedX / fBallSpeed * fBallSpeedZ * m_fGameSpeed;
			m_fBallSpeed[nIndex, 1] = fBallSpeedY / fBallSpeed * fBallSpeedZ * m_fGameSpeed;
			m_fBallSpeed[nIndex, 2] = 0;
			Debug.Log("ballSpeed:" + fBallSpeedZ + "__" + baseSpeed);
			Debug.Log("X:" + fBallSpeedX + " " + fBallSpeed + " " + m_fBallSpeed[nIndex, 0]);
			Debug.Log("Y:" + fBallSpeedY + " " + fBallSpeed + " " + m_fBallSpeed[nIndex, 1]);
			// ボールの回転の設定.
			m_fBallRot[nIndex, 0] = Random.Range(0.0f, 90.0f);
			m_fBallRot[nIndex, 1] = Random.Range(0.0f, 90.0f);
			m_fBallRot[nIndex, 2] = Random.Range(0.0f, 90.0f);
			m_fBallRot[nIndex, 3] = Random.Range(0.0f, 90.0f);
			Quaternion ballRot = Quaternion.AngleAxis(m_fBallRot[nIndex, 3], new Vector3(m_fBallRot[nIndex, 0], m_fBallRot[nIndex, 1], m_fBallRot[nIndex, 2]));
			
			//ボールの状態を設定.
			m_nBallState[nIndex] = BALL_ST_BALL;
			//ボールを作成.
			m_objBall[nIndex] = (GameObject)Instantiate(m_objBallPrefub, new Vector3(fInitPositionX, fInitPositionY, m_fBallZ), ballRot);
			m_nFlyBallCount++;
		}
		nIndex++;
		if (nIndex >= m_nBallNum) {
			nIndex = 0;
		}
		m_nBallIndex = nIndex;
	}
	
	//--------------------------------------
	//リフティング用球開始処理.
	//--------------------------------------
	private void StartBallJuggle()
	{
		int nIndex = m_nBallIndex;
		// Uses the same slot and lifetime logic as StartBall. The edge start is then overwritten
		// with (0,0), so 0 is not less than the centre 0, and the target x falls in -1200 to 0.
		if (m_nBallState[nIndex] == BALL_ST_NONE)
		{
			//球を消す.
			m_nBallCount[nIndex] = 0;
			m_nBallState[nIndex] = BALL_ST_NONE;
			float fBallGameCount = Random.Range(m_fUserParamBallT, m_fUserParamBallT * 2f) * m_fGameSpeed;	// ボールの存在時間
			m_nBallCount[nIndex] = (int)(fBallGameCount + 1.0f);
			if (fBallGameCount <= 0.1f)
			{
				fBallGameCount = 0.1f;
			}
			// 球の初期位置を設定.
			int nPos = (int)Random.Range(0.0f, 3.9f);
			// 球の初期位置.
			float fInitPositionX = 0.0f;
			float fInitPositionY = 0.0f;
			// ボールの終点.
			float fEndPositionX = 0;
			float fEndPositionY = 0;
			// ターゲットのX位置.
			float fTargetX = 0;
			float fTargetY = 0;
			// ターゲットのマックスXのセンター.
			float fMaxCenter = (m_fLeft + m_fRight) * 0.5f;
			
			switch (nPos) {
			case 0:
			default:
				fInitPositionX = Random.Range(m_fLeft, m_fRight);
				fInitPositionY = m_fTop;
				fEndPositionX = Random.Range(m_fLeft, m_fRight);
				fEndPositionY = m_fBottom;
				break;
			case 1:
				fInitPositionX = Random.Range(m_fLeft, m_fRight);
				fInitPositionY = m_fBottom;
				fEndPositionX = Random.Range(m_fLeft, m_fRight);
				fEndPositionY = m_fTop;
				break;
			case 2:
				fInitPositionX = m_fLeft;
				fInitPositionY = Random.Range(m_fTop, m_fBottom);
				fEndPositionX = m_fRight;
				fEndPositionY = Random.Range(m_fTop, m_fBottom);
				break;
			case 3:
				fInitPositionX = m_fRight;
				fInitPositionY = Random.Range(m_fTop, m_fBottom);
				fEndPositionX = m_fLeft;
				fEndPositionY = Random.Range(m_fTop, m_fBottom);
				break;
			}
			
			fInitPositionX = 0.0f;
			fInitPositionY = 0.0f;
			
			// ターゲット位置の設定.
			if (fInitPositionX < fMaxCenter) {
				fTargetX = Random.Range(fMaxCenter, m_fTargetMaxX);
			} else {
				fTargetX = Random.Range(m_fTargetMinX, fMaxCenter);
			}
			
			// 球の描画位置.
			float fRate = m_fBallZ / m_fTargetZ;
			fEndPositionX = fTargetX * fRate;
			fEndPositionY = fTargetY * fRate;
			// ターゲット設定.
			m_vTargetPos.x = fTargetX;
			m_vTargetPos.y = Random.Range(m_fTargetMinY, m_fTargetMaxY);
			m_vTargetPos.z = m_fTargetZ;
			// ボールスピード設定.
			float fBallSpeedX = fEndPositionX - fInitPositionX;
			float fBallSpeedY = fEndPositionY - fInitPositionY;
			float fBallSpeed = Mathf.Sqrt(fBallSpeedX * fBallSpeedX + fBallSpeedY * fBallSpeedY);
			float fBallSpeedZ = baseSpeed * Random.Range(0.75f,1f);	//球の速さ.
			// Horizontal speed is zeroed. The vertical direction is 0 divided by a non-zero
			// length, so the ball usually starts at rest and falls under the juggle gravity.
			m_fBallSpeed[nIndex, 0] = 0.0f;
			m_fBallSpeed[nIndex, 1] = fBallSpeedY / fBallSpeed * fBallSpeedZ * m_fGameSpeed;
			m_fBallSpeed[nIndex, 2] = 0;
			Debug.Log("ballSpeed:" + fBallSpeedZ + "__" + baseSpeed);
			Debug.Log("X:" + fBallSpeedX + " " + fBallSpeed + " " + m_fBallSpeed[nIndex, 0]);
			Debug.Log("Y:" + fBallSpeedY + " " + fBallSpeed + " " + m_fBallSpeed[nIndex, 1]);
			// ボールの回転の設定.
			m_fBallRot[nIndex, 0] = Random.Range(0.0f, 90.0f);
			m_fBallRot[nIndex, 1] = Random.Range(0.0f, 90.0f);
			m_fBallRot[nIndex, 2] = Random.Range(0.0f, 90.0f);
			m_fBallRot[nIndex, 3] = Random.Range(0.0f, 90.0f);
			Quaternion ballRot = Quaternion.AngleAxis(m_fBallRot[nIndex, 3], new Vector3(m_fBallRot[nIndex, 0], m_fBallRot[nIndex, 1], m_fBallRot[nIndex, 2]));
			
			// Spin, spin speed and air resistance start at 0, so the ball does not turn until the
			// first kick sets them.
			m_ballSpin = 0;
			m_ballSpinSpeed = 0;
			m_airResistance = 0;
			
			//ボールの状態を設定.
			m_nBallState[nIndex] = BALL_ST_BALL;
			//ボールを作成.
			m_objBall[nIndex] = (GameObject)Instantiate(m_objBallPrefub, new Vector3(fInitPositionX, 225.0f, m_fBallZ), ballRot);
			m_nFlyBallCount++;
		}
		nIndex++;
		if (nIndex >= m_nBallNum) {
			nIndex = 0;
		}
		m_nBallIndex = nIndex;
	}
	
	// ボール処理
	private void BallProc(Vector3 vTouch, bool bTouch)
	{
		// The touch is converted twice. At the target depth it is tested against the target
		// (within 600) and the goal bounds; at the ball depth it is used for distances to each
		// ball.
		vTouch.z = m_fBallZ;
		Vector3 vWorldPosition = vTouch;
		
		// ターゲット位置からワールド座標に変換.
		Vector3 vTargetPosition = m_objTarget.transform.position;
		
		bool bDispTarget = false;
		bool bInput = false;
		if (bTouch) {
			// ターゲットとの距離を求める.
			vTouch.z = m_fTargetZ;
			vWorldPosition = m_camDef.ScreenToWorldPoint(vTouch);
			float fDiffX = vTargetPosition.x - vWorldPosition.x;
			float fDiffY = vTargetPosition.y - vWorldPosition.y;
			float fDist = fDiffX * fDiffX + fDiffY * fDiffY;
			float fDist2 = m_fInTargetDist * m_fInTargetDist;
			if (fDist < fDist2) {
				bInput = true;
				Debug.Log("Now, touching target !!!!!!");
			}
			
			if(m_GoalBounds.Contains(vWorldPosition)){
				m_bGaolTouch = true;
			}
			
			vTouch.z = m_fBallZ;
			vWorldPosition = m_camDef.ScreenToWorldPoint(vTouch);
		}else{
			
			//タッチされていないのでタッチはfalse.
			m_bGaolTouch = false;
		}
		
		for (int i = 0; i < m_nBallNum; i++) {
			// ボール表示
			if (m_nBallState[i] != -1)
			{
				// ボールが移動中
				if (m_objBall[i]) {
					bDispTarget = true;
					Vector3 vBallPosition = m_objBall[i].transform.position;
					float fBallRotateX = 2.0f;
					
					// Balls move by velocity times deltaTime. HIT balls also move in z toward the
					// target. MISS balls drift 1 unit in z per frame and speed up by 5% each
					// frame.
					vBallPosition.x += m_fBallSpeed[i, 0] * Time.deltaTime;
					vBallPosition.y += m_fBallSpeed[i, 1] * Time.deltaTime;
					if (m_nBallState[i] == BALL_ST_HIT) {
						fBallRotateX = 30.0f;
						vBallPosition.z += m_fBallSpeed[i, 2] * Time.deltaTime;
					} else
						if (m_nBallState[i] == BALL_ST_MISS) {
						fBallRotateX = 30.0f;
						vBallPosition.z += 1.0f;
						m_fBallSpeed[i, 0] *= 1.05f;
						m_fBallSpeed[i, 1] *= 1.05f;
					} else if (bTouch) {

						float diffX2 = vBallPosition.x - vWorldPosition.x;
						float diffY2 = vBallPosition.y - vWorldPosition.y;
						float dist2 = diffX2 * diffX2 + diffY2 * diffY2;
						float realGoodDist = m_fGoodDist * m_fGoodDist;
						float realExDist = m_fExcellentDist * m_fExcellentDist;
						float realDist2 = m_fBadDist * m_fBadDist;
						bool bDispParticle = false;
						
						// 当たっていたら...
						if (dist2 < realExDist && bInput) {
							if (m_nBallState[i] == BALL_ST_BALL) {
								m_nRequestBallPoint = REQ_BALL_POINT.EX;
								bDispParticle = true;
							} else if (m_nBallState[i] == BALL_ST_OJAMA) {
								m_nRequestBallPoint = REQ_BALL_POINT.MISS;
							}
							m_nBallState[i] = BALL_ST_HIT;
							
							// Sends the ball to the target over m_fUserParamBallT divided by the
							// game speed. With target z 6200, T=2 and speed 4, the z speed is
							// 12400 units per second, so the ball covers the distance in 0.5 s.
							float fTimeZ = m_fUserParamBallT;
							m_fBallSpeed[i, 0] = m_vTargetPos.x / fTimeZ * m_fGameSpeed;
							m_fBallSpeed[i, 1] = m_vTargetPos.y / fTimeZ * m_fGameSpeed;
							m_fBallSpeed[i, 2] = m_vTargetPos.z / fTimeZ * m_fGameSpeed;
							
						} else if (dist2 < realGoodDist && m_bGaolTouch) {
							if (m_nBallState[i] == BALL_ST_BALL) {
								m_nRequestBallPoint = REQ_BALL_POINT.GOOD;
								bDispParticle = true;
							} else if (m_nBallState[i] == BALL_ST_OJAMA) {
								m_nRequestBallPoint = REQ_BALL_POINT.MISS;
							}
							m_nBallState[i] = BALL_ST_HIT;
							// Picks a point on a circle of random radius 400 to 800 around the
							// target. For a radius of 500 and x 300, y becomes ±400. The integer
							// range -10 to 9 makes the negative root 11 chances in 20.
							float fRandX = Random.Range(400.0f, 800.0f);
							float fDispX = Random.Range(-fRandX, fRandX);
							float fBuf = fRandX * fRandX - fDispX * fDispX;
							if (fBuf > 0) {
								int nSign = Random.Range(-10, 10);
								fBuf = Mathf.Sqrt(fBuf);
								if (nSign <= 0) {
									fBuf = -fBuf;
								}
							}
							fDispX += m_vTargetPos.x;
							fBuf += m_vTargetPos.y;
							float fTimeZ = m_fUserParamBallT;
							m_fBallSpeed[i, 0] = fDispX / fTimeZ * m_fGameSpeed;
							m_fBallSpeed[i, 1] = fBuf / fTimeZ * m_fGameSpeed;
							m_fBallSpeed[i, 2] = m_vTargetPos.z / fTimeZ * m_fGameSpeed;
						} else if (dist2 < realDist2) {
							// The ball bounces off: x speed takes the old y speed, and y speed
							// becomes the absolute old x speed. For example, (300, -100) becomes
							// (-100, 300).
							m_nRequestBallPoint = REQ_BALL_POINT.MISS;
							m_nBallState[i] = BALL_ST_MISS;
							float fBuf = m_fBallSpeed[i, 0];
							m_fBallSpeed[i, 0] = m_fBallSpeed[i, 1];
							if (fBuf < 0) {
								fBuf = -fBuf;
							}
							m_fBallSpeed[i, 1] = fBuf;
						}
						// パーティクル表示
						if (bDispParticle) {
							Instantiate(m_objHitPerticlePrefub, m_objBall[i].transform.position, Quaternion.identity);
							Sound.PlaySe(SE_SHOOT);
						}
					}
					m_objBall[i].transform.position = vBallPosition;
					
					m_fBallRot[i, 3] += fBallRotateX;
					m_objBall[i].transform.rotation = Quaternion.AngleAxis(m_fBallRot[i, 3], new Vector3(m_fBallRot[i, 0], m_fBallRot[i, 1], m_fBallRot[i, 2]));
				}
				// 球を消去処理
				m_nBallCount[i]--;
				Vector3 v = m_objBall[i].transform.position;
				if (m_nBallCount[i] < (m_fUserParamBallT * 0.5f)) {
					if (v.x < m_fLeft || v.x > m_fRight || v.y < m_fTop || v.y > m_fBottom || v.z >= m_fTargetZ - 1000.0f) {
						// HIT and MISS balls are scored, show a popup and start its 30-frame
						// timer. A ball that was never struck just respawns right away through
						// StartBall.
						if (m_nBallState[i] == BALL_ST_HIT || m_nBallState[i] == BALL_ST_MISS) {
							// ポイント表示
							Destroy(m_objBallPoint);
							Quaternion rotation1 = Quaternion.AngleAxis(90.0f, new Vector3(1.0f, 0.0f, 0.0f));
							Quaternion rotation2 = Quaternion.AngleAxis(180.0f, new Vector3(0.0f, 0.0f, 1.0f));
							Vector3 pos = new Vector3(0.0f, 0.0f, 1.0f);
							m_nCurDispBallPointCount = m_nDispBallPointCount;
							if (m_nRequestBallPoint == REQ_BALL_POINT.EX) {
								m_objBallPoint = (GameObject)Instantiate(m_objExcellentPrefub, pos, rotation1 * rotation2);
								m_nScorePoint += m_nExcellentPoint;
								m_nHitBallCount++;
								Debug.Log("x:" + v.x + " y:" + v.y + " z:" + v.z);
								Instantiate(m_objExcellentPerticlePrefub, new Vector3(v.x, v.y, m_fTargetZ - 500.0f), Quaternion.identity);
								Sound.PlaySe(SE_EXCELLENT);
								excellentCnt ++;
							} else if (m_nRequestBallPoint == REQ_BALL_POINT.GOOD) {
								m_objBallPoint = (GameObject)Instantiate(m_objGoodPrefub, pos, rotation1 * rotation2);
								m_nScorePoint += m_nGoodPoint;
								m_nHitBallCount++;
								Debug.Log("x:" + v.x + " y:" + v.y + " z:" + v.z);
								Instantiate(m_objGoodPerticlePrefub, new Vector3(v.x, v.y, m_fTargetZ - 500.0f), Quaternion.identity);
								Sound.PlaySe(SE_GOOD);
								goodCnt ++;
							} else if (m_nRequestBallPoint == REQ_BALL_POINT.MISS) {
								m_objBallPoint = (GameObject)Instantiate(m_objMissPrefub, pos, rotation1 * rotation2);
								missCnt ++;
								Sound.PlaySe(SE_MISS);
							}
						} else {
							// 取りこぼし
							StartBall();
						}
						m_nBallState[i] = BALL_ST_NONE;
						Destroy(m_objBall[i]);
					}
				}
			}
		}
		// ターゲットの表示
		if (bDispTarget) {
			// The target is shown only on frames where at least one ball object exists.
			m_objTarget.active = true;
			m_objTarget.transform.localPosition = m_vTargetPos;
		} else {
			m_objTarget.active = false;
		}
		// ポイントの消去
		if (m_nCurDispBallPointCount > 0) {
			m_nCurDispBallPointCount--;
			if (m_nCurDispBallPointCount <= 0) {
				Destroy(m_objBallPoint);
				m_nRequestBallPoint = REQ_BALL_POINT.NONE;
				StartBall();
			}
		}
	}

	// ボール処理
	private void BallProcJuggle(Vector3 vTouch, bool bTouch)
	{
		// Taps that come sooner than the limit after the last accepted tap are dropped, and a
		// dropped tap does not move lastTouchTime. With a 0.1 s limit, taps at 1.00, 1.05 and 1.12
		// keep the first and third.
		if (ENABLE_TOUCH_LIMIT_TIME_FOR_JUGGLE == true && m_nScorePoint >= START_SCORE_FOR_JUGGLE) {
			float deltaTime = Time.realtimeSinceStartup - lastTouchTime;
			if (bTouch) {
				if (deltaTime < TOUCH_LIMIT_TIME_FOR_JUGGLE) { // 0.1秒以内にタッチされても、タッチされていなかった事にする
					Debug.LogError("[MinigameMain]skip the touch");
					bTouch = false;
				} else {
					lastTouchTime = Time.realtimeSinceStartup;
				}
				
				lastCallTouchTime = Time.realtimeSinceStartup;
			}
		}
			

		vTouch.z = m_fBallZ;
		Vector3 vWorldPosition = vTouch;
		
		// ターゲット位置からワールド座標に変換.
		Vector3 vTargetPosition = m_objTarget.transform.position;
		
		// Starts true, so the target object stays active in this loop; its renderer is disabled
		// when the juggle mode starts.
		bool bDispTarget = true;
		bool bInput = false;
		if (bTouch) {
			// ターゲットとの距離を求める.
			vTouch.z = m_fTargetZ;
			vWorldPosition = m_camDef.ScreenToWorldPoint(vTouch);
			float fDiffX = vTargetPosition.x - vWorldPosition.x;
			float fDiffY = vTargetPosition.y - vWorldPosition.y;
			float fDist = fDiffX * fDiffX + fDiffY * fDiffY;
			float fDist2 = m_fInTargetDist * m_fInTargetDist;
			if (fDist < fDist2) {
				bInput = true;
				Debug.Log("Now, touching target !!!!!!");
			}
			
			if(m_GoalBounds.Contains(vWorldPosition)){
				m_bGaolTouch = true;
			}
			
			vTouch.z = m_fBallZ;
			vWorldPosition = m_camDef.ScreenToWorldPoint(vTouch);
		}else{
			
			//タッチされていないのでタッチはfalse.
			m_bGaolTouch = false;
		}
		
		for (int i = 0; i < m_nBallNum; i++) {
			// ボール表示
			if (m_nBallState[i] != -1)
			{
				// ボールが移動中
				if (m_objBall[i]) {
					bDispTarget = true;
					Vector3 vBallPosition = m_objBall[i].transform.position;		// 画面座標だからXYしか変えれません.
					float fBallRotateX = 2.0f;
					
					
					// Forcing OJAMA every frame means the ball moves only in x and y and is tested
					// for a kick whenever a tap arrives and canHit is set. A HIT state set below
					// lasts only until the next frame.
					m_nBallState[i] = BALL_ST_OJAMA;
					vBallPosition.x += m_fBallSpeed[i, 0] * Time.deltaTime;
					vBallPosition.y += m_fBallSpeed[i, 1] * Time.deltaTime;
					if (m_nBallState[i] == BALL_ST_HIT) {
						fBallRotateX = 30.0f;
						vBallPosition.z += m_fBallSpeed[i, 2] * Time.deltaTime;
					} else if (m_nBallState[i] == BALL_ST_MISS) {
						fBallRotateX = 30.0f;
						vBallPosition.z += 1.0f;
					} else if (bTouch && canHit) {
						// ターゲットとの距離を求める.
						float diffX2 = vBallPosition.x - vWorldPosition.x;
						float diffY2 = vBallPosition.y - vWorldPosition.y;
						float dist2 = diffX2 * diffX2 + diffY2 * diffY2;
						float realBadDist = m_fGoodDist * m_fGoodDist;
						float realExDist = m_fExcellentDist * m_fExcellentDist;
						float realDist2 = m_fBadDist * m_fBadDist;
						bool bDispParticle = false;

						// タップされたところとの差.
						float touchDiffX = m_vTargetPos.x - vWorldPosition.x;
						
						// The tap must fall in a box around the ball: ±140 in x, and from 140
						// below to 100 above in y. For a ball at (50, -200), x must lie between
						// -90 and 190, and y between -340 and -100.
						float realInputDistX = m_vTargetPos.x + 140;
						float realInputDistX2 = m_vTargetPos.x - 140;
						float realInputDistY = m_vTargetPos.y + 100;
						float realInputDistY2 = m_vTargetPos.y - 140;
						
						
						// 当たっていたら...
						if (vWorldPosition.x < realInputDistX && vWorldPosition.x > realInputDistX2 && vWorldPosition.y < realInputDistY && vWorldPosition.y > realInputDistY2){
							//タッチされた場所に球が入っているかどうか
							bInput = true;
						}else{
							//いない.
							bInput = false;
						}
						
						if (bInput && vBallPosition.y < ballTouchArea) {
							m_nRequestBallPoint = REQ_BALL_POINT.EX;
							bDispParticle = true;
							
							m_nBallState[i] = BALL_ST_HIT;
							
							float fTimeZ = m_fUserParamBallT;

							// The speed counter rises by 1 per kick but drops by 5 when the score
							// before the kick is a multiple of 10. The first kick, at score 0,
							// therefore leaves it at -4.
							m_nspeedPoint++;
							
							if(m_nScorePoint % 10 == 0){
								m_nspeedPoint -= 5;
							}
							float xRand = Random.Range(baseAngle * -1,baseAngle);

							// The kick adds the tap offset, or -1 or 0 when the offset floors to
							// 0, plus a random amount within ±baseAngle, all times 2. A 30 offset
							// plus a 10 random amount adds 80 to x speed.
							m_fBallSpeed[i, 0] += (((Mathf.Floor(touchDiffX) == 0) ? Random.Range(-1,1) : touchDiffX) +xRand) * (shotPowerAdjust * 0.5f);
							// Vertical speed becomes baseSpeed*4 plus twice a quadratic in
							// m_nspeedPoint. With baseSpeed 100, a counter of 0 gives about
							// 400.59, and a counter of 10 gives about 409.80.
							float diffA1 = 0.0523698f * (m_nspeedPoint * m_nspeedPoint);
							float diffA3 = 0.0632408f * m_nspeedPoint;
							float diffA4 = 0.296245f ;
							float resultDiff = (diffA1 - diffA3 + diffA4);
							m_fBallSpeed[i, 1] = (baseSpeed * shotPowerAdjust) + (resultDiff * 2);
							// Both signs of the tap offset give a spin speed of 0 or below. With
							// baseSpinSpeed 50, an offset of 100 or of -100 both give -10.
							m_ballSpinSpeed = Mathf.Min(((touchDiffX < 0)?baseSpinSpeed:-baseSpinSpeed) * 0.1f * (touchDiffX / 50),5);
							m_airResistance = -3;
							
							// Each kick scores 1 and calls IncScoreCheck so the checksum stays
							// level with the score. Kicking is then blocked until the ball falls.
							m_nScorePoint++;
							IncScoreCheck();
							SetScoreWindow(m_nScorePoint);
							canHit = false;
							
							//設定ポイントに達したら終了フラグが発動.
							if(m_nScorePoint == m_clearPoint){
								Result = "pass";
								m_fTimer = 0;
							}
							
						}
						// パーティクル表示
						if (bDispParticle) {
							Instantiate(m_objHitPerticlePrefub, m_objBall[i].transform.position, Quaternion.identity);
							Sound.PlaySe(SE_SHOOT);
						}
					}
					
					// Horizontal speed is pulled 0.7 toward zero each frame, and left alone once
					// it rounds to 0.
					if(Mathf.Round(m_fBallSpeed[i,0]) < 0) {
						m_fBallSpeed[i, 0] += (1 * 0.7f);
					} else if (Mathf.Round(m_fBallSpeed[i,0])> 0) {
						m_fBallSpeed[i, 0] -= (1 * 0.7f);
					}
					// Gravity is applied per frame. An upward speed of 400 reaches 0 after 8
					// frames, and the next frame turns it negative, which allows kicking again.
					m_fBallSpeed[i, 1] -= m_gravity;
					
					m_ballSpin += m_ballSpinSpeed;
					m_ballSpin += m_airResistance;
					// Keeps the spin angle within 0 to 360 with a single wrap per frame.
					if(m_ballSpin > 360) {
						m_ballSpin -= 360;
					} else if(m_ballSpin < 0) {
						m_ballSpin += 360;
					}
					
					//左右のはみ出しを修正
					if(vBallPosition.x < -400){
						vBallPosition.x = -399;
						m_fBallSpeed[i, 0] = m_fBallSpeed[i, 0] * -1;
					}else if (vBallPosition.x > 400){
						vBallPosition.x = 399;
						m_fBallSpeed[i, 0] = m_fBallSpeed[i, 0] * -1;
					}
					
					//球の移動力に-の値が付いたら、再び打てるようにする。
					if(m_fBallSpeed[i, 1] < 0){
						canHit = true;
					}
					
					m_fBallRot[i, 3] = m_ballSpin;
					// The target follows the ball, so the next frame's tap box and offset are
					// measured from the ball.
					m_vTargetPos.x = vBallPosition.x;
					m_vTargetPos.y = vBallPosition.y;
					m_vTargetPos.z = vBallPosition.z;
					m_objTarget.transform.localPosition = m_vTargetPos;
					m_objBall[i].transform.position = vBallPosition;
					m_objBall[i].transform.localRotation = Quaternion.AngleAxis(m_fBallRot[i, 3], new Vector3(m_fBallRot[i, 0], m_fBallRot[i, 1], m_fBallRot[i, 2]));
				}
				// 球を消去処理
				m_nBallCount[i]--;
				Vector3 v = m_objBall[i].transform.position;
				if (m_nBallCount[i] < (m_fUserParamBallT * 0.5f)) {
					// Same retire rule as BallProc, except the upper limit is y 8000, so the ball
					// can rise far above the screen without leaving the area.
					if (v.x < m_fLeft || v.x > m_fRight || v.y < m_fTop || v.y > 8000f || v.z >= m_fTargetZ - 1000.0f) {
						if (m_nBallState[i] == BALL_ST_HIT || m_nBallState[i] == BALL_ST_MISS) {
							// ポイント表示
							Destroy(m_objBallPoint);
							Quaternion rotation1 = Quaternion.AngleAxis(90.0f, new Vector3(1.0f, 0.0f, 0.0f));
							Quaternion rotation2 = Quaternion.AngleAxis(180.0f, new Vector3(0.0f, 0.0f, 1.0f));
							Vector3 pos = new Vector3(0.0f, 0.0f, 1.0f);
							m_nCurDispBallPointCount = m_nDispBallPointCount;
							if (m_nRequestBallPoint == REQ_BALL_POINT.EX) {
								m_objBallPoint = (GameObject)Instantiate(m_objExcellentPrefub, pos, rotation1 * rotation2);
								m_nScorePoint += m_nExcellentPoint;
								m_nHitBallCount++;
								IncScoreCheck();
								excellentCnt ++;
								Debug.Log("x:" + v.x + " y:" + v.y + " z:" + v.z);
								Instantiate(m_objExcellentPerticlePrefub, new Vector3(v.x, v.y, m_fTargetZ - 500.0f), Quaternion.identity);
								Sound.PlaySe(SE_EXCELLENT);
							} else if (m_nRequestBallPoint == REQ_BALL_POINT.GOOD) {
								m_objBallPoint = (GameObject)Instantiate(m_objGoodPrefub, pos, rotation1 * rotation2);
								m_nScorePoint += m_nGoodPoint;
								m_nHitBallCount++;
								IncScoreCheck();
								goodCnt ++;
								Debug.Log("x:" + v.x + " y:" + v.y + " z:" + v.z);
								Instantiate(m_objGoodPerticlePrefub, new Vector3(v.x, v.y, m_fTargetZ - 500.0f), Quaternion.identity);
								Sound.PlaySe(SE_GOOD);
							} else if (m_nRequestBallPoint == REQ_BALL_POINT.MISS) {
								m_objBallPoint = (GameObject)Instantiate(m_objMissPrefub, pos, rotation1 * rotation2);
								missCnt ++;
								Sound.PlaySe(SE_MISS);
							}
						} else {
							// 取りこぼし
							Result = "fail";
							m_fTimer = 0;
						}
						m_nBallState[i] = BALL_ST_NONE;
						Destroy(m_objBall[i]);
					}
				}
			}
		}
		
		// ターゲットの表示
		if (bDispTarget) {
			m_objTarget.active = true;
			m_objTarget.transform.localPosition = m_vTargetPos;
		} else {
			m_objTarget.active = false;
		}
		// ポイントの消去
		if (m_nCurDispBallPointCount > 0) {
			m_nCurDispBallPointCount--;
			if (m_nCurDispBallPointCount <= 0) {
				Destroy(m_objBallPoint);
				m_nRequestBallPoint = REQ_BALL_POINT.NONE;
				// After the popup expires, a new ball spawns through StartBallJuggle.
				StartBallJuggle();
			}
		}
	}
	
	// ミニゲームメインモード
	private void MinigameMainMode()
	{
		if (m_nCount == 0) {
			// First-frame setup: clears the hit counters, starts the play BGM, shows panel 2 and
			// hides all banners.
			m_nHitBallCount = 0;				//ヒットしたボールの数を0にしておく
			m_nFlyBallCount = 0;				//投げたボールの数を0にしておく
			GameStateManager.SetUseFullScreen(true);
			Sound.PlayBgm(BGM_MINIGAME);
			m_uiPanelManager.BringIn(2);
			m_nCount = 0;
			
			m_nSubMode = 0;
			m_nSubCount = 0;
			
			//出現速度を設定.
			baseSpeed = 100;
			if (TrainingData != null) {
				m_fUserParamTimeLimit = TrainingData.timelimit;
				baseSpeed = TrainingData.speed;
			}
			
			// Seconds become milliseconds, so 30 becomes 30000.
			m_fTimer = m_fUserParamTimeLimit * 1000;
			m_objCount3.active = false;
			m_objCount2.active = false;
			m_objCount1.active = false;
			m_objStart.active = false;
			m_objFinish.active = false;
			wait = 0;
		}
		// The sub-mode is changed on a local copy and committed at the end of the method. A change
		// resets m_nSubCount, so the next sub-mode sees 0 on its first frame.
		int nSubMode = m_nSubMode;
		switch (nSubMode) {
		case 0:
		case 1:
		case 2:
		case 3:
			// Sub-modes 0 to 3 show 3, 2, 1 and "start" in turn with a sound, each for just over
			// one second of deltaTime. Leaving sub-mode 3 launches the first ball.
			if (m_nSubCount == 0) {
				if (nSubMode == 0) {
					m_objCount3.active = true;
					Sound.PlaySe(SE_COUNT_DOWN);
				} else if (nSubMode == 1) {
					m_objCount2.active = true;
					Sound.PlaySe(SE_COUNT_DOWN);
				} else if (nSubMode == 2) {
					m_objCount1.active = true;
					Sound.PlaySe(SE_COUNT_DOWN);
				} else if (nSubMode == 3) {
					m_objStart.active = true;
					Sound.PlaySe(SE_START);
				}
			}

			wait += Time.deltaTime;
			if(wait > 1){
				if (nSubMode == 0) {
					m_objCount3.active = false;
				}
				if (nSubMode == 1) {
					m_objCount2.active = false;
				}
				if (nSubMode == 2) {
					m_objCount1.active = false;
				}				
				if (nSubMode == 3) {
					m_objStart.active = false;
					StartBall();
				}
				nSubMode ++;
				wait = 0;
			}
			break;
			
			
		case 4:
				
				// データ更新
				if (m_nSubCount == 0) {
					m_fOldTime = Time.realtimeSinceStartup;
				}
				Vector3 vTouch = new Vector3(0.0f, 0.0f, 0.0f);
				bool bTouch = false;


				//マウスが押されていたら処理.
				if (Input.GetMouseButtonDown(0)) {
					vTouch = Input.mousePosition;
					bTouch = true;
				}else{
					//指がタッチしていたら処理.
					int nTouchCount = Input.touchCount;
					for (int i = 0; i < nTouchCount; i++) {
						
						Touch touch = Input.GetTouch(i);
						//押し始め以外のタッチ.
						if (touch.phase != TouchPhase.Began) {
							vTouch = touch.position;
							bTouch = true;	
							break;
						}
					}
				}
				BallProc(vTouch, bTouch);
				float fTime = Time.realtimeSinceStartup;
				// ゲーム時間計測
				float fDt = (fTime - m_fOldTime) * 1000.0f;	// ミリ秒
				m_fOldTime = fTime;
				if (fDt < 5000) {
					m_fTimer -= fDt;
				}
				
				// タイム終了で終了へ
				if (m_fTimer <= 0) {
					m_fTimer = 0;
					InitBall();
					nSubMode++;
					Sound.PlaySe(SE_START);
				}
				break;
			
		case 5:
			// On entry the finish banner appears and the balls and popup are destroyed. After more
			// than 5 s, the results are sent.
			if (m_nSubCount == 0) {	//FINISHはすぐ表示させる.
				m_objFinish.active = true;
				for (int i = 0; i < m_nBallNum; i++) {
					Destroy(m_objBall[i]);
				}
				Destroy(m_objBallPoint);
				wait = 0;			//終了時間は必ず待たせる.
			}
			
			wait += Time.deltaTime;
			if(wait > 5){
				ChangeMode(MODE_SEND_DATA);
			}
			
			break;
		}
		// Digits are refreshed every frame, whatever the sub-mode.
		SetScoreWindow(m_nScorePoint);
		SetTimerWindow((int)m_fTimer);
		if (m_nSubMode == nSubMode) {
			m_nSubCount++;
		} else {
			m_nSubCount = 0;
		}
		m_nSubMode = nSubMode;
	}
	
	
	// ミニゲームリフティングモード
	private void MinigameJuggleMainMode()
	{
		if (m_nCount == 0) {
			m_nHitBallCount = 0;				//ヒットしたボールの数を0にしておく
			m_nFlyBallCount = 0;				//投げたボールの数を0にしておく
			GameStateManager.SetUseFullScreen(true);
			Sound.PlayBgm(BGM_MINIGAME);
			m_uiPanelManager.BringIn(2);
			m_nCount = 0;
			
			m_nSubMode = 0;
			m_nSubCount = 0;
			
			//リフティングモードによって、出現速度を設定.
			baseSpeed = 100;
			baseSpinSpeed = 50;
			baseAngle = 5.3f ;
			canHit = true;
			if (TrainingData != null) {
				m_fUserParamTimeLimit = TrainingData.timelimit;
				baseSpeed = TrainingData.speed;
				// With TrainingData present, the spin and angle ranges are much larger: 330 and
				// 148 instead of 50 and 5.3.
				baseSpinSpeed = 330;
				baseAngle = 148f;
			}
			
			m_fTimer = m_fUserParamTimeLimit * 1000;
			m_objCount3.active = false;
			m_objCount2.active = false;
			m_objCount1.active = false;
			m_objStart.active = false;
			m_objFinish.active = false;
			
			// Hides the timer and goal, shifts the ground by 30 in x relative to where it is, and
			// hides the target's renderer, which still tracks the ball.
			timerWindow.SetActive(false);
			goalModel.SetActive(false);
			groundModel.transform.Translate(30, 0, 0);
			m_objTarget.renderer.enabled = false;
			wait = 0;
		}
		int nSubMode = m_nSubMode;
		switch (nSubMode) {
		case 0:
		case 1:
		case 2:
		case 3:
			if (m_nSubCount == 0) {
				if (nSubMode == 0) {
					m_objCount3.active = true;
					Sound.PlaySe(SE_COUNT_DOWN);
				} else if (nSubMode == 1) {
					m_objCount2.active = true;
					Sound.PlaySe(SE_COUNT_DOWN);
				} else if (nSubMode == 2) {
					m_objCount1.active = true;
					Sound.PlaySe(SE_COUNT_DOWN);
				} else if (nSubMode == 3) {
					m_objStart.active = true;
					Sound.PlaySe(SE_START);
				}
			}
			
			wait += Time.deltaTime;
			if(wait > 1){
				if (nSubMode == 0) {
					m_objCount3.active = false;
				}
				if (nSubMode == 1) {
					m_objCount2.active = false;
				}
				if (nSubMode == 2) {
					m_objCount1.active = false;
				}				
				if (nSubMode == 3) {
					m_objStart.active = false;
					StartBallJuggle();
				}
				nSubMode ++;
				wait = 0;
			}
			break;
			
			
		case 4:
			
			// データ更新
			if (m_nSubCount == 0) {
				m_fOldTime = Time.realtimeSinceStartup;
			}
			Vector3 vTouch = new Vector3(0.0f, 0.0f, 0.0f);
			bool bTouch = false;
			// タッチ位置の取得
			if (Input.GetMouseButtonDown(0)) {
				vTouch = Input.mousePosition;
				bTouch = true;
			} else {
				// タッチパネル判定
				int nTouchCount = Input.touchCount;
				for (int i = 0; i < nTouchCount; ++i) {
					Touch touch = Input.GetTouch(i);
					//押した瞬間.
					if (touch.phase == TouchPhase.Began) {
						vTouch = (Vector3)touch.position;
						bTouch = true;
						break;
					}
				}
			}
			
			BallProcJuggle(vTouch, bTouch);
			float fTime = Time.realtimeSinceStartup;
			// This case never subtracts elapsed time. m_fTimer reaches 0 only when BallProcJuggle
			// zeroes it on a pass or a fail.
			m_fOldTime = fTime;
			
			// タイム終了で終了へ
			if (m_fTimer <= 0) {
				m_fTimer = 0;
				
				InitBall();
				nSubMode++;
			}
			
			break;
			
		case 5:
			if (m_nSubCount == 0) {	//FINISHはすぐ表示させる.
				m_objFinish.active = true;
				for (int i = 0; i < m_nBallNum; i++) {
					Destroy(m_objBall[i]);
				}
				Destroy(m_objBallPoint);
				wait = 0;			//終了時間は必ず待たせる.
			}
			
			wait += Time.deltaTime;
			if(wait > 5){
				ChangeMode(MODE_SEND_DATA);
			}
			
			break;
		}
		SetScoreWindow(m_nScorePoint);
		SetTimerWindow((int)m_fTimer);
		if (m_nSubMode == nSubMode) {
			m_nSubCount++;
		} else {
			m_nSubCount = 0;
		}
		m_nSubMode = nSubMode;
	}
	
	
	//タイマー文字を設置する場所.
	private void SetTimerWindow(int _time){
		
		// _time is in milliseconds. The method shows two digits of seconds and two of hundredths:
		// 12345 shows 1 and 2, then 3 and 4.
		int timer = _time / 1000;
		int milliSec = _time / 10 % 100 ;
		
		int cont = 0;
		
		cont = timer / 10;
		timeObject[0].renderer.material.mainTexture = timeCountTexture[cont];		//10桁.
		cont = timer % 10;
		timeObject[1].renderer.material.mainTexture = timeCountTexture[cont];		//1桁.
		
		cont = milliSec / 10 ;
		timeObject[2].renderer.material.mainTexture = timeCountTexture[cont];		//10桁.
		cont = milliSec % 10 ;
		timeObject[3].renderer.material.mainTexture = timeCountTexture[cont];		//1桁.
		
	}
	
	//スコアを設置する場所.
	private void SetScoreWindow(int _score){
		
		// The ones digit is always drawn. Higher digits are enabled only once the score reaches
		// 10, 100 or 1000; 357 shows 7, 5 and 3 with the fourth digit hidden.
		int count = _score;
		int cont = 0;
		
		cont = count % 10 ;
		scoreObject[0].renderer.material.mainTexture = scoreCountTexture[cont];
		
		//4桁まで作る.
		if (_score >= 10) {
			count= count / 10;
			scoreObject[1].renderer.enabled = true;
			cont= count % 10;
			scoreObject[1].renderer.material.mainTexture = scoreCountTexture[cont];
		}else{
			scoreObject[1].renderer.enabled = false;
		}
		
		if (_score >= 100) {
			count= count / 10;
			scoreObject[2].renderer.enabled = true;
			cont= count % 10;
			scoreObject[2].renderer.material.mainTexture = scoreCountTexture[cont];
		}else{
			scoreObject[2].renderer.enabled = false;
		}
		
		if (_score >= 1000) {
			count= count / 10;
			scoreObject[3].renderer.enabled = true;
			cont= count % 10;
			scoreObject[3].renderer.material.mainTexture = scoreCountTexture[cont];
		}else{
			scoreObject[3].renderer.enabled = false;
		}
	}
	
	// ミニゲーム結果モード
	private void MinigameResultMode()
	{
	}
	
	// Set result data mode.
	private void MinigameSendDataMode()
	{
		if (m_nCount == 0) {
			// Experience is computed first. With a transaction, the save is replaced by a cheat
			// report only when ENABLE_INDIVIDUAL_TRAINING_JUGGLE_CHECKSUM is 1 and the checksum
			// does not match.
			m_nResultPoint = GetMiniGameExp();
			if(TransactionId != null)
			{
				if(DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId ("ENABLE_INDIVIDUAL_TRAINING_JUGGLE_CHECKSUM") &&
				   DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_INDIVIDUAL_TRAINING_JUGGLE_CHECKSUM").intValue == 1 &&
				   !ScoreChecksum())
					LogCheat();
				else
					SaveMiniGame();
			}
			else
			{
				ChangeMode(MODE_END);
			}
		}
	}
	
	private void LogCheat()
	{
		// Reports the score and both checksum counters as JSON with type 6, plus the training type
		// under the label TRAINING_TYPE.
		Network.MessageLogCheat.SendParameter sendParameterLogCheat;
		sendParameterLogCheat = new Network.MessageLogCheat.SendParameter();
		sendParameterLogCheat.type			= 6;
		CheatData dt = new CheatData();
		dt.individualTrainingScoreData = new IndividualTrainingScoreData();
		dt.individualTrainingScoreData.score = m_nScorePoint;
		dt.individualTrainingScoreData.scoreA = ScoreA();
		dt.individualTrainingScoreData.scoreB = ScoreB();
		sendParameterLogCheat.msg			= MiniJSON.Json.Serialize(JsonHelper.ToJson(dt, null));
		sendParameterLogCheat.int_0			= TrainingType;
		sendParameterLogCheat.string_0		= "TRAINING_TYPE";
		new Network.MessageLogCheat(new Network.Message.Callback(LogCheatCallback), sendParameterLogCheat).Send();
	}
	
	public bool LogCheatCallback(Network.Message message)
	{
	    // もしエラーならば
		if (false == message.IsSuccess) {
            return false;
        }
		
		Network.MessageLogCheat messageLogCheat = (Network.MessageLogCheat)message;
		bool forceQuit = messageLogCheat.forceQuit;
		// A forceQuit reply shows an error dialog whose OK goes to login; any other reply goes on
		// to a normal save.
		if(forceQuit)
		{
			DialogManager.Instance.CallSystemDialog(TextDataManager.Change("C_DONT_HACKING_MESSAGE"),SystemDialog.AppearanceType.Error,SystemDialog.ButtonType.Ok,GotoLoginPage);
			return true;
		}
		else
		{
			SaveMiniGame();
			return true;
		}
	}
	
	
	
	
	
	
	
	// SAVE.
	private void SaveMiniGame()
	{
		// パラメータの作成
		sendParameterSave.transaction_id		= TransactionId;
		// Builds the save request from the statics and the computed experience. The cost comes
		// from SelfTrainingScene.GetTraningCost. Connection errors are resent by
		// OnCallbackErrorDialog.
		sendParameterSave.user_footballer_id	= PlayerId;
		sendParameterSave.experience			= m_nResultPoint;
		sendParameterSave.training_type			= TrainingType;
		sendParameterSave.training_point		= SelfTrainingScene.GetTraningCost(TrainingData);
		// メッセージ送信
		new MessageMiniGameSaveState(sendParameterSave, new Network.Message.Callback(SaveMiniGameCallback), new Network.Message.CallbackErrorDialog(OnCallbackErrorDialog)).Send();
	}

	public bool SaveMiniGameCallback(Network.Message message){
		//メッセージをキャストして扱えるようにする.
		MessageMiniGameSaveState MessageEx = (MessageMiniGameSaveState)message;
		
		//No問題時
		if(message.IsSuccess){
			//パラメータを初期化して引数追加するのを繰り返さない様にする
			sendParameterSave		= default(MessageMiniGameSaveState.SendParameter);
			
			// The old and new user data go into the result. The existing tutorial2 object is
			// refreshed with CopyFrom and reattached after UpdateData, so the same instance stays
			// on the user data.
			UserData userData = GameStateManager.UserData.Value;
			if (userData != null && MessageEx.MyData != null) {
				gameresult.oldUserData = GameStateManager.UserData.Value;
				gameresult.newUserData = MessageEx.MyData;
				
				Tutorial2State ts = userData.tutorial2;
				ts.CopyFrom(MessageEx.MyData.tutorial2);
				
				GameStateManager.UserData.UpdateData(MessageEx.MyData);
				GameStateManager.UserData.Value.tutorial2 = ts;
			}
			
			OwnedFootballerData ownedData = MessageEx.OwnedFootballer;
			long id = ownedData.id;
			
			
			// 選手データを更新
			Dictionary<long, OwnedFootballerData> dic = GameStateManager.OwnedFootballerData.Value;
			// Finds the owned footballer with the saved id, copies its level data and rebuilds it.
			// The level-up count is new minus old, so 5 minus 3 gives 2. Only a match requests the
			// end mode; otherwise it returns false and the mode stays.
			if (dic != null) {
				foreach (var v in dic) {
					OwnedFootballerData d = v.Value;
					if (d.id == id) {
						d.bonus_point = ownedData.bonus_point;
						d.level = ownedData.level;
						d.level_experience = ownedData.level_experience;
						d.SetupMyTeam();
						d.levelData.AfterSetup();
						gameresult.ownedData = ownedData;
						gameresult.levelupCnt = d.level - s_nPlayerLevel;
						
						// 取得したスコアと経験値
						gameresult.score = m_nScorePoint;
						gameresult.getExp = m_nResultPoint;
						// After the tutorial is complete and during a double-experience campaign,
						// the shown experience is multiplied by the campaign data's target_id.
						if ( GameStateManager.UserData.Value.tutorial == TutorialState.COMPLETION &&
						     CampaginSchedulesDataManager.IsExpDouble(System.DateTime.Now)) {
						    int campaignCd = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAMPAIGN_TYPE_EXP_UP").intValue;
						    CampaginSchedulesData campData = CampaginSchedulesDataManager.GetSchduleData(System.DateTime.Now,campaignCd);
							if(campData != null){
								gameresult.getExp = m_nResultPoint * campData.target_id;
								Debug.Log("EXP*=" + campData.target_id);
							}
						}
						gameresult.excellentCnt = excellentCnt;
						gameresult.goodCnt = goodCnt;
						gameresult.trainingType = TrainingType;
						gameresult.result = Result;
						
						ChangeMode(MODE_END);
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	public void GotoLoginPage(Dialog _dialog, int _result)
	{
			GameStateManager.GotoLogin();
	}
	
	private bool OnCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
	{
		// Connection errors resend the same message and report the error as handled; other errors
		// return false.
		if (Network.ErrorType.Connect == error) {
			// そのまま再リクエスト
			message.Send();
			return true;
		}
		
		return false;
	}
	
	//リターンメッセージ後に、トレーニングシーンへ戻る処理.
	private void MinigameEndMode()
	{
		// On its first frame, it hands the result object to the next scene and returns to
		// SelfTraining.
		if (m_nCount == 0) {
			// 終了処理
			GameStateManager.SceneDeliveryData = gameresult;
			//FPSを戻してから遷移する.
			ReturnSelfTrainingScene();
		}
	}

	//取得経験値算出.
	int GetMiniGameExp(){
		
		int exp = 0;
		
		float PerExp = TrainingData.exp_per_save * CoefficientExp;
			
		// Experience is the score times exp_per_save times CoefficientExp, truncated. A score of
		// 23 with 2.5 and 1.0 gives 57.
		exp = (int)(m_nScorePoint * PerExp);
		
		Debug.Log("m_nHitBallCount : " + m_nHitBallCount + ", " + exp + " = " + m_nScorePoint + " * " + PerExp);
		return exp;
	}
	
	// ミニゲーム終了処理
	private void ReturnSelfTrainingScene()
	{
		Sound.AudioListner = false;
		Sound.StopBgm();
		Sound.PlayBgm(GameStateManager.DEFAULT_BGM_PLAY);
		// Restores the frame rate from save data, replacing the 30 set in Awake.
		Application.targetFrameRate = SaveDataManager.Data.frame_rate;
		GameStateManager.LoadLevelAndEffect("SelfTraining");
	}
	
	
	
	//スタジアム背景のセット.
	public void SetStadium(int stadiumID){
		
		Debug.Log("SetStadium:" + (stadium != null));
		// Loads only when no stadium exists, since the static object outlives this component until
		// DestroyStadium runs. Ids map to bundle types out of numeric order, and an id outside 1
		// to 9 loads no bundle.
		if(stadium == null){
			
			switch (stadiumID)
			{
			case 1:
				m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM1.GetLabel());
				break;
			case 2:
				m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM2.GetLabel());
				break;
			case 3:
				m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM3.GetLabel());
				break;
			case 4:
				m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM5.GetLabel());
				break;
			case 5:
				m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM4.GetLabel());
				break;
			case 6:
				m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM8.GetLabel());
				break;
			case 7:
				m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM9.GetLabel());
				break;
			case 8:
				m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM7.GetLabel());
				break;
			case 9:
				m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.STADIUM6.GetLabel());
				break;
			}
			
			if(m_pAssetBundle != null){
				// Places the stadium model at a fixed offset, turned 270 degrees about y and
				// scaled 350 on each axis, then frees unused assets.
				stadium = Instantiate(m_pAssetBundle.Load("stadiummodel") as GameObject, new Vector3(0,0,0), Quaternion.identity) as GameObject;
				
				Vector3 pos = new Vector3(-12.0f,-835.0f,-12250.0f);
				stadium.transform.localPosition = pos;
				
				Vector3 rotate = new Vector3();
				rotate.y = 270;
				stadium.transform.eulerAngles = rotate;
				
				stadium.transform.localScale = new Vector3(350,350,350);
				
				Resources.UnloadUnusedAssets();
				MemoryUtility.SystemGC();
			}
		}
	}
	
	
	public void DestroyStadium()
	{
		Debug.Log("DestroyStadium");
		// Runs from OnDestroy. Unload(false) keeps objects already instantiated from the bundle.
		// Both statics are cleared so the next SetStadium loads again.
		if (stadium != null){
			Destroy(stadium);
			stadium = null;
			Resources.UnloadUnusedAssets();
		}
		
		if (m_pAssetBundle != null)
		{
			m_pAssetBundle.Unload(false);
			Destroy(m_pAssetBundle);
			m_pAssetBundle = null;
			Resources.UnloadUnusedAssets();
		}
	}
	
}
