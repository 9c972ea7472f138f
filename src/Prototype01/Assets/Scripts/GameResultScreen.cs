/*
 * Builds and runs the post-match result screen. Awake fills the header from GameResult, the user
 * data and the static formationPrize, shows the matching WIN, LOSS or DRAW marker and picks the
 * close button text by loaded scene name. Start then fills the ScrollList with training rewards,
 * goal scorers and player ratings. After an optional cup warning dialog, a shared callback hides
 * the list while GameResult.ReportLevelUp runs, then starts any tutorial clear action, restores
 * the list and may offer a Facebook post for a won friendly match. HideIt closes the screen for
 * each scene, and the legend methods fetch or reuse legend info to show appearance or end dialogs.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using Network;

public class GameResultScreen : MonoBehaviour
{
	public GameObject playerEmblem = null;
	public GameObject opponentEmblem = null;
	public GameObject WIN = null;
	public GameObject LOSS = null;
	public GameObject DRAW = null;
	public Label playerTeamName = null;
	public Label opponentName = null;
	public Label playerTeamScore = null;
	public Label opponentScore = null;
	public Label experience = null;
	public Label gamePoint = null;
	public Label teamMoney = null;
	public Label formationLabel = null;
	public LabelButton closeButton = null;
	/// <summary>
	/// Prefab row added only after League, cup or night cup matches where exp, money and supporters
	/// are all above zero.
	/// </summary>
	public GameResultScreenListItem Fombom = null;
	/// <summary>
	/// Heading row for the training rewards; its viewFormationName gets the same text as
	/// formationLabel.
	/// </summary>
	public GameResultScreenListItemFomRew FomRewTitle = null;
	/// <summary>
	/// Prefab for one row per training reward item, showing its icon and name.
	/// </summary>
	public GameResultScreenListItemFomRew FomRew = null;
	public ScrollList listInfo = null;
	public GameResultScreenListItem prefabListItemFootballer = null;
	public GameResultScreenListItem prefabListItemPointGetter = null;
	public GameResultScreenListItem prefabListItemPlayerEvaluation = null;
	
	/// <summary>
	/// Prefab instantiated into m_appearanceLegendObj when a legend entry has not been seen yet;
	/// the instance is destroyed if its schedule data cannot be found.
	/// </summary>
	public CLegendAppearanceScene m_appearanceLegendPrefab = null;
	private CLegendAppearanceScene m_appearanceLegendObj = null;
	/// <summary>
	/// Tutorial scene located after its prefab is instantiated; CallbackTutorial2 destroys it and
	/// clears this field.
	/// </summary>
	private Tutorial2Scene objectT2scene = null;
	public SocialManager sm = null;
	public int legendScheduleId = 10;
	
	private Network.MessageGetUserBoxItems.InBoxItemData mItemData = null;
	/// <summary>
	/// Static, so it must be filled before this screen is instantiated, because Awake reads its
	/// formation ids and prizes at once.
	/// </summary>
	public static GameResultScreen.FormationPrize formationPrize;
	
	/// <summary>
	/// Rewards of the tactical training whose formation matches the one Awake resolved; Start lists
	/// them after a won Training match.
	/// </summary>
	private TacticalTrainingRewardData[] trainingRewards = null;
	
	/// <summary>
	/// Built by sendFBFeedForFriendMatch and posted later by CallBackFacebookDialog, so it must
	/// keep its value between the confirm dialog and the answer.
	/// </summary>
	private string fbMessage = string.Empty;
	
	/// <summary>
	/// Posts the first-round cup message at most once. The phase pref must be 1 and the turn flag
	/// 0, and the flag is set to 1 only after a post. If the user is not logged in or the switch is
	/// off, the post is tried again on a later result.
	/// </summary>
	private void FacebookFeedPhase1()
	{
		if (PlayerPrefs.GetInt("FacebookFeedCupMatchPhase", -1) == 1 && 
			PlayerPrefs.GetInt("FacebookFeedCupMatchTurn1", 0) == 0)
		{
			string _message = TextDataManager.Change("C_FACEBOOK_MESSAGE_QUALIFIED_FIRST_ROUND");
			
			if(FacebookHelper.IsFacebookLogin() && 
				GameConstantDataManager.GetConstantData("ENABLE_QUALIFIED_NEXT_FACEBOOK_SWITCH").intValue == 1)
			{
				FacebookHelper.FacebookPostMessage(_message, string.Empty, string.Empty, string.Empty);
				PlayerPrefs.SetInt("FacebookFeedCupMatchTurn1", 1);
				Debug.Log("Send Message To Facebook" + _message);
			}
			
		}
	}

	/// <summary>
	/// Runs before Start, which relies on the trainingRewards value set here.
	/// </summary>
	private void Awake()
	{
		// All three result markers start hidden so that only the one matching GameResult.result is
		// shown further down.
		GameResult.isGameFinished = false;
		WIN.active = false;
		LOSS.active = false;
		DRAW.active = false;
		UserData data = GameStateManager.UserData.Value;
		playerTeamName.text = data.club_name;
		EmblemData data2 = EmblemDataManager.Get(data.emblem_id);
		playerEmblem.renderer.material.mainTexture = data2.LoadIcon();
		data2 = EmblemDataManager.Get(GameResult.opponentEmblemID);
		opponentEmblem.renderer.material.mainTexture = data2.LoadIcon();
		opponentName.text = GameResult.opponentName;
		playerTeamScore.text = GameResult.playerTeamScore.ToString();
		opponentScore.text = GameResult.opposingTeamScore.ToString();
		FormationData data3 = FormationDataManager.Get(formationPrize.useFormationId_in1stHalf);
		FormationData data4 = FormationDataManager.Get(formationPrize.useFormationId_in2ndHalf);
		// The label reads "[A]" for one formation, or "[A] / [B]" when the two halves used
		// different formations.
		this.formationLabel.text = "[" + data3.name + "]";
		if (formationPrize.useFormationId_in1stHalf != formationPrize.useFormationId_in2ndHalf)
		{
			// From here data3 holds the second-half formation when the halves differ, and the
			// first-half one otherwise; the training lookup below matches against it.
			data3 = FormationDataManager.Get(formationPrize.useFormationId_in2ndHalf);
			this.formationLabel.text = this.formationLabel.text + " / [" + data3.name + "]";
		}
		experience.text = formationPrize.exp.ToString();
		gamePoint.text = formationPrize.supporters.ToString();
		teamMoney.text = formationPrize.money.ToString();
		TacticalTrainingData[] allDataToArray = TacticalTrainingDataManager.AllDataToArray;
		// Takes the first training whose formation_id matches; trainingRewards stays null when
		// none matches.
		for (int i = 0; i < allDataToArray.Length; i++)
		{
			TacticalTrainingData data5 = allDataToArray[i];
			if (data5.formation_id == data3.id)
			{
				trainingRewards = TacticalTrainingRewardDataManager.Get(data5.id);
				break;
			}
		}
		// Scene names not listed here keep the button's existing text.
		switch (Application.loadedLevelName)
		{
			case "League":
				this.closeButton.Text = TextDataManager.Change("C_LEAGUE_LABEL_NEXTGAME");
				break;
			case "Training":
				this.closeButton.Text = TextDataManager.Change("C_LEAGUE_LABEL_RETURNTRAINING");
				break;
			case "RepresentationGame":	//国際大会
				// Only the international cup scene tries the first-round Facebook post.
				FacebookFeedPhase1();
				this.closeButton.Text = TextDataManager.Change("C_COMMON_BUTTON_OK");
				break;
			case "NightRepresentationGame":	//ナイトカップ
				this.closeButton.Text = TextDataManager.Change("C_COMMON_BUTTON_OK");
				break;
			case "FriendMatchList":
				this.closeButton.Text = TextDataManager.Change("C_COMMON_BUTTON_OK");
				break;
			case "LegendMissionScene":	// レジェンド
				this.closeButton.Text = TextDataManager.Change("C_COMMON_BUTTON_OK");
				break;
		}
		switch (GameResult.result)
		{
			case GameResult.Result.WIN:
				this.WIN.active = true;
				break;
			case GameResult.Result.Loss:
				this.LOSS.active = true;
				break;
			case GameResult.Result.Draw:
				this.DRAW.active = true;
				break;
		}
		CameraUtility.setupCamera();
	}

	/// <summary>
	/// Fills the list from top to bottom: training rewards, scorers, ratings, then the formation
	/// bonus, and finally runs PopupCallback.
	/// </summary>
	private void Start()
	{
		switch (Application.loadedLevelName)
		{
			case "RepresentationGame":
				break;
			case "NightRepresentationGame":
			case "League":
				break;
			case "Training":
				// Reward rows appear only after a won Training match with at least one reward,
				// framed by footballer rows created with no text.
				if (GameResult.result == GameResult.Result.WIN && trainingRewards.Length > 0)
				{
					this.listInfo.CreateItem(this.prefabListItemFootballer.gameObject);
					GameResultScreenListItemFomRew data = (GameResultScreenListItemFomRew)this.listInfo.CreateItem(this.FomRewTitle.gameObject);
					data.viewFormationName.Text = this.formationLabel.text;
					TacticalTrainingRewardData[] array = trainingRewards;
					for (int i = 0; i < array.Length; i++)
					{
						TacticalTrainingRewardData tacticalTrainingRewardData = array[i];
						GameResultScreenListItemFomRew data2 = (GameResultScreenListItemFomRew)this.listInfo.CreateItem(this.FomRew.gameObject);
						ItemData itemData = ItemDataManager.Get(tacticalTrainingRewardData.item_id);
						Debug.Log("t.item_id = " + tacticalTrainingRewardData.item_id);
						data2.viewItemRenderer.material.mainTexture = itemData.LoadIcon();
						string str = itemData.name;
						// Friend-point rewards read as a count with "pt", e.g. "Name 30pt"; all
						// other items read as "Name x2".
						if (itemData.category_id == ItemCategoryId.FRIEND_POINT)
						{
							str += " " + tacticalTrainingRewardData.item_count + "pt";
						}
						else
						{
							str = str + " x" + tacticalTrainingRewardData.item_count;
						}
						data2.viewItemName.Text = str;

					}
					this.listInfo.CreateItem(this.prefabListItemFootballer.gameObject);
				}
				break;
			case "FriendMatchList":
				break;
		}
		// A 0-0 match skips the whole scorer section.
		if (GameResult.playerTeamScore != 0 || GameResult.opposingTeamScore != 0)
		{
			this.listInfo.CreateItem(this.prefabListItemPointGetter.gameObject);
			// Both scorer arrays are walked in step by index, so the opposing array and both
			// ScoredTime arrays must be at least as long as playerTeamsScoreres. The first index
			// where both sides are null ends the list. Each row puts the player's scorer on the
			// left and the opponent's on the right, with the minute and an apostrophe, e.g. 23
			// becomes "23'".
			for (int i = 0; i < GameResult.playerTeamsScoreres.Length; i++)
			{
				string str = GameResult.playerTeamsScoreres[i];
				string str2 = GameResult.opposingTeamsScoreres[i];
				if (str == null && str2 == null)
				{
					break;
				}
				GameResultScreenListItem data = (GameResultScreenListItem)this.listInfo.CreateItem(this.prefabListItemFootballer.gameObject);
				if (str != null)
				{
					data.viewName[GameResultScreenListItem.LEFT].Text = str;
					data.viewValue[GameResultScreenListItem.LEFT].Text = GameResult.playerTeamScoredTime[i].ToString() + "'";
				}
				if (str2 != null)
				{
					data.viewName[GameResultScreenListItem.RIGHT].Text = str2;
					data.viewValue[GameResultScreenListItem.RIGHT].Text = GameResult.opposingTeamScoredTime[i].ToString() + "'";
				}
			}
			this.listInfo.CreateItem(this.prefabListItemFootballer.gameObject);
		}
		this.listInfo.CreateItem(this.prefabListItemPlayerEvaluation.gameObject);
		// Names are read until the first null. A rating below 1 shows the not-played text; any
		// other rating shows one decimal, e.g. 7 shows "7.0".
		for (int j = 0; j < GameResult.playerTeamMembers.Length; j++)
		{
			string text = GameResult.playerTeamMembers[j];
			if (text == null)
			{
				break;
			}
			GameResultScreenListItem data = (GameResultScreenListItem)this.listInfo.CreateItem(this.prefabListItemFootballer.gameObject);
			data.viewName[GameResultScreenListItem.LEFT].Text = text;
			float rating = GameResult.playerTeamRatings[j];
			string str3;
			if (rating < 1f)
			{
				str3 = TextDataManager.Change("C_LEAGUE_LABEL_EVALUATION_NOT_PLAY");
			}
			else
			{
				str3 = rating.ToString("F1");
			}
			data.viewValue[GameResultScreenListItem.LEFT].Text = str3;
			
		}
		// Only League and the two cup scenes add the closing empty row and the formation-bonus
		// row.
		switch (Application.loadedLevelName)
		{
			case "League":
			case "RepresentationGame":	// 国際大会
			case "NightRepresentationGame":	// ナイトカップ
				this.listInfo.CreateItem(this.prefabListItemFootballer.gameObject);
				if(formationPrize.exp > 0 && formationPrize.money > 0 && formationPrize.supporters > 0)
				{
					this.listInfo.CreateItem(this.Fombom.gameObject);
				}
				
				break;
			case "Training":
			case "FriendMatchList":
			case "LegendMissionScene":	// レジェンド
				break;
		}
		// Shared last step of setup: it runs either at once or after the cup warning dialog
		// closes, and it ignores its arguments.
		Dialog.Callback PopupCallback = delegate(Dialog dialog, int result)
		{
			//フェードで遷移するまでにUIを非表示にする
			GameStateManager.DeactivateChildren(listInfo.gameObject, false);
			listInfo.gameObject.SetActiveRecursively(false); 

			// The list stays hidden until ReportLevelUp calls back. Then the tutorial clear
			// action, the list restore, the camera rect for aspect ratios under 1 and the
			// friendly-match Facebook offer run, in that order.
			GameResult.ReportLevelUp(delegate()
			{
				StartT2MissionClear();

				GameStateManager.DeactivateChildren(listInfo.gameObject, true);
				listInfo.gameObject.SetActiveRecursively(true); 
				if(Settings.Instance.ScreenAspectRatio < 1f)
				{
					SetInfoListCam();
				}

				sendFBFeedForFriendMatch();

			});
		};

		// When the cup's second half is not open, a warning is shown first; the night cup scene
		// uses its own message key.
		if (GameResult.isCupNotOpen)
		{
			string dialogtext = "C_CUP_MESSAGE_ERROR_START_SECOND_HALF_NOT_OPEN";
			if(Application.loadedLevelName == "NightRepresentationGame")
			{
				dialogtext = "C_NIGHT_CUP_MESSAGE_ERROR_START_SECOND_HALF_NOT_OPEN";
			}
			DialogManager dm = DialogManager.Instance;
			dm.CallAppliDialog(TextDataManager.Change(dialogtext), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, PopupCallback, 0f);
		}
		else
		{
			// With no dialog, the callback is run directly with a null dialog and result 0.
			PopupCallback(null, 0);
		}
	}

	/// <summary>
	/// Builds fbMessage and asks for confirmation only after a win in FriendMatchList, with a
	/// Facebook login and the feature switch at 1.
	/// </summary>
	private void sendFBFeedForFriendMatch()
	{
		if(WIN.active)
		{
			UserData userdata = GameStateManager.UserData.Value;
			
			if (Application.loadedLevelName == "FriendMatchList" &&
				FacebookHelper.IsFacebookLogin() &&
				GameConstantDataManager.GetConstantData("ENABLE_FRIENDLY_MATCH_FACEBOOK_SWITCH").intValue == 1)
			{
				string goalMembers = string.Empty;
				// Counts goals per scorer name and skips null slots, e.g. A, B, A gives A:2 and
				// B:1. Hashtable key order is not defined, so the joined order may differ from the
				// scoring order.
				Hashtable _hashtable = new Hashtable();
				for(int i = 0; i < GameResult.playerTeamsScoreres.Length; i++)
				{
					string name = GameResult.playerTeamsScoreres[i];
					if (name == null)
					{
						continue;
					}
					
					if(_hashtable.Contains(name))
					{
						_hashtable[name] = (int)_hashtable[name] + 1;
					}
					else
					{
						_hashtable.Add(name, 1);
					}
				
				}
				int nMembers = _hashtable.Count;
				int nCount = 0;
				// The separator goes between entries but not after the last one.
				foreach(string key in _hashtable.Keys)
				{
					goalMembers += string.Format(TextDataManager.Change("NX_FACEBOOK_MESSAGE_FRIENDLY_MATCH_SCORE"), key, _hashtable[key]);
					nCount++;
					if (nCount < nMembers)
					{
						goalMembers += TextDataManager.Change("NX_FACEBOOK_MESSAGE_FRIENDLY_MATCH_SEPERATOR");
					}
				}
				
				string prefix = "NX_FACEBOOK_MESSAGE_FRIENDLY_MATCH_{0}";
				
				// Picks a random template number from 1 to range. When the formatted text comes
				// back equal to the key itself, that number counts as missing and range shrinks to
				// rand-1, e.g. a miss on 50 limits the next pick to 1..49. If range reaches 0, the
				// loop stops with fbMessage holding the last attempt.
				int range = 81;
				while(range > 0)
				{
					int rand = UnityEngine.Random.Range(0, range) + 1;
					string _message = string.Format(prefix, rand);
					// Template arguments by index: {0} club name, {1} opponent, {2} and {3}
					// scores, {4} scorer list, {5} invitation id.
					fbMessage = string.Format(TextDataManager.Change(_message), userdata.club_name, GameResult.opponentName, GameResult.playerTeamScore, GameResult.opposingTeamScore, goalMembers, GameStateManager.UserData.Value.invitation_id);
					
					if(fbMessage == _message)
					{
						range = rand - 1;
						continue;
					}
					
					Debug.Log("Facebook message prepared: " + fbMessage);
					break;
				}
				
				string short_message = fbMessage;
				// Only the preview in the confirm dialog is capped. Text over 110 characters
				// becomes its first 109 characters plus "...", 112 in all, while the full
				// fbMessage is what gets posted.
				if(short_message.Length > 110)
				{
					short_message = short_message.Substring(0, 109) + "...";
				}
				DialogManager dm = DialogManager.Instance;
				dm.CallAppliDialog( string.Format(TextDataManager.Change("C_FRIEND_MESSAGE_INVITE_FACEBOOK_POST_CONFIRM"), short_message), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, new Dialog.Callback(CallBackFacebookDialog), 0f);
			}
		}
	}
	/// <summary>
	/// Close handler: clears the owning scene's result-open flag, while League also brings panel 0
	/// back in and Training restarts its screen. It then resets every Team in the scene and
	/// destroys this screen.
	/// </summary>
	public void HideIt()
	{
		switch (Application.loadedLevelName)
		{
			case "League":
				Debug.Log("<color=lime>HideIt League</color>");
				UIPanelManager uipanelManager = UnityEngine.Object.FindObjectOfType(typeof(UIPanelManager)) as UIPanelManager;
				uipanelManager.BringInImmediate(0);
				LeagueManager leagueManager = UnityEngine.Object.FindObjectOfType(typeof(LeagueManager)) as LeagueManager;
				leagueManager.resultScreenIsOpen = false;
				break;
			case "Training":
				TrainingScene.Instance.StartTrainingScreen();
				break;
			case "RepresentationGame":
				RepresentationGameScene representationGameScene = UnityEngine.Object.FindObjectOfType(typeof(RepresentationGameScene)) as RepresentationGameScene;
				if(representationGameScene != null)
				{
					representationGameScene.isOpenResult = false;
				}
				break;
			case "NightRepresentationGame":
				NightRepresentationGameScene nightRepresentationGameScene = UnityEngine.Object.FindObjectOfType(typeof(NightRepresentationGameScene)) as NightRepresentationGameScene;
				if(nightRepresentationGameScene != null)
				{
					nightRepresentationGameScene.isOpenResult = false;
				}
				break;
			case "FriendMatchList":
				FriendMatchScene friendMatchScene = UnityEngine.Object.FindObjectOfType(typeof(FriendMatchScene)) as FriendMatchScene;
				if(friendMatchScene != null)
				{
					friendMatchScene.isOpenResult = false;
				}			
				break;
			case "LegendMissionScene":
				Debug.Log("<color=lime>HideIt LegendMissionScene</color>");
				LegendMissionScene legendMissionScene = UnityEngine.Object.FindObjectOfType(typeof(LegendMissionScene)) as LegendMissionScene;
				if(legendMissionScene != null)
				{
					legendMissionScene.isOpenResult = false;
				}	
				break;
		}
		// Teams are reset after the scene hook so every match object is back in its starting state
		// before the screen is destroyed.
		Team[] array = UnityEngine.Object.FindObjectsOfType(typeof(Team)) as Team[];
		Team[] array2 = array;
		for (int i = 0; i < array2.Length; i++)
		{
			Team team = array2[i];
			team.ResetTeamAndPlayers();
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}
	
	/// <summary>
	/// True only in the League scene; every other scene name gives false.
	/// </summary>
	bool checkLoadName()
	{
		bool ret = false;
		switch (Application.loadedLevelName)
		{
			case "League":
				ret = true;
				break;
			default:
				break;
		}
		return ret;
	}
	
	// レジェンドゲットのスタートタイミングの確認
	bool checkLegendStartLoadName()
    {
		bool result = false;
		switch (Application.loadedLevelName)
		{
			case "League":
				result = true;
				break;
			default:
				break;
		}
		return result;
    }

    // legend
    void getLegendState()
    {
        // League fetches fresh legend info from the server, with checkLegendState as the callback;
        // other scenes reuse the cached GameStateManager.LegendInfo by passing null.
        if (checkLegendStartLoadName())
        {
            new MessageGetLegendInfo(checkLegendState, OnCallbackLegendErrorDialog).Send();
        }
        else
        {
            checkLegendState(null);
        }
    }
	/// <summary>
	/// Returns false only when the League request failed; every other path returns true. _message
	/// is read only in League, so null is fine in other scenes. The cached info is updated before
	/// it is read below.
	/// </summary>
	public bool checkLegendState(Message _message)
	{
        if (checkLegendStartLoadName())	// leagueからの遷移時のみ
        {
            if (!_message.IsSuccess)
            {
                return false;
            }

            Network.MessageGetLegendInfo message = (MessageGetLegendInfo)_message;

            GameStateManager.LegendInfo.UpdateData(message.InfoData);
        }
        Debug.Log("<color=lime>LegendInfo取得</color>");

		LegendInfo info	= GameStateManager.LegendInfo.Value;

        // A schedule id of 0 leads to the else branch, which checks only the previous schedule's
        // pending end dialog.
        if (info.legend_schedule_id != 0)
        {
            LegendScheduleData legendScheduleData = LegendScheduleDataManager.Get(info.legend_schedule_id);
            if (legendScheduleData == null) // リザルトの方がレジェンドのサーバー取得より先に通ってしまった場合はデストロイ
            {
                if (m_appearanceLegendObj != null)
                {
                    Destroy(m_appearanceLegendObj.gameObject);
                    m_appearanceLegendObj = null;
                }
                return true;
            }

			if (legendScheduleData.GetTimeSpanFromEnd(System.DateTime.Now).TotalSeconds < 0) // 終了時刻を過ぎた場合
			{
				// 過去の情報でまだ終了ダイアログ表示されていない場合はここで入る
				if (info.previous_legend_schedule_id != 0 &&
				    checkLegendStartLoadName() && 
				    info.previous_legend_circle_result != null && 
				    info.previous_legend_circle_result[1].entry_viewed == 1 &&
				    info.previous_legend_circle_result[1].result_viewed == 0)
				{
					// A pending end dialog for the previous schedule is shown first and the method
					// returns, so the appearance below waits for a later call.
					LegendScheduleData legendPreviousScheduleData = LegendScheduleDataManager.Get(info.previous_legend_schedule_id);
					
					string endPlayerName = string.Empty;
					// The shown name is the PC footballer for captain_id when manager_flg is 0,
					// and manager_name otherwise; an unknown footballer ends the method with no
					// dialog.
					if (legendPreviousScheduleData.manager_flg == 0)
					{
						int captain_id = legendPreviousScheduleData.captain_id;
						Debug.Log("<color=lime>StartT2MissionClear Start</color>");
						PcFootballerData pcFootballerData = PcFootballerDataManager.GetPcFootBaller (captain_id);
						if (pcFootballerData == null)
						{
							return true;
							//ダメだった場合
						}
						endPlayerName = pcFootballerData.name;
					}
					else
					{
						endPlayerName = legendPreviousScheduleData.manager_name;
					}
					string text = LegendTextDataManager.Change ("LEGEND_MESSAGE_MISSION_END");
					text = string.Format (text, endPlayerName);
					
					GameObject dialog = Resources.Load ("LegendMission/LegendDialog") as GameObject;
					GameObject missionEndDialog = Instantiate (dialog) as GameObject;
					LegendDialog _dialogComponent = missionEndDialog.GetComponent<LegendDialog>();
					_dialogComponent.setTextLabel (text);
					_dialogComponent.setCallBack(LegendCallBack, null);
					_dialogComponent.ELegendDialogButtonType = eLegendDialogButtonType.OK;
					_dialogComponent.ELegendDialogCallBackType = eLegendDialogCallBackType.RESULT;
					
					// The locals are cleared before UnloadUnusedAssets so the loaded dialog prefab
					// is no longer referenced from here.
					dialog = null;
					missionEndDialog = null;
					_dialogComponent = null;
					Resources.UnloadUnusedAssets ();
					
					return true;
				}
				
				// レジェンド来てたら演出
				LegendCircleResult legendCircleResult = info.legend_circle_result[1];	// 第２節
				// When the entry has not been seen in League, plays the appearance and then shows
				// the start dialog, with ENTRY type, from the rotation callback.
				if (legendCircleResult.entry_viewed == 0 && 
				    checkLegendStartLoadName() )
				{
					Debug.Log("<color=lime>StartT2MissionClear Start</color>");
					m_appearanceLegendObj = Instantiate(m_appearanceLegendPrefab) as CLegendAppearanceScene;
					if( m_appearanceLegendObj != null )
					{
						if (legendScheduleData != null)
						{
							m_appearanceLegendObj.createLegendPlayerModel(legendScheduleData);
							m_appearanceLegendObj.changeLightActive( true );
							GameStateManager.SetBlinkLegendMission(true); // HomeのLegendMissionのアイコンを点滅させる為 

							// The callback names the entrant in the same captain-or-manager way as
							// the end dialogs.
							m_appearanceLegendObj.starteEngineRotation( delegate(int in_index, LegendScheduleData in_scheduleData) {
								
								string entryPlayerName = string.Empty;
								
								if (in_scheduleData.manager_flg == 0)
								{
									PcFootballerData pcFootballerData = PcFootballerDataManager.GetPcFootBaller (in_scheduleData.captain_id);
									if (pcFootballerData == null)
									{
										return;
										//ダメだった場合
									}
									entryPlayerName = pcFootballerData.name;
								}
								else
								{
									entryPlayerName = in_scheduleData.manager_name;
								}
								
								string text = string.Format (LegendTextDataManager.Change ("LEGEND_MESSAGE_MISSION_START"), entryPlayerName);
								
								GameObject dialog = Resources.Load ("LegendMission/LegendDialog") as GameObject;
								GameObject missionEndDialog = Instantiate (dialog) as GameObject;
								LegendDialog _dialogComponent = missionEndDialog.GetComponent<LegendDialog>();
								_dialogComponent.setTextLabel (text);
								_dialogComponent.setCallBack(LegendCallBack, null);
								_dialogComponent.ELegendDialogButtonType = eLegendDialogButtonType.OK;
                                _dialogComponent.ELegendDialogCallBackType = eLegendDialogCallBackType.ENTRY;
								
								dialog = null;
								missionEndDialog = null;
								_dialogComponent = null;
								Resources.UnloadUnusedAssets ();
								return;
							} );
						}
						else
						{
							if( m_appearanceLegendObj != null )
							{
								Destroy( m_appearanceLegendObj.gameObject );
								m_appearanceLegendObj = null;
							}
						}
					}
					Resources.UnloadUnusedAssets();
				}
				else if( legendCircleResult.entry_viewed == 1 &&
				         legendCircleResult.result_viewed == 0 )
				{
					GameStateManager.SetBlinkLegendMission(true); // backからの遷移用にここでも
				}
			}
			else // 期間内試合なのでレジェンド首脳陣情報削除
			{
				// Passing true checks only the current schedule's pending end dialog.
				checkLegendMissionEndDialog( info, true );
			}
		}
        else // 期間内のではないので、レジェンド首脳陣情報削除
        {
			// Passing no flag checks only the previous schedule's pending end dialog.
			checkLegendMissionEndDialog( info );
        }
		return true;
	}

	/// <summary>
	/// Callback given to every LegendDialog this screen opens; it only logs.
	/// </summary>
	public void LegendCallBack()
    {
		Debug.Log ("<color=cyan>Success! LegendApperad</color>");
    }

	/// <summary>
	/// With in_isCheckTime false, shows the previous schedule's end dialog when its second-circle
	/// entry was seen but its result was not; with true, it does the same for the current schedule.
	/// The previous id is read again from GameStateManager.LegendInfo, the same source
	/// checkLegendState passes in.
	/// </summary>
	private void checkLegendMissionEndDialog( LegendInfo in_info, bool in_isCheckTime = false /* 期間チェックをするかしないか */ )
	{
		if (!in_isCheckTime)
		{
			// 過去の情報でまだ終了ダイアログ表示されていない場合はここで入る
			if (in_info.previous_legend_schedule_id != 0 &&
			    in_info.previous_legend_circle_result != null && 
			    in_info.previous_legend_circle_result[1].entry_viewed == 1 &&
			    in_info.previous_legend_circle_result[1].result_viewed == 0)
			{
				LegendInfo légendInfo = GameStateManager.LegendInfo.Value;
				LegendScheduleData legendPreviousScheduleData = LegendScheduleDataManager.Get(légendInfo.previous_legend_schedule_id);

				string endPlayerName = string.Empty;
				if (legendPreviousScheduleData.manager_flg == 0)
				{
					int captain_id = legendPreviousScheduleData.captain_id;
					Debug.Log("<color=lime>StartT2MissionClear Start</color>");
					PcFootballerData pcFootballerData = PcFootballerDataManager.GetPcFootBaller (captain_id);
					if (pcFootballerData == null)
					{
						return;
						//ダメだった場合
					}
					endPlayerName = pcFootballerData.name;
				}
				else
				{
					endPlayerName = legendPreviousScheduleData.manager_name;
				}
				
				string text = LegendTextDataManager.Change ("LEGEND_MESSAGE_MISSION_END");
				text = string.Format (text, endPlayerName);
				
				GameObject dialog = Resources.Load ("LegendMission/LegendDialog") as GameObject;
				GameObject missionEndDialog = Instantiate (dialog) as GameObject;
				LegendDialog _dialogComponent = missionEndDialog.GetComponent<LegendDialog>();
				_dialogComponent.setTextLabel (text);
				_dialogComponent.setCallBack(LegendCallBack, null);
				_dialogComponent.ELegendDialogButtonType = eLegendDialogButtonType.OK;
				_dialogComponent.ELegendDialogCallBackType = eLegendDialogCallBackType.RESULT;
				
				dialog = null;
				missionEndDialog = null;
				_dialogComponent = null;
				Resources.UnloadUnusedAssets ();
			}
		}
		else // 期間内試合なのでレジェンド首脳陣情報削除
		{
			if (in_info.legend_schedule_id != 0)
			{
				LegendCircleResult legendCircleResult = in_info.legend_circle_result[1];	// 第２節
				if (legendCircleResult.entry_viewed == 1 && 
				    legendCircleResult.result_viewed == 0)
				{
					LegendInfo légendInfo = in_info;
					LegendScheduleData legendScheduleData = LegendScheduleDataManager.Get(légendInfo.legend_schedule_id);
					int captain_id = legendScheduleData.captain_id;
					Debug.Log("<color=lime>StartT2MissionClear Start</color>");
					
					string endPlayerName = string.Empty;
					if (legendScheduleData.manager_flg == 0)
					{
						PcFootballerData pcFootballerData = PcFootballerDataManager.GetPcFootBaller (captain_id);
						if (pcFootballerData == null)
						{
							return;
							//ダメだった場合
						}
						endPlayerName = pcFootballerData.name;
					}
					else
					{
						endPlayerName = legendScheduleData.manager_name;
					}
					
					string text = LegendTextDataManager.Change ("LEGEND_MESSAGE_MISSION_END");
					text = string.Format (text, endPlayerName);
					
					GameObject dialog = Resources.Load ("LegendMission/LegendDialog") as GameObject;
					GameObject missionEndDialog = Instantiate (dialog) as GameObject;
					LegendDialog _dialogComponent = missionEndDialog.GetComponent<LegendDialog>();
					_dialogComponent.setTextLabel (text);
					_dialogComponent.setCallBack(LegendCallBack, null);
					_dialogComponent.ELegendDialogButtonType = eLegendDialogButtonType.OK;
					_dialogComponent.ELegendDialogCallBackType = eLegendDialogCallBackType.RESULT;
					
					dialog = null;
					missionEndDialog = null;
					_dialogComponent = null;
					Resources.UnloadUnusedAssets ();
				}
			}
		}
	}
	
	// Legend更新info通信エラー時のコールバック
    private bool OnCallbackLegendErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
    {
		// Only a connection error is handled here, by going to the Top scene and returning true;
		// other errors return false.
		if(error == Network.ErrorType.Connect)
		{
			// 通信に失敗したら総合TOPに戻ります
			GameStateManager.GotoScene(GameScene.Top, false);
			return true;
		}
        return false;
    }
	
	/// <summary>
	/// Runs only while tutorial2 is in progress. The first cleared mission in the order game,
	/// museum, squad button is chosen, and if none is cleared nothing happens.
	/// </summary>
	private void StartT2MissionClear()
	{
		UserData userData = GameStateManager.UserData.Value;
		if (userData != null && userData.tutorial2.progress == (int)Tutorial2Manager.Progress.PROGRESSING)
		{
			int mission_type = -1;
			if (userData.tutorial2.IsClear((int)Tutorial2Manager.MissionType.FREE_GAME_BUTTON))
			{
				mission_type = (int)Tutorial2Manager.MissionType.FREE_GAME_BUTTON;
			}
			else if (userData.tutorial2.IsClear((int)Tutorial2Manager.MissionType.FREE_MUSEUM_BUTTON))
			{
				mission_type = (int)Tutorial2Manager.MissionType.FREE_MUSEUM_BUTTON;
			}
			else if (userData.tutorial2.IsClear((int)Tutorial2Manager.MissionType.FREE_SQUAD_BUTTON)) // チームボタンクリア
			{
				mission_type = (int)Tutorial2Manager.MissionType.FREE_SQUAD_BUTTON;
			}
			
            if (mission_type != -1)
            {
				// The prefab is instantiated and then found by type, so objectT2scene is whichever
				// Tutorial2Scene FindObjectOfType returns.
				UnityEngine.Object objectTutorial2Scene = Resources.Load(Tutorial2Scene.PREFAB_PATH);
				Instantiate(objectTutorial2Scene);
				objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
				if (objectT2scene != null)
				{
					objectT2scene.StartClearAction( mission_type, CallbackTutorial2 );
				}
			}
		}
	}

	/// <summary>
	/// Ends the tutorial clear action by destroying its scene and unloading unused assets; a second
	/// call does nothing because the field is cleared.
	/// </summary>
	private void CallbackTutorial2(int _result)
	{
		if (objectT2scene != null)
		{
			Destroy(objectT2scene.gameObject);
			objectT2scene = null;
			Resources.UnloadUnusedAssets();
		}
	}
	
	// Facebook共有確認ダイアログコールバック
	private void CallBackFacebookDialog(Dialog _dialog, int _result)
    {
		
		DialogManager dm = DialogManager.Instance;
		// Yes adds one network-access indicator, which CallBackSocial removes; No does nothing.
		if( _result == (int)SystemDialog.PushButtonType.Yes )
		{
			// Yes選択時
			// ネットワーク中表示追加
			dm.AddNetworkAccess();
			FacebookHelper.FacebookFeedMessage(fbMessage, CallBackSocial);
		}
		else
		{
			// No選択時
		}

    }
	
	/// <summary>
	/// Removes the indicator only if one is active, then reports the post result; types other than
	/// FB_POST show nothing.
	/// </summary>
	private void CallBackSocial(FacebookHelper.TYPE _type, bool _success, string _error)
	{
		DialogManager dm = DialogManager.Instance;
		
		if(dm.IsNetworkAccess)
		{
			dm.SubNetworkAccess();
		}
		switch(_type)
		{
		case FacebookHelper.TYPE.FB_POST:	// FaceBook投稿
			{
				if(_success)
				{
					dm.CallAppliDialog( TextDataManager.Change("C_FRIEND_MESSAGE_SCCESS_SPREAD"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null, 0f);
				}
				else
				{
					// An error text containing "341" gets its own retry-later message; any other
					// failure gets the general one.
					if(!string.IsNullOrEmpty(_error) && _error.Contains("341"))	// 回数制限
					{
						dm.CallAppliDialog( TextDataManager.Change("NX_FRIEND_MESSAGE_INVITE_FACEBOOK_POST_FAILED_LATER"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0f);
					}
					else
					{
						dm.CallAppliDialog( TextDataManager.Change("C_FRIEND_MESSAGE_INVITE_FACEBOOK_POST_FAILED"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0f);
					}
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Finds the list camera by its full hierarchy path, so renaming any object on that path, or
	/// the "(Clone)" screen name, makes this do nothing.
	/// </summary>
	public void SetInfoListCam()
	{
		GameObject _camObj = GameObject.Find ("Result Screen(Clone)/Score Frame/InformationList/AutoScrollListCamera");
		if(_camObj != null)
		{
			ScrollListCameraController _scrollListCameraController = _camObj.GetComponent<ScrollListCameraController>();
			if(_scrollListCameraController != null)
			{
				_scrollListCameraController.SetCamRect(0.05f, 0.22f, 0.9f, 0.28f);
			}
		}
	}
	
	/// <summary>
	/// Prize and formation data read by Awake; supporters fills the gamePoint label.
	/// </summary>
	public struct FormationPrize
	{
		public int useFormationId_in1stHalf;
		public int useFormationId_in2ndHalf;
		public int supporters;
		public int exp;
		public int money;
	}
	
}
