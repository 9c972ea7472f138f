/*
 * Runs the individual training screen. It lists the team's starting, bench and reserve
 * footballers, lets the user pick one, choose the shooting or lifting minigame and a
 * training-point multiplier, and then load the minigame scene after two chained server messages.
 * When the scene reloads with a MinigameResult in GameStateManager.SceneDeliveryData, it shows the
 * result panel and level-up reports and reselects the trained footballer. SetButtonsType switches
 * which button and window groups show, based on buttonsType, and isPushButton and checkFlag block
 * repeated taps while a window, panel or network call is pending. The static fields
 * m_miniGameType, trainingVal and mTrainingData carry the chosen game, multiplier and level data
 * into the static CheckAndSetupMinigame and GetTraningCost, and they keep their values across
 * scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Network;
using UnityEngine;

public class SelfTrainingScene : MonoBehaviour
{
	/// <summary>
	/// SetButtonsType maps each value to one button group: SELECT to buttons[0], CONFIRM to
	/// buttons[1], RESULT to buttons[2] and SELECTTRAINING to buttons[3].
	/// </summary>
	public enum PANEL_TYPE
	{
		SELECTTRAINING = 0,
		SELECT = 1,
		CONFIRM = 2,
		RESULT = 3
	}

	/// <summary>
	/// Index positions into m_nCurParam and m_nParam; NUM is 12, the length of both arrays.
	/// UpdateSelectPlayer stores finish in the DECISION slot and toughness in the PHSYCAL slot.
	/// </summary>
	private enum PLAYER_PARAM
	{
		KICK = 0,
		HEADING = 1,
		SPEED = 2,
		PHSYCAL = 3,
		STAMINA = 4,
		DECISION = 5,
		ASIST = 6,
		CONTROLL = 7,
		DEFENSE = 8,
		COMMAND = 9,
		JUMP = 10,
		SAVING = 11,
		NUM = 12
	}

	/// <summary>
	/// SHOOTING loads the "ShootingMiniGame" scene and LIFTING loads "MiniGame". On retry, a result
	/// trainingType of 1 maps back to SHOOTING and any other value maps to LIFTING.
	/// </summary>
	public enum MINIGAME_TYPE
	{
		SHOOTING = 0,
		LIFTING = 1
	}

	private delegate void CallbackSendAfter();

	/// <summary>
	/// Small projection of one reserve footballer, handed to FootballerFilterAndSort, which reads
	/// it through the FootballerInterface methods. The id field is the key back into
	/// GameStateManager.OwnedFootballerData when the sorted list is drawn.
	/// </summary>
	public class footballerDataHelperClass : FootballerInterface
	{
		public long id;

		public int rarity_id;

		public FootballerPositionType position_id;

		public int level;

		public bool IsFw()
		{
			return position_id == FootballerPositionType.FW;
		}

		public bool IsMf()
		{
			return position_id == FootballerPositionType.MF;
		}

		public bool IsDf()
		{
			return position_id == FootballerPositionType.DF;
		}

		public bool IsGk()
		{
			return position_id == FootballerPositionType.GK;
		}

		public int GetRarity()
		{
			return rarity_id;
		}

		public int GetLevel()
		{
			return level;
		}
	}

	/// <summary>
	/// Hidden only while the panel is SELECTTRAINING and shown in every other panel state.
	/// </summary>
	public GameObject m_trainingParams;

	private CallbackSendAfter callbackSendAfter;

	private MessageSaveSelfTrainingState.SendParameter sendParameterTraining;

	public UIPanelManager m_uiPanelManager;

	/// <summary>
	/// UpdateSelectPlayer lights the first rarityData.id stars (image 1) and dims the rest (image
	/// 0), so rarity 3 lights stars 0 to 2.
	/// </summary>
	public ImageSelectSprite[] m_objStars = new ImageSelectSprite[8];

	public PANEL_TYPE buttonsType = PANEL_TYPE.SELECT;

	/// <summary>
	/// Static, so the chosen game survives the trip to the minigame scene and back, and it is
	/// readable from the static CheckAndSetupMinigame and GetTraningCost.
	/// </summary>
	private static MINIGAME_TYPE m_miniGameType = MINIGAME_TYPE.SHOOTING;

	/// <summary>
	/// EXP campaign multiplier shown in m_objExpMagnificationText. Start sets it to the schedule's
	/// target_id while a campaign runs; if a campaign runs but no schedule is found, it keeps its
	/// initial 1.
	/// </summary>
	private int m_magification = 1;

	/// <summary>
	/// Stats of the selected footballer, filled by UpdateSelectPlayer in PLAYER_PARAM order;
	/// m_nParam is zeroed on each selection.
	/// </summary>
	private int[] m_nCurParam = new int[12];

	private int[] m_nParam = new int[12];

	private OwnedFootballerData m_SelectPlayer;

	/// <summary>
	/// 1-based slot number of the selection. Starting members use 1 to 16 and reserves start at 18,
	/// because the reserve counter starts at 17 and is incremented before selection.
	/// </summary>
	private int m_nSelectPlayerNumber;

	/// <summary>
	/// SetSelectPlayer rebuilds the stats and avatar only when this id changes, and the list
	/// builders compare against it to reselect the same footballer after the lists are rebuilt.
	/// </summary>
	private long m_selectFootballerID;

	public Label m_objPlayerNameText;

	public Label m_objPlayerYearText;

	public Label m_objPlayerExpText;

	public GameObject m_objProgressBar;

	public Label m_objDescCostText;

	public Label m_objCostText;

	public Label m_objEnablePtText;

	public Label m_objExpMagnificationText;

	public ImageSelectSprite m_objPosition;

	public Renderer m_objFlagRenderer;

	public GameObject m_objBarcodeIcon;

	public SelfTrainingMemberList startingMemberList;

	public SelfTrainingReserveList reserveMemberList;

	public GameObject selectFrame;

	public GameObject[] buttons;

	public GameObject[] windows;

	public PlayerInformationWindow m_PlayerInfoWndPrefub;

	public Label labelCantGrow;

	public Label labelCantGrow2;

	public LabelButton buttonSelect;

	public LabelButton buttonUsePoint;

	public LabelButton buttonRetry;

	public LabelButton buttonChange;

	/// <summary>
	/// Multiplier choices that OnClickChange steps through; training_point_index points at the
	/// current one.
	/// </summary>
	private int[] training_point_array;

	private int training_point_index;

	/// <summary>
	/// Base multiplier: used as the default EXP multiplier and never changed by the code here.
	/// </summary>
	public static int TRANING_INIT_VAL = 1;

	/// <summary>
	/// Current multiplier. For shooting, the cost is training_point * trainingVal and the EXP per
	/// save is exp_per_save * trainingVal; lifting forces it to 1.
	/// </summary>
	public static int trainingVal = TRANING_INIT_VAL;

	/// <summary>
	/// Training data for the selected footballer's level. Awake clears it, and UpdateSelectPlayer
	/// and CheckAndSetupMinigame set it.
	/// </summary>
	private static IndividualTrainingData mTrainingData = null;

	public MeshRenderer m_helpTexture;

	public Texture2D[] m_helpTextures;

	public Label m_helpText;

	public PlayerStatusSetup m_PlayerStatusSetup;

	/// <summary>
	/// Set to 1 while the status setup panel is open (OnClickUsePoint) and back to 0 in
	/// OnPlayerStatusSetupEnd.
	/// </summary>
	private int m_nMode;

	private bool m_bInit;

	private PlayerAvatar.AvatarController m_Player;

	public Label labelResultExcellentObj;

	public Label labelResultGoodObj;

	public Label labelResultTotalObj;

	public Label labelResultExpObj;

	public Label labelResultExcellent;

	public Label labelResultGood;

	public Label labelResultTotal;

	public Label labelResultExp;

	/// <summary>
	/// Non-null only when the scene was entered with a MinigameResult, which selects the RESULT
	/// panel on start.
	/// </summary>
	private MinigameResult gameResult;

	public Label labelResultLiftSuccessObj;

	public Label labelResultLiftSuccess;

	public Label labelResultLiftTotalObj;

	public Label labelResultLiftTotal;

	/// <summary>
	/// Number of bench players listed by SetupStartingMemberList; UpdateMemberList uses it to step
	/// over the bench label item.
	/// </summary>
	private int bench_num;

	private List<long> SortReserveList = new List<long>();

	/// <summary>
	/// Re-entry guard shared by all click handlers. A handler that opens a window, panel or network
	/// call leaves it true until that flow ends.
	/// </summary>
	private bool isPushButton;

	/// <summary>
	/// Cleared when there are no reserves at all, which makes the reserve tab do nothing.
	/// </summary>
	private bool isExistReserve = true;

	private Tutorial2Scene objectT2scene;

	public Label labelCantGrowForLiftingGame;

	public LabelButton buttonStartForLiftingGame;

	public SocialManager sm;

	public LabelButton m_reserveMemberButton;

	/// <summary>
	/// Set once the result's footballer has been found in the reserve list, or the user has paged
	/// it, so later rebuilds stop jumping to that footballer's page.
	/// </summary>
	private bool m_trainingResultViewedFlag;

	/// <summary>
	/// Re-enables the static input switches on SimpleButton and CoverFlowList.
	/// </summary>
	public static void Clean()
	{
		SimpleButton.Enable = true;
		CoverFlowList.Enable = true;
	}

	private void Awake()
	{
		// Loads the training table only when it is empty, so revisiting the scene reuses the
		// loaded data.
		if (IndividualTrainingDataManager.Count == 0L)
		{
			IndividualTrainingDataManager.Instance.Load();
		}
		// Drops level data left by a previous visit, since the static field outlives the scene.
		mTrainingData = null;
		GameStateManager.SetUseFullScreen(false);
		CameraUtility.setupCamera();
	}

	private void Start()
	{
		footballerFilterAndSort.SetPerPageWithGameConstant();
		SimpleButton.Enable = true;
		CoverFlowList.Enable = true;
		// Default multipliers. A comma-separated integer list in the constant
		// SHOOTING_TRAINING_POINT_SELECTION replaces them; for example "2,4" gives the choices 2
		// and 4.
		training_point_array = new int[3] { 1, 3, 5 };
		training_point_index = 0;
		string identifier = "SHOOTING_TRAINING_POINT_SELECTION";
		if (GameConstantDataManager.ContainsId(identifier))
		{
			string stringValue = GameConstantDataManager.Get(identifier).stringValue;
			string[] array = stringValue.Split(',');
			if (array.Length > 0)
			{
				training_point_array = new int[array.Length];
				for (int i = 0; i < array.Length; i++)
				{
					training_point_array[i] = int.Parse(array[i]);
				}
			}
		}
		buttonChange.Text = string.Format(TextDataManager.Change("NX_TRAINING_CHANGE_BUTTON"));
		// The index is 0 here, so the label shows the first multiplier.
		buttonSelect.Text = string.Format(TextDataManager.Change("C_TRAINING_LABEL_BUTTON"), GetTrainingPoint());
		// During an EXP campaign, the campaign type comes from the constant CAMPAIGN_TYPE_EXP_UP
		// and the schedule's target_id becomes the displayed multiplier, tinted yellow.
		if (CampaginSchedulesDataManager.IsExpDouble(DateTime.Now))
		{
			int intValue = GameConstantDataManager.Get("CAMPAIGN_TYPE_EXP_UP").intValue;
			CampaginSchedulesData schduleData = CampaginSchedulesDataManager.GetSchduleData(DateTime.Now, intValue);
			if (schduleData != null)
			{
				m_magification = schduleData.target_id;
				m_objExpMagnificationText.textColor = Color.yellow;
			}
		}
		else
		{
			m_magification = TRANING_INIT_VAL;
			m_objExpMagnificationText.textColor = Color.white;
		}
		Debug.LogWarning("buttonSelect.text " + buttonSelect.Text);
		m_objBarcodeIcon.SetActive(false);
		PlayerInformationText.SetTextData();
		m_bInit = false;
		GameStateManager.SetUseFullScreen(false);
		if (GameStateManager.SceneDeliveryData != null)
		{
			gameResult = (MinigameResult)GameStateManager.SceneDeliveryData;
		}
		// The lists are built before the panel is chosen because building them selects a
		// footballer, and the reserve coroutine can switch to RESULT itself. SceneDeliveryData is
		// cleared only after gameResult has been read.
		PopulateReserveList();
		SetupStartingMemberList();
		SetupReserveMemberList(false);
		SetButtonsType((gameResult != null) ? PANEL_TYPE.RESULT : PANEL_TYPE.SELECTTRAINING);
		GameStateManager.SceneDeliveryData = null;
		SetupResult(gameResult);
		SetupUsePointButton();
	}

	private void Update()
	{
		// The only effect is to set m_bInit once while the mode is 0; mode 1 does nothing per
		// frame.
		switch (m_nMode)
		{
		case 0:
			if (!m_bInit)
			{
				m_bInit = true;
			}
			break;
		case 1:
			break;
		}
	}

	private void OnDestroy()
	{
		Debug.Log("OnDestroy");
		// Resets the shared training data manager and destroys the avatar so neither outlives the
		// scene.
		if (IndividualTrainingDataManager.IsExistInstance)
		{
			IndividualTrainingDataManager.Instance.Reset();
		}
		if (m_Player != null)
		{
			UnityEngine.Object.DestroyObject(m_Player.gameObject);
			m_Player = null;
		}
	}

	private FootballerFilterAndSort<footballerDataHelperClass> footballerFilterAndSort = new FootballerFilterAndSort<footballerDataHelperClass>();

	public FootballerFilterAndSort<footballerDataHelperClass> GetFootballerFilterAndSort()
	{
		return footballerFilterAndSort;
	}

	public void OnButtonClickCommonTeamTraining()
	{
		if (!isPushButton)
		{
			isPushButton = true;
			GameStateManager.GotoSceneFromMenuBar(GameScene.Training);
		}
	}

	/// <summary>
	/// Destroys any previous avatar first, so at most one exists. With null data or no user data,
	/// it returns leaving no avatar. Goalkeepers wear keeper_uniform and every other position wears
	/// field_uniform.
	/// </summary>
	public void CreatePlayerObject(int nNumber, OwnedFootballerData playerData)
	{
		Debug.Log("CreatePlayerObject()");
		if (m_Player != null)
		{
			UnityEngine.Object.DestroyObject(m_Player.gameObject);
			m_Player = null;
		}
		if (playerData == null)
		{
			return;
		}
		UserData userData = GameStateManager.UserData.Value;
		if (userData == null)
		{
			return;
		}
		UniformAvatarInfomation uniformAvatarInfomation = null;
		PlayerAvatar.AvatarController avatarController = null;
		uniformAvatarInfomation = ((playerData.commonData.position_id != FootballerPositionType.GK) ? userData.field_uniform : userData.keeper_uniform);
		avatarController = CreatePlayerAvatar(nNumber, playerData, uniformAvatarInfomation);
		avatarController.name = playerData.commonData.name;
		Player component = avatarController.gameObject.GetComponent<Player>();
		if (component != null)
		{
			component.footballer_type = playerData.footballer_type;
			component.id = playerData.footballer_id;
			// Barcode-type footballers, and ids that Utility.IsBarcodeAwards accepts, show the
			// barcode icon; all others hide it.
			if (playerData.footballer_type == OwnedFootballerType.Barcode || Utility.IsBarcodeAwards(component.id))
			{
				m_objBarcodeIcon.SetActive(true);
			}
			else
			{
				m_objBarcodeIcon.SetActive(false);
			}
		}
		// Fixed showcase pose: scaled by 64, turned 200 degrees about Y, placed at (0, -60, 450)
		// and playing C_Select.
		avatarController.gameObject.transform.localScale = new Vector3(64f, 64f, 64f);
		avatarController.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 200f, 0f));
		avatarController.PlayAnimation(PlayerAvatar.AnimationId.C_Select);
		avatarController.gameObject.transform.localPosition = new Vector3(0f, -60f, 450f);
		m_Player = avatarController;
	}

	/// <summary>
	/// Keeps at most one information window by destroying any existing clone, found by the
	/// "(Clone)" name Unity gives instantiated prefabs. It then looks up the new instance by the
	/// same name. The window is moved to the GUI-Dialog layer, the avatar to the Ball layer, and
	/// CallbackCloseProfileWindow is registered to run on close.
	/// </summary>
	public void ShowTheWindow(GameObject _player)
	{
		GameObject gameObject = GameObject.Find("Player Information Window(Clone)");
		if ((bool)gameObject)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		UnityEngine.Object.Instantiate(m_PlayerInfoWndPrefub, new Vector3(0f, 0f, 390f), Quaternion.identity);
		gameObject = GameObject.Find("Player Information Window(Clone)");
		if (gameObject != null)
		{
			ChangeTargetLayer(gameObject.transform, "GUI-Dialog");
			PlayerInformationWindow componentInChildren = gameObject.GetComponentInChildren<PlayerInformationWindow>();
			FieldPlayer component = _player.GetComponent<FieldPlayer>();
			if (component != null)
			{
				Debug.Log(component.positionID + " -> " + (m_nSelectPlayerNumber - 1));
				// The window reads positionID as the slot number minus 2; for example, slot 3
				// gives 1.
				component.positionID = m_nSelectPlayerNumber - 2;
				component.isNoGame = true;
				component.formationID = GameStateManager.TeamData.Value.formation_id;
			}
			componentInChildren.UpdateTheInformation(_player, false, false, CallbackCloseProfileWindow);
			Transform transform2 = componentInChildren.transform.FindChild("Player Camera");
			transform2.transform.localPosition = new Vector3(0f, 45f, 0f);
			Transform transform3 = transform2.transform.FindChild("Directional light");
			UnityEngine.Object.Destroy(transform3.gameObject);
			ChangeTargetLayer(_player.gameObject.transform, "Ball");
		}
		Debug.Log(isPushButton);
	}

	/// <summary>
	/// Runs when the information window closes. It releases the tap guard and input, rebuilds the
	/// avatar from the stored selection, and refreshes the point label, the list info buttons and
	/// the use-point button.
	/// </summary>
	public void CallbackCloseProfileWindow(int _result)
	{
		isPushButton = false;
		SimpleButton.Enable = true;
		CoverFlowList.Enable = true;
		CreatePlayerObject(m_nSelectPlayerNumber, m_SelectPlayer);
		SetEnablePtLabel();
		UpdateMemberList();
		SetupUsePointButton();
	}

	/// <summary>
	/// Recurses through every descendant, so the whole hierarchy under target ends up on the named
	/// layer.
	/// </summary>
	private void ChangeTargetLayer(Transform target, string layerName)
	{
		target.gameObject.layer = LayerMask.NameToLayer(layerName);
		foreach (Transform item in target)
		{
			item.gameObject.layer = LayerMask.NameToLayer(layerName);
			ChangeTargetLayer(item, layerName);
		}
	}

	/// <summary>
	/// Appearance comes from pcData.person for Pc footballers and from barcodeData.appearance
	/// otherwise. Only slot numbers below 12 set a shirt number. StartCoroutine runs the copy body
	/// at once up to its single final yield, so the stats are filled before this method returns. It
	/// returns null when the avatar cannot be created.
	/// </summary>
	private PlayerAvatar.AvatarController CreatePlayerAvatar(int no, OwnedFootballerData pData, UniformAvatarInfomation playerUniform)
	{
		PlayerAvatarInfomation pInfo = new PlayerAvatarInfomation();
		PlayerAvatar.AvatarInfomation avatarInfomation = new PlayerAvatar.AvatarInfomation();
		PlayerAvatar.AvatarController result = null;
		if (pData.footballer_type == OwnedFootballerType.Pc)
		{
			PcFootballerData pcData = pData.pcData;
			pInfo.person = pcData.person;
		}
		else
		{
			BarcodeFootballerData barcodeData = pData.barcodeData;
			pInfo.person = barcodeData.appearance;
		}
		pInfo.uniform = playerUniform;
		if (no < 12)
		{
			pInfo.number = no;
		}
		avatarInfomation.SetInfomation(pInfo);
		result = PlayerAvatar.AvatarController.Create(avatarInfomation);
		if (result == null)
		{
			return null;
		}
		if (pData.commonData.position_id == FootballerPositionType.GK)
		{
			result.gameObject.tag = "Goal Keeper";
			ChangeTargetLayer(result.gameObject.transform, "Goal Keeper");
			GoalKeeper goalKeeper = result.gameObject.AddComponent<GoalKeeper>();
			base.StartCoroutine(GetGoalKeeperPrameter(goalKeeper, pData));
			goalKeeper.positionID = no;
			goalKeeper.NumberInTheClub = pData.id;
		}
		else
		{
			result.gameObject.tag = "Field Player";
			ChangeTargetLayer(result.gameObject.transform, "Field Player");
			FieldPlayer fieldPlayer = result.gameObject.AddComponent<FieldPlayer>();
			base.StartCoroutine(GetFieldPlayerPrameter(fieldPlayer, pData));
			fieldPlayer.positionID = no;
			fieldPlayer.NumberInTheClub = pData.id;
		}
		return result;
	}

	/// <summary>
	/// Copies the footballer's data onto the FieldPlayer component. The name mapping is not
	/// one-to-one: finish goes to Agility and strategy to Tactics.
	/// </summary>
	private IEnumerator GetFieldPlayerPrameter(FieldPlayer player, OwnedFootballerData playerData)
	{
		player.Name = playerData.commonData.name;
		player.PlayingYear = playerData.commonData.playing_year;
		player.NumberInTheClub = playerData.id;
		player.positionCategory = (int)playerData.commonData.position_id;
		player.ShotPower = playerData.dynamicData.kick;
		player.Header = playerData.dynamicData.heading;
		player.Agility = playerData.dynamicData.finish;
		player.Assist = playerData.dynamicData.assist;
		player.Control = playerData.dynamicData.control;
		player.Defense = playerData.dynamicData.defense;
		player.Tactics = playerData.dynamicData.strategy;
		player.Speed = playerData.dynamicData.speed;
		player.Toughness = playerData.dynamicData.toughness;
		player.Stamina = playerData.dynamicData.stamina;
		player.AllocatablePt = playerData.bonus_point;
		player.MaxLevel = playerData.levelMax;
		player.CurrentLevel = playerData.level;
		player.NeededEXP = playerData.levelData.experience;
		player.CurrentEXP = playerData.level_experience;
		int skillID = 0;
		skillID = playerData.skill_id1;
		// Skill ids of 0 or below mean an empty slot; skill_id1 to skill_id3 fill ownedSkill rows
		// 0 to 2.
		if (skillID > 0)
		{
			CopySkillData(0, player, skillID);
		}
		skillID = playerData.skill_id2;
		if (skillID > 0)
		{
			CopySkillData(1, player, skillID);
		}
		skillID = playerData.skill_id3;
		if (skillID > 0)
		{
			CopySkillData(2, player, skillID);
		}
		RarityData rarity = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(playerData.commonData.rarity_id);
		player.rarityCount = rarity.id;
		player.nationalityID = playerData.commonData.nationality_id;
		yield return true;
	}

	private IEnumerator GetGoalKeeperPrameter(GoalKeeper goalKeeper, OwnedFootballerData keeperData)
	{
		goalKeeper.Name = keeperData.commonData.name;
		goalKeeper.PlayingYear = keeperData.commonData.playing_year;
		goalKeeper.NumberInTheClub = keeperData.id;
		// Keepers always get position category 4, whatever their position_id value.
		goalKeeper.positionCategory = 4;
		goalKeeper.Jump = keeperData.dynamicData.jump;
		goalKeeper.Defense = keeperData.dynamicData.defense;
		goalKeeper.Saving = keeperData.dynamicData.saving;
		goalKeeper.Toughness = keeperData.dynamicData.toughness;
		goalKeeper.Stamina = keeperData.dynamicData.stamina;
		goalKeeper.AllocatablePt = keeperData.bonus_point;
		goalKeeper.MaxLevel = keeperData.levelMax;
		goalKeeper.CurrentLevel = keeperData.level;
		goalKeeper.NeededEXP = keeperData.levelData.experience;
		goalKeeper.CurrentEXP = keeperData.level_experience;
		int skillID = 0;
		skillID = keeperData.skill_id1;
		if (skillID > 0)
		{
			CopySkillData(0, goalKeeper, skillID);
		}
		skillID = keeperData.skill_id2;
		if (skillID > 0)
		{
			CopySkillData(1, goalKeeper, skillID);
		}
		skillID = keeperData.skill_id3;
		if (skillID > 0)
		{
			CopySkillData(2, goalKeeper, skillID);
		}
		RarityData rarity = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(keeperData.commonData.rarity_id);
		goalKeeper.rarityCount = rarity.id;
		goalKeeper.nationalityID = keeperData.commonData.nationality_id;
		yield return true;
	}

	/// <summary>
	/// Fills row i of ownedSkill with the skill id, skill level and logic skill id, in that column
	/// order.
	/// </summary>
	private void CopySkillData(int i, Player player, int skillID)
	{
		SkillData skillData = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillID);
		player.ownedSkill[i, 0] = skillData.skill_id;
		player.ownedSkill[i, 1] = skillData.level;
		player.ownedSkill[i, 2] = skillData.logic_skill_id;
	}

	/// <summary>
	/// Static gate run before any minigame. It returns false for a null footballer, for too little
	/// game_point (after showing a warning dialog) and when CostProcess refuses the training cost.
	/// It returns true only after filling the static inputs of the minigame named by
	/// m_miniGameType.
	/// </summary>
	public static bool CheckAndSetupMinigame(OwnedFootballerData player)
	{
		if (player == null)
		{
			return false;
		}
		player.SetupMyTeam();
		int level = player.level;
		// Training data is looked up by the footballer's current level and also stored in the
		// static mTrainingData.
		IndividualTrainingData trainingData = (mTrainingData = IndividualTrainingDataManager.Get(level));
		int traningCost = GetTraningCost(mTrainingData);
		long needGamePoint = trainingData.game_point;
		UserData userData = GameStateManager.UserData.Value;
		long gamePoint = userData.game_point;
		if (gamePoint < needGamePoint)
		{
			DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_SELFTRAINING_MESSAGE_ERROR_LACK_MONEY"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0f, -1);
			return false;
		}
		if (!CostProcess.StartProcess(CostProcess.CostType.Training, traningCost, true, null))
		{
			return false;
		}
		// EXP per save. For example, exp_per_save 10 and trainingVal 3 give 30, and with ball_cnt
		// 10 the shooting maximum is 300.
		int num = (int)trainingData.exp_per_save * trainingVal;
		int ball_cnt = trainingData.ball_cnt;
		if (m_miniGameType == MINIGAME_TYPE.SHOOTING)
		{
			ShootingMinigameMain.PlayerId = (int)player.id;
			ShootingMinigameMain.TrainingData = trainingData;
			ShootingMinigameMain.PlayerLevel = player.level;
			ShootingMinigameMain.CurExp = player.level_experience;
			ShootingMinigameMain.NextExp = player.levelData.experience;
			ShootingMinigameMain.Player = player;
			ShootingMinigameMain.GetExpMin = 0;
			ShootingMinigameMain.GetExpMax = num * ball_cnt;
			ShootingMinigameMain.CoefficientExp = trainingVal;
		}
		else
		{
			MinigameMain.PlayerId = (int)player.id;
			MinigameMain.TrainingData = trainingData;
			MinigameMain.PlayerLevel = player.level;
			MinigameMain.CurExp = player.level_experience;
			MinigameMain.NextExp = player.levelData.experience;
			MinigameMain.Player = player;
			MinigameMain.GetExpMin = 0;
			// The lifting maximum assumes 50 saves times the constant coefficient. For example,
			// exp_per_save 10 and coefficient 2 give 1000.
			MinigameMain.GetExpMax = (int)trainingData.exp_per_save * 50 * GameConstantDataManager.Get("SELF_TRAINING_LIFTING_EXPERIENCE_COEFFICIENT").intValue;
			MinigameMain.CoefficientExp = GameConstantDataManager.Get("SELF_TRAINING_LIFTING_EXPERIENCE_COEFFICIENT").intValue;
		}
		Debug.Log("needCost " + traningCost);
		Debug.Log("trainingData.exp_per_save " + trainingData.exp_per_save);
		Debug.Log("nBallNum " + ball_cnt);
		Debug.Log("nGetExp " + num);
		if (m_miniGameType == MINIGAME_TYPE.SHOOTING)
		{
			Debug.Log("ShootingMinigameMain.GetExpMax " + ShootingMinigameMain.GetExpMax);
		}
		else
		{
			Debug.Log("MinigameMain.GetExpMax " + MinigameMain.GetExpMax);
		}
		Debug.Log("trainingVal " + trainingVal);
		return true;
	}

	/// <summary>
	/// Refreshes everything shown for the chosen footballer: cached stats, name, year, position,
	/// rarity stars, flag, level and EXP bar, cost labels, point label and select button. The
	/// level-keyed training data is reloaded here, so the cost labels follow the footballer's
	/// level.
	/// </summary>
	public void UpdateSelectPlayer(OwnedFootballerData player)
	{
		m_nCurParam[0] = player.dynamicData.kick;
		m_nCurParam[1] = player.dynamicData.heading;
		m_nCurParam[3] = player.dynamicData.toughness;
		m_nCurParam[2] = player.dynamicData.speed;
		m_nCurParam[4] = player.dynamicData.stamina;
		m_nCurParam[6] = player.dynamicData.assist;
		m_nCurParam[5] = player.dynamicData.finish;
		m_nCurParam[7] = player.dynamicData.control;
		m_nCurParam[8] = player.dynamicData.defense;
		m_nCurParam[9] = player.dynamicData.strategy;
		m_nCurParam[10] = player.dynamicData.jump;
		m_nCurParam[11] = player.dynamicData.saving;
		for (int i = 0; i < 12; i++)
		{
			m_nParam[i] = 0;
		}
		string text = string.Empty;
		text = text + " " + player.commonData.name;
		m_objPlayerNameText.Text = text;
		m_objPlayerYearText.Text = player.commonData.playing_year;
		m_objPosition.SelectImage = (int)player.commonData.position_id;
		RarityData rarityData = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(player.commonData.rarity_id);
		if (rarityData != null)
		{
			for (int j = 0; j < m_objStars.Length; j++)
			{
				if (j < rarityData.id)
				{
					m_objStars[j].SelectImage = 1;
				}
				else
				{
					m_objStars[j].SelectImage = 0;
				}
			}
		}
		// Any exception while loading the nationality icon leaves the flag with no texture instead
		// of failing the refresh.
		try
		{
			NationalityData nationalityData = player.commonData.nationalityData;
			Texture mainTexture = nationalityData.LoadIcon();
			m_objFlagRenderer.material.mainTexture = mainTexture;
		}
		catch
		{
			m_objFlagRenderer.material.mainTexture = null;
		}
		ProgressMeter progressMeter = (ProgressMeter)m_objProgressBar.GetComponent("ProgressMeter");
		float progress = 0f;
		// The EXP bar is current over needed EXP, capped at 1. For example, 150/200 gives 0.75,
		// and a needed value of 0 leaves it at 0.
		if (player.levelData.experience > 0)
		{
			progress = (float)player.level_experience / (float)player.levelData.experience;
		}
		if (progress > 1f)
		{
			progress = 1f;
		}
		string text2 = TextDataManager.Change("C_SELFTRAINING_LABEL_LV") + " " + player.level;
		m_objPlayerExpText.Text = text2;
		progressMeter.Progress = progress;
		int level = player.level;
		IndividualTrainingData trainingData = (mTrainingData = IndividualTrainingDataManager.Get(level));
		UpdateTrainingParameter();
		m_objExpMagnificationText.Text = $"{m_magification}";
		SetEnablePtLabel();
		SetupSelectButton();
	}

	/// <summary>
	/// Works only in SELECTTRAINING, for non-negative ids and when no other tap is pending. It
	/// finds the footballer by id and selects it at slot _index + 1. With _info set, the
	/// information window opens and the guard stays set until the window closes.
	/// </summary>
	public void OnClickPanel(int _index, long _id, bool _info)
	{
		Debug.Log("OnClickPanel" + _index + "___" + _id + " isPushButton" + isPushButton);
		if (_id < 0)
		{
			return;
		}
		if (buttonsType != PANEL_TYPE.SELECTTRAINING)
		{
			return;
		}
		if (isPushButton)
		{
			return;
		}
		isPushButton = true;
		Dictionary<long, OwnedFootballerData> value = GameStateManager.OwnedFootballerData.Value;
		if (value != null)
		{
			foreach (KeyValuePair<long, OwnedFootballerData> item in value)
			{
				if (item.Key == _id)
				{
					OwnedFootballerData value2 = item.Value;
					int no = _index + 1;
					SetSelectPlayer(no, value2);
					if (_info)
					{
						ShowTheWindow(m_Player.gameObject);
					}
					else
					{
						isPushButton = false;
					}
					return;
				}
			}
		}
		isPushButton = false;
	}

	/// <summary>
	/// The selection frame always moves, but stats and avatar are rebuilt only for a new id. Slots
	/// 1 to 11 map directly to starting-list items; slots 12 to 16 shift by one because of the
	/// bench label; reserve slot 18 maps to reserve item 1, after the reserves label.
	/// </summary>
	private void SetSelectPlayer(int _no, OwnedFootballerData _data)
	{
		m_SelectPlayer = _data;
		m_nSelectPlayerNumber = _no;
		if (m_selectFootballerID != _data.id)
		{
			m_selectFootballerID = _data.id;
			UpdateSelectPlayer(_data);
			CreatePlayerObject(_no, _data);
		}
		GameObject gameObject = null;
		if (_no < 17)
		{
			gameObject = ((_no >= 12) ? startingMemberList.list.GetItem(_no + 1).gameObject : startingMemberList.list.GetItem(_no).gameObject);
		}
		else
		{
			int index = _no - 17;
			gameObject = reserveMemberList.list.GetItem(index).gameObject;
		}
		selectFrame.transform.parent = gameObject.transform;
		// Places the frame 5 units in front of the item in z so it draws over it.
		selectFrame.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z - 5f);
		GameStateManager.DeactivateChildren(selectFrame, true);
		selectFrame.SetActiveRecursively(true);
		SetupUsePointButton();
	}

	/// <summary>
	/// Shows the cost as a negative number. For example, shooting with training_point 2 and
	/// trainingVal 3 shows "-6" and "x3"; lifting multiplies by the constant
	/// SELF_TRAINING_LIFTING_COST_COEFFICIENT instead.
	/// </summary>
	private void UpdateTrainingParameter()
	{
		if (m_miniGameType == MINIGAME_TYPE.LIFTING)
		{
			m_objCostText.Text = $"{-mTrainingData.training_point * GameConstantDataManager.Get("SELF_TRAINING_LIFTING_COST_COEFFICIENT").intValue}";
		}
		else
		{
			m_objCostText.Text = $"{-mTrainingData.training_point * trainingVal}";
		}
		m_objDescCostText.Text = $"x{trainingVal}";
		buttonSelect.Text = string.Format(TextDataManager.Change("C_TRAINING_LABEL_BUTTON"), trainingVal);
	}

	public int GetTrainingPoint()
	{
		return training_point_array[training_point_index];
	}

	/// <summary>
	/// Commits the current multiplier to the static trainingVal and moves to CONFIRM with the
	/// shooting help text.
	/// </summary>
	public void OnClickSelectPlayer()
	{
		if (!isPushButton)
		{
			trainingVal = GetTrainingPoint();
			SetButtonsType(PANEL_TYPE.CONFIRM);
			SetupUsePointButton();
			m_helpTexture.material.mainTexture = m_helpTextures[0];
			m_helpText.textId = "C_SELFTRAINING_MINIGAME_TEXT_INFO";
		}
	}

	/// <summary>
	/// Steps to the next multiplier and wraps around; with {1,3,5} at index 2, it returns to index
	/// 0 and value 1.
	/// </summary>
	public void OnClickChange()
	{
		if (!isPushButton)
		{
			training_point_index++;
			if (training_point_index >= training_point_array.Length)
			{
				training_point_index = 0;
			}
			trainingVal = GetTrainingPoint();
			UpdateTrainingParameter();
		}
	}

	/// <summary>
	/// Opens the status setup panel (panel 1) for the selected footballer, only in SELECT. Without
	/// bonus points, it shows a warning and releases the guard. The avatar is destroyed here and
	/// rebuilt by OnPlayerStatusSetupEnd, which also releases the guard.
	/// </summary>
	public void OnClickUsePoint()
	{
		Debug.Log("OnClickUsePoint()");
		if (isPushButton)
		{
			return;
		}
		if (buttonsType != PANEL_TYPE.SELECT)
		{
			return;
		}
		if (m_SelectPlayer == null)
		{
			return;
		}
		isPushButton = true;
		if (m_SelectPlayer.bonus_point <= 0)
		{
			DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_SELFTRAINING_MESSAGE_ERROR_LACK_POINT"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0f, -1);
			isPushButton = false;
			return;
		}
		if (m_Player != null)
		{
			UnityEngine.Object.DestroyObject(m_Player.gameObject);
			m_Player = null;
		}
		m_uiPanelManager.BringInImmediate(1);
		m_nMode = 1;
		m_PlayerStatusSetup.UpdateSelectPlayer(m_SelectPlayer);
	}

	public void OnClickConfirmTraining()
	{
		if (!isPushButton && buttonsType == PANEL_TYPE.CONFIRM)
		{
			isPushButton = true;
			GoToMiniGameScene();
		}
	}

	/// <summary>
	/// Shooting returns to SELECT, where the multiplier was chosen. Lifting skips that step on the
	/// way in, so it returns to SELECTTRAINING.
	/// </summary>
	public void OnClickCancelTraining()
	{
		if (!isPushButton && buttonsType == PANEL_TYPE.CONFIRM)
		{
			if (m_miniGameType == MINIGAME_TYPE.SHOOTING)
			{
				SetButtonsType(PANEL_TYPE.SELECT);
			}
			else
			{
				SetButtonsType(PANEL_TYPE.SELECTTRAINING);
			}
			SetupUsePointButton();
		}
	}

	/// <summary>
	/// Replays the game recorded in the result, using the static trainingVal kept from the previous
	/// run.
	/// </summary>
	public void OnClickRetryTraining()
	{
		if (!isPushButton && buttonsType == PANEL_TYPE.RESULT)
		{
			isPushButton = true;
			m_miniGameType = ((gameResult.trainingType != 1) ? MINIGAME_TYPE.LIFTING : MINIGAME_TYPE.SHOOTING);
			GoToMiniGameScene();
		}
	}

	public void OnClickEndTraining()
	{
		if (!isPushButton && buttonsType == PANEL_TYPE.RESULT)
		{
			SetButtonsType(PANEL_TYPE.SELECTTRAINING);
			SetupUsePointButton();
		}
	}

	/// <summary>
	/// Shooting uses the multiplier currently chosen in training_point_array and continues to the
	/// footballer selection step (SELECT).
	/// </summary>
	public void OnClickSelectShoot()
	{
		if (!isPushButton)
		{
			if (buttonsType != PANEL_TYPE.SELECTTRAINING)
			{
				return;
			}
			m_miniGameType = MINIGAME_TYPE.SHOOTING;
			trainingVal = GetTrainingPoint();
			UpdateTrainingParameter();
			m_helpTexture.material.mainTexture = m_helpTextures[0];
			m_helpText.textId = "C_SELFTRAINING_MINIGAME_TEXT_INFO";
			UpdateSelectPlayer(m_SelectPlayer);
			SetButtonsType(PANEL_TYPE.SELECT);
			SetupUsePointButton();
		}
	}

	/// <summary>
	/// Lifting always uses a multiplier of 1 and goes straight to CONFIRM, then hides its start
	/// button for max-level footballers.
	/// </summary>
	public void OnClickSelectLifting()
	{
		if (!isPushButton)
		{
			if (buttonsType != PANEL_TYPE.SELECTTRAINING)
			{
				return;
			}
			m_miniGameType = MINIGAME_TYPE.LIFTING;
			trainingVal = 1;
			UpdateTrainingParameter();
			m_helpTexture.material.mainTexture = m_helpTextures[1];
			m_helpText.textId = "C_SELFTRAINING_MINIGAME_LIFTING_TEXT_INFO";
			UpdateSelectPlayer(m_SelectPlayer);
			SetButtonsType(PANEL_TYPE.CONFIRM);
			SetupUsePointButton();
			SetupButtonForLiftingGame();
		}
	}

	public void OnClickSelectPlayerReturn()
	{
		if (!isPushButton && buttonsType == PANEL_TYPE.SELECT)
		{
			SetButtonsType(PANEL_TYPE.SELECTTRAINING);
			SetupUsePointButton();
		}
	}

	/// <summary>
	/// Applies each visibility twice, first through DeactivateChildren and then through
	/// SetActiveRecursively. In SELECTTRAINING, windows[0] shows when panel 0 is current and
	/// windows[3] otherwise. windows[1] shows in SELECT and CONFIRM and windows[2] in RESULT. The
	/// select or retry buttons are then rechecked against max level.
	/// </summary>
	public void SetButtonsType(PANEL_TYPE _type)
	{
		buttonsType = _type;
		if (buttonsType == PANEL_TYPE.SELECTTRAINING)
		{
			m_trainingParams.SetActiveRecursively(false);
		}
		else
		{
			m_trainingParams.SetActiveRecursively(true);
		}
		GameStateManager.DeactivateChildren(buttons[0], buttonsType == PANEL_TYPE.SELECT);
		GameStateManager.DeactivateChildren(buttons[1], buttonsType == PANEL_TYPE.CONFIRM);
		GameStateManager.DeactivateChildren(buttons[2], buttonsType == PANEL_TYPE.RESULT);
		GameStateManager.DeactivateChildren(buttons[3], buttonsType == PANEL_TYPE.SELECTTRAINING);
		if (buttonsType == PANEL_TYPE.SELECTTRAINING)
		{
			GameStateManager.DeactivateChildren((m_uiPanelManager.CurrentPanel.index == 0) ? windows[0] : windows[3], true);
		}
		else
		{
			GameStateManager.DeactivateChildren(windows[0], false);
			GameStateManager.DeactivateChildren(windows[3], false);
		}
		GameStateManager.DeactivateChildren(windows[1], buttonsType == PANEL_TYPE.SELECT || buttonsType == PANEL_TYPE.CONFIRM);
		GameStateManager.DeactivateChildren(windows[2], buttonsType == PANEL_TYPE.RESULT);
		buttons[0].SetActiveRecursively(buttonsType == PANEL_TYPE.SELECT);
		buttons[1].SetActiveRecursively(buttonsType == PANEL_TYPE.CONFIRM);
		buttons[2].SetActiveRecursively(buttonsType == PANEL_TYPE.RESULT);
		buttons[3].SetActiveRecursively(buttonsType == PANEL_TYPE.SELECTTRAINING);
		if (buttonsType == PANEL_TYPE.SELECTTRAINING)
		{
			(m_uiPanelManager.CurrentPanel.index == 0 ? windows[0] : windows[3]).SetActiveRecursively(true);
		}
		else
		{
			windows[0].SetActiveRecursively(false);
			windows[3].SetActiveRecursively(false);
		}
		windows[1].SetActiveRecursively(buttonsType == PANEL_TYPE.SELECT || buttonsType == PANEL_TYPE.CONFIRM);
		windows[2].SetActiveRecursively(buttonsType == PANEL_TYPE.RESULT);
		if (buttonsType == PANEL_TYPE.SELECT || buttonsType == PANEL_TYPE.SELECTTRAINING)
		{
			SetupSelectButton();
		}
		else if (_type == PANEL_TYPE.RESULT)
		{
			SetupResultButton();
		}
	}

	/// <summary>
	/// Closes the status setup by bringing back panel 0. It reapplies the current panel state,
	/// rebuilds the avatar destroyed when the setup opened, and refreshes the point displays.
	/// </summary>
	public void OnPlayerStatusSetupEnd()
	{
		m_uiPanelManager.BringInImmediate(0);
		m_nMode = 0;
		isPushButton = false;
		SetButtonsType(buttonsType);
		CreatePlayerObject(m_nSelectPlayerNumber, m_SelectPlayer);
		SetEnablePtLabel();
		UpdateMemberList();
		SetupUsePointButton();
	}

	/// <summary>
	/// Updates each listed footballer's bonus-point info button without rebuilding the lists. It
	/// walks the starting list in build order: the goalkeeper at item 1, then field players, then
	/// one skipped index for the bench label when bench_num is above 0, then the bench players.
	/// Reserve items are matched through their FootballerID.
	/// </summary>
	private void UpdateMemberList()
	{
		TeamData value = GameStateManager.TeamData.Value;
		if (value != null)
		{
			value.AfterSetup();
		}
		Dictionary<long, OwnedFootballerData> value2 = GameStateManager.OwnedFootballerData.Value;
		int itemIndex = 1;
		OwnedFootballerData ownedFootballerData = value2[value.goalKeeper];
		if (ownedFootballerData != null)
		{
			IUIListObject item = startingMemberList.list.GetItem(itemIndex);
			MemberListItem component = item.gameObject.GetComponent<MemberListItem>();
			if (component != null)
			{
				component.SetInfoButton(ownedFootballerData.bonus_point);
			}
			itemIndex++;
		}
		for (int i = 0; i < 10; i++)
		{
			if (value.fieldPlayers[i] > 0L)
			{
				ownedFootballerData = value2[value.fieldPlayers[i]];
				if (ownedFootballerData != null)
				{
					IUIListObject item2 = startingMemberList.list.GetItem(itemIndex);
					MemberListItem component2 = item2.gameObject.GetComponent<MemberListItem>();
					if (component2 != null)
					{
						component2.SetInfoButton(ownedFootballerData.bonus_point);
					}
					itemIndex++;
				}
			}
		}
		if (bench_num > 0)
		{
			itemIndex++;
			for (int j = 0; j < bench_num; j++)
			{
				if (value.subPlayers[j] > 0L)
				{
					ownedFootballerData = value2[value.subPlayers[j]];
					if (ownedFootballerData != null)
					{
						IUIListObject item3 = startingMemberList.list.GetItem(itemIndex);
						MemberListItem component3 = item3.gameObject.GetComponent<MemberListItem>();
						if (component3 != null)
						{
							component3.SetInfoButton(ownedFootballerData.bonus_point);
						}
						itemIndex++;
					}
				}
			}
		}
		if (reserveFootballerListFiltered != null)
		{
			for (int k = 0; k < reserveMemberList.list.Count; k++)
			{
				IUIListObject item4 = reserveMemberList.list.GetItem(k);
				MemberListItem component4 = item4.gameObject.GetComponent<MemberListItem>();
				if (component4 != null && component4.FootballerID > 0)
				{
					ownedFootballerData = value2[component4.FootballerID];
					component4.SetInfoButton(ownedFootballerData.bonus_point);
				}
			}
		}
	}

	/// <summary>
	/// Fills the result panel: trainingType 1 (shooting) shows the good, excellent and total
	/// labels, and 2 (lifting) shows the lifting labels. A score of 50 or more posts a message to
	/// Facebook when the user is logged in and the constant ENABLE_SELF_TRAINING_FACEBOOK_SWITCH is
	/// 1.
	/// </summary>
	private void SetupResult(MinigameResult _result)
	{
		if (_result != null)
		{
			if (_result.trainingType == 1)
			{
				labelResultGoodObj.SetVisible(true);
				labelResultGood.SetVisible(true);
				labelResultGood.Text = _result.goodCnt + "hit";
				labelResultExcellentObj.SetVisible(true);
				labelResultExcellent.SetVisible(true);
				labelResultExcellent.Text = _result.excellentCnt + "hit";
				labelResultTotalObj.SetVisible(true);
				labelResultTotal.SetVisible(true);
				labelResultTotal.Text = _result.score + "pt ";
				labelResultLiftSuccessObj.SetVisible(false);
				labelResultLiftSuccess.SetVisible(false);
				labelResultLiftTotalObj.SetVisible(false);
				labelResultLiftTotal.SetVisible(false);
			}
			else if (_result.trainingType == 2)
			{
				labelResultLiftSuccessObj.SetVisible(true);
				labelResultLiftSuccess.SetVisible(true);
				labelResultLiftSuccess.Text = _result.score + "pt ";
				labelResultLiftTotalObj.SetVisible(true);
				labelResultLiftTotal.SetVisible(true);
				labelResultLiftTotal.Text = _result.score + "pt ";
				labelResultGoodObj.SetVisible(false);
				labelResultGood.SetVisible(false);
				labelResultExcellentObj.SetVisible(false);
				labelResultExcellent.SetVisible(false);
				labelResultTotalObj.SetVisible(false);
				labelResultTotal.SetVisible(false);
			}
			if (_result.score >= 50)
			{
				string text = TextDataManager.Change("C_FACEBOOK_MESSAGE_SELF_TRAINING");
				if (FacebookHelper.IsFacebookLogin() && GameConstantDataManager.GetConstantData("ENABLE_SELF_TRAINING_FACEBOOK_SWITCH").intValue == 1)
				{
					FacebookHelper.FacebookPostMessage(text);
					Debug.Log("Send Message To Facebook" + text);
				}
			}
			// The EXP line divides out the campaign multiplier, which counts only after the
			// tutorial is complete. For example, 600 EXP with a multiplier of 2 shows "300 x 2 =
			// 600"; with integer division, 5 shows "2 x 2 = 5".
			int num = _result.getExp;
			int num2 = 1;
			if (GameStateManager.UserData.Value.tutorial == TutorialState.COMPLETION && CampaginSchedulesDataManager.IsExpDouble(DateTime.Now))
			{
				int intValue = GameConstantDataManager.Get("CAMPAIGN_TYPE_EXP_UP").intValue;
				CampaginSchedulesData schduleData = CampaginSchedulesDataManager.GetSchduleData(DateTime.Now, intValue);
				if (schduleData != null)
				{
					num2 = schduleData.target_id;
					Debug.Log("EXP*=" + schduleData.target_id);
				}
			}
			labelResultExp.Text = $"{num / num2} x {num2} = {num}";
			LevelUpReportList levelUpReportList = new LevelUpReportList();
			levelUpReportList.AutoAddClubLevelUp(_result.oldUserData, _result.newUserData);
			levelUpReportList.AutoAddHomeTownStadiumLevelUp(_result.oldUserData, _result.newUserData);
			if (_result.levelupCnt > 0)
			{
				// The footballer's level before training is its current level minus levelupCnt,
				// for example 12 - 2 = 10.
				LevelUpReportData item = LevelUpReportData.CreateFootballerLevelUp(_result.ownedData.commonData.name, _result.ownedData.commonData.playing_year, _result.ownedData.level - _result.levelupCnt, _result.ownedData.level, _result.ownedData.levelMax);
				levelUpReportList.Add(item);
			}
			// While reports play, the avatar is hidden so it does not draw over them. The callback
			// restores it, replays its select animation and checks the tutorial mission. With no
			// reports, the mission check runs at once.
			if (levelUpReportList.Count > 0)
			{
				if (m_Player != null)
				{
					m_Player.gameObject.SetActive(false);
				}
				Action cb = delegate
				{
					StartT2MissionClear();
					if (m_Player != null)
					{
						m_Player.gameObject.SetActive(true);
						m_Player.PlayAnimation(PlayerAvatar.AnimationId.C_Select);
					}
				};
				levelUpReportList.StartReport(delegate
				{
					cb();
				});
			}
			else
			{
				StartT2MissionClear();
			}
		}
	}

	/// <summary>
	/// Moves obj to the given world y and keeps its x and z.
	/// </summary>
	private void helperTransform(GameObject obj, float yVal)
	{
		Vector3 position = obj.transform.position;
		position.y = yVal;
		obj.transform.position = position;
	}

	/// <summary>
	/// Runs two server steps. The transaction message yields a TransactionId; the start message
	/// then sends that id with the game_point and the training_point cost. On success, the user's
	/// points are updated from the reply and the minigame scene loads. Any failure, including a
	/// false CheckAndSetupMinigame, clears checkFlag and isPushButton so the user can try again.
	/// After success, checkFlag stays set until the scene changes.
	/// </summary>
	private void GoToMiniGameScene()
	{
		if (checkFlag)
		{
			return;
		}
		checkFlag = true;
		if (CheckAndSetupMinigame(m_SelectPlayer))
		{
			Debug.Log("GoToMiniGameScene");
			if (m_miniGameType == MINIGAME_TYPE.SHOOTING)
			{
				ShootingMinigameMain.TransactionId = null;
				new MessageMiniGameTransactionState(delegate(Message message)
				{
					MessageMiniGameTransactionState messageMiniGameTransactionState = (MessageMiniGameTransactionState)message;
					if (message.IsSuccess)
					{
						// Send parameters are cleared to default once their message succeeds.
						ShootingMinigameMain.SendParameterTransaction = default(MessageMiniGameTransactionState.SendParameter);
						ShootingMinigameMain.TransactionId = messageMiniGameTransactionState.TransactionId;
						if (ShootingMinigameMain.TransactionId != null)
						{
							IndividualTrainingData trainingData = ShootingMinigameMain.TrainingData;
							ShootingMinigameMain.SendParameterStart = new MessageMiniGameStartState.SendParameter
							{
								transaction_id = messageMiniGameTransactionState.TransactionId,
								game_point = trainingData.game_point,
								training_point = trainingData.training_point * trainingVal
							};
							new MessageMiniGameStartState(delegate(Message message2)
							{
								MessageMiniGameStartState messageMiniGameStartState = (MessageMiniGameStartState)message2;
								if (message2.IsSuccess)
								{
									ShootingMinigameMain.SendParameterStart = default(MessageMiniGameStartState.SendParameter);
									UserData value2 = GameStateManager.UserData.Value;
									value2.game_point = messageMiniGameStartState.GamePoint;
									value2.training_point = messageMiniGameStartState.TrainingPoint;
									value2.max_training_point = messageMiniGameStartState.MaxTrainingPoint;
									value2.seconds_to_recover_training_point = messageMiniGameStartState.SecondsToRecoverTrainingPoint;
									GameStateManager.UserData.UpdateData(value2);
									GameStateManager.LoadLevelAndEffect("ShootingMiniGame");
									return true;
								}
								checkFlag = false;
								isPushButton = false;
								return false;
							}, ShootingMinigameMain.SendParameterStart).Send();
						}
						return true;
					}
					checkFlag = false;
					isPushButton = false;
					return false;
				}, ShootingMinigameMain.SendParameterTransaction).Send();
			}
			else
			{
				MinigameMain.TransactionId = null;
				new MessageMiniGameTransactionState(delegate(Message message)
				{
					MessageMiniGameTransactionState messageMiniGameTransactionState = (MessageMiniGameTransactionState)message;
					if (message.IsSuccess)
					{
						MinigameMain.SendParameterTransaction = default(MessageMiniGameTransactionState.SendParameter);
						MinigameMain.TransactionId = messageMiniGameTransactionState.TransactionId;
						if (MinigameMain.TransactionId != null)
						{
							IndividualTrainingData trainingData = MinigameMain.TrainingData;
							MinigameMain.SendParameterStart = new MessageMiniGameStartState.SendParameter
							{
								transaction_id = messageMiniGameTransactionState.TransactionId,
								game_point = trainingData.game_point,
								training_point = trainingData.training_point * GameConstantDataManager.Get("SELF_TRAINING_LIFTING_COST_COEFFICIENT").intValue
							};
							new MessageMiniGameStartState(delegate(Message message2)
							{
								MessageMiniGameStartState messageMiniGameStartState = (MessageMiniGameStartState)message2;
								if (message2.IsSuccess)
								{
									MinigameMain.SendParameterStart = default(MessageMiniGameStartState.SendParameter);
									UserData value2 = GameStateManager.UserData.Value;
									value2.game_point = messageMiniGameStartState.GamePoint;
									value2.training_point = messageMiniGameStartState.TrainingPoint;
									value2.max_training_point = messageMiniGameStartState.MaxTrainingPoint;
									value2.seconds_to_recover_training_point = messageMiniGameStartState.SecondsToRecoverTrainingPoint;
									GameStateManager.UserData.UpdateData(value2);
									// Marks the run as lifting; SetupResult's trainingType 2
									// branch matches it.
									MinigameMain.TrainingType = 2;
									GameStateManager.LoadLevelAndEffect("MiniGame");
									return true;
								}
								checkFlag = false;
								isPushButton = false;
								return false;
							}, MinigameMain.SendParameterStart).Send();
						}
						return true;
					}
					checkFlag = false;
					isPushButton = false;
					return false;
				}, MinigameMain.SendParameterTransaction).Send();
			}
		}
		else
		{
			checkFlag = false;
			isPushButton = false;
		}
	}

	/// <summary>
	/// The bonus-point count shows in yellow when positive and white when zero or below; with no
	/// selection, the label is left as it was.
	/// </summary>
	private void SetEnablePtLabel()
	{
		if (m_SelectPlayer != null)
		{
			if (m_SelectPlayer.bonus_point > 0)
			{
				m_objEnablePtText.textColor = new Color(1f, 0.94f, 0f);
			}
			else
			{
				m_objEnablePtText.textColor = new Color(1f, 1f, 1f);
			}
			m_objEnablePtText.Text = m_SelectPlayer.bonus_point.ToString();
		}
	}

	/// <summary>
	/// Hides the lifting start button and shows the max-level text when the footballer's level has
	/// reached levelMax (for example 30 of 30). With no selection, the button is also hidden.
	/// </summary>
	private void SetupButtonForLiftingGame()
	{
		bool flag = true;
		if (m_SelectPlayer != null)
		{
			flag = m_SelectPlayer.level >= m_SelectPlayer.levelMax;
		}
		if (flag)
		{
			labelCantGrowForLiftingGame.Text = TextDataManager.Change("C_SELFTRAINING_LABEL_LEVEL_MAX");
			GameStateManager.DeactivateChildren(buttonStartForLiftingGame.gameObject, false);
			buttonStartForLiftingGame.gameObject.SetActiveRecursively(false);
		}
		else
		{
			labelCantGrowForLiftingGame.Text = string.Empty;
			GameStateManager.DeactivateChildren(buttonStartForLiftingGame.gameObject, true);
			buttonStartForLiftingGame.gameObject.SetActiveRecursively(true);
		}
	}

	/// <summary>
	/// The same max-level rule as the lifting button, applied to both the select and change
	/// buttons.
	/// </summary>
	private void SetupSelectButton()
	{
		bool flag = true;
		if (m_SelectPlayer != null)
		{
			flag = m_SelectPlayer.level >= m_SelectPlayer.levelMax;
		}
		if (flag)
		{
			labelCantGrow.Text = TextDataManager.Change("C_SELFTRAINING_LABEL_LEVEL_MAX");
			GameStateManager.DeactivateChildren(buttonSelect.gameObject, false);
			GameStateManager.DeactivateChildren(buttonChange.gameObject, false);
			buttonSelect.gameObject.SetActiveRecursively(false);
			buttonChange.gameObject.SetActiveRecursively(false);
		}
		else
		{
			labelCantGrow.Text = string.Empty;
			GameStateManager.DeactivateChildren(buttonSelect.gameObject, true);
			GameStateManager.DeactivateChildren(buttonChange.gameObject, true);
			buttonSelect.gameObject.SetActiveRecursively(true);
			buttonChange.gameObject.SetActiveRecursively(true);
		}
	}

	private void SetupResultButton()
	{
		bool flag = true;
		if (m_SelectPlayer != null)
		{
			flag = m_SelectPlayer.level >= m_SelectPlayer.levelMax;
		}
		if (flag)
		{
			labelCantGrow2.Text = TextDataManager.Change("C_SELFTRAINING_LABEL_LEVEL_MAX");
			GameStateManager.DeactivateChildren(buttonRetry.gameObject, false);
			buttonRetry.gameObject.SetActiveRecursively(false);
		}
		else
		{
			labelCantGrow2.Text = string.Empty;
			GameStateManager.DeactivateChildren(buttonRetry.gameObject, true);
			buttonRetry.gameObject.SetActiveRecursively(true);
		}
	}

	/// <summary>
	/// Hides the use-point button unconditionally; no state is checked.
	/// </summary>
	private void SetupUsePointButton()
	{
		GameStateManager.DeactivateChildren(buttonUsePoint.gameObject, false);
		buttonUsePoint.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Only during tutorial2 progress 1, and only when mission 4 reports clear, loads the
	/// Tutorial2Scene prefab from Resources, finds the instance by type and starts its clear
	/// action.
	/// </summary>
	private void StartT2MissionClear()
	{
		UserData value = GameStateManager.UserData.Value;
		if (value != null && value.tutorial2.progress == 1)
		{
			int id = 4;
			if (value.tutorial2.IsClear(id))
			{
				UnityEngine.Object original = Resources.Load(Tutorial2Scene.PREFAB_PATH);
				UnityEngine.Object.Instantiate(original);
				objectT2scene = UnityEngine.Object.FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
				if (objectT2scene != null)
				{
					objectT2scene.StartClearAction(id, CallbackTutorial2);
				}
			}
		}
	}

	/// <summary>
	/// Destroys the tutorial object and unloads the assets it left unused.
	/// </summary>
	private void CallbackTutorial2(int _result)
	{
		if (objectT2scene != null)
		{
			UnityEngine.Object.Destroy(objectT2scene.gameObject);
			objectT2scene = null;
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Cost in training points for the current game. Lifting uses training_point times the constant
	/// coefficient; for example, 2 and 3 give 6. Shooting uses training_point times trainingVal.
	/// </summary>
	public static int GetTraningCost(IndividualTrainingData trainingData)
	{
		if (m_miniGameType == MINIGAME_TYPE.LIFTING)
		{
			return trainingData.training_point * GameConstantDataManager.Get("SELF_TRAINING_LIFTING_COST_COEFFICIENT").intValue;
		}
		return trainingData.training_point * trainingVal;
	}

	private void OnClickStartingMemberTab()
	{
		m_uiPanelManager.BringInImmediate(0);
	}

	/// <summary>
	/// Panel 2 is the reserve list; the tab does nothing once no reserves exist.
	/// </summary>
	private void OnClickReserveMemberTab()
	{
		if (isExistReserve)
		{
			m_uiPanelManager.BringInImmediate(2);
		}
	}

	/// <summary>
	/// Paging sets the viewed flag, so rebuilding the list no longer jumps back to the page holding
	/// the result's footballer.
	/// </summary>
	public void NextReservePage()
	{
		footballerFilterAndSort.NextPage();
		m_trainingResultViewedFlag = true;
		SetupReserveMemberList(true);
	}

	public void PrevReservePage()
	{
		footballerFilterAndSort.PrevPage();
		m_trainingResultViewedFlag = true;
		SetupReserveMemberList(true);
	}

	/// <summary>
	/// Sorting and filtering leave the viewed flag alone, so a rebuild can still jump to the
	/// result's footballer if it was not yet found.
	/// </summary>
	public void SortReserveMemberList()
	{
		footballerFilterAndSort.NextSort();
		SetupReserveMemberList(true);
	}

	public void FilterReserveMemberList()
	{
		footballerFilterAndSort.NextFilter();
		SetupReserveMemberList(true);
	}

	/// <summary>
	/// Rebuilds the starting list: a label at item 0, the goalkeeper at item 1, then field players,
	/// then a bench label and bench players. The frame is detached and hidden first because the
	/// items it was parented to are cleared. With a result, the trained footballer is selected;
	/// without one, the goalkeeper is selected, and a later member whose id matches
	/// m_selectFootballerID replaces that selection.
	/// </summary>
	private void SetupStartingMemberList()
	{
		selectFrame.transform.parent = m_uiPanelManager.transform;
		GameStateManager.DeactivateChildren(selectFrame, false);
		startingMemberList.list.ClearList();
		TeamData value = GameStateManager.TeamData.Value;
		int num = 0;
		bench_num = 0;
		Dictionary<long, OwnedFootballerData> value2 = GameStateManager.OwnedFootballerData.Value;
		startingMemberList.AddStartingLineupsLabel();
		OwnedFootballerData ownedFootballerData = value2[value.goalKeeper];
		if (ownedFootballerData != null)
		{
			startingMemberList.AddPlayer(num, value.goalKeeper, ownedFootballerData);
			num++;
			if (gameResult != null)
			{
				if (ownedFootballerData.id == gameResult.ownedData.id)
				{
					SetSelectPlayer(num, ownedFootballerData);
					m_uiPanelManager.BringInImmediate(0);
				}
			}
			else
			{
				SetSelectPlayer(num, ownedFootballerData);
				m_uiPanelManager.BringInImmediate(0);
			}
		}
		for (int i = 0; i < 10; i++)
		{
			// A zero field slot ends the whole method, so no bench players are listed after it.
			if (value.fieldPlayers[i] == 0)
			{
				return;
			}
			ownedFootballerData = value2[value.fieldPlayers[i]];
			if (ownedFootballerData != null)
			{
				startingMemberList.AddPlayer(num, value.fieldPlayers[i], ownedFootballerData);
				num++;
				if (gameResult != null)
				{
					if (ownedFootballerData.id == gameResult.ownedData.id)
					{
						SetSelectPlayer(num, ownedFootballerData);
						m_uiPanelManager.BringInImmediate(0);
					}
				}
				else if (m_selectFootballerID == ownedFootballerData.id)
				{
					SetSelectPlayer(num, ownedFootballerData);
				}
			}
		}
		for (int j = 0; j < 5; j++)
		{
			// Empty bench slots are skipped, but a bench id with no owned data stops the bench
			// loop.
			if (value.subPlayers[j] == 0)
			{
				continue;
			}
			ownedFootballerData = value2[value.subPlayers[j]];
			if (ownedFootballerData != null)
			{
				if (bench_num == 0)
				{
					startingMemberList.AddSubLabel();
				}
				startingMemberList.AddPlayer(num, value.subPlayers[j], ownedFootballerData);
				bench_num++;
				num++;
				if (gameResult != null)
				{
					if (ownedFootballerData.id == gameResult.ownedData.id)
					{
						SetSelectPlayer(num, ownedFootballerData);
						m_uiPanelManager.BringInImmediate(0);
					}
				}
				else if (m_selectFootballerID == ownedFootballerData.id)
				{
					SetSelectPlayer(num, ownedFootballerData);
				}
			}
			else
			{
				break;
			}
		}
	}

	/// <summary>
	/// Processed reserve list; its emptiness decides whether the reserve tab stays usable.
	/// </summary>
	private List<footballerDataHelperClass> reserveFootballerList = new List<footballerDataHelperClass>();

	private List<footballerDataHelperClass> reserveFootballerListFiltered;

	/// <summary>
	/// Set while GoToMiniGameScene is in progress and cleared on any failure.
	/// </summary>
	private bool checkFlag;

	/// <summary>
	/// Builds a helper for each reserve id and hands them to FootballerFilterAndSort, keeping the
	/// processed list as reserveFootballerList.
	/// </summary>
	private void PopulateReserveList()
	{
		TeamData value = GameStateManager.TeamData.Value;
		if (value != null)
		{
			value.AfterSetup();
		}
		Dictionary<long, OwnedFootballerData> value2 = GameStateManager.OwnedFootballerData.Value;
		if (reserveFootballerList == null)
		{
			reserveFootballerList = new List<footballerDataHelperClass>();
		}
		reserveFootballerList.Clear();
		if (value.reserves != null)
		{
			List<footballerDataHelperClass> list = new List<footballerDataHelperClass>();
			OwnedFootballerData ownedFootballerData = null;
			for (int i = 0; i < value.reserves.Length; i++)
			{
				ownedFootballerData = value2[value.reserves[i]];
				footballerDataHelperClass footballerHelper = new footballerDataHelperClass();
				footballerHelper.id = value.reserves[i];
				footballerHelper.rarity_id = ownedFootballerData.commonData.rarity_id;
				footballerHelper.position_id = ownedFootballerData.commonData.position_id;
				footballerHelper.level = ownedFootballerData.level;
				list.Add(footballerHelper);
			}
			footballerFilterAndSort.SetFootballerList(list);
			reserveFootballerList = footballerFilterAndSort.GetProcessedFootballerList();
		}
	}

	/// <summary>
	/// With frame true, the selection frame is detached and hidden before the reserve items it
	/// might sit on are cleared. The network-access indicator added here is removed at the end of
	/// the coroutine.
	/// </summary>
	private void SetupReserveMemberList(bool frame)
	{
		if (frame)
		{
			selectFrame.transform.parent = m_uiPanelManager.transform;
			GameStateManager.DeactivateChildren(selectFrame, false);
		}
		DialogManager.Instance.AddNetworkAccess();
		base.StartCoroutine(IEnumSetupReserveMemberList());
	}

	/// <summary>
	/// On the first build after a result, finds the trained footballer in the filtered list and
	/// jumps to its page: index 23 with 10 per page gives page 2. It then adds one page of
	/// reserves, with slot numbers starting at 18, and yields after each item so the list fills
	/// over several frames.
	/// </summary>
	private IEnumerator IEnumSetupReserveMemberList()
	{
		reserveFootballerListFiltered = footballerFilterAndSort.GetProcessedFootballerList();
		reserveMemberList.list.ClearList();
		TeamData teamData = GameStateManager.TeamData.Value;
		Dictionary<long, OwnedFootballerData> playerList = GameStateManager.OwnedFootballerData.Value;
		if (gameResult != null && !m_trainingResultViewedFlag)
		{
			int index = -1;
			for (int i = 0; i < reserveFootballerListFiltered.Count; i++)
			{
				OwnedFootballerData ownedFootballerData = playerList[reserveFootballerListFiltered[i].id];
				if (ownedFootballerData != null && ownedFootballerData.id == gameResult.ownedData.id)
				{
					index = i;
					break;
				}
			}
			if (index > -1)
			{
				footballerFilterAndSort.SetPage(index / footballerFilterAndSort.GetPerPage());
			}
		}
		int cnt = 17;
		reserveMemberList.AddReservesLabel(this);
		if (teamData.reserves != null && reserveFootballerListFiltered.Count > 0)
		{
			for (int i = 0; i < footballerFilterAndSort.GetPerPage(); i++)
			{
				// Stops at the end of the filtered list on the last page, and skips entries whose
				// id is 0.
				if (i + footballerFilterAndSort.GetPageStartIndex() >= reserveFootballerListFiltered.Count)
				{
					break;
				}
				if (reserveFootballerListFiltered[i + footballerFilterAndSort.GetPageStartIndex()].id == 0)
				{
					continue;
				}
				OwnedFootballerData data = playerList[reserveFootballerListFiltered[i + footballerFilterAndSort.GetPageStartIndex()].id];
				if (data != null)
				{
					reserveMemberList.AddPlayer(cnt, reserveFootballerListFiltered[i + footballerFilterAndSort.GetPageStartIndex()].id, data);
					cnt++;
					if (gameResult != null && !m_trainingResultViewedFlag)
					{
						// Marks the result as viewed, selects the trained footballer, shows the
						// reserve panel and switches to the RESULT panel.
						if (data.id == gameResult.ownedData.id)
						{
							m_trainingResultViewedFlag = true;
							SetSelectPlayer(cnt, data);
							m_uiPanelManager.BringInImmediate(2);
							SetButtonsType(PANEL_TYPE.RESULT);
						}
					}
					else if (m_selectFootballerID == data.id)
					{
						SetSelectPlayer(cnt, data);
					}
				}
				yield return false;
			}
		}
		else
		{
			// The reserve tab is disabled only when no reserves exist at all, not when a filter
			// merely empties the page.
			if (reserveFootballerList.Count <= 0)
			{
				isExistReserve = false;
				m_reserveMemberButton.enabled = false;
				m_reserveMemberButton.gameObject.renderer.enabled = false;
			}
			reserveMemberList.AddNoFootballerLabel();
		}
		Resources.UnloadUnusedAssets();
		if (DialogManager.Instance.IsNetworkAccess)
		{
			DialogManager.Instance.SubNetworkAccess();
		}
		yield return true;
	}
}
