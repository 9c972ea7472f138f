/*
 * Drives one row of a player selection list. It fills the name, year, position icon, rarity sprite
 * and a power number from a player object, and shows exactly one of three buttons: friend,
 * allocate or information. Init runs once and finds the team manager and the game. After that,
 * Update picks the button again and refreshes the captain, star-player and super-sub markers every
 * frame. Those markers depend on whether the coach system is enabled for the current match, which
 * is checked once and cached. A click on the coach button asks the team manager to cycle this
 * player's appointment, and the marker state is passed back through the team manager's effect
 * call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DataBase;
using GameDB;

public class PlayerListItem : MonoBehaviour {

	public Camera scrollListCamera;	// The camera that renders everything in the viewable region
	public Camera guiCamera;		// The camera that renders the UI overlay
	public Transform theAnchor;		// A 3D object we want to show our GUI in
	public GameObject currentLabel; //今いるポジション
	public GameObject posLabel; //ポジション
	public GameObject GKLabel; 
	public GameObject FWLabel;
	public GameObject MFLabel;
	public GameObject DFLabel;
	public GameObject allocatableButton;
	public GameObject informationButton;
	public GameObject friendButton;

	public PlayerNameLabel nameLabel;
	public PlayerYearLabel yearLabel;
	public Label    playerParam;

	//	任命状態を表す文字の置き場所（初期化こちらで）
	public GameObject m_captainTextPrefab;
	/// <summary>
	/// Instantiated from the prefab at most once, during the first marker refresh after a click
	/// while this row is captain; this class never destroys it.
	/// </summary>
	private GameObject m_captainTextObject = null;
	public GameObject m_superStarTextPrefab;
	private GameObject m_superStarTextObject = null;
	public GameObject m_superSubTextPrefab;
	private GameObject m_superSubTextObject = null;

	public GameObject starPrefab;
	private List<GameObject> starList = new List<GameObject>();

	public string playerName = string.Empty;

	/// <summary>
	/// Recomputed in UpdatePlayer and UpdatePlayerParam, and in every frame through ChangeTheButton
	/// unless the row is a helper.
	/// </summary>
	private bool allocatable = false;	// Whether this player is allocatable.
	/// <summary>
	/// Set only in UpdatePlayer; while true, ChangeTheButton stops recomputing allocatable and
	/// shows the friend button.
	/// </summary>
	private bool helper = false;

	private bool isPlayerTeam = false;	// クラブ内の誰からを出力するか
	public int reserveListIndex = -1;	// フォーメーション上にない選手のリストインデックス

	/// <summary>
	/// Key compared against team membership and the captain and star IDs; UpdatePlayerParam copies
	/// it from the FieldPlayer or GoalKeeper component.
	/// </summary>
	public long NumberInTheClub = 0;

	private GameObject m_teamManagerObject = null;
	private TeamManager m_teamManager = null;

	public long playerId = -1;
	public GameObject m_refPlayer = null;	// NumberInTheClubではマズい場合も考えて参照

	public bool m_isHelper = false;			// 応援選手

	public PackedSprite m_starObject = null;
	/// <summary>
	/// Guards Init so that its lookups and marker resets run only once per row.
	/// </summary>
	private bool m_isInit = false;

	private bool isCaptain = false;
	public GameObject m_CaptainObject = null;	// プレハブやスプライトにしてみる

	private bool isSuperStar = false;
	public GameObject m_SuperStarObject = null;	// プレハブやスプライトにしてみる

	private bool isSuperSub = false;
	public GameObject m_SuperSubObject = null;	// プレハブやスプライトにしてみる

	private int isCoachSystemOn = -1;			// コーチシステム有効ならば1/無効ならば0/未判定ならば-1
	private TheGame game = null;

	private bool isClicked = false;			// クリック後一度だけ表示するため

	void Awake() {
		// Requires a scene object named "GUI Camera" with a Camera, and replaces any value
		// assigned in the inspector.
		this.guiCamera = GameObject.Find("GUI Camera").GetComponent<Camera>();
	}

	/// <summary>
	/// Hides the three coach markers and finds the object named "Team Manager" and the TeamManager
	/// among its children. It also looks up TheGame, which can stay null outside a match;
	/// IsCoachSystemOn treats null as the out-of-match case. Init may be called before Start, in
	/// which case the later Start call does nothing.
	/// </summary>
	public void Init() {
		if (!m_isInit) {
			m_CaptainObject.SetActive (false);
			m_SuperStarObject.SetActive (false);
			m_SuperSubObject.SetActive (false);
			m_teamManagerObject = GameObject.Find ("Team Manager");
			m_teamManager = m_teamManagerObject.GetComponentInChildren<TeamManager> ();
			if (game == null) {
				game = FindObjectOfType (typeof(TheGame)) as TheGame;
			}
			game = FindObjectOfType (typeof(TheGame)) as TheGame;
			UpdateTheCoachUIs();
			m_isInit = true;
		}
	}

	void Start () {
		Init ();
	}

	/// <summary>
	/// Runs every frame, so the buttons and markers follow appointments changed elsewhere, for
	/// example by another row's click, without any explicit refresh.
	/// </summary>
	void Update() {
		ChangeTheButton();
		UpdateTheCoachUIs();
	}

	public void InitiatePlayer(GameObject player,bool _isPlayerTeam){
		// The two-argument form stores -1 as reserveListIndex.
		InitiatePlayer (player, _isPlayerTeam, -1);
	}

	public void InitiatePlayer(GameObject player,bool _isPlayerTeam,int reserveListIndex) {
		this.isPlayerTeam = _isPlayerTeam;
		this.reserveListIndex = reserveListIndex;
		UpdatePlayer(player);
	}

	/// <summary>
	/// Keeps the player object in m_refPlayer, which ChangeTheButton and the effect call use later.
	/// playerId is set only when a Player component is present. Then the power, the allocatable and
	/// helper flags, and the markers are refreshed from the new player.
	/// </summary>
	public void UpdatePlayer(GameObject player){
		m_refPlayer = player;
		playerName = player.name;
		SetPlayerPositionLabel(player);
		nameLabel.UpdatePlayerName (player);
		if (player.GetComponent<Player> () != null) {
			playerId = player.GetComponent<Player> ().NumberInTheClub;
			yearLabel.UpdatePlayerYear(player.GetComponent<Player>());
		}
		UpdatePlayerParam (player);
		allocatable = AllocatableOrNot (player);
		helper      = IsHelper(player);
		Debug.Log ("<color=yellow>player.name: " + player.name + " / " + player.GetComponent<Player> ().positionID + "</color>");
		UpdateTheCoachUIs ();
	}

	public void UpdatePlayerParam(GameObject player) {
		if (!player) return;

		// Only the exact tag "Field Player" takes this branch; any other tag is read as a
		// GoalKeeper.
		if (player.tag == "Field Player") {
			FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer> ();
			playerParam.Text = fieldPlayer.PlayerPower.ToString();

			if (m_teamManager != null) {
				// The captain ID on playerTeam is cleared when this row or this player holds the
				// captaincy but the player is not a field player in playerTeam.
				long? captainPlayerId = m_teamManager.playerTeam.captainPlayerID;
				if (captainPlayerId == fieldPlayer.NumberInTheClub || isCaptain) {	// 現在任命選手が入力されている			
					if ((isCaptain && !m_teamManager.playerTeam.IsFieldPlayer (NumberInTheClub)) || (captainPlayerId == fieldPlayer.NumberInTheClub && !m_teamManager.playerTeam.IsFieldPlayer (fieldPlayer.NumberInTheClub))) {
						m_teamManager.playerTeam.captainPlayerID = null;
					}			
				}
			}

			// Clears the star appointment only while isHalf is false.
			if (m_teamManager != null && !m_teamManager.isHalf && !m_teamManager.playerTeam.IsFieldPlayer (NumberInTheClub) && isSuperStar) {	// 前後半をどうするかは保留
				m_teamManager.playerTeam.starPlayerID = null;
			}

			NumberInTheClub = fieldPlayer.NumberInTheClub;
		}else{
			GoalKeeper gk = player.GetComponent<GoalKeeper>();
			// The shown power is the sum of five stats; for example, Jump 10 + Toughness 12 +
			// Stamina 8 + Saving 15 + Defense 5 gives "50".
			playerParam.Text = (gk.Jump + gk.Toughness + gk.Stamina + gk.Saving + gk.Defense).ToString();	// パワー計算式適用中

			// This branch clears the IDs on nowShowing, while the field-player branch clears
			// captain and star on playerTeam.
			if (m_teamManager != null && !m_teamManager.playerTeam.IsFieldPlayer (NumberInTheClub) && isCaptain) {	// 現在任命選手が出力されている
				m_teamManager.nowShowing.captainPlayerID = null;
			}
			if (m_teamManager != null && !m_teamManager.isHalf && !m_teamManager.playerTeam.IsFieldPlayer (NumberInTheClub) && isSuperStar) {	// 前後半をどうするかは保留
				m_teamManager.nowShowing.starPlayerID = null;
			}
			NumberInTheClub = gk.NumberInTheClub;
		}
		allocatable = AllocatableOrNot(player);		// ボーナス再取得のために再度計算
	}

	public void SetPlayerPositionLabel(GameObject player) {
		PlayerPositionLabel posLabelObj = posLabel.GetComponent(typeof(PlayerPositionLabel)) as PlayerPositionLabel;
		if (player.tag == "Field Player") {
			FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();

			// Categories 1 (FW), 2 (MF) and 3 (DF) set the icon; any other value leaves the icon
			// as it was. Non-field players always get 4 (GK).
			switch(fieldPlayer.positionCategory){
				case 3:	// DF
					posLabelObj.icon.SetIcon(3);
					break;
				case 2:	// MF
					posLabelObj.icon.SetIcon(2);
					break;
				case 1:	// FW
					posLabelObj.icon.SetIcon(1);
					break;
			}
		} else {
			posLabelObj.icon.SetIcon(4);	// GK
		}
		posLabel.GetComponent<PlayerPositionLabel> ().ReadyForDandD (player);
		Player p = player.GetComponent<Player> ();
		int rareCount = p.rarityCount;

		// The rarity sprite is instantiated once and parented to this row; later calls only move
		// its UV origin. For example, rarityCount 2 gives (2+4)*24/288 = 0.5.
		if(m_starObject==null){
		    GameObject tmpobj = Instantiate(starPrefab) as GameObject;
		    tmpobj.transform.parent = this.transform;
		    m_starObject = tmpobj.GetComponent<PackedSprite>();
			m_starObject.SetUVs(0f,(rareCount+4)*24f/288f,0.4256f,0.0764f);
		}else{
			m_starObject.SetUVs(0f,(rareCount+4)*24f/288f,0.4256f,0.0764f);
		}
	}

	/// <summary>
	/// アロケート可能かどうかをチェックする判定関数
	/// </summary>
	/// <returns><c>true</c>アロケート可能 <c>false</c>アロケート不可能</returns>
	private bool AllocatableOrNot(GameObject player) {
		// Helpers never qualify. Otherwise the result is true only when the player has allocatable
		// points and this row belongs to the player's team.
		bool flag = false;
		if (player.tag == "Field Player") {
			FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();
			if (fieldPlayer.IsHelper || fieldPlayer.IsLegendHelper) {
				flag = false;
			}
			else {
				if(fieldPlayer.AllocatablePt>0){
					flag = true;
				}
				if(!isPlayerTeam){		// プレイヤーのチームじゃなければ、ポイントがあってもアロケートは出来ない
					flag = false;					
				}
			}
		} else {
			GoalKeeper gk = player.GetComponent<GoalKeeper>();
			if (gk.IsHelper || gk.IsLegendHelper) {
				flag = false;
			}
			else {
				if(gk.AllocatablePt>0){
					flag = true;
				}
				if(!isPlayerTeam){		// プレイヤーのチームじゃなければ、ポイントがあってもアロケートは出来ない
					flag = false;					
				}
			}
		}
		return flag;
	}

	private bool IsHelper(GameObject player) {
		// True when the field player or goalkeeper component is flagged as a helper or legend
		// helper.
		bool flag = false;
		if (player.tag == "Field Player") {
			FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();
			if (fieldPlayer.IsHelper || fieldPlayer.IsLegendHelper) {
				flag = true;
			}
		}else{
			GoalKeeper gk = player.GetComponent<GoalKeeper>();
			if (gk.IsHelper || gk.IsLegendHelper) {
				flag = true;
			}
		}
		return flag;
	}

	public void ChangeTheButton() {
		//		allocatableButton, informationButton, friendButton		
		if (!helper) {
			// Without a player object, the owned-footballer table is used instead; if
			// NumberInTheClub is not a key there, allocatable keeps its previous value.
			if(m_refPlayer != null){
				allocatable = AllocatableOrNot(m_refPlayer);
			}else{
				if (GameStateManager.OwnedFootballerData.Value.ContainsKey (NumberInTheClub)) {
					allocatable = GameStateManager.OwnedFootballerData.Value [NumberInTheClub].bonus_point > 0; 
				}
			}
		}
		
		// The helper check takes priority over allocatable, and each branch enables exactly one of
		// the three buttons.
		if (helper) {
			friendButton.active = true;
			informationButton.active = false;
			allocatableButton.active = false;
		} else if (allocatable) {
			informationButton.active = false;
			allocatableButton.active = true;
			friendButton.active = false;
		} else {
			informationButton.active = true;
			allocatableButton.active = false;
			friendButton.active = false;
		}
	}
	
	/// <summary>
	/// 選手選択画面でコーチシステムの状態を反映する
	/// </summary>
	public void UpdateTheCoachUIs() {
		// Does nothing until Init has found the team manager.
		if (!m_teamManager)
			return;

		// 受け取った表示チームにこの人がいなかったら、エフェクト表示しないようにして、見せないようにする
		if (!m_teamManager.nowShowing.IsFieldPlayer (NumberInTheClub) && !m_teamManager.nowShowing.IsSubFootballer (NumberInTheClub)) {
			// A player missing from both the field and sub lists of nowShowing loses all three
			// appointments and their markers at once.
			isCaptain = isSuperStar = isSuperSub = false;
			m_CaptainObject.SetActive (false);
			m_SuperStarObject.SetActive (false);
			m_SuperSubObject.SetActive (false);

			UpdatePlayerEffect ();	// 背景アイコンの色変更（非表示）

			return;	// たとえ、NumberInTheClub == captainPlayer になったとしても、リストから除外される前に、エフェクトだけは表示させないようにしないら、チラ見え（０コンマのラグ）が起こるため
		}

		// コーチシステム有効無効チェック
		if (isCoachSystemOn < 0) {
			// 有効無効チェック
			isCoachSystemOn = IsCoachSystemOn(game) ? 1 : 0;
		}

		//	任命選手の初期引数への対処	引数は任命選手でない可能性もあるので、同じかどうかをチェック
		if(isCoachSystemOn == 1 && NumberInTheClub == m_teamManager.nowShowing.captainPlayerID){
			// The text objects need both a recent click and no existing object, so each one is
			// created at most once per row.
			if(m_captainTextObject == null && isClicked){
				m_captainTextObject = Instantiate(m_captainTextPrefab) as GameObject;
				m_captainTextObject.transform.parent = this.transform;
				m_captainTextObject.transform.localPosition = new Vector3(100f, 10f, -5f);
			}
			isCaptain = true;
			m_CaptainObject.SetActive(true);
		}else{
			isCaptain = false;
			m_CaptainObject.SetActive(false);
		}

		if(isCoachSystemOn == 1 && NumberInTheClub == m_teamManager.nowShowing.starPlayerID){
			if(m_superStarTextObject == null && isClicked){
				m_superStarTextObject = Instantiate(m_superStarTextPrefab) as GameObject;
				m_superStarTextObject.transform.parent = this.transform;
				m_superStarTextObject.transform.localPosition = new Vector3(100f, -10f, -5f);
			}
			isSuperStar = true;
			m_SuperStarObject.SetActive(true);
		}else{
			isSuperStar = false;
			m_SuperStarObject.SetActive(false);
		}

		if(isCoachSystemOn == 1 && m_teamManager.nowShowing.isSuperSubList(NumberInTheClub)){
			// ラインナップ編集での表示形はこの通りで固まったので、このように処理します		
			// 後半（前半終了時点）交代枠にいなければ、エフェクトは出ない
			if (!m_teamManager.playerTeam.IsSubFootballer (NumberInTheClub) && (game == null || !game.is2ndHalf)) {
				return;
			}
				
			if (m_superSubTextObject == null && isClicked) {
				m_superSubTextObject = Instantiate (m_superSubTextPrefab) as GameObject;
				m_superSubTextObject.transform.parent = this.transform;
				m_superSubTextObject.transform.localPosition = new Vector3 (100f, -10f, -5f);
			}
			isSuperSub = true;
			m_SuperSubObject.SetActive (true);
		}else{
			isSuperSub = false;
			m_SuperSubObject.SetActive (false);
		}

		// こちらでは減算のみ

		if (!FieldPlayer.isUseCaptainBonus) {
			isCaptain = false;
			m_CaptainObject.SetActive (false);
		}

		if (!FieldPlayer.isUseStarPlayerBonus) {
			isSuperStar = false;
			m_SuperStarObject.SetActive (false);
		}

		if (!FieldPlayer.isUseSuperSubBonus) {
			isSuperSub = false;
			m_SuperSubObject.SetActive (false);
		}

		UpdatePlayerEffect();	// 背景アイコンの色変更

	}

	/// <summary>
	/// 任命選手とスーパースターの状態を２進数として扱います
	/// </summary>
	/// <returns>10進数で返します</returns>
	public int GetToggleStatus() {
		// Builds a binary string with the captain bit in units and the star bit in tens. Captain
		// only gives "1" = 1, star only gives "10" = 2, both give "11" = 3, and neither gives "0"
		// = 0.
		int buffNum = 0;
		if(isCaptain){
			buffNum += 1;
		}
		if (isSuperStar) {
			buffNum += 1 * 10;
		}
		return Convert.ToInt32 (buffNum.ToString (), 2);	// ２進数表記の文字列を10進数へ
	}

	public void OnClickCoachSystemButton() {
		
		// Only rows of the player's own team respond to the coach button, and only when the coach
		// system is on; in both other cases isClicked is not set.
		if (!isPlayerTeam)
			return;
		
		// コーチシステム有効無効チェック
		if (isCoachSystemOn < 0) {
			// 有効無効チェック
			isCoachSystemOn = IsCoachSystemOn(game) ? 1 : 0;
		}
		if (isCoachSystemOn == 0) {
			// ユーザーによってボタンが押された場合はここでリターン。
			// イベントで外部から呼ばれる場合は現状なし
			return;
		}

		isClicked = true;		// 一度だけ一つだけを表示する処理へ引き渡し。
		if (game == null) {
			game = FindObjectOfType (typeof(TheGame)) as TheGame;
		}

		// Outside a match or in the first half, the status plus one (1 to 4) goes to
		// ToggleCoachSystem; in the second half only the captaincy is toggled.
		if (game == null || !game.is2ndHalf) {
			m_teamManager.ToggleCoachSystem (NumberInTheClub, GetToggleStatus () + 1);
		} else {
			m_teamManager.ToggleCaptain (NumberInTheClub);	// 後半はリボンのみ任命可能
		}
		Debug.Log ("<color=lime>Toggle!!</color>");
		// Captain categories and pitch players are refreshed after every toggle.
		m_teamManager.playerTeam.setCaptainCategory ();
		m_teamManager.playerTeam.UpdatePitchPlayers ();
	}

	// 選手詳細ウィンドウを開く（情報・割り振り・応援選手ボタン）
	public void OnClickInformationButton() {
		// Opens the detail window for the stored player object.
		m_teamManager.dAndD.ShowTheWindow(m_refPlayer);
	}

	public void UpdatePlayerEffect(){
		// Clearing isClicked here means the appointment text objects can only appear in the marker
		// refresh that follows a click.
		isClicked = false;
		if (m_teamManager) {
			m_teamManager.SetCoachSystemEffect (m_refPlayer, isCaptain, isSuperStar, isSuperSub);	// SuperSub対応
		}
	}

	/// <summary>
	/// ゲーム / トレーニング別に、コーチシステムが適用可能かどうか調べます
	/// </summary>
	private bool IsCoachSystemOn(TheGame game) {
		// During a match, each match type has its own constant, and the flag is on when that
		// constant is above zero. Training is forced off during the tutorial, and unlisted types
		// are on. Outside a match, the sign-up and legend flags of the team manager pick the cup
		// or legend constant, and otherwise the system is on.
		if (game != null) {
			switch (game.matchType) {
				// リーグ戦
				case TheGame.MatchType.OfficialLeague:
					return (GameConstantDataManager.Get ("ENABLE_COACH_SYS_IN_LEAGUE").intValue > 0);
				// 親善試合
				case TheGame.MatchType.FriendlyMatch:
					return (GameConstantDataManager.Get ("ENABLE_COACH_SYS_IN_FRIENDLY").intValue > 0);
				case TheGame.MatchType.TrainingMatch:
					if (TutorialManager.IsExec ())
						return false;
					return (GameConstantDataManager.Get ("ENABLE_COACH_SYS_IN_TRAINING").intValue > 0);
				case TheGame.MatchType.RepresentationGame:
					return (GameConstantDataManager.Get ("ENABLE_COACH_SYS_IN_CUP").intValue > 0);
				case TheGame.MatchType.NightRepresentationGame:
					return (GameConstantDataManager.Get ("ENABLE_COACH_SYS_IN_NIGHT_CUP").intValue > 0);
				case TheGame.MatchType.LegendMission:
					return (GameConstantDataManager.Get ("ENABLE_COACH_SYS_IN_LEGEND").intValue > 0);
				default :
					return true;
			}
		} else {
			// ゲーム中ではないフォーメーション選択（ここでデフォルトを非フォーメーション不可指定にすると、大海原などからの有効起動が出来ないため、
			// ゲーム中ではない場合の有効無効判定が必要。
			if (m_teamManager.teamSignUp) {
				//カップ戦（原則上ここには入らない）
				return (GameConstantDataManager.Get ("ENABLE_COACH_SYS_IN_CUP").intValue > 0);
			} else if (m_teamManager.teamLegend) {
				//レジェンドミッション（原則上ここには入らない）
				return (GameConstantDataManager.Get ("ENABLE_COACH_SYS_IN_LEGEND").intValue > 0);
			}
			return true;		//デフォルトは有効
		}
	}	
}
