/*
 * Runs a scene for a timed legend schedule with three panels. The top panel introduces the legend
 * captain or manager, the progress panel shows per-stage mission stamps and a reward, and the
 * match panel shows costs and starts a game. Awake reads the cached LegendInfo and calls
 * LegendSceneInit. Start waits for any open match result, then requests fresh info; that reply
 * reruns LegendSceneInit and chains helper and user-team requests, the last of which clears
 * isSceneWait. Update keeps the end-time text and match cost current and plays the stamp animation
 * once a flagged result has closed. The now field decides what the Next and Back handlers do, and
 * isPushButton blocks taps while a change or dialog is pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LegendMissionScene : MonoBehaviour
{
	private const int NON_MISSION = -1;

	// 最大のミッション数
	private const int MAX_MISSION_CNT = 3;

	// フォーメーションのフィールド数
	private const int FIELD_MAX = 10;

	/// <summary>
	/// Panel currently live. Next moves TOP to PROGRESS and PROGRESS to MATCH. Back moves MATCH to
	/// PROGRESS and PROGRESS to TOP, and on TOP it leaves the scene.
	/// </summary>
	public enum NowState {
		TOP = 0,
		PROGRESS,
		MATCH,
	};

	public enum StageInfoState {
		Normal,
		Disabled,
	};
	
 	/// <summary>
 	/// Uniform that SetUpLegendAvater applies to both captain avatars. SetUpLegendCaptain replaces
 	/// it with the schedule's keeper or field uniform first; a direct SetUpLegendAvater call, as in
 	/// Start, uses whatever it already holds.
 	/// </summary>
 	public UniformAvatarInfomation uniform = new UniformAvatarInfomation();

	// 画面状態
	public GameObject pLegendTop;		// レジェンド説明画面(クリア後はスケジュールを話すが、開いていない)
	public GameObject pLegendProgress;	// ステージ情報
	public GameObject pLegendMatch;		// レジェンド試合
	/// <summary>
	/// Set while a transition, dialog or stamp animation is pending, so repeated taps return early.
	/// The progress display methods, dialog callbacks, Back/Next handlers and the stamp end clear
	/// it again.
	/// </summary>
	private bool isPushButton = false;	// 連打防止
	/// <summary>
	/// Starts as TOP. LegendSceneInit switches it to PROGRESS only when a match result is being
	/// shown on entry.
	/// </summary>
	private NowState now = NowState.TOP;// 現在の状態

	// レジェンド情報
	public LegendScheduleData pLegendData;
	/// <summary>
	/// Working copy of the schedule state. It is replaced in Awake, CallBackGetState and
	/// LegendCallBack, and written back to GameStateManager after the level and correction are
	/// computed.
	/// </summary>
	private LegendInfo InfoData;
	/// <summary>
	/// Stage currently viewed on the progress bar, moved between 1 and Stage_Max by the arrow
	/// buttons and by CallBackSlot.
	/// </summary>
	private int stage_cnt = 1;	// 現在のミッションステージ
	/// <summary>
	/// Stage the last match was played on. It is shown instead of stage_cnt while a stamp is
	/// pending, and stage_cnt is reset to it when the stamp animation ends.
	/// </summary>
	private int stage_old = 1;	// SKILLSLOT前のセットステージ
	private int circle_cnt = 1;	// 現在の周回数
	/// <summary>
	/// Number of stamps needed to clear the shown stage. It is copied from stage data and clamped
	/// to 1..5 because only five stamp boxes exist; a success_cnt equal to it shows the clear
	/// image.
	/// </summary>
	[System.NonSerialized]
	public int achivement_number = 1;
	
	// 取得したレジェンド監督・選手情報
	public LegendClubData pLegendTeamData = new LegendClubData();

	// 上方・下方修正
	private LegendCorrectionParam pLegendParam = new LegendCorrectionParam();

	// 周回情報
	public LegendCirclesData pCirclesData;

	/// <summary>
	/// Filled by GetUserStrongestEleven with one entry per owned footballer, split into field
	/// players and keepers, then sorted by power from high to low.
	/// </summary>
	private List<LegendUserFootBallerPower> FieldPower = new List<LegendUserFootBallerPower>();
	private List<LegendUserFootBallerPower> GkPower = new List<LegendUserFootBallerPower>();

	// ボタン
	public LabelButton BackButton;
	public LabelButton NextButton;
	public LabelButton NotNextButton;
	public LabelButton TeamButton;
	public LabelButton ItemButton;
	public Label pBarEndSpan;
	public Label pBarCharengeNum;
	public bool isGetHelper = false;

	// ミッションお休み
	public GameObject pLock_Advent;
	public PlayerAvatar.AvatarController legend;
	/// <summary>
	/// Index 0 is put on the lock plate while the legend is hidden and index 1 once it is revealed;
	/// both are loaded from the locale bundle in Awake.
	/// </summary>
	public Texture[] pTexLockAdvent = new Texture[2];

	// アドバイス１
	public Label[] pSkills = new Label[3];
	public Label pLegendName;
	public Label pLegendLebel;
	public Label pLegendAdvent;

	//挑戦前表示カメラ
	public GuiCameraClipController pAvaCam2;

	// ミッションタブ
	public GameObject pMissionTab;
	public GameObject pFriendTab;
	public GameObject pDispatchTab;
	public Texture[] pTabTex = new Texture[3];
	public Material[] pTabMat = new Material[3];

	// 2Dキャプテン
	public GameObject p2D_Captian_top;
	public PlayerAvatar.AvatarController legend2;

	// アドバイス２
	public Label pLegendTitle;
	public Label pDifficulty;
	public Label pComplete;
	public Label pStageNum;
	public Label[] pMissionName;
	public Label pLegendSpeech;

	public LabelButton pNextStage;
	public LabelButton pBackStage;

	public GameObject pStampAll;
	/// <summary>
	/// Every stamp loop walks indexes 0 to 4, so pStamp, pStampBox and pStampBoxOff each need at
	/// least five entries. pStamp[i] marks an earned success, pStampBox[i] a required slot and
	/// pStampBoxOff[i] a slot the stage does not use.
	/// </summary>
	public GameObject[] pStamp;
	public GameObject pItem;
	public GameObject pClear;

	//結果表示エフェクト関連
	public GameObject theGame;
	public GameResultScreen resultPrefab;		// 試合結果画面プレハブ
	/// <summary>
	/// True while the match result screen is up. Start waits on it, Update hides Next and holds
	/// back the stamp, SetLegendTopClose leaves the buttons alone and EndMissionDialog does not
	/// open.
	/// </summary>
	public bool isOpenResult = false;			// 結果画面が開いているかどうか

	// NEWS
	public NewsView newsView;

	// コンプリート数
	private int success_cnt;
	// しるしフラグ
	private bool stmp_flag = false;
	// しるし生成フラグ
	private bool create_flag = false;
	/// <summary>
	/// StampMove instance created by SuccessStamp. Update polls it for the moment to light the
	/// stamp and for the end of its motion, then destroys it.
	/// </summary>
	private ProgressStampMove pStampMove;

	// 2Dキャプテン
	public GameObject p2D_Captian_prog;


	// 進行度バー_BOX
	public GameObject[] pStampBox;
	public GameObject[] pStampBoxOff;
	public GameObject pGoNext;

	// ステージ最大数
	public int Stage_Max = 1;

	// アイテムGET ダイアログ
	public bool f_DialogOk = false;

	// アイテム数
	public GameObject pItemCount;
	public GameObject pItemXCount;
	List<GameObject> itemCountList;
	/// <summary>
	/// Index 0 is the multiplication mark drawn after the reward count. Digit d uses index d+1,
	/// clamped to 1..FIELD_MAX, so the array needs eleven entries to cover digits 0 to 9.
	/// </summary>
	public Texture[] pItemCntTex;

	// 進行度バー生成時の基本位置を保存
	Vector3 progress_pos_org;

	// EndDialog
	public bool EndSlotFlg = false;
	public bool EndDialogFlg = false;

	// 通信結果正常か？
	public int result_ids;

	// 試合前・通信でbool確認
	public bool isSceneWait = false;

	// 保存しておいたStageに戻す
	public int old_stage_num;

	// update中は親メソッドの処理を通す
	public bool isUpdate = false;

	public CLegendAppearanceScene m_appearanceLegendPrefab;
	
	// 出現演出用のオブジェクト
	private CLegendAppearanceScene m_appearanceLegendObj = null;

	// マイクラブ系ラベル
	public Label LabelMyCulbName;
	public Label LabelMyCulbLevel;
	public GameObject ImageMyEmblem;
	public Label pMyTitle;
	public GameObject pMyHistry;
	public GameObject pLegendHistry;
	public Label LabelLegendCulbLevel;	// 選手の平均レベル

	// レジェンドチームラベル
	public Label LabelOpponentCulbName;
	public Label LabelOpponentCulbLevel;
	public GameObject ImageOpponentEmblem;
	
	// レジェンドチームデータ
	private LegendClubData legendOpponent;

	// ユーザーHAVE情報
	public Dictionary<long, OwnedFootballerData> OwnedFootballers;
	
	// ユーザー最強イレブン
	private int StrongestEleven =0;

	// my gameコスト
	public Label labelCurrentGameCost;
	public Label labelAfterGameCost;
	public Label labelAfterGameCostName;
	public Label labelNeededGameCost;
	public Label labelNeededGameCostName;
	public Label labelCantPlayMatch;
	public Label labelNawGameCostName;
	/// <summary>
	/// Used by the cost labels. With the current point balance b and cost c, afterGameCost is b
	/// minus c; for example, 5 minus 2 shows 0003 after formatting with d4.
	/// </summary>
	private int currentGameCost;
	private int afterGameCost;

	/// <summary>
	/// Match cost in legend points. It starts at 2 and is replaced by the circle's
	/// legend_point_cost when the running schedule is set up.
	/// </summary>
	private int needGameCost = 2;

	// 戦績
	public Label WinValu;
	public Label LoseValu;
	public Label DrawValu;

	// 相手Chrズ戦績
	public Label E_WinValu;
	public Label E_LoseValu;
	public Label E_DrawValu;


	// フレンドヘルパー
	private List<LegendHelper> helperList = new List<LegendHelper>();

	// クリア前のミッションデータ
	private LegendMissionResult pre_mission = new LegendMissionResult();

	private void Awake()
	{
		Debug.Log("<color=magenta>LegendScene:Awake</color>");

		// Reset on every entry to the scene. The running branch of LegendSceneInit and the entry
		// flow turn the blink flag back on.
		GameStateManager.SetScreenForRepresentationGame(false);

		GameStateManager.SetBlinkLegendMission(false);

		InfoData = GameStateManager.LegendInfo.Value;

		pLegendParam = new LegendCorrectionParam();
		pLegendTeamData = new LegendClubData();

		// Snapshot of the pre-match stage result, kept so CallBackGetState can restore it after
		// the server reply replaces InfoData.
		pre_mission = InfoData.previous_mission;

		var cacheData = ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.LOCALE.GetLabel());
		var bundle = cacheData.bundle;
		// Both lock textures are loaded before the bundle is released; LegendSceneInit,
		// SetLegendTopClose and OnEndAppearanceLegend only swap between these two references.
		pTexLockAdvent[0] = bundle.Load("cup_screen_legend_off", typeof(Texture2D)) as Texture2D;
		pTexLockAdvent[1] = bundle.Load("cup_screen_legend_in", typeof(Texture2D)) as Texture2D;
		ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.LOCALE.GetLabel());

		// Builds the panels from cached data first so the scene has content before the server
		// reply arrives.
		LegendSceneInit();

		Debug.Log("InfoData.legend_schedule_id = " + InfoData.legend_schedule_id);
		Debug.Log("InfoData.mission_id = " + InfoData.mission_id);
		Debug.Log("InfoData.GetNowCircleId = " + InfoData.GetNowCircleId());
		Debug.Log("InfoData.GetCircleNumber = " + InfoData.GetCircleNumber());
		Debug.Log("InfoData.stage_now = " + InfoData.stage_now);
        
		// These client-side values are captured before the refresh because the fresh server record
		// does not carry them; CallBackGetState writes them back.
		stmp_flag = InfoData.f_stamp;
		old_stage_num = InfoData.stage_old;

		// Stays true until CallBackGetLegendUserTeam finishes. Update does not start the stamp
		// animation while it is set.
		isSceneWait = true;

		CameraUtility.setupCamera();

		// Saved so Start can move the progress panel back after parking it out of view during the
		// result screen.
		progress_pos_org = pLegendProgress.gameObject.transform.position;
	}

	private IEnumerator	Start()
	{
		Debug.Log("<color=lime>LegendScene:START</color>");

		pAvaCam2.camera.orthographicSize = 70f;
		pAvaCam2.camera.clearFlags = CameraClearFlags.Depth;

		// now is PROGRESS here only when LegendSceneInit found GameResult.isGameFinished, meaning
		// the scene was entered with a match result to show.
		if (now == NowState.PROGRESS)
		{
			// プログレスパーの初期位置
			pLegendProgress.SetActive(true);
			// Parks the panel far back on z so it stays hidden behind the result screen but keeps
			// its built content; progress_pos_org restores it after the wait.
			pLegendProgress.gameObject.transform.position = new Vector3(0, 0, -1000);

			Debug.Log("<color=lime>pLegendData.captain_id = " + pLegendData.captain_id + "</color>");
			if (pLegendData.manager_flg == (int)LegendScheduleData.ManagerFlg.PLAYER)
			{
				// なんちゃって選手		
				SetUpLegendAvater(pLegendData.captain_id);
			}

			// Polls isOpenResult every frame; the refresh request below is not sent until the
			// result screen has closed.
			yield	return	StartCoroutine( WaitingForResultClosed() );

			pLegendProgress.gameObject.transform.position = progress_pos_org;

			// バーを見たときも最新情報に更新
			new Network.MessageGetLegendInfo(CallBackGetState, OnCallbackErrorDialog).Send();

			Debug.Log("<color=lime>LegendScene:NowState.PROGRESS</color>");

			// 一度非表示に戻してから再設定する
			GameStateManager.DeactivateChildren (pLegendProgress.gameObject, true);
			
			// Uses the success_cnt and achivement_number left by the last progress display.
			// Example with success_cnt 2 and achivement_number 3: stamps 0 and 1 are shown and
			// boxes 0 to 2 are active.
			for (int i = 0; i < 5; i++)
			{
				pStamp[i].SetActive((i < success_cnt));
				pStampBox[i].SetActive(i < achivement_number);
				pStampBoxOff[i].SetActive(true);
			}

			pLegendTop.SetActive(false);
			pStampAll.SetActive(true);
			pLegendMatch.SetActive(false);

			TeamButton.gameObject.SetActive(true);
			ItemButton.gameObject.SetActive(true);

			if (pLegendData.manager_flg != (int)LegendScheduleData.ManagerFlg.MANAGER)
			{
				p2D_Captian_prog.SetActive(false);
			}

			// ２進行度表示
			if (stage_cnt == 1)
			{
				pBackStage.gameObject.SetActive(false);
			}

			// On the last stage there is no next stage, so both the arrow and its hint are hidden.
			if (stage_cnt == Stage_Max)
			{
				pNextStage.gameObject.SetActive(false);

				pGoNext.SetActive(false);
			}


			if (success_cnt == achivement_number)
			{
				// クリア画像
				pClear.SetActive(true);
			}
			else
			{
				pClear.SetActive(false);
			}
		}
		else
		{
			yield	return	StartCoroutine( WaitingForResultClosed() );
			new Network.MessageGetLegendInfo(CallBackGetState, OnCallbackErrorDialog).Send();
		}

		// Runs on both paths once the result screen has closed; NextButton stays as it is when
		// NotNextButton is showing.
		ShowBarButtons(true);
		pBarEndSpan.SetVisible(true);
	}

	private void Update()
	{
		// 試合画面では随時スタミナ確認
		if (now == NowState.MATCH)
		{
			// Polled every frame because the point balance can change while the match panel is
			// open.
			UpdateCostTest();
		}

		// 終了時間になるまで経過時間表示を更新
		if( !CheckEndLegendMission() && InfoData.legend_circle_result[1].entry_viewed == 1 && InfoData.legend_circle_result[InfoData.GetCircleNumber()].sloat_flag != 2 )
		{
			UpdateEndSpan();
		}

		// 試合結果フラグ中は次ボタンを閉じとく
		if (isOpenResult == true && NextButton.gameObject.activeSelf == true)
		{
			NextButton.gameObject.SetActive(false);
		}

		// The stamp runs only on the progress panel, for a running, entered schedule with a stamp
		// pending, after the result screen has closed and the user-team chain has finished.
		if (!CheckEndLegendMission() && InfoData.legend_circle_result[1].entry_viewed == 1 && now == NowState.PROGRESS && InfoData.f_stamp == true && isOpenResult == false && isSceneWait == false )
		{
			Debug.Log ("<color=lime>Stamp!!!!!!!</color>");
			// しるし演出
			StampAction ();

			// At the moment the animation reports, success_cnt is recomputed from the same source
			// SuccessStamp used, and the matching stamp is lit. Because the index is success_cnt
			// minus 1, success_cnt must be at least 1 here.
			if (pStampMove.CheckStompOK() == true)
			{
				if (InfoData.legend_schedule_id != 0 )
				{
					if (CheckCircleSlotFlag() == true)
					{
						// 次の周回をクリアした場合
						success_cnt = InfoData.previous_mission.success_cnt + 1;
					}
					else
					{
						// 通常の周回クリア
						success_cnt = InfoData.legend_mission_result[stage_old].success_cnt;
					}
				}
				pStamp[success_cnt-1].SetActive(true);
				// Cleared so the stamp is lit only once per animation.
				pStampMove.SetStompOK(false);
			}
			
			// しるし演出終了
			if (pStampMove.CheckStompEnd())
			{
				// ボタンが押せる
				isPushButton = false;

				// しるし演出終了
				stmp_flag = false;
				// Clearing both copies stops this block from running again, because the condition
				// above checks InfoData.f_stamp.
				InfoData.f_stamp = false;

				// 削除のタイミングで戻す
				stage_cnt = stage_old;

				Destroy(pStampMove.gameObject);

				// A stamp that completes the stage opens the prize dialog. Its callback then leads
				// either to the slot or to the next stage.
				if (success_cnt == achivement_number)
				{
					// 周回ステージNO_4クリア時
					// クリア画像
					Debug.Log("<color=lime>Item Get!!</color>");
					pClear.SetActive(true);
					GetItemDialog();
				}

				Debug.Log ("<color=lime>情報変更</color>");

			}
			else
			{
				Debug.Log ("<color=lime>InfoData.f_stamp = </color>" + InfoData.f_stamp);
				// ボタンが押せない
				if (success_cnt != achivement_number)
				{
					isPushButton = true;
				}
			}

		}
	}

	public void OnDestroy()
	{
		EscapeHandler.Instance.RemoveIfContain(OnClickBackButton);
	}
	
	public void LegendSceneInit()
	{
		Debug.Log("<color=lime>LegendScene:LegendSceneInit()</color>");

		//　開催していない場合はTOP画面
		ItemButton.Text = LegendTextDataManager.Change("C_LEGEND_LABEL_BARBUTTON_USE_ITEM");
		NotNextButton.Text = LegendTextDataManager.Change("C_LEGEND_CHARENG_WAIT");

		// Three cases: no running schedule, where the last finished schedule is shown if there is
		// one; a current circle with sloat_flag 2; and a running schedule, split by whether the
		// entry was seen.
		if (CheckEndLegendMission() == true)
		{
			// レジェンドスケジュールが開催していない.

			Debug.Log ("<color=lime>開催していない.</color>");

			// CheckPreLegendScheduleData returns true when there is no previous schedule, so false
			// here means a previous schedule exists.
			if (CheckPreLegendScheduleData() == false)
			{
				// 今レジェンドスケジュールデータあり
				Debug.Log ("<color=lime>前回参加スケジュールid = </color>" + InfoData.previous_legend_schedule_id );

				SetLegendTopClose (false);

				// 最後に挑戦したステージを継続して表示する
				stage_cnt = InfoData.pre_stage_now;
				pLegendData = LegendScheduleDataManager.GetData(InfoData.previous_legend_schedule_id);
				pCirclesData = LegendCirclesDataManager.GetData (InfoData.GetPreCircleId());
				Stage_Max = LegendMissionsDataManager.GetStageCnt (InfoData.GetPreCircleId());

				pLegendData.AfterSetup ();
				pLegendData.SetUpLegendClubData (pLegendTeamData);

				// SKILLSLOT済む前はレジェンドの画面表示を下に隠しておく
				if (InfoData.previous_legend_circle_result[1].result_viewed == 1)
				{
					SetUpPreviosLegendProgressDisplay();
				}
			}
			else
			{
				// 今参加済みのスケジュールがない場合
				Debug.Log ("<color=lime>前回データなし.</color>");
				SetLegendTopClose(true);
			}
		}
		else if (InfoData.legend_circle_result [InfoData.GetCircleNumber ()].sloat_flag == 2)
		{
			// 指定の周回クリアしている
			Debug.Log ("<color=lime>周回終了.</color>");
			
			SetLegendTopClose (false);
			
			stage_cnt = InfoData.stage_now;
			pLegendData = LegendScheduleDataManager.GetData(InfoData.legend_schedule_id);
			pCirclesData = LegendCirclesDataManager.GetData (InfoData.GetNowCircleId());
			Stage_Max = LegendMissionsDataManager.GetStageCnt (InfoData.GetNowCircleId());
			
			pLegendData.AfterSetup ();
			pLegendData.SetUpLegendClubData (pLegendTeamData);

			SetUpLegendProgressDisplay();
		}
		else
		{
			// レジェンドスケジュールが開催・周回終了はしていない.
			Debug.Log ("<color=lime>まだ全周回クリアしていない.</color>");

			// The code reads entry_viewed only from the circle-1 entry of legend_circle_result.
			if (InfoData.legend_circle_result[1].entry_viewed == 1)
			{
				Debug.Log ("<color=lime> レジェンド出現演出を確認済み.</color>");

				// Hides the lock message and shows the open texture, the same steps
				// OnEndAppearanceLegend takes after the entry animation.
				pLock_Advent.transform.Find("LockMessage").gameObject.SetActive(false);
				pLock_Advent.renderer.material.mainTexture = pTexLockAdvent[1];
				
				GameStateManager.SetBlinkLegendMission(true);
				
				stage_cnt = InfoData.stage_now;
				stage_old = InfoData.stage_old;
				circle_cnt = InfoData.GetCircleNumber();
				Stage_Max = LegendMissionsDataManager.GetStageCnt(InfoData.GetNowCircleId());

				OwnedFootballers = GameStateManager.OwnedFootballerData.Value;

				pLegendData = LegendScheduleDataManager.GetData(InfoData.legend_schedule_id);

				pCirclesData = LegendCirclesDataManager.GetData (InfoData.GetNowCircleId());
				// The match cost for this circle replaces the default of 2 before any cost label
				// is drawn.
				needGameCost = pCirclesData.legend_point_cost;

				pLegendData.AfterSetup ();
				pLegendData.SetUpLegendClubData (pLegendTeamData);
				pLegendTeamData.GetLegendCorrection ();
				
				SetUpLegendTopDisplay();

				// With any circle holding sloat_flag 1, the bar shows the pre-match snapshot in
				// previous_mission instead of the live stage result.
				if (CheckCircleSlotFlag() == true)
				{
					// 周回終了した場合
					SetUpPreviousProgressDisplay();
				}
				else
				{
					// 通常の周回クリア
					SetUpLegendProgressDisplay();
				}

				// 試合結果フラグ中は次・戻るボタンを閉じとく
				if (GameResult.isGameFinished == true)
				{
					Debug.Log("<color=lime>試合結果表示設定</color>");

					now = NowState.PROGRESS;

					pLegendTop.SetActive(false);
					ShowBarButtons(false);
					pBarEndSpan.SetVisible(false);

					NotNextButton.gameObject.SetActive(false);
					
					isOpenResult = true;
					
					SetupMacthResult();
				}
			}
			else
			{
				Debug.Log ("<color=lime>レジェンド出現演出を確認していない.</color>");
				// レジェンド出現演出を確認していない

				SetLegendTopClose (true);

				if (CheckPreLegendScheduleData() == false)
				{
					// 今レジェンドスケジュールデータあり
					SetLegendTopClose (false);
					
					stage_cnt = InfoData.pre_stage_now;
					pLegendData = LegendScheduleDataManager.GetData(InfoData.previous_legend_schedule_id);
					pCirclesData = LegendCirclesDataManager.GetData (InfoData.GetPreCircleId());
					Stage_Max = LegendMissionsDataManager.GetStageCnt (InfoData.GetPreCircleId());
					
					pLegendData.AfterSetup ();
					pLegendData.SetUpLegendClubData (pLegendTeamData);

					SetUpPreviosLegendProgressDisplay();
				}
			}
		}
	}
	
	//-----------------------------------------
	//	行き先がないので閉じる
	//-----------------------------------------
	public bool CheckEndLegendMission()
	{
		// A schedule id of 0 means no schedule is running; most branches here test this first.
		if (InfoData.legend_schedule_id == 0)
		{
			return true;
		}
		return false;
	}
	
	public bool CheckPreLegendScheduleData()
	{
		// True when there is no previous schedule, which is the opposite sense of its use as a
		// has-data check in LegendSceneInit.
		if (InfoData.previous_legend_schedule_id == 0)
		{
			return true;
		}
		return false;
	}
	
	//-----------------------------------------
	//	コールバック
	//-----------------------------------------
	public bool CallBackGetState(Network.Message _message)
	{
		// A failed reply returns false and changes nothing; the scene keeps the cached data from
		// Awake.
		if (!_message.IsSuccess)
		{
			return false;
		}
		
		Network.MessageGetLegendInfo message = (Network.MessageGetLegendInfo)_message;
		GameStateManager.LegendInfo.UpdateData(message.InfoData);
		// InfoData now refers to the freshly stored value, so the client-side flags captured in
		// Awake are restored onto it before the rebuild.
		InfoData = GameStateManager.LegendInfo.Value;

		InfoData.f_stamp = stmp_flag;
		InfoData.stage_old = old_stage_num;
		InfoData.previous_mission = pre_mission;

		// 情報更新して再び初期化
		LegendSceneInit ();

		// フレンドヘルパーを取得
		GetLegendHelper();

		return true;
	}
	
	//-----------------------------------------
	//	エラーダイアログ
	//-----------------------------------------
	private bool OnCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
	{
		// Only connect errors are handled here by leaving for the top scene; other error types
		// return false.
		if (error== Network.ErrorType.Connect)
		{
			GameStateManager.GotoScene( GameScene.Top, false );
			return true;
		}
		return false;
	}

	//--------------------------
	// 戻るボタンイベント
	//--------------------------
	public void OnClickBackButton()
	{
		// Ignored while another action is pending or the news view is open.
		if (isPushButton == true)
		{
			return;
		}

		// NEWSが開いていたら操作を受け付けない
		if(newsView.IsOpen())
		{
			return;
		}

		isPushButton = true;

		switch (now)
		{
		case (NowState.TOP):
			// トップへ戻る
			GameStateManager.GotoScene(GameScene.Top, false);
			break;
			
			//-------------------------------------------------------

		case NowState.PROGRESS:
			// Read before DeactivateChildren, which switches off every child including the lock
			// message, so the message's state can be put back.
			bool lock_flag = pLock_Advent.transform.Find("LockMessage").gameObject.activeSelf;

			// トップへ戻る
			GameStateManager.DeactivateChildren(pLegendTop.gameObject, true);
			pLock_Advent.transform.Find("LockMessage").gameObject.SetActive(lock_flag);

			pLegendTop.SetActive(true);

			// The 2D captain belongs to manager schedules; for a player captain the 3D avatar on
			// the top panel is used instead.
			if (pLegendData.manager_flg == (int)LegendScheduleData.ManagerFlg.MANAGER)
			{
				p2D_Captian_prog.SetActive(false);
				p2D_Captian_top.SetActive(true);
			}
			else
			{
				p2D_Captian_top.SetActive(false);
			}
			pLegendProgress.SetActive(false);
			pStampAll.SetActive(false);


			now = NowState.TOP;
			
			TeamButton.gameObject.SetActive(true);
			ItemButton.gameObject.SetActive(true);


			//　開催していない場合は見せない
			if (CheckEndLegendMission() == true)
			{
				if (InfoData.previous_legend_schedule_id != 0)
				{
					SetLegendTopClose(false);
				}
			}
			else
			{
				//　周回終了時は頭への移動なし
				if ( InfoData.legend_circle_result [InfoData.GetCircleNumber ()].sloat_flag == 2)
				{
					SetLegendTopClose(false);
				}

				// SKILLSLOT済む前はレジェンドの画面表示を下に隠しておく
				if ( InfoData.legend_circle_result [1].entry_viewed != 1 && InfoData.previous_legend_schedule_id != 0)
				{
					SetLegendTopClose(false);
				}
			}

			// Replays the select animation on the top avatar only for a running player-captain
			// schedule whose circle does not have sloat_flag 2.
			if (CheckEndLegendMission() == false && InfoData.legend_circle_result [InfoData.GetCircleNumber ()].sloat_flag != 2 && (legend != null) && pLegendData.manager_flg == (int)LegendScheduleData.ManagerFlg.PLAYER)
			{
				legend.PlayAnimation (PlayerAvatar.AnimationId.C_Select);
			}

			break;

			//-------------------------------------------------------
			
		case NowState.MATCH:
			// 試合前画面へ戻る
			GameStateManager.DeactivateChildren(pLegendProgress.gameObject, true);
			pLegendProgress.SetActive(true);
			
			if (pLegendData.manager_flg == (int)LegendScheduleData.ManagerFlg.MANAGER)
			{
				p2D_Captian_prog.SetActive(true);
			}
			else
			{
				p2D_Captian_prog.SetActive(false);
			}

			pStampAll.SetActive(true);
			pLegendMatch.SetActive(false);
			
			NextButton.gameObject.SetActive(true);
			TeamButton.gameObject.SetActive(true);
			ItemButton.gameObject.SetActive(true);

			if (stage_cnt == 1)
			{
				pBackStage.gameObject.SetActive(false);
			}
			
			if (stage_cnt == Stage_Max)
			{
				pNextStage.gameObject.SetActive(false);

				pGoNext.SetActive(false);

			}
			
			
			if (success_cnt == achivement_number)
			{
				pClear.SetActive(true);
			}
			else
			{
				pClear.SetActive(false);
			}

			// Only the boxes are restored here; the stamps set by the last progress display were
			// not cleared by DeactivateChildren's caller order, so they keep their states.
			SetActiveStampBox(achivement_number);

			now = NowState.PROGRESS;
			break;
		}
		
		// Reached in every case except TOP, which has already started a scene change.
		isPushButton = false;
	}
	
	//--------------------------
	// 次へボタンイベント
	//--------------------------
	public void OnClickNextButton()
	{
		if (isPushButton == true) { return; }

		//NEWSが開いていたら操作を受け付けない
		if(newsView.IsOpen())
		{
			return;
		}

		isPushButton = true;
		
		// TOP opens the progress bar, PROGRESS opens the match panel, and MATCH does nothing; the
		// lock is released at the end in all cases.
		switch (now)
		{
		case NowState.TOP:
			// バーの画面へ移動
			pLegendTop.SetActive(false);

			GameStateManager.DeactivateChildren(pLegendProgress.gameObject, true);
			// 一度消した状態にする
			pLegendProgress.SetActive(true);

			pStampAll.SetActive(true);

			now = NowState.PROGRESS;

			// The select animation plays on legend2, the avatar on the progress panel, under the
			// same conditions Back uses for the top avatar.
			if (CheckEndLegendMission() == false && InfoData.legend_circle_result [InfoData.GetCircleNumber ()].sloat_flag != 2 && (legend2 != null) && pLegendData.manager_flg == (int)LegendScheduleData.ManagerFlg.PLAYER)
			{
				legend2.PlayAnimation (PlayerAvatar.AnimationId.C_Select);
			}

			// 前スケジュールを表示する場合
			if (CheckEndLegendMission())
			{
				p2D_Captian_prog.SetActive(false);

				if (InfoData.previous_legend_schedule_id != 0)
				{
					NextButton.gameObject.SetActive(false);
					NotNextButton.gameObject.SetActive(true);
					
					SetUpPreviosLegendProgressDisplay();

					if (stage_cnt == 1)
					{
						pBackStage.gameObject.SetActive(false);
					}
					
					if (stage_cnt == Stage_Max)
					{
						pNextStage.gameObject.SetActive(false);
						
						pGoNext.SetActive(false);
					}

					if (success_cnt == achivement_number)
					{
						pClear.SetActive(true);
					}
					else
					{
						pClear.SetActive(false);
					}
				}
				else
				{
					// スケジュールがない場合も「次へ」ボタンは表示していない
					NextButton.gameObject.SetActive(false);
					NotNextButton.gameObject.SetActive(true);
				}
			}
			else
			{
				if (pLegendData.manager_flg == (int)LegendScheduleData.ManagerFlg.MANAGER)
				{
					p2D_Captian_top.SetActive(false);
					p2D_Captian_prog.SetActive(true);
				}
				else
				{
					p2D_Captian_top.SetActive(false);
					p2D_Captian_prog.SetActive(false);
				}

				
				// 丸周回終了時は「次へ」ボタンは表示しない
				if ( InfoData.legend_circle_result [InfoData.GetCircleNumber ()].sloat_flag == 2)
				{
					p2D_Captian_prog.SetActive(false);
					NextButton.gameObject.SetActive(false);
					NotNextButton.gameObject.SetActive(true);
				}
				
				// SKILLSLOT済む前はレジェンドの画面表示を下に隠しておく
				if ( InfoData.legend_circle_result [1].entry_viewed != 1 )
				{
					p2D_Captian_prog.SetActive(false);
					NextButton.gameObject.SetActive(false);
					NotNextButton.gameObject.SetActive(true);
				}
				
				// Rebuilds the stamps and texts for stage_cnt (or stage_old while a stamp is
				// pending) and clears isPushButton.
				SetUpLegendProgressDisplay();
				
				TeamButton.gameObject.SetActive(true);
				ItemButton.gameObject.SetActive(true);
				
				if (stage_cnt == 1)
				{
					pBackStage.gameObject.SetActive(false);
				}
				
				if (stage_cnt == Stage_Max)
				{
					pNextStage.gameObject.SetActive(false);

					pGoNext.SetActive(false);
				}
				
				
				if (success_cnt == achivement_number)
				{
					pClear.SetActive(true);
				}
				else
				{
					pClear.SetActive(false);
				}

			}

			break;
			
			//-------------------------------------------------------
			
		case NowState.PROGRESS:
			// 試合画面へ移動
			Debug.LogWarning(now);
			pLegendProgress.SetActive(false);
			Debug.LogWarning(now);
			if (pLegendData.manager_flg == (int)LegendScheduleData.ManagerFlg.MANAGER)
			{
				Debug.LogWarning("1" + now);
				p2D_Captian_prog.SetActive(false);
			}
			

			Debug.LogWarning(now);
			pStampAll.SetActive(false);
			Debug.LogWarning(now);
			pLegendMatch.SetActive(true);
			Debug.LogWarning(now);
			
			//-----------------------------------------------------------------------
			//----------------------------------------
			// マイチーム関連設定
			//----------------------------------------
			SetMyData();
			Debug.LogWarning(now);
			
			// ライバルチーム関連
			SetLegendTeamData(1);
			Debug.LogWarning(now);
			SetGameCostLabel(true);
			Debug.LogWarning(now);
			//-----------------------------------------------------------------------
			
			NextButton.gameObject.SetActive(false);
			Debug.LogWarning(now);
			
			TeamButton.gameObject.SetActive(false);
			Debug.LogWarning(now);
			ItemButton.gameObject.SetActive(false);

			Debug.LogWarning(now);

			now = NowState.MATCH;
			break;
			
			//-------------------------------------------------------
			
		case NowState.MATCH:
			break;
		}
		
		isPushButton = false;
	}

	// レジェンドヘルパー取得
	private void GetLegendHelper()
	{
		// Helpers are requested once per scene instance; on later refreshes the chain stops here
		// and does not reach the user-team request.
		if (isGetHelper)
		{
			return;
		}

		new Network.MessageGetLegendHelpers(this.CallBackGetHelper).Send();
	}

	public bool CallBackGetHelper(Network.Message _message)
	{
		// A null message is treated as a success with no helpers, so the chain continues to the
		// user-team request.
		if (_message != null)
		{
			Network.MessageGetLegendHelpers message = (Network.MessageGetLegendHelpers)_message;

			if (!message.IsSuccess)
			{
				Debug.Log("<color=red>Not Frend Helper</color>");
				// On failure the chain ends here: isGetHelper stays false and isSceneWait keeps
				// its value.
				return false;
			}
			helperList = message.LegendHelperList;

			Debug.Log("<color=lime>Get!! Frend Helper = </color>" + helperList.Count);
		}

		isGetHelper = true;

		GetLegendUserTeam();

		return true;
	}

	// ユーザー情報取得
	private void GetLegendUserTeam()
	{
		// Stored team data is cleared before the request, and the reply stores the new data.
		GameStateManager.SaveLegendTeamData (null);
		new Network.MessageGetLegendUserTeam(CallBackGetLegendUserTeam,OnCallbackErrorDialog).Send();
	}

	public bool CallBackGetLegendUserTeam(Network.Message _message)
	{
		if (_message != null)
		{
			if (!_message.IsSuccess)
			{
				return false;
			}
			
			Network.MessageGetLegendUserTeam message = (Network.MessageGetLegendUserTeam)_message;

			// Level and power are worked out only for a running schedule whose entry was seen.
			if (InfoData.legend_schedule_id != 0 && InfoData.legend_circle_result [1].entry_viewed == 1)
			{
				// A level of 0 on the current circle means none is stored, so one is derived from
				// the player's strongest eleven.
				if (InfoData.legend_circle_result [InfoData.GetCircleNumber ()].legend_level == 0)
				{
					Debug.Log ("<color=cyan>レジェンドレベル判定</color>");
					InfoData.legend_level = LegendLevelsDataManager.GetLegendLevel (GetUserStrongestEleven ());
					Debug.Log ("<color=cyan>InfoData.legend_level = </color>" + InfoData.legend_level);
				}

				pLegendLebel.Text = "Lv " + InfoData.legend_level;

				Debug.Log ("<color=cyan>LegendTeamPower = </color>" + LegendLevelsDataManager.GetLegendPower (InfoData.legend_level));
				
				LegendMissionsData stageData = LegendMissionsDataManager.GetStageData(InfoData.GetNowCircleId(), InfoData.stage_now);
				if(stageData != null)
				{
					Debug.Log ("<color=cyan>adjustment_value = </color>" + stageData.adjustment_value);

					// The legend team's target power is the level's base power plus the stage's
					// adjustment_value. Without stage data the base power is used alone.
					InfoData.TeamPower = LegendLevelsDataManager.GetLegendPower (InfoData.legend_level) + stageData.adjustment_value;
				}
				else
				{
					InfoData.TeamPower = LegendLevelsDataManager.GetLegendPower (InfoData.legend_level);
				}
				Debug.Log ("<color=cyan>InfoData.TeamPower = </color>" + InfoData.TeamPower);
				if (pLegendTeamData != null)
				{
					// correctionValue is the absolute gap between the legend players' own power
					// and the target, and plus_minus records the sign. Example: LegendPlayerPow
					// 5200 against TeamPower 5000 gives correctionValue 200 and plus_minus true;
					// 4800 gives 200 and false.
					if (pLegendTeamData.LegendPlayerPow > InfoData.TeamPower)
					{
						InfoData.correctionValue = pLegendTeamData.LegendPlayerPow - InfoData.TeamPower;
						InfoData.plus_minus = true;
					}
					else if (pLegendTeamData.LegendPlayerPow < InfoData.TeamPower)
					{
						InfoData.correctionValue = InfoData.TeamPower - pLegendTeamData.LegendPlayerPow;
						InfoData.plus_minus = false;
					}
					else
					{
						InfoData.correctionValue = 0;
						InfoData.plus_minus = false;
					}
				}
				// Stored first so SetLegendCorrectionParam and later scenes read the same level
				// and correction.
				GameStateManager.LegendInfo.UpdateData(InfoData);
				pLegendParam.SetLegendCorrectionParam (pLegendTeamData, pLegendData.formation_id);

				Debug.Log ("<color=lime>GetLegendUserTeam</color>");
			}
			GameStateManager.SaveLegendTeamData (message.TeamData);

			if (now == NowState.TOP)
			{
				// 出現演出の確認でSKILLSLOTへの移動か、「ミッション終了ダイアログ」出現可能性のある状態で
				// バーの場合はこの動作は行わない。トップがエントリー前の段階
				if (SlotMoveCheck () == false && EndMissionCheck() == false)
				{
					AppearanceCheck ();
				}
			}
			else
			{
				EndMissionCheck ();
			}
			
			Debug.Log ("<color=lime>MessageAllEnd</color>");
		}


		// isUpdate lets UpdateEndSpan open the end dialog, and clearing isSceneWait lets Update
		// start the stamp. Both happen even when the message was null.
		isUpdate = true;
		isSceneWait = false;
		return true;
	}

	// ミッション設定完了時にダイアログ処理
	public bool EndMissionCheck()
	{
		if (InfoData.legend_schedule_id == 0 )
		{
			// An unviewed result of the previous schedule is reported first; the current
			// schedule's end is checked only when there is none.
			if (InfoData.previous_legend_schedule_id != 0 && InfoData.previous_legend_circle_result [1].result_viewed == 0 )
			{
				EndMissionDialog (InfoData.previous_legend_schedule_id);
				return true;
			}
		}
		else
		{
			if (InfoData.previous_legend_schedule_id != 0 && InfoData.previous_legend_circle_result [1].result_viewed == 0 )
			{
				EndMissionDialog (InfoData.previous_legend_schedule_id);
				return true;
			}
			// The current schedule ends when its current circle has sloat_flag 2 and the circle-1
			// result has not been viewed.
			if (InfoData.legend_circle_result [InfoData.GetCircleNumber ()].sloat_flag == 2 && InfoData.legend_circle_result [1].result_viewed == 0 )
			{
				EndMissionDialog (InfoData.legend_schedule_id);
				return true;
			}
		}
		return false;
	}

	public void GetItemDialog()
	{
		// f_DialogOk stays true after this dialog opens, and CallBackSlot clears it when no slot
		// follows.
		if (f_DialogOk == false)
		{
			GameObject unit = Resources.Load("LegendMission/LegendDialog") as GameObject;
			GameObject obj	= Instantiate( unit ) as GameObject;
			
			string message = "LEGEND_MESSAGE_GET_PRIZE";
			LegendDialog dialog = obj.GetComponent<LegendDialog>();
			
			LegendMissionsData prize = null;
			ItemData item = null;

			// After a sloat_flag 1 circle the prize comes from the snapshot's circle, otherwise
			// from the current one. In both cases stage_old is the mission number.
			if (CheckCircleSlotFlag () == true)
			{
				prize = LegendMissionsDataManager.GetStageData(InfoData.previous_mission.legend_circle_id, stage_old);
			}
			else
			{
				prize = LegendMissionsDataManager.GetStageData(InfoData.GetNowCircleId(), stage_old);
			}
			
			if(prize != null)
			{
				item = ItemDataManager.Get (prize.item_id);
				// Item ids 6 and 16 use the PRIZE2 text; all others use the default text. Both
				// texts are formatted with the item name and the prize count.
				switch (item.id)
				{
				case 6:
				case 16:
					message = "LEGEND_MESSAGE_GET_PRIZE2";
					break;
					
				default:
					message = "LEGEND_MESSAGE_GET_PRIZE";
					break;
				}
				
				
				message = string.Format(LegendTextDataManager.Change(message), item.name, prize.cnt);
			}
			
			// When no stage data is found, the key string itself is shown, because
			// LegendTextDataManager.Change is applied only inside the prize branch.
			dialog.setTextLabel(message);
			dialog.setCallBack( CallBackSlot );
			dialog.ELegendDialogCallBackType = eLegendDialogCallBackType.SKILLSLOT;
			dialog.ELegendDialogButtonType = eLegendDialogButtonType.OK;

			// Clearing the local references lets UnloadUnusedAssets free the loaded prefab while
			// the instance stays alive.
			unit = null;
			obj = null;
			dialog = null;
			Resources.UnloadUnusedAssets();
			
			f_DialogOk = true;
		}
	}
	

	public void CallBackSlot()
	{
		// スロットを引けるかチェック
		if ( CheckSlotFlag() == true )
		{
			// スロットが引ける場合
			Debug.Log ("スロットが引ける時.");

			f_DialogOk = true;

			GameObject unit = Resources.Load("LegendMission/LegendDialog") as GameObject;
			GameObject obj	= Instantiate( unit ) as GameObject;
			
			string message = LegendTextDataManager.Change("C_LEGEND_GOTO_SLOT");
			LegendDialog dialog = obj.GetComponent<LegendDialog>();
			
			dialog.setTextLabel(message);
			dialog.setCallBack( GoToSlot );
			dialog.ELegendDialogCallBackType = eLegendDialogCallBackType.SKILLSLOT;
			dialog.ELegendDialogButtonType = eLegendDialogButtonType.OK;
			
			unit = null;
			obj = null;
			dialog = null;
			Resources.UnloadUnusedAssets();
		}
		else
		{
			// スロットが引けない場合
			Debug.Log ("スロットが引けない時.");

			// レジェンドスケジュールが終了していない場合に進行し、
			// 次のステージを表示する。
			if (InfoData.legend_schedule_id != 0 && stage_cnt < Stage_Max)
			{
				stage_cnt ++;
				
				if (!pBackStage.gameObject.activeSelf)
				{
					pBackStage.gameObject.SetActive(true);
				}
				
				if (stage_cnt == Stage_Max)
				{
					pNextStage.gameObject.SetActive(false);

					pGoNext.SetActive(false);
				}

				SetUpLegendProgressDisplay();
			}
			
			// Both locks are released here because no further dialog follows on this path.
			isPushButton = false;
			f_DialogOk = false;
		}
	}

	/// <summary>
	/// Returns whether the slot dialog was opened, so CallBackGetLegendUserTeam can skip the end
	/// and entry checks.
	/// </summary>
	public bool SlotMoveCheck()
	{
		// スロットを引けるかチェック
		if ( CheckSlotFlag() == true )
		{
			f_DialogOk = true;

			// スロットが引ける場合

			GameObject unit = Resources.Load("LegendMission/LegendDialog") as GameObject;
			GameObject obj	= Instantiate( unit ) as GameObject;
			
			string message = LegendTextDataManager.Change("C_LEGEND_GOTO_SLOT");
			LegendDialog dialog = obj.GetComponent<LegendDialog>();
			
			dialog.setTextLabel(message);
			dialog.setCallBack( GoToSlot );
			dialog.ELegendDialogCallBackType = eLegendDialogCallBackType.SKILLSLOT;
			dialog.ELegendDialogButtonType = eLegendDialogButtonType.OK;

			unit = null;
			obj = null;
			dialog = null;
			Resources.UnloadUnusedAssets();

			return true;
		}
		else
		{
			// No slot: dialog and button locks are cleared so later checks can open their dialogs.
			isPushButton = false;
			f_DialogOk = false;

			return false;
		}
	}

	public void GoToSlot()
	{
		// The stage marker is reset to 1 before leaving, so the stamp logic does not use a stage
		// from before the slot.
		InfoData.stage_old = 1;
		GameStateManager.GotoScene(GameScene.LegendSkillSlot, false);
	}

	public bool CheckSlotFlag()
	{
		// Without info there is nothing to draw; the null check keeps the loops below from
		// running.
		if (InfoData == null)
		{
			return false;
		}

		// 終了したスケジュールの旨のスロット
		if (InfoData.previous_legend_schedule_id != 0)
		{
			if (EndSlodtCheck() == true)
			{
				Debug.Log("<color=lime>SLOT</color>");
				return true;
			}

			else if (InfoData.legend_schedule_id != 0 && circle_cnt >= 1)
			{
				// circleが変わっていたらSLOTを引く
				for(int num = 1; num <= InfoData.GetCircleNumber(); num ++)
				{
					if (InfoData.legend_circle_result [num].sloat_flag == 1)
					{
						Debug.Log("<color=lime>SLOT</color>");
						return true;
					}
				}

				Debug.Log ("<color=lime>NO SLOT</color>");
				return false;
			}
		}
		else
		{
			// With no previous schedule only the current circles are scanned; with no running
			// schedule the result is false.
			if (InfoData.legend_schedule_id != 0 && circle_cnt >= 1)
			{
				for(int num = 1; num <= InfoData.GetCircleNumber(); num ++)
				{
					if ( InfoData.legend_circle_result [num].sloat_flag == 1)
					{
						Debug.Log("<color=yellow>SLOT</color>");
						return true;
					}
				}
				Debug.Log("<color=yellow>NO SLOT</color>");
				return false;
			}
		}
		return false;
	}

	public bool EndSlodtCheck()
	{
		if (InfoData.previous_legend_schedule_id != 0)
		{
			// Circle entries are numbered from 1, so the loop runs from 1 to GetPreCircleNumber
			// inclusive. For example, 3 circles check indexes 1, 2 and 3.
			if (InfoData.GetPreCircleNumber() > 1)
			{
				for (int num = 1 ; num < InfoData.GetPreCircleNumber() + 1 ; num ++)
				{
					Debug.Log ("<color=lime>Num = </color>" + num);
					Debug.Log ("<color=lime>previous_legend_circle_result.sloat_flag = </color>" + InfoData.previous_legend_circle_result[num].sloat_flag);
					
					if ( InfoData.previous_legend_circle_result[num].sloat_flag == 1)
					{
						return true;
					}
				}
			}
			else if (InfoData.GetPreCircleNumber() == 1)
			{
				Debug.Log("<color=lime>pre_circle_now = </color>" + InfoData.GetPreCircleNumber());
				Debug.Log ("<color=lime>previous_legend_circle_result.sloat_flag = </color>" + InfoData.previous_legend_circle_result[InfoData.GetPreCircleNumber()].sloat_flag);
				
				if ( InfoData.previous_legend_circle_result[1].sloat_flag == 1)
				{
					return true;
				}
			}
			else
			{
				// A previous circle count below 1 means there are no circles to check.
				Debug.Log("<color=lime>Previous NO SLOT</color>");
				return false;
			}
		}

		Debug.Log("<color=lime>Previous NO SLOT</color>");
		return false;
	}

	public bool CheckCircleSlotFlag()
	{
		Debug.Log ("InfoData.legend_circle_result.Count = " + InfoData.legend_circle_result.Count );
		// Checks circles 1 to GetCircleNumber for sloat_flag 1. The check after the loop covers
		// the single-circle case on index 1 directly.
		for (int num = 1 ; num < InfoData.GetCircleNumber() + 1 ; num ++)
		{
			Debug.Log ("InfoData.legend_circle_result" +  num + ":" + InfoData.legend_circle_result[num].sloat_flag );

			if (InfoData.legend_circle_result[num].sloat_flag == 1)
			{
				return true;
			}
		}

		Debug.Log ("InfoData.legend_circle_result" + 1 + ":" + InfoData.legend_circle_result[1].sloat_flag );
		if ( InfoData.GetCircleNumber () == 1 && InfoData.legend_circle_result[1].sloat_flag == 1)
		{
			return true;
		}
		return false;
	}

	// 終了ダイアログ.
	public void EndMissionDialog(int _id)
	{
		if (f_DialogOk == false)
		{
			// Blocked while the result screen is open; because f_DialogOk is still false,
			// UpdateEndSpan or a later check can open it afterwards.
			if (isOpenResult)
			{
				return;
			}

			Debug.Log ("<color=lime>EndMissionDialog!!</color>");

			LegendScheduleData id_schedule = LegendScheduleDataManager.Get (_id);
			int captain_id = id_schedule.captain_id;
			PcFootballerData captain = PcFootballerDataManager.GetPcFootBaller (captain_id);

			GameObject unit = Resources.Load("LegendMission/LegendDialog") as GameObject;
			GameObject obj	= Instantiate( unit ) as GameObject;
			
			string message;

			// A manager_flg of 0 names the captain footballer; any other value uses the schedule's
			// manager name.
			if (id_schedule.manager_flg == 0)
			{
				message   = string.Format(LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_END"), captain.name);
			}
			else
			{
				message   = string.Format(LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_END"), id_schedule.manager_name);
			}
			
			LegendDialog dialog = obj.GetComponent<LegendDialog>();
			
			dialog.setTextLabel(message);
			dialog.setCallBack( CallBackEndMission );
			dialog.ELegendDialogCallBackType = eLegendDialogCallBackType.RESULT;
			dialog.ELegendDialogButtonType = eLegendDialogButtonType.OK;
			
			unit = null;
			obj = null;
			dialog = null;
			Resources.UnloadUnusedAssets();
			
			// The end dialog stops the blink; its OK callback returns to the top scene.
			GameStateManager.SetBlinkLegendMission(false);
			
			f_DialogOk = true;
		}
	}

	public void CallBackEndMission()
	{
		GameStateManager.GotoScene(GameScene.Top, false);
	}

	public void AppearanceCheck()
	{
		// Only a running schedule can play the entry animation.
		if (InfoData.legend_schedule_id != 0)
		{
			LegendScheduleData scheduleData = LegendScheduleDataManager.Get (InfoData.legend_schedule_id);

			// データが無いのに演出オブジェクトが表示されていた場合は消しておく
			if( scheduleData == null )
			{
				// Destroys an animation object left from an earlier call when the schedule data
				// cannot be found.
				if( m_appearanceLegendObj != null )
				{
					Destroy( m_appearanceLegendObj.gameObject );
					m_appearanceLegendObj = null;
				}
				return;
			}

			// The animation plays only while GetTimeSpanFromEnd for the current time is negative,
			// and only until the entry has been viewed.
			if ( scheduleData.GetTimeSpanFromEnd(DateTime.Now).TotalSeconds < 0.0)
			{
				if (InfoData.legend_circle_result[1].entry_viewed == 0)
				{
					m_appearanceLegendObj = Instantiate( m_appearanceLegendPrefab ) as CLegendAppearanceScene;

					if ( m_appearanceLegendObj != null )
					{
						if( scheduleData != null )
						{
							m_appearanceLegendObj.createLegendPlayerModel ( scheduleData );
							
							m_appearanceLegendObj.changeLightActive(false);
							GameStateManager.SetBlinkLegendMission(true);
							
							// When the rotation finishes, OnEndAppearanceLegend reveals the legend
							// and opens the entry dialog.
							m_appearanceLegendObj.starteEngineRotation ( new CLegendAppearanceScene._callBack(OnEndAppearanceLegend) );
						}
						else if( m_appearanceLegendObj != null )
						{
							Destroy( m_appearanceLegendObj.gameObject );
							m_appearanceLegendObj = null;
						}
					}
				}
				Resources.UnloadUnusedAssets();
			}
		}
	}

	void OnEndAppearanceLegend( int in_index , LegendScheduleData in_scheduleData)
	{
		// Reveals what SetLegendTopClose hid and runs the same setup as the running branch of
		// LegendSceneInit, so the panels match an entered schedule.
		pLock_Advent.transform.Find("LockMessage").gameObject.SetActive(false);
		pLock_Advent.renderer.material.mainTexture = pTexLockAdvent[1];
		GameStateManager.SetBlinkLegendMission(true);
		
		// レジェンドの下に見えないようにしていた分の表示
		if (in_scheduleData.manager_flg == 0)
		{
			legend.SetVisible(true);
		}
		else
		{
			p2D_Captian_top.SetActive(true);
		}
		NextButton.gameObject.SetActive(true);
		NotNextButton.gameObject.SetActive(false);
		
		pLegendName.SetVisible(true);
		pLegendLebel.SetVisible(true);
		pLegendAdvent.SetVisible(true);
		pSkills[0].SetVisible(true);
		pSkills[1].SetVisible(true);
		pSkills[2].SetVisible(true);
		
		stage_cnt = InfoData.stage_now;
		stage_old = InfoData.stage_old;
		circle_cnt = InfoData.GetCircleNumber();
		Stage_Max = LegendMissionsDataManager.GetStageCnt(InfoData.GetNowCircleId());

		OwnedFootballers = GameStateManager.OwnedFootballerData.Value;

		pLegendData = LegendScheduleDataManager.GetData(InfoData.legend_schedule_id);

		pCirclesData = LegendCirclesDataManager.GetData (InfoData.GetNowCircleId());
		needGameCost = pCirclesData.legend_point_cost;

		pLegendData.AfterSetup ();
		pLegendData.SetUpLegendClubData (pLegendTeamData);
		pLegendTeamData.GetLegendCorrection ();

		SetUpLegendTopDisplay();
		SetUpLegendProgressDisplay();
		
		string name = string.Empty;
		
		if (in_scheduleData.manager_flg == 0)
		{
			PcFootballerData legendCaptain = PcFootballerDataManager.GetPcFootBaller (in_scheduleData.captain_id);
			
			// Without captain data the method returns before the entry dialog, leaving the panels
			// revealed but LegendCallBack not called.
			if (legendCaptain == null)
			{
				return;
			}
			
			name = legendCaptain.name;
		}
		else
		{
			name = in_scheduleData.manager_name;
		}
		
		string message = string.Format(LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_START"), name);
		
		GameObject unit = Resources.Load("LegendMission/LegendDialog") as GameObject;
		GameObject obj	= Instantiate( unit ) as GameObject;
		
		LegendDialog dialog = obj.GetComponent<LegendDialog>();
		dialog.setTextLabel(message);
		// LegendCallBack computes the legend level and power once the player confirms the entry.
		dialog.setCallBack( LegendCallBack );
		dialog.ELegendDialogButtonType = eLegendDialogButtonType.OK;
		dialog.ELegendDialogCallBackType = eLegendDialogCallBackType.ENTRY;

		unit = null;
		obj = null;
		dialog = null;
		
		Resources.UnloadUnusedAssets();
	}

	public void LegendCallBack()
	{
		// The value is reread from GameStateManager in case the dialog flow updated it. The level
		// and correction steps below match CallBackGetLegendUserTeam.
		InfoData = GameStateManager.LegendInfo.Value;

		if (InfoData.legend_circle_result [InfoData.GetCircleNumber ()].legend_level == 0)
		{
			Debug.Log ("<color=cyan>レジェンドレベル判定</color>");
			InfoData.legend_level = LegendLevelsDataManager.GetLegendLevel (GetUserStrongestEleven ());
			Debug.Log ("<color=cyan>InfoData.legend_level = </color>" + InfoData.legend_level);
		}

		pLegendLebel.Text = "Lv " + InfoData.legend_level;
		
		LegendMissionsData stageData = LegendMissionsDataManager.GetStageData(InfoData.GetNowCircleId(), InfoData.stage_now);
		if(stageData != null)
		{
			InfoData.TeamPower = LegendLevelsDataManager.GetLegendPower (InfoData.legend_level) + stageData.adjustment_value;
		}
		else
		{
			InfoData.TeamPower = LegendLevelsDataManager.GetLegendPower (InfoData.legend_level);
		}
		if (pLegendTeamData != null)
		{
			if (pLegendTeamData.LegendPlayerPow > InfoData.TeamPower)
			{
				InfoData.correctionValue = pLegendTeamData.LegendPlayerPow - InfoData.TeamPower;
				InfoData.plus_minus = true;
			}
			else if (pLegendTeamData.LegendPlayerPow < InfoData.TeamPower)
			{
				InfoData.correctionValue = InfoData.TeamPower - pLegendTeamData.LegendPlayerPow;
				InfoData.plus_minus = false;
			}
			else
			{
				InfoData.correctionValue = 0;
				InfoData.plus_minus = false;
			}
		}
		GameStateManager.LegendInfo.UpdateData(InfoData);
		pLegendParam.SetLegendCorrectionParam (pLegendTeamData, pLegendData.formation_id);
		
		Debug.Log ("<color=cyan>Success! LegendApperad</color>");
	}

	//-----------------------------------------
	//	レジェンド無効表示
	//-----------------------------------------
	public void SetLegendTopClose(bool _flg)
	{
		// Locks the top panel by showing the lock message and texture and hiding the avatar, names
		// and skills; _flg chooses which Next button shows.
		pLock_Advent.transform.Find("LockMessage").gameObject.SetActive(true);
		pLock_Advent.renderer.material.mainTexture = pTexLockAdvent[0];

		legend.SetVisible(false);
		// Uses whatever pLegendData currently refers to, so on the first call it is the schedule
		// assigned before LegendSceneInit runs.
		if (pLegendData.manager_flg == (int)LegendScheduleData.ManagerFlg.MANAGER)
		{
			p2D_Captian_top.SetActive(false);
		}

		pLegendName.SetVisible(false);
		pLegendLebel.SetVisible(false);
		pLegendAdvent.SetVisible(false);
		pSkills[0].SetVisible(false);
		pSkills[1].SetVisible(false);
		pSkills[2].SetVisible(false);
	
		// While the result screen is open the buttons are left as LegendSceneInit set them.
		if (!isOpenResult)
		{
			if (_flg)
			{
				NextButton.gameObject.SetActive(false);
				NotNextButton.gameObject.SetActive(true);
			}
			else
			{
				NextButton.gameObject.SetActive(true);
				NotNextButton.gameObject.SetActive(false);
			}
		}
	}
	
	//--------------------------
	// フレンドタブボタンイベント
	//--------------------------
	public void OnClickFriendTab()
	{
		if (isPushButton == true) { return; }

		//NEWSが開いていたら操作を受け付けない
		if(newsView.IsOpen())
		{
			return;
		}

		isPushButton = true;
		
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);

		// The tab materials are swapped before the scene change so the chosen tab appears selected
		// during the transition. isPushButton is not cleared because the scene is left.
		pFriendTab.renderer.sharedMaterial = pTabMat[0];
		pMissionTab.renderer.sharedMaterial = pTabMat[2];

		GameStateManager.CurrentLegendMissionTabType =  GameStateManager.LegendMissionTabType.FRIENDSELECT;
		
		GameStateManager.GotoScene(GameScene.LegendFriendSelect, false);
	}
	
	
	//--------------------------
	// リーチタブボタンイベント
	//--------------------------
	public void OnClickDispatchTab()
	{
		if (isPushButton == true) { return; }

		//NEWSが開いていたら操作を受け付けない
		if(newsView.IsOpen())
		{
			return;
		}

		isPushButton = true;
		
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);

		pDispatchTab.renderer.sharedMaterial = pTabMat[1];
		pMissionTab.renderer.sharedMaterial = pTabMat[2];
		
		// Both tabs open the same scene, and CurrentLegendMissionTabType tells it which view to
		// show.
		GameStateManager.CurrentLegendMissionTabType =  GameStateManager.LegendMissionTabType.DISPATCH;
		GameStateManager.GotoScene(GameScene.LegendFriendSelect, false);
	}

	public void SetUpLegendTopDisplay ()
	{
		SetUpLegendCaptain();
		
		UpdateEndSpan();
		
		// Each of the three skill labels shows the matching circle skill, or is blank when that
		// skill id is 0.
		SetUpSkillName(pSkills[0], pCirclesData.skill_id1);
		SetUpSkillName(pSkills[1], pCirclesData.skill_id2);
		SetUpSkillName(pSkills[2], pCirclesData.skill_id3);
	}
	
	public void UpdateEndSpan()
	{
		TimeSpan span;
		// End time is end_at shifted by the stored TIME_DIFFERENCE, minus the local clock. The
		// PlayerPrefs value must parse as a TimeSpan.
		span = DateTime.Parse(pLegendData.end_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE"))) - DateTime.Now;

		if ( span.TotalMinutes > 0.0 )
		{
			// Hours include whole days. Example: 1 day, 3 hours, 5 minutes and 9 seconds left
			// formats as 27, 5 and 9.
			pBarEndSpan.Text = string.Format(LegendTextDataManager.Change("RETURN_LEGEND"), span.Hours + (span.Days * 24), span.Minutes, span.Seconds);
		}
		// 正常処理の為に消しとく
		else if (span.TotalMinutes <= 0.0 && InfoData.legend_schedule_id != 0 && isUpdate == true)
		{
			EndMissionDialog(InfoData.legend_schedule_id);
		}
	}
	
	public void ReturnTop()
	{
		GameStateManager.GotoScene(GameScene.Top, false);
	}
	
	public void SetUpLegendCaptain()
	{
		PcFootballerData captain = PcFootballerDataManager.GetPcFootBaller(pLegendData.captain_id);

		if (pLegendData.manager_flg == (int)LegendScheduleData.ManagerFlg.PLAYER)
		{
			// キャプテンがキーパーかどうか
			if (pLegendTeamData.footballer_id_keeper == pLegendData.captain_id)
			{
				uniform = pLegendData.keeper_uniform;
			}
			else
			{
				uniform = pLegendData.field_uniform;
			}

			SetUpLegendAvater(pLegendData.captain_id);

			pLegendName.Text = captain.name;
			pLegendAdvent.text = string.Format(LegendTextDataManager.Change("LEGEND_CHARENGE_NAME"), captain.name);
		}
		else
		{
			// Manager schedules show the 2D captain and use the manager name in both labels.
			p2D_Captian_top.SetActive(true);
			pLegendName.text = pLegendData.manager_name;
			pLegendAdvent.text = string.Format(LegendTextDataManager.Change("LEGEND_CHARENGE_NAME"), pLegendData.manager_name);
		}

	}
	
	// キャプテン３Dモデル
	public void SetUpLegendAvater(int footballer_id)
	{
		// Missing footballer data leaves both avatars unchanged.
		PcFootballerData person = PcFootballerDataManager.GetPcFootBaller(footballer_id);

		if (person != null)
		{
			Debug.Log ("<color=lime>footballer_id = </color>" + footballer_id);			
			Debug.Log ("<color=lime>person start</color>" + footballer_id);
			// Both avatars get the person, then the uniform, before Generate, so the built models
			// use this captain and uniform.
			legend.Infomation.SetInfomation(person.person);
			
			legend2.Infomation.SetInfomation(person.person);

			Debug.Log ("<color=lime>uniform start</color>" + footballer_id);
			legend.Infomation.SetInfomation(uniform);
			
			legend2.Infomation.SetInfomation(uniform);
			legend.Generate();
			
			legend2.Generate();
			
			legend.PlayAnimation(PlayerAvatar.AnimationId.C_Select);
			legend2.PlayAnimation(PlayerAvatar.AnimationId.C_Select);
		}
	}
	
	public void SetUpSkillName(Label skill, int skill_id)
	{
		SkillData skillFixed = null;
		
		if (skill_id != 0)
		{
			// A non-zero id must exist in SkillDataManager because its name is read right away.
			skillFixed = SkillDataManager.Get(skill_id);
			skill.Text = skillFixed.name;
		}
		else
		{
			skill.Text = string.Empty;
		}
	}

	// チーム編成ボタンイベント
	public void OnClickTeamSignUpButton()
	{
		if (isPushButton == true) { return; }

		//NEWSが開いていたら操作を受け付けない
		if(newsView.IsOpen())
		{
			return;
		}

		isPushButton = true;
		
		// The flag tells the deck flow it was opened for the legend team; the blank level then
		// carries the transition.
		GameStateManager.IsLegendDeck = true;
		
		GameStateManager.LoadLevelAndEffect("Blank");
	}

	public void OnClickItemButton()
	{
		if (isPushButton == true) { return; }

		//NEWSが開いていたら操作を受け付けない
		if(newsView.IsOpen())
		{
			return;
		}

		DialogManager dialog = DialogManager.Instance;

		UserData user = GameStateManager.UserData.Value;
		if (user == null)
		{
			return;
		}

		// Set only after the user check, so a missing user leaves buttons usable.
		isPushButton = true;
		
		// MP満タンの場合
		if (user.legend_point == user.max_legend_point)
		{
			dialog.CallAppliDialog(LegendTextDataManager.Change ("LEGEND_MESSAGE_NOT_NEED_HEAL_COST"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, (Dialog dlg, int result) =>
			{
				isPushButton = false;
			});
			return;
		}
		else
		{
			// Picks the heal item to use. If one is owned the player is sent to the inventory;
			// otherwise the access is recorded and the player is sent to the shop with the same
			// id.
			int item_id = getHealItem();
			Debug.Log("<color=lime>item_id=</color>" + item_id);
			if (GameStateManager.HaveItemStack(item_id) > 0)
			{
				dialog.CallAppliDialog(LegendTextDataManager.Change ("LEGEND_MESSAGE_CONFIRM_USE_ITEM"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, (Dialog dlg, int result) =>
				{
					if (result == 1)
					{
						GameStateManager.GotoSceneFromMenuBar (GameScene.Inventory, item_id);
					}
					else
					{
						isPushButton = false;
					}
				});
			}
			else
			{
				dialog.CallAppliDialog(LegendTextDataManager.Change ("LEGEND_MESSAGE_CONFIRM_BUY_ITEM"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, (Dialog dlg, int result) =>
				{
					if (result == 1)
					{
						new Network.MessageSaveAccessHistory(1, 15, (Network.Message _message) =>
						{
							if (!_message.IsSuccess)
							{
								return false;
							}
							
							// The shop opens only after the access record succeeds. On failure the
							// callback returns false and the scene stays.
							GameStateManager.GotoSceneFromMenuBar (GameScene.Shop, item_id);
							return true;
						}).Send ();
					}
					else
					{
						isPushButton = false;
					}
				});
			}
		}
	}

	private int getHealItem()
	{
		// The constant item id is the fallback when no item of the heal category is owned.
		int item_id = GameConstantDataManager.Get("HEAL_ITEM_LEGEND_POINT").intValue;
		int category_id = GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_LEGEND_POINT").intValue;
		int have_item_stack = 0;
		int max = ItemDataManager.GetItemCountFromCategoryID((ItemCategoryId)category_id);
		List<AutoUseHealItem> autoUseItem = new List<AutoUseHealItem>();

		// 所持している回復アイテムを集める
		for (int i = 0; i < max; i++)
		{
			ItemData item = ItemDataManager.GetItemFromCategoryID((ItemCategoryId)category_id, i);
			if (item != null)
			{
				have_item_stack = GameStateManager.HaveItemStack(item.id);
				
				if (have_item_stack > 0)
				{
					autoUseItem.Add(new AutoUseHealItem(item.id, item.can_gift));
					
				}
			}
		}

		if(autoUseItem.Count > 0)
		{
			item_id = autoUseItem[0].nItemID;
			int nCanGift = autoUseItem[0].nCanGift;
			// Keeps the owned item with the lowest can_gift, and the earliest on ties. Example: A
			// with 1 and B with 0 gives B.
			for(int i = 0 ; i < autoUseItem.Count ; i++)
			{
				if(nCanGift > autoUseItem[i].nCanGift)
				{
					nCanGift = autoUseItem[i].nCanGift;
					item_id = autoUseItem[i].nItemID;
				}
			}
		}
		autoUseItem.Clear();
		return item_id;
	}

	/// <summary>
	/// Pair of item id and can_gift used only while getHealItem chooses an item.
	/// </summary>
	private class AutoUseHealItem
	{
		public int nItemID;
		public int nCanGift;
		public AutoUseHealItem(int _nItemID, int _nCanGift)
		{
			nItemID = _nItemID;
			nCanGift = _nCanGift;
		}
	}

	public void OnClickHelpButton()
	{
		Debug.Log ("<color=lime>Help!!</color>");
		
		// The help page opens in the same news view, so it is skipped when that view is already
		// open.
		if (newsView.IsOpen())
		{
			return;
		}
		
		string url = Settings.Instance.Current.LEGEND_URL;

		newsView.Open(url);

	}

	//BAR用の挑戦時の情報引き継ぎ
	public void SetUpPreviousProgressDisplay()
	{
		LegendMissionsData	prize = null;
		ItemData			item  = null;

		// Built from the pre-match snapshot instead of live results, used when a circle has
		// sloat_flag 1.
		int ms_number = InfoData.previous_mission.mission_number;

		prize = LegendMissionsDataManager.GetStageData(InfoData.previous_mission.legend_circle_id, ms_number);
		
		if(prize != null)
		{
			item = ItemDataManager.Get (prize.item_id);
			achivement_number = prize.achivement_number; 
			// Clamped to 1..5 because the stamp arrays have five slots and the reward icon is
			// placed at index achivement_number minus 1.
			if (achivement_number < 1)
			{
				// Expection
				achivement_number = 1;
			}
			else if (achivement_number > 5)
			{
				// Expection
				achivement_number = 5;
			}
		}

		success_cnt = InfoData.previous_mission.success_cnt;
		
		// 一度アイコンを消しとく
		for (int i = 0; i < 5; i++)
		{
			pStamp[i].SetActive(false);
			pStampBox[i].SetActive(false);
			pStampBoxOff[i].SetActive(true);
		}
		
		if (prize != null)
		{
			for (int j = 0; j < achivement_number; j++)
			{
				pStampBox[j].SetActive(true);
				pStampBoxOff[j].SetActive(false);
			}
			SetUpItemReward (prize.cnt);
			
			// The reward icon moves to the x of the last required box, keeping its own y and z.
			pItem.transform.position = new Vector3(pStampBox[achivement_number-1].transform.position.x, pItem.transform.position.y, pItem.transform.position.z);
		}
		
		for (int i = 0; i < success_cnt; i++)
		{
			// 達成ステージの記録
			pStamp[i].SetActive(true);
		}
		
		if (prize != null)
		{
			pMissionName[0].Text = GetMissionText(prize.mission_type_id1);
			pMissionName[1].Text = GetMissionText(prize.mission_type_id2);
			pMissionName[2].Text = GetMissionText(prize.mission_type_id3);
			pMissionName[3].Text = GetMissionText(prize.mission_type_id4);
		}
		
		pLegendTitle.Text  = pLegendData.description;
		// The difficulty shows the snapshot's circle number, and the stage label shows mission
		// number out of Stage_Max.
		pDifficulty.Text   = string.Format(LegendTextDataManager.Change("C_LEGEND_DIFFICULITY"), InfoData.previous_mission.circle_number);
		pComplete.Text	= LegendTextDataManager.Change("C_LEGEND_MISSION_CONDITIONS");
		pStageNum.Text	   = string.Format(LegendTextDataManager.Change("LEGEND_MISSION_NUMBER"), ms_number, Stage_Max);
		
		if (item != null)
		{
			Texture texture = item.LoadIcon();
			pItem.renderer.material.mainTexture = texture;
			texture = null;
		}
	}

	public void SetUpLegendProgressDisplay()
	{
		// 次へボタンでみれるようにしたレジェンドミッション情報
		LegendMissionsData	prize = null;
		ItemData			item  = null;

		int ms_number = 1;
		
		// While a stamp is pending the bar shows the stage just played instead of the browsed one.
		if (InfoData.f_stamp == true)
		{
			Debug.Log ("<color=magenta>stage_old = </color>" + stage_old);
			ms_number = stage_old;
		}
		else
		{
			ms_number = stage_cnt;
		}

		prize = LegendMissionsDataManager.GetStageData(InfoData.GetNowCircleId(), ms_number);
		if(prize != null)
		{
			item = ItemDataManager.Get(prize.item_id);
			achivement_number = prize.achivement_number; 
			if (achivement_number < 1)
			{
				// Expection
				achivement_number = 1;
			}
			else if (achivement_number > 5)
			{
				// Expection
				achivement_number = 5;
			}
		}
		// Stages beyond stage_now have not been reached and show no stamps; reached stages read
		// success_cnt from legend_mission_result by mission number.
		if (ms_number > InfoData.stage_now)
		{
			success_cnt = 0;
		}
		else
		{
			success_cnt = InfoData.legend_mission_result[ms_number].success_cnt;
		}

		// While the stamp animation is due, one success is held back so the animation adds the
		// last stamp. Example: a stored 2 shows 1 stamp until the animation lights the second.
		if (stmp_flag == true)
		{
			// しるし演出中に画面遷移した場合
			Debug.Log ("<color=magenta>削減</color>");

			success_cnt --;
		}
		
		// 一度アイコンを消しとく
		for (int i = 0; i < 5; i++)
		{
			pStamp[i].SetActive(false);
			pStampBox[i].SetActive(false);
			pStampBoxOff[i].SetActive(true);
		}
		
		if (prize != null)
		{
			for (int j = 0; j < achivement_number; j++)
			{
				pStampBox[j].SetActive(true);
				pStampBoxOff[j].SetActive(false);
			}
			SetUpItemReward(prize.cnt);
			
			// The reward icon sits above the last required box. Example: achivement_number 3 uses
			// the x of pStampBox[2].
			pItem.transform.position = new Vector3(pStampBox[achivement_number-1].transform.position.x, pItem.transform.position.y, pItem.transform.position.z);
		}
		
		for (int i = 0; i < success_cnt; i++)
		{
			// 達成ステージの記録
			Debug.Log ("success_cnt" + success_cnt);			
			pStamp[i].SetActive(true);
		}
		
		if (prize != null)
		{
			Debug.Log ("<color=cyan>pMissionData.mission_type_id1 = </color>" + prize.mission_type_id1);
			Debug.Log ("<color=cyan>pMissionData.mission_type_id2 = </color>" + prize.mission_type_id2);
			Debug.Log ("<color=cyan>pMissionData.mission_type_id3 = </color>" + prize.mission_type_id3);
			Debug.Log ("<color=cyan>pMissionData.mission_type_id4 = </color>" + prize.mission_type_id4);
			pMissionName[0].Text = GetMissionText(prize.mission_type_id1);
			pMissionName[1].Text = GetMissionText(prize.mission_type_id2);
			pMissionName[2].Text = GetMissionText(prize.mission_type_id3);
			pMissionName[3].Text = GetMissionText(prize.mission_type_id4);
		}
		
		if (success_cnt == achivement_number)
		{
			// クリア画像
			pClear.SetActive(true);
		}
		else
		{
			pClear.SetActive(false);
		}
		
		pLegendSpeech.Text = LegendTextDataManager.Change("LEGEND_SPEECH_1");
		pLegendTitle.Text  = pLegendData.description;
		pDifficulty.Text   = string.Format(LegendTextDataManager.Change("C_LEGEND_DIFFICULITY"), InfoData.GetCircleNumber());
		pComplete.Text     = LegendTextDataManager.Change("C_LEGEND_MISSION_CONDITIONS");
		pStageNum.Text	   = string.Format(LegendTextDataManager.Change("LEGEND_MISSION_NUMBER"), ms_number, Stage_Max);
		
		// On stage 1 the back arrow is hidden here, because the callers do not all check it.
		if (ms_number == 1)
		{
			// プログレスバーから「次へボタンの確認は行っていないため表示、非表示の設定
			pBackStage.gameObject.SetActive(false);
		}

		if (item != null)
		{
			Texture texture = item.LoadIcon();
			pItem.renderer.material.mainTexture = texture;
			texture = null;
		}

		// Every progress rebuild ends by unlocking buttons, which releases the lock set by the
		// stage arrows.
		isPushButton = false;
	}


	/// <summary>
	/// SetUpItemReward:
	/// 報酬の個数の設定
	/// </summary>
	/// <param name="receviedItemCount"></param>
	private void SetUpItemReward(int receviedItemCount)
	{
		// Digit objects are cloned once and reused, so any left from an earlier count are hidden
		// first.
		if (itemCountList == null)
		{
			itemCountList = new List<GameObject>();
		}

		for (int i = 0; i < itemCountList.Count; i++)
		{
			itemCountList[i].SetActive(false);
		}

		// 桁ごとに数字のオブジェクトを作成
		for (int i = 0; i < receviedItemCount.ToString().Length; i++)
		{
			int nextPower = 1;

			int coint = (int) (((receviedItemCount % Mathf.Pow(10, i+1)) / Mathf.Pow(10, i)));

			GameObject set_object = null;

			if (itemCountList.Count < (i + 1))
			{
				// A clone is made only when this digit position has never been used; it copies the
				// template's parent, scale and rotation.
				set_object = (GameObject) Instantiate(pItemCount);
				set_object.name = "itemCount " + i;
				set_object.transform.parent = pItemCount.transform.parent;
				set_object.transform.localScale = pItemCount.transform.localScale;
				set_object.transform.localRotation = pItemCount.transform.localRotation;
				Vector3 pos = pItemCount.transform.localPosition;
				// Position i is placed 0.2 units along local x from the template.
				pos.x += 0.2f * i;
				set_object.transform.localPosition = pos;
				itemCountList.Add(set_object);
			}
			else
			{
				set_object = itemCountList[i];
			}
			set_object.SetActive(true);

			// A fresh unlit transparent material per digit, so each clone can show its own
			// texture.
			set_object.renderer.material = new Material(Shader.Find("Unlit/Transparent"));
			set_object.renderer.material.mainTexture
				= pItemCntTex[Mathf.Clamp((coint + 1), nextPower, FIELD_MAX)];
		}
		Vector3 posx = pItemCount.transform.localPosition;
		// The multiplication mark goes one step past the last digit. Example: two digits put it at
		// 0.4 from the template.
		posx.x += 0.2f * receviedItemCount.ToString().Length;
		pItemXCount.transform.localPosition = posx;
		pItemXCount.renderer.material.mainTexture = pItemCntTex[0];

		//受け取るアイテムの個数はｘを置いて初見をわかりやすく!!

		pItemCount.SetActive(false);

	}

	public void SetUpPreviosLegendProgressDisplay()
	{
		// 次へボタンでみれるようにしたレジェンドミッション情報
		LegendMissionsData	prize = null;
		ItemData	item  = null;
		
		// Uses the browsed stage of the previous schedule and reads counts from
		// previous_legend_mission_result.
		int ms_number = stage_cnt;

		prize = LegendMissionsDataManager.GetStageData(InfoData.GetPreCircleId(), ms_number);

		if(prize != null)
		{
			item = ItemDataManager.Get (prize.item_id);
			achivement_number = prize.achivement_number; 
			if (achivement_number < 1)
			{
				// Expection
				achivement_number = 1;
			}
			else if (achivement_number > 5)
			{
				// Expection
				achivement_number = 5;
			}
		}

		// Stages beyond pre_stage_now were never reached in that schedule, so they show no stamps.
		if (ms_number > InfoData.pre_stage_now)
		{
			success_cnt = 0;
		}
		else
		{
			success_cnt = InfoData.previous_legend_mission_result[ms_number].success_cnt;
		}
		
		// 一度アイコンを消しとく
		for (int i = 0; i < 5; i++)
		{
			pStamp[i].SetActive(false);
			pStampBox[i].SetActive(false);
			pStampBoxOff[i].SetActive(true);
		}
		
		if (prize != null)
		{
			for (int j = 0; j < achivement_number; j++)
			{
				pStampBox[j].SetActive(true);
				pStampBoxOff[j].SetActive(false);
			}
			SetUpItemReward(prize.cnt);
			
			pItem.transform.position = new Vector3(pStampBox[achivement_number-1].transform.position.x, pItem.transform.position.y, pItem.transform.position.z);
		
		}
		
		for (int j = 0; j < success_cnt; j++)
		{
			// 達成ステージの記録
			pStamp[j].SetActive(true);
		}
		
		if (prize != null)
		{
			pMissionName[0].Text = GetMissionText(prize.mission_type_id1);
			pMissionName[1].Text = GetMissionText(prize.mission_type_id2);
			pMissionName[2].Text = GetMissionText(prize.mission_type_id3);
			pMissionName[3].Text = GetMissionText(prize.mission_type_id4);
		}
		
		if (success_cnt == achivement_number)
		{
			// クリア画像
			pClear.SetActive(true);
		}
		else
		{
			pClear.SetActive(false);
		}
		
		pLegendTitle.Text  = pLegendData.description;
		// The difficulty shows the previous schedule's circle number.
		pDifficulty.Text   = string.Format(LegendTextDataManager.Change("C_LEGEND_DIFFICULITY"), InfoData.GetPreCircleNumber());
		pComplete.Text     = LegendTextDataManager.Change("C_LEGEND_MISSION_CONDITIONS");
		pStageNum.Text	   = string.Format(LegendTextDataManager.Change("LEGEND_MISSION_NUMBER"), ms_number, Stage_Max);
		
		if (ms_number == 1)
		{
			pBackStage.gameObject.SetActive(false);
		}
		
		// アイコン画像設定
		if (item != null)
		{
			Texture texture = item.LoadIcon();
			pItem.renderer.material.mainTexture = texture;
			texture = null;
		}
		
		isPushButton = false;
	}

	// 右上の数値表記
	public void SetActiveStampBox(int _num)
	{
		// １：初期化
		for (int i = 0; i < 5; i++)
		{
			// Shows the first _num required boxes and marks the rest as unused. Values above 5
			// would go past the five slots.
			pStampBox[i].SetActive(false);
			pStampBoxOff[i].SetActive(true);
		}

		// ２：表示
		for (int i = 0; i < _num; i++)
		{
			pStampBox[i].SetActive(true);
			pStampBoxOff[i].SetActive(false);
		}

	}

	// 条件取得 
	public string GetMissionText(int type_id)
	{
		// The type id must exist in LegendMissionTypesDataManager because its text is read right
		// away.
		LegendMissionTypesData type = LegendMissionTypesDataManager.GetData(type_id);
		
		return type.text;
	}
	
	//---------------
	// 次ステージ
	//---------------
	public void OnClickNextMissionButton()
	{
		if (isPushButton == true) { return; }

		// The stage cannot pass Stage_Max. The lock set here is released by the progress display
		// method that runs.
		if (stage_cnt < Stage_Max)
		{
			// ボタンの連続押し防止
			isPushButton = true;

			stage_cnt ++;
			Debug.Log ("<color=magenta>stage_cnt = </color>" + stage_cnt);
			
			// With no running schedule the arrows browse the previous schedule; with neither, the
			// display is not rebuilt.
			if (CheckEndLegendMission())
			{
				if (InfoData.previous_legend_schedule_id != 0)
				{
					SetUpPreviosLegendProgressDisplay();
				}
			}
			else
			{
				SetUpLegendProgressDisplay();
			}

			if (!pBackStage.gameObject.activeSelf)
			{
				pBackStage.gameObject.SetActive(true);
			}
			
			// Reaching the last stage hides the next arrow and its hint; moving forward always
			// shows the back arrow again.
			if (stage_cnt == Stage_Max)
			{
				pNextStage.gameObject.SetActive(false);

				pGoNext.SetActive(false);
			}
		}
	}
	
	//-----------------
	// 前ステージ
	//-----------------
	public void OnClickBackMissionButton()
	{
		if (isPushButton == true) { return; }

		// The stage cannot go below 1; going back always shows the next arrow and hint again.
		if (stage_cnt > 1)
		{
			// ボタンの連続押し防止
			isPushButton = true;

			stage_cnt --;
			Debug.Log ("<color=magenta>stage_cnt = </color>" + stage_cnt);
			
			if (CheckEndLegendMission())
			{
				if (InfoData.previous_legend_schedule_id != 0)
				{
					SetUpPreviosLegendProgressDisplay();
				}
			}
			else
			{
				SetUpLegendProgressDisplay();
			}
			
			if (!pNextStage.gameObject.activeSelf)
			{
				pNextStage.gameObject.SetActive(true);
				pGoNext.SetActive(true);
			}
			
			if (stage_cnt == 1)
			{
				pBackStage.gameObject.SetActive(false);
			}
		}
	}
	
	// レジェンドミッションクリア演出
	public void StampAction()
	{
		Debug.Log ("<color=lime>InfoData.f_stamp = </color>" + InfoData.f_stamp);
		
		// No stamp is created unless one is flagged.
		if (InfoData.f_stamp == false)
		{
			Debug.Log ("<color=lime>スタンプ生成しない.</color>");
			return;
		}
		
		SuccessStamp();
	}
	
	public void SuccessStamp()
	{
		Debug.Log ("<color=lime>SuccessStamp start</color>");

		// Blocks a second StampMove: Update calls this every frame while a stamp is pending.
		if (create_flag == true)
		{
			return;
		}

		GameObject unit = Resources.Load("LegendMission/StampMove") as GameObject;
		GameObject obj	= Instantiate (unit) as GameObject;
		
		int success = 0;

		// The start position uses the same count Update uses to light the stamp. With no running
		// schedule it stays 0.
		if (InfoData.legend_schedule_id != 0)
		{
			if (CheckCircleSlotFlag() == true)
			{
				// 次の周回をクリアした場合
				success = InfoData.previous_mission.success_cnt + 1;
			}
			else
			{
				// 通常の周回クリア
				success = InfoData.legend_mission_result[stage_old].success_cnt;
			}
		}

		pStampMove = obj.GetComponent<ProgressStampMove>();


		Debug.Log("<color=lime>success = </color>" + success);
		Debug.Log("<color=lime>x Update</color>");
		// StampMove places itself by the success count before it moves.
		pStampMove.SetStampPosition(success);

		unit = null;
		obj = null;
		Resources.UnloadUnusedAssets();

		create_flag = true;
	}
	
	public void SetMyData()
	{
		UserData userData = GameStateManager.UserData.Value;
		if (userData != null)
		{
			LabelMyCulbName.Text = userData.club_name;

			// A missing nickname falls back to the default text.
			if (string.IsNullOrEmpty (userData.nickname))
			{
				pMyTitle.Text = LegendTextDataManager.Change("DEFAULT_NICKNAME");
			}
			else
			{
				pMyTitle.Text = userData.nickname;
			}
			LabelMyCulbLevel.Text = TextDataManager.Change("C_LEAGUE_LABEL_CLUB_LEBEL") + userData.level;

			EmblemData emblem = EmblemDataManager.Get (userData.emblem_id);
			
			Texture ic = emblem.LoadIcon();
			ImageMyEmblem.renderer.material.mainTexture = ic;
			ic = null;
			
			
			// Record for the current circle. The legend side shows the same numbers with wins and
			// losses swapped, so a player's 3 wins appear as the legend's 3 losses.
			if (InfoData.legend_schedule_id != 0)
			{
				WinValu.Text   = InfoData.legend_circle_result[circle_cnt].win.ToString();
				LoseValu.Text  = InfoData.legend_circle_result[circle_cnt].lose.ToString();
				DrawValu.Text  = InfoData.legend_circle_result[circle_cnt].draw.ToString();

				E_WinValu.Text  = InfoData.legend_circle_result[circle_cnt].lose.ToString();
				E_LoseValu.Text  = InfoData.legend_circle_result[circle_cnt].win.ToString();
				E_DrawValu.Text  = InfoData.legend_circle_result[circle_cnt].draw.ToString();
			}

		}

	}

	public void UpdateCostTest()
	{
		UserData user = GameStateManager.UserData.Value;
		if (user != null)
		{
			currentGameCost = user.legend_point; 
			
			labelCurrentGameCost.Text = string.Format("{0:d4}", currentGameCost);

			// A negative result shows the cannot-play label instead of the after-cost label and
			// name. Example: 1 point against a cost of 2 gives minus 1.
			afterGameCost = currentGameCost - needGameCost;
			
			if (afterGameCost < 0)
			{
				// Both DeactivateChildren and SetActiveRecursively are applied to each label, for
				// the children and for the label itself.
				GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject, true);
				GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, false);
				GameStateManager.DeactivateChildren(labelAfterGameCostName.gameObject, false);
				
				labelCantPlayMatch.gameObject.SetActiveRecursively(true);
				labelAfterGameCost.gameObject.SetActiveRecursively(false);
				labelAfterGameCostName.gameObject.SetActiveRecursively(false);
			}
			else
			{
				labelAfterGameCost.Text = string.Format("{0:d4}", afterGameCost);
				
				GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject, false);
				GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, true);
				GameStateManager.DeactivateChildren(labelAfterGameCostName.gameObject, true);
				
				labelCantPlayMatch.gameObject.SetActiveRecursively(false);
				labelAfterGameCost.gameObject.SetActiveRecursively(true);
				labelAfterGameCostName.gameObject.SetActiveRecursively(true);
			}
		}
	}
	
	private void SetGameCostLabel(bool _force)
	{
		UserData user = GameStateManager.UserData.Value;
		if (user != null)
		{
			// Forced on opening the match panel. Otherwise it redraws when currentGameCost differs
			// from the user's match_point.
			if (_force || currentGameCost != user.match_point)
			{
				labelNawGameCostName.Text = LegendTextDataManager.Change("C_LEGEND_LABEL_NOW_COST");
				labelNeededGameCostName.Text = LegendTextDataManager.Change("C_LEGEND_LABEL_NEEDED_COST");
				labelAfterGameCostName.Text = LegendTextDataManager.Change("C_LEGEND_LABEL_AFTER_COST");

				currentGameCost = user.legend_point; 
				
				labelCurrentGameCost.Text = string.Format("{0:d4}", currentGameCost);

				// The needed cost is shown with a leading minus, for example "- 2".
				labelNeededGameCost.Text = "- " + needGameCost;
				Debug.Log ("<color=lime>currentGameCost = </color>" + currentGameCost);

				afterGameCost = currentGameCost - needGameCost;
				Debug.Log ("<color=lime>afterGameCost = </color>" + afterGameCost);
				
				if (afterGameCost < 0)
				{
					GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject, true);
					GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, false);
					GameStateManager.DeactivateChildren(labelAfterGameCostName.gameObject, false);

					labelCantPlayMatch.gameObject.SetActiveRecursively(true);
					labelAfterGameCost.gameObject.SetActiveRecursively(false);
					labelAfterGameCostName.gameObject.SetActiveRecursively(false);
				}
				else
				{
					labelAfterGameCost.Text = string.Format("{0:d4}", afterGameCost);
					
					GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject, false);
					GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, true);
					GameStateManager.DeactivateChildren(labelAfterGameCostName.gameObject, true);
					
					labelCantPlayMatch.gameObject.SetActiveRecursively(false);
					labelAfterGameCost.gameObject.SetActiveRecursively(true);
					labelAfterGameCostName.gameObject.SetActiveRecursively(true);
				}
			}
		}
	}
	
	
	// レジェンドチームデータ
	public void SetLegendTeamData (int _id)
	{
		if (pLegendData != null)
		{
			// The opponent name comes from the schedule and the level from the stored legend
			// level; the emblem must exist in EmblemDataManager.
			LabelOpponentCulbName.Text = pLegendData.name;
			LabelOpponentCulbLevel.Text = LegendTextDataManager.Change("C_LEGEND_LABEL_LEVEL") + InfoData.legend_level;			
			
			EmblemData emblem = EmblemDataManager.Get (pLegendData.emblem_id);
			
			Texture ic = emblem.LoadIcon();
			ImageOpponentEmblem.renderer.material.mainTexture = ic;
			ic = null;
			
		}
		
	}
	
	
	//--------------------------
	// ロッカールームへの遷移ボタン
	//--------------------------
	public void GoToLockerRoom()
	{
		if (isPushButton == true) { return; }

		isPushButton = true;
		
		Team team;
		UserData user = GameStateManager.UserData.Value;

		// Starts the legend point cost flow; a false result leaves the scene and unlocks buttons.
		if (CostProcess.StartProcess(CostProcess.CostType.Legend, needGameCost, true, null) == false)
		{
			isPushButton = false;
			return;
		}
		
		// Creates the match object and passes it the cost, match type, stadium for the player's
		// level, helpers and circle rewards for win, loss and draw.
		GameObject obj = Instantiate(theGame, Vector3.zero, Quaternion.identity) as GameObject;
		TheGame TheGameComponent = obj.GetComponent<TheGame>();
		TheGameComponent.gameCost        = needGameCost;
		TheGameComponent.matchType       = TheGame.MatchType.LegendMission;
		TheGameComponent.isHomeGame = true;
		TheGameComponent.stadiumID       = DataBase.ManagerBase<ClubLevelDataManager,ClubLevelData>.Get(user.level).stadium_id;
		TheGameComponent.isYaocho        = false;
		TheGameComponent.legend_helpers  = helperList;

		TheGameComponent.award_win_exp = pCirclesData.award_win_exp;
		TheGameComponent.award_win_supporter_cnt = pCirclesData.award_win_supporter_cnt;
		TheGameComponent.award_lose_exp = pCirclesData.award_lose_exp;
		TheGameComponent.award_lose_supporter_cnt = pCirclesData.award_lose_supporter_cnt;
		TheGameComponent.award_draw_exp = pCirclesData.award_draw_exp;
		TheGameComponent.award_draw_supporter_cnt = pCirclesData.award_draw_supporter_cnt;

		Debug.Log("<color=lime>pLegendData.formation_id = </color>" + pLegendData.formation_id);
		// 相手チームを生成
		team = OpposingTeamManager.InstantiateLegendTeam(pLegendTeamData, pLegendData.formation_id).GetComponent<Team>();

		GameResult.opponentEmblemID = pLegendTeamData.emblem_id;

		//--------------------------------------------------------------------------------------
		if(team )
		{
			InfoData.stage_old = InfoData.stage_now;
			
			SetPreviousMissionData();
			
			GameStateManager.LoadLevelAndEffect("Blank"); 
		}
		else { isPushButton = false; }
	}

	public void SetPreviousMissionData()
	{
		// Copies the current stage's result into previous_mission. After the match, the stamp and
		// prize logic use it as the pre-match count.
		if (CheckEndLegendMission() == false )
		{
			InfoData.previous_mission.legend_circle_id = InfoData.legend_mission_result[InfoData.stage_now].legend_circle_id;
			InfoData.previous_mission.legend_mission_id = InfoData.legend_mission_result[InfoData.stage_now].legend_mission_id;
			InfoData.previous_mission.mission_number	= InfoData.legend_mission_result[InfoData.stage_now].mission_number;
			InfoData.previous_mission.success_cnt 		= InfoData.legend_mission_result[InfoData.stage_now].success_cnt;
			InfoData.previous_mission.circle_number 	= InfoData.legend_mission_result[InfoData.stage_now].circle_number;
			InfoData.previous_mission.challenge_cnt 	= InfoData.legend_mission_result[InfoData.stage_now].challenge_cnt;
		}
	}

	// 試合結果画面が消えるまで待つ
	private IEnumerator	WaitingForResultClosed()
	{
		// Yields a frame at a time until the result screen clears isOpenResult.
		while( isOpenResult == true ){ yield return null; }		
		yield return true;
	}

	public void SetupMacthResult()
	{
		Instantiate(resultPrefab);
	}

	//ボタンの基本表示切り替え
	private void ShowBarButtons(bool _flag)
	{
		// Next follows _flag only while the disabled Next is hidden, so the two are never shown
		// together by this method.
		if ( !NotNextButton.gameObject.activeSelf )
		{
			NextButton.gameObject.SetActive(_flag);
		}

		BackButton.gameObject.SetActive(_flag);
		TeamButton.gameObject.SetActive(_flag);
		ItemButton.gameObject.SetActive(_flag);
	}
	
	#region レジェンドレベルの取得
	// 現在のユーザー情報
	public int GetUserStrongestEleven()
	{
		// With no owned footballers a default power of 2000 is used.
		OwnedFootballers = GameStateManager.OwnedFootballerData.Value;
		if (OwnedFootballers == null)
		{
			// Default power.
			return 2000;
		}
		LegendUserFootBallerPower pw;
		PcFootballerData pcf;
		BarcodeFootballerData bcf;
		int statusValue;


		
		foreach (long key in OwnedFootballers.Keys)
		{
			pw = new LegendUserFootBallerPower();
			pw.id = OwnedFootballers [key].footballer_id;
			// Power is the owned stat values plus the base data's stats for the position: five
			// keeper stats or nine field stats, plus bonus_point for both. Type 1 marks base data
			// from barcode and type 0 from club data.
			if (OwnedFootballers [key].footballer_type == OwnedFootballerType.Barcode)
			{
				bcf = OwnedFootballers [key].barcodeData;
				// Bar code data <<<<<<<<<<<<<<<<<<<<<<<
				if (bcf.position_id == FootballerPositionType.GK)
				{
					pw.power = 
						OwnedFootballers [key].jump + 
						OwnedFootballers [key].toughness + 
							OwnedFootballers [key].saving + 
							OwnedFootballers [key].stamina + 
							OwnedFootballers [key].defense + 
							OwnedFootballers [key].bonus_point;
					statusValue = bcf.jump + bcf.toughness + bcf.saving + bcf.stamina + bcf.defense;
					pw.power += statusValue;
					pw.type = 1;
					GkPower.Add(pw);
				}
				else
				{
					pw.power = 
						OwnedFootballers [key].kick + 
							OwnedFootballers [key].heading + 
							OwnedFootballers [key].finish + 
							OwnedFootballers [key].assist + 
							OwnedFootballers [key].control + 
							OwnedFootballers [key].defense + 
							OwnedFootballers [key].speed + 
							OwnedFootballers [key].toughness + 
							OwnedFootballers [key].stamina +
							OwnedFootballers[key].bonus_point;
					statusValue = bcf.kick + bcf.heading + bcf.finish + bcf.assist + bcf.control + bcf.defense + bcf.speed + bcf.toughness + bcf.stamina;
					pw.power += statusValue;
					pw.type = 1;
					FieldPower.Add(pw);
				}
			}
			else
			{
				pcf = OwnedFootballers [key].pcData;
				// Club code data <<<<<<<<<<<<<<<<<<<<<<<
				if (pcf.position_id == FootballerPositionType.GK)
				{
					Debug.Log ("<color=cyan>OwnedFootballers[key].bonus_point</color> = " + OwnedFootballers[key].bonus_point);
					pw.power = 
						OwnedFootballers [key].jump + 
						OwnedFootballers [key].toughness + 
							OwnedFootballers [key].saving + 
							OwnedFootballers [key].stamina + 
							OwnedFootballers [key].defense + 
							OwnedFootballers [key].bonus_point;
					
					statusValue = pcf.jump + pcf.toughness + pcf.saving + pcf.stamina + pcf.defense;
					pw.power += statusValue;
					pw.type = 0;
					GkPower.Add(pw);
				}
				else
				{
					Debug.Log ("<color=cyan>OwnedFootballers[key].bonus_point</color> = " + OwnedFootballers[key].bonus_point);
					pw.power = 
						OwnedFootballers [key].kick + 
							OwnedFootballers [key].heading + 
							OwnedFootballers [key].finish + 
							OwnedFootballers [key].assist + 
							OwnedFootballers [key].control + 
							OwnedFootballers [key].defense + 
							OwnedFootballers [key].speed + 
							OwnedFootballers [key].toughness + 
							OwnedFootballers [key].stamina +
							OwnedFootballers[key].bonus_point;
					statusValue = pcf.kick + pcf.heading + pcf.finish + pcf.assist + pcf.control + pcf.defense + pcf.speed + pcf.toughness + pcf.stamina;
					pw.power += statusValue;
					pw.type = 0;
					FieldPower.Add(pw);
				}
			}
			pw = null;
		}
		
		// Both lists are sorted from high to low by PowerSort.
		FieldPower.Sort(PowerSort);
		GkPower.Sort(PowerSort);
		Debug.Log ("<color=cyan>FieldPower.Count = </color>" + FieldPower.Count);
		Debug.Log ("<color=cyan>GkPower.Count = </color>" + GkPower.Count);

		int species = 0;
		int count = 0;
		// Adds up to FIELD_MAX field players from the top of the sorted list.
		for (int i = 0; i < FieldPower.Count; i++)
		{
			// フィールド10人
			if (count >= FIELD_MAX)
			{
				Debug.Log ("<color=cyan>StrongestEleven END </color>");
				break;
			}
			// ユーザの持っている選手なのでプレイヤーのチェックは行わない。
			if (FieldPower[i].type == 0)
			{
				PcFootballerData pc = PcFootballerDataManager.GetPcFootBaller(FieldPower[i].id);
				if (pc.legend == 1)
				{
					species ++;
					if (species > GameConstantDataManager.GetConstantData("MAX_LEGEND_FOOTBALLER").intValue)
					{
						Debug.Log ("<color=cyan>LEGEND OVER</color>");
						continue;
					}
				}
			}

			StrongestEleven += FieldPower[i].power;					
			count ++;
		}

		// The strongest keeper is the first entry after sorting, so at least one keeper is needed.
		StrongestEleven += GkPower[0].power;

		Debug.Log ("<color=cyan>StrongestEleven = </color>" + StrongestEleven);

		return StrongestEleven;
	}
	
	private static int PowerSort(LegendUserFootBallerPower a, LegendUserFootBallerPower b) {
		// Returns b minus a, so higher power sorts first. Example: a at 300 and b at 500 give 200,
		// putting b ahead.
		return b.power - a.power;
	}
	#endregion
}
