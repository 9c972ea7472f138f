/*
 * Shows a detail window for one player object on the team screen and hands control back through an
 * optional callback when it closes. UpdateTheInformation is the entry point: it moves the player
 * onto a separate render layer, places the avatar camera by the running animation, fills labels
 * and icons, and destroys the widgets that do not apply. Awake creates the screen mask and
 * registers CloseTheWindow with EscapeHandler, and Update pulses the colours of the bonus labels
 * every frame. The status-setup and affiliation buttons hide this window behind a sub-window and
 * move the mask under it; their end handlers reverse this and clear the shared isPushButton guard.
 * CloseTheWindow restores the player's layer and animation, invokes the callback and destroys the
 * window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Text;
using DataBase;
using Coaching.UI;
using PlayerAvatar;

public class PlayerInformationWindow : MonoBehaviour
{
    /// <summary>
    /// Receives the close result; CloseTheWindow always passes 0, the value of Result.OK.
    /// </summary>
    public delegate void Callback(int _result);

    // Callback の結果 (閉じた時は OK)
    public enum Result
    {
        OK = 0,
        Don = 1,
    }
		
	/// <summary>
	/// Player shown in the window; its layer is switched to BALL_LAYER while open and restored from
	/// oldLayer on close.
	/// </summary>
	public GameObject thisPlayer;
	/// <summary>
	/// Set only for the user's own non-helper players found in
	/// GameStateManager.OwnedFootballerData; it stays null for opponents and helpers, which skips
	/// the level-max and gift checks.
	/// </summary>
	public OwnedFootballerData playerData; 
	
	public PlayerNameLabel theName;
	public PlayerParameterRenderer[] FieldPlayerParameters;
	public PlayerParameterRenderer[] GoalKeeperParameters;
	public PlayerParameterRenderer parametersLevel;
	public PlayerParameterRenderer exp;
	public PlayerParameterTextLabel labelsL;
	public PlayerParameterTextLabel labelsR;
	public PlayerParameterTextLabel labelsGK;
	public PlayerParameterTextLabel labelsLevel;
	public PlayerParameterTextLabel labelsEXP;
	public PlayerParameterTextLabel labelsLvMax;
	public GameObject iconSkillBall;
	public Label labelsNotPresent;
	public Label labelYear;
	public PlayerParameterRenderer allocatablePt;

    public GameObject affiliationBase;
    public Label affiliationName;

    public PlayerInformationCamera avatarCamera;
	public float cameraOffsetX;
	public float cameraOffsetY;
	public float cameraW;
	public float cameraH;
	public Label skill1;
	public Label skill2;
	public Label skill3;

	/// <summary>
	/// Layer the player had before UpdateTheInformation changed it, so CloseTheWindow can put it
	/// back.
	/// </summary>
	private int oldLayer;
	/// <summary>
	/// Layer given to the shown player and its children, apart from the objects SetLayer skips.
	/// </summary>
	public static readonly int BALL_LAYER = 30;
	public static readonly int MINIGAME_LAYER = 29;
	public GameObject barcodeIcon;
	public GameObject positionIcon;
	public GameObject nationalityIcon;
	public GameObject starPrefab;
	public GameObject screenMaskPrefab;
	/// <summary>
	/// Created in Awake as a child of the window, parented under an open sub-window, and moved back
	/// when that sub-window ends.
	/// </summary>
	private GameObject screenMaskObject;
	public PlayerStatusSetup playerStatussSetupPrefab;
	private PlayerStatusSetup playerStatussSetupObject;
    public FD_UserDetailedInfoView userDetailedInfoViewPrefab;
    private FD_UserDetailedInfoView userDetailedInfoViewObject;

    public Light playerLight;
	public GameObject allocateButton;
    public GameObject affiliationButton;
	/// <summary>
	/// Starts true and is overwritten by TeamManager.ResetReserveAvatar only when the avatar must
	/// be generated; decides whether CloseTheWindow unloads unused assets.
	/// </summary>
	private bool resUnloadFlag = true;
	
	/// <summary>
	/// Copied from the player; 15 or more makes the player shown on open and hidden again on close.
	/// </summary>
	private int positonID;	
	private Callback callback;
	/// <summary>
	/// Shared guard for closing and both sub-window buttons, so only one of these actions runs at a
	/// time. It is cleared when a sub-window ends and never after closing, since the window is
	/// destroyed then.
	/// </summary>
	private bool isPushButton = false;	
	private bool isCleanAvatar = false;	
	
	public Label labelAnnotation1;
	public Label labelAnnotation2;
	public Label labelBonusType1;
	public Label labelBonusType2;
	/// <summary>
	/// Values of FieldPlayer.bonusTypeRate that Update maps to a colour pair.
	/// </summary>
	const int bonusType01 = 0;
	const int bonusType02 = 1;
	const int bonusType03 = 2;
	const int bonusType04 = 3;
	
	private TheGame game;
	private Color mainColor;
	private Color subColor;
	private int bonusRateType;
	
	/// <summary>
	/// Bonus labels of a field player, each with its bonusTypeRate; filled in UpdateTheInformation
	/// and read every frame by Update.
	/// </summary>
	Dictionary<Label, int > colorChangeLabels = new Dictionary<Label, int>();
	
	public void Awake()
	{
	    // Parented to the window so it moves with it and is destroyed with it.
	    screenMaskObject = Instantiate(screenMaskPrefab) as GameObject;
	    screenMaskObject.transform.parent = gameObject.transform;
	    
	    // May be null; OnClickAffiliationButton then falls back to the normal helper data.
	    game = FindObjectOfType(typeof(TheGame)) as TheGame;
	    if(game != null){
	    	Debug.Log("<color=red>game.matchType = </color>" + game.matchType);
	    }
	    
	    // Lets the escape/back handler close this window; CloseTheWindow removes the entry again
	    // before anything else.
	    EscapeHandler.Instance.Push( CloseTheWindow );
	}
	
	public void Update()
	{
		// For each label the rate selects a colour pair; a rate outside 0 to 3 leaves mainColor
		// and subColor from the previous label, or their defaults on the first.
		foreach(Label color in colorChangeLabels.Keys){
			Debug.Log(colorChangeLabels[color]);
		
			switch (colorChangeLabels[color])
			{
				case (bonusType01):
					mainColor = Color.yellow;
					subColor = Color.gray;
					break;
				case (bonusType02):
					mainColor = Color.yellow;
					subColor = Color.yellow;
					break;
				case (bonusType03):
					mainColor = Color.yellow;
					subColor = new Color32(255,127,0,255);
					break;
				case (bonusType04):
					mainColor = Color.yellow;
					subColor = Color.red;
					break;
			}
		
			// Mathf.Sin runs from -1 to 1 and Color.Lerp clamps t to 0..1, so the label stays
			// mainColor for half of each cycle and fades toward subColor in the other half; the
			// period is 2π/8, about 0.79 s. At Time.time 0.2, sin(1.6) is about 1.0, so the label
			// is almost fully subColor.
			color.textColor = Color.Lerp(mainColor, subColor, Mathf.Sin(Time.time * 8f));
		}
	}
	
	/// <summary>
	/// Fills the window for one player; it destroys the parameter renderers, labels and buttons
	/// that do not apply, so the window serves that one player until it is closed.
	/// </summary>
	public void UpdateTheInformation(
		GameObject player, bool isOpponent, bool isTrading, Callback _callback = null)
	{
		Debug.Log("UpdateTheInformation() Opponent:" + isOpponent);

		thisPlayer = player;
		// -1 means no position bonus; only the field player branch sets it, so goalkeepers keep -1
		// and reach the GK check further down.
		int theSPo = -1;
		string theName = string.Empty;
		// Saved before SetLayer changes it, otherwise the original layer would be lost.
		oldLayer = thisPlayer.layer;
		SetLayer(thisPlayer, BALL_LAYER);
		callback = _callback;
		labelYear.Text = string.Empty;
		
		// Reset on each call; the animation branches and LoadAvatar add to these base values.
		cameraOffsetX = 0f;
		cameraOffsetY = 64f;
		
		PlayerAvatar.AvatarController avatarController = thisPlayer.GetComponentInChildren<PlayerAvatar.AvatarController>();
		
		if(avatarController != null)
		{
			// A clean avatar has not been generated yet, so no animation can be checked here;
			// LoadAvatar does that a frame later and moves the camera again.
			isCleanAvatar = avatarController.IsClean();
			if(isCleanAvatar == true){
				TeamManager teamManager = FindObjectOfType( typeof( TeamManager ) ) as TeamManager;
				if(teamManager != null)
				{
					resUnloadFlag = teamManager.ResetReserveAvatar();
				}

				StartCoroutine(LoadAvatar());
				Debug.Log("**************StartCoroutine(LoadAvatar());************");
			}else{
				// Adds a height per running animation on top of 64. For F_Walk this gives 64 + 22
				// - 10 = 76. For the four moving animations the camera is parented to the player
				// so it follows it; C_Select only changes the height.
				float AvatarControllerAdjust = -10f;
				if  (avatarController.IsPlayingAnimation(AnimationId.F_Fullspeed))
				{
					Debug.Log("F_Fullspeed");
					cameraOffsetY += AvatarControllerAdjust;
					Debug.Log("player.transform.position.y =" + player.transform.position.y);
					Debug.Log("cameraOffsetY=" + cameraOffsetY);
					avatarCamera.transform.parent = player.transform;
				}
				else if  (avatarController.IsPlayingAnimation(AnimationId.F_Halfspeed))
				{
					Debug.Log("F_Halfspeed");
					cameraOffsetY += 15f + AvatarControllerAdjust;
					avatarCamera.transform.parent = player.transform;
				}
				else if  (avatarController.IsPlayingAnimation(AnimationId.F_Walk))
				{
					Debug.Log("F_Walk");
					cameraOffsetY += 22f + AvatarControllerAdjust;
					avatarCamera.transform.parent = player.transform;
				}
				else if  (avatarController.IsPlayingAnimation(AnimationId.F_Decline))
				{
					Debug.Log("F_Decline");
					cameraOffsetY += 20f + AvatarControllerAdjust;
					avatarCamera.transform.parent = player.transform;
				}
				else if  (avatarController.IsPlayingAnimation(AnimationId.C_Select))
				{
					Debug.Log("C_Select");
					cameraOffsetY += 50f + AvatarControllerAdjust;
				}
				else
				{
					Debug.Log("not found");
				}
			}
		}
		
		avatarCamera.transform.position = transform.position;
		// Puts the camera at the player's x and y plus the offsets while keeping the window's z; a
		// walking player at (100, 0) gives (100, 76, z).
		avatarCamera.transform.position = new Vector3(
			player.transform.position.x + cameraOffsetX, player.transform.position.y + cameraOffsetY, transform.position.z);
		
		// Compares the window height exactly with 40. The added values are custom camera settings,
		// which UpdateSetting applies next.
		if(gameObject.transform.position.y == 40)
		{
			avatarCamera.pos_y += 40;
			
		}
		else
		{
			avatarCamera.pos_y += 0;
			avatarCamera.area_y += 20;
		}
		
		//update camera position by new custom setting
		avatarCamera.UpdateSetting();
		
		// Called here and again after Positioning in each branch so the renderers read values that
		// include the recalculated position effects.
		PlayerParameterRenderer.GetPlayerParameters(player, isOpponent);
		// Static flag; it is set back to false only in CloseTheWindow.
		PlayerDragAndDrop.windowOn = true;
		
		int skillSlot = -1;
		
		FieldPlayer fp = player.GetComponent<FieldPlayer>();
		if (fp)
		{
			fp.Selected();
			
			// Only owned, non-helper players of the user have saved data; their skill slot number
			// picks the row for the skill ball icon.
			if (!isOpponent &&
				 !fp.IsHelper &&
				 !fp.IsLegendHelper &&
				 GameStateManager.OwnedFootballerData.Value.ContainsKey(fp.NumberInTheClub))
			{
				playerData = GameStateManager.OwnedFootballerData.Value[fp.NumberInTheClub];
				if (playerData != null)
				{
					skillSlot = playerData.skill_slot_number;
				}
			}
			
			skill1.Text =  fp.GetSkillNameByIndex(0);
			skill2.Text =  fp.GetSkillNameByIndex(1);
			skill3.Text =  fp.GetSkillNameByIndex(2);
			
			Debug.Log("positionID:" + fp.positionID);
			// Recomputes the position-dependent values before the parameters are read again.
			fp.Positioning();
			PlayerParameterRenderer.GetPlayerParameters(player, isOpponent);
			
			foreach(PlayerParameterRenderer pp in FieldPlayerParameters)
			{
				if (pp)
				{
					pp.ShowTheNumber();
					//ポジションの適正ノーツ倍率を色で表記する
					if(pp.statustype == PlayerParameterRenderer.statusType.bonus){
						Debug.Log(fp.bonusTypeRate);
						colorChangeLabels.Add(pp.GetComponent<Label>(), fp.bonusTypeRate);
					}
				}
			}
			// The window holds both parameter sets; a field player keeps only the field set, and
			// the goalkeeper branch destroys the field set instead.
			foreach(PlayerParameterRenderer pp in GoalKeeperParameters)
			{
				if (pp)
				{
					Destroy(pp.gameObject);
				}
			}
			Destroy(labelsGK.gameObject);
			
			// Opponents lose the points display and the button; own players lose only the button
			// when they have no points left to allocate.
			if(isOpponent == true)
			{
				Destroy(allocatablePt.gameObject);
				Destroy(allocateButton);
			}
			else if (fp.AllocatablePt == 0)
			{
				Destroy(allocateButton);
			}
			
			labelsL.ShowTheLabel(player);
			labelsR.ShowTheLabel(player);	
			
			SetupIcons(fp);	
			
			positonID = fp.positionID;
			// The position bonus id drives the bonus description shown further down.
			theSPo = fp.GetPositionBonusIdnt(positonID);
			//テキストで選手名を保存する
			if(positonID < 10){
				theName = fp.Name;
			}
			
			// Default year text; saved data and helper data overwrite it later.
			labelYear.Text = fp.PlayingYear;
		}
		else
		{
			// An object that is neither a field player nor a goalkeeper destroys the window; the
			// return stops the code from reaching goalkeeper-only parts, since Destroy only takes
			// effect at the end of the frame.
			GoalKeeper gk = player.GetComponent<GoalKeeper>();
			if (gk)
			{
				gk.Selected();
				
				if (!isOpponent &&
					 !gk.IsHelper &&
					 !gk.IsLegendHelper &&
					 GameStateManager.OwnedFootballerData.Value.ContainsKey(gk.NumberInTheClub))
				{
					playerData = GameStateManager.OwnedFootballerData.Value[gk.NumberInTheClub];
					if (playerData != null)
					{
						skillSlot = playerData.skill_slot_number;
					}
				}
				
				skill1.Text =  gk.GetSkillNameByIndex(0);
				skill2.Text =  gk.GetSkillNameByIndex(1);
				skill3.Text =  gk.GetSkillNameByIndex(2);
				
				//GKへの理解度ボーナスアップの反映
				TeamManager tm	= FindObjectOfType( typeof( TeamManager ) ) as TeamManager;
				Team.MaxNationality mnt;
				
				if(tm != null)
				{
					mnt = tm.playerTeam.GetMaxNationalityNum();
					
					if(isOpponent == true) {
						mnt = tm.opposingTeam.GetMaxNationalityNum();
					}
					// Runs before the isUse flags below are read; opponents use the opposing
					// team's largest nationality group.
					FieldPlayer.checkNationalityBonus(mnt.num, mnt.nationarityID);
					int goalKeeperSlot = 0;
					// Club number of the player team's goalkeeper object, used even when an
					// opponent is shown.
					long theGoalKeeepr =  tm.playerTeam.goalKeeper.GetComponent<Player>().NumberInTheClub;
					// Each matching bonus adds to the sum. Nationality, star and super-sub bonuses
					// require this goalkeeper to be the team's goalkeeper; the captain bonus only
					// requires the captain id. With a nationality bonus of 3 and a captain bonus
					// of 5 the sum is 8.
					if(FieldPlayer.isUseNationalityBonus && gk.NumberInTheClub == theGoalKeeepr && gk.nationalityID == FieldPlayer._nationalityBonusID){
						goalKeeperSlot += FieldPlayer.nationalityBonus;
						
					}
					if(FieldPlayer.isUseCaptainBonus && gk.NumberInTheClub == tm.playerTeam.captainPlayerID){
						goalKeeperSlot += DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAPTAIN_SYS_BONUS_POINTS").intValue;
					}
					if(FieldPlayer.isUseStarPlayerBonus && gk.NumberInTheClub == tm.playerTeam.starPlayerID && gk.NumberInTheClub == theGoalKeeepr){
						goalKeeperSlot += DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("STAR_PLAYER_SYS_BONUS_POINTS").intValue;
					}
					if(FieldPlayer.isUseSuperSubBonus && tm.playerTeam.isSuperSubList(gk.NumberInTheClub) && gk.NumberInTheClub == theGoalKeeepr){
						goalKeeperSlot += DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SUPER_SUB_SYS_BONUS_POINTS").intValue;
					}
					gk.gkCoachSysBonus = goalKeeperSlot;

					PlayerParameterRenderer.GetPlayerParameters(player, isOpponent);
					
				}else{
					// Without a TeamManager the saved team data is used, and only the nationality,
					// captain and star bonuses are checked.
					TeamData theData = GameStateManager.TeamData.Value;
					int goalKeeperSlot = 0;
					//self
					if(FieldPlayer.isUseNationalityBonus && gk.NumberInTheClub == theData.goalKeeper && gk.nationalityID == FieldPlayer._nationalityBonusID){
						goalKeeperSlot += FieldPlayer.nationalityBonus;
						
					}
					if(FieldPlayer.isUseCaptainBonus && gk.NumberInTheClub == theData.captain_user_footballer_id){
						goalKeeperSlot += DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAPTAIN_SYS_BONUS_POINTS").intValue;
					}
					if(FieldPlayer.isUseStarPlayerBonus && gk.NumberInTheClub == theData.star_player_user_footballer_id){
						goalKeeperSlot += DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("STAR_PLAYER_SYS_BONUS_POINTS").intValue;
					}
					gk.gkCoachSysBonus = goalKeeperSlot;
					PlayerParameterRenderer.GetPlayerParameters(player, isOpponent);
				}
				
				//ここで得点をGKのパラメータにいれる
				//GKのボーナスは全員で共用するし、さらに理解度を計算する必要がある
				
				foreach(PlayerParameterRenderer pp in GoalKeeperParameters)
				{
					// Destroyed renderers compare as false in Unity, so missing entries are
					// skipped.
					if (pp)
					{
						pp.ShowTheNumber();
					}
				}
				foreach(PlayerParameterRenderer pp in FieldPlayerParameters)
				{
					if (pp)
					{
						Destroy(pp.gameObject);
					}
				}
				Destroy(labelsL.gameObject);
				Destroy(labelsR.gameObject);
				
				SetupIcons(gk);
				
				positonID = gk.positionID;
				labelYear.Text = gk.PlayingYear;
			}
			else
			{
		        Destroy(gameObject);
		        return;			
			}
			
			// Same allocation rule as for field players.
			if(isOpponent == true)
			{
				Destroy(allocatablePt.gameObject);
				Destroy(allocateButton);
			}
			else if (gk.AllocatablePt == 0)
			{
				Destroy(allocateButton);
			}
			
			labelsGK.ShowTheLabel(player);
			
		}		

		this.theName.UpdatePlayerName(player);
		parametersLevel.ShowTheNumber();
		exp.ShowTheNumber();
		
		labelsLevel.ShowTheLabel(player);

		// For own players only one of the level-max and experience labels stays visible; with no
		// saved data max stays false and the experience label is shown.
		if(isOpponent == false)
		{			
			bool max = false;
			if(playerData != null)
			{
				max = playerData.level >= playerData.levelMax;
			}
			
			if(max == true)
			{
				labelsLvMax.ShowTheLabel(player);
				labelsEXP.gameObject.SetActive(false);
			}
			else
			{
				labelsEXP.ShowTheLabel(player);
				labelsLvMax.gameObject.SetActive(false);	
			}
		}
		else
		{
			// Opponents show neither label, nor the gift notice.
			labelsLvMax.gameObject.SetActive(false);	
			labelsEXP.gameObject.SetActive(false);
			labelsNotPresent.SetVisible(false);
		}

		// isPlayer true means the player cannot be sent as a gift and the notice text is set. A Pc
		// player whose pcData allows gifts stays giftable only while its own can_gift is nonzero;
		// a Barcode player with a nonzero can_gift is giftable; any other type keeps the notice.
		if(playerData != null)
		{
			// Saved data takes priority over the component's playing year.
			labelYear.Text = playerData.commonData.playing_year;
			
			bool isPlayer = true;
			if(playerData.footballer_type == OwnedFootballerType.Pc)
			{
				if(playerData.pcData.can_gift != 0)
				{
					isPlayer = false;
					if(playerData.can_gift == 0)
					{
						isPlayer = true;
					}
				}
				
			}
			else if(playerData.footballer_type == OwnedFootballerType.Barcode)
			{
				if(playerData.barcodeData.can_gift != 0)
				{
					isPlayer = false;
				}
			}
			
			if(isPlayer == true)
			{
				if(isTrading == true)
				{
					labelsNotPresent.text = TextDataManager.Change("NX_PRESENT_LABEL_SEND_NG");
				}
				else
				{
					labelsNotPresent.text = TextDataManager.Change("C_PRESENT_LABEL_SEND_NG");
				}
			}
		}
		
		SetUpBarcodeIcon();
		allocatablePt.ShowTheNumber();
		
		//ボーナス表示 : Start
		if(isOpponent == false)
		{			
			// A position bonus shows its description; otherwise a goalkeeper at position 0 or the
			// team's saved goalkeeper shows "GK". The annotation labels end disabled on every
			// path.
			if(theSPo >= 0)
			{
				labelAnnotation1.enabled = false;
				labelAnnotation2.enabled = false;
				
				labelBonusType1.enabled = true;
				labelBonusType2.enabled = true;
				labelBonusType2.Text = PositionBonusDataManager.GetConstantData(theSPo).description;
			}
			else
			{
				TeamData theData = GameStateManager.TeamData.Value;
				//ゴールキーパーだとGK表記に変わる。
				GoalKeeper gk = thisPlayer.GetComponent<GoalKeeper>();
				if(gk != null){
					if(gk.positionID == 0 || gk.NumberInTheClub == theData.goalKeeper){
						labelAnnotation1.enabled = false;
						labelAnnotation2.enabled = false;
						
						labelBonusType1.enabled = true;
						labelBonusType2.enabled = true;
						labelBonusType2.Text = "GK";
					}else{
						labelAnnotation1.enabled = false;
						labelAnnotation2.enabled = false;
						
						labelBonusType1.enabled = false;
						labelBonusType2.enabled = false;
					}
				}else{
					labelAnnotation1.enabled = false;
					labelAnnotation2.enabled = false;
					
					labelBonusType1.enabled = false;
					labelBonusType2.enabled = false;
				}
				
			}			
		}
		else
		{
			labelAnnotation1.enabled = false;
			labelAnnotation2.enabled = false;
			labelBonusType1.enabled = false;
			labelBonusType2.enabled = false;
		}


		//ボーナス表示 : END
		
		
		if(positonID >= 15)
		{
			PlayerShowOrHide(thisPlayer, true);
		}
		
		// Helpers cannot be edited, so the points display and allocate button go and their club
		// name is shown instead; players that are not helpers lose the whole affiliation block.
		Player helperPlayer = player.GetComponent<Player>();
		if ((helperPlayer != null) && (helperPlayer.IsHelper == true))
		{
			Destroy(allocatablePt.gameObject);
			Destroy(allocateButton);
			affiliationName.Text = helperPlayer.helperData.user.club_name;
			labelYear.Text = helperPlayer.PlayingYear;
		}
		else if ((helperPlayer != null) && (helperPlayer.IsLegendHelper == true))
		{
			Destroy(allocatablePt.gameObject);
			Destroy(allocateButton);
			affiliationName.Text = helperPlayer.legend_helperData.user.club_name;
			labelYear.Text = helperPlayer.PlayingYear;
		}
		else
		{
			Destroy(affiliationBase.gameObject);
			Destroy(affiliationName.gameObject);
			Destroy(affiliationButton);
		}
		
		SetupSkillBallIcon(skillSlot);
	}
	
	/// <summary>
	/// A slot number 1 to 3 puts the icon 5 units above that skill label at scale 32; any other
	/// number, including the -1 default, hides it by scaling to 0. Slot 2 with skill2 at y -40 puts
	/// the icon at y -35, keeping its x and z.
	/// </summary>
	private void SetupSkillBallIcon(int no)
	{
		Vector2 scale = iconSkillBall.transform.localScale;
		Vector3 position = iconSkillBall.transform.localPosition;
		
		if (no > 0) {
			scale.x = 32.0f;
			scale.y = 32.0f;
			
			if (no == 1) {
				position.y = skill1.transform.localPosition.y + 5;
			} else if (no == 2) {
				position.y = skill2.transform.localPosition.y + 5;
			} else if (no == 3) {
				position.y = skill3.transform.localPosition.y + 5;
			} else {
				scale.x = 0.0f;
				scale.y = 0.0f;
			}
		} else {
			scale.x = 0.0f;
			scale.y = 0.0f;
		}
		
		iconSkillBall.transform.localPosition = position;
		iconSkillBall.transform.localScale = scale;
	}
	
	/// <summary>
	/// Barcode players always show the icon and Pc players show it when Utility.IsBarcodeAwards
	/// accepts their id; an object without a Player component leaves the icon as it is.
	/// </summary>
	private void SetUpBarcodeIcon(){
		
		if(thisPlayer == null) {
			return;
		}
		
		Player p = thisPlayer.GetComponent<Player>();
		if (p != null)
		{
			bool isBarcode = false;
			if(p.footballer_type == OwnedFootballerType.Pc) {
				if (Utility.IsBarcodeAwards(p.id)) {
					isBarcode = true;
				}
			} else if(p.footballer_type == OwnedFootballerType.Barcode) {
				isBarcode = true;
			}
			
			if(isBarcode) {
				// The children and the icon itself get the same active state.
				GameStateManager.DeactivateChildren(barcodeIcon, true);				
				barcodeIcon.SetActiveRecursively(true);
			} else {
				GameStateManager.DeactivateChildren(barcodeIcon, false);				
				barcodeIcon.SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// The first yield waits one frame, so this runs after UpdateTheInformation has placed the
	/// camera. It generates the avatar, starts the running animation and then adds the animation
	/// height plus 8.7 to the current offset: a clean avatar in F_Walk goes from 64 to 64 + 22 +
	/// 8.7 = 94.7.
	/// </summary>
	IEnumerator LoadAvatar()
	{
		Debug.Log("LoadAvatar");	
		yield return true;

		//AvatarControllerを取得
	    PlayerAvatar.AvatarController avatarController = thisPlayer.GetComponentInChildren<PlayerAvatar.AvatarController>();
	    if(avatarController != null)
	    {
			float actionAdjust = 8.7f;
			
			avatarController.Generate();
			
			Player player = thisPlayer.GetComponent(typeof(Player)) as Player;
			//選手のAnimationを再生する
			player.StartRunningAnimation();	
			
			if  (avatarController.IsPlayingAnimation(AnimationId.F_Fullspeed))
			{
				cameraOffsetY += actionAdjust;
				Debug.Log("thisPlayer.transform.position.y =" + thisPlayer.transform.position.y);
				Debug.Log("cameraOffsetY =" + cameraOffsetY);
				avatarCamera.transform.parent = thisPlayer.transform;
			}
			else if  (avatarController.IsPlayingAnimation(AnimationId.F_Halfspeed))
			{
				cameraOffsetY += 15f + actionAdjust;
				avatarCamera.transform.parent = thisPlayer.transform;
			}
			else if  (avatarController.IsPlayingAnimation(AnimationId.F_Walk))
			{
				cameraOffsetY += 22f + actionAdjust;
				avatarCamera.transform.parent = thisPlayer.transform;
			}
			else if  (avatarController.IsPlayingAnimation(AnimationId.F_Decline))
			{
				cameraOffsetY += 20f + actionAdjust;
				avatarCamera.transform.parent = thisPlayer.transform;
			}	
			else if  (avatarController.IsPlayingAnimation(AnimationId.C_Select))
			{
				cameraOffsetY += 50f + actionAdjust;
			}
			else
			{
				Debug.Log("not found");
			}
	
			// Moves the camera again with the new height; the position set in UpdateTheInformation
			// is replaced.
			avatarCamera.transform.position = new Vector3(
				thisPlayer.transform.position.x + cameraOffsetX, thisPlayer.transform.position.y + cameraOffsetY, transform.position.z);
			
			//アバター表示用のカメラ位置を修正
			Debug.Log("************AavaterCameraEnd************");
		}
		
		Debug.Log("end");	
		yield return true;
	}
	
	/// <summary>
	/// Runs at most once, and not while a sub-window holds isPushButton, so Escape cannot close the
	/// window under an open sub-window.
	/// </summary>
	public void CloseTheWindow()
	{
		if(isPushButton == false)
		{
			EscapeHandler.Instance.RemoveIfContain( CloseTheWindow );
			isPushButton = true;
			if(thisPlayer !=null)
			{
				SetLayer(thisPlayer, oldLayer);
				// Parents the camera back to the window so it no longer follows the player and is
				// destroyed together with the window.
				avatarCamera.transform.parent = gameObject.transform;
				if(positonID >= 15)
				{
					//サブ選手を非表示にしているなら見えないようにさせる
					PlayerShowOrHide(thisPlayer, false);
				}
				
				PlayerDragAndDrop.windowOn = false;
	
				// The tag decides which component ends the selection animation; other tags skip
				// this step.
				if(thisPlayer.tag == "Goal Keeper")
				{
					//選択アニメーションを終了させる
					thisPlayer.GetComponent<GoalKeeper>().NotSelected();
				}
				else if(thisPlayer.tag == "Field Player")
				{
					//選択アニメーションを終了させる
					thisPlayer.GetComponent<FieldPlayer>().NotSelected();
				}
				
			
			}
			
			// The caller is notified before the window is destroyed.
			if (callback != null)
			{
				callback(0);
			}
	        Destroy(gameObject);
	        
			// Unused assets are freed only when ResetReserveAvatar allowed it, or when no avatar
			// had to be generated.
			if(resUnloadFlag == true)
			{
				Resources.UnloadUnusedAssets();
			}	        
		}	
	}
	
	/// <summary>
	/// Loads the position icon texture, sets the nationality icon when its data exists and spawns
	/// one star per rarity point. Stars start at (-315, 170, -2) relative to the window and step 30
	/// to the right: a count of 3 gives x = -315, -285 and -255; a count of 0 or less gives none.
	/// </summary>
	private void SetupIcons(Player _player)
	{
		positionIcon.renderer.material.mainTexture = 
			Resources.Load(PlayerPositionIcon.GetIconPath(_player.positionCategory, true), typeof(Texture2D)) as Texture2D;
		
		NationalityData nationityData = NationalityDataManager.Get(_player.nationalityID);
		if (nationityData != null)
		{
			nationalityIcon.renderer.material.mainTexture = nationityData.LoadIcon();
		}
		
		// 星の個数を求める
		int count = _player.rarityCount;
		
		Vector3 position = new Vector3 (-315.0f, 170.0f, -2.0f);
		
		for (int i = 0; i < count; i++)
		{
		
			GameObject newStar = Instantiate(starPrefab) as GameObject;
			newStar.transform.parent = transform;
			newStar.transform.position = transform.position + position;
			// Stars take the window's layer so the window's camera renders them.
			newStar.layer = gameObject.layer;
			
			position.x += 30.0f;
		
		}
	}
	
	/// <summary>
	/// Anything without a FieldPlayer component is treated as a goalkeeper.
	/// </summary>
	private void PlayerShowOrHide(GameObject player, bool flag)
	{
		FieldPlayer fp = player.GetComponent<FieldPlayer>();
		if (fp)
		{
			fp.ShowOrHide(flag);
		}
		else
		{
			player.GetComponent<GoalKeeper>().ShowOrHide(flag);
		}
	}
	
	/// <summary>
	/// Hides the window and the avatar camera, opens the status setup at the window's position with
	/// the mask under it, and gives it this window and the saved data. scriptWithMethodToInvoke
	/// points back here, and OnPlayerStatusSetupEnd reverses these steps.
	/// </summary>
	public void OnClickStatusSetupButton() {
		if(isPushButton == false) {
			isPushButton = true;
			
			avatarCamera.camera.enabled = false;
			playerStatussSetupObject = Instantiate(playerStatussSetupPrefab) as PlayerStatusSetup;
			playerStatussSetupObject.gameObject.transform.position = gameObject.transform.position;
			
		    screenMaskObject.transform.parent = playerStatussSetupObject.gameObject.transform;
		    
			Utility.SetLayerRecursively(playerStatussSetupObject.gameObject, gameObject.layer);
			GameStateManager.DeactivateChildren(gameObject, false);
			gameObject.SetActiveRecursively(false);
			
			playerStatussSetupObject.scriptWithMethodToInvoke = this;
			playerStatussSetupObject.UpdateSelectPlayer(playerData);
		}
	}
	
	/// <summary>
	/// Restores the window, reloads the saved data by club number and copies the edited stats into
	/// the player component before redrawing. The indexer requires the club number to be present in
	/// OwnedFootballerData.
	/// </summary>
	public void OnPlayerStatusSetupEnd() {
		Debug.Log("OnPlayerStatusSetupEnd");
		
	    screenMaskObject.transform.parent = gameObject.transform;
		
		Destroy(playerStatussSetupObject.gameObject);
		playerStatussSetupObject = null;
		
		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);
		avatarCamera.camera.enabled = true;
		
		int skillSlot = -1;
		Debug.Log(thisPlayer != null);
		if(thisPlayer != null)
		{
			FieldPlayer fieldPlayer = thisPlayer.GetComponent<FieldPlayer>();
			if (fieldPlayer)
			{
				playerData = GameStateManager.OwnedFootballerData.Value[fieldPlayer.NumberInTheClub];
				fieldPlayer.ShotPower = playerData.dynamicData.kick;
				fieldPlayer.Header = playerData.dynamicData.heading;
				fieldPlayer.Speed = playerData.dynamicData.speed;
				fieldPlayer.Toughness = playerData.dynamicData.toughness;
				fieldPlayer.Stamina = playerData.dynamicData.stamina;
				fieldPlayer.Agility = playerData.dynamicData.finish;
				fieldPlayer.Assist = playerData.dynamicData.assist;
				fieldPlayer.Control = playerData.dynamicData.control;
				fieldPlayer.Defense = playerData.dynamicData.defense;
				fieldPlayer.Tactics = playerData.dynamicData.strategy;
				fieldPlayer.AllocatablePt = playerData.bonus_point;
				// skillSlot here holds the remaining bonus points; 0 removes the allocate button
				// at the end.
				skillSlot = playerData.bonus_point;
				
				Debug.Log("Positioning");
				fieldPlayer.Positioning();
				PlayerParameterRenderer.GetPlayerParameters(thisPlayer, false);
				
				foreach(PlayerParameterRenderer pp in FieldPlayerParameters)
				{
					if (pp)
					{
						pp.ShowTheNumber();
					}
				}
			}
			else
			{
				GoalKeeper goalKeeper = thisPlayer.GetComponent<GoalKeeper>();
				if (goalKeeper)
				{
					playerData = GameStateManager.OwnedFootballerData.Value[goalKeeper.NumberInTheClub];
					goalKeeper.Jump = playerData.dynamicData.jump;
					goalKeeper.Saving = playerData.dynamicData.saving;
					goalKeeper.Toughness = playerData.dynamicData.toughness;
					goalKeeper.Stamina = playerData.dynamicData.stamina;
					goalKeeper.Defense = playerData.dynamicData.defense;
					goalKeeper.AllocatablePt = playerData.bonus_point;
					skillSlot = playerData.bonus_point;
					
					//このアタッカーの理解度の変更をFieldPlayerで変更
					TeamManager tm	= FindObjectOfType( typeof( TeamManager ) ) as TeamManager;
					if(tm != null)
					{
						for(int i = 0; i < tm.nowShowing.fieldPlayers.Length; i++)
						{
							FieldPlayer fp = tm.nowShowing.fieldPlayers[i].GetComponent<FieldPlayer>();
							fp.Positioning();
						}
						tm.UpdateTheTotal(tm.nowShowing);
					}
					
					PlayerParameterRenderer.GetPlayerParameters(thisPlayer, false);
					
					foreach(PlayerParameterRenderer pp in GoalKeeperParameters)
					{
						if (pp)
						{
							pp.ShowTheNumber();
						}
					}
				}
			}
			
			// Refreshes the team's player list with the updated stats.
			TeamManager teamManager = FindObjectOfType( typeof( TeamManager ) ) as TeamManager;
			if(teamManager != null)
			{
				teamManager.UpdatePlayerList();
			}
		}else{
			Debug.Log("null");
		}
		
		allocatablePt.ShowTheNumber();
		
		// Re-checks level max with the reloaded data and hides the label that no longer applies.
		bool max = false;
		if(playerData != null)
		{
			max = playerData.level >= playerData.levelMax;
		}
		
		if(max == true)
		{
			labelsEXP.gameObject.SetActive(false);
		}
		else
		{
			labelsLvMax.gameObject.SetActive(false);	
		}
		SetUpBarcodeIcon();
		
		if(skillSlot == 0)
		{
			Destroy(allocateButton);
		}
		
		// Clears the guard so closing and the buttons work again.
		isPushButton = false;
	}
	
	/// <summary>
	/// Opens the club owner's details for a helper player over a hidden window. In a LegendMission
	/// match the legend helper's user is used; in other matches, or with no TheGame present, the
	/// normal helper's user is used.
	/// </summary>
	public void OnClickAffiliationButton() {
		if(isPushButton == false) {
			isPushButton = true;

			Debug.Log("OnClickAffiliationButton");
			avatarCamera.camera.enabled = false;
			userDetailedInfoViewObject = Instantiate(userDetailedInfoViewPrefab) as FD_UserDetailedInfoView;
			userDetailedInfoViewObject.gameObject.transform.position = gameObject.transform.position;

		    screenMaskObject.transform.parent = userDetailedInfoViewObject.gameObject.transform;
		    
			GameStateManager.DeactivateChildren(gameObject, false);
			gameObject.SetActiveRecursively(false);

			Player p = thisPlayer.GetComponent<Player>();
			UserData user = null;
			if(game != null){
				if(game.matchType == TheGame.MatchType.LegendMission){
					Debug.Log("<color=lime>TheGame.MatchType.LegendMission</color>");
					user = p.legend_helperData.user;
				}else{
					user = p.helperData.user;
				}
			}else{
				user = p.helperData.user;
			}
			FriendData data = new FriendData(user, FriendData.STATE.STATUS_CUP, null, false);
			userDetailedInfoViewObject.SetUserData(data);
			userDetailedInfoViewObject.OpendWindow(FD_UserDetailedInfoView.VIEW_TYPE.NPC, OnUserDetailedInfoViewEnd);
		}
	}

	/// <summary>
	/// Tears down the details view, puts the mask back under this window, restores the window and
	/// camera, refreshes the barcode icon and clears the guard.
	/// </summary>
	public void OnUserDetailedInfoViewEnd(FriendData _data, FD_UserDetailedInfoView.RESULT _result) {
		Debug.Log("OnUserDetailedInfoViewEnd");
	    screenMaskObject.transform.parent = gameObject.transform;
		
		Destroy(userDetailedInfoViewObject.gameObject);
		userDetailedInfoViewObject = null;
		
		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);
		avatarCamera.camera.enabled = true;

		SetUpBarcodeIcon();
		
		isPushButton = false;
	}
	
	/// <summary>
	/// Recursive over the whole hierarchy. Objects tagged Stadium and the two named clones keep
	/// their layer, but their children are still visited; a null object returns at once.
	/// </summary>
	public void SetLayer(GameObject _obj, int _layer)
	{
		if(_obj == null)
		{
			return;
		}
		if(_obj.tag != "Stadium" && !_obj.name.Equals("LabelBase(Clone)") && !_obj.name.Equals("NationalityIcon(Clone)"))
		{
			_obj.layer = _layer;
		}

		int childMax = _obj.transform.childCount;

		for(int i = 0; i < childMax; ++i)
		{
			GameObject childObj = _obj.transform.GetChild(i).gameObject;
			SetLayer(childObj, _layer);
		}
	}
}
