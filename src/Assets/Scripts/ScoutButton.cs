/*
 * Drives the team-screen action button, whose label and behaviour depend on whether the team
 * manager is in cup sign-up mode, legend mode, inside a running match, or outside one. Start
 * chooses the label and, for cup sign-up, resolves which cup schedule applies before initialising
 * the shared DeckLimit. Update ticks that DeckLimit every frame. ScoutOpponent then follows the
 * same four-way split: both sign-up paths check deck limits, send the team to the server and show
 * a result dialog; in a match it toggles between own and opposing team; otherwise it saves any
 * edits and leaves for the player list.
 */
using UnityEngine;
using DataBase;

public class ScoutButton : MonoBehaviour {
	public	TeamManager	teamManager;

	private	TheGame		game;

	public Label ScountButtonLabel;

	public DeckLimit deckLimit;

	// Use this for initialization
	void Start () {
		game = FindObjectOfType( typeof( TheGame ) ) as TheGame;
		// Replaces any inspector-assigned DeckLimit, so Update and ScoutOpponent always work on
		// this fresh instance.
		deckLimit = new DeckLimit ();
		Debug.LogWarning ("ScoutButton teamSignUp " + teamManager.teamSignUp );
		if (teamManager.teamSignUp) {
			ScountButtonLabel.Text = TextDataManager.Change ("C_CUP_DECK_SIGN_UP");
			CupInfo cupInfo = GameStateManager.CupInfo.Value;
			// Stays 0 when neither schedule resolves. For example, current id 5 not open now and
			// next id 6 found gives 6; current and next both 0 gives 0.
			int cup_schedule_id = 0;
			if(cupInfo != null){
				CupScheduleData cup_schedule = null;
				CupScheduleData next_cup_schedule = null;
				if( cupInfo.current_cup_schedule_id > 0 ){
					cup_schedule = CupScheduleDataManager.Get( cupInfo.current_cup_schedule_id );
				}
				if( cupInfo.next_cup_schedule_id > 0 ){
					next_cup_schedule = CupScheduleDataManager.Get( cupInfo.next_cup_schedule_id );
				}
				// The current schedule wins only while it is open at this moment; otherwise the
				// next schedule is used even if the current one exists.
				if( cup_schedule != null && cup_schedule.isOpening( System.DateTime.Now ) ){
					cup_schedule_id = cupInfo.current_cup_schedule_id;
				} else if( next_cup_schedule != null ) {
					cup_schedule_id = cupInfo.next_cup_schedule_id;
				}
				Debug.LogWarning ("cup_schedule_id " + cup_schedule_id );
				deckLimit.cup_schedule_id = cup_schedule_id;
				// Runs only when CupInfo is present; without it the DeckLimit keeps its default
				// schedule id and is never initialised.
				deckLimit.Init( teamManager );
			}
		} else if (teamManager.teamLegend) {
			ScountButtonLabel.Text = TextDataManager.Change ("C_CUP_DECK_SIGN_UP");
		}else{
			// Unity's null test on the TheGame lookup from Start: no match object in the scene
			// means the button ends team editing rather than scouting.
			if( !game ){
				ScountButtonLabel.Text = TextDataManager.Change ("C_TEAM_SELL_PLAYERS");
			}else{
				ScountButtonLabel.Text = TextDataManager.Change ("C_GAME_UI_SCOUT");
			}
		}
	}

	void OnEnable(){
	}

	// Update is called once per frame
	void Update () {
		if (deckLimit != null) {
			deckLimit.Update ();
		}
	}

	public void ScoutOpponent () {
		Sound.PlaySe((LabelButton.DEFAULT_SE_CLICK));
		if (teamManager.teamSignUp) {
			// A failed limit check returns silently, with nothing sent to the server.
			if( !deckLimit.IsLimitCheck () ){
				return;
			}
			bool isUpdated = teamManager.isUpdated;
			// The dirty flag is cleared before the request, whatever the server later answers.
			teamManager.isUpdated = false;
			CupInfo cupInfo = GameStateManager.CupInfo.Value;
			if( cupInfo != null && !GameStateManager.IsCupDeckSignUp() ){
				isUpdated = true;
			}
			// The team is sent only when DeckLimit resolved cup data, since the cup number stamped
			// into the team comes from it.
			if( deckLimit._cupData != null ){
				TeamData TData = teamManager.cupSaveTeamData;
				int cup_number = deckLimit._cupData.cup_number;
				TData.SetCupNumber( cup_number );
				new Network.MessageSaveUserTeam( message => {
					Network.MessageSaveUserTeam mUserTeam = (Network.MessageSaveUserTeam)message;
					// The refused-registration status is checked before IsSuccess so it gets its
					// own error dialog, which routes back through ReturnButton.
					if (mUserTeam.status_Code == Network.StatusCode.CANNOT_JOIN_REGISTRATION_CUP_MATCH) {
						ShowTheDialogueSignUpError ();
						return true;
					}
					if (message.IsSuccess) {
						Debug.Log ("Team Data was sent.");
						// Cup team data is stored locally only after the server accepts it.
						GameStateManager.SaveCupTeamData (TData);
						ShowTheDialogueSignUp ();
						return true;
					}
					return false;
				}, TData, cup_number ).Send ();
			}
		}else if (teamManager.teamLegend) {
			// When no TeamManager is found in the scene, the legend limit check is skipped and the
			// save goes ahead.
			TeamManager mTeamManager = FindObjectOfType( typeof( TeamManager ) ) as TeamManager;
			if( mTeamManager != null){
				deckLimit.teamManager = mTeamManager;
				if (!deckLimit.IsLegendMaxCheck ()) {
					return;
				}
			}
			bool isLegendUpdated = teamManager.isUpdated;
			teamManager.isUpdated = false;
			if (!GameStateManager.IsLegendDeckSignUp ()) {
				isLegendUpdated = true;
			}
			TeamData TData = teamManager.LegendSaveTeamData;
			new Network.MessageSaveLegendUserTeam( message => {
				Network.MessageSaveLegendUserTeam mUserTeam = (Network.MessageSaveLegendUserTeam)message;
				if (mUserTeam.status_Code == Network.StatusCode.CANNOT_JOIN_REGISTRATION_CUP_MATCH) {
					Debug.Log("<color=led>レジェンドミッション用チーム登録エラー</color>");
					ShowTheDialogueLegendSignUpError ();
					return true;
				}
				if (message.IsSuccess) {
					Debug.Log("<color=lime>レジェンドミッション用チーム登録成功!</color>");
					GameStateManager.SaveLegendTeamData (TData);
					ShowTheDialogueLegendSignUp ();
					return true;
				}
				return false;
			}, TData ).Send ();
		}else if( game ){
			// Presses are ignored while the match is starting.
			if( game.isStarting ){
				return;
			}
			// Acts as a toggle: from the player's own team it switches to the opponent and
			// relabels the button as back; from any other team it returns and restores the scout
			// label.
			if( teamManager.nowShowing == teamManager.playerTeam ){
				teamManager.ScoutingOpposingTeam();
				ScountButtonLabel.Text = TextDataManager.Change ("C_GACHA_BUTTON_BACK");
			}else{
				teamManager.QuitScouting();
				ScountButtonLabel.Text = TextDataManager.Change ("C_GAME_UI_SCOUT");
			}
		}else{
			TeamManager teamManager_ = FindObjectOfType( typeof( TeamManager ) ) as TeamManager;
			TeamData TData = null;
			if( teamManager_ != null){
				deckLimit.teamManager = teamManager_;
				if (!deckLimit.IsLegendMaxCheck ()) {
					return;
				}
			}
			// The server round trip happens only for unsaved edits; otherwise the scene is torn
			// down at once and play moves to the player list.
			if( teamManager_ != null && teamManager_.isUpdated ){
				TData = GameStateManager.TeamData.Value;
				new Network.MessageSaveUserTeam( message => {
					if (message.IsSuccess) {
						Debug.Log("Team Data was sent.");
						EndTeam();
						Network.MessageSaveUserTeam mUserTeam = (Network.MessageSaveUserTeam)message;
						ShowTheDialogue();
						return true;
					}
					return false;
				}, TData ).Send();
			}else{
				EndTeam();
				GameStateManager.GotoSceneFromMenuBar(GameScene.PlayerList);
			}
		}
	}

	/// <summary>
	/// Clears the team scene before leaving it: destroys both team containers and every Player
	/// object, removes the TheGame component (not its GameObject) and turns full-screen use back
	/// on.
	/// </summary>
	private void EndTeam(){
		GameObject ObjGo = null;
		Player[] ObjPlayer = null;

		ObjGo = GameObject.Find ("Player Team");
		if (ObjGo != null) {
			Destroy (ObjGo);
		}
		
		ObjPlayer = FindObjectsOfType(typeof(Player)) as Player[];
		if (ObjPlayer != null)
		{
			foreach (Player player in ObjPlayer)
			{
				Destroy(player.gameObject);
			}
		}
			
		ObjGo = GameObject.Find ("Opposing Team");
		if (ObjGo != null) {
			Destroy (ObjGo);
		}
			
		if (game != null) {
			Destroy (game);
		}
		GameStateManager.SetUseFullScreen( true );

	}

	/// <summary>
	/// Shown after a successful save; on OK it destroys the player team and any Player objects,
	/// then goes to the player list.
	/// </summary>
	private void ShowTheDialogue(){
		DialogManager dialogManager = DialogManager.Instance;
		dialogManager.CallAppliDialog(
			TextDataManager.Change ("C_TEAM_MESSAGE_CONFIRM_SAVED"), 
			SystemDialog.AppearanceType.Infomation, 
			SystemDialog.ButtonType.Ok, 
			(result, button_type) => {
				{				
					GameObject ObjGo = null;
					ObjGo = GameObject.Find ("Player Team");
					if( ObjGo ){
						Destroy (ObjGo);
					}
						
					Player[] ObjPlayer = null;
					ObjPlayer = FindObjectsOfType(typeof(Player)) as Player[];
					if (ObjPlayer != null)
					{
						foreach (Player player in ObjPlayer)
						{
							Destroy(player.gameObject);
						}
					}
					GameStateManager.GotoSceneFromMenuBar(GameScene.PlayerList);
				}
				return;
			});
	}

	private void ShowTheDialogueSignUp(){
		string message = TextDataManager.Change ("C_FACEBOOK_MESSAGE_CUP_REGISTER");
		// Posts to Facebook only when the user is logged in and the server constant is exactly 1;
		// the confirmation dialog appears either way.
		if( FacebookHelper.IsFacebookLogin() && GameConstantDataManager.GetConstantData("ENABLE_CUP_REGISTER_FACEBOOK_SWITCH").intValue == 1 ){
			FacebookHelper.FacebookPostMessage (message, string.Empty, string.Empty, string.Empty);
			Debug.Log( "Send Message To Facebook" + message);
		}
		DialogManager dialogManager = DialogManager.Instance;
		dialogManager.CallAppliDialog(
			TextDataManager.Change ("C_CUP_DECK_SIGN_UP_COMPLETE"), 
			SystemDialog.AppearanceType.Infomation, 
			SystemDialog.ButtonType.Ok, 
			(result, button_type) => {
				return;
			});
	}
		
	private void ShowTheDialogueSignUpError(){
		DialogManager dialogManager = DialogManager.Instance;
		dialogManager.CallAppliDialog(
			TextDataManager.Change ("C_CUP DECK_SIGN_UP_ERROR"), 
			SystemDialog.AppearanceType.Infomation, 
			SystemDialog.ButtonType.Ok, 
			(result, button_type) => {
				// With no ReturnButton in the scene, the dialog just closes and the screen stays
				// put.
				ReturnButton returnButton =  FindObjectOfType( typeof( ReturnButton ) ) as ReturnButton;
				if( returnButton ){
					returnButton.RetunCheck( GameScene.Kind );
				}
				return;
			});
	}

	/// <summary>
	/// The legend dialogs take their text from LegendTextDataManager rather than TextDataManager.
	/// </summary>
	private void ShowTheDialogueLegendSignUp(){
		DialogManager dialogManager = DialogManager.Instance;
		dialogManager.CallAppliDialog(
			LegendTextDataManager.Change ("C_LEGEND_DECK_SIGN_UP_COMPLETE"), 
			SystemDialog.AppearanceType.Infomation, 
			SystemDialog.ButtonType.Ok, 
			(result, button_type) => {
				return;
			});
	}

	private void ShowTheDialogueLegendSignUpError(){
		DialogManager dialogManager = DialogManager.Instance;
		dialogManager.CallAppliDialog(
			LegendTextDataManager.Change ("LEGEND DECK_SIGN_UP_ERROR"), 
			SystemDialog.AppearanceType.Infomation, 
			SystemDialog.ButtonType.Ok, 
			(result, button_type) => {
				ReturnButton returnButton =  FindObjectOfType( typeof( ReturnButton ) ) as ReturnButton;
				if( returnButton ){
					returnButton.RetunCheck( GameScene.Kind );
				}
				return;
			});
	}
}
