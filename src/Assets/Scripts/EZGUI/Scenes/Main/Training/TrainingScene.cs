/*
 * Drives the team training screen: it shows the selected tactical training menu, applies training
 * results locally and batches them into a server save. Start either opens the result screen after
 * a finished match or builds the menu list, and every later refresh of the screen goes through
 * UpdateView. CalcTraining rolls random rewards and spends the cost. It then either adds the
 * results to sendParameterTraining or, when a limit or the target is hit, saves at once through
 * SendTraining. A pending save is sent before a scene change, a menu switch or a move to self
 * training. Each successful save replaces local state with the server's and plays a level-up
 * report before running the stored callback, while matches start by building the game object and
 * loading the Team scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Analytics;
using Network;

public class TrainingScene : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy.
	/// </summary>
	public static TrainingScene Instance { get; private set; }

	[SerializeField]
	public GameObject prefabTheGame;

	// パネルステートマネージャ
	[SerializeField]
	public UIPanelManager panelManager;

	[SerializeField]// チーム選択ボタン
	public LabelButton teamButtonStartTraining;

	[SerializeField]// 試合に挑戦ボタン
	public LabelButton teamButtonStartGame;

	[SerializeField]
	public GameObject prefabResultScreen;

	[SerializeField]// メニュー開放エフェクトセット
	public GameObject parentUnlockSet;

	[SerializeField]// チームトレーニングの進捗率
	public Label teamLabelProgressValue;

	[SerializeField]// チームトレーニングの進捗率
	public ProgressMeter teamMeterProgress;

	[SerializeField]// 攻略済みラベル
	public Label teamLabelMastered;

	[SerializeField]// メニューの説明テキスト
	public Label teamLabelSystemValue;

	[SerializeField]// メニューの説明テキスト
	public Label teamLabelLocked;

	[SerializeField]
	public ListGeneratorEx teamListMenu;

	[SerializeField]
	public Label teamLabelFormation;

	[SerializeField]
	public Vector2 teamScaleFormation = Vector2.one;

	[SerializeField]
	public GameObject teamSecretFormation;

	[SerializeField]
	public GameObject teamParentPositionIcon;

	[SerializeField]
	public TrainingTeamPositionIcon teamPositionIconGK;

	[SerializeField]
	public TrainingTeamPositionIcon[] teamPositionIcons;

	[SerializeField]
	public Label teamLabelParamExperience;

	[SerializeField]
	public Label teamLabelParamGamePoint;

	[SerializeField]
	public Label teamLabelParamSuppoerter;

	[SerializeField]
	public Label teamLabelParamExperienceUp;

	/// <summary>
	/// Tactical training id currently shown; used as the key into teamStates and
	/// TacticalTrainingDataManager.
	/// </summary>
	private int teamSelectTrainingMenu;

	/// <summary>
	/// Taken from GameStateManager.TrainingTeamState.Value in StartTrainingScreen and keyed by
	/// tactical training id.
	/// </summary>
	private Dictionary<int, TrainingTeamState> teamStates;

	/// <summary>
	/// Unsaved training results added up over several presses; a non-zero tactical_training_id
	/// marks them pending, and a successful save resets the whole struct to default.
	/// </summary>
	private MessageSaveTacticalTrainingState.SendParameter sendParameterTraining;

	private MessageStartTrainingMatch.SendParameter sendParameterMatchStart;

	private MessageSaveTrainingMatch.SendParameter sendParameterMatchSave;

	/// <summary>
	/// Set just before an immediate save and cleared only when that save succeeds; while it is set,
	/// CalcTraining does nothing but retry the save.
	/// </summary>
	private bool sendTrainingFail;

	/// <summary>
	/// Continuation run after the level-up report of a successful save; each SendTraining call
	/// replaces it.
	/// </summary>
	private TrainingScene.CallbackSendAfter callbackSendAfter;

	/// <summary>
	/// Snapped menu id held until any pending save finishes and the switch is committed.
	/// </summary>
	private int tmpTeamSelectTrainingMenu;

	/// <summary>
	/// True when the scene opened on the result screen; StartTrainingScreen then skips the easy
	/// tutorial.
	/// </summary>
	private bool teamIsStartResultScreen;

	//トレーニング報酬のアイコンを表示する処理
	[SerializeField]
	public GameObject secretEmblem;

	[SerializeField]
	public GameObject emblemObject;

	[SerializeField]
	public GameObject lockEmblem;

	[SerializeField]
	public Label rewardCount;

	/// <summary>
	/// True while a reward icon loop runs for the current menu, so that repeated UpdateView calls
	/// do not start a second loop.
	/// </summary>
	private bool isPrintRewardItemIcon;

	private delegate void CallbackSendAfter();

	public void Awake()
	{
		Debug.Log("TrainingScene#Awake");
		Instance = this;
		GameStateManager.SetUseFullScreen(false);
		CameraUtility.setupCamera();

		// Master data is loaded only when empty, and OnDestroy resets it again.
		if (TrainingNpcMatchDataManager.Count == 0L)
		{
			TrainingNpcMatchDataManager.Instance.Load();
		}

		if (TacticalTrainingRankDataManager.Count == 0L)
		{
			TacticalTrainingRankDataManager.Instance.Load();
		}
    }

	public void OnDestroy()
	{
		Debug.Log("OnDestroy");

		if (TrainingNpcMatchDataManager.IsExistInstance)
		{
			TrainingNpcMatchDataManager.Instance.Reset();
		}
		if (TacticalTrainingRankDataManager.IsExistInstance)
		{
			TacticalTrainingRankDataManager.Instance.Reset();
		}
		Instance = null;
	}

	// Use this for initialization
	public void Start()
	{
		sendParameterTraining = default(MessageSaveTacticalTrainingState.SendParameter);
		// Holds back a scene change while results are unsaved: the save runs first and its
		// callback resumes the change through GotoNextScene. GotoLockerRoom clears this hook
		// before it loads its own scene.
		GameStateManager.OnChangeScene = delegate(GameScene next) {
			if (IsYetSendTraining())
			{
				SendTraining(delegate {
					GameStateManager.GotoNextScene();
				});
				return false;
			}
			return true;
		};

		teamIsStartResultScreen = GameResult.isGameFinished;
		if (GameResult.isGameFinished) {
			GameObject.Instantiate(prefabResultScreen);
		} else {
			StartTrainingScreen();
		}
    }

	private void InitialSetup()
	{
		UserData userData = GameStateManager.UserData.Value;
		if (userData != null) { // Webから取得できなかったらnullになる
			teamSelectTrainingMenu = userData.tactical_training_id;
		}
		// UpdateTeamTrainingMenuList rebuilds the list and returns the id held before the rebuild,
		// so the saved id from userData survives and is then selected in the list.
		teamSelectTrainingMenu = UpdateTeamTrainingMenuList();
		teamListMenu.SetSelectedItemWithData(teamSelectTrainingMenu);
		teamListMenu.List.SetPositionToSelectedItem(false);
		UpdateView();
	}

	public void StartTrainingScreen()
	{
		panelManager.BringInImmediate(2);
		GameStateManager.UpdateTrainingTeamState();

		teamStates = GameStateManager.TrainingTeamState.Value;
		((UIScrollList)teamListMenu.List).AddItemSnappedDelegate(OnListSnappedTeamMenu);
		InitialSetup();

		if (!teamIsStartResultScreen) {
			TutorialManager.StartTutorialEasy();
		}
	}

	public void Update()
	{

	}

	/// <summary>
	/// View表示を更新する.
	/// </summary>
	public void UpdateView()
	{
		Debug.Log("<color=lime>UpdateView</color>");

		int tacticalTrainingId = teamSelectTrainingMenu;
		TacticalTrainingData trainingMenu = TacticalTrainingDataManager.Get(tacticalTrainingId);
		var trainingState = teamStates[tacticalTrainingId];
		var status = trainingState.status;
		int supporters = trainingState.supporter_cnt;
		int holdSupporters = trainingMenu.target_point; // ※　target_point は最大サポーター数
		// Ratio of supporters to the target. For example, 45 of 50 gives 0.9, which in Unlock
		// shows the training button; 50 of 50 gives 1.0 and shows the match button instead.
		var progress = (float)supporters / (float)holdSupporters;
		switch (status)
		{
			// Statuses not listed leave all visibility as it was.
			default:
				break;

			case TrainingTeamState.Status.Lock:
				teamLabelLocked.SetVisible(true);
				Utility.SetVisibleRecursively(parentUnlockSet, false);
				teamButtonStartTraining.SetVisible(false);
				teamButtonStartGame.SetVisible(false);
				break;

			case TrainingTeamState.Status.Unlock:
				teamLabelLocked.SetVisible(false);
				Utility.SetVisibleRecursively(parentUnlockSet, true);
				teamLabelMastered.SetVisible(false);
				if (progress < 1.0f)
				{
					teamButtonStartTraining.SetVisible(true);
					teamButtonStartGame.SetVisible(false);
				}
				else
				{
					teamButtonStartTraining.SetVisible(false);
					teamButtonStartGame.SetVisible(true);
				}
				break;

			case TrainingTeamState.Status.Master:
				teamLabelLocked.SetVisible(false);
				Utility.SetVisibleRecursively(parentUnlockSet, true);
				teamMeterProgress.SetVisible(false);
				teamLabelProgressValue.SetVisible(false);
				teamButtonStartTraining.SetVisible(true);
				teamButtonStartGame.SetVisible(false);
				break;
		}

		// ※「99％以下」
		if (status != TrainingTeamState.Status.Master)
		{
			// A menu that is not mastered never shows a full meter, since 1.0 is displayed as
			// 0.99; the match button signals completion instead.
			progress = Math.Min(0.99f, progress);
		}

		teamMeterProgress.Progress = progress;

		teamLabelProgressValue.Text = string.Empty;
		teamLabelSystemValue.Text = trainingMenu.description;
		// An unlockCriteria of 0 means no rank requirement, so the locked label is cleared.
		if (trainingMenu.rankData.unlockCriteria != 0)
		{
			var rank = TacticalTrainingRankDataManager.Get(trainingMenu.rankData.unlockCriteria);
			teamLabelLocked.Text = string.Format(TextDataManager.Change("C_TRAINING_TEAM_LABEL_LOCKED"), rank.name);
		}
		else
		{
			teamLabelLocked.Text = null;
		}
		teamLabelParamExperience.Text = Utility.MakeValueRangeLabel(trainingMenu.experience, trainingMenu.max_experience);
		teamLabelParamGamePoint.Text = Utility.MakeValueRangeLabel(trainingMenu.game_point, trainingMenu.max_game_point);
		teamLabelParamSuppoerter.Text = Utility.MakeValueRangeLabel(trainingMenu.supporter_cnt, trainingMenu.max_supporter_cnt);
		teamLabelParamExperienceUp.Text = string.Empty;
		// During an experience-double campaign the bonus label shows the schedule's target_id
		// formatted into the campaign text; otherwise it stays empty.
		if (CampaginSchedulesDataManager.IsExpDouble(System.DateTime.Now))
		{
			int campaignId = GameConstantDataManager.Get("CAMPAIGN_TYPE_EXP_UP").intValue;
			CampaginSchedulesData campaignSchedule = CampaginSchedulesDataManager.GetSchduleData(System.DateTime.Now, campaignId);
			if (campaignSchedule != null)
			{
				teamLabelParamExperienceUp.Text = String.Format(TextDataManager.Change("NX_CAMPAIGN_TRAINING_EXP_UP"), campaignSchedule.target_id);
				teamLabelParamExperienceUp.textColor = Color.yellow;
			}
		}

		teamLabelFormation.Text = TacticalTrainingDataManager.Get(teamSelectTrainingMenu).name;
		int formationId = trainingMenu.formation_id;
		teamPositionIconGK.Position = FootballerPositionType.GK;
		var posGK = teamPositionIconGK.transform.localPosition;
		float w = teamScaleFormation.x;
		float h = teamScaleFormation.y;
		// Each icon is placed relative to the goalkeeper icon. A formation vector of (0.5, 1) with
		// teamScaleFormation (100, 80) puts it at the GK position plus (50, 80, 0).
		for (int i = 0; i < teamPositionIcons.Length; i++)
		{
			var icon = teamPositionIcons[i];
			icon.Position = (FootballerPositionType)Formation.GetPositionType(formationId, i);
			var pos = Formation.GetFormationVector(formationId, i);
			var tgt = posGK + new Vector3(pos.x * w, pos.y * h, 0.0f);
			icon.transform.localPosition = tgt;
		}

		// Secret applies only to locked menus flagged secret: the formation name and parameters
		// are replaced by the secret text, and the position icons are hidden.
		bool isSecret = status == TrainingTeamState.Status.Lock && trainingMenu.rankData.isSecret;
		Utility.SetRendererAndColliderRecursively(teamSecretFormation, isSecret);
		Utility.SetRendererAndColliderRecursively(teamParentPositionIcon, !isSecret);
		if (isSecret)
		{
			string changeStr = TextDataManager.Change("C_TRAINING_TEAM_LABEL_SECRET");
			teamLabelFormation.Text = changeStr;  // フォーメーション
			teamLabelParamExperience.Text = changeStr;// パラメータ
			teamLabelParamGamePoint.Text = changeStr;// パラメータ
			teamLabelParamSuppoerter.Text = changeStr;// パラメータ
		}

		//トレーニング報酬のアイコンを表示する処理.
		StartCoroutine(PrintRewardItemIcon(trainingMenu.id));
    }

	/// <summary>
	/// チームトレーニングボタンをクリックした.
	/// </summary>
	public void OnButtonClickCommonTeamTraining()
	{
		panelManager.MoveBack();
	}

	/// <summary>
	/// チーム未選択トレーニングボタンをクリックした.
	/// </summary>
	public void OnButtonClickCommonSelfTraining()
	{
		// Moving to self training first sends any pending save, so that batched results are not
		// lost.
		CallbackSendAfter callSelfScreenAfter = delegate()
		{
			GameStateManager.GotoSceneFromMenuBar(GameScene.SelfTraining, null);
		};
		if (IsYetSendTraining())
		{
			SendTraining(callSelfScreenAfter);
		}
		else
		{
			callSelfScreenAfter();
		}
	}

	/// <summary>
	/// チームトレーニングで画面スワイプを確定した.
	/// </summary>
	public void OnListSnappedTeamMenu(IUIListObject item)
	{
		var data = (int)((IEZDragDrop)item).Data;
		Debug.Log("OnListSnappedTeamMenu =" + data);
		// Snapping back onto the current menu only selects it again.
		if (data == teamSelectTrainingMenu)
		{
			teamListMenu.SetSelectedItemWithData(teamSelectTrainingMenu);
			return;
		}
		Sound.PlaySe(ScrollList.DEFAULT_SE_SNAPPED);
		tmpTeamSelectTrainingMenu = data;
		// The list is held on the old selection until the callback commits the new one, which
		// happens only after any pending save completes. The callback reads
		// tmpTeamSelectTrainingMenu at the moment it runs.
		teamListMenu.SetSelectedItemWithData(teamSelectTrainingMenu);
		teamListMenu.List.SetPositionToSelectedItem(false);
		CallbackSendAfter callUpdateViewAfter = delegate()
		{
			teamSelectTrainingMenu = tmpTeamSelectTrainingMenu;
			teamListMenu.SetSelectedItemWithData(teamSelectTrainingMenu);
			teamListMenu.List.SetPositionToSelectedItem(true);
			// Clearing the flag lets UpdateView start a new reward icon loop; the previous loop
			// ends by itself because the selected id no longer matches.
			isPrintRewardItemIcon = false;
			UpdateView();
		};
		if (IsYetSendTraining())
		{
			SendTraining(callUpdateViewAfter);
		}
		else
		{
			callUpdateViewAfter();
		}
	}

	/// <summary>
	/// チームトレーニングで決定ボタンをクリックした.
	/// </summary>
	public void OnListSelectTeamMenu()
	{
		var data = (int)((IEZDragDrop)teamListMenu.SelectedItem).Data;
		Debug.Log("OnListSelectTeamMenu =" + data);
	}

	/// <summary>
	/// チームトレーニングのメニューリストを更新する.
	/// </summary>
	private int UpdateTeamTrainingMenuList()
	{
		// Requires teamListMenu to be a TrainingTeamMenuListGenerator; the cast throws otherwise.
		var listMenu = (TrainingTeamMenuListGenerator)teamListMenu;
		listMenu.SetList(teamStates);
		var foldTeamSelectTrainingMenu = teamSelectTrainingMenu;
		teamSelectTrainingMenu = (int)((IEZDragDrop)teamListMenu.SelectedItem).Data;
		// Returns the id held before the rebuild, not the list's new selection.
		return foldTeamSelectTrainingMenu;
	}

	/// <summary>
	/// チームトレーニング開始ボタンを押した.
	/// </summary>
	public void OnButtonClickTeamStartTraining()
	{
		Debug.Log("OnButtonClickTeamStartTraining");

		// Only the two training-button tutorial steps log a Flurry event; any other state logs
		// nothing.
		switch (GameStateManager.UserData.Value.tutorial) {
			case TutorialState.TRAINING_PUSH_BUTTON_TRAINING1:
				MonoSingleton<Flurry>.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_TRAINING_BUTTON_1);
				break;
			case TutorialState.TRAINING_PUSH_BUTTON_TRAINING2:
				MonoSingleton<Flurry>.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_TRAINING_BUTTON_2);
				break;
			default:
				break;
		}

		CalcTraining(false);
	}

	/// <summary>
	/// チームトレーニングでチャレンジを押した.
	/// </summary>
	public void OnButtonClickTeamStartGame()
	{
		Debug.Log("OnButtonClickTeamStartGame");
		TutorialState state = GameStateManager.UserData.Value.tutorial;
		switch (state) {
			case TutorialState.TRAINING_PUSH_BUTTON_MATCH:
				MonoSingleton<Flurry>.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_TRAINING_MATCH);
				break;
			default:
				break;
		}


		// チュートリアル最後の試合は確認なし.
		if (TutorialManager.IsExec()) {
			CalcTraining(true);
		} else {
			// The dialog has a single Ok button, and its callback starts the match without
			// checking the result.
			DialogManager manager = DialogManager.Instance;

			var dialog = manager.CallAppliDialog(
				TextDataManager.Change("C_TRAINING_TEAM_MESSAGE_START_GAME"),
				SystemDialog.AppearanceType.Infomation,
				SystemDialog.ButtonType.Ok,
				(Dialog dlg, int result) => { CalcTraining(true); }
			);
			dialog.SetButtonLabel(SystemDialog.Result.Ok, TextDataManager.Change("C_TRAINING_TEAM_BUTTON_DIALOG_START_GAME"));
		}
	}

	/// <summary>
	/// トレーニングを計算して通信する（失敗時は負けて通信失敗）
	/// </summary>
	private void CalcTraining(bool match)
	{
		// ステータス通信エラーによる失敗時は通信を強制
		if (sendTrainingFail)
		{
			// While an earlier immediate save is unconfirmed, a press only retries that save with
			// an empty continuation; no cost is spent and nothing is rolled.
			SendTraining(delegate {});
			return;
		}
		int tacticalTrainingId = teamSelectTrainingMenu;
		var trainingState = teamStates[tacticalTrainingId];
		var trainingMenu = TacticalTrainingDataManager.Get(tacticalTrainingId);
		GameStateManager.UserData.Value.tactical_training_id = tacticalTrainingId;
		// トレーニングポイントがマイナスになることが無いので一番最初に計算しておく
		int decTrainingPoint = trainingMenu.training_point;
		// サポーター・経験値・ゲームポイントの増加数を範囲内のランダムで求める
		int incSupporter = UnityEngine.Random.Range(trainingMenu.supporter_cnt, trainingMenu.max_supporter_cnt + 1);
		// Random.Range with ints excludes the upper bound, hence the +1: experience 10 and
		// max_experience 15 give a value from 10 to 15 inclusive.
		int incExperience = UnityEngine.Random.Range(trainingMenu.experience, trainingMenu.max_experience + 1);
		int incGamePoint = UnityEngine.Random.Range(trainingMenu.game_point, trainingMenu.max_game_point + 1);

		// If the cost process refuses to start, nothing is added to user data or to the pending
		// save.
		if (!CostProcess.StartProcess(CostProcess.CostType.Training, decTrainingPoint, match, (CostProcess process) => {
			TutorialManager.EndTutorialStateEasy(TutorialState.TRAINING_FINISH);
		})) {
			return;
		}

		// チームトレーニング
		if (!match)
		{
			// Collects every reason to save immediately instead of batching.
			bool issuedCOM = false;
			// サポーター数をプレイヤーに足す
			int supporters = trainingState.supporter_cnt;
			int targetPoint = trainingMenu.target_point;

			// チュートリアル中は一回で目標サポーター数に到達させる
			if (TutorialManager.IsExec() && !TutorialManager.IsTutorialStateEasy(TutorialState.TRAINING_PUSH_BUTTON_TRAINING1))
			{
				// For example, 30 of 50 supporters gives an increase of 20, which reaches the
				// target in one press.
				incSupporter = targetPoint - supporters;
			}

			// トレーニングポイントはFinishをした時点で0以上になっているので
			// メソッドの下部で改めて比較するのと計算結果が違うので注意
			issuedCOM |= GameStateManager.UserData.Value.training_point < decTrainingPoint;

			// 制限確認のため、先に経験値を取得して、問題なければ情報書換して確率付けする
			issuedCOM |= GameStateManager.OwnedFootballerDataAddExperienceAll(incExperience);
			// Their boolean results are ORed into issuedCOM as save triggers; the game point add
			// is not.
			issuedCOM |= GameStateManager.UserDataAddSuppoerter(incSupporter);
			GameStateManager.UserDataAddGamePoint(incGamePoint);
			// これで、プレイヤーの数字が書き換わっている

			// キャンペーン中なら倍率が掛かります.
			int calcSupporter = incSupporter;
			// The campaign ratio applies only after the tutorial and only to the local count; the
			// server is sent the unscaled incSupporter. For example, 10 with ratio 1.5 shows
			// locally as 15.
			if (GameStateManager.UserData.Value.tutorial == TutorialState.COMPLETION) {
				if (GameConstantDataManager.Get("SUPPORTERS_POINT_CAMPAIGN").intValue != 0) {
					float ratio = GameConstantDataManager.Get("SUPPORTERS_POINT_CAMPAIGN_RATIO").floatValue;
					calcSupporter = ((int)(incSupporter * ratio));
				}
			}

			supporters += calcSupporter;
			supporters = Math.Min(supporters, targetPoint);
			// Crossing the target forces a save. For example, 45 of 50 plus 15 is capped at 50,
			// and since the old count was below 50 it triggers the save.
			issuedCOM |= trainingState.supporter_cnt < targetPoint && supporters >= targetPoint;
			trainingState.supporter_cnt = supporters;
			UpdateView();

			// 上で取った値を通信に流用する

			sendParameterTraining.tactical_training_id = tacticalTrainingId;
			// Results are added with +=, so several presses are saved together in one request.
			sendParameterTraining.experience += incExperience;
			sendParameterTraining.game_point += incGamePoint;
			sendParameterTraining.supporter_cnt += incSupporter;
			CallbackSendAfter callWinAfter = delegate() { TutorialManager.EndTutorialStateEasy(TutorialState.TRAINING_PUSH_BUTTON_TRAINING1); };
			if (issuedCOM)
			{
				sendTrainingFail = true;// ステータス通信エラーによる失敗時は通信を強制
				SendTraining(callWinAfter);
			}
			else
			{
				// Without a trigger the results stay pending until the next menu switch, scene
				// change or move to self training.
				callWinAfter();
			}
		}
		// チームトレーニングマッチ
		else
		{
			GotoLockerRoom(tacticalTrainingId, decTrainingPoint, incExperience, incGamePoint, incSupporter);
			TutorialManager.EndTutorialStateEasy(TutorialState.TRAINING_PUSH_BUTTON_MATCH);
		}
	}

	/// <summary>
	/// 送信がまだあるか
	/// </summary>
	private bool IsYetSendTraining()
	{
		return sendParameterTraining.tactical_training_id != 0;
	}

	/// <summary>
	/// トレーニング訓練の通信を行う
	/// </summary>
	private void SendTraining(CallbackSendAfter callback)
	{
		// Stored in a field so that both the recursive call after the transaction begins and the
		// response handler use it.
		callbackSendAfter = callback;
		// A missing transaction id is fetched first, and SendTraining then runs again with the
		// same parameters. The id is kept until a successful save resets the parameters, so
		// retries reuse it.
		if (sendParameterTraining.transaction_id == null) {
			new MessageBeginTacticalTrainingTransaction((Message message) => {
				var castedMessage = (MessageBeginTacticalTrainingTransaction)message;
				if (message.IsSuccess) {
					sendParameterTraining.transaction_id = castedMessage.TransactionId;
					// SendParameter が変わらないのでそのまま再帰呼び出し.
					SendTraining(callbackSendAfter);
					return true;
				}
				return false;
			}).Send();
			return;
		}
		sendParameterTraining.seconds_to_recover_training_point = GameStateManager.UserData.Value.seconds_to_recover_training_point;
		new MessageSaveTacticalTrainingState((Message message) => {
			MessageSaveTacticalTrainingState castedMessage = (MessageSaveTacticalTrainingState)message;
			if (message.IsSuccess)
			{
				sendTrainingFail = false;// ステータス通信エラーによる失敗時は通信を強制のフラグをリセット
				// The reset also clears tactical_training_id and transaction_id, so
				// IsYetSendTraining turns false and the next batch begins a new transaction.
				sendParameterTraining = default(MessageSaveTacticalTrainingState.SendParameter);// セーブし終わったパラメータ記憶をリセット
				// トレーニングを更新
				TrainingTeamState trainingState = castedMessage.State;
				GameStateManager.TrainingTeamState.Value[trainingState.tactical_training_id] = trainingState;
				// ユーザとサッカー選手を更新
				UserData userData = GameStateManager.UserData.Value;
				UserData userDataNew = castedMessage.UserData;
				GameStateManager.UserData.UpdateData(userDataNew);
				Dictionary<long, OwnedFootballerData> footballerData = GameStateManager.OwnedFootballerData.Value;
				Dictionary<long, OwnedFootballerData> footballerDataNew = castedMessage.OwnedFootballers;
				GameStateManager.OwnedFootballerData.UpdateData(footballerDataNew);
				UpdateView();
				// レベルアップ報告
				var list = new LevelUpReportList();
				list.AutoAddClubLevelUp(userData, userDataNew);
				list.AutoAddHomeTownStadiumLevelUp(userData, userDataNew);
				list.AutoAddFootballerLevelUp(footballerData, footballerDataNew);
				// The list is hidden during the report and shown again before the continuation
				// runs.
				SetListVisible(false);
				list.StartReport(delegate() {
					SetListVisible(true);
					if (callbackSendAfter != null) {
						callbackSendAfter();
					}
				});
				return true;
			}
			else if (castedMessage.IsInvalidTransaction)
			{
				// 何も表示しない（もう試合始まってる可能性があるので）
			}
			// On failure, including an invalid transaction, the parameters stay pending and
			// sendTrainingFail stays as it was.
			return false;
		}, sendParameterTraining).Send();
	}

	/// <summary>
	/// ロッカールームのエントリーポイントに直接ジャンプ.
	/// </summary>
	private void GotoLockerRoom(int training, int needCost, int addExperience, int addGamePoint, int addSupporter)
	{
		// Builds the match controller from the prefab and fills it with the cost and the rewards
		// rolled in CalcTraining.
		GameObject temp = Instantiate (prefabTheGame, Vector3.zero, Quaternion.identity) as GameObject;
		TheGame controller = temp.GetComponent<TheGame>();

		// パラメーターセット.
		controller.matchType = TheGame.MatchType.TrainingMatch;
		controller.gameCost = needCost;
		controller.trainingMatch_id = training;
		controller.trainingMatch_exp = addExperience;
		controller.trainingMatch_gamePoint = addGamePoint;
		controller.trainingMatch_supporters = addSupporter;

		// ユーザーデータ取得
		var userData = GameStateManager.UserData.Value;

		// クラブからスタジアム情報取得.
		controller.stadiumID = ClubLevelDataManager.Get(userData.level).stadium_id;

		// ホームゲーム.
		controller.isHomeGame = true;

		// Under the tutorial the match is flagged isYaocho and uses stadium 4 instead of the
		// club's.
		if (TutorialManager.IsExec()) {
			// 八百長.
			controller.isYaocho = true;
			controller.stadiumID = 4;
		}

		// 相手チームデータ作成.
		var trainingNpcMatchData = TrainingNpcMatchDataManager.Instance.GetRandom(training);
		// The opponent comes from a random NPC match entry for this training and uses the
		// training's own formation.
		NpcClubData npcClubData = NpcClubDataManager.Get(trainingNpcMatchData.npc_club_id);
		// エンブレム.
		GameResult.opponentEmblemID = npcClubData.emblem_id;
		var tacticalTrainingData = TacticalTrainingDataManager.Get(training); 
		int formation = tacticalTrainingData.formation_id;
		var npcTeamObj = OpposingTeamManager.InstantiateNPCTeam(npcClubData, formation);
		var team = npcTeamObj.GetComponent<Team>();

		// Unity's object bool check means the scene loads only if the NPC team object has a Team
		// component. The change hook is cleared first, so the load does not wait for a pending
		// training save.
		if ((bool)team) {
			Debug.Log("Goto Team Scene");
			GameStateManager.OnChangeScene = null;
			GameStateManager.LoadLevelAndEffect("Team");
		}
	}

	/// <summary>
	/// トレーニングの試合を行う
	/// </summary>
	private void SendMatch()
	{
		// The one transaction id fetched here is shared by the start and save parameters.
		if (sendParameterMatchStart.transaction_id == null) {
			new MessageBeginTrainingMatchTransaction((Message message) => {
				var castedMessage = (MessageBeginTrainingMatchTransaction)message;
				if (message.IsSuccess) {
					sendParameterMatchStart.transaction_id = castedMessage.TransactionId;
					sendParameterMatchSave.transaction_id = castedMessage.TransactionId;
					SendMatch();
					return true;
				}
				return false;
			}).Send();
			return;
		}
		new MessageStartTrainingMatch((Message message) => {
			MessageStartTrainingMatch castedMessage = (MessageStartTrainingMatch)message;
			if (message.IsSuccess)
			{
				// A successful start is followed at once by a save with Win.
				SendMatchSave(MessageSaveTrainingMatch.Result.Win);
				return true;
			}
			else if (castedMessage.IsInvalidTransaction)
			{
				// 何も表示しない（もう試合始まってる可能性があるので）
			}
			return false;
		}, sendParameterMatchStart).Send();
	}

	/// <summary>
	/// トレーニングの試合状態を保存する
	/// </summary>
	private void SendMatchSave(MessageSaveTrainingMatch.Result result)
	{
		sendParameterMatchSave.result = result;
		new MessageSaveTrainingMatch((Message message) => {
			MessageSaveTrainingMatch castedMessage = (MessageSaveTrainingMatch)message;
			if (message.IsSuccess)
			{
				// トレーニングを更新
				TrainingTeamState trainingState = castedMessage.State;
				GameStateManager.TrainingTeamState.Value[trainingState.tactical_training_id] = trainingState;
				// ユーザとサッカー選手を更新
				UserData userData = GameStateManager.UserData.Value;
				UserData userDataNew = castedMessage.UserData;
				GameStateManager.UserData.UpdateData(userDataNew);
				Dictionary<long, OwnedFootballerData> footballerData = GameStateManager.OwnedFootballerData.Value;
				Dictionary<long, OwnedFootballerData> footballerDataNew = castedMessage.OwnedFootballers;
				GameStateManager.OwnedFootballerData.UpdateData(footballerDataNew);
				List<int> nextTraining = castedMessage.NextTraining;
				// 次のトレーニングを解禁
				foreach (var t in nextTraining)
				{
					// Every id in NextTraining is unlocked locally before InitialSetup rebuilds
					// the list and the view.
					GameStateManager.TrainingTeamState.Value[t].status = TrainingTeamState.Status.Unlock;
				}
				InitialSetup();
				// レベルアップ報告
				var list = new LevelUpReportList();
				if (sendParameterMatchSave.result == MessageSaveTrainingMatch.Result.Win)
				{
					// フォーメーション習得
					TacticalTrainingData tacticalTraining = TacticalTrainingDataManager.Get(sendParameterMatchSave.tactical_training_id);
					int formationId = tacticalTraining.formation_id;
					// The formation is added only if it is not owned yet, but the formation-get
					// report is added on every win.
					if (GameStateManager.FomationData.Value.IndexOf(formationId) < 0)
					{
						GameStateManager.FomationData.Value.Add(formationId);
					}
					list.Add(LevelUpReportData.CreateFormationGet(formationId));
				}
				list.AutoAddClubLevelUp(userData, userDataNew);
				list.AutoAddHomeTownStadiumLevelUp(userData, userDataNew);
				list.AutoAddFootballerLevelUp(footballerData, footballerDataNew);
				SetListVisible(false);
				list.StartReport(delegate() {
					SetListVisible(true);
					// Runs whatever continuation SendTraining last stored.
					if (callbackSendAfter != null) {
						callbackSendAfter();
					}
				});
				return true;
			}
			else if (castedMessage.IsInvalidTransaction)
			{
				// 何も表示しない（もう試合始まってる可能性があるので）
			}
			return false;
		}, sendParameterMatchSave).Send();
	}

	/// <summary>
	/// リストの可視性の変更（レベルアップ表示中非表示＆True表示を記憶しない）
	/// </summary>
	private void SetListVisible(bool visible)
	{
		// Used to hide the list while a level-up report plays.
		GameStateManager.DeactivateChildren(teamListMenu.gameObject, visible);
		teamListMenu.gameObject.SetActiveRecursively(visible);
	}

	//戦術トレーニングインデックスデータが持つトレーニング報酬のアイコンを表示する
	private IEnumerator PrintRewardItemIcon(int _trainingData_id)
	{
		// Reward entries for this training; an empty array hides every emblem and clears the
		// counter.
		TacticalTrainingRewardData[] tt = TacticalTrainingRewardDataManager.Get(_trainingData_id);

		//エンブレムがない場合は何も表示しない
		if (tt.Length == 0)
		{
			emblemObject.renderer.enabled = false;
			secretEmblem.renderer.enabled = false;
			lockEmblem.renderer.enabled = false;
			rewardCount.Text = string.Empty;
			yield break;
		}

		// The renderers are enabled before the running-loop check, so a repeated call still turns
		// them back on.
		emblemObject.renderer.enabled 		= true;
		secretEmblem.renderer.enabled 		= true;
		lockEmblem.renderer.enabled 		= false;

		//２回目以降の同IDデータに対して、高負荷な処理をしないようにする調整
		if (isPrintRewardItemIcon)
		{
			yield break;
		}
		//２回目以降の実行をさせない調整
		isPrintRewardItemIcon = true;

		int rewardListIndex = 0;

		//ずっと表示し続けるためのwhile
		while (teamSelectTrainingMenu == _trainingData_id)
		{
			// The loop runs while this id stays selected and shows one reward every 2 seconds;
			// with 3 rewards the counter reads 1/3, 2/3, 3/3 and then wraps to 1/3.
			rewardCount.Text = (rewardListIndex + 1) + "/" + tt.Length;

			ItemData itemData = ItemDataManager.Get(tt[rewardListIndex].item_id);

			secretEmblem.renderer.material.mainTexture = itemData.LoadIcon();

			yield return new WaitForSeconds(2);

			if (++rewardListIndex >= tt.Length)
			{
				rewardListIndex = 0;
			}
		}

		yield return true;
	}
}
