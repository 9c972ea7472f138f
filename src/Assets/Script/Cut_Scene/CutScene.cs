/*
 * Drives one cut scene of a simulated match. On load it finds the TheGame object and pulls the
 * FinishPattern result for the current half and CutSceneIndex. It fills the broadcast labels,
 * emblems and role players, loads or reuses the persistent stadium, and mirrors paths and triggers
 * when the play runs the other way. Scene scripts place players with Positioning and leave through
 * one of the coroutines, each of which hides every Player before loading another level.
 * gameMaster.CutSceneIndex and is2ndHalf form a small state machine: indices 0 to 4 are the five
 * scenes of a half, 5 marks the return after the second-half result, and 6 the return after
 * promotion. Static fields carry state across level loads, and without a TheGame object a debug
 * mode is fed by a DebugResult object.
 */
using UnityEngine;
using System.Collections;

public class CutScene : MonoBehaviour
{
	
	
	/// <summary>
	/// Background-music names for win, loss and draw, kept as shared read-only strings so other
	/// scripts can name the same tracks.
	/// </summary>
	public static readonly string BGM_WIN     = "05_syouri" ;
	public static readonly string BGM_LOSS    = "06_haiboku" ;
	public static readonly string BGM_DRAW    = "07_draw" ;
	
	/// <summary>
	/// Sound-effect names for a ball touch and a kick, kept as shared read-only strings like the
	/// music names above.
	/// </summary>
	public static readonly string SE_BALL_TOUCH                         = "21_boal_touch" ;
	public static readonly string SE_BALL_KICK                          = "32_ball_kick_L" ;
	
	private CutSceneManager manager;
	
	
	/// <summary>
	/// リバースさせるかどうか
	/// </summary>
	[HideInInspector] public bool	reverseFlag		= false;
	
	/// <summary>
	/// カットシーン用カメラのもと
	/// </summary>
	public GameObject SceneCamera;
	
	/// <summary>
	/// GUI用カメラ
	/// </summary>
	public GameObject GUICamera;
	
	/// <summary>
	/// 画面フェードアウト
	/// </summary>
	public ScreenFadeInOut blackScreen;
	
	/// <summary>
	/// この試合の結果
	/// </summary>
	public FinishPattern theResult;
	
	/// <summary>
	/// このゲームのスタジアム
	/// </summary>
	[HideInInspector] public static GameObject stadium;
	
	/// <summary>
	/// このカットシーンの、PlayerのTeam
	/// </summary>
	public Team team;
	
	/// <summary>
	/// 自チームのプレイヤー
	/// </summary>
	[HideInInspector] public Player player;

	/// <summary>
	/// カットシーンの流れバージョン１では、０から11
	/// 
	/// </summary>
	public int Index;

	/// <summary>
	/// 得点入れた時間
	/// </summary>
	public int Minute;
	
	/// <summary>
	/// このカットシーンで、ファウルを含むかどうか
	/// </summary>
	public bool faul = false;
	
	/// <summary>
	/// 開発用
	/// </summary>
	public bool				isDebug			= false;
	
	/// <summary>
	/// 好きずきで、変えられるスタジアム
	/// </summary>
	public int				debugStadium	= 0;
	
	///////////////////////////////////////////////////////////////////////
	// 基本的なオブジェクト
	///////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// 自分のTeam
	/// </summary>
	[HideInInspector] public Team		playerTeam;
	
	/// <summary>
	/// 相手のTeam
	/// </summary>
	[HideInInspector] public Team		opposingTeam;
	
	/// <summary>
	/// ボールオブジェクト
	/// </summary>
	public GameObject theBall;
	
	/// <summary>
	/// ボールの初期位置
	/// </summary>
	public Transform startPosBall;
	
	/// <summary>
	/// ボールを持っていたやつ
	/// </summary>
	public GameObject initiator;
	
	/// <summary>
	/// ボレミス以外、ボールを持ってたやつの初期位置
	/// </summary>
	public Transform startPosInitiator;
	
	/// <summary>
	/// 相手。ボールを持ってたやつ
	/// </summary>
	public GameObject initiatorOpponent;
	
	/// <summary>
	/// 初期位置
	/// </summary>
	public Transform startPosInitiatorOpponent;
	
	/// <summary>
	/// 最後にボールを受け取ってたやつ
	/// </summary>
	public GameObject lastPasser;
	
	/// <summary>
	/// 最後にボールを受け取ってたやつの初期位置
	/// </summary>
	public Transform startPosLastPasser;
	
	/// <summary>
	/// 相手。最後にボールを受け取ってたやつ
	/// </summary>
	public GameObject lastPasserOpponent;
	
	/// <summary>
	/// 初期位置
	/// </summary>
	public Transform startPosLastPasserOpponent;
	
	/// <summary>
	/// 最後にシュートしてたやつ
	/// </summary>
	public GameObject shooter;

	/// <summary>
	/// Set when a penalty or free kick ends in a foul, or by the scene viewer for a penalty-kick
	/// choice; RunningAfterGoal swaps it into shooter before the Goal level loads.
	/// </summary>
	public GameObject shooter_PK;
	
	/// <summary>
	/// ２連フリーキックの場合、2回目やったやつ
	/// </summary>
	public GameObject secondFreeKicker;
	
	/// <summary>
	/// 2回目FKやった
	/// </summary>
	public bool secondFreeKickersShot;
	
	/// <summary>
	/// 最後にシュートしてたやつの初期位置
	/// </summary>
	public Transform startPosShooter;
	
	/// <summary>
	/// 相手。最後にシュートしてたやつ
	/// </summary>
	public GameObject shooterOpponent;
	
	/// <summary>
	/// 初期位置
	/// </summary>
	public Transform startPosShooterOpponent;
	
	/// <summary>
	/// ゴールキーパー
	/// </summary>
	public GameObject theKeeper;
	
	/// <summary>
	/// 初期位置
	/// </summary>
	public Transform startPosKeeper;
	
	///////////////////////////////////////////////////////////////////////
	// その他のオブジェクト
	///////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// 攻撃側の、任意プレイヤー
	/// </summary>
	public GameObject otherAttackerA;
	
	/// <summary>
	/// 初期位置
	/// </summary>
	public Transform startPosAttackerA;
	
	/// <summary>
	/// 攻撃側の、任意プレイヤー
	/// </summary>
	public GameObject otherAttackerB;
	
	/// <summary>
	/// 初期位置
	/// </summary>
	public Transform startPosAttackerB;
	
	/// <summary>
	/// 攻撃側の、任意プレイヤー
	/// </summary>
	public GameObject otherAttackerC;
	
	/// <summary>
	/// 初期位置
	/// </summary>
	public Transform startPosAttackerC;
	
	/// <summary>
	/// 守備側の、任意プレイヤー
	/// </summary>
	public GameObject otherDefenderA;
	
	/// <summary>
	/// 初期位置
	/// </summary>
	public Transform startPosDefenderA;
	
	/// <summary>
	/// 守備側の、任意プレイヤー
	/// </summary>
	public GameObject otherDefenderB;
	
	/// <summary>
	/// 初期位置
	/// </summary>
	public Transform startPosDefenderB;

	/// <summary>
	/// 守備側の、任意プレイヤー
	/// </summary>
	public GameObject otherDefenderC;
	
	/// <summary>
	/// 初期位置
	/// </summary>
	public Transform startPosDefenderC;

	/// <summary>
	/// このゲームの結果
	/// </summary>
	public FinishPattern.Result levelOfSuccess;
	
	/// <summary>
	/// シュートの種類
	/// 右足、左足、ヘディング
	/// </summary>
	public FinishPattern.ShotType shotType;
	
	/// <summary>
	/// カットシーンでskillを使う人の BitFlag を調査する
	/// </summary>
	[HideInInspector]
	public int SkillBoardBitFlag = 0;
	
	/// <summary>
	/// Reset to Level1 in Awake each time a cut-scene level starts.
	/// </summary>
	public CutScene.Progress progress;
	
	/// <summary>
	/// Ten ordered stages, Level1 to Level10.
	/// </summary>
	public enum Progress
	{
		Level1,
		Level2,
		Level3,
		Level4,
		Level5,
		Level6,
		Level7,
		Level8,
		Level9,
		Level10,
	};
	
	/// <summary>
	/// Sound-effect categories a scene can ask for: ball contact, the kick, and crowd reactions to
	/// a goal, a save and a promotion.
	/// </summary>
	public enum SE
	{
		BALL_TOUCH,
		BALL_KICK,
		BOOING_OR_CHEERING_FOR_GOAL,
		BOOING_OR_CHEERING_FOR_SAVING,
		CHEERING_FOR_PROMOTION,
	};
	
	/// <summary>
	/// 解説者のテキスト
	/// </summary>
	[HideInInspector] public string[] commentaryTexts = new string[13];
	
	/// <summary>
	/// Thirteen members, one for each slot of commentaryTexts, which is sized 13, so a member cast
	/// to int indexes that array.
	/// </summary>
	public enum Commentary
	{
		Initiate,				// 一人目
		Intercept,				// インターセプト
		Receive1stPass,			// 一人目から二人目渡す
		LastPass,				// 最後にシュートする人にパスを渡す
		LastPassCut,			// 最後にシュートする人にパスを渡して、シュート打つ
		ReceiveLastPass,		// 最後のパスをもらう
		Shot,					// シュート
		ShotFailed,				// シュート失敗
		Fauled,					// ファウルを引かれた
		ShotSaved,				// シュートをセーブされた
		ShotCleared,			// シュートをクリアされた
		Get2ndBall,				// 二人目にゴールキャッチされる
		Goaled,					// シュート入る
	};
	
	/// <summary>
	/// ポジション
	/// </summary>
	[HideInInspector] public string[] paramTypeLabels = new string[10];
	
	/// <summary>
	/// 解説者
	/// </summary>
	public Label commentary;
	
	/// <summary>
	/// Goal%dが入る
	/// </summary>
	public Label whenItHappend;
	
	/// <summary>
	/// チーム名
	/// </summary>
	public Label teamName;
	
	/// <summary>
	/// 自チーム
	/// </summary>
	public Label playerTeamName;
	
	/// <summary>
	/// 相手チーム
	/// </summary>
	public Label opposingTeamName;
	
	/// <summary>
	/// スコア
	/// </summary>
	public Label score;
	
	/// <summary>
	/// 1st
	/// </summary>
	public Renderer firstHalfFrame;
	
	/// <summary>
	/// 2nd
	/// </summary>
	public Renderer secondHalfFrame;
	
	/// <summary>
	/// リーグ戦ラベル
	/// </summary>
	public Renderer officialMatchLabel;

	/// <summary>
	/// 練習試合ラベル
	/// </summary>
	public Renderer trainingMatchLabel;
	
	/// <summary>
	/// 代表戦ラベル
	/// </summary>
	public Renderer representationMatchLabel;
	
	/// <summary>
	/// リーグ戦ラベル
	/// </summary>
	public Label leagueNameLabel;
	
	/// <summary>
	/// ゲーム本体
	/// </summary>
	public TheGame gameMaster;
	
	public DegreesOfSuccess degreesOfSuccess;
	
	/// <summary>
	/// エンブレーム
	/// </summary>
	public GameObject playerTeamEmblem;
	
	/// <summary>
	/// エンブレーム
	/// </summary>
	public GameObject opposingTeamEmblem;
	
	/// <summary>
	/// 前半か後半か
	/// </summary>
	[System.NonSerialized()]
	public bool is2ndHalf;
	
	/// <summary>
	/// ゴールかどうか
	/// </summary>
	[System.NonSerialized()]
	public static bool isGoalScene;
	
	/// <summary>
	/// スタジアムのサイズ
	/// 
	/// フィックで行う方法がわからなかったので、
	/// バンドルから得るスタジアムを見て判断する仕組みです。
	/// 
	/// 
	/// 大きいスタジアムだったら、
	/// カメラの距離が違います
	/// </summary>
	[System.NonSerialized()]
	public bool isBigStadium = false;
	
	/// <summary>
	/// ホームゲームかどうか
	/// </summary>
	[System.NonSerialized()]
	public bool isHomeGame;
	
	/// <summary>
	/// リザルトに行かなければならないシーンかどうか
	/// </summary>
	[System.NonSerialized()]
	public bool isResultScene = false;
	
	/// <summary>
	/// スキップさせないシーン
	/// </summary>
	[System.NonSerialized()]
	public bool canNotSkip = false;
	
	/// <summary>
	/// リザルト前をスキップ
	/// 
	/// //////////////////////////////////////////////////////////////////
	/// 
	/// 
	/// 公式バトルの結果シーンギミック
	/// 
	/// 一回目プレイ ⇒ この試合１本の結果シーンを見せる（ 公式バトル結果シーン ）
	/// 
	/// 
	/// 
	/// 二回目プレイ ⇒ カットシーンの結果シーンを見せた後 ⇒ 球技大会本選結果シーンを見せる
	/// 
	/// 
	/// 
	/// 
	/// </summary>
	[System.NonSerialized()]
	public bool resultSceneSkipFlag = false;

	///////////////////////////////////////////////////////////////////////
	// その他のオブジェクト
	///////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// 解説シーンの、誰か１人目
	/// </summary>
	[HideInInspector] public GameObject[]	existingAttackers 	= new GameObject[5];
	
	/// <summary>
	/// 解説シーンの、誰か２人目
	/// </summary>
	[HideInInspector] public GameObject[]	existingDefenders	= new GameObject[5];

	///////////////////////////////////////////////////////////////////////
	// メインルーチン
	///////////////////////////////////////////////////////////////////////
	
	static AssetBundle			m_pAssetBundle;
	/// <summary>
	/// Fills every field the scene scripts read before they run. Without a TheGame object the scene
	/// has no match data, so it is fed from the DebugResult object instead. Otherwise the result is
	/// chosen by state: a victory only takes the player team, CutSceneIndex 6 or second-half index
	/// 5 reuse the last second-half result, and any other state reads the result for the current
	/// index. Mirroring and camera setup follow only when a result exists.
	/// </summary>
	private void Awake ()
	{
		progress = Progress.Level1;
		
		GameStateManager.SetUseFullScreen (true);
		// ゲームがあるとき
		gameMaster = FindObjectOfType (typeof(TheGame)) as TheGame;
		// A missing TheGame marks debug mode; the scene viewer flag then decides between viewer
		// settings and the plain dummy setup.
		if (!gameMaster) {
			
			isDebug = true;
			
			if (OP_SceneViewer.SCENE_VIEWER_START) {
				SceneViewer ();
			} else {
				UseDummy ();
			}
		} else {
			// The cover is hidden for the scene and shown again by EndCutScene and EndGame before
			// the next level loads.
			ScreenCover.GetInstance ().SetVisible (false);
			
			isDebug = false;
			
			// On a victory theResult is not read from GameResult here; it stays as assigned in the
			// scene, team and playerTeam come from gameMaster, and opposingTeam is left unset.
			if (GameResult.isVictory) {
				{
					team = gameMaster.playerTeam;
					playerTeam = gameMaster.playerTeam;
				}
			} else if (gameMaster.CutSceneIndex == 6) {
				theResult = GameResult.SecondHalfResults [4];
				team = theResult.playerTeam;
				playerTeam = theResult.playerTeam;
				opposingTeam = theResult.opposingTeam;
			} else if (gameMaster.is2ndHalf && gameMaster.CutSceneIndex == 5) {
				theResult = GameResult.SecondHalfResults [4];
				team = theResult.playerTeam;
				playerTeam = theResult.playerTeam;
				opposingTeam = theResult.opposingTeam;
			} else {
				// Every other state reads result number CutSceneIndex of the current half and
				// fills labels, emblems and roles from it.
				GetTheResult (gameMaster.CutSceneIndex);
			}
			
			// isDebug was just set false, so on this path the DebugResult and Debug Players
			// objects are always removed.
			if (!isDebug) {
				DestroyDummies ();
			}
			
			// Runs after the result is chosen because SetStadium turns the stadium by comparing
			// theResult.team with both sides.
			SetStadium ();
			
			PlaneShadow.changeLight ();
			PlaneShadow.setReceiver ("field_ground0");
		}
		
		// Runs in every mode, before the null check below, so the ten labels are loaded even when
		// no result is found.
		GetParameterName ();
		
		// ここは未だ、シーンリビューワとで起動した話
		if (theResult == null) {
			// Without a result there is nothing to mirror, and camera setup is skipped as well.
			return;
		}
		
		// Copied before RestoreOriginalReverseFlag runs, so a flag that method sets changes
		// theResult.reverseFlag but not the mirroring decided below in this pass.
		reverseFlag = theResult.reverseFlag;
		
		// ここでリバースさせないように、元の値を戻して置く
		RestoreOriginalReverseFlag ();
		
		// 【不具合】リーグ戦で第8戦まで全て勝ち、9戦目、2ndHalfがリバースされてしまう件対応
		if ((gameMaster != null && gameMaster.is2ndHalf && gameMaster.CutSceneIndex == 5)) {
			// ここ起きない　すでに treu が入っているから
		}
		else if (reverseFlag) {
			// 前半あたえられるオブジェクトが後半攻撃にも引き継がれているので
			// ここでリバースさせないように、配置を後ろ向きにします。
			
			iTweenPath[] chaserPaths = FindObjectsOfType (typeof(iTweenPath)) as iTweenPath[];
			// Negating z of each node mirrors every tween path across the plane z = 0; a node at
			// (4, 0, 20) becomes (4, 0, -20).
			foreach (iTweenPath cp in chaserPaths) {
				int i = 0;
				int len = cp.nodeCount;
				Vector3 currentWp = Vector3.zero;
				for (; i < len; i++) {
					currentWp = cp.nodes [i];
					currentWp.z = -currentWp.z;
					cp.nodes [i] = currentWp;
				}
			}
			
			//Find Triggers and rotate it by 180 degree if it is not an object with empty name.
			GameObject triggers = GameObject.Find ("Triggers");
			// Euler(0, 180, 180) with a y scale of -1 only flips z: a local point (1, 2, 3) scales
			// to (1, -2, 3), the z turn gives (-1, 2, 3) and the y turn gives (1, 2, -3), matching
			// the path mirroring above.
			if (triggers != null) {
				triggers.transform.rotation = Quaternion.Euler (new Vector3 (0, 180, 180));
				triggers.transform.localScale = new Vector3 (1, -1, 1);
			}
			
			GameObject startingPositions = GameObject.Find ("Starting Positions");
			// Starting Positions get the same z flip, so the start transforms read by Positioning
			// land on the mirrored side of the field.
			if (startingPositions != null) {
				startingPositions.transform.rotation = Quaternion.Euler (new Vector3 (0, 180, 180));
				startingPositions.transform.localScale = new Vector3 (1, -1, 1);
			}
		}
		
		CameraUtility.setupCamera ();
	}
	///////////////////////////////////////////////////////////////////////
	// サブルーチン
	///////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// テレビ中継番組側から結果
	/// </summary>
	public void GetTheResult (int index)
	{	
		// The half read here also picks which result array is indexed below and whether
		// ShowWhenItHappend subtracts 45.
		is2ndHalf = gameMaster.is2ndHalf;

		if (is2ndHalf) {
			if (secondHalfFrame) {
				secondHalfFrame.enabled = true;
				firstHalfFrame.enabled = false;
			}
		} else {
			if (firstHalfFrame) {
				secondHalfFrame.enabled = false;
				firstHalfFrame.enabled = true;
			}
		}


		
		// ゲームの種類を判別して、スタジアムをもう一度設定して下さい
		switch (gameMaster.matchType) {
		// Official and representation games take home or away from gameMaster, while training,
		// friendly and legend games always count as home. Each branch shows at most one match-type
		// label and sets the league text, but the labels are only touched when leagueNameLabel
		// exists.
		case TheGame.MatchType.OfficialLeague:
			{
				isHomeGame = gameMaster.isHomeGame;
				if (leagueNameLabel) {
					officialMatchLabel.enabled = true;
					trainingMatchLabel.enabled = false;
					representationMatchLabel.enabled = false;
					leagueNameLabel.text = gameMaster.leagueName;
				}
			}
			break;
		case TheGame.MatchType.RepresentationGame:
			{
				isHomeGame = gameMaster.isHomeGame;
				if (leagueNameLabel) {
					officialMatchLabel.enabled = false;
					trainingMatchLabel.enabled = false;
					representationMatchLabel.enabled = true;
					leagueNameLabel.text = TextDataManager.Change ("C_CUP_LABEL_LIVEBAR");
				}
			}
			break;
		case TheGame.MatchType.NightRepresentationGame:
			{
			
				isHomeGame = gameMaster.isHomeGame;
				if (leagueNameLabel) {
					officialMatchLabel.enabled = false;
					trainingMatchLabel.enabled = false;
					representationMatchLabel.enabled = true;
					leagueNameLabel.text = TextDataManager.Change ("C_NIGHT_CUP_LABEL_LIVEBAR");
				}
			}
			break;
		case TheGame.MatchType.TrainingMatch:
			{
				isHomeGame = true;
				if (leagueNameLabel) {
					officialMatchLabel.enabled = false;
					trainingMatchLabel.enabled = true;
					representationMatchLabel.enabled = false;
					leagueNameLabel.text = TextDataManager.Change ("C_GAME_LABEL_TRAINING");
				}
			}
			break;
		case TheGame.MatchType.FriendlyMatch:
			{
				isHomeGame = true;
				if (leagueNameLabel) {
					officialMatchLabel.enabled = false;
					trainingMatchLabel.enabled = true;//friendy matchなので
					representationMatchLabel.enabled = false;
					leagueNameLabel.text = TextDataManager.Change ("C_FRIEND_MATCH_TITLE");
				}
			}
			break;
		case TheGame.MatchType.LegendMission:
			{
				isHomeGame = true;
				if (leagueNameLabel) {
					officialMatchLabel.enabled = false;
					trainingMatchLabel.enabled = false;
					representationMatchLabel.enabled = false;
					leagueNameLabel.text = TextDataManager.Change ("C_LEGEND_LABEL_LIVEBAR"); // 伝説のミッション
				}
			}
			break;
		// Other match types leave isHomeGame and all labels as they were.
		default:
			break;
		}

		// index is CutSceneIndex, 0 to 4 in normal play, and must lie inside the half's result
		// array; the log before the second-half read prints it with the length.
		if (!is2ndHalf) {
			theResult = GameResult.FirstHalfResults [index];
		} else {
			Debug.Log(index + "/" + GameResult.SecondHalfResults.Length);
			theResult = GameResult.SecondHalfResults [index];
		}
		
		// Shows the running cut-scene tally, for example "2 - 1"; AddScore raises it when a goal
		// scene starts, and StartResultScene resets it to the real score.
		if (score) score.text = GameResult.playerTeamScoreInCutScenes + " - " + GameResult.opposingTeamScoreInCutScenes;
		
		// team is the attacking side of this result; AddScore compares it with playerTeam and
		// opposingTeam to decide who scores.
		team = theResult.team;
		playerTeam = theResult.playerTeam;
		
		if (playerTeamName != null) {
			playerTeamName.text = playerTeam.teamName;
		}
		
		opposingTeam = theResult.opposingTeam;
		if (opposingTeamName != null) {
			opposingTeamName.text = opposingTeam.teamName;
		}
		
		// The player's emblem comes from the saved user data, except during the tutorial, where
		// the emblem of the result's player team is used.
		UserData			userData	= GameStateManager.UserData.Value;
		EmblemData			myEmblemData		= DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get( userData.emblem_id );
		
		// 私のチームです
		
		if (TutorialManager.IsExec ()) {
			myEmblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get (playerTeam.emblermID); 
		}
		
		if (playerTeamEmblem != null) {
			playerTeamEmblem.renderer.material.mainTexture = myEmblemData.LoadIcon ();
		}
		
		// The opponent emblem ID is read from GameResult, not from opposingTeam.
		EmblemData			opponentEmblemDataTemp		= DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get (GameResult.opponentEmblemID);
		
		Texture				texture			= opponentEmblemDataTemp.LoadIcon ();
		
		if (opposingTeamEmblem != null) {
			opposingTeamEmblem.renderer.material.mainTexture = opponentEmblemDataTemp.LoadIcon ();
		}
		
		levelOfSuccess = theResult.LevelOfSuccess;
		shotType = theResult.whichTypeOfShot;
		
		// Foul scenes carry their own set of role players in the result; which set is used depends
		// on a foul component sitting on this same GameObject.
		if (gameObject.GetComponent<FoulNearPenaltyArea> () != null ||
			gameObject.GetComponent<Foul> () != null) {
			initiator = theResult.initiatorInFoulScene;
			initiatorOpponent = theResult.initiatorOpponentInFoulScene;
			lastPasser = theResult.lastPasserInFoulScene;
			lastPasserOpponent = theResult.lastPasserOpponentInFoulScene;
			shooter = theResult.shooterInFoulScene;
			shooterOpponent = theResult.shooterOpponentInFoulScene;
		} else {
			initiator = theResult.initiator;
			initiatorOpponent = theResult.initiatorOpponent;
			lastPasser = theResult.lastPasser;
			lastPasserOpponent = theResult.lastPasserOpponent;
			shooter = theResult.shooter;
			shooterOpponent = theResult.shooterOpponent;
		}
		
		// A set PK shooter replaces the normal shooter for every pattern, before the fouled
		// set-piece case below can change it again.
		if (theResult.shooter_PK != null) {
			shooter = theResult.shooter_PK;
		}
		
		// When a penalty or free-kick pattern ends in a foul, this scene shows previousShooter as
		// the shooter, and the kicker is kept in shooter_PK so RunningAfterGoal can swap it back
		// before the Goal level loads.
		if (theResult.FinishPatternID == (int)FinishPattern.ShotType.PENALTY_KICK || theResult.FinishPatternID == (int)FinishPattern.ShotType.FREE_KICK) {
			if (theResult.LevelOfSuccess == FinishPattern.Result.Fauled) {
				shooter = theResult.previousShooter;
				shooter_PK = theResult.shooter_PK;
				Debug.LogWarning ("shooter_PK is " + shooter_PK);
			}
		}
		
		// For pattern ID 27 the result records whether a second free kicker shot; only then is
		// that player stored, and RunningAfterGoal makes that player the shooter of the goal
		// scene.
		if (theResult.FinishPatternID == 27) {
			secondFreeKickersShot = theResult.secondKickersShot;
			if (secondFreeKickersShot) { // this is a free kick scene
				secondFreeKicker = theResult.secondFreeKicker;
			}
		}
		
		
		// The keeper is taken from the result in every case, foul or not.
		theKeeper = theResult.TheGoalKeeper;
		
		ShowWhenItHappend ();
	}
	
	/// <summary>
	/// Goal, Missという予定だったけど、
	/// ゴールした時間が出るように変えました
	/// </summary>
	public void ShowWhenItHappend ()
	{
		// Skipped when the label is missing. The second half is shown counted from 45, so a minute
		// of 67 appears as 22, while a first-half 30 appears as 30.
		if (whenItHappend) {
			if (!is2ndHalf) {
				whenItHappend.Text = theResult.whenItHappend.ToString ();
			} else {
				whenItHappend.Text = (theResult.whenItHappend - 45).ToString ();
			}
		}
	}
	
	
	/// <summary>
	/// 攻撃側でプレイした選手を選択する
	/// </summary>
	public GameObject SelectAttacker (int roleID)
	{
		// Walks the field-player indices that theResult.team lists for roleID, in order, and
		// returns the first player not already in existingAttackers, or null when all are taken or
		// none is listed. The pick is not added to existingAttackers, so the caller must record it
		// or the same player can be returned again.
		bool			found;
		foreach (int index in theResult.team.roleIndex[roleID]) {
			found = false;
			foreach (GameObject existingAttacker in existingAttackers) {
				if (existingAttacker != null) {
					if (theResult.team.fieldPlayers[index] == existingAttacker) {
						found = true;
					}
				}
			}
			if (!found) {
				return theResult.team.fieldPlayers[index];
			}
		}
		return null;
	}
	
	/// <summary>
	/// 防御側でプレイした選手を選択する
	/// </summary>
	public GameObject SelectDefender (int roleID)
	{
		// Defenders come from the side that is not theResult.team: playerTeam attacking gives
		// opposingTeam, and any other attacking team gives playerTeam.
		Team			team;
		if (theResult.team == playerTeam) {
			team = opposingTeam;
		} else {
			team = playerTeam;
		}
		bool			found;
		// Same search as SelectAttacker, checked against existingDefenders; returns null when
		// every listed defender is already in use.
		foreach (int index in team.roleIndex[roleID]) {
			found = false;
			foreach (GameObject existingDefender in existingDefenders) {
				if (existingDefender != null) {
					if (team.fieldPlayers[index] == existingDefender) {
						found = true;
					}
				}
			}
			if (!found) {
				return team.fieldPlayers[index];
			}
		}
		return null;
	}
	
	/// <summary>
	/// 攻撃側でプレイした選手を選択する
	/// </summary>
	public GameObject SelectRandomAttacker ()
	{
		// No random choice is made: it returns the first field player in array order that is not
		// in existingAttackers, or null when all are used.
		bool			found;
		foreach (GameObject fieldPlayer in theResult.team.fieldPlayers) {
			found = false;
			foreach (GameObject existingAttacker in existingAttackers) {
				if (existingAttacker != null) {
					if (fieldPlayer == existingAttacker) {
						found = true;
					}
				}
			}
			if (!found) {
				return fieldPlayer;
			}
		}
		return null;
	}
	
	/// <summary>
	/// 防御側でプレイした選手を選択する
	/// </summary>
	public GameObject SelectRandomDefender ()
	{
		// Picks the defending side as SelectDefender does, then returns the first unused field
		// player of that team in array order, or null.
		Team			team;
		if (theResult.team == playerTeam) {
			team = opposingTeam;
		} else {
			team = playerTeam;
		}
		bool			found;
		foreach (GameObject fieldPlayer in team.fieldPlayers) {
			found = false;
			foreach (GameObject existingDefender in existingDefenders) {
				if (existingDefender != null) {
					if (fieldPlayer == existingDefender) {
						found = true;
					}
				}
			}
			if (!found) {
				return fieldPlayer;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Ends a scene with a goal: players are hidden, the shared reverse flag is cleared, the static
	/// goal marker is set, the tally is raised and the shooter chosen, then the Goal level loads,
	/// or the viewer's sequence continues.
	/// </summary>
	public IEnumerator RunningAfterGoal ()
	{
		// Each transition coroutine hides all players first and waits for HideAllPlayers' delay
		// before changing state or loading a level.
		yield return StartCoroutine (HideAllPlayers ());
		// Cleared on the shared result object, so any later reader of theResult.reverseFlag sees
		// false.
		theResult.reverseFlag = false;
		// isGoalScene is static, so the value is still set after the level load below.
		isGoalScene = true;
		
		AddScore ();
		
		// shooter is replaced by shooter_PK and then by secondFreeKicker, so when both apply the
		// second free kicker wins.
		if (shooter_PK != null) {
			shooter = shooter_PK;
		}
		
		if (secondFreeKickersShot) {
			shooter = secondFreeKicker;
		}
		
		// seen viwer
		if (OP_SceneViewer.SCENE_VIEWER_START) {
			// In the scene viewer no Goal level is loaded; GoToNextScene continues the viewer's
			// own sequence instead.
			yield return StartCoroutine (GoToNextScene ());
		} else {
			Application.LoadLevel ("Goal");
		}

		yield return true;
	}
	
	/// <summary>
	/// StartPK, ShortRangeFK and LongRangeFK share one shape: hide players, clear the result's
	/// reverse flag, mark the next level as not a goal scene, and load the matching set-piece
	/// level.
	/// </summary>
	public IEnumerator StartPK ()
	{
		yield return StartCoroutine (HideAllPlayers ());
		theResult.reverseFlag = false;
		isGoalScene = false;
		Application.LoadLevel ("PenaltyKick");
		yield return true;
	}
	
	public IEnumerator ShortRangeFK ()
	{
		yield return StartCoroutine (HideAllPlayers ());
		theResult.reverseFlag = false;
		isGoalScene = false;
		Application.LoadLevel ("ShortRange_FreeKick");
		yield return true;
	}
	
	public IEnumerator LongRangeFK ()
	{
		yield return StartCoroutine (HideAllPlayers ());
		theResult.reverseFlag = false;
		isGoalScene = false;
		Application.LoadLevel ("L_FreeKick");
		yield return true;
	}
	
	/// <summary>
	/// Steps the state machine after a scene ends. Example for the first half: scenes 0 to 3 each
	/// raise the index and play the next result's pattern, and after scene 4 the half flag is set,
	/// the index returns to 0 and EndCutScene leaves for half time. In the second half scene 4
	/// instead sets the index to 5 and opens the result level; the return with 5 goes to promotion
	/// or EndGame, and the return with 6 always to EndGame.
	/// </summary>
	public IEnumerator GoToNextScene ()
	{
		yield return StartCoroutine (HideAllPlayers ());
		isGoalScene = false;

		// Scene-viewer mode: while SCENE_VIEWER_NUMS is above zero it is lowered by one and the
		// chosen scene is played again, with choice 22 going through StartPK; the viewer flag is
		// then cleared and the Option level loaded.
		if (OP_SceneViewer.SCENE_VIEWER_START) {
			if (OP_SceneViewer.SCENE_VIEWER_NUMS > 0) {
				OP_SceneViewer.SCENE_VIEWER_NUMS--;
				DestroyDummies ();
				if (OP_SceneViewer.SCENE_VIEWER_CHOICESE == 22) {
					yield return StartCoroutine (StartPK ());
				} else {
					yield return StartCoroutine (PlayTheScene (OP_SceneViewer.SCENE_VIEWER_CHOICESE));
				}
			}
			OP_SceneViewer.SCENE_VIEWER_START = false;
			Application.LoadLevel ("Option");
			yield return true;
		}
		
		// A victory goes straight to EndGame without stepping the index.
		if (GameResult.isVictory) {
			// 攻撃中のシーン
			yield return StartCoroutine (EndGame ());
		} else if (gameMaster.CutSceneIndex < 4) {
			// 防衛中のシーン
			gameMaster.CutSceneIndex++;
			// Example: after scene 2 of the first half the index becomes 3 and the pattern of
			// FirstHalfResults[3] picks the next level. Index 4 never takes this branch, so each
			// half plays indices 0 to 4.
			if (!gameMaster.is2ndHalf) {
				yield return StartCoroutine (PlayTheScene (GameResult.FirstHalfResults [gameMaster.CutSceneIndex].FinishPatternID));
			} else {
				yield return StartCoroutine (PlayTheScene (GameResult.SecondHalfResults [gameMaster.CutSceneIndex].FinishPatternID));
			}
		} else if (gameMaster.CutSceneIndex == 5) {
			// はじめて、最後のシーンから戻ってきました
			if (GameResult.IsLeagueRankUp ()) {
				//カットシーン終了
				gameMaster.CutSceneIndex = 6;
				// Cleared before the promotion level loads, so that level sees an unmirrored
				// result.
				theResult.reverseFlag = false;
				yield return StartCoroutine (PromotionScene ());
			} else {
				//カットシーン終了
				yield return StartCoroutine (EndGame ());
			}
		} else if (gameMaster.CutSceneIndex == 6) {
			// ２回目最後のシーンから戻ってきました
			//カットシーン終了
			yield return StartCoroutine (EndGame ());
		} else if (!gameMaster.is2ndHalf) {
			// 前半終了
			gameMaster.is2ndHalf = true;
			// Half time: the second half restarts at index 0, and EndCutScene frees the stadium
			// and loads the Team level.
			gameMaster.CutSceneIndex = 0;
			yield return StartCoroutine (EndCutScene ());
		} else {
			// 後半終了
			gameMaster.CutSceneIndex = 5;
			// Skill effects are removed before the result level loads.
			yield return StartCoroutine (DestroyEffect ());
			yield return StartCoroutine (StartResultScene ());
		}
		yield return true;
	}
	
	/// <summary>
	/// Same transitions as GoToNextScene without playing the rest of the half: any index other than
	/// 5 or 6 jumps straight to half time in the first half, or to the result level in the second.
	/// </summary>
	public IEnumerator SkipAllScenes ()
	{
		yield return StartCoroutine (HideAllPlayers ());
		
		// In the scene viewer a skip only returns to the Option level.
		if (OP_SceneViewer.SCENE_VIEWER_START) {
			Application.LoadLevel ("Option");
			yield return true;
		}
		
		isGoalScene = false;
		if (GameResult.isVictory) {
			// 攻撃中のシーン
			yield return StartCoroutine (EndGame ());
		} else if (gameMaster.CutSceneIndex == 5) {
			// はじめて、最後のシーンから戻ってきました
			if (GameResult.IsLeagueRankUp ()) {
				//カットシーン終了
				gameMaster.CutSceneIndex = 6;
				theResult.reverseFlag = false;
				yield return StartCoroutine (PromotionScene ());
			} else {
				//カットシーン終了
				yield return StartCoroutine (EndGame ());
			}
		} else if (gameMaster.CutSceneIndex == 6) {
			// ２回目最後のシーンから戻ってきました
			//カットシーン終了
			yield return StartCoroutine (EndGame ());
		} else if (!gameMaster.is2ndHalf) {
			// 前半終了
			gameMaster.is2ndHalf = true;
			gameMaster.CutSceneIndex = 0;
			yield return StartCoroutine (EndCutScene ());
		} else {
			// 後半終了
			gameMaster.CutSceneIndex = 5;
			yield return StartCoroutine (StartResultScene ());
		}
		yield return true;
	}
	
	/// <summary>
	/// Static, so any MonoBehaviour can start it. Maps a FinishPattern.Results ID to the level that
	/// plays it; several IDs share one level, for example both corner-kick IDs load R_CornerKick,
	/// and an ID with no case keeps the default CtoC_Counter.
	/// </summary>
	public static IEnumerator PlayTheScene (int sceneID)
	{
		string sceneName = "CtoC_Counter";
		switch (sceneID) {
			
		case (int)FinishPattern.Results.C_TO_C_COUNTER:
			sceneName = "CtoC_Counter";
			break;
		case (int)FinishPattern.Results.C_TO_C_THROUGH:
			sceneName = "CtoC_Through";
			break;
		case (int)FinishPattern.Results.C_TO_C_DRIBBLE:
			sceneName = "CtoC_Dribble";
			break;
		case (int)FinishPattern.Results.C_TO_C_ONETWO:
			sceneName = "CtoL_OneTwo";
			break;
		case (int)FinishPattern.Results.C_TO_C_POSTPLAY:
			sceneName = "CtoC_PostPlay";
			break;
		case (int)FinishPattern.Results.C_TO_L_ONETWO:
			sceneName = "CtoL_OneTwo";
			break;
		case (int)FinishPattern.Results.L_TO_C_FORWARD_CROSS:
			sceneName = "LtoC_Cross";
			break;
		case (int)FinishPattern.Results.L_TO_C_MIDDLE_CROSS:
			sceneName = "LtoC_Cross";
			break;
		case (int)FinishPattern.Results.L_TO_C_FORWARD_EARLY_CROSS:
			sceneName = "LtoC_EarlyCross";
			break;
		case (int)FinishPattern.Results.L_TO_C_MIDDLE_EARLY_CROSS:
			sceneName = "LtoC_EarlyCross";
			break;
		case (int)FinishPattern.Results.L_TO_L_SHORT_PASS:
			sceneName = "LtoL_ShortPass";
			break;
		case (int)FinishPattern.Results.L_TO_L_POST_PLAY_SHORT_PASS:
			sceneName = "LtoL_ShortPass";
			break;
		case (int)FinishPattern.Results.CORNER_KICK:
			sceneName = "R_CornerKick";
			break;
		case (int)FinishPattern.Results.CORNER_KICK_2:
			sceneName = "R_CornerKick";
			break;
		case (int)FinishPattern.Results.C_TO_L_POST_PLAY:
			sceneName = "CtoL_PostPlay";
			break;
		case (int)FinishPattern.Results.C_TO_L_POST_PLAY_TIP:
			sceneName = "CtoL_PostPlay";
			break;
			
		case (int)FinishPattern.Results.C_TO_C_MIDDLE:
			sceneName = "CtoC_Middle";
			break;
		case (int)FinishPattern.Results.FOUL:
			sceneName = "Foul";
			break;
		case (int)FinishPattern.Results.L_TO_C_BACK_FORWARD_CROSS:
			sceneName = "LtoC_Cross_backpass";
			break;
		case (int)FinishPattern.Results.L_TO_C_BACK_MIDDLE_CROSS:
			sceneName = "LtoC_Cross_backpass";
			break;
		case (int)FinishPattern.Results.L_TO_C_MIDDLE_FORWARD_CUTIN:
			sceneName = "LtoC_CutInDribble";
			break;
		case (int)FinishPattern.Results.L_TO_C_MIDDLE_DRIBBLE_SHOOT:
			sceneName = "LtoC_CutInDribble";
			break;
		case (int)FinishPattern.Results.FOUL_NEAR_P_AREA:
			sceneName = "FoulNearPenaltyArea";
			break;
		case (int)FinishPattern.Results.L_TO_C_MIDDLE_LEFT_CUTIN:
			sceneName = "LtoC_CutInShot";
			break;
		case (int)FinishPattern.Results.L_TO_C_MIDDLE_RIGHT_CUTIN:
			sceneName = "LtoC_CutInShot";
			break;
		case (int)FinishPattern.Results.L_TO_L_SIDE_FORWARD_BACK_ATTACK:
			sceneName = "LtoL_SideBackAttack";
			break;
		case (int)FinishPattern.Results.L_TO_L_SIDE_BACK_BACK_ATTACK:
			sceneName = "LtoL_SideBackAttack";
			break;
		}
		
		Debug.Log("Start " + sceneName);

		// Device sleep is turned off while cut scenes play and turned back on by EndCutScene and
		// EndGame.
		MemoryUtility.SetDeviceSleep (false);
		Application.LoadLevel (sceneName);

		yield return true;
	}
	
	/// <summary>
	/// Loads the promotion level; GoToNextScene and SkipAllScenes set CutSceneIndex to 6 first, so
	/// the return lands in their final EndGame branch.
	/// </summary>
	public static IEnumerator PromotionScene ()
	{
		Application.LoadLevel ("LeaguePromotion");
		yield return true;
	}
	
	/// <summary>
	/// キャラクターの角度、解説はDebugのままに
	/// </summary>
	public void SceneViewer ()
	{
		// Needs a DebugResult object with a FinishPattern in the scene. Roles come from that
		// object, while direction, success level, skill and scene name come from the static
		// OP_SceneViewer settings.
		theResult = GameObject.Find ("DebugResult").GetComponent<FinishPattern> ();
		
		Sound.PlayBgm (TheGame.BGM_INGAME);
		
		initiator = theResult.initiator;
		initiatorOpponent = theResult.initiatorOpponent;
		lastPasser = theResult.lastPasser;
		lastPasserOpponent = theResult.lastPasserOpponent;
		shooter = theResult.shooter;
		shooter_PK = theResult.shooter_PK;
		shooterOpponent = theResult.shooterOpponent;
		theKeeper = theResult.TheGoalKeeper;
		shotType = theResult.whichTypeOfShot;
		
		// 流れがリバースされているかどうか
		theResult.reverseFlag = OP_SceneViewer.SCENE_REVERSE_FLAG;
		// A reversed flow is shown as the first half and a normal one as the second half, which
		// also decides whether ShowWhenItHappend subtracts 45.
		is2ndHalf = !theResult.reverseFlag;
		// The viewer's integer setting is cast straight to FinishPattern.Result, so it must hold a
		// value of that enum.
		theResult.LevelOfSuccess = (FinishPattern.Result)OP_SceneViewer.SCENE_SUCCESS_PATTERN;
		
		
		levelOfSuccess = theResult.LevelOfSuccess;
		
		// For a penalty-kick choice the shooter moves to shooter_PK and shooter is cleared, the
		// same split GetTheResult makes for a fouled set piece.
		if (OP_SceneViewer.SCENE_VIEWER_CHOICESE == (int)FinishPattern.Results.PENALTY_KICK) {
			shooter = null;
			shooter_PK = theResult.shooter;
		}
		
		// 選んだスキルを入れる
		InsertChoiceSkills (theResult, (Player.SkillID)OP_SceneViewer.SCENE_USE_SKILLS);
		// シーン名
		leagueNameLabel.text = "  " + OP_SceneViewer.SCENE_VIEWER_SCENE_NAME;
		
		// Extra attackers and defenders are debug models found by name; a missing name leaves the
		// field null, and Positioning then skips that role.
		otherAttackerA = GameObject.Find ("Debug Attacker A");
		otherAttackerB = GameObject.Find ("Debug Attacker B");
		otherAttackerC = GameObject.Find ("Debug Attacker C");
		otherDefenderA = GameObject.Find ("Debug Defender A");
		otherDefenderB = GameObject.Find ("Debug Defender B");
		otherDefenderC = GameObject.Find ("Debug Defender C");
		
		
		
		// Set before ChangeUniform, which only retextures players of this team.
		team = theResult.team;
		
		
		
		// stadium is static, so a stadium kept from an earlier run is reused instead of built
		// again.
		if (stadium == null) {
			// スタジアム作成
			AssetBundle bundle = null;
			debugStadium = 0;
			switch (debugStadium) {
			case 1:
				stadium = Instantiate (Resources.Load ("Stadium/Stadium Level 1", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
				break;
			case 2:
				stadium = Instantiate (Resources.Load ("Stadium/Stadium Level 2", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
				break;
			case 3:
				isBigStadium = true;
				stadium = Instantiate (Resources.Load ("Stadium/Stadium Level 3", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
				break;
			case 4:
				isBigStadium = true;
				stadium = Instantiate (Resources.Load ("Stadium/Stadium Level 4", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
				break;
			}
			
			if (bundle != null) {
				stadium = Instantiate (bundle.Load ("stadiummodel") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
				
				bundle.Unload (false);
				Destroy (bundle);
				bundle = null;
				Resources.UnloadUnusedAssets ();
				MemoryUtility.SystemGC ();
			}
		}
		
		// Runs after team is set, because only players whose hisTeam equals team get the shirt
		// texture.
		ChangeUniform ();
		
		ShowWhenItHappend ();
	}
	
	/// <summary>
	/// モデルのキャラクターを使う
	/// </summary>
	public void UseDummy ()
	{
		// Same debug setup as SceneViewer but with the result's own values and no viewer settings.
		// The stadium comes from the inspector value debugStadium, 1 to 9; any other value builds
		// no stadium.
		theResult = GameObject.Find ("DebugResult").GetComponent<FinishPattern> ();
		
		Sound.PlayBgm (TheGame.BGM_INGAME);
		
		initiator = theResult.initiator;
		initiatorOpponent = theResult.initiatorOpponent;
		lastPasser = theResult.lastPasser;
		lastPasserOpponent = theResult.lastPasserOpponent;
		shooter = theResult.shooter;
		shooter_PK = theResult.shooter_PK;
		shooterOpponent = theResult.shooterOpponent;
		theKeeper = theResult.TheGoalKeeper;
		levelOfSuccess = theResult.LevelOfSuccess;
		shotType = theResult.whichTypeOfShot;
		
		otherAttackerA = GameObject.Find ("Debug Attacker A");
		otherAttackerB = GameObject.Find ("Debug Attacker B");
		otherAttackerC = GameObject.Find ("Debug Attacker C");
		otherDefenderA = GameObject.Find ("Debug Defender A");
		otherDefenderB = GameObject.Find ("Debug Defender B");
		otherDefenderC = GameObject.Find ("Debug Defender C");
		
		team = theResult.team;
		
		if (stadium == null) {
			// スタジアム作成
			AssetBundle bundle = null;
			switch (debugStadium) {
			case 1:
				bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (AssetBundleData.Type.STADIUM1.GetLabel ());
				break;
			case 2:
				bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (AssetBundleData.Type.STADIUM2.GetLabel ());
				break;
			case 3:
				// IDs 3 to 9 mark isBigStadium before loading.
				isBigStadium = true;
				bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (AssetBundleData.Type.STADIUM3.GetLabel ());
				break;
			case 4:
				isBigStadium = true;
				bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (AssetBundleData.Type.STADIUM4.GetLabel ());
				break;
			case 5:
				isBigStadium = true;
				bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (AssetBundleData.Type.STADIUM5.GetLabel ());
				break;
			case 6:
				isBigStadium = true;
				bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (AssetBundleData.Type.STADIUM6.GetLabel ());
				break;
			case 7:
				isBigStadium = true;
				bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (AssetBundleData.Type.STADIUM7.GetLabel ());
				break;
			case 8:
				isBigStadium = true;
				bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (AssetBundleData.Type.STADIUM8.GetLabel ());
				break;
			case 9:
				isBigStadium = true;
				bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (AssetBundleData.Type.STADIUM9.GetLabel ());
				break;
			}
			
			// Only the instantiated copy is kept: Unload(false) releases the bundle while leaving
			// loaded objects alive, and the unused assets are then freed.
			if (bundle != null) {
				stadium = Instantiate (bundle.Load ("stadiummodel") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
				
				bundle.Unload (false);
				Destroy (bundle);
				bundle = null;
				Resources.UnloadUnusedAssets ();
				MemoryUtility.SystemGC ();
			}
		}
		
		ChangeUniform ();
		
		ShowWhenItHappend ();
	}
	
	/// <summary>
	/// Builds the stadium once per match from a local asset bundle, keeps it across level loads,
	/// then turns it for the attack direction. The stadiumID to bundle mapping does not follow ID
	/// order: IDs 1 to 3 load STADIUM1 to STADIUM3, while 4 loads STADIUM5, 5 loads STADIUM4, 6
	/// loads STADIUM8, 7 loads STADIUM9, 8 loads STADIUM7 and 9 loads STADIUM6. IDs 3 to 9 also set
	/// isBigStadium.
	/// </summary>
	public void SetStadium ()
	{
		Debug.Log ("SetStadium:" + (stadium != null));
		Debug.Log ("gameMaster.stadiumID :" + gameMaster.stadiumID);
		
		//ゲームはこマンドを使った場合、ここを初めて実行
		if (stadium == null) {
			
			switch (gameMaster.stadiumID) {
			case 1:
				m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (AssetBundleData.Type.STADIUM1.GetLabel ());
				break;
			case 2:
				m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (AssetBundleData.Type.STADIUM2.GetLabel ());
				break;
			case 3:
				isBigStadium = true;
				m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (AssetBundleData.Type.STADIUM3.GetLabel ());
				break;
			case 4:
				isBigStadium = true;
				m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (AssetBundleData.Type.STADIUM5.GetLabel ());
				break;
			case 5:
				isBigStadium = true;
				m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (AssetBundleData.Type.STADIUM4.GetLabel ());
				break;
			case 6:
				isBigStadium = true;
				m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (AssetBundleData.Type.STADIUM8.GetLabel ());
				break;
			case 7:
				isBigStadium = true;
				m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (AssetBundleData.Type.STADIUM9.GetLabel ());
				break;
			case 8:
				isBigStadium = true;
				m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (AssetBundleData.Type.STADIUM7.GetLabel ());
				break;
			case 9:
				isBigStadium = true;
				m_pAssetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal (AssetBundleData.Type.STADIUM6.GetLabel ());
				break;
			default:
				// An unknown ID only logs; stadium stays null and the rotation step below is
				// skipped.
				Debug.Log ("Not Found Stadium ID: " + gameMaster.stadiumID);
				break;
			}
			
			// The bundle is kept in the static m_pAssetBundle rather than unloaded here, until
			// DestroyStadium releases it.
			if (m_pAssetBundle != null) {
				
				stadium = Instantiate (m_pAssetBundle.Load ("stadiummodel") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
				
				Resources.UnloadUnusedAssets ();
				MemoryUtility.SystemGC ();
			}
			
			if (stadium != null) {
				// DontDestroyOnLoad lets the same stadium object survive each cut-scene level
				// load, while the static field keeps the reference to it.
				DontDestroyOnLoad (stadium);
			}
		}
		
		// Turns the stadium 180 degrees about y when the opponent attacks in the first half or the
		// player attacks in the second half; every other case leaves its current rotation as it
		// is.
		if (theResult != null && stadium != null) {
			
			//（自分の防御）
			if (!gameMaster.is2ndHalf) {
				if (theResult.team == opposingTeam) {
					//バックナンサーカットシーン以外は反転させる
					stadium.transform.localRotation = Quaternion.Euler (0, 180, 0);
				}
			} else if (theResult.team == playerTeam) {
				//（自分の攻撃）
				//バックナンサーカットシーン以外は反転させる
				stadium.transform.localRotation = Quaternion.Euler (0, 180, 0);
			}
		}
	}
	
	/// <summary>
	/// Releases both static stadium references; EndCutScene calls it at half time and EndGame at
	/// the end, so the next half or match builds the stadium again.
	/// </summary>
	public void DestroyStadium ()
	{
		Debug.Log ("DestroyStadium");
		if (stadium != null) {
			Destroy (stadium);
			stadium = null;
			Resources.UnloadUnusedAssets ();
		}
		
		if (m_pAssetBundle != null) {
			m_pAssetBundle.Unload (false);
			Destroy (m_pAssetBundle);
			m_pAssetBundle = null;
			Resources.UnloadUnusedAssets ();
		}
	}
	
	/// <summary>
	/// Removes the debug result and debug player roots by name; a missing object is ignored.
	/// </summary>
	public void DestroyDummies ()
	{
		GameObject theDummy = GameObject.Find ("DebugResult");
		if (theDummy) {
			Destroy (theDummy);
		}
		
		GameObject theDummyPlayers = GameObject.Find ("Debug Players");
		if (theDummyPlayers) {
			Destroy (theDummyPlayers);
		}
	}
	
	/// <summary>
	/// Every Player found is stopped, moved far above the pitch to (0, 180, 0), set back to the
	/// Field Player layer and hidden, so no figure from this scene stays in view.
	/// </summary>
	private IEnumerator HideAllPlayers ()
	{
		//全部のプレイヤーの位置を下げて見えないようにする
		Player[] players = FindObjectsOfType (typeof(Player)) as Player[];
		foreach (Player player in players) {
			iTween.Stop (player.gameObject);
			
			player.gameObject.transform.position = new Vector3 (0, 180, 0);
			player.ChangeLayerTo (player.transform, "Field Player");
			player.ShowOrHide (false);
		}
		
		// Shadow casting is ended here; Positioning registers casters again for the next scene.
		PlaneShadow.terminate ();
		
		// Lets at least 0.25 seconds pass before the caller continues with its state changes or
		// level load.
		yield return new WaitForSeconds (0.25f);

		yield return true;
	}
	
	/// <summary>
	/// Stops every running iTween and waits half a second.
	/// </summary>
	private IEnumerator StopMoving ()
	{
		iTween.Stop ();
		yield return new WaitForSeconds (0.5f);
		yield return true;
	}
	
	/// <summary>
	/// Half-time exit: frees debug objects and the stadium, turns device sleep back on, loads the
	/// Team level and shows the screen cover.
	/// </summary>
	public IEnumerator EndCutScene ()
	{
		DestroyDummies ();
		MemoryUtility.SetDeviceSleep (true);
		DestroyStadium ();
		GameStateManager.LoadLevelAndEffect ("Team");
		ScreenCover.GetInstance ().SetVisible (true);
		yield return true;
	}
	
	
	/// <summary>
	///  モードの種類によって結果シーンをかえる
	/// </summary>
	public IEnumerator StartResultScene ()
	{
		//ここのスコアは、Astarのバグで、上書きされた場合、ここで記録したものを戻す
		GameResult.playerTeamScoreInCutScenes = GameResult.playerTeamScore;
		GameResult.opposingTeamScoreInCutScenes = GameResult.opposingTeamScore;
		
		{
			//まずは、勝敗で
			
			switch (GameResult.result) {
			// Each outcome has its own result level; a NULL result goes straight to EndGame.
			case GameResult.Result.WIN:
				Application.LoadLevel ("Result_Win");
				break;
			case GameResult.Result.Loss:
				Debug.Log("<color=lime>GameResult.Result_Loss@CutScene</color>");
				Application.LoadLevel ("Result_Loss");
				break;
			case GameResult.Result.Draw:
				Application.LoadLevel ("Result_Draw");
				break;
			case GameResult.Result.NULL:
				Debug.Log("<color=lime>GameResult.Result.NULL@CutScene</color>");
                //ここに来ることは無いと思いますが
				yield return StartCoroutine (EndGame ());
				break; 
			}
				
		}
		
		yield return true;
		
	}
	
	//終了へ
	public IEnumerator EndGame ()
	{
		// Restores the default music and shows the cover, then chooses the level to return to. A
		// victory always leads to a representation-game level, the night one by match type;
		// otherwise the match type decides, with League as the default for any type not listed.
		Debug.Log ("EndGame");
		//BGM終らせる
		Sound.PlayBgm (GameStateManager.DEFAULT_BGM_PLAY);
		
		ScreenCover.GetInstance ().SetVisible (true);
		
		// ゲームスタート画面に遷移する
		string sceneName = "League";
		
		// Both teams are reset before gameMaster is destroyed, while its references can still be
		// read.
		if (gameMaster.playerTeam != null) {
			gameMaster.playerTeam.ResetTeamAndPlayers ();
		}
		
		if (gameMaster.opposingTeam != null) {
			gameMaster.opposingTeam.ResetTeamAndPlayers ();
		}
		
		if (GameResult.isVictory) {
			if (gameMaster.matchType == TheGame.MatchType.NightRepresentationGame) {
				sceneName = "NightRepresentationGame";
			} else {
				sceneName = "RepresentationGame";
			}
		} else if (gameMaster.matchType == TheGame.MatchType.OfficialLeague) {
			sceneName = "League";
		} else if (gameMaster.matchType == TheGame.MatchType.TrainingMatch) {
			sceneName = "Training";
		} else if (gameMaster.matchType == TheGame.MatchType.RepresentationGame) {
			
			sceneName = "RepresentationGame";
		} else if (gameMaster.matchType == TheGame.MatchType.NightRepresentationGame) {
			sceneName = "NightRepresentationGame";
		} else if (gameMaster.matchType == TheGame.MatchType.FriendlyMatch) {
			sceneName = "FriendMatchList";
		} else if (gameMaster.matchType == TheGame.MatchType.LegendMission) {
			sceneName = "LegendMissionScene";
		}
		
		// Destroys only the TheGame component, not its GameObject.
		Destroy (gameMaster);
		bool finished = GameResult.DestroyFinishPatternObjects ();
		// 終るときのカットシーン
		
		// EndGameが２回呼ばれる謎があるので、finishedフラグを入れました
		if (finished) {
			
			// バッグ大量メモリ使用対応
			// ほかのバグの原因にもになるの恐れがあるので、一番最後に修正しました。
			GameResult.DestroyMotion ();
			DestroyStadium();
			MemoryUtility.SetDeviceSleep (true);
			
			GameStateManager.LoadLevelAndEffect (sceneName);
			Debug.Log ("EndGame_end");
			
		}
		yield return true;
	}
	
	/// <summary>
	/// Places every role that has both an object and a start transform: shows it, moves it to its
	/// cut-scene layer, sets its position, resets its rotation to identity and registers it as a
	/// shadow caster. With _rot true each also takes its start transform's rotation; otherwise all
	/// face identity. Roles missing either reference are left untouched.
	/// </summary>
	public void Positioning (bool _rot = false)
	{
		{
			{
				// The ball moves only when startPosBall exists, and theBall must then be set.
				if (startPosBall)
				{
					theBall.transform.position = startPosBall.position;

					if(_rot){
						theBall.transform.rotation = startPosBall.rotation;
					}
				}
			}

			if (initiator && startPosInitiator) {
				// Each role needs a FieldPlayer component, since GetComponent returns null without
				// one.
				initiator.GetComponent<FieldPlayer> ().ShowOrHide (true);
				initiator.GetComponent<FieldPlayer> ().ChangeLayerTo (initiator.transform, "(Cut Scene) Initiator");
				initiator.transform.position = startPosInitiator.position;
				initiator.transform.rotation = Quaternion.identity;
				PlaneShadow.setCaster (initiator, "Underbody");
				if(_rot){
					initiator.transform.rotation = startPosInitiator.rotation;
				}
			}
			
			
			
			if (initiatorOpponent && startPosInitiatorOpponent) {
				initiatorOpponent.GetComponent<FieldPlayer> ().ShowOrHide (true);
				initiatorOpponent.GetComponent<FieldPlayer> ().ChangeLayerTo (initiatorOpponent.transform, "(Cut Scene) Initiator Opponent");
				initiatorOpponent.transform.position = startPosInitiatorOpponent.position;
				initiatorOpponent.transform.rotation = Quaternion.identity;
				PlaneShadow.setCaster (initiatorOpponent, "Underbody");
				if(_rot){
					initiatorOpponent.transform.rotation = startPosInitiatorOpponent.rotation;
				}
			}
			
			
			
			if (lastPasser && startPosLastPasser) {
				lastPasser.GetComponent<FieldPlayer> ().ShowOrHide (true);
				lastPasser.GetComponent<FieldPlayer> ().ChangeLayerTo (lastPasser.transform, "(Cut Scene) Last Passer");
				lastPasser.transform.position = startPosLastPasser.position;
				lastPasser.transform.rotation = Quaternion.identity;
				PlaneShadow.setCaster (lastPasser, "Underbody");
				if(_rot){
					lastPasser.transform.rotation = startPosLastPasser.localRotation;
				}
			}
			
			
			
			if (lastPasserOpponent && startPosLastPasserOpponent) {
				lastPasserOpponent.GetComponent<FieldPlayer> ().ShowOrHide (true);
				lastPasserOpponent.GetComponent<FieldPlayer> ().ChangeLayerTo (lastPasserOpponent.transform, "(Cut Scene) Last Passer Opponent");
				lastPasserOpponent.transform.position = startPosLastPasserOpponent.position;
				lastPasserOpponent.transform.rotation = Quaternion.identity;
				PlaneShadow.setCaster (lastPasserOpponent, "Underbody");
				if(_rot){
					lastPasserOpponent.transform.rotation = startPosLastPasserOpponent.rotation;
				}
			}
			
			
			if (shooter && startPosShooter) {
				shooter.GetComponent<FieldPlayer> ().ShowOrHide (true);
				shooter.GetComponent<FieldPlayer> ().ChangeLayerTo (shooter.transform, "(Cut Scene) Shooter");
				shooter.transform.position = startPosShooter.position;

				shooter.transform.rotation = Quaternion.identity;
				PlaneShadow.setCaster (shooter, "Underbody");
				if(_rot){
					shooter.transform.rotation = startPosShooter.rotation;
				}
			}
			
			
			if (shooterOpponent && startPosShooterOpponent) {
				shooterOpponent.GetComponent<FieldPlayer> ().ShowOrHide (true);
				shooterOpponent.GetComponent<FieldPlayer> ().ChangeLayerTo (shooterOpponent.transform, "(Cut Scene) Shooter Opponent");
				shooterOpponent.transform.position = startPosShooterOpponent.position;
				shooterOpponent.transform.rotation = Quaternion.identity;
				PlaneShadow.setCaster (shooterOpponent, "Underbody");
				if(_rot){
					shooterOpponent.transform.rotation = startPosShooterOpponent.rotation;
				}
			}
			
			
			//キーパー
			if (theKeeper && startPosKeeper) {
				// The keeper uses its GoalKeeper component and the shared Goal Keeper layer rather
				// than a per-role cut-scene layer.
				theKeeper.GetComponent<GoalKeeper> ().ShowOrHide (true);
				theKeeper.GetComponent<GoalKeeper> ().ChangeLayerTo (theKeeper.transform, "Goal Keeper");
				theKeeper.transform.position = startPosKeeper.position;
				theKeeper.transform.rotation = Quaternion.identity;
				PlaneShadow.setCaster (theKeeper, "Underbody");
				if(_rot){
					theKeeper.transform.rotation = startPosKeeper.rotation;
				}
			}
			
			
			if (otherAttackerA && startPosAttackerA) {
				otherAttackerA.GetComponent<FieldPlayer> ().ShowOrHide (true);
				otherAttackerA.GetComponent<FieldPlayer> ().ChangeLayerTo (otherAttackerA.transform, "(Cut Scene) Attacker A");
				otherAttackerA.transform.position = startPosAttackerA.position;
				otherAttackerA.transform.rotation = Quaternion.identity;
				PlaneShadow.setCaster (otherAttackerA, "Underbody");
				if(_rot){
					otherAttackerA.transform.rotation = startPosAttackerA.rotation;
				}
			}
			
			if (otherAttackerB && startPosAttackerB) {
				otherAttackerB.GetComponent<FieldPlayer> ().ShowOrHide (true);
				otherAttackerB.GetComponent<FieldPlayer> ().ChangeLayerTo (otherAttackerB.transform, "(Cut Scene) Attacker B");
				otherAttackerB.transform.position = startPosAttackerB.position;
				otherAttackerB.transform.rotation = Quaternion.identity;
				PlaneShadow.setCaster (otherAttackerB, "Underbody");
				if(_rot){
					otherAttackerB.transform.rotation = startPosAttackerB.rotation;
				}
			}
			if (otherAttackerC && startPosAttackerC) {
				otherAttackerC.GetComponent<FieldPlayer> ().ShowOrHide (true);
				otherAttackerC.GetComponent<FieldPlayer> ().ChangeLayerTo (otherAttackerC.transform, "(Cut Scene) Attacker C");
				otherAttackerC.transform.position = startPosAttackerC.position;
				otherAttackerC.transform.rotation = Quaternion.identity;
				PlaneShadow.setCaster (otherAttackerC, "Underbody");
				if(_rot){
					otherAttackerC.transform.rotation = startPosAttackerC.rotation;
				}
			}
			
			
			if (otherDefenderA && startPosDefenderA) {
				otherDefenderA.GetComponent<FieldPlayer> ().ShowOrHide (true);
				otherDefenderA.GetComponent<FieldPlayer> ().ChangeLayerTo (otherDefenderA.transform, "(Cut Scene) Defender A");
				otherDefenderA.transform.position = startPosDefenderA.position;
				otherDefenderA.transform.rotation = Quaternion.identity;
				PlaneShadow.setCaster (otherDefenderA, "Underbody");
				if(_rot){
					otherDefenderA.transform.rotation = startPosDefenderA.rotation;
				}
			}
			
			if (otherDefenderB && startPosDefenderB) {
				otherDefenderB.GetComponent<FieldPlayer> ().ShowOrHide (true);
				otherDefenderB.GetComponent<FieldPlayer> ().ChangeLayerTo (otherDefenderB.transform, "(Cut Scene) Defender B");
				otherDefenderB.transform.position = startPosDefenderB.position;
				otherDefenderB.transform.rotation = Quaternion.identity;
				PlaneShadow.setCaster (otherDefenderB, "Underbody");
				if(_rot){
					otherDefenderB.transform.rotation = startPosDefenderB.rotation;
				}
			}
			
			if (otherDefenderC && startPosDefenderC) {
				otherDefenderC.GetComponent<FieldPlayer> ().ShowOrHide (true);
				otherDefenderC.GetComponent<FieldPlayer> ().ChangeLayerTo (otherDefenderC.transform, "(Cut Scene) Defender C");
				otherDefenderC.transform.position = startPosDefenderC.position;
				otherDefenderC.transform.rotation = Quaternion.identity;
				PlaneShadow.setCaster (otherDefenderC, "Underbody");
				if(_rot){
					otherDefenderC.transform.rotation = startPosDefenderC.rotation;
				}
			}
		}
	}
	
	/// <summary>
	/// 
	///  ポジションの名前はここに持ってこられた
	///  理由は、解説コメントでポジションを使うため
	/// 
	/// </summary>
	public void GetParameterName ()
	{
		// Fills all ten slots of paramTypeLabels from text keys, indices 0 to 9 in the order the
		// keys are listed.
		paramTypeLabels [0] = TextDataManager.Change ("C_SELFTRAINING_LABEL_KICK"); //キック
		paramTypeLabels [1] = TextDataManager.Change ("C_SELFTRAINING_LABEL_HEADING"); //ヘディング
		paramTypeLabels [2] = TextDataManager.Change ("C_SELFTRAINING_LABEL_SPEED"); //スピード
		paramTypeLabels [3] = TextDataManager.Change ("C_SELFTRAINING_LABEL_TOUGHNESS"); //タフネス
		paramTypeLabels [4] = TextDataManager.Change ("C_SELFTRAINING_LABEL_DECISION"); //判断
		paramTypeLabels [5] = TextDataManager.Change ("C_SELFTRAINING_LABEL_ASIST"); //アシスト
		paramTypeLabels [6] = TextDataManager.Change ("C_SELFTRAINING_LABEL_CONTROLL"); //マニューバ（コントロール）
		paramTypeLabels [7] = TextDataManager.Change ("C_SELFTRAINING_LABEL_DEFENSE"); //守備
		paramTypeLabels [8] = TextDataManager.Change ("C_SELFTRAINING_LABEL_JUMP"); //ジャンプ
		paramTypeLabels [9] = TextDataManager.Change ("C_SELFTRAINING_LABEL_SAVING"); //セービング
	}
	
	/// <summary>
	/// ユニフォームのテクスチャを変える
	/// 
	/// ゲームだったら大丈夫だけど、
	/// シーンビューでは、背番号を使っても
	/// テクスチャがかえられない
	/// 
	/// </summary>
	void ChangeUniform ()
	{
		// Only players of team get the shirt texture, set on material slot 4 of their first
		// SkinnedMeshRenderer, so each such player needs at least five materials.
		FieldPlayer[] fieldPlayers = FindObjectsOfType (typeof(FieldPlayer)) as FieldPlayer[];
		foreach (FieldPlayer fieldPlayer in fieldPlayers) {
			if (fieldPlayer.hisTeam == team) {
				fieldPlayer.gameObject.GetComponentInChildren<SkinnedMeshRenderer> ().materials [4].mainTexture = Resources.Load ("Character/Textures/FieldShirt/field_shirt_01_01") as Texture;
			}
		}
	}
	
	/// <summary>
	/// 得点を加える
	/// </summary>
	void AddScore ()
	{
		// team is compared with both sides; if it matches neither, no score changes. Example: team
		// equal to playerTeam turns a 1 - 0 tally into 2 - 0.
		if (team == playerTeam) {
			//自チームに得点が入る場合
			GameResult.playerTeamScoreInCutScenes++;
		}
		
		if (team == opposingTeam) {
			//対戦相手チームに得点が入る場合
			GameResult.opposingTeamScoreInCutScenes++;
		}
	}
	
	public IEnumerator DestroyEffect ()
	{
		// Destroys SkillEffect components only, leaving their GameObjects in place.
		SkillEffect[] skillEffects = FindObjectsOfType (typeof(SkillEffect)) as SkillEffect[];
		foreach (SkillEffect skillEffect in skillEffects) {
			Destroy (skillEffect);
		}
		yield return true;
	}
	
	public void InsertChoiceSkills (FinishPattern result, Player.SkillID choiceskill)
	{
		// All nine skill fields of the result get the same choice, so every role in the viewer
		// uses that one skill.
		result.initiaterUsedSkill = choiceskill;
		result.initiaterOpponentSkill = choiceskill;
		
		result.lastPasserUsedSkill = choiceskill;
		result.lastPasserSecondSkill = choiceskill;
		result.lastPasserOponentSkill = choiceskill;
		
		result.shooterUsedSkill = choiceskill;
		result.shooterSecondSkill = choiceskill;
		result.shooterOpponentSkill = choiceskill;
		
		result.keeperSkill = choiceskill;
	}
	
	public void RestoreOriginalReverseFlag ()
	{
		// A flag already true is kept. Otherwise the eight pattern IDs listed are set to reverse,
		// so these patterns always end up stored reversed on the result; theResult must not be
		// null here.
		if (theResult.reverseFlag == true) {
			// リバースされている場合は ここに追加する余分のケースなど無し
			return;
		} else {
			switch (theResult.FinishPatternID) {
			case (int)FinishPattern.Results.CORNER_KICK:
			case (int)FinishPattern.Results.C_TO_C_ONETWO:
			case (int)FinishPattern.Results.C_TO_L_POST_PLAY_TIP:
			case (int)FinishPattern.Results.L_TO_C_MIDDLE_CROSS:
			case (int)FinishPattern.Results.L_TO_C_BACK_MIDDLE_CROSS:
			case (int)FinishPattern.Results.L_TO_C_MIDDLE_DRIBBLE_SHOOT:
			case (int)FinishPattern.Results.L_TO_C_MIDDLE_EARLY_CROSS:
			case (int)FinishPattern.Results.L_TO_L_POST_PLAY_SHORT_PASS:
				theResult.reverseFlag = true;
				break;
			}
		}
	}
}
