/*
 * Handles leaving the team or match screen through the return button or the device back key. Awake
 * and OnLoadingScreenDestoryed control when the back key is live, and Start detects a running
 * TheGame and prepares a DeckLimit. RetunCheck asks for confirmation during a match's second half,
 * and Returning chooses where to go, saving or confirming unsaved team edits before EndTeam
 * destroys teams and players. GameScene.Kind as _next means no explicit destination, so the
 * match-type or previous scene is used.
 */
using System;
using UnityEngine;

public class ReturnButton : MonoBehaviour
{
	private TheGame game;

	/// <summary>
	/// True when Start found a TheGame; it selects the back-key behaviour and the return path.
	/// </summary>
	private bool isGame;

	public UIButton startButton;

	public DeckLimit deckLimit;

	public TeamManager teamManager;

	/// <summary>
	/// With a TeamManager attached, the back key stays off until its loading screen is destroyed.
	/// </summary>
	private void Awake()
	{
		if (this.teamManager != null)
		{
			this.teamManager.OnLoadingScreenDestoryed += this.OnLoadingScreenDestoryed;
			EscapeHandler.Instance.enabled = false;
		}
	}

	private void Start()
	{
		this.game = (UnityEngine.Object.FindObjectOfType(typeof(TheGame)) as TheGame);
		if (this.game)
		{
			this.isGame = true;
		}
		else
		{
			this.isGame = false;
		}
		this.deckLimit = new DeckLimit();
		// For a cup sign-up team the deck limit uses the current cup schedule if it is open now,
		// otherwise the next one if it exists, otherwise 0; current 5 closed and next 6 gives 6.
		// Without CupInfo the limit is not initialised.
		if (this.teamManager != null && this.teamManager.teamSignUp)
		{
			CupInfo value = GameStateManager.CupInfo.Value;
			int currentID = 0;
			if (value != null)
			{
				CupScheduleData cupScheduleData = null;
				CupScheduleData cupScheduleData2 = null;
				if (value.current_cup_schedule_id > 0)
				{
					cupScheduleData = CupScheduleDataManager.Get(value.current_cup_schedule_id);
				}
				if (value.next_cup_schedule_id > 0)
				{
					cupScheduleData2 = CupScheduleDataManager.Get(value.next_cup_schedule_id);
				}
				if (cupScheduleData != null && cupScheduleData.isOpening(DateTime.Now))
				{
					currentID = value.current_cup_schedule_id;
				}
				else if (cupScheduleData2 != null)
				{
					currentID = value.next_cup_schedule_id;
				}
				this.deckLimit.cup_schedule_id = currentID;
				this.deckLimit.Init(this.teamManager);
			}
		}
		else if (!this.isGame)
		{
			// Outside a match and sign-up, the limit is initialised with the TeamManager field as
			// it stands.
			this.deckLimit.Init(this.teamManager);
		}
	}

	/// <summary>
	/// isGame comes from Start and defaults to false; in a match the back key is swallowed,
	/// elsewhere it acts as the return button.
	/// </summary>
	private void OnLoadingScreenDestoryed()
	{
		EscapeHandler.Instance.enabled = true;
		if (this.isGame)
		{
			EscapeHandler.Instance.Push(new EscapeHandler.Callback(this.BlockDeviceBackButtonInGame));
			return;
		}
		EscapeHandler.Instance.Push(new EscapeHandler.Callback(this.OnClickReturnButton));
	}

	private void Update()
	{
		if (this.deckLimit != null)
		{
			this.deckLimit.Update();
		}
	}

	/// <summary>
	/// Both callbacks are removed, since which one was pushed depends on isGame.
	/// </summary>
	private void OnDestroy()
	{
		EscapeHandler.Instance.RemoveIfContain(new EscapeHandler.Callback(this.BlockDeviceBackButtonInGame));
		EscapeHandler.Instance.RemoveIfContain(new EscapeHandler.Callback(this.OnClickReturnButton));
	}

	public void BlockDeviceBackButtonInGame()
	{
		Debug.Log("Blocked!!!!");
	}

	public void OnClickReturnButton()
	{
		Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
		this.RetunCheck(GameScene.Kind);
	}

	/// <summary>
	/// In a match, does nothing while game.isStarting is set and disables the start button
	/// otherwise; in the second half the return waits for Yes (result 1), and No clears isStarting
	/// and re-enables the button.
	/// </summary>
	public void RetunCheck(GameScene _next = GameScene.Kind)
	{
		if (this.isGame)
		{
			if (this.game.isStarting)
			{
				return;
			}
			this.startButton.controlIsEnabled = false;
			if (this.game.is2ndHalf)
			{
				string text = null;
				TheGame.MatchType matchType = this.game.matchType;
				if (matchType == TheGame.MatchType.TrainingMatch)
				{
					text = "C_TEAM_MESSAGE_CONFIRM_RETURN_TRAININGMATCH";
				}
				else if (matchType == TheGame.MatchType.RepresentationGame)
				{
					text = "C_TEAM_MESSAGE_CONFIRM_RETURN_CUP_MATCH";
				}
				else if (matchType == TheGame.MatchType.NightRepresentationGame)
				{
					text = "C_TEAM_MESSAGE_CONFIRM_RETURN_NIGHT_CUP_MATCH";
				}
				else if (matchType == TheGame.MatchType.LegendMission)
				{
					text = "C_TEAM_MESSAGE_CONFIRM_RETURN_LEGEND_MATCH";
				}
				else
				{
					text = "C_TEAM_MESSAGE_CONFIRM_RETURN_MATCH";
				}
				DialogManager instance = DialogManager.Instance;
				instance.CallAppliDialog(TextDataManager.Change(text), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog _dialog, int _result)
				{
					if (_result == 1)
					{
						this.Returning(_next);
					}
					else
					{
						this.game.isStarting = false;
						this.startButton.controlIsEnabled = true;
					}
				}, 0f, -1);
			}
			else
			{
				this.Returning(_next);
			}
		}
		else
		{
			this.Returning(_next);
		}
	}

	/// <summary>
	/// In a match, leaves for the scene of its match type unless _next names a destination.
	/// Otherwise a sign-up or legend deck returns to its scene, asking first if the team was
	/// edited, while a plain team must pass the deck limit check and an edited one is sent to the
	/// server before the saved dialog moves on.
	/// </summary>
	public void Returning(GameScene _next = GameScene.Kind)
	{
		TeamManager teamManager = UnityEngine.Object.FindObjectOfType(typeof(TeamManager)) as TeamManager;
		TeamData teamData = null;
		string sceneName = null;
		if (this.isGame)
		{
			// Match types not listed leave sceneName null.
			switch (this.game.matchType)
			{
			case TheGame.MatchType.OfficialLeague:
				sceneName = "League";
				break;
			case TheGame.MatchType.FriendlyMatch:
				sceneName = "FriendMatchList";
				break;
			case TheGame.MatchType.TrainingMatch:
				sceneName = "Training";
				break;
			case TheGame.MatchType.RepresentationGame:
				sceneName = "RepresentationGame";
				break;
			case TheGame.MatchType.NightRepresentationGame:
				sceneName = "NightRepresentationGame";
				break;
			case TheGame.MatchType.LegendMission:
				sceneName = "LegendMissionScene";
				break;
			}
			Sound.PlayBgm(GameStateManager.DEFAULT_BGM_PLAY);
			this.EndTeam();
			if (_next != GameScene.Kind)
			{
				GameStateManager.GotoSceneFromMenuBar(_next, null);
			}
			else
			{
				GameStateManager.LoadLevelAndEffect(sceneName);
			}
			return;
		}
		bool flag = false;
		bool flag2 = false;
		if (teamManager != null)
		{
			flag = teamManager.teamSignUp;
		}
		if (teamManager != null)
		{
			flag2 = teamManager.teamLegend;
		}
		if (flag)
		{
			sceneName = "RepresentationGame";
			// An edited team leaves only on Yes, and on No the screen stays.
			if (teamManager != null && teamManager.isUpdated)
			{
				string message = TextDataManager.Change("C_CUP_RETURN DECK_SIGN_UP");
				DialogManager instance = DialogManager.Instance;
				instance.CallAppliDialog(message, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dialog, int result)
				{
					if (result == 1)
					{
						this.EndTeam();
						GameStateManager.LoadLevelAndEffect(sceneName);
					}
				}, 0f, -1);
				return;
			}
			this.EndTeam();
			GameStateManager.LoadLevelAndEffect(sceneName);
			return;
		}
		else if (flag2)
		{
			sceneName = "LegendMissionScene";
			if (teamManager != null && teamManager.isUpdated)
			{
				string message2 = LegendTextDataManager.Change("C_LEGEND_RETURN_DECK_SIGN_UP");
				DialogManager instance2 = DialogManager.Instance;
				instance2.CallAppliDialog(message2, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dialog, int result)
				{
					if (result == 1)
					{
						this.EndTeam();
						GameStateManager.LoadLevelAndEffect(sceneName);
					}
				}, 0f, -1);
				return;
			}
			this.EndTeam();
			GameStateManager.LoadLevelAndEffect(sceneName);
			return;
		}
		else
		{
			if (teamManager != null)
			{
				this.deckLimit.Init(teamManager);
				// A failed legend limit check keeps the user on this screen.
				if (!this.deckLimit.IsLegendMaxCheck())
				{
					return;
				}
			}
			if (teamManager != null && teamManager.isUpdated)
			{
				teamData = GameStateManager.TeamData.Value;
				// EndTeam and navigation happen only after the save succeeds, and the callback
				// returns whether it did.
				new Network.MessageSaveUserTeam(delegate(Network.Message message)
				{
					if (message.IsSuccess)
					{
						Debug.Log("Team Data was sent.");
						this.EndTeam();
						this.ShowTheDialogue(_next);
						return true;
					}
					return false;
				}, teamData).Send();
				return;
			}
			this.EndTeam();
			if (_next != GameScene.Kind)
			{
				GameStateManager.GotoSceneFromMenuBar(_next, null);
			}
			else
			{
				GameStateManager.GotoPrevScene();
			}
			return;
		}
	}

	/// <summary>
	/// Destroys the player team object, every Player in the scene and the opposing team, removes
	/// the TheGame component, and restores full-screen use.
	/// </summary>
	private void EndTeam()
	{
		GameObject gameObject = null;
		Player[] array = null;
		gameObject = GameObject.Find("Player Team");
		if (gameObject != null)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		array = (UnityEngine.Object.FindObjectsOfType(typeof(Player)) as Player[]);
		if (array != null)
		{
			Player[] array2 = array;
			for (int i = 0; i < array2.Length; i++)
			{
				UnityEngine.Object.Destroy(array2[i].gameObject);
			}
		}
		gameObject = GameObject.Find("Opposing Team");
		if (gameObject != null)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		if (this.game != null)
		{
			UnityEngine.Object.Destroy(this.game);
		}
		GameStateManager.SetUseFullScreen(true);
	}

	private void ShowTheDialogue(GameScene _next = GameScene.Kind)
	{
		DialogManager instance = DialogManager.Instance;
		instance.CallAppliDialog(TextDataManager.Change("C_TEAM_MESSAGE_CONFIRM_SAVED"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
		{
			if (_next != GameScene.Kind)
			{
				GameStateManager.GotoSceneFromMenuBar(_next, null);
			}
			else
			{
				GameStateManager.GotoPrevScene();
			}
		}, 0f, -1);
	}

	/// <summary>
	/// Static entry that runs Returning with the default destination on the first ReturnButton
	/// found.
	/// </summary>
	public static void GotoReturn()
	{
		Debug.Log("ReturnButton.GotoReturn");
		ReturnButton returnButton = UnityEngine.Object.FindObjectOfType(typeof(ReturnButton)) as ReturnButton;
		returnButton.Returning(GameScene.Kind);
	}
}
