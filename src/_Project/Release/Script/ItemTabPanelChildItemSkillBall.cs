/*
 * Shows a player's details with three skill labels and a skill-ball icon, and lets the user apply
 * either a skill-ball item or a SKILL_SPOIT item to one owned footballer. UpdateTheInformation is
 * the entry point. It moves the player onto another layer, places the avatar camera according to
 * the playing animation, and fills the field-player or goalkeeper widgets. It also destroys the
 * widgets that do not apply. The setup button moves through states held in
 * m_isSkillBallUseWindowDraw and m_isSpoitWindow: it opens a slot-selection panel or a spoit
 * preview, and a later press sends a network message. Both response callbacks refresh
 * GameStateManager data, restore the player, destroy this panel and invoke the caller's callback
 * with 1. CloseTheWindow instead reverts a preview, or closes and passes 0.
 */
using UnityEngine;
using System.Collections;



/**
 * 選手情報キャラクタータブのスキルボール表示。
 * クラスだけ変更し元ファイルはそのまま利用！
 * 若干の見た目の修正がされています（スキルボール表示の位置も旧パネルにそろえられています！）。
 */
public class ItemTabPanelChildItemSkillBall : MonoBehaviour
{
	/// <summary>
	/// Receives 0 when CloseTheWindow closes the panel without using an item, and 1 after a
	/// successful give-skill or delete-skill response.
	/// </summary>
	public delegate void Callback(int _result);

	public static readonly int BALL_LAYER = 30;

	public GameObject thisPlayer;
	/// <summary>
	/// Assigned only for the user's own non-helper players, and reloaded in OnPlayerStatusSetupEnd.
	/// checkSkillBallSlot, chengeSkillLabel, createSkillBallPanel and the network sends read it
	/// without a null check, so the skill-ball flow depends on it being set.
	/// </summary>
	public OwnedFootballerData playerData;
	public PlayerNameLabel theName;
	/// <summary>
	/// Only one of the two arrays stays alive: UpdateTheInformation shows the set for the selected
	/// player's kind and destroys the other set's objects.
	/// </summary>
	public PlayerParameterRenderer[] FieldPlayerParameters, GoalKeeperParameters;
	public PlayerParameterRenderer parametersLevel, exp;
	public PlayerParameterTextLabel labelsL, labelsR, labelsGK, labelsLevel, labelsEXP, labelsLvMax;
	/// <summary>
	/// SetupSkillBallIcon hides this icon by setting its scale to zero and leaves it active. The
	/// spoit flow hides it by deactivating it instead.
	/// </summary>
	public GameObject iconSkillBall; // スキルボールのアイコン
	public Label labelsNotPresent, labelYear;
	public PlayerParameterRenderer allocatablePt;
	public GameObject affiliationBase;
	public Label affiliationName;
	public PlayerInformationCamera avatarCamera;
	/// <summary>
	/// UpdateTheInformation resets the two offsets on every call before adding the per-animation
	/// amounts, and LoadAvatar adds its own amounts on top of cameraOffsetY.
	/// </summary>
	public float cameraOffsetX = 0f, cameraOffsetY = 64f, cameraW = 768f;
	public float cameraH = 256f;
	public Label skill1, skill2, skill3;

	/// <summary>
	/// Holds the player's layer from before UpdateTheInformation switched it to 9; every close path
	/// hands it back to SetLayer.
	/// </summary>
	private int oldLayer;
	public GameObject barcodeIcon;
	public GameObject positionIcon, nationalityIcon, starPrefab;

	/// <summary>
	/// The mask instance is re-parented under any sub-window that is opened and moved back when
	/// that window ends, so it always sits with whatever view is on top.
	/// </summary>
	public GameObject screenMaskPrefab;		// 画面を操作させない
	private GameObject screenMaskObject = null;
	public PlayerStatusSetup playerStatussSetupPrefab;
	private PlayerStatusSetup playerStatussSetupObject = null;
	public FD_UserDetailedInfoView userDetailedInfoViewPrefab;
	private FD_UserDetailedInfoView userDetailedInfoViewObject = null;

	/// とても暗いので、足す。
	public Light playerLight;

	public GameObject allocateButton;
	public GameObject affiliationButton;
	/// <summary>
	/// When the value is 15 or more, the player is passed to ShowOrHide with true on open and with
	/// false on close.
	/// </summary>
	private int positonID;

	
	/// スキルボール表示のためのコード：ここから
	public ItemTabPanelChildItemSkillBallUse	m_panelSkillBallUsePrefub = null;
	/// <summary>
	/// While this holds an instance, CloseTheWindow and OnClickStatusSetupButton return at once.
	/// createSkillBallPanel is the only method that assigns it.
	/// </summary>
	private ItemTabPanelChildItemSkillBallUse 	m_panelSkilBallUse        = null;
	/// <summary>
	/// Set true once a slot preview is on screen, either by chengeSkillLabel or by the spoit
	/// button. While it is true, the setup button sends the network request and CloseTheWindow
	/// reverts the preview instead of closing.
	/// </summary>
	private bool 								m_isSkillBallUseWindowDraw= false; // 使用パネルを表示中か。

	/// <summary>
	/// Shown during a preview and hidden whenever the labels are restored to the stored skills.
	/// </summary>
	public Label 								m_checkLabel		  	  = null; // 上下ボーダー固定パネル

	/// <summary>
	/// The id passed to the use panel, looked up by getSkillName for the preview text, and sent
	/// with the give-skill message.
	/// </summary>
	private int 								m_skillBallItemId		  = 0;
	public int SkillBallId{
		get{return m_skillBallItemId;}
		set{m_skillBallItemId = value;}
	}
	
	/// <summary>
	/// Chooses between the SKILL_BALL flow (selection panel, give-skill message) and the
	/// SKILL_SPOIT flow (in-place preview, delete-skill message).
	/// </summary>
	public ItemCategoryId m_eItemCategoryId = ItemCategoryId.SKILL_BALL; // used in Window

	/// <summary>
	/// Stops a second press from re-entering the spoit preview; checkSkillBallSlot and the spoit
	/// response clear it.
	/// </summary>
	public bool m_isSpoitWindow = false;

	/// <summary>
	/// Starts at -1 in Awake. chengeSkillLabel stores the chosen 0-based index plus one, so the
	/// give-skill message receives slot 1 to 3; an index of -1 stores 0.
	/// </summary>
	public int selectCheckBoxId; // 選択すキルのチェックボックス用

	private Callback callback;

	/// <summary>
	/// Its id is the item id sent with the delete-skill message.
	/// </summary>
	public ItemData	useItemData;
	
	///	二重反応対応
	bool			isPushButton = false;


	/// <summary>
	/// True when the avatar controller reports IsClean. The avatar is then generated in LoadAvatar
	/// instead of the camera being adjusted right away.
	/// </summary>
	bool	isCleanAvatar = false;
	/// <summary>
	/// Result of TeamManager.ResetReserveAvatar. When it is true, every close path calls
	/// Resources.UnloadUnusedAssets after scheduling this panel's destruction.
	/// </summary>
	bool	resUnloadFlag = false;

	/// <summary>
	/// All paths disable both annotation labels. The two bonus-type labels are enabled only when a
	/// position bonus exists or the player is the team's goalkeeper.
	/// </summary>
	public Label labelAnnotation1;
	public Label labelAnnotation2;
	public Label labelBonusType1;
	public Label labelBonusType2;
	
	/// <summary>
	/// The mask is made a child so that destroying the panel also removes it. screenMaskPrefab and
	/// m_checkLabel must be assigned in the inspector, or Awake throws.
	/// </summary>
	void Awake(){
		// マスク用のスクリーンを作る。
		screenMaskObject = Instantiate(screenMaskPrefab) as GameObject;
		screenMaskObject.transform.parent = gameObject.transform;

		// 使用できるスキルマーク
		m_checkLabel.gameObject.SetActive(false);
		selectCheckBoxId = -1;

	}

	/// <summary>
	/// 画面を更新する
	/// ここでパネルが作成されるのでここで各パレメーターの表示非表示を行う。
	/// </summary>
	public void UpdateTheInformation(GameObject player, ItemData in_itemData, bool isOpponent, Callback _callback = null ){
		// The order of steps matters. The camera is placed first, then the widgets are filled and
		// pruned per player kind, then gift, bonus and affiliation state is set. The skill-ball
		// icon comes last because it reads the positions of the skill labels. If the player has
		// neither a FieldPlayer nor a GoalKeeper component, the panel destroys itself and the
		// callback never runs.
		Debug.Log( "UpdateTheInformation() Opponent:" + isOpponent );
		thisPlayer = player;

		int _skill_ball_class = -1;

		useItemData = in_itemData;

		// Captured before the layer change so that the close paths can put the player back on its
		// original layer.
		oldLayer = thisPlayer.layer;
		SetLayer(thisPlayer, 9);//レイヤーを変える
		
		callback = _callback;

		labelYear.Text = string.Empty;

		// カメラの位置はプレイヤーに合わせることにした
		cameraOffsetX = 0f;
		// Resetting here keeps repeated calls from stacking the per-animation increments onto the
		// previous values.
		cameraOffsetY = 64f;

		#region CUPMODE

		// -------------------------------------
		// Avatarの設定を行う
		// -------------------------------------
		// プレイヤーアバター取得
		PlayerAvatar.AvatarController avatarController = thisPlayer.GetComponentInChildren<PlayerAvatar.AvatarController>();
		// プレイヤーアバターが存在すればカメラ座標をアバター用にする
		if (avatarController != null )
		{
			// A clean avatar has not been generated yet, so its animation cannot be queried here.
			// LoadAvatar does that one frame later.
			isCleanAvatar = avatarController.IsClean();

			if( isCleanAvatar )
			{
				// Searches the scene for a TeamManager. When none exists, resUnloadFlag stays
				// false and no asset unload happens on close.
				TeamManager teamManager = FindObjectOfType( typeof( TeamManager ) ) as TeamManager;
				if ( teamManager != null ){
					resUnloadFlag = teamManager.ResetReserveAvatar();
				}
				// The coroutine runs after this method returns. The camera placement below
				// therefore first uses the unadjusted 64, and LoadAvatar moves the camera again
				// later.
				StartCoroutine( LoadAvatar() );// 試合前アバターローディングコルーチンのスタート
				Debug.Log( "**************StartCoroutine(LoadAvatar());************" ) ;
			}else{

				// Each branch adds this -10 to its own increment. Starting from 64: F_Fullspeed
				// gives 54, F_Halfspeed gives 69, F_Walk gives 76, F_Decline gives 74 and C_Select
				// gives 104.
				float avaterWindowHeghtDifference = -10f;

				// アニメーションに応じて座標調整
				if ( avatarController.IsPlayingAnimation( PlayerAvatar.AnimationId.F_Fullspeed ) )
				{
					// ベストイレブン時のフルスピードアニメーション再生中
					Debug.Log( "F_Fullspeed" );
					cameraOffsetY += avaterWindowHeghtDifference;
					
					Debug.Log("player.transform.position.y =" + player.transform.position.y);
					Debug.Log("cameraOffsetY=" + cameraOffsetY  );
					
					// Parenting the camera to the player makes it follow the running avatar. The
					// C_Select branch leaves the parent unchanged.
					avatarCamera.transform.parent = player.transform;
				}
				else if ( avatarController.IsPlayingAnimation( PlayerAvatar.AnimationId.F_Halfspeed ) )
				{
					// ベストイレブン時のハーフスピードアニメーション再生中
					Debug.Log( "F_Halfspeed" );
					cameraOffsetY += 15 + avaterWindowHeghtDifference;
					avatarCamera.transform.parent = player.transform;
				}
				else if ( avatarController.IsPlayingAnimation( PlayerAvatar.AnimationId.F_Walk ) )
				{
					// ベストイレブン時の歩くアニメーション再生中
					Debug.Log( "F_Walk" );
					cameraOffsetY += 22 + avaterWindowHeghtDifference;
					avatarCamera.transform.parent = player.transform;
				}
				else if ( avatarController.IsPlayingAnimation( PlayerAvatar.AnimationId.F_Decline ) )
				{
					// ベストイレブン時の気落ちアニメーション再生中
					Debug.Log( "F_Decline" );
					cameraOffsetY += 20 + avaterWindowHeghtDifference;
					avatarCamera.transform.parent = player.transform;
				}
				else if ( avatarController.IsPlayingAnimation( PlayerAvatar.AnimationId.C_Select ) )
				{
					// カップの選択アイドル時のアニメーション再生中
					Debug.Log( "C_Select" );
					
					cameraOffsetY += 50 + avaterWindowHeghtDifference;
				}
				else
				{
					Debug.Log( "not found" );
				}
			}

		}
		avatarCamera.transform.position = transform.position;
		// The x coordinate is the player's x plus cameraOffsetX, the y is the player's y plus
		// cameraOffsetY, and the z is taken from this panel. For example, a player at (100, 20)
		// playing F_Walk puts the camera at (100, 96).
		avatarCamera.transform.position = new Vector3( player.transform.position.x + cameraOffsetX, player.transform.position.y +cameraOffsetY, transform.position.z );
		// This is an exact float comparison with 40. pos_y and area_y are changed with +=, so they
		// grow from whatever the camera already held before UpdateSetting applies them.
		if( gameObject.transform.position.y == 40.0f ){
			avatarCamera.pos_y += 40.0f;
		} else {
			avatarCamera.pos_y  =  avatarCamera.pos_y;
			avatarCamera.area_y += 20.0f;
		}		
		avatarCamera.UpdateSetting();

		#endregion CUPMODE

		PlayerParameterRenderer.GetPlayerParameters( player, isOpponent );
		// Set true while the panel is open; each close path sets it back to false.
		PlayerDragAndDrop.windowOn = true;
		
		// Stays -1 for opponents and helpers. Otherwise it holds the stored skill slot number,
		// which places the skill-ball icon.
		int _spot = -1 ;
		
		FieldPlayer fp = player.GetComponent< FieldPlayer >();
		if (fp) {
			fp.Selected();

			if (!isOpponent && !fp.IsHelper) {
				// Owned footballer data is indexed by the player's NumberInTheClub.
				playerData = GameStateManager.OwnedFootballerData.Value[fp.NumberInTheClub];
				if( playerData != null ){
					_spot = playerData.skill_slot_number;
				}
			}

			#region スキルチャート選手情報のスキル欄用

			skill1.Text = fp.GetSkillNameByIndex( 0 ) ;
			skill2.Text = fp.GetSkillNameByIndex( 1 ) ;
			skill3.Text = fp.GetSkillNameByIndex( 2 ) ;

			#endregion スキルチャート選手情報のスキル欄用

			Debug.Log("positionID:"+fp.positionID);
			Debug.Log( "UpdateTheInformation() Positioning" );
			// Positioning runs before the parameters are read again, so the numbers shown follow
			// the player's current position.
			fp.Positioning();
			
			PlayerParameterRenderer.GetPlayerParameters( player, isOpponent );
			foreach (PlayerParameterRenderer parameter in FieldPlayerParameters) {
				if (parameter) {
					parameter.ShowTheNumber();
				}
			}
			
			// Unity's Destroy is deferred to the end of the frame, so these objects still exist
			// for the rest of this call.
			foreach( PlayerParameterRenderer parameterGK in GoalKeeperParameters ){
				if (parameterGK) {
					Destroy( parameterGK.gameObject );
				}
			}
			Destroy( labelsGK.gameObject );
			
			
			// Opponents cannot allocate points, so the points display and its button are removed.
			if (isOpponent) {
				Destroy( allocatablePt.gameObject );
				Destroy( allocateButton );
				
			}

			labelsL.ShowTheLabel(player);
			labelsR.ShowTheLabel(player);

			SetupIcons(fp);
			positonID = fp.positionID;
			labelYear.Text = fp.PlayingYear;
			// Only field players set this value. A value of 0 or more selects a PositionBonusData
			// description below.
			_skill_ball_class = fp.GetPositionBonusIdnt( positonID );

		}else{

			// In the goalkeeper branch the widgets are mirrored: keeper parameters are shown, and
			// field-player parameters and the left and right labels are destroyed.
			GoalKeeper gk = player.GetComponent<GoalKeeper>();
			if (gk) { //GKの場合の処置

				
				#region スキルチャート選手情報のスキル欄用

				gk.Selected();
				
				if (!isOpponent && !gk.IsHelper) {
					playerData = GameStateManager.OwnedFootballerData.Value[gk.NumberInTheClub];
					if( playerData != null ){
						_spot = playerData.skill_slot_number;
					}
				}

				skill1.Text = gk.GetSkillNameByIndex( 0 ) ;
				skill2.Text = gk.GetSkillNameByIndex( 1 ) ;
				skill3.Text = gk.GetSkillNameByIndex( 2 ) ;

				// gk コーチシステム補正値
				var teamData = GameStateManager.TeamData.Value;

				// GK コーチシステム補正値
				int goalKeeperCoachBonusP = 0;

				// The bonus is the sum of the captain, star-player and nationality parts. A keeper
				// who is both captain and star gets CAPTAIN_SYS_BONUS_POINTS plus
				// STAR_PLAYER_SYS_BONUS_POINTS.
				if( teamData.captain_user_footballer_id == gk.NumberInTheClub ){
					// キャプテンボーナス
					goalKeeperCoachBonusP += DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAPTAIN_SYS_BONUS_POINTS").intValue;
				}

				if( teamData.star_player_user_footballer_id == gk.NumberInTheClub ){
					// スタープレイヤーボーナス
					goalKeeperCoachBonusP += DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("STAR_PLAYER_SYS_BONUS_POINTS").intValue;
				}

				// The nationality part applies only when the bonus is enabled, this keeper is the
				// team's goalkeeper, and the keeper's nationality matches
				// FieldPlayer._nationalityBonusID.
				if( FieldPlayer.isUseNationalityBonus && gk.NumberInTheClub == teamData.goalKeeper && gk.nationalityID ==  FieldPlayer._nationalityBonusID ){
					goalKeeperCoachBonusP += FieldPlayer.nationalityBonus;
				}

				// Assigned before GetPlayerParameters is called again for this keeper.
				gk.gkCoachSysBonus = goalKeeperCoachBonusP;

				#endregion スキルチャート選手情報のスキル欄用

				
				PlayerParameterRenderer.GetPlayerParameters( player, isOpponent );
				foreach( PlayerParameterRenderer parameterGK in GoalKeeperParameters ){
					if (parameterGK) {
						parameterGK.ShowTheNumber();
					}
				}
				
				foreach( PlayerParameterRenderer parameter in FieldPlayerParameters ){
					if (parameter) {
						Destroy( parameter.gameObject );
					}
				}
				Destroy( labelsL.gameObject );
				Destroy( labelsR.gameObject );

				SetupIcons(gk);
				positonID = gk.positionID;
				labelYear.Text = gk.PlayingYear;
				
			}else{
				// Neither player kind was found, so the panel removes itself. Nothing below runs
				// and no callback is invoked.
				Destroy( gameObject );
				return;
			}

			if (isOpponent) {
				Destroy( allocatablePt.gameObject );
				Destroy( allocateButton );
				
			}
			labelsGK.ShowTheLabel(player);// プレイヤーのラベルを決定するメソッド
		}
		

		theName.UpdatePlayerName(player);// プレイヤーネームを決定するメソッド
		
		parametersLevel.ShowTheNumber();
		exp.ShowTheNumber();

		labelsLevel.ShowTheLabel(player); // この二つはプレイヤーのレベルと経験値についての設定をしている
		// Opponents get neither label. For the user's player, level at or above levelMax shows the
		// max label. Otherwise, or when playerData is null, the EXP label is shown.
		if (!isOpponent) {
			bool isLevelMax = false;
			if (playerData != null) {
				isLevelMax = (playerData.level >= playerData.levelMax);
			}
			if ( isLevelMax ) {
				labelsLvMax.ShowTheLabel(player); // レベルマックスのラベルを決定するメソッド
				
			}else{
				labelsEXP.ShowTheLabel(player); // 経験値についてのラベル
			}
		}

		// プレゼント可能ラベル
		if (playerData != null) {
			// flag starts true. For a Pc player whose pcData.can_gift is nonzero, flag becomes
			// false unless the footballer's own can_gift is 0. For a Barcode player whose can_gift
			// is nonzero, flag becomes false. Example: Pc with pcData.can_gift 1 and can_gift 0
			// leaves flag true, and the label shows C_PRESENT_LABEL_SEND_NG.
			bool flag = true;
			// Overwrites the year set from the player component with the owned footballer's common
			// data.
			labelYear.Text = playerData.commonData.playing_year;
			if (playerData.footballer_type == OwnedFootballerType.Pc) {
				// 初購入だったら必ず贈れる
				if (playerData.pcData.can_gift != 0) {
					flag = false;
					if (playerData.can_gift == 0) {
						flag = true;
					}
				}
			} else if (playerData.footballer_type == OwnedFootballerType.Barcode) {
				// バーコードから作成されていたら必ず贈れない
				if (playerData.barcodeData.can_gift != 0) {
					flag = false;
				}
			}
			if (flag) {
				labelsNotPresent.text = TextDataManager.Change("C_PRESENT_LABEL_SEND_NG");
			}
		}

		SetUpBarcodeIcon();

		allocatablePt.ShowTheNumber();

		if (_skill_ball_class >= 0) {
			labelAnnotation1.enabled = false;
			labelAnnotation2.enabled = false;
			labelBonusType1.enabled = true;
			labelBonusType2.enabled = true;

			PositionBonusData _data = DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get( _skill_ball_class );
			labelBonusType2.Text = _data.description;
		}else{
			// GK のボーナスが現在ない為。

			var teamData = GameStateManager.TeamData.Value;
			// No position bonus was found, so the labels show "GK" when this footballer's id is
			// the team's goalkeeper and all bonus labels are hidden otherwise.
			if( playerData.id == teamData.goalKeeper ){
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
		}


		// 隠す
		if (positonID >= 15) {
			// CloseTheWindow and the response callbacks reverse this with ShowOrHide false when
			// the same condition holds.
			PlayerShowOrHide(thisPlayer, true);
		}
		Player _player = player.GetComponent<Player>();
		// Helpers show their owner's club name and cannot allocate points. Every other player
		// loses the affiliation widgets, which also removes the button that
		// OnClickAffiliationButton serves.
		if (_player != null && _player.IsHelper ) {
			Destroy( allocatablePt.gameObject );
			Destroy( allocateButton );
			affiliationName.Text = _player.helperData.user.club_name;
		} else {
			Destroy( affiliationBase.gameObject );
			Destroy( affiliationName.gameObject );
			Destroy( affiliationButton);
		}

		// Called after the skill labels exist, because the icon's y coordinate is taken from them.
		SetupSkillBallIcon( _spot );

		// 前面に持ってくる
		thisPlayer.transform.position = new Vector3(thisPlayer.transform.position.x,thisPlayer.transform.position.y,780);
		
		// Recolors and renames the skill labels from playerData, overriding the names read from
		// the player component above.
		checkSkillBallSlot();
	}

	/// <summary>
	/// A slot of 1, 2 or 3 gives a 32 by 32 icon at that skill label's y plus 5. For example, slot
	/// 2 with skill2 at y -40 puts the icon at -35. Every other value, including -1, sets the scale
	/// to zero and leaves the icon active.
	/// </summary>
	private void SetupSkillBallIcon( int no ){
		// スキルボールのアイコンの表示

		Vector2 _scale = iconSkillBall.transform.localScale;
		Vector3 _pos = iconSkillBall.transform.localPosition;
		if( no > 0 ){
			// 所持している
			_scale.x = 32;
			_scale.y = 32;

			if(no == 1){
				_pos.y = skill1.transform.localPosition.y + 5;
			}else if( no == 2 ){
				_pos.y = skill2.transform.localPosition.y + 5;
			}else if( no == 3 ){
				_pos.y = skill3.transform.localPosition.y + 5;
			}else{
				_scale.x = 0;
				_scale.y = 0;
			}

		}else{
			// 持っていないはず
			_scale.x = 0;
			_scale.y = 0;
		}
		iconSkillBall.transform.localPosition = _pos;
		iconSkillBall.transform.localScale = _scale;
		iconSkillBall.SetActive(true);
	}

	/// <summary>
	/// The icon is shown for every Barcode player and for Pc players that Utility.IsBarcodeAwards
	/// accepts. When the object has no Player component, the icon is left as it was.
	/// </summary>
	private void SetUpBarcodeIcon()
	{
		// バーコードアイコンの表示、非表示
		if (thisPlayer == null)
			return;

		Player _player = thisPlayer.GetComponent<Player>();
		if (_player != null) {
			bool flag = false;
			if (_player.footballer_type == OwnedFootballerType.Pc) {
				if ( Utility.IsBarcodeAwards(_player.id)) {
					// PC(アワード選手)
					flag = true;
				}
			} else if (_player.footballer_type == OwnedFootballerType.Barcode) {
				// バーコード(全員対象)
				flag = true;
			}
			if (flag) {
				// Both the children and the icon itself are switched, so the whole icon hierarchy
				// follows flag.
				GameStateManager.DeactivateChildren(barcodeIcon, true);
				barcodeIcon.SetActiveRecursively(true);
			} else {
				GameStateManager.DeactivateChildren(barcodeIcon, false);
				barcodeIcon.SetActiveRecursively(false);
			}
		}
	}

	/// <summary>
	/// Waits one frame, generates the avatar, starts the running animation, then repeats the offset
	/// table with +8.7 in place of -10. The clean path left cameraOffsetY at 64, so F_Walk gives 64
	/// + 22 + 8.7 = 94.7.
	/// </summary>
	IEnumerator LoadAvatar()
	{
		Debug.Log( "LoadAvatar" ) ;
		
		yield return true;
		
		//プレイヤーアバター取得
		PlayerAvatar.AvatarController avatarController = thisPlayer.GetComponentInChildren< PlayerAvatar.AvatarController >();
		if( avatarController != null )
			
		{
			float	avaterWindowHeghtDifference = 8.7f;
			
			avatarController.Generate();
			// Requires a Player component on the same object as the avatar's root player.
			Player	localPlayer = thisPlayer.GetComponent( typeof(Player) ) as Player;
			localPlayer.StartRunningAnimation();
			
			if ( avatarController.IsPlayingAnimation( PlayerAvatar.AnimationId.F_Fullspeed ) )
			{
				// ベストイレブン時のフルスピードアニメーション再生中
				cameraOffsetY += avaterWindowHeghtDifference;
				Debug.Log("thisPlayer.transform.position.y =" + thisPlayer.transform.position.y);
				Debug.Log("cameraOffsetY =" + cameraOffsetY );
				avatarCamera.transform.parent = thisPlayer.transform;
			}
			else if ( avatarController.IsPlayingAnimation( PlayerAvatar.AnimationId.F_Halfspeed ) )
			{
				// ベストイレブン時のハーフスピードアニメーション再生中
				cameraOffsetY += 15 + avaterWindowHeghtDifference;
				avatarCamera.transform.parent = thisPlayer.transform;
			}
			else if ( avatarController.IsPlayingAnimation( PlayerAvatar.AnimationId.F_Walk ) )
			{
				// ベストイレブン時の歩くアニメーション再生中
				cameraOffsetY += 22 + avaterWindowHeghtDifference;
				avatarCamera.transform.parent = thisPlayer.transform;
			}
			else if ( avatarController.IsPlayingAnimation( PlayerAvatar.AnimationId.F_Decline ) )
			{
				// ベストイレブン時の気落ちアニメーション再生中
				cameraOffsetY += 20 + avaterWindowHeghtDifference;
				avatarCamera.transform.parent = thisPlayer.transform;
			}
			else if ( avatarController.IsPlayingAnimation( PlayerAvatar.AnimationId.C_Select ) )
			{
				// カップの選択アイドル時のアニメーション再生中
				cameraOffsetY += 50 + avaterWindowHeghtDifference;
			}
			else
			{
				Debug.Log( "not found" );
			}
			
			// The camera moves to the adjusted height, but UpdateSetting is not called again.
			avatarCamera.transform.position = new Vector3( thisPlayer.transform.position.x + cameraOffsetX, thisPlayer.transform.position.y +cameraOffsetY, transform.position.z );
			Debug.Log("************AavaterCameraEnd************") ;
			
		}
		
		Debug.Log( "end" ) ;
		yield return true;
	}
	
	/// <summary>
	/// There are two outcomes. Without a preview, the player is restored, the panel is destroyed,
	/// assets may be unloaded and the callback gets 0. With a preview, the panel stays open:
	/// SKILL_BALL reopens the selection panel and SKILL_SPOIT restores the icon and the stored
	/// skill labels. isPushButton blocks a second press until the first finishes.
	/// </summary>
	public void CloseTheWindow(){
		if ( m_panelSkilBallUse != null ){
			return;
		}

		// 二重反応対応
		if ( isPushButton == false ) {

			isPushButton = true;

			if ( m_isSkillBallUseWindowDraw == false ){
				
				if (thisPlayer != null) {
					SetLayer(thisPlayer, oldLayer);//レイヤーを元に戻す
					// Moving the camera back under the panel stops it following the player and
					// lets it be destroyed with the panel.
					avatarCamera.transform.parent = gameObject.transform;// @Edit  フィールドプレイヤーのイベントで追加
					if ( positonID >= 15 ) {
						PlayerShowOrHide(thisPlayer, false);
					}
					PlayerDragAndDrop.windowOn = false;
					// Deselection is chosen by tag, so a player with neither tag stays selected.
					if (thisPlayer.tag == "Goal Keeper") {
						thisPlayer.GetComponent<GoalKeeper>().NotSelected();
						
					} else if (thisPlayer.tag == "Field Player") {
						thisPlayer.GetComponent<FieldPlayer>().NotSelected();
					}
				}


				// Destruction happens at the end of the frame, so the unload and the callback
				// below still run.
				Destroy(gameObject);
				//バトルシーン進行中にResources.UnloadUnusedAssetsを実行するとクラッシュするので、
				//情報パネル終了時に実行するよう変更
				if( resUnloadFlag == true ) {
					Resources.UnloadUnusedAssets();
				}

				if (callback != null) {
					callback.Invoke(0);
				}

			} else {

				// The panel stays open in this branch, so the guard is released for the next
				// press.
				isPushButton = false;

				if ( m_eItemCategoryId == ItemCategoryId.SKILL_BALL ) {
					createSkillBallPanel();
				} else if ( m_eItemCategoryId == ItemCategoryId.SKILL_SPOIT ) {

					iconSkillBall.SetActive( true );
					// checkSkillBallSlot with its default argument also clears m_isSpoitWindow,
					// which lets the spoit preview be opened again.
					checkSkillBallSlot();

				}

			}

			m_checkLabel.gameObject.SetActive( false );
			m_isSkillBallUseWindowDraw = false;

		}
	}
	
	
	/// <summary>
	/// Stars are created as children at the panel position plus (-315, 170, -2), and each one
	/// shifts 30 to the right. Three stars land at x offsets -315, -285 and -255. The nationality
	/// icon is set only when a NationalityData entry is found.
	/// </summary>
	private void SetupIcons(Player _player) {
		positionIcon.renderer.material.mainTexture = Resources.Load(PlayerPositionIcon.GetIconPath(_player.positionCategory, true), typeof(Texture2D)) as Texture2D;
		
		NationalityData _nationalityData = DataBase.ManagerBase<NationalityDataManager, NationalityData>.Get( _player.nationalityID );
		if( _nationalityData != null ){
			nationalityIcon.renderer.material.mainTexture = _nationalityData.LoadIcon();
		}
		
		int starCount = _player.rarityCount;
		Vector3 starPosition = new Vector3(-315f, 170f, -2);
		for (int i = 0; i < starCount; ++i) {
			GameObject starObject = Instantiate(starPrefab) as GameObject;
			starObject.transform.parent = transform;
			starObject.transform.position = transform.position + starPosition;
			starObject.layer = gameObject.layer;
			starPosition.x += 30;
		}
	}

	/// <summary>
	/// Objects without a FieldPlayer component are assumed to carry a GoalKeeper component.
	/// </summary>
	private void PlayerShowOrHide( GameObject player , bool flag ) {
		FieldPlayer _fp = player.GetComponent<FieldPlayer>();
		if( _fp ) {
			_fp.ShowOrHide( flag );
		} else {
			GoalKeeper _gk = player.GetComponent<GoalKeeper>();
			_gk.ShowOrHide( flag );
		}
	}

	/// <summary>
	/// スキルボールの使用画面の生成
	/// </summary>
	private void createSkillBallPanel(){

		// The use panel reports the chosen slot back through chengeSkillLabel. It is given the
		// skill-ball id and the currently occupied slot number.
		m_panelSkilBallUse = Instantiate( m_panelSkillBallUsePrefub ) as ItemTabPanelChildItemSkillBallUse;

		if ( m_panelSkilBallUse != null ) {
			
			m_panelSkilBallUse.gameObject.SetActive( true );
			
			m_panelSkilBallUse.setCallBack( chengeSkillLabel );

			FieldPlayer	fieldPlayer = thisPlayer.GetComponent<FieldPlayer>();
			
			if( fieldPlayer != null){
				m_panelSkilBallUse.setSkillData( fieldPlayer, PlayerAvatarType.FieldPlayer, m_skillBallItemId, playerData.skill_slot_number );
			}else{

				GoalKeeper	goalKeeper = thisPlayer.GetComponent<GoalKeeper>();

				if( goalKeeper != null){

					m_panelSkilBallUse.setSkillData( goalKeeper, PlayerAvatarType.GoalKeeper, m_skillBallItemId, playerData.skill_slot_number );
					
				}else{
					Debug.LogError( "Miss Null Refarence : Player" );

				}

			}
			
			
		} else{

			Debug.LogError( "Miss Null Refarence : m_panelSkilBallUse" );
			
		}
		
	}

	/// <summary>
	/// 「スキルを入れ替える」ボタン
	/// </summary>
	public void OnClickStatusSetupButton() {

		// There are three states. A first press in SKILL_BALL opens the selection panel. A first
		// press in SKILL_SPOIT shows the base skills in place. Once m_isSkillBallUseWindowDraw is
		// true, a press sends the request for the current category.
		if ( m_panelSkilBallUse != null ){
			return;
		}

		if ( m_isSkillBallUseWindowDraw == false && m_eItemCategoryId == ItemCategoryId.SKILL_BALL) { 

			createSkillBallPanel();
			
		} else if ( m_isSkillBallUseWindowDraw == false && m_eItemCategoryId == ItemCategoryId.SKILL_SPOIT ){
			
			if ( m_isSpoitWindow == false ) {
				
				m_isSpoitWindow = true;
				
				iconSkillBall.SetActive( false );
				
				// Passing true shows the footballer's base skills and the check label instead of
				// the current skills.
				checkSkillBallSlot( true );
				
				m_isSkillBallUseWindowDraw = true;
			}
		} else {
			
			//　新APIメッセージ投げる処理
			if ( m_eItemCategoryId == ItemCategoryId.SKILL_SPOIT ){

				// Sends the footballer id and the spoit item's id; the response goes to
				// checkSkillSpoitCallback.
				new Network.MessageUseItemFootballerDelSkill(new Network.Message.Callback(checkSkillSpoitCallback), playerData.id, useItemData.id , null).Send();
			}else{
				// Sends the footballer id, the skill-ball id and the chosen slot number; the
				// response goes to checkCallback.
				new Network.MessageUseItemFootballerGiveSkill(new Network.Message.Callback(checkCallback), playerData.id,  SkillBallId , selectCheckBoxId, (Network.Message.CallbackErrorDialog)null).Send();
			}
		}
	}


	/// <summary>
	/// Returns false on failure and leaves the panel open. On success it stores the returned team
	/// and footballer data, then tears down like CloseTheWindow but invokes the callback with 1.
	/// </summary>
	public bool checkSkillSpoitCallback(Network.Message in_message){
		
		if (!in_message.IsSuccess)
			return false;
		
		// レスポンス取得
		var response = in_message as Network.MessageUseItemFootballerDelSkill;
		
		// レスポンスからチームデータ更新
		GameStateManager.TeamData.UpdateData( response.TeamData );
		
		GameStateManager.OwnedFootballerData.UpdateData( response.OwnedFootballers );

		if (thisPlayer != null) {
			SetLayer(thisPlayer, oldLayer);//レイヤーを元に戻す
			avatarCamera.transform.parent = gameObject.transform;// @Edit  フィールドプレイヤーのイベントで追加
			if ( positonID >= 15 ) {
				PlayerShowOrHide(thisPlayer, false);
			}
			PlayerDragAndDrop.windowOn = false;
			if (thisPlayer.tag == "Goal Keeper") {
				thisPlayer.GetComponent<GoalKeeper>().NotSelected();
						
				} else if (thisPlayer.tag == "Field Player") {
					thisPlayer.GetComponent<FieldPlayer>().NotSelected();
				}
		}
		

		Destroy(gameObject);
		//バトルシーン進行中にResources.UnloadUnusedAssetsを実行するとクラッシュするので、
		//情報パネル終了時に実行するよう変更
		if( resUnloadFlag == true ) {
			Resources.UnloadUnusedAssets();
		}
		
		if (callback != null) {
			callback.Invoke(1);
		}

		// These resets still run because Destroy is deferred until the end of the frame.
		m_checkLabel.gameObject.SetActive( false );
		m_isSkillBallUseWindowDraw = false;
		
		m_isSpoitWindow = false;


		return true;

	}


	/// <summary>
	/// 「スキルを入れ替える」ボタンのコールバック関数
	/// </summary>
	public bool checkCallback( Network.Message in_message ){
		
		// Same steps as checkSkillSpoitCallback, applied to the give-skill response.
		if( !in_message.IsSuccess )
			return false;
		
		// レスポンス取得
		var response = in_message as Network.MessageUseItemFootballerGiveSkill;
		
		// レスポンスからチームデータ更新
		GameStateManager.TeamData.UpdateData( response.TeamData );
		
		GameStateManager.OwnedFootballerData.UpdateData( response.OwnedFootballers );
		
		if (thisPlayer != null) {
			SetLayer(thisPlayer, oldLayer);//レイヤーを元に戻す
			avatarCamera.transform.parent = gameObject.transform;// @Edit  フィールドプレイヤーのイベントで追加
			if ( positonID >= 15 ) {
				PlayerShowOrHide(thisPlayer, false);
			}
			PlayerDragAndDrop.windowOn = false;
			if (thisPlayer.tag == "Goal Keeper") {
				thisPlayer.GetComponent<GoalKeeper>().NotSelected();
				
			} else if (thisPlayer.tag == "Field Player") {
				thisPlayer.GetComponent<FieldPlayer>().NotSelected();
			}
		}
		
		
		Destroy(gameObject);
		//バトルシーン進行中にResources.UnloadUnusedAssetsを実行するとクラッシュするので、
		//情報パネル終了時に実行するよう変更
		if( resUnloadFlag == true ) {
			Resources.UnloadUnusedAssets();
		}
		
		if (callback != null) {
			callback.Invoke(1);
		}
		
		m_checkLabel.gameObject.SetActive( false );
		m_isSkillBallUseWindowDraw = false;
		
		m_isSpoitWindow = false;
		
		
		return true;
		
	}

	/// <summary>
	/// 保持しているスキル欄の緑化
	/// </summary>
	private void checkSkillBallSlot( bool in_isTextColorWhite = false ) {

		// With false, each slot shows playerData's current skill: the slot matching
		// skill_slot_number is green (0.5, 1, 0) and nonzero others are white. A zero id leaves
		// that label's text unchanged. With true, Pc players show their pcData skills and others
		// show blanks, all white, and the check label appears.
		Label[] _labelSkill = new Label[]{ skill1, skill2, skill3 };
		if( in_isTextColorWhite == false ){

			int[] _skillId = new int[]{ playerData.skill_id1, playerData.skill_id2,  playerData.skill_id3 };

			for (sbyte i = 0; i < 3; i++) {

				if( playerData.skill_slot_number == i+1 ){
					
					_labelSkill[i].textColor = new Color(0.5f, 1f, 0f, 1.0f);
					_labelSkill[i].Text  = DataBase.ManagerBase<SkillDataManager, SkillData>.Get( _skillId[i] ).name;
					
				}else{

					if( _skillId[i] != 0 ){
						_labelSkill[i].textColor = Color.white;
						_labelSkill[i].Text  = DataBase.ManagerBase<SkillDataManager, SkillData>.Get( _skillId[i] ).name;
					}
				}

			}

			m_checkLabel.gameObject.SetActive( false );
			m_isSkillBallUseWindowDraw = false;
			m_isSpoitWindow = false;

		}else {

			if (playerData.footballer_type == OwnedFootballerType.Pc) {
				int[] _pcSkillId = new int[]{ playerData.pcData.skill_id1, playerData.pcData.skill_id2,  playerData.pcData.skill_id3 };
				
				for (sbyte i = 0; i < 3; i++) {
					
					
					
					_labelSkill[i].textColor = Color.white;
					if( _pcSkillId[i] != 0 ){
						_labelSkill[i].Text  = DataBase.ManagerBase<SkillDataManager, SkillData>.Get( _pcSkillId[i] ).name;
					} else {
						_labelSkill[i].Text = string.Empty;//@Optimize 追加
					}
					
				}
			} else {
				for (sbyte i = 0; i < 3; i++) {
					_labelSkill[i].textColor = Color.white;
					_labelSkill[i].Text = string.Empty;//@Optimize 追加
				}
			}
			
			m_checkLabel.gameObject.SetActive( true );
		}
	}


	/// <summary>
	/// Returns the name of the skill found by SkillDataManager.GetSkill for m_skillBallItemId.
	/// </summary>
	private string getSkillName( int in_skillBallId, int in_selectSkillSlotIndex ){

		SkillData skillData = SkillDataManager.GetSkill( m_skillBallItemId );

		return skillData.name;
	}

	/// <summary>
	/// Called by the use panel with a 0-based slot or -1. For 0 to 2, the skill-ball name goes
	/// green into that slot and the other slots show the base skills. For -1 the stored state is
	/// restored. _skillId holds the base skills from pcData or barcodeData, and _pcSkillId holds
	/// the footballer's current skills.
	/// </summary>
	public void chengeSkillLabel( int in_index ){

		// Index 1 stores slot 2; -1 stores 0.
		selectCheckBoxId = in_index+1;

		int[] _skillId = null;
		int[] _pcSkillId = null;
		if (playerData.footballer_type == OwnedFootballerType.Pc) {
			_skillId = new int[]{ playerData.pcData.skill_id1, playerData.pcData.skill_id2,  playerData.pcData.skill_id3 };
			_pcSkillId = new int[]{ playerData.skill_id1, playerData.skill_id2,  playerData.skill_id3 };
		} else {
			_skillId = new int[]{ playerData.barcodeData.skill_id1, playerData.barcodeData.skill_id2,  playerData.barcodeData.skill_id3 };
			_pcSkillId = new int[]{ playerData.skill_id1, playerData.skill_id2,  playerData.skill_id3 };
		}

		Label[] _labelSkill = new Label[]{ skill1, skill2, skill3 };

		// スキルボールのアイコンの表示
		if ( in_index >= 0 ) {
			iconSkillBall.SetActive( true );
		
			SetupSkillBallIcon( in_index+1 ); // 保持しているようなので。
		
		} else {
			iconSkillBall.SetActive( false );
		}



		m_checkLabel.gameObject.SetActive( true );
		switch ( in_index ) {
			
		case 0:
			skill1.textColor = new Color(0.5f, 1f, 0f, 1.0f);
			
			skill2.textColor = Color.white;
			skill3.textColor = Color.white;

			skill1.Text  = getSkillName( m_skillBallItemId, in_index );

			if( _skillId[1] > 0 ){
				skill2.Text  = DataBase.ManagerBase<SkillDataManager, SkillData>.Get( _skillId[1] ).name;
			}else{
				skill2.Text = string.Empty;
			}
			if( _skillId[2] > 0 ){			
				skill3.Text  = DataBase.ManagerBase<SkillDataManager, SkillData>.Get( _skillId[2] ).name;
			}else{
				skill3.Text = string.Empty;
			}
			m_isSkillBallUseWindowDraw = true;
			
			break;
			
		case 1:
			skill1.textColor = Color.white;
			skill2.textColor = new Color(0.5f, 1f, 0f, 1.0f);
			skill3.textColor = Color.white;
			
			skill2.Text  = getSkillName( m_skillBallItemId, in_index );
			
			if( _skillId[0] > 0 ){
				skill1.Text  = DataBase.ManagerBase<SkillDataManager, SkillData>.Get( _skillId[0] ).name;
			}else{
				skill1.Text = string.Empty;
			}
			if( _skillId[2] > 0 ){			
				skill3.Text  = DataBase.ManagerBase<SkillDataManager, SkillData>.Get( _skillId[2] ).name;
			}else{
				skill3.Text = string.Empty;
			}
			
			m_isSkillBallUseWindowDraw = true;
			break;
			
		case 2:
			skill1.textColor = Color.white;
			
			skill2.textColor = Color.white;
			skill3.textColor = new Color(0.5f, 1f, 0f, 1.0f);
			
			skill3.Text  = getSkillName( m_skillBallItemId, in_index );

			if( _skillId[0] > 0 ){
				skill1.Text  = DataBase.ManagerBase<SkillDataManager, SkillData>.Get( _skillId[0] ).name;
			}else{
				skill1.Text = string.Empty;
			}
			if( _skillId[1] > 0 ){			
				skill2.Text  = DataBase.ManagerBase<SkillDataManager, SkillData>.Get( _skillId[1] ).name;
			}else{
				skill2.Text = string.Empty;
			}
			
			m_isSkillBallUseWindowDraw = true;
			break;
			
		default:

			// The -1 case restores the labels: the occupied slot shows its current skill in green,
			// and the others show the base skills in white. Any other index leaves the labels as
			// they were.
			if ( in_index == -1 ){

				m_checkLabel.gameObject.SetActive( false );

				for ( int i=0;i < _skillId.Length;i++ ) {

					if( playerData.skill_slot_number > 0 && playerData.skill_slot_number == i+1){
					
						_labelSkill[i].textColor = new Color(0.5f, 1f, 0f, 1.0f);
						if( _pcSkillId[i] != 0 ){
							_labelSkill[i].Text  = DataBase.ManagerBase<SkillDataManager, SkillData>.Get( _pcSkillId[i] ).name;
						}else {
							_labelSkill[i].Text = string.Empty;//@Optimize 追加
						}
						

					}else{
						_labelSkill[i].textColor = Color.white;

						if( _skillId[i] != 0 ){
							_labelSkill[i].Text  = DataBase.ManagerBase<SkillDataManager, SkillData>.Get( _skillId[i] ).name;
						}else {
							_labelSkill[i].Text = string.Empty;//@Optimize 追加
						}
						
					}

				}
			}
			
			break;
		}
		
		// Releasing the guard here lets CloseTheWindow or the setup button respond again after a
		// selection.
		isPushButton = false;
		
		
	}

	/// <summary>
	/// Runs when the status setup window ends. It brings the panel back, copies the stored dynamic
	/// stats onto the player and refreshes the numbers. Here _spot holds bonus_point, so a value of
	/// 0 destroys the allocate button. playerStatussSetupObject must be set when this runs.
	/// </summary>
	public void OnPlayerStatusSetupEnd() {
		Debug.Log("OnPlayerStatusSetupEnd");
		screenMaskObject.transform.parent = gameObject.transform;
		Destroy( playerStatussSetupObject.gameObject );
		playerStatussSetupObject = null;
		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);

		avatarCamera.camera.enabled = true;


		int _spot = -1;
		Debug.Log( thisPlayer != null );
		if (thisPlayer != null) {
			FieldPlayer fp = thisPlayer.GetComponent<FieldPlayer>();
			if (fp) {
				playerData = GameStateManager.OwnedFootballerData.Value[fp.NumberInTheClub];
				
				// finish feeds Agility and strategy feeds Tactics; the other fields copy by
				// matching name.
				fp.ShotPower = playerData.dynamicData.kick;
				fp.Header = playerData.dynamicData.heading;
				fp.Speed = playerData.dynamicData.speed;
				fp.Toughness = playerData.dynamicData.toughness;
				fp.Stamina = playerData.dynamicData.stamina;
				fp.Agility = playerData.dynamicData.finish;
				fp.Assist = playerData.dynamicData.assist;
				fp.Control = playerData.dynamicData.control;
				fp.Defense = playerData.dynamicData.defense;
				fp.Tactics = playerData.dynamicData.strategy;
				fp.AllocatablePt = playerData.bonus_point;
				_spot = playerData.bonus_point;
				
				Debug.Log( "Positioning" );
				
				fp.Positioning();
				
				PlayerParameterRenderer.GetPlayerParameters( thisPlayer, false );
				
				foreach( PlayerParameterRenderer parameter in FieldPlayerParameters ){
					if (parameter) {
						parameter.ShowTheNumber();
					}
				}
			} else {
				GoalKeeper gk = thisPlayer.GetComponent<GoalKeeper>();
				if (gk) {
					playerData = GameStateManager.OwnedFootballerData.Value[gk.NumberInTheClub];
					
					gk.Jump = playerData.dynamicData.jump;
					gk.Saving = playerData.dynamicData.saving;
					gk.Toughness = playerData.dynamicData.toughness;
					gk.Stamina = playerData.dynamicData.stamina;
					gk.Defense = playerData.dynamicData.defense;  // 改修版
					gk.AllocatablePt = playerData.bonus_point;
					_spot = playerData.bonus_point;
					
					// A goalkeeper change repositions every shown field player and recomputes the
					// team total.
					TeamManager TM = FindObjectOfType(typeof(TeamManager)) as TeamManager;
					if (TM != null) {
						for (int iPlayers = 0; iPlayers < TM.nowShowing.fieldPlayers.Length; iPlayers++) {
							FieldPlayer each_fieldPlayer = TM.nowShowing.fieldPlayers[iPlayers].GetComponent<FieldPlayer>();
							each_fieldPlayer.Positioning();
						}
						TM.UpdateTheTotal(TM.nowShowing);
					}
					
					PlayerParameterRenderer.GetPlayerParameters( thisPlayer, false );
					foreach( PlayerParameterRenderer parameter in GoalKeeperParameters ){
						if (parameter) {
							parameter.ShowTheNumber();
						}
					}
				}
			}
			
			TeamManager teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;
			if (teamManager != null) {
				teamManager.UpdatePlayerList();
			}
		} else 
		{Debug.Log ("null");}

		allocatablePt.ShowTheNumber();
		SetUpBarcodeIcon();

		// With no bonus points left there is nothing to allocate. _spot stays -1 when thisPlayer
		// is null, so the button is kept.
		if( _spot == 0 ){
			Destroy( allocateButton );
		}


		isPushButton = false;
	}
	
	/// <summary>
	/// isPushButton stays true until OnUserDetailedInfoViewEnd releases it. The view opens at this
	/// panel's position, takes the mask, and is fed a FriendData built from the helper's user,
	/// while this panel and its camera are switched off.
	/// </summary>
	public void OnClickAffiliationButton() {
		if ( isPushButton == false ) {

			isPushButton = true;

		Debug.Log("OnClickAffiliationButton");
			
		avatarCamera.camera.enabled = false;
		userDetailedInfoViewObject = Instantiate( userDetailedInfoViewPrefab ) as FD_UserDetailedInfoView;
		userDetailedInfoViewObject.gameObject.transform.position = transform.position;
		screenMaskObject.transform.parent = userDetailedInfoViewObject.gameObject.transform;
		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);

		Player _player = thisPlayer.GetComponent<Player>();
		UserData data = _player.helperData.user;
		FriendData fr_data = new FriendData(data, FriendData.STATE.STATUS_CUP, null, false );
		userDetailedInfoViewObject.SetUserData(fr_data);
		userDetailedInfoViewObject.OpendWindow(FD_UserDetailedInfoView.VIEW_TYPE.NPC, OnUserDetailedInfoViewEnd);
		}
	}
	
	/// <summary>
	/// Reverses OnClickAffiliationButton: it takes back the mask, destroys the view, reactivates
	/// the panel and its camera, and releases the guard.
	/// </summary>
	public void OnUserDetailedInfoViewEnd(FriendData _data, FD_UserDetailedInfoView.RESULT _result ) {
		Debug.Log("OnUserDetailedInfoViewEnd");
		screenMaskObject.transform.parent = gameObject.transform;
		Destroy( userDetailedInfoViewObject.gameObject );
		userDetailedInfoViewObject = null;
		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);

		avatarCamera.camera.enabled = true;

		SetUpBarcodeIcon();
		isPushButton = false;
	}

	/// <summary>
	/// レイヤーを設定する
	/// </summary>
	/// <param name="_obj">設定したいオブジェクト</param>
	/// <param name="_layer">変更したいレイヤー</param>
	public void SetLayer(GameObject _obj ,int _layer) {
		// Recurses through the whole hierarchy. Objects tagged Stadium or named LabelBase(Clone)
		// keep their own layer, but their children are still changed.
		if( _obj == null ) return;
		//bg(Particle)が消えないようにする
		if (_obj.tag != "Stadium" && _obj.name.Equals("LabelBase(Clone)") == false){//Stadiumタグのものは除外する
			_obj.layer = _layer;
		}

		int childCount = _obj.transform.childCount;
		for( int i = 0; i < childCount; i++ ) {
			GameObject childObj = _obj.transform.GetChild( i ).gameObject;
			SetLayer( childObj , _layer );
		}
	}
}
