/*
 * Runs the squad-management screen, both as a standalone formation or deck-registration scene and
 * inside a match for pre-game and half-time setup. Start picks the coach and partner indicator
 * states from the match type or the sign-up flags. It then loads the opposing side (user, legend
 * or NPC source) and the player side as avatar GameObjects carrying FieldPlayer or GoalKeeper
 * components, builds the formation, starting and reserve lists, and tweens everyone into place.
 * playerTeam, opposingTeam and nowShowing decide which side the positioning, label and animation
 * methods act on; scouting swaps nowShowing to the opponent and QuitScouting swaps it back.
 * Reserves are kept as lightweight playerIdData entries in reservesList and paged through
 * footballerFilterAndSort, and LoadReserve builds a full avatar for one on request. Labels, flags
 * and effects created along the way are tracked in lists so that ResetLabel, ResetDownAnim and the
 * coach-effect methods can destroy them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PlayerAvatar;

/// <summary>
/// チーム編成に関するクラス。
/// 編成画面ではこのクラスをアタッチした空オブジェクトをシーン上に作り、任意の変数にチームのゲームオブジェクトを設定して使う。
/// 試合中ではvirtualGameにアタッチされている本クラスのインスタンスを取得して使用する。
/// </summary>
public class TeamManager : MonoBehaviour {

    #region define

    /// <summary>
    /// Signature of the callback that Start invokes through OnLoadingScreenDestoryed once every
    /// list has been built, just before input is unblocked.
    /// </summary>
    public delegate void LoadingScreenDestoryedDelegate();

    // 選手のパラメータのタイプを識別するenum
    public enum ParramType : int {
        /// <summary>
        /// The values 0 to 7 (kick, heading, speed, toughness, finish, assist, control, defense)
        /// match the indices that GetLegendFieldPlayerPrameter reads from FP_Param[...].param for
        /// those stats, so the member order and that indexing go together.
        /// </summary>
        Kick = 0,
        Heading,
        Speed,
        Toughness,
        Finish,
        Assist,
        Control,
        Defense,
        Stamina
    }

    // キーパーのパラメータのタイプを識別するenum
    public enum ParramTypeGK : int {
        /// <summary>
        /// The values match the GK_Param.param indices read in GetLegendKeeperPrameter: jump 0,
        /// toughness 1, saving 2, stamina 3, defense 4.
        /// </summary>
        Jamp = 0,
        Toughness,
        Saving,
        Stamina,
        defense
    }

    public enum CaptainBandState : int {
        /// <summary>
        /// ToggleCaptainBand maps each state to the band objects that are active: NONE hides both,
        /// OWNTEAM and OPPTEAM show one each, and CUTSCENE shows both.
        /// </summary>
        NONE = 0,
        OWNTEAM,
        OPPTEAM,
        CUTSCENE
    }

    private delegate void CallbackSendAfter();

    public enum clipItemName {
        /// <summary>
        /// Tab currently in front. The tab handlers set it, and UpdatePlayerList reads it to decide
        /// whether a drag result refreshes the starting rows or a single reserve row; with
        /// FORMATION, UpdatePlayerList does nothing.
        /// </summary>
        FORMATION,
        RESERVE,
        STARTING,
    };

    /// <summary>
    /// One bench or reserve entry before any avatar exists. PlayerID is the owned-footballer key.
    /// Friend entries built in LoadPlayerTeam carry -1 and rely on helperData or legend_helperData,
    /// or, on the bench, on id as the index into the match's helper list. rarity_id, position_id
    /// and level are copied in LoadPlayerTeam so that FootballerFilterAndSort can sort and filter
    /// through the FootballerInterface methods without touching footballer data.
    /// </summary>
    public class playerIdData : FootballerInterface {
        public int id;
        public long PlayerID;
        public bool friend;
        public CupHelper helperData;
        public LegendHelper legend_helperData;
        public int rarity_id; //!< レアリティID
        public FootballerPositionType position_id; //!< ポジションID
        public int level; //!< 現在LV

        public bool IsFw() {
            return position_id == FootballerPositionType.FW;
        }
        public bool IsMf() {
            return position_id == FootballerPositionType.MF;
        }
        public bool IsDf() {
            return position_id == FootballerPositionType.DF;
        }
        public bool IsGk() {
            return position_id == FootballerPositionType.GK;
        }
        public int GetRarity() {
            return rarity_id;
        }
        public int GetLevel() {
            return level;
        }
        /// <summary>
        /// Two entries are equal when their PlayerID values match; helper references, rarity,
        /// position and level are not compared.
        /// </summary>
        public override bool Equals(object obj) {
            return PlayerID == ((playerIdData)obj).PlayerID;
        }
    };
    
    // ナショナリティの属するレンジ
    private enum NationalityRange {
        /// <summary>
        /// Bucket of the largest same-nationality count measured against the
        /// PARTNER_SYS_BONUS_CONDITION_* constants. Only a move between buckets matters:
        /// ChangeDragIcon shows the bonus dialog when the current bucket differs from
        /// previousNationlityRange.
        /// </summary>
        None = 0,
        Low = 1,
        Mid = 2,
        High = 3,
    }

    #endregion define

    public UIPanelManager panelManager;

    public GameObject loadingScreen;

    public SelectStartingLinup startingLinups;

    public SelectReserveMemberEX reserveMemberList;

    public FormationList formaitionList;

    public PlayerDragAndDrop dAndD;

    /// <summary>
    /// Counts outfield starters only. The keeper is held separately, so a full starting side is
    /// FIELD_PLAYER_NUM + 1 = 11 and a full matchday squad on screen is 16 with the bench.
    /// </summary>
    readonly public static int FIELD_PLAYER_NUM = 10;

    readonly public static int SUB_PLAYER_NUM = 5;

	/// <summary>
	/// Offset added to a bench slot index to form positionID, so bench slot 2 gets positionID 12
	/// and never overlaps outfield positions 0 to 9.
	/// </summary>
	readonly private static int SUB_PLAYER_INDEX = 10;

    /// <summary>
    /// Offset added to a reserve's absolute index in the sorted reserve list to form positionID:
    /// the reserve at sorted index 22 gets positionID 37. GetPlayerListIndex subtracts it back out,
    /// together with the page start.
    /// </summary>
    readonly private static int RESERVER_INDEX = 15;

    /// <summary>
    /// Row layout of the starting list built by UpdateStartingMemberList: row 0 is the
    /// remaining-slot label, row 1 the lineup label, row 2 the keeper, rows 3 to 12 the ten
    /// outfield starters, row 13 the bench label and rows 14 to 18 the bench. The reserve list has
    /// its label at row 0 and reserves from row 1. These four constants encode that layout and must
    /// change together with the label calls.
    /// </summary>
    readonly private static int GOALKEEPER_LIST_INDEX = 2;

    readonly private static int FIELD_PLAYER_LIST_INDEX = 3;

    readonly private static int SUB_PLAYER_LIST_INDEX = 14;

    readonly private static int RESERVER_LIST_INDEX = 1;

	/// <summary>
	/// The same strings serve as GameObject tags and, through LayerMask.NameToLayer in
	/// ChangeTargetLayer, as layer names, so both a tag and a layer must exist under exactly these
	/// names.
	/// </summary>
	readonly private static string FIELD_PLAYER_TAG = "Field Player";

	readonly private static string GOALKEEPER_TAG = "Goal Keeper";

    /// <summary>
    /// NPC and legend opponents in a league above this level get flat stat boosts; see
    /// PowerUpFieldPlayerByLeagueLevel and PowerUpKeeperByLeagueLevel.
    /// </summary>
    readonly private static int LEAGUE_LEVEL_THRESHOLD = 15;

    readonly public static string BGM_MANAGEMENT = "03_shiai_jyunbi";

    private TheGame game;

    /// <summary>
    /// Scratch objects shared by every Create*Avatar method. Each call overwrites src.person,
    /// src.uniform and usually src.number, then copies src into avatarInfo before
    /// AvatarController.Create. Avatars are therefore built one at a time, and any field a call
    /// does not write keeps the value from the previous call.
    /// </summary>
    private PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();
    
    private PlayerAvatarInfomation src = new PlayerAvatarInfomation();

	public Team playerTeam;

	public Team opposingTeam;

	/// <summary>
	/// Team currently laid out on the pitch view. MoveToThePosition, StartRunningAnimation, the
	/// total computed in MoveEnded and the nationality checks all act on it. It is playerTeam
	/// except while scouting, when it is opposingTeam.
	/// </summary>
	public Team nowShowing;

	/// <summary>
	/// Reserve GameObject and its absolute index in the sorted reserve list; the RESERVE branch of
	/// UpdatePlayerList reads both to find and refresh the matching list row.
	/// </summary>
	public GameObject choicePlayer;

	public int choiceReservIndex;

	public bool isUpdated;

	public Transform anchor;

	/// <summary>
	/// Seconds each outfield tween in MoveToThePosition takes. Dragging stays blocked for at least
	/// this long, because MoveEnded re-enables it only after all ten tweens finish.
	/// </summary>
	public float movingTime = 1.5f;

	/// <summary>
	/// Multipliers from formation-vector units to screen units in MoveToThePosition. Awake replaces
	/// these inspector values with TEAM_POSITION_ADJUSTER_X and _Y when those constants exist.
	/// </summary>
	public float adjusterX = 18;

	public float adjusterY = 18;

	/// <summary>
	/// Number of outfield tweens that have finished since the last MoveToThePosition. It is reset
	/// to 0 there, and again in MoveEnded when it reaches FIELD_PLAYER_NUM.
	/// </summary>
	private int moveCompleted = 0;

	/// <summary>
	/// Name labels and position icons indexed by outfield slot and by bench slot; MoveToThePosition
	/// places label i and icon i next to the player in slot i.
	/// </summary>
	public Label[] fieldPlayersLabel = new Label[FIELD_PLAYER_NUM];

	public Label[] subMembersLabel = new Label[SUB_PLAYER_NUM];

	public PlayerPositionIcon[] fieldPlayerIcons = new PlayerPositionIcon[FIELD_PLAYER_NUM];

	public PlayerPositionIcon[] subMembersIcons = new PlayerPositionIcon[SUB_PLAYER_NUM];

	public Label keeperLabel;

	public PlayerPositionIcon keeperIcon;

	/// <summary>
	/// Offsets added to a player's world position for its icon and labels. bonusLabelOffset and
	/// baseParamLabelOffset are multiplied by localScale.x / 48, so at the standard avatar scale of
	/// 48 they apply unchanged.
	/// </summary>
	public Vector3 categoryIconOffset = new Vector3(-32f, 12f, 0f);

	public Vector3 kepperNameLabelOffset = new Vector3(-20f, 66f, 0f);

	public Vector3 nameLabelOffset = new Vector3(0f, 66f, 0f);

	public Color baseParamColor;

	public Color bonusColor;

	public Vector3 bonusLabelOffset = new Vector3(50f, 12f, 0f);

	public Vector3 baseParamLabelOffset = new Vector3(50f, 26f, 0f);

    public Vector3 nationalityFlagOffset = new Vector3(-0.666f, 1.04f, 0f);

	public Label total;

	public Label advantage;

	public Label baseParam;
    
    /// <summary>
    /// State for ShowingTeamParameters. While isFirstTime holds, the totals are written directly;
    /// firstTimeCount counts those calls and turns isFirstTime off at 10. prevTotal, prevBonus and
    /// prevBase keep the last shown values so that later updates animate only the difference, and
    /// showingChange stops a second animation from starting while one is waiting.
    /// </summary>
    private bool isFirstTime = true;

	private int prevTotal = 0;

	private int prevBonus = 0;

	private int prevBase = 0;
    
    private int firstTimeCount = 0;

	private bool showingChange = false;

    /// <summary>
    /// Set true once LoadPlayerTeam finishes building the side, or by HalfTime in the second half,
    /// when the existing side is reused.
    /// </summary>
    public bool teamSetUp = false;

    public GameObject dowmAnim1Prefab;

    public GameObject dowmAnim2Prefab;

    /// <summary>
    /// Down-animation icons instanced by SetDownAnimationIcon; ResetDownAnim destroys them all.
    /// </summary>
    public List<GameObject> downAnimList = new List<GameObject>();

    public Label labelPrefab;

    public Label cost;

    public GameObject m_nationality;

    /// <summary>
    /// Per-player nationality flags and stat labels for the own side and the opponent.
    /// SetLabelsOnPlayer and SetLabelsOnEnemyPlayer fill them, MoveToThePosition and the scouting
    /// methods toggle them, and ResetLabel destroys and clears them.
    /// </summary>
    public List<GameObject> nationalityFlagList = new List<GameObject>();
    
    public List<GameObject> enemyNationalityFlagList = new List<GameObject>();

    public List<Label> labelList = new List<Label>();

    public List<Label> enemylabelList = new List<Label>();

    public GameObject selectFrame;
    
    /// <summary />
    private UniformAvatarInfomation playerTeamUniform;
    
    /// <summary />
    public GameObject effectFriendPlayerPrefab;

    /// <summary />
    private List<GameObject> effectFriendPlayerList = new List<GameObject>();

    /// <summary />
    private Texture[] opponentFieldBodyTextures = new Texture[7];

    /// <summary />
    private Texture[] opponentKeeperBodyTextures = new Texture[7];

    public ScoreBoard scoreBoard;

    /// <summary>
    /// Invoked near the end of Start, after all three lists are built and before the modal is
    /// removed; null means no listener.
    /// </summary>
    public LoadingScreenDestoryedDelegate OnLoadingScreenDestoryed;

    /// <summary>
    /// Copied from GameStateManager.IsDeckSignUp in Awake, which then clears the global flag. It
    /// makes LoadPlayerTeam use the cup deck, and it decides the coach and partner switches when no
    /// match exists.
    /// </summary>
    public bool teamSignUp;

    /// <summary>
    /// Clone of the cup deck taken in LoadPlayerTeam during cup deck registration, held apart from
    /// the working copy the screen edits.
    /// </summary>
    public TeamData cupSaveTeamData;

    public bool teamLegend;

    /// <summary>
    /// Legend counterpart of cupSaveTeamData, taken during legend deck registration.
    /// </summary>
    public TeamData LegendSaveTeamData;

    /// <summary>
    /// Team data the screen started from in a legend mission, or in any scene that reuses an
    /// existing Player Team. change_formation_id starts from its formation_id and SelectFormation
    /// updates it on each change.
    /// </summary>
    public TeamData pTeamBackUp;

    public int change_formation_id;

    /// <summary>
    /// Reserves in load order; SwitchReserves edits this list in place. reservesListSorted is
    /// footballerFilterAndSort's filtered and sorted view of it, and its indices are the ones used
    /// by paging, LoadReserve and FoundedReserves.
    /// </summary>
    private List<playerIdData> reservesList = new List<playerIdData>();

    public List<playerIdData> reservesListSorted;

    public bool isHalf = false;

    public GameObject[] m_reserveButtons;

    /// <summary>
    /// Whether the reserve buttons should be visible. UpdateReserveMemberList sets it false when
    /// there is nothing to list or in the second half.
    /// </summary>
    private bool m_isShowReserve = true;

    /// <summary>
    /// Holds the reserve list given by SetFootballerList, plus the current page, sort and filter.
    /// The reserve paging methods step it and rebuild the list from GetProcessedFootballerList.
    /// </summary>
    private FootballerFilterAndSort<playerIdData> footballerFilterAndSort = new FootballerFilterAndSort<playerIdData>();

    private clipItemName nowClipItem = clipItemName.STARTING;

    /// <summary>
    /// Nationality bucket found at the previous check. MoveToThePosition and ChangeDragIcon write
    /// it, so the bonus dialog appears only when the bucket changes.
    /// </summary>
    private NationalityRange previousNationlityRange;

    /// <summary>
    /// m_isGame is set by ReadyForCutScene and cleared by StartRunningAnimation; while it is set,
    /// SetCoachSystemEffect does nothing. m_isScouting is set while the opponent is displayed, and
    /// it blocks the reserve tab and captain-band edits.
    /// </summary>
    private bool m_isGame = false;
    private bool m_isScouting = false;
    
    /// <summary>
    /// Multiplier from Formation.subsPossition units to screen units for bench players; unlike
    /// adjusterX and adjusterY, it is not read from constants.
    /// </summary>
    const float benchAdjuster = 18;

    /// <summary>
    /// 作り直した編成画面のスクロールリストコンポーネント群
    /// </summary>
    public ScrollList m_FormationList;
    public ScrollList m_ReserveMemberList;
    public ScrollList m_StartingMemberList;

    public GameObject m_coachEffectPrefab;

    public PackedSprite m_coachOnOffObject;

    public PackedSprite m_nationalOnOffObject;

    public GameObject m_CaptainBandPrefab;

    public GameObject m_OwnCaptainBandObject;

    public GameObject m_OppCaptainBandObject;

    /// <summary>
    /// Coach-system effects instanced by SetCoachSystemEffect, at most one per player. They are
    /// found by their parent transform and destroyed by the delete and reset methods.
    /// </summary>
    private List<GameObject> coachEffectList = new List<GameObject>();

    private void Awake() {
        Debug.Log( "TeamManager Awake" );
        // Awake runs before Start, so this global setup is in place before Start begins loading
        // teams and reading the sign-up fields set below.
        GameStateManager.SetUseFullScreen( true );
        PlayerInformationText.SetTextData();
        // NPCチームデータがロードされていなかったらロード
        if ( NpcFootballerDataManager.Count == 0 ) {
            NpcFootballerDataManager.Instance.Load();
        }

        //カップデッキ編成シーンの処理
        if ( GameStateManager.IsDeckSignUp ) {
            //フラグをtrueにして
            teamSignUp = GameStateManager.IsDeckSignUp;
            //フラグをおろす
            GameStateManager.IsDeckSignUp = false;
            Debug.LogWarning( "teamSignUp " + teamSignUp );
        }
        //レジェンドミッションデッキ登録画面の処理
        if ( GameStateManager.IsLegendDeck ) {
            //フラグをtrueにして
            teamLegend = GameStateManager.IsLegendDeck;
            //フラグをおろす
            GameStateManager.IsLegendDeck = false;
            Debug.Log( "<color=lime>レジェンドデッキ登録画面</color>" );
        }

        //カメラセットアップ前に設定する。ゲーム中のフラグが取れなくなる
        GameStateManager.IsStartGame = false;
        Debug.Log( "<color=lime>GameStateManager.IsStartGame = </color>" + GameStateManager.IsStartGame );
        CameraUtility.setupCamera();
        //カメラセットアップを終えて編成画面のフラグを初期化
        GameStateManager.IsStartGame = false;

        // Holds the cloth asset-bundle cache for the life of this screen; OnDestroy releases the
        // same label.
        ResourceLoaderCache.Instance.getCacheData( AssetBundleData.Type.CLOTH.GetLabel() );

        // Each adjuster is replaced only when its constant exists; otherwise the inspector value,
        // 18 by default, stays.
        if ( GameConstantDataManager.ContainsId( "TEAM_POSITION_ADJUSTER_X" ) ) {
            adjusterX = GameConstantDataManager.Get( "TEAM_POSITION_ADJUSTER_X" ).floatValue;
        }
        if ( GameConstantDataManager.ContainsId( "TEAM_POSITION_ADJUSTER_Y" ) ) {
            adjusterY = GameConstantDataManager.Get( "TEAM_POSITION_ADJUSTER_Y" ).floatValue;
        }

        Debug.Log( "TeamManager Awake End" );
    }

    private void OnDestroy() {
        Debug.Log("OnDestroy");
        // Resets the NPC data manager only when an instance exists, so that destroying the screen
        // does not create one.
        if ( NpcFootballerDataManager.IsExistInstance ) {
            NpcFootballerDataManager.Instance.Reset();
        }
        // Lets the current team data finish its setup when the screen closes; skipped when no team
        // data is loaded.
        var data = GameStateManager.TeamData.Value;
        if ( data != null ) {
            data.AfterSetup();
        }

        // Releases the cloth cache requested in Awake.
        ResourceLoaderCache.Instance.releaseCacheData( AssetBundleData.Type.CLOTH.GetLabel() );
    }

    private IEnumerator Start() {
        Debug.Log("TeamManager Start");
        // The modal added here blocks input while the teams load. It is removed near the end of
        // Start, once the lists exist and drag and drop can be enabled.
        DialogManager.GetInstance().AddModal();

        // The page size must be set before any reserve list is built or paged.
        footballerFilterAndSort.SetPerPageWithGameConstant();

        // A TheGame in the scene means this screen runs before a match or at half-time; with none,
        // it is a standalone formation or deck-registration screen and game stays null.
        game = FindObjectOfType( typeof( TheGame ) ) as TheGame;

        if ( game ) {
            // Each match type reads its own pair of constants, where a value above 0 turns the
            // coach or the partner indicator on. Unknown types only switch the coach indicator on
            // and leave the partner indicator as it was.
            switch (game.matchType) {
            case TheGame.MatchType.OfficialLeague:
                    SwitchCoachObject(GameConstantDataManager.Get("ENABLE_COACH_SYS_IN_LEAGUE").intValue > 0 ? true : false);
                    SwitchNationalObject( GameConstantDataManager.Get("ENABLE_PARTNER_SYS_IN_LEAGUE").intValue > 0 ? true : false );
                    break;
            case TheGame.MatchType.FriendlyMatch:
                    SwitchCoachObject(GameConstantDataManager.Get("ENABLE_COACH_SYS_IN_FRIENDLY").intValue > 0 ? true : false);
                    SwitchNationalObject( GameConstantDataManager.Get("ENABLE_PARTNER_SYS_IN_FRIENDLY").intValue > 0 ? true : false );
                    break;
            case TheGame.MatchType.TrainingMatch:
                    SwitchCoachObject(GameConstantDataManager.Get("ENABLE_COACH_SYS_IN_TRAINING").intValue > 0 ? true : false);
                    SwitchNationalObject( GameConstantDataManager.Get("ENABLE_PARTNER_SYS_IN_TRAINING").intValue > 0 ? true : false );
                    break;
            case TheGame.MatchType.RepresentationGame:
                    SwitchCoachObject(GameConstantDataManager.Get("ENABLE_COACH_SYS_IN_CUP").intValue > 0 ? true : false);
                    SwitchNationalObject( GameConstantDataManager.Get("ENABLE_PARTNER_SYS_IN_CUP").intValue > 0 ? true : false );
                    break;
            case TheGame.MatchType.NightRepresentationGame:
                    SwitchCoachObject(GameConstantDataManager.Get("ENABLE_COACH_SYS_IN_NIGHT_CUP").intValue > 0 ? true : false);
                    SwitchNationalObject( GameConstantDataManager.Get("ENABLE_PARTNER_SYS_IN_NIGHT_CUP").intValue > 0 ? true : false );
                    break;
                case TheGame.MatchType.LegendMission:
                    SwitchCoachObject( GameConstantDataManager.Get( "ENABLE_COACH_SYS_IN_LEGEND" ).intValue > 0 ? true : false );
                    SwitchNationalObject( GameConstantDataManager.Get( "ENABLE_PARTNER_SYS_IN_LEGEND" ).intValue > 0 ? true : false );
                    break;
                default:
                    SwitchCoachObject(true);
                    break;
            }
            isHalf = game.is2ndHalf;
            Sound.PlayBgm(BGM_MANAGEMENT);
            
            // 自分のチームデータのロード。
            UserData uData = GameStateManager.UserData.Value;
            // playerTeamUniform is read here, before the opponent loaders run, because they
            // compare the opponent's shirt colour with it to decide on an away kit.
            playerTeamUniform = uData.field_uniform;

            // ハーフタイム中はチーム編成はしないので、初回のみすればよい
            opposingTeam = GameObject.Find("Opposing Team").GetComponent<Team>();
            // The opponent is built only in the first half; at half-time the existing opposing
            // GameObjects are reused. Its userOrNPC value selects the user-team, legend or NPC
            // loader.
            if ( !game.is2ndHalf) {
                if (opposingTeam.userOrNPC == OpponentType.UserTeam) {
                    yield return StartCoroutine( LoadOpposingTeam());
                }
                else if (opposingTeam.userOrNPC == OpponentType.LegendTeam) {
                    yield return StartCoroutine(LoadLegendTeam());
                }
                else {
                    yield return StartCoroutine(LoadNPCTeam());
                }
            }
            //チュートリアル用
            if (TutorialManager.IsExec()) {
                // During the tutorial the coach indicator is turned off and LoadNPCTeam runs here,
                // whichever loader ran above.
                SwitchCoachObject(false);
                yield return StartCoroutine(LoadNPCTeam());
            }
        } else if ( teamSignUp ) {
            //念の為
            SwitchCoachObject( GameConstantDataManager.Get( "ENABLE_COACH_SYS_IN_CUP" ).intValue > 0 ? true : false );
            SwitchNationalObject( GameConstantDataManager.Get( "ENABLE_PARTNER_SYS_IN_CUP" ).intValue > 0 ? true : false );
        } else if (teamLegend) {
            //念の為
            SwitchCoachObject(GameConstantDataManager.Get("ENABLE_COACH_SYS_IN_LEGEND").intValue > 0 ? true : false);
            SwitchNationalObject(GameConstantDataManager.Get("ENABLE_PARTNER_SYS_IN_LEGEND").intValue > 0 ? true : false);
        } else {
            // Plain formation screen with no match and no deck registration: both indicators on.
            SwitchCoachObject(true);
            SwitchNationalObject( true );
        }

        // 既にPlayerTeamが存在しているかどうか
        GameObject playerTeamObj = GameObject.Find ("Player Team");
        // No Player Team yet means a fresh build. Otherwise the existing side is reused, and only
        // the backup data, change_formation_id and the formation list are refreshed.
        if (playerTeamObj == null) {
            yield return StartCoroutine(LoadPlayerTeam ());
        } else {
            // For legend deck registration the backup is a clone of the legend deck instead of the
            // shared team data.
            bool f_LegendDeck = GameStateManager.IsLegendDeckSignUp();

            TeamData bufData = GameStateManager.TeamData.Value;
            if (f_LegendDeck) {
                bufData = (TeamData)GameStateManager.GetLegendTeamData().Clone();
            }
            pTeamBackUp = bufData;

            change_formation_id = pTeamBackUp.formation_id;
            formaitionList.AddTopLabel();
            playerTeam = playerTeamObj.GetComponent<Team>();
            
            foreach (var formationID in playerTeam.formationIdList) {
                formaitionList.AddFormation(playerTeam.SelectedFormationID);
            }
        }
        // nowShowing must point at the own side before HalfTime, StartRunningAnimation and
        // MoveToThePosition act on it.
        nowShowing = playerTeam;
        SetupBonusLabel();
        
        // In the second half this returns every player to the management layers at depth 700
        // before the loading screen goes; in the first half it does nothing.
        yield return StartCoroutine( HalfTime() );

        Destroy (loadingScreen);

        // The running animation starts first, so that SetDownAnimationIcon can read each avatar's
        // current animation. Then existing captain bands are found, the opponent's band is created
        // and the own band is shown.
        StartRunningAnimation();

        SearchCaptainBands();

        LoadOpponentCaptainBand();

        ToggleCaptainBand(CaptainBandState.OWNTEAM);

        // Every outfield starter gets the team's selected formation before positioning.
        for (int i = 0; i < FIELD_PLAYER_NUM; ++i) {
            var fieldPlayer = playerTeam.fieldPlayers[i].GetComponent<FieldPlayer>();
            fieldPlayer.formationID = playerTeam.SelectedFormationID;
        }

        // Captain category, nationality bonus and keeper coach bonus are applied before
        // MoveToThePosition starts the tweens whose completion triggers UpdateTheTotal.
        playerTeam.setCaptainCategory();
        Team.MaxNationality _maxNationality = playerTeam.GetMaxNationalityNum();
        FieldPlayer.checkNationalityBonus(_maxNationality.num, _maxNationality.nationarityID);

        playerTeam.setGkCoachBonus();

        MoveToThePosition();

        // The lists are built in the order formation, starting, reserve. SetFootballerList
        // receives reservesList just before the reserve list is built, so that list pages over the
        // loaded reserves.
        yield return StartCoroutine(UpdateFormationList());
        yield return StartCoroutine(UpdateStartingMemberList());
        footballerFilterAndSort.SetFootballerList( reservesList );
        yield return StartCoroutine( UpdateReserveMemberList() );

        if (OnLoadingScreenDestoryed != null) {
            OnLoadingScreenDestoryed();
        }

        Destroy(loadingScreen);
        DialogManager dialog = DialogManager.GetInstance();
        if (dialog.IsModal) {
            dialog.SubModal();
        }

        // Dragging is enabled only after every list exists and the modal is gone.
        dAndD.enabled = true;

        // Tutorial hooks, in priority order: the easy tutorial, then the first-team tutorial when
        // there is no match, then the representation-game tutorial.
        if (TutorialManager.IsExec()) {
            TutorialManager.StartTutorialEasy();
        }
        else if (game == null) {
            TutorialManager.TutorialProc_FirstTeam(false);
        }
        else if (game.matchType == TheGame.MatchType.RepresentationGame) {
            TutorialManager.TutorialProc_FirstPrepareGame_RepresentationGame();
        }

        Debug.Log("TeamManager Start End");

        yield return true;
    }

    private void Update() {
    }

    #region public function

    public FootballerFilterAndSort<playerIdData> GetFootballerFilterAndSort() {
        return footballerFilterAndSort;
    }

    /// <summary>
    /// リザーブメンバーリストの次ページ
    /// </summary>
    public void NextReservePage() {
        // Each reserve-list action shows the network-access indicator and rebuilds the list in a
        // coroutine. CallUpdateReserveMemberList removes the indicator once the rebuild is done,
        // so each Add is matched by one Sub.
        footballerFilterAndSort.NextPage();
        DialogManager.Instance.AddNetworkAccess();
        StartCoroutine( CallUpdateReserveMemberList() );
    }

    /// <summary>
    /// リザーブメンバーリストの前ページ
    /// </summary>
    public void PrevReservePage() {
        footballerFilterAndSort.PrevPage();
        DialogManager.Instance.AddNetworkAccess();
        StartCoroutine( CallUpdateReserveMemberList() );
    }

    /// <summary>
    /// ソートして再表示
    /// </summary>
    public void ReserverPageReload() {
        DialogManager.Instance.AddNetworkAccess();
        StartCoroutine( CallUpdateReserveMemberList() );
    }

    /// <summary>
    /// リザメンリストをソートして1ページ目を再表示
    /// </summary>
    public void SortReserveMemberList() {
        // NextSort and NextFilter step to the next sort or filter mode; the rebuild then shows
        // whatever page footballerFilterAndSort reports.
        footballerFilterAndSort.NextSort();
        DialogManager.Instance.AddNetworkAccess();
        StartCoroutine( CallUpdateReserveMemberList() );
    }

    /// <summary>
    /// リザメンリストを絞り込んで1ページ目を再表示
    /// </summary>
    public void FilterReserveMemberList() {
        footballerFilterAndSort.NextFilter();
        DialogManager.Instance.AddNetworkAccess();
        StartCoroutine( CallUpdateReserveMemberList() );
    }

    #endregion public function

    #region private function

    /// <summary>
    /// ハーフタイムを区切る
    /// </summary>
    /// <returns></returns>
    IEnumerator HalfTime () {

        // Does nothing outside the second half. At half-time it freezes the cut-scene scores at
        // the current score, strips rigidbodies, and brings every starter, bench player and the
        // keeper back onto their management layer, visible, at z = 700.
        game = FindObjectOfType ( typeof ( TheGame ) ) as TheGame;
        if (game && game.is2ndHalf) {
            teamSetUp = true;
            GameResult.playerTeamScoreInCutScenes = GameResult.playerTeamScore;
            GameResult.opposingTeamScoreInCutScenes = GameResult.opposingTeamScore;

            // ハーフタイム中は選手の縮尺を変えながらちゃちゃっと移動するので、物理演算が邪魔になる。ゆえに消しておく。
            Player[] players = FindObjectsOfType(typeof(Player)) as Player[];
            foreach (var player in players) {
                player.RemoveRigidBody();
                
                //ハーフタイムでアニメーションが正しく動かなかったとき用
                player.ReadyForManagement();
            }

            for (int i = 0; i < playerTeam.fieldPlayers.Length; ++i) {
                var field_player = playerTeam.fieldPlayers[i].GetComponent<FieldPlayer>();
                field_player.ChangeLayerTo(field_player.transform, FIELD_PLAYER_TAG);
                field_player.ShowOrHide(true);

                var pos = field_player.transform.position;
                // z = 700 is the same depth MoveToThePosition uses for the pitch, so players are
                // already in the right plane before they are positioned.
                pos.z = 700;
                field_player.transform.position = pos;
            }

            for (int i = 0; i < playerTeam.subPlayers.Length; ++i) {
                // Bench slots can be empty, and each filled one holds either a FieldPlayer or a
                // GoalKeeper, so the keeper case is tried only when no FieldPlayer is found.
                if (playerTeam.subPlayers[i] == null) continue;
                var sub_field_player = playerTeam.subPlayers[i].GetComponent<FieldPlayer>();

                if (sub_field_player != null) {
                    sub_field_player.ChangeLayerTo(sub_field_player.transform, FIELD_PLAYER_TAG);
                    sub_field_player.ShowOrHide(true);

                    var pos = sub_field_player.transform.position;
                    pos.z = 700;
                    sub_field_player.transform.position = pos;
                }
                else {
                    var sub_player = playerTeam.subPlayers[i].GetComponent<GoalKeeper>();

                    if ( sub_player != null ) {
                        sub_player.ChangeLayerTo(sub_player.transform, GOALKEEPER_TAG);
                        sub_player.ShowOrHide(true);

                        var pos = sub_player.transform.position;
                        pos.z = 700;
                        sub_player.transform.position = pos;
                    }
                }
            }

            {
                GoalKeeper player = playerTeam.goalKeeper.GetComponent<GoalKeeper>();
                player.ChangeLayerTo(player.transform, GOALKEEPER_TAG);
                player.ShowOrHide(true);

                var pos = player.transform.position;
                pos.z = 700;
                player.transform.position = pos;
            }
        }
        yield return true;
    }

    /// <summary>
    /// フォーメーションリストをアップデート
    /// </summary>
    /// <returns></returns>
    public IEnumerator UpdateFormationList () {
        Debug.Log( "<color=lime>UpdateFormationList</color>" );
        // The select frame is unparented before the list is cleared, so it is not left on a
        // removed item. The list is then rebuilt from playerTeam.formationIdList and the frame is
        // attached to the selected formation's row.
        ResetSelectFrame();
        InitFormationList();
        SetupFormationList();
        UpdateSelectFrame();

        yield return true;
    }

    /// <summary>
    /// スタメン表アップデート
    /// </summary>
    /// <returns></returns>
    public IEnumerator UpdateStartingMemberList () {
        Debug.Log( "<color=lime>UpdateStartingMemberList</color>" );
        // Rebuilds the starting list in the row layout described at GOALKEEPER_LIST_INDEX and
        // stores each player's row in startingListIndex so later lookups can find it. For example,
        // outfield slot 4 goes to row 7 and bench slot 1 to row 15.
        int i = 0;

        // まずはリセット
        startingLinups.list.ClearList( true );

        // ラベルを貼る
        startingLinups.AddRemainingSlotLabel();
        startingLinups.AddStartingLineupsLabel();

        // ゴールキーパーを入れる
        startingLinups.AddStartingLinup( playerTeam.goalKeeper, true );
        playerTeam.goalKeeper.GetComponent<GoalKeeper>().startingListIndex = GOALKEEPER_LIST_INDEX;

        for (; i < FIELD_PLAYER_NUM; ++i) {
            startingLinups.AddStartingLinup( playerTeam.fieldPlayers[i], true );
            playerTeam.fieldPlayers[i].GetComponent<FieldPlayer>().startingListIndex = i + FIELD_PLAYER_LIST_INDEX;
        }

        // 控えを足す
        for ( i = 0; i < SUB_PLAYER_NUM; ++i ) {
            GameObject player = playerTeam.subPlayers[i];

            if ( player != null ) {
                // The bench label is added only while handling slot 0, so it appears when the
                // first bench slot is filled.
                if ( i == 0 ) {
                    startingLinups.AddSubLabel();
                }

                startingLinups.AddStartingLinup( player, true );

                // Bench players can be keepers, so the component that receives the row is chosen
                // by tag.
                if ( player.tag == GOALKEEPER_TAG ) {
                    player.GetComponent<GoalKeeper>().startingListIndex = i + SUB_PLAYER_LIST_INDEX;
                }
                else {
                    player.GetComponent<FieldPlayer>().startingListIndex = i + SUB_PLAYER_LIST_INDEX;
                }
            }
        }

        yield return true;
    }


    /// <summary>
    /// コンポーネントライブラリ版リザーブメンバーリストの更新
    /// IEnumeratorをラップします。
    /// </summary>
    /// <returns></returns>
    private IEnumerator CallUpdateReserveMemberList() {
        // Waits for the rebuild, unloads assets that are no longer referenced, then removes the
        // indicator that the calling paging method added.
        yield return StartCoroutine( UpdateReserveMemberList() );
        Resources.UnloadUnusedAssets();
        DialogManager.Instance.SubNetworkAccess();
        yield return true;
    }

    /// <summary>
    /// コンポーネントライブラリ版リザーブメンバーを表示切り替え
    /// IEnumeratorをラップします。
    /// </summary>
    /// <returns></returns>
    private IEnumerator CheckShowReserveList() {
        // Shows or hides the reserve buttons according to needShowReserveList.
        var m_showReserveButtons = needShowReserveList();
        ToggleReserveButtons( m_showReserveButtons );
        yield return true;
    }

    /// <summary>
    /// リザーブメンバーを表示する必要があるか
    /// </summary>
    /// <returns>trueならリザーブメンバー表示</returns>
    public bool needShowReserveList() {
        var result = false;

        // Reserves are offered only outside the second half, when not scouting, when the team has
        // a reserves array, and when at least one reserve was loaded.
        if (game == null || !game.is2ndHalf) {
            if ( !m_isScouting && playerTeam.reserves != null && reservesList.Count > 0) {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// コンポーネントライブラリ版リザーブメンバーリストの更新
    /// </summary>
    /// <returns></returns>
    public IEnumerator UpdateReserveMemberList() {

        // Takes the current filtered and sorted view, then adds one row per entry on the current
        // page. Example: 10 per page, page start 20 and 25 entries give rows 1 to 5 for entries 20
        // to 24, after which the loop stops at the end of the list.
        reservesListSorted = footballerFilterAndSort.GetProcessedFootballerList();
        int i = 0;

        // まずはリセット
        reserveMemberList.list.ClearList( true );

        i = 0;
        game = FindObjectOfType ( typeof ( TheGame ) ) as TheGame;
        reserveMemberList.AddReservesLabel(this);
        if (game == null
            || !game.is2ndHalf) {
            if (playerTeam.reserves != null) {
                if ( reservesListSorted.Count != 0 ) {
                    for ( ; i < footballerFilterAndSort.GetPerPage(); ++i ) {
                        if ( i + footballerFilterAndSort.GetPageStartIndex() >= reservesListSorted.Count ) {
                            break;                            
                        }
                        playerIdData _data = reservesListSorted[i + footballerFilterAndSort.GetPageStartIndex()];
                        // tempReserves builds a throwaway GameObject carrying only the player
                        // component, with no avatar, so the row can read its data. Unity's Destroy
                        // takes effect at the end of the frame, so AddStartingLinup and the
                        // startingListIndex line still see the object, and the yield below spreads
                        // the rows over frames.
                        tempReserves(i + footballerFilterAndSort.GetPageStartIndex(), _data.helperData, _data.legend_helperData, _data.PlayerID);
                        GameObject player = tmpPlayer;
                        Destroy(tmpPlayer);
                        reserveMemberList.AddStartingLinup(player, true, i + footballerFilterAndSort.GetPageStartIndex());

                        if ( player.tag == GOALKEEPER_TAG ) {
                            player.GetComponent<GoalKeeper>().startingListIndex = i + footballerFilterAndSort.GetPageStartIndex() + RESERVER_LIST_INDEX;
                        }
                        else {
                            player.GetComponent<FieldPlayer>().startingListIndex = i + footballerFilterAndSort.GetPageStartIndex() + RESERVER_LIST_INDEX;
                        }
                        yield return false;
                    }
                } else {
                    // A filter can leave zero entries while reserves exist; the buttons are hidden
                    // only when reservesList itself is empty.
                    reserveMemberList.AddNoFootballerLabel();
                    if (reservesList.Count == 0) {
                        m_isShowReserve = false;
                        ToggleReserveButtons( m_isShowReserve );
                    }
                }
            } else {
                // With no reserves array at all, the list shows the empty-state label and the
                // buttons are hidden.
                reserveMemberList.AddNoFootballerLabel();
                m_isShowReserve = false;
                ToggleReserveButtons( m_isShowReserve );
            }
        }
        else {
            // Reserves are never listed in the second half.
            reserveMemberList.AddNoFootballerLabel();
            m_isShowReserve = false;
            ToggleReserveButtons( m_isShowReserve );
        }

        yield return true;

    }

    /// <summary>
    /// メンバー表全体の更新
    /// </summary>
    /// <returns></returns>
    public IEnumerator UpdateMemberList() {
        // Single-list variant: a current page below 0 shows the starting view, built exactly as
        // UpdateStartingMemberList builds it; otherwise the same starting list shows one page of
        // reserves. Both paths end by rebuilding the formation list.
        Debug.Log("<color=blue>UpdateMemberList</blue>");
        int i = 0;

        // まずはリセット
        startingLinups.list.ClearList( true );

        if (footballerFilterAndSort.GetCurrentPage() < 0) { // スタメン表示

            // ラベルを貼る
            startingLinups.AddRemainingSlotLabel();
            startingLinups.AddStartingLineupsLabel();

            // ゴールキーパーを入れる
            startingLinups.AddStartingLinup( playerTeam.goalKeeper, true );
            playerTeam.goalKeeper.GetComponent<GoalKeeper>().startingListIndex = GOALKEEPER_LIST_INDEX;

            for (; i < FIELD_PLAYER_NUM; ++i) {
                startingLinups.AddStartingLinup( playerTeam.fieldPlayers[i], true );
                playerTeam.fieldPlayers[i].GetComponent<FieldPlayer>().startingListIndex = i + FIELD_PLAYER_LIST_INDEX;
            }

            // 控えを足す
            for ( i = 0; i < SUB_PLAYER_NUM; ++i ) {
                GameObject player = playerTeam.subPlayers[i];

                if ( player != null ) {
                    if ( i == 0 ) {
                        startingLinups.AddSubLabel();
                    }

                    startingLinups.AddStartingLinup( player, true );

                    if ( player.tag == GOALKEEPER_TAG ) {
                        player.GetComponent<GoalKeeper>().startingListIndex = i + SUB_PLAYER_LIST_INDEX;
                    }
                    else {
                        player.GetComponent<FieldPlayer>().startingListIndex = i + SUB_PLAYER_LIST_INDEX;
                    }
                }
            }
        } else { // リザーブの表示
            // 控え選手を足す
            i = 0;
            game = FindObjectOfType ( typeof ( TheGame ) ) as TheGame;
            if (game == null
                || !game.is2ndHalf) {
                if (playerTeam.reserves != null) {
                    if (reservesList.Count <= 0) {
                        Debug.Log("<color=magenta>#### ERROR ! #####</color>");
                    }
                    startingLinups.AddReservesLabel();

                    // This view pages over reservesList in load order, bounded by the length of
                    // playerTeam.reserves, and writes startingListIndex with the same
                    // RESERVER_LIST_INDEX offset as UpdateReserveMemberList.
                    for (; i < footballerFilterAndSort.GetPerPage(); ++i) {
                        if ( i + footballerFilterAndSort.GetPageStartIndex() >= playerTeam.reserves.Length) {
                            break;                            
                        }
                        playerIdData _data = reservesList[i + footballerFilterAndSort.GetPageStartIndex()];
                        tempReserves(i + footballerFilterAndSort.GetPageStartIndex(), _data.helperData, _data.legend_helperData, _data.PlayerID);
                        GameObject player = tmpPlayer;
                        Destroy(tmpPlayer);
                        startingLinups.AddStartingLinup(player, true, i + footballerFilterAndSort.GetPageStartIndex());

                        if ( player.tag == GOALKEEPER_TAG ) {
                            player.GetComponent<GoalKeeper>().startingListIndex = i + footballerFilterAndSort.GetPageStartIndex() + RESERVER_LIST_INDEX;
                        }
                        else {
                            player.GetComponent<FieldPlayer>().startingListIndex = i + footballerFilterAndSort.GetPageStartIndex() + RESERVER_LIST_INDEX;
                        }
                    }
                }
            }
        }

        ResetSelectFrame();
        InitFormationList();
        SetupFormationList();
        UpdateSelectFrame();
        yield return true;
    }

    /// <summary>
    /// 対戦相手一覧表示
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShowOpponentsList () {
        // Lists the opponent's keeper and ten outfielders, passing false where own-side rows pass
        // true, with no remaining-slot or bench labels. The formation list is only cleared back to
        // its top label, so no formations are listed while scouting.
        int i = 0;

        // まずはリセット
        startingLinups.list.ClearList( true );

        // ラベルを貼る
        startingLinups.AddStartingLineupsLabel();

        // 対戦相手チームのキーパーを入れる
        startingLinups.AddStartingLinup( opposingTeam.goalKeeper, false );

        for (; i < FIELD_PLAYER_NUM; ++i) {
            startingLinups.AddStartingLinup( opposingTeam.fieldPlayers[i], false );
            opposingTeam.fieldPlayers[i].GetComponent<FieldPlayer>().startingListIndex = i + FIELD_PLAYER_LIST_INDEX;
        }

        ResetSelectFrame();
        InitFormationList();
        yield return true;
    }

    /// <summary>
    /// プレイヤーチームのロード
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadPlayerTeam () {
        Debug.Log("<color=cyan>LoadPlayerTeam $$$$$$$$$$$$$$$$$$$$$$$$$$</color>");
        int i = 0;
        // Creates the Player Team object on first use; Start calls this only when GameObject.Find
        // found none.
        if ( playerTeam == null ) {
            var playerTeamObj = new GameObject ( "Player Team" );
            playerTeam = playerTeamObj.AddComponent<Team> ();
        }

        nowShowing = playerTeam;

        TeamData tData = GameStateManager.TeamData.Value;

        UserData uData = GameStateManager.UserData.Value;

        // キーピング終了
        tData.AfterSetupTradeOut();

        // Whether a cup or a legend deck has been registered; only then does the corresponding
        // deck replace the default team data below.
        bool isCupDeckSignUp = GameStateManager.IsCupDeckSignUp();
        bool isLegendDeckSignUp = GameStateManager.IsLegendDeckSignUp();

        //カップデッキ編成シーン
        if ( teamSignUp ) {
            // When no cup deck is registered, the default team data is used as it is, but it still
            // goes through AfterSetupCupTradeOut.
            if (isCupDeckSignUp) {
                tData = (TeamData)GameStateManager.GetCupTeamData().Clone();
            }
            //編成終了
            tData.AfterSetupCupTradeOut();

            //カップデッキ編成シーンの終了用データを取っておく
            cupSaveTeamData = (TeamData)tData.Clone();
            cupSaveTeamData.AfterSetupCupTradeOut();
        }


        //レジェンドデッキ編成シーンの途中終了時に使うデータ　シーン終了時に戻してあげる処理が必要
        if (teamLegend) {
            if (isLegendDeckSignUp) {
                tData = (TeamData)GameStateManager.GetLegendTeamData().Clone();
            }
            //編成終了
            tData.AfterSetupLegendTradeOut();

            //レジェンドデッキ編成シーンの終了用データを取っておく
            LegendSaveTeamData = (TeamData)tData.Clone();
            LegendSaveTeamData.AfterSetupLegendTradeOut();
            Debug.Log(" <color=green>******************レジェンドデッキ登録画面******************</color>");
        }

        //準備試合時にカップモードならカップに保持したデッキに差し替え
        if ( game != null && game.matchType == TheGame.MatchType.RepresentationGame ) {
            // A representation game swaps in the cup deck only when the schedule requires
            // registration (registration == 1) and a cup deck is registered.
            CupScheduleData cupData = CupScheduleDataManager.Get(game.cup_schedule_id);
            if ( cupData != null  && cupData.registration == 1 && isCupDeckSignUp) {
                tData = (TeamData)GameStateManager.GetCupTeamData().Clone();
                //編成終了
                tData.AfterSetupCupTradeOut();
            }
        }
        else if (game != null && game.matchType == TheGame.MatchType.LegendMission) {
            if ( isLegendDeckSignUp ) {
                Debug.Log(" <color=green>******************isLegendDeckSignUp******************</color>");
                tData = (TeamData)GameStateManager.GetLegendTeamData().Clone();
                tData.AfterSetupLegendTradeOut();
            }
            // In a legend mission the data used, whether the legend deck or the default, becomes
            // the backup and sets the starting change_formation_id.
            pTeamBackUp = tData;
            Debug.Log( "<color=lime>pTeamBackUp.formation_id = </color>" + pTeamBackUp.formation_id );
            change_formation_id = pTeamBackUp.formation_id;
        }

        // originalFormationID keeps the deck's formation even when a training match below
        // overrides SelectedFormationID.
        playerTeam.originalFormationID = tData.formation_id;
        playerTeam.teamName = uData.club_name;
        playerTeam.emblermID = uData.emblem_id;

        playerTeamUniform = uData.field_uniform;

        playerTeam.captainPlayerID = tData.captain_user_footballer_id;
        playerTeam.starPlayerID = tData.star_player_user_footballer_id;

        // 試合時は、対戦ではトレーニングのフォーメーションを使う。
        game = FindObjectOfType ( typeof ( TheGame ) ) as TheGame;
        // A training match replaces the formation list with that training's single formation, so
        // it is the only one that can be selected.
        if (game != null
            && game.matchType == TheGame.MatchType.TrainingMatch) {
            playerTeam.formationIdList = new List<int>();

            TacticalTrainingData trainingData = TacticalTrainingDataManager.Get (game.trainingMatch_id);
            int newFormationId = trainingData.formation_id;

            Debug.Log("This Is Training Match. New Formation ID is " + newFormationId);

            playerTeam.SelectedFormationID = newFormationId;
            playerTeam.formationIdList.Add(playerTeam.SelectedFormationID);
        }
        else
        {
            // Otherwise every formation the user owns is offered and the deck's formation is
            // selected.
            playerTeam.formationIdList = GameStateManager.FomationData.Value;
            playerTeam.SelectedFormationID = tData.formation_id;
        }

        // Keeper first, then outfield slots 0 to 9 in order; each coroutine is awaited, so each
        // player is complete before the next starts.
        yield return StartCoroutine ( LoadGoalKeeper ( tData, uData ) );

        for (i = 0; i < FIELD_PLAYER_NUM; ++i) {
            yield return StartCoroutine( LoadFieldPlayer( i, tData, uData ) );
        }

        //　控え選手
        i = 0;
        // Bench and reserve assembly. benchList collects up to SUB_PLAYER_NUM bench entries and
        // reservesList collects reserves. In cup and legend matches, friend helpers take bench
        // slots first; own subs pushed off the bench move to the reserves, and helpers beyond the
        // bench size go to the reserves ahead of them.
        int helpersCnt = 0;
        int subFriendPlayerAddNum = 0;
        int subPlayerMax = SUB_PLAYER_NUM;
        int max_reserves = subPlayerMax;
        CupScheduleData _cupData = null;
        List<playerIdData> benchList = new List<playerIdData>();

        int reservesLength = 0;
        // Cup match with helpers. Example: 2 helpers give bench entries 0 and 1 (PlayerID -1,
        // friend true) and subFriendPlayerAddNum = 2. The own-sub loop below then adds
        // subPlayers[0..2] as entries 2 to 4, each using up one unit of max_reserves.
        if ( game != null && game.cup_helpers != null && game.matchType == TheGame.MatchType.RepresentationGame ) {
            helpersCnt = game.cup_helpers.Count;
            _cupData = CupScheduleDataManager.Get( game.cup_schedule_id );

            //ベンチ行きフレンド登録
            for (i = 0; i < game.cup_helpers.Count; i++) {
                // Helpers beyond the bench size stop here. With 7 helpers, subFriendPlayerAddNum
                // ends at 5 and the 2 extra become reserve candidates through helperReserveNum.
                if (i >= SUB_PLAYER_NUM) {
                    Debug.LogWarning( "wrong helper " + game.cup_helpers.Count + "/" + SUB_PLAYER_NUM );
                    break;
                }
                Debug.LogWarning( "ベンチ フレンド LoadSubPlayer " + i );

                playerIdData data = new playerIdData();
                data.id = i;
                data.PlayerID = -1;
                data.friend = true;

                benchList.Add(data);
            }
            subFriendPlayerAddNum = i;

            // max_reserves comes from the cup schedule but is capped at the deck's own subs plus
            // reserves.
            if (_cupData != null) {
                max_reserves = _cupData.max_reserves;
                int max_stockPlayerNum = tData.subPlayers.Length + tData.reserves.Length;
                if (max_reserves > max_stockPlayerNum) {
                    max_reserves = max_stockPlayerNum;
                }
            }
            //ベンチメンバー枠
            for (i = 0; i < subPlayerMax - subFriendPlayerAddNum; ++i) {
                // Own subs fill the bench slots left by helpers while max_reserves allows; each
                // one uses up one unit, so what remains counts the reserves.
                if (i >= SUB_PLAYER_NUM) {
                    break;
                }

                if (max_reserves <= 0) {
                    break;
                }

                Debug.LogWarning( "ベンチLoadSubPlayer " + i + subFriendPlayerAddNum );

                playerIdData data2 = new playerIdData();
                data2.id = i + subFriendPlayerAddNum;
                data2.PlayerID = tData.subPlayers[i];
                data2.friend = false;

                benchList.Add(data2);
                max_reserves--;
            }

            //定義
            int subPlayerNum = i;
            // i now equals subPlayerNum, the number of own subs that reached the bench and the
            // first subPlayers index of those pushed to the reserves.
            i = 0;

            int helperIndex = subFriendPlayerAddNum;
            // helperReserveNum counts helpers that did not fit on the bench. Reserve order is
            // these helpers first, then the subs pushed off the bench (subFriendPlayerAddNum of
            // them, from subPlayerNum onward), then tData.reserves.
            int helperReserveNum = helpersCnt - subFriendPlayerAddNum;


            if (_cupData != null) {
                // reservesLength is computed only when schedule data exists; otherwise it stays 0
                // and no reserves are listed.
                int ownedCount = GameStateManager.OwnedFootballerData.Value.Count;

                //ベンチ枠数
                int benchNum = ownedCount - 11;
                if (benchNum > SUB_PLAYER_NUM) {
                    benchNum = SUB_PLAYER_NUM;
                }
                // reservesLength = remaining max_reserves + extra helpers + (benchNum - 5).
                // Example: 30 owned footballers give benchNum 5, so the last term is 0, and
                // max_reserves 20 minus 3 own subs gives 17 reserves. With only 14 owned, benchNum
                // is 3 and 2 places are taken off. A negative result becomes 0.
                reservesLength = max_reserves + helperReserveNum + (benchNum - SUB_PLAYER_NUM);
                if ( reservesLength < 0 ) {
                    reservesLength = 0;
                }

                //選手の所持数がこれ以上だったら絞る
                int maxCnt = uData.max_footballer_cnt - SUB_PLAYER_NUM - FIELD_PLAYER_NUM - 1; //+1はキーパー
                // The cap is max_footballer_cnt minus the 16 bench and pitch places; a
                // non-positive cap is ignored.
                if ( maxCnt > 0 && reservesLength > maxCnt ) {
                    reservesLength = maxCnt;
                }
            }

            int subPlayerIndex = subPlayerNum;

            long playerID = -1;
            CupHelper helperData = null;

            Debug.LogWarning("reservesLength " + reservesLength);
            Debug.LogWarning("subFriendPlayerAddNum " + subFriendPlayerAddNum);
            Debug.LogWarning("subPlayerIndex " + subPlayerIndex);
            Debug.LogWarning("helperIndex " + helperIndex);
            Debug.LogWarning("helpersCnt " + helpersCnt);
            Debug.LogWarning("max_reserves " + max_reserves);

            // Fills reservesList in the order noted above. With 2 helpers on the bench and 3 own
            // subs there, subPlayers[3] and [4] become reserves 0 and 1, followed by
            // tData.reserves[0] onward.
            if (reservesLength > 0) {
                playerTeam.reserves = new GameObject[reservesLength];
                int reserveNum = 0;
                for (; i < reservesLength; ++i) {
                    playerID = -1;
                    helperData = null;
                    if (helperReserveNum > 0) { //リザーブ
                        helperData = game.cup_helpers[helperIndex];
                        Debug.LogWarning( "helperIndex > 0 " + helperIndex );
                    }
                    else if ( subFriendPlayerAddNum > 0 ) { //控えに行かなかった人
                        Debug.LogWarning( "subPlayerIndex > 0 " + subPlayerIndex );

                        playerID = tData.subPlayers[subPlayerIndex];
                    }
                    else {
                        playerID = tData.reserves[reserveNum];
                    }
                    playerIdData _data = new playerIdData();
                    _data.PlayerID = playerID;
                    _data.helperData = helperData;

                    reservesList.Add( _data );

                    // The counters advance for the same source the entry was taken from, so each
                    // source is drained before the next one is used.
                    if (helperReserveNum > 0) {
                        helperReserveNum--;
                        helperIndex++;
                    } else if ( subFriendPlayerAddNum > 0 ) {
                        subFriendPlayerAddNum--;
                        subPlayerIndex++;
                    } else {
                        reserveNum++;
                    }
                }
            }
        } else if (game != null && game.legend_helpers != null && game.matchType == TheGame.MatchType.LegendMission) {
            // Legend mission with helpers: the same bench and reserve assembly as the cup branch,
            // except that max_reserves is the deck's subs plus reserves with no schedule cap,
            // reservesLength is always computed, and the cap below subtracts only the 11 pitch
            // places.
            helpersCnt = game.legend_helpers.Count;

            //ベンチ行きフレンド登録
            for (i = 0; i < helpersCnt; i++) {
                if (i >= SUB_PLAYER_NUM) {
                    Debug.LogWarning("wrong helper " + game.legend_helpers.Count + "/" + SUB_PLAYER_NUM);
                    break;
                }
                Debug.LogWarning("ベンチ フレンド LoadSubPlayer " + i);

                playerIdData data = new playerIdData();
                data.id = i;
                data.PlayerID = -1;
                data.friend = true;

                benchList.Add(data);
            }
            subFriendPlayerAddNum = i;

            if (tData != null) {
                max_reserves = tData.reserves.Length + tData.subPlayers.Length;
                Debug.Log( "<color=red> 1 max_reserves = </color>" + max_reserves );
            }

            //ベンチメンバー枠
            for (i = 0; i < subPlayerMax - subFriendPlayerAddNum; ++i) {
                if (i >= SUB_PLAYER_NUM) {
                    break;
                }

                if (max_reserves <= 0) {
                    break;
                }

                Debug.LogWarning("ベンチLoadSubPlayer " + i + subFriendPlayerAddNum);

                playerIdData data2 = new playerIdData();
                data2.id = i + subFriendPlayerAddNum;
                data2.PlayerID = tData.subPlayers[i];
                data2.friend = false;

                benchList.Add(data2);
                max_reserves--;
            }

            //定義
            int subPlayerNum = i;
            i = 0;

            int helperIndex = subFriendPlayerAddNum;
            int helperReserveNum = helpersCnt - subFriendPlayerAddNum;

            int ownedCount = GameStateManager.OwnedFootballerData.Value.Count;

            //所持選手 - 11人 = これだけマイサブがいるはず　（内訳 キーパー, フィールドプレイヤー10)
            int benchNum = ownedCount - 11;
            if (benchNum > SUB_PLAYER_NUM) {
                benchNum = SUB_PLAYER_NUM; //今現在ベンチは5人固定
            }

            Debug.Log("<color=red>max_reserves = </color>" + max_reserves);
            Debug.Log("<color=red>helperReserveNum = </color>" + helperReserveNum);
            Debug.Log("<color=red>benchNum = </color>" + benchNum);
            Debug.Log("<color=red>SUB_PLAYER_NUM = </color>" + SUB_PLAYER_NUM);

            // Same formula as the cup branch. Example: 10 subs plus reserves with 3 own subs
            // benched leaves 7, plus 0 extra helpers, plus (5 - 5) gives 7 reserves.
            reservesLength = max_reserves + helperReserveNum + (benchNum - SUB_PLAYER_NUM);

            Debug.Log("<color=red>reservesLength = </color>" + reservesLength);

            if (reservesLength < 0) {
                reservesLength = 0;
            }

            //選手の所持数がこれ以上だったら絞る
            int maxCnt = uData.max_footballer_cnt - FIELD_PLAYER_NUM - 1; //+1はキーパー
            Debug.Log("<color=red>uData.max_footballer_cnt = </color>" + uData.max_footballer_cnt);
            Debug.Log("<color=red>maxCnt = </color>" + maxCnt);
            if (maxCnt > 0 && reservesLength > maxCnt) {
                Debug.Log("<color=red>最大リザーブ数の制限maxCnt補正</color>");
                reservesLength = maxCnt;
            }

            //取り出す用
            int subPlayerIndex = subPlayerNum;
            //フレンドでもない場合の格納箱
            long playerID = -1;
            LegendHelper helperData = null;
            if (reservesLength > 0) {
                playerTeam.reserves = new GameObject[reservesLength];
                int reserveNum = 0;
                for (; i < reservesLength; ++i) { //人数分ループ
                    playerID = -1;
                    helperData = null;
                    if (helperReserveNum > 0) {
                        helperData = game.legend_helpers[helperIndex];
                        Debug.LogWarning("helperIndex > 0 " + helperIndex);
                    } else if (subFriendPlayerAddNum > 0) { //控えに行かなかった人
                        Debug.LogWarning("subPlayerIndex > 0 " + subPlayerIndex);


                        playerID = tData.subPlayers[subPlayerIndex];
                    }
                    else {
                        playerID = tData.reserves[reserveNum];
                    }
                    playerIdData _data = new playerIdData();
                    _data.PlayerID = playerID;
                    _data.legend_helperData = helperData;

                    reservesList.Add(_data);

                    if (helperReserveNum > 0) {
                        helperReserveNum--;
                        helperIndex++;
                    }
                    else if (subFriendPlayerAddNum > 0) {
                        subFriendPlayerAddNum--;
                        subPlayerIndex++;
                    }
                    else {
                        reserveNum++;
                    }
                }
            }
        } else {
            // Ordinary case: the five bench slots take subPlayers by index, where an id of 0 later
            // makes LoadSubPlayer skip the slot, and every reserve id goes to reservesList in
            // order.
            for (i = 0; i < SUB_PLAYER_NUM; ++i) {
                playerIdData _data = new playerIdData();
                _data.id = i;
                _data.PlayerID = tData.subPlayers[i];
                _data.friend = false;

                benchList.Add(_data);
            }

            reservesLength = tData.reserves.Length;

            i = 0;
            if ( reservesLength > 0 ) {
                for (; i < reservesLength; ++i) {
                    playerIdData _data = new playerIdData();
                    _data.PlayerID = tData.reserves[i];
                    _data.helperData = null;
                    _data.legend_helperData = null;
                    reservesList.Add(_data);
                }
            }
        }

        // ベンチ
        for (i = 0; i < SUB_PLAYER_NUM; ++i) {
            // Loads up to five bench entries. _data.id is the bench slot; for friend entries
            // LoadSubPlayer also uses it as the index into the match's helper list.
            if (i >= benchList.Count) {
                break;
            }
            playerIdData _data = benchList[i];
            if (_data == null) {
                break;
            }

            Debug.LogWarning("ベンチLoadSubPlayer " + i + _data.id);

            yield return StartCoroutine( LoadSubPlayer( _data.id, tData, uData, _data.PlayerID, _data.friend ) );
        }

        string flav = string.Empty;
        // Key prefix for the saved super-sub choices: CUP_ for cup matches and cup registration,
        // LEGEND_ for legend ones, none otherwise. The registration flags are checked last, so
        // they take precedence over the match type.
        if (game) {
            switch (game.matchType) {
                case TheGame.MatchType.RepresentationGame:
                    flav = "CUP_";
                    break;
                case TheGame.MatchType.LegendMission:
                    flav = "LEGEND_";
                    break;
            }
        }
        if (teamSignUp) {
            flav = "CUP_";
        }
        if (teamLegend) {
            flav = "LEGEND_";
        }

        i = 0;
        // Restores up to three super-sub ids from PlayerPrefs. A saved id is kept only if that
        // footballer is on the bench now; otherwise its key is deleted. For example, with 501 and
        // 777 saved and 777 no longer on the bench, 501 is added and the second key is deleted.
        long[] sub_long_ids = new long[SUB_PLAYER_NUM];
        foreach ( var sub in playerTeam.subPlayers ) {
            if ( sub != null ) {
                sub_long_ids[i++] = sub.GetComponent<Player>().NumberInTheClub;
            }
        }
        Debug.Log("<color=yellow>" + flav + "SUPERSUBPLAYER_LOAD!!</color>");
        for (i = 0; i < 3; i++) {
            string tmp = PlayerPrefs.GetString(flav + "SUPERSUBPLAYER_" + i);
            if (tmp != string.Empty && tmp != null) {
                var check = false;
                foreach ( var sub in sub_long_ids ) {
                    if ( sub == long.Parse( tmp ) ) {
                        check = true;
                        break;
                    }
                }
                if ( !check ) {
                    Debug.Log( "<color=white>Delete" + flav + "SUPERSUBPLAYER_" + i + " " + long.Parse( tmp ) + "</color>" );
                    PlayerPrefs.DeleteKey( flav + "SUPERSUBPLAYER_" + i );
                }
                else {
                    playerTeam.superSubPlayerIDs.Add(long.Parse(tmp));
                    Debug.Log("<color=white>" + flav + "SUPERSUBPLAYER_" + i + " " + long.Parse(tmp) + "</color>");
                }
            }
        }

        i = 0;
        // Copies rarity, level and position onto each reserve entry so that sorting and filtering
        // need no avatar. Cup and legend helper entries take their data from the helper; the
        // others take it from the owned-footballer table by PlayerID.
        if ( reservesLength > 0 ) {
            var dataList = new List<playerIdData>();
            List<int> idList = new List<int>();
            OwnedFootballerData pData = null;
            for ( ; i < reservesLength; ++i ) {
                playerIdData _data = reservesList[i];
                if (_data.helperData != null) {
                    pData = _data.helperData.user_footballer;
                } else if (_data.legend_helperData != null) {
                    pData = _data.legend_helperData.user_footballer;
                } else {
                    pData = GameStateManager.OwnedFootballerData.Value[_data.PlayerID];
                }
                _data.rarity_id = pData.commonData.rarity_id;
                _data.level = pData.level;
                _data.position_id = pData.commonData.position_id;
                dataList.Add( _data );
            }

            // The filter and sort object receives this list. Start later calls SetFootballerList
            // again with reservesList, whose entries are these same objects.
            footballerFilterAndSort.SetFootballerList( dataList );

            reservesListSorted = footballerFilterAndSort.GetProcessedFootballerList();

            i = 0;
            // The reserves array is reallocated to reservesLength empty slots; LoadReserve fills a
            // slot when a reserve's avatar is needed, using its index in the sorted list.
            playerTeam.reserves = new GameObject[reservesLength];
            for (; i < reservesLength; ++i) {
                if ( i >= reservesListSorted.Count ) {
                    break;
                }

                playerIdData _data = reservesListSorted[i];
                if ( _data == null ) {
                    break;
                }

                Debug.LogWarning( "リザーブ LoadReserves " + i + _data.PlayerID);
            }
        }

        // Roles are assigned from the selected formation before teamSetUp marks the side as ready.
        playerTeam.DefineTheRole(playerTeam.SelectedFormationID);
        teamSetUp = true;

        yield return true;

    }

    /// <summary>
    /// 対戦相手チームのロード
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadOpposingTeam () {
        Debug.Log("LoadOpposingTeam");
        int i = 0;

        // Name and formation come from the opponent's user data. The keeper and ten outfielders
        // are then built hidden, roles are assigned, and GiveTactialPoints applies the same bonus
        // and positioning steps the own side gets.
        opposingTeam.teamName = opposingTeam.teamSource.user.club_name;

        opposingTeam.SelectedFormationID = opposingTeam.teamSource.user_team.formation_id;

        Debug.Log("<color=cyan>opposingTeam.captainPlayerID" + opposingTeam.captainPlayerID + "</color>");
        Debug.Log("<color=cyan>opposingTeam.captainPlayerID" + opposingTeam.starPlayerID + "</color>");

        yield return StartCoroutine  ( LoadOpposingGoalKeeper ( opposingTeam.teamSource) );

        for (i = 0; i < FIELD_PLAYER_NUM; ++i) {
            yield return StartCoroutine( LoadOpposingFieldPlayer ( i, opposingTeam.teamSource ) );
        }

        opposingTeam.DefineTheRole(opposingTeam.SelectedFormationID);

        yield return StartCoroutine(GiveTactialPoints(opposingTeam));

        yield return true;
    }

    /// <summary>
    /// 対戦相手チームのロード
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadNPCTeam () {
        Debug.Log("LoadNPCTeam");
        int i = 0;

        // NPC sides keep whatever SelectedFormationID the opposing Team object already has; only
        // the name and the players come from npcTeamSource.
        opposingTeam.teamName = opposingTeam.npcTeamSource.name;

        yield return StartCoroutine( LoadNPCGoalKeeper( opposingTeam.npcTeamSource ) );

        for (i = 0; i < FIELD_PLAYER_NUM; ++i) {
            yield return StartCoroutine( LoadNPCFieldPlayer( i, opposingTeam.npcTeamSource ) );
        }

        opposingTeam.DefineTheRole( opposingTeam.SelectedFormationID );

        yield return StartCoroutine( GiveTactialPoints( opposingTeam ) );

        yield return true;
    }

    /// <summary>
    /// 対戦相手チームのロード
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadLegendTeam() {
        Debug.Log("<color=lime>LoadLegendTeam</color>");
        int i = 0;

        // Legend sides likewise keep the Team object's existing SelectedFormationID.
        opposingTeam.teamName = opposingTeam.legendSource.name;

        yield return StartCoroutine(LoadLegendGoalKeeper(opposingTeam.legendSource));

        for (i = 0; i < FIELD_PLAYER_NUM; ++i) {
            yield return StartCoroutine(LoadLegendFieldPlayer(i, opposingTeam.legendSource));
        }
        Debug.Log("<color=lime>opposingTeam.SelectedFormationID = </color>" + opposingTeam.SelectedFormationID);
        opposingTeam.DefineTheRole(opposingTeam.SelectedFormationID);

        yield return StartCoroutine(GiveTactialPoints(opposingTeam));

        yield return true;
    }

    private void SetupEnemyParam() {
        // Creates the opponent's stat labels and flags. ScoutingOpposingTeam calls it only while
        // enemylabelList is empty, so they are made once until ResetLabel clears them.
        if (opposingTeam != null) {
            SetLabelsOnEnemyPlayer(opposingTeam.goalKeeper);
            for (int i = 0; i < FIELD_PLAYER_NUM; i++) {
                SetLabelsOnEnemyPlayer(opposingTeam.fieldPlayers[i]);
            }
        }
    }

    /// <summary>
    /// キーパーのロード
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadGoalKeeper (TeamData tData, UserData uData) {

        long keeperID = tData.goalKeeper;

        // The keeper id indexes the owned-footballer table, and the avatar wears the user's keeper
        // kit.
        OwnedFootballerData keeperData = GameStateManager.OwnedFootballerData.Value[keeperID];

        PlayerAvatar.AvatarController player = CreateKeeperAvatar( keeperData, uData.keeper_uniform );

        yield return StartCoroutine( LoadGoalKeeperCommon( keeperData, player ) );
    }

    /// <summary>
    /// キーパーのロード 共通部分
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadGoalKeeperCommon( OwnedFootballerData keeperData, PlayerAvatar.AvatarController player ) {

        // Tag and layer are set before the GoalKeeper component is added. The keeper is registered
        // on playerTeam only after its parameters are copied, and the collider is added last,
        // before the keeper is shown.
        player.name = keeperData.commonData.name;
        player.gameObject.tag = GOALKEEPER_TAG;
        ChangeTargetLayer(player.gameObject.transform, GOALKEEPER_TAG);

        yield return StartCoroutine(SetScaleAndRotation(player.gameObject));

        GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
        yield return StartCoroutine(GetGoalKeeperPrameter(goalKeeper, keeperData));

        goalKeeper.hisTeam = playerTeam;

        playerTeam.goalKeeper = player.gameObject;

        yield return StartCoroutine(AddCollider(player.gameObject));

        goalKeeper.ShowOrHide( true );

        yield return true;
    }

    /// <summary>
    /// フィールドプレイヤーのロード
    /// ロードしつつ、各パラメータを設定しておく。
    /// </summary>
    /// <param name="index">何人目か</param>
    /// <returns></returns>
    private IEnumerator LoadFieldPlayer ( int index, TeamData tData, UserData uData ) {

        long playerID = tData.fieldPlayers[index];
        OwnedFootballerData pData = GameStateManager.OwnedFootballerData.Value[playerID];

        PlayerAvatar.AvatarController player = CreateFieldPlayerAvatar( index, pData, uData.field_uniform );

        yield return StartCoroutine( LoadFieldPlayerCommon( index, pData, player ) );
    }

    /// <summary>
    /// フィールドプレイヤーのロード 共通部分
    /// </summary>
    /// <param name="index">何人目か</param>
    /// <returns></returns>
    private IEnumerator LoadFieldPlayerCommon( int index, OwnedFootballerData pData, PlayerAvatar.AvatarController player ) {

        player.name = pData.commonData.name;
        player.gameObject.tag = FIELD_PLAYER_TAG;
        yield return StartCoroutine( SetScaleAndRotation( player.gameObject ) );

        ChangeTargetLayer(player.gameObject.transform, FIELD_PLAYER_TAG);

        FieldPlayer fieldPlayer = player.gameObject.AddComponent<FieldPlayer>();
        yield return StartCoroutine(GetFieldPlayerPrameter(fieldPlayer, pData));

        // positionID is the outfield slot; MoveToThePosition rewrites it each time it positions
        // the side.
        fieldPlayer.positionID = index;
        fieldPlayer.hisTeam = playerTeam;

        yield return StartCoroutine(AddCollider(player.gameObject));

        fieldPlayer.ShowOrHide( true );

        // The slot is registered as the last step, so fieldPlayers[index] is set only once the
        // player is complete.
        playerTeam.fieldPlayers[index] = player.gameObject;

        yield return true;
    }

    /// <summary>
    /// サブプレイヤーのロード
    /// ロードしつつ、各パラメータを設定しておく。
    /// </summary>
    /// <param name="index">何人目か</param>
    /// <returns></returns>
    private IEnumerator LoadSubPlayer(int index, TeamData tData, UserData uData, long playerID, bool friend = false) {
        // Friend slots take the helper at this bench index from cup_helpers or, in legend
        // missions, from legend_helpers; an index past the list ends the coroutine without filling
        // the slot. Own slots with id 0 are empty and also end it.
        CupHelper helperData = null;
        LegendHelper l_helperData = null;

        OwnedFootballerData pData = null;
        if (game != null
        && friend) {
            if (game.matchType == TheGame.MatchType.RepresentationGame) {
                if (game.cup_helpers == null || game.cup_helpers.Count <= index) {
                    yield break;
                }

                if (game.cup_helpers.Count > SUB_PLAYER_NUM) {
                    Debug.LogWarning("wrong helper " + game.cup_helpers.Count + "/" + SUB_PLAYER_NUM);
                }

                Debug.LogWarning("LoadSubPlayer " + index);

                helperData = game.cup_helpers[index];
                pData = helperData.user_footballer;
                playerID = pData.id;
            } else if (game.matchType == TheGame.MatchType.LegendMission) {
                if (game.legend_helpers == null || game.legend_helpers.Count <= index) {
                    yield break;
                }

                if (game.legend_helpers.Count > SUB_PLAYER_NUM) {
                    Debug.LogWarning("wrong helper " + game.legend_helpers.Count + "/" + SUB_PLAYER_NUM);
                }

                Debug.LogWarning("LoadSubPlayer " + index);

                l_helperData = game.legend_helpers[index];
                pData = l_helperData.user_footballer;
                playerID = pData.id;
            } else {
                // Any other match type with a friend slot reads cup_helpers.
                if (game.cup_helpers == null || game.cup_helpers.Count <= index) {
                    yield break;
                }

                if (game.cup_helpers.Count > SUB_PLAYER_NUM) {
                    Debug.LogWarning("wrong helper " + game.cup_helpers.Count + "/" + SUB_PLAYER_NUM);
                }

                Debug.LogWarning("LoadSubPlayer " + index);

                helperData = game.cup_helpers[index];
                pData = helperData.user_footballer;
                playerID = pData.id;
            }
        }
        else {
            if (playerID == 0) {
                yield break;
            }
            pData = GameStateManager.OwnedFootballerData.Value[playerID];
        }

        PlayerAvatar.AvatarController player;
        // The keeper or outfield component is chosen by the footballer's position, and positionID
        // becomes index + SUB_PLAYER_INDEX, so bench slot 0 is 10.
        if (pData.commonData.position_id == FootballerPositionType.GK) {
            player = CreateKeeperAvatar(pData, uData.keeper_uniform);
            player.gameObject.tag = GOALKEEPER_TAG;
            ChangeTargetLayer(player.gameObject.transform, GOALKEEPER_TAG);

            GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
            yield return StartCoroutine(GetGoalKeeperPrameter(goalKeeper, pData));
            goalKeeper.positionID = index + SUB_PLAYER_INDEX;
            goalKeeper.NumberInTheClub = playerID;
            goalKeeper.hisTeam = playerTeam;

            goalKeeper.helperData = helperData;
            goalKeeper.legend_helperData = l_helperData;
        } else {
            player = CreateFieldPlayerAvatar(index, pData, uData.field_uniform);
            player.gameObject.tag = FIELD_PLAYER_TAG;
            ChangeTargetLayer(player.gameObject.transform, FIELD_PLAYER_TAG);

            FieldPlayer fieldPlayer = player.gameObject.AddComponent<FieldPlayer>();
            yield return StartCoroutine(GetFieldPlayerPrameter(fieldPlayer, pData));

            fieldPlayer.positionID = index + SUB_PLAYER_INDEX;
            fieldPlayer.hisTeam = playerTeam;
            fieldPlayer.NumberInTheClub = playerID;

            fieldPlayer.helperData = helperData;
            fieldPlayer.legend_helperData = l_helperData;
        }

        player.name = pData.commonData.name;

        yield return StartCoroutine(SetScaleAndRotation(player.gameObject));

        yield return StartCoroutine(AddCollider(player.gameObject));

        PlayerShowOrHide(player.gameObject, true);

        playerTeam.subPlayers[index] = player.gameObject;

        yield return true;
    }

    /// <summary>
    /// 控え選手のロード
    /// ロードしつつ、各パラメータを設定しておく。
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadReserves( int index, TeamData tData, UserData uData, CupHelper helperData, LegendHelper l_helperData, long _playerID = -1 ) {

        long playerID = 0;
        OwnedFootballerData pData = null;
        if ( helperData != null ) {
            pData = helperData.user_footballer;
            playerID = pData.id;
        } else if ( l_helperData != null ) {
            pData = l_helperData.user_footballer;
            playerID = pData.id;
        } else if ( _playerID == -1 ) {
            playerID = tData.reserves[index];
            Debug.LogWarning( "LoadReserves:" + index + " " + playerID );
        } else {
            playerID = _playerID;
            Debug.LogWarning( "LoadReserves_option:" + index + " " + playerID );
        }


        if ( playerID == 0 ) {
            yield break;
        }

        if ( helperData == null && l_helperData == null ) {
            pData = GameStateManager.OwnedFootballerData.Value[playerID];
        }

        PlayerAvatar.AvatarController player;
        if ( pData.commonData.position_id == FootballerPositionType.GK ) {
            player = CreateKeeperAvatar( pData, uData.keeper_uniform, true );
            player.gameObject.tag = GOALKEEPER_TAG;
            ChangeTargetLayer( player.gameObject.transform, GOALKEEPER_TAG );

            GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
            yield return StartCoroutine( GetGoalKeeperPrameter( goalKeeper, pData ) );
            goalKeeper.positionID = index + RESERVER_INDEX;
            goalKeeper.NumberInTheClub = playerID;
            goalKeeper.hisTeam = playerTeam;
            goalKeeper.footballer_type = pData.footballer_type;

            goalKeeper.helperData = helperData;
            goalKeeper.legend_helperData = l_helperData;
        } else {
            player = CreateFieldPlayerAvatar( index, pData, uData.field_uniform, true );
            player.gameObject.tag = FIELD_PLAYER_TAG;
            ChangeTargetLayer( player.gameObject.transform, FIELD_PLAYER_TAG );

            FieldPlayer fieldPlayer = player.gameObject.AddComponent<FieldPlayer>();
            yield return StartCoroutine( GetFieldPlayerPrameter( fieldPlayer, pData ) );

            fieldPlayer.positionID = index + RESERVER_INDEX;
            fieldPlayer.hisTeam = playerTeam;
            fieldPlayer.NumberInTheClub = playerID;
            fieldPlayer.footballer_type = pData.footballer_type;

            fieldPlayer.helperData = helperData;
            fieldPlayer.legend_helperData = l_helperData;
        }

        player.name = pData.commonData.name;

        yield return StartCoroutine( SetScaleAndRotation( player.gameObject ) );

        yield return StartCoroutine( AddCollider( player.gameObject ) );

        PlayerShowOrHide( player.gameObject, false );

        playerTeam.reserves[index] = player.gameObject;

        yield return true;
    }

    /// <summary>
    /// Preview object reused by tempReserves; each call destroys the previous one, and
    /// ReadyForCutScene and ResetAnimationState destroy it as well.
    /// </summary>
    public GameObject tmpPlayer;
    private void tempReserves( int index, CupHelper helperData, LegendHelper l_helperData, long _playerID ) {
        // Builds a bare GameObject with only a FieldPlayer or GoalKeeper component filled from
        // footballer data, with no avatar, scale or collider. positionID is index +
        // RESERVER_INDEX, where index is the absolute sorted index. A zero id returns right after
        // the empty object is created.
        if (tmpPlayer != null) {
            Destroy(tmpPlayer);
        }
        tmpPlayer = new GameObject();

        long playerID = 0;
        OwnedFootballerData pData = null;
        if (helperData != null) {
            pData = helperData.user_footballer;
            playerID = pData.id;
        } else if (l_helperData != null) {
            pData = l_helperData.user_footballer;
            playerID = pData.id;
        } else  {
            playerID = _playerID;
        }

        if (playerID == 0) {
            return;
        }

        if (helperData == null && l_helperData == null) {
            pData = GameStateManager.OwnedFootballerData.Value[playerID];
        }

        if (pData.commonData.position_id == FootballerPositionType.GK) {
            tmpPlayer.gameObject.tag = GOALKEEPER_TAG;

            GoalKeeper goalKeeper = tmpPlayer.gameObject.AddComponent<GoalKeeper>();
            _GetGoalKeeperPrameter(goalKeeper, pData);
            goalKeeper.positionID = index + RESERVER_INDEX;
            goalKeeper.NumberInTheClub = playerID;
            goalKeeper.hisTeam = playerTeam;
            goalKeeper.footballer_type = pData.footballer_type;

            goalKeeper.helperData = helperData;
            goalKeeper.legend_helperData = l_helperData;
        } else {
            tmpPlayer.gameObject.tag = FIELD_PLAYER_TAG;

            FieldPlayer fieldPlayer = tmpPlayer.gameObject.AddComponent<FieldPlayer>();
            _GetFieldPlayerPrameter(fieldPlayer, pData);

            fieldPlayer.positionID = index + RESERVER_INDEX;
            fieldPlayer.hisTeam = playerTeam;
            fieldPlayer.NumberInTheClub = playerID;
            fieldPlayer.footballer_type = pData.footballer_type;

            fieldPlayer.helperData = helperData;
            fieldPlayer.legend_helperData = l_helperData;
        }
        
        tmpPlayer.name = pData.commonData.name;
    }

    public GameObject LoadReserve(int index) {
        // Builds the full avatar for the reserve at this index of reservesListSorted and stores it
        // in playerTeam.reserves at the same index. It uses the synchronous variants of the
        // parameter, scale and collider helpers, so it can return the finished object at once. A
        // zero id returns null.
        playerIdData _data = reservesListSorted[index];
        CupHelper helperData = _data.helperData;
        LegendHelper l_helperData = _data.legend_helperData;
        long _playerID = _data.PlayerID;
        OwnedFootballerData pData = null;

        UserData uData = GameStateManager.UserData.Value;

        PlayerAvatar.AvatarController player;
        long playerID = 0;
        if (helperData != null) {
            pData = helperData.user_footballer;
            playerID = pData.id;
        } else if (l_helperData != null) {
            pData = l_helperData.user_footballer;
            playerID = pData.id;
        } else {
            playerID = _playerID;
            Debug.LogWarning("LoadReserves_option:" + index + " " + playerID);
        }

        if (playerID == 0) {
            return null;
        }

        if (helperData == null && l_helperData == null) {
            pData = GameStateManager.OwnedFootballerData.Value[playerID];
        }

        if (pData.commonData.position_id == FootballerPositionType.GK) {
            // Reserve avatars are created through Create2 (_reserve = true) instead of Create.
            player = CreateKeeperAvatar(pData, uData.keeper_uniform, true);
            player.gameObject.tag = GOALKEEPER_TAG;
            ChangeTargetLayer(player.gameObject.transform, GOALKEEPER_TAG);

            GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
            _GetGoalKeeperPrameter(goalKeeper, pData);
            goalKeeper.positionID = index + RESERVER_INDEX;
            goalKeeper.NumberInTheClub = playerID;
            goalKeeper.hisTeam = playerTeam;
            goalKeeper.footballer_type = pData.footballer_type;

            goalKeeper.helperData = helperData;
            goalKeeper.legend_helperData = l_helperData;
        } else {
            player = CreateFieldPlayerAvatar(index, pData, uData.field_uniform, true);
            player.gameObject.tag = FIELD_PLAYER_TAG;
            ChangeTargetLayer(player.gameObject.transform, FIELD_PLAYER_TAG);

            FieldPlayer fieldPlayer = player.gameObject.AddComponent<FieldPlayer>();
            _GetFieldPlayerPrameter(fieldPlayer, pData);

            fieldPlayer.positionID = index + RESERVER_INDEX;
            fieldPlayer.hisTeam = playerTeam;
            fieldPlayer.NumberInTheClub = playerID;
            fieldPlayer.footballer_type = pData.footballer_type;

            fieldPlayer.helperData = helperData;
            fieldPlayer.legend_helperData = l_helperData;
        }

        player.name = pData.commonData.name;

        _SetScaleAndRotation(player.gameObject);

        _AddCollider(player.gameObject);

        PlayerShowOrHide(player.gameObject, true);

        playerTeam.reserves[index] = player.gameObject;

        return player.gameObject;
    }

    /// <summary>
    /// 対戦相手のGKのロード
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadOpposingGoalKeeper( OpponentData oData ) {

        // Opponent keepers come from the opponent's own footballer table and kit, and stay hidden
        // until scouting shows them.
        long keeperID = oData.user_team.goalKeeper;

        OwnedFootballerData keeperData = oData.userFootballers[keeperID];

        PlayerAvatar.AvatarController player = CreateKeeperAvatar(keeperData, oData.user.keeper_uniform);
        player.name = keeperData.commonData.name;
        player.gameObject.tag = GOALKEEPER_TAG;
        ChangeTargetLayer(player.gameObject.transform, GOALKEEPER_TAG);

        yield return StartCoroutine(SetScaleAndRotation(player.gameObject));
        
        GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
        yield return StartCoroutine(GetGoalKeeperPrameter(goalKeeper, keeperData));

        goalKeeper.hisTeam = opposingTeam;

        opposingTeam.goalKeeper = player.gameObject;

        yield return StartCoroutine(AddCollider(player.gameObject));

        goalKeeper.ShowOrHide( false );

        yield return true;
    }

    /// <summary>
    /// 対戦相手のフィールドプレイヤーのロード
    /// </summary>
    /// <param name="index">何人目か</param>
    /// <returns></returns>
    private IEnumerator LoadOpposingFieldPlayer( int index, OpponentData oData ) {

        long playerID = oData.user_team.fieldPlayers[index];

        OwnedFootballerData pData = oData.userFootballers[playerID];

        UniformAvatarInfomation opponentUniform = oData.user.field_uniform;

        Debug.Log("LoadOpposingFieldPlayer---------------------------------------------------------");
        // Kit clash: when the opponent's shirt colour equals ours, the opponent switches to the
        // away shirt and pants. White becomes black and any other colour becomes white, with
        // number_id 0. For example, if both teams wear red, the opponent gets a white away kit.
        if (opponentUniform.shirt_color_id == playerTeamUniform.shirt_color_id) {
            opponentUniform.shirt_id = AvatarDefine.AWAY_UNIFORM_FIELD_SHIRT;
            opponentUniform.pants_id = AvatarDefine.AWAY_UNIFORM_PANTS;

            if (opponentUniform.shirt_color_id == (int)PlayerColor.Colour.kWhite) { // White
                Debug.Log("White");
                opponentUniform.shirt_color_id = (int)PlayerColor.Colour.kBlack;
                opponentUniform.pants_color_id = (int)PlayerColor.Colour.kBlack;
                opponentUniform.number_id = 0;
            } else { // Black
                Debug.Log("Black");
                opponentUniform.shirt_color_id = (int)PlayerColor.Colour.kWhite;
                opponentUniform.pants_color_id = (int)PlayerColor.Colour.kWhite;
                opponentUniform.number_id = 0;
            }
        }
        Debug.Log("---------------------------------------------------------");

        PlayerAvatar.AvatarController player = CreateFieldPlayerAvatar(index, pData, opponentUniform);
        player.name = pData.commonData.name;
        player.gameObject.tag = FIELD_PLAYER_TAG;
        yield return StartCoroutine(SetScaleAndRotation(player.gameObject));

        ChangeTargetLayer(player.gameObject.transform, FIELD_PLAYER_TAG);

        FieldPlayer fieldPlayer = player.gameObject.AddComponent<FieldPlayer>();
        yield return StartCoroutine(GetFieldPlayerPrameter(fieldPlayer, pData));

        fieldPlayer.positionID = index;
        fieldPlayer.hisTeam = opposingTeam;

        opposingTeam.fieldPlayers[index] = player.gameObject;

        yield return StartCoroutine(AddCollider(player.gameObject));

        fieldPlayer.ShowOrHide( false );

        yield return true;
    }

    ///<summary>
    ///コンピュータのGKのロード
    ///</summary>
    ///<returns>IEnumerator</returns>
    private IEnumerator LoadNPCGoalKeeper( NpcClubData npcClub ) {
        // NPC keepers come from the NPC footballer table, and CreateNPCKeeperAvatar sets the
        // keeper avatar type on the kit.
        int keeperID = npcClub.npc_footballer_id_keeper;

        NpcFootballerData npc = NpcFootballerDataManager.Get( keeperID );

        AvatarController player = CreateNPCKeeperAvatar( npc, npcClub.keeper_uniform );
        player.name = npc.name;
        player.gameObject.tag = GOALKEEPER_TAG;

        yield return StartCoroutine( SetScaleAndRotation( player.gameObject ) );

        ChangeTargetLayer(player.gameObject.transform, GOALKEEPER_TAG);

        GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
        yield return StartCoroutine( GetNPCKeeperPrameter( goalKeeper, npc ) );

        goalKeeper.hisTeam = opposingTeam;

        opposingTeam.goalKeeper = player.gameObject;

        yield return StartCoroutine( AddCollider( player.gameObject ) );

        // Opponents start hidden; ScoutingOpposingTeam shows them.
        goalKeeper.ShowOrHide( false );

        yield return true;
    }

    ///<summary>
    ///コンピュータのフィールプレイヤーのロード
    ///</summary>
    ///<param name="index">何人目か</param>
    ///<returns>IEnumerator</returns>
    private IEnumerator LoadNPCFieldPlayer( int index, NpcClubData npcData ) {

        int playerID = 0;
        // Index 0 to 9 selects npc_footballer_id1 to id10; any other index leaves playerID at 0.
        switch ( index ) {
            case 0:
                playerID = npcData.npc_footballer_id1;
                break;
            case 1:
                playerID = npcData.npc_footballer_id2;
                break;
            case 2:
                playerID = npcData.npc_footballer_id3;
                break;
            case 3:
                playerID = npcData.npc_footballer_id4;
                break;
            case 4:
                playerID = npcData.npc_footballer_id5;
                break;
            case 5:
                playerID = npcData.npc_footballer_id6;
                break;
            case 6:
                playerID = npcData.npc_footballer_id7;
                break;
            case 7:
                playerID = npcData.npc_footballer_id8;
                break;
            case 8:
                playerID = npcData.npc_footballer_id9;
                break;
            case 9:
                playerID = npcData.npc_footballer_id10;
                break;
        }

        NpcFootballerData npc = NpcFootballerDataManager.Get( playerID );

        UniformAvatarInfomation npcUniform = npcData.field_uniform;
        Debug.Log("LoadNPCFieldPlayer---------------------------------------------------------");
        // Same kit-clash rule as in LoadOpposingFieldPlayer.
        if (npcUniform.shirt_color_id == playerTeamUniform.shirt_color_id) {
            npcUniform.shirt_id = AvatarDefine.AWAY_UNIFORM_FIELD_SHIRT;
            npcUniform.pants_id = AvatarDefine.AWAY_UNIFORM_PANTS;

            if ( npcUniform.shirt_color_id == (int)PlayerColor.Colour.kWhite ) { // White
                Debug.Log("White");
                npcUniform.shirt_color_id = (int)PlayerColor.Colour.kBlack;
                npcUniform.pants_color_id = (int)PlayerColor.Colour.kBlack;
                npcUniform.number_id = 0;
            } else { // Black
                Debug.Log("Black");
                npcUniform.shirt_color_id = (int)PlayerColor.Colour.kWhite;
                npcUniform.pants_color_id = (int)PlayerColor.Colour.kWhite;
                npcUniform.number_id = 0;
            }
        }
        Debug.Log("---------------------------------------------------------");

        AvatarController player = CreateNPCAvatar( index, npc, npcUniform );
        player.name = npc.name;
        player.gameObject.tag = FIELD_PLAYER_TAG;
        yield return StartCoroutine( SetScaleAndRotation( player.gameObject ) );

        ChangeTargetLayer(player.gameObject.transform, FIELD_PLAYER_TAG);

        FieldPlayer fieldPlayer = player.gameObject.AddComponent<FieldPlayer>();
        yield return StartCoroutine( GetNPCFieldPlayerPrameter( fieldPlayer, npc ) );

        fieldPlayer.positionID = index;
        fieldPlayer.hisTeam = opposingTeam;

        opposingTeam.fieldPlayers[index] = player.gameObject;

        yield return StartCoroutine( AddCollider( player.gameObject ) );

        fieldPlayer.ShowOrHide( false );

        yield return true;
    }

    ///<summary>
    ///レジェンドのGKのロード
    ///</summary>
    ///<returns>IEnumerator</returns>
    private IEnumerator LoadLegendGoalKeeper( LegendClubData legendClub ) {
        // Legend players come from the PC footballer table and are hidden until scouting.
        int keeperID = legendClub.footballer_id_keeper;

        PcFootballerData keepaerData = PcFootballerDataManager.Get( keeperID );

        AvatarController player = CreateLegendKeeperAvatar( keepaerData, legendClub.keeper_uniform, opponentKeeperBodyTextures );
        player.name = keepaerData.name;
        player.gameObject.tag = GOALKEEPER_TAG;

        yield return StartCoroutine( SetScaleAndRotation( player.gameObject ) );

        ChangeTargetLayer(player.gameObject.transform, GOALKEEPER_TAG);

        GoalKeeper goalKeeper = player.gameObject.AddComponent<GoalKeeper>();
        yield return StartCoroutine(GetLegendKeeperPrameter( goalKeeper, keepaerData ) );

        goalKeeper.hisTeam = opposingTeam;

        opposingTeam.goalKeeper = player.gameObject;

        yield return StartCoroutine( AddCollider( player.gameObject ) );

        goalKeeper.ShowOrHide( false );

        yield return true;
    }

    ///<summary>
    ///レジェンドのFPのロード
    ///</summary>  
    ///<param name="index">何人目か</param>
    ///<returns>IEnumerator</returns>
    private IEnumerator LoadLegendFieldPlayer( int index, LegendClubData legendClub ) {
        
        int playerID = 0;
        // Index 0 to 9 selects footballer_id1 to id10; any other index leaves playerID at 0.
        switch (index) {
            case 0:
                playerID = legendClub.footballer_id1;
                break;
            case 1:
                playerID = legendClub.footballer_id2;
                break;
            case 2:
                playerID = legendClub.footballer_id3;
                break;
            case 3:
                playerID = legendClub.footballer_id4;
                break;
            case 4:
                playerID = legendClub.footballer_id5;
                break;
            case 5:
                playerID = legendClub.footballer_id6;
                break;
            case 6:
                playerID = legendClub.footballer_id7;
                break;
            case 7:
                playerID = legendClub.footballer_id8;
                break;
            case 8:
                playerID = legendClub.footballer_id9;
                break;
            case 9:
                playerID = legendClub.footballer_id10;
                break;
        }

        PcFootballerData playerData = PcFootballerDataManager.Get(playerID);

        UniformAvatarInfomation npcUniform = legendClub.field_uniform;
        Debug.Log("LoadLegendFieldPlayer---------------------------------------------------------");
        if (npcUniform.shirt_color_id == playerTeamUniform.shirt_color_id) {
            npcUniform.shirt_id = AvatarDefine.AWAY_UNIFORM_FIELD_SHIRT;
            npcUniform.pants_id = AvatarDefine.AWAY_UNIFORM_PANTS;

            if (npcUniform.shirt_color_id == (int)PlayerColor.Colour.kWhite) { // White
                Debug.Log("White");
                npcUniform.shirt_color_id = (int)PlayerColor.Colour.kBlack;
                npcUniform.pants_color_id = (int)PlayerColor.Colour.kBlack;
                npcUniform.number_id = 0;
            } else { // Black
                Debug.Log("Black");
                npcUniform.shirt_color_id = (int)PlayerColor.Colour.kWhite;
                npcUniform.pants_color_id = (int)PlayerColor.Colour.kWhite;
                npcUniform.number_id = 0;
            }
        }
        Debug.Log("---------------------------------------------------------");

        AvatarController player = CreateLegendAvatar(index, playerData, npcUniform, opponentFieldBodyTextures );
        player.name = playerData.name;
        player.gameObject.tag = FIELD_PLAYER_TAG;
        yield return StartCoroutine(SetScaleAndRotation(player.gameObject));

        ChangeTargetLayer(player.gameObject.transform, FIELD_PLAYER_TAG);

        FieldPlayer fieldPlayer = player.gameObject.AddComponent<FieldPlayer>();
        yield return StartCoroutine(GetLegendFieldPlayerPrameter(fieldPlayer, playerData, index));

        fieldPlayer.positionID = index;
        fieldPlayer.hisTeam = opposingTeam;

        opposingTeam.fieldPlayers[index] = player.gameObject;

        yield return StartCoroutine(AddCollider(player.gameObject));

        fieldPlayer.ShowOrHide(false);

        yield return true;
    }
    
    /// <summary>
    /// プレイヤーのパラメータを取得して設定する。
    /// </summary>
    /// <param name="player"></param>
    /// <returns></returns>
    private IEnumerator GetFieldPlayerPrameter ( FieldPlayer player, OwnedFootballerData data ) {
        // Copies an owned footballer's data into a FieldPlayer. Note the mapping: finish goes to
        // Agility and strategy to Tactics. Up to three skills are copied, skipping slots whose id
        // is 0 or less, and legend is set only for Pc footballers that have pcData.
        player.Name = data.commonData.name;
        player.PlayingYear = data.commonData.playing_year;
        player.ParentFootballerID = data.commonData.parent_footballer_id;
        player.NumberInTheClub = data.id;
        // ポジション
        player.positionCategory = (int)data.commonData.position_id;
        
        player.ShotPower = data.dynamicData.kick;
        player.Header = data.dynamicData.heading;
        player.Agility = data.dynamicData.finish;
        player.Assist = data.dynamicData.assist;
        player.Control = data.dynamicData.control;
        player.Defense = data.dynamicData.defense;
        player.Tactics = data.dynamicData.strategy;
        player.Speed = data.dynamicData.speed;
        player.Toughness = data.dynamicData.toughness;
        player.Stamina = data.dynamicData.stamina;

        player.AllocatablePt = data.bonus_point;
        player.MaxLevel = data.levelMax;
        player.CurrentLevel = data.level;
        player.NeededEXP = data.levelData.experience;
        player.CurrentEXP = data.level_experience;

        player.ownedAbilities = data.GetAbilities();

        player.commonAbilities = data.commonData.GetAbilities();

        int skillID = 0;
        // 優先度の高い順に３つチェックしてthis.ownedSkillに代入していく。
        skillID = data.skill_id1;
        if (skillID > 0) {
            CopySkillData(0, player, skillID);
        }
        skillID = data.skill_id2;
        if (skillID > 0) {
            CopySkillData(1, player, skillID);
        }
        skillID = data.skill_id3;
        if (skillID > 0) {
            CopySkillData(2, player, skillID);
        }

        // rarityCount receives the id of the rarity record looked up by rarity_id.
        RarityData rarity = RarityDataManager.Get ( data.commonData.rarity_id );
        player.rarityCount = rarity.id;

        player.nationalityID = data.commonData.nationality_id;

        player.footballer_type = data.footballer_type;
        player.id = data.footballer_id;
		if (player.footballer_type == OwnedFootballerType.Pc) {
            var pcFData = data.pcData;
            if (pcFData != null) {
                player.legend = pcFData.legend;
            }
		}

        yield return true;
    }

    /// <summary>
    /// Synchronous twin of GetFieldPlayerPrameter, used by tempReserves and LoadReserve. It also
    /// stores PlayerPower, computed from the stats just set, so that line must stay after them.
    /// </summary>
    private void _GetFieldPlayerPrameter(FieldPlayer player, OwnedFootballerData data) {
        player.Name = data.commonData.name;
        player.PlayingYear = data.commonData.playing_year;
        player.ParentFootballerID = data.commonData.parent_footballer_id;
        player.NumberInTheClub = data.id;
        // ポジション
        player.positionCategory = (int)data.commonData.position_id;

        player.ShotPower = data.dynamicData.kick;
        player.Header = data.dynamicData.heading;
        player.Agility = data.dynamicData.finish;
        player.Assist = data.dynamicData.assist;
        player.Control = data.dynamicData.control;
        player.Defense = data.dynamicData.defense;
        player.Tactics = data.dynamicData.strategy;
        player.Speed = data.dynamicData.speed;
        player.Toughness = data.dynamicData.toughness;
        player.Stamina = data.dynamicData.stamina;

        player.AllocatablePt = data.bonus_point;
        player.MaxLevel = data.levelMax;
        player.CurrentLevel = data.level;
        player.NeededEXP = data.levelData.experience;
        player.CurrentEXP = data.level_experience;
        player.PlayerPower = player.getPlayerPower();
        player.ownedAbilities = data.GetAbilities();

        player.commonAbilities = data.commonData.GetAbilities();

        int skillID = 0;
        // 優先度の高い順に３つチェックしてthis.ownedSkillに代入していく。
        skillID = data.skill_id1;
        if (skillID > 0) {
            CopySkillData(0, player, skillID);
        }
        skillID = data.skill_id2;
        if (skillID > 0) {
            CopySkillData(1, player, skillID);
        }
        skillID = data.skill_id3;
        if (skillID > 0) {
            CopySkillData(2, player, skillID);
        }

        RarityData rarity = RarityDataManager.Get(data.commonData.rarity_id);
        player.rarityCount = rarity.id;

        player.nationalityID = data.commonData.nationality_id;

        player.footballer_type = data.footballer_type;
        player.id = data.footballer_id;
        if (player.footballer_type == OwnedFootballerType.Pc) {
            var pcFData = data.pcData;
            if (pcFData != null) {
                player.legend = pcFData.legend;
            }
        }
    }

    /// <summary>
    /// Keeper version: jump, defense, saving, toughness and stamina take the place of the outfield
    /// stats; the rest matches GetFieldPlayerPrameter.
    /// </summary>
    private IEnumerator GetGoalKeeperPrameter ( GoalKeeper player, OwnedFootballerData data ) {
        player.Name = data.commonData.name;
        player.PlayingYear = data.commonData.playing_year;
        player.ParentFootballerID = data.commonData.parent_footballer_id;
        player.NumberInTheClub = data.id;
        // ポジション
        player.positionCategory = (int)data.commonData.position_id;

        player.Jump = data.dynamicData.jump;
        player.Defense = data.dynamicData.defense;
        player.Saving = data.dynamicData.saving;
        player.Toughness = data.dynamicData.toughness;
        player.Stamina = data.dynamicData.stamina;

        player.AllocatablePt = data.bonus_point;
        player.MaxLevel = data.levelMax;
        player.CurrentLevel = data.level;
        player.NeededEXP = data.levelData.experience;
        player.CurrentEXP = data.level_experience;

        player.ownedAbilities = data.GetAbilities();

        player.commonAbilities = data.commonData.GetAbilities();

        int skillID = 0;
        // 優先度の高い順に３つチェックしてthis.ownedSkillに代入していく。
        skillID = data.skill_id1;
        if (skillID > 0) {
            CopySkillData(0, player, skillID);
        }
        skillID = data.skill_id2;
        if (skillID > 0) {
            CopySkillData(1, player, skillID);
        }
        skillID = data.skill_id3;
        if (skillID > 0) {
            CopySkillData(2, player, skillID);
        }

        RarityData rarity = RarityDataManager.Get ( data.commonData.rarity_id );
        player.rarityCount = rarity.id;

        player.nationalityID = data.commonData.nationality_id;

        player.footballer_type = data.footballer_type;
        player.id = data.footballer_id;
        if (player.footballer_type == OwnedFootballerType.Pc) {
            var pcFData = data.pcData;
            if (pcFData != null) {
                player.legend = pcFData.legend;
            }
        }

        yield return true;
    }

    /// <summary>
    /// Synchronous twin of GetGoalKeeperPrameter, used by the reserve paths.
    /// </summary>
    private void _GetGoalKeeperPrameter(GoalKeeper player, OwnedFootballerData data) {
        player.Name = data.commonData.name;
        player.PlayingYear = data.commonData.playing_year;
        player.ParentFootballerID = data.commonData.parent_footballer_id;
        player.NumberInTheClub = data.id;
        // ポジション
        player.positionCategory = (int)data.commonData.position_id;

        player.Jump = data.dynamicData.jump;
        player.Defense = data.dynamicData.defense;
        player.Saving = data.dynamicData.saving;
        player.Toughness = data.dynamicData.toughness;
        player.Stamina = data.dynamicData.stamina;

        player.AllocatablePt = data.bonus_point;
        player.MaxLevel = data.levelMax;
        player.CurrentLevel = data.level;
        player.NeededEXP = data.levelData.experience;
        player.CurrentEXP = data.level_experience;

        player.ownedAbilities = data.GetAbilities();

        player.commonAbilities = data.commonData.GetAbilities();

        int skillID = 0;
        // 優先度の高い順に３つチェックしてthis.ownedSkillに代入していく。
        skillID = data.skill_id1;
        if (skillID > 0) {
            CopySkillData(0, player, skillID);
        }
        skillID = data.skill_id2;
        if (skillID > 0) {
            CopySkillData(1, player, skillID);
        }
        skillID = data.skill_id3;
        if (skillID > 0) {
            CopySkillData(2, player, skillID);
        }

        RarityData rarity = RarityDataManager.Get(data.commonData.rarity_id);
        player.rarityCount = rarity.id;

        player.nationalityID = data.commonData.nationality_id;

        player.footballer_type = data.footballer_type;
        player.id = data.footballer_id;
        if (player.footballer_type == OwnedFootballerType.Pc) {
            var pcFData = data.pcData;
            if (pcFData != null) {
                player.legend = pcFData.legend;
            }
        }
    }

    private IEnumerator GetNPCFieldPlayerPrameter( FieldPlayer player, NpcFootballerData data ) {
        player.Name = data.name;
        player.PlayingYear = data.playing_year;
        player.ParentFootballerID = data.parent_footballer_id;
        player.NumberInTheClub = data.id;
        // npcID and NumberInTheClub both take the NPC id.
        player.npcID = data.id;
        // ポジション
        player.positionCategory = (int)data.position_id;

        player.ShotPower = data.kick;
        player.Header = data.heading;
        player.Agility = data.finish;
        player.Assist = data.assist;
        player.Control = data.control;
        player.Defense = data.defense;
        player.Tactics = data.strategy;
        player.Speed = data.speed;
        player.Toughness = data.toughness;
        player.Stamina = data.stamina;

        player.CurrentLevel = data.level;

        // NPCs have no owned abilities, so a single 0 entry is stored.
        player.ownedAbilities = new int[1] { 0 };

        player.commonAbilities = data.GetAbilities();

        int skillID = 0;
        // 優先度の高い順に３つチェックしてthis.ownedSkillに代入していく。
        skillID = data.skill_id1;
        if (skillID > 0) {
            CopySkillData(0, player, skillID);
        }
        skillID = data.skill_id2;
        if (skillID > 0) {
            CopySkillData(1, player, skillID);
        }
        skillID = data.skill_id3;
        if (skillID > 0) {
            CopySkillData(2, player, skillID);
        }

        RarityData rarity = RarityDataManager.Get ( data.rarity_id );
        player.rarityCount = rarity.id;

        player.nationalityID = data.nationality_id;

        // Reads game.league_id, so a TheGame must exist, as it does in the match scenes where
        // opponents are loaded. Above LEAGUE_LEVEL_THRESHOLD the stats get the league boost.
        if (game.league_id > LEAGUE_LEVEL_THRESHOLD) {
            yield return StartCoroutine(PowerUpFieldPlayerByLeagueLevel(player, game.league_id));
        }

        yield return true;
    }

    /// <summary>
    /// リーグレベル対応
    /// </summary>
    private IEnumerator PowerUpFieldPlayerByLeagueLevel(FieldPlayer player, int leaguLevel) {
        Debug.LogWarning("League Level = " + leaguLevel + " Field Player Power Up");

        // bonus = (league - 15) * 2, added to all ten stats. Example: league 18 gives 6 per stat,
        // 60 in all.
        int bonus = leaguLevel - LEAGUE_LEVEL_THRESHOLD;
        bonus *= 2; // まずは各パラメータ全部にボーナスかけてみる

        player.ShotPower += bonus;
        player.Header += bonus;
        player.Agility += bonus;
        player.Assist += bonus;
        player.Control += bonus;
        player.Defense += bonus;
        player.Tactics += bonus;
        player.Speed += bonus;
        player.Toughness += bonus;
        player.Stamina += bonus;

        yield return true;
    }

    /// <summary>
    /// NPC keeper version of GetNPCFieldPlayerPrameter, using the keeper boost.
    /// </summary>
    private IEnumerator GetNPCKeeperPrameter( GoalKeeper player, NpcFootballerData data ) {
        player.Name = data.name;
        player.PlayingYear = data.playing_year;
        player.ParentFootballerID = data.parent_footballer_id;
        player.NumberInTheClub = data.id;
        player.npcID = data.id;
        // ポジション
        player.positionCategory = (int)data.position_id;

        player.Jump = data.jump;
        player.Defense = data.defense;
        player.Saving = data.saving;
        player.Toughness = data.toughness;
        player.Stamina = data.stamina;

        player.CurrentLevel = data.level;

        player.ownedAbilities = new int[1] { 0 };

        player.commonAbilities = data.GetAbilities();

        int skillID = 0;
        // 優先度の高い順に３つチェックしてthis.ownedSkillに代入していく。
        skillID = data.skill_id1;
        if (skillID > 0) {
            CopySkillData(0, player, skillID);
        }
        skillID = data.skill_id2;
        if (skillID > 0) {
            CopySkillData(1, player, skillID);
        }
        skillID = data.skill_id3;
        if (skillID > 0) {
            CopySkillData(2, player, skillID);
        }

        RarityData rarity = RarityDataManager.Get ( data.rarity_id );
        player.rarityCount = rarity.id;

        player.nationalityID = data.nationality_id;

        if (game.league_id > LEAGUE_LEVEL_THRESHOLD) {
            yield return StartCoroutine(PowerUpKeeperByLeagueLevel(player, game.league_id));
        }

        yield return true;
    }

    /// <summary>
    /// リーグレベル対応
    /// </summary>
    private IEnumerator PowerUpKeeperByLeagueLevel(GoalKeeper player, int leaguLevel) {
        Debug.LogWarning("League Level = " + leaguLevel + " Goal Keeper Power Up");

        // bonus = (league - 15) * 4, added to each of the five keeper stats. Example: league 18
        // gives 12 per stat, 60 in all.
        int bonus = leaguLevel - LEAGUE_LEVEL_THRESHOLD;
        bonus *= 4; // まずは各パラメータ全部にボーナスかけてみる

        player.Jump += bonus;
        player.Defense += bonus;
        player.Saving += bonus;
        player.Toughness += bonus;
        player.Stamina += bonus;

        yield return true;
    }

    ///<summary>
    ///レジェンドのGKのパラメーター取得、設定
    ///</summary>
    ///<returns>IEnumerator</returns>
    private IEnumerator GetLegendKeeperPrameter( GoalKeeper player, PcFootballerData data) {
        player.Name = data.name;
        player.PlayingYear = data.playing_year;
        player.ParentFootballerID = data.parent_footballer_id;
        player.NumberInTheClub = data.id;
        player.npcID = data.id;
        // ポジション
        player.positionCategory = (int)data.position_id;

        // The raw legend stats are set first and then replaced by stat minus or plus the matching
        // offset from LegendInfo.GK_Param, indexed as ParramTypeGK; offsets are subtracted when
        // plus_minus is true. Example: jump 70 with offset 5 gives 65 when plus_minus holds, 75
        // otherwise. The league boost is added afterwards.
        LegendInfo pInfo = GameStateManager.LegendInfo.Value;

        player.Jump = data.jump;
        player.Defense = data.defense;
        player.Saving = data.saving;
        player.Toughness = data.toughness;
        player.Stamina = data.stamina;

        //legend
        if (pInfo.plus_minus) {
            Debug.Log("<color=lime>Minus</color>");
            player.Jump = data.jump - pInfo.GK_Param.param[0];
            player.Defense = data.defense - pInfo.GK_Param.param[4];
            player.Saving = data.saving - pInfo.GK_Param.param[2];
            player.Toughness = data.toughness - pInfo.GK_Param.param[1];
            player.Stamina = data.stamina - pInfo.GK_Param.param[3];
        } else {
            Debug.Log("<color=lime>Plus</color>");
            player.Jump = data.jump + pInfo.GK_Param.param[0];
            player.Defense = data.defense + pInfo.GK_Param.param[4];
            player.Saving = data.saving + pInfo.GK_Param.param[2];
            player.Toughness = data.toughness + pInfo.GK_Param.param[1];
            player.Stamina = data.stamina + pInfo.GK_Param.param[3];
        }

        // Legend players are set to level 1.
        player.CurrentLevel = 1;

        int skillID = 0;
        // 優先度の高い順に３つチェックしてthis.ownedSkillに代入していく。
        skillID = data.skill_id1;
        if (skillID > 0) {
            CopySkillData(0, player, skillID);
        }
        skillID = data.skill_id2;
        if (skillID > 0) {
            CopySkillData(1, player, skillID);
        }
        skillID = data.skill_id3;
        if (skillID > 0) {
            CopySkillData(2, player, skillID);
        }

        RarityData rarity = RarityDataManager.Get ( data.rarity_id );
        player.rarityCount = rarity.id;

        player.nationalityID = data.nationality_id;

        if (game.league_id > LEAGUE_LEVEL_THRESHOLD) {
            yield return StartCoroutine(PowerUpKeeperByLeagueLevel(player, game.league_id));
        }

        yield return true;
    }

    ///<summary>
    ///レジェンドのFPのパラメーター取得、設定
    ///</summary>
    ///<returns>IEnumerator</returns>
    private IEnumerator GetLegendFieldPlayerPrameter(FieldPlayer player, PcFootballerData data, int _index) {
        player.Name = data.name;
        player.PlayingYear = data.playing_year;
        player.ParentFootballerID = data.parent_footballer_id;
        player.NumberInTheClub = data.id;
        player.npcID = data.id;
        // ポジション
        player.positionCategory = (int)data.position_id;

        LegendInfo pInfo = GameStateManager.LegendInfo.Value;
        // The slot index is clamped to 0..9 to pick this player's offsets from FP_Param, and an
        // empty FP_Param leaves the raw stats. Offsets are subtracted when plus_minus is true and
        // added otherwise; the kick to defense offsets are indexed as ParramType.
        int index_buf = 0;
        index_buf = _index;
        if(index_buf < 0) {
            index_buf = 0;
        }
        if(index_buf > 9) {
            index_buf = 9;
        }
        Debug.Log("<color=lime>pInfo.FP_Param.Count = </color>" + pInfo.FP_Param.Count);
        if(pInfo.FP_Param.Count > 0) {
            if(pInfo.plus_minus) {
                Debug.Log("<color=lime>Minus</color>");
                player.ShotPower = data.kick - pInfo.FP_Param[index_buf].param[0];
                player.Header = data.heading - pInfo.FP_Param[index_buf].param[1];
                player.Agility = data.finish - pInfo.FP_Param[index_buf].param[4];
                player.Assist = data.assist - pInfo.FP_Param[index_buf].param[5];
                player.Control = data.control - pInfo.FP_Param[index_buf].param[6];
                player.Defense = data.defense - pInfo.FP_Param[index_buf].param[7];
                player.Tactics = data.strategy - pInfo.FP_Param[index_buf].param[8];
                player.Speed = data.speed - pInfo.FP_Param[index_buf].param[2];
                player.Toughness = data.toughness - pInfo.FP_Param[index_buf].param[3];
                player.Stamina = data.stamina - pInfo.FP_Param[index_buf].param[8];
            } else {
                Debug.Log("<color=lime>Plus</color>");
                player.ShotPower = data.kick + pInfo.FP_Param[index_buf].param[0];
                player.Header = data.heading + pInfo.FP_Param[index_buf].param[1];
                player.Agility = data.finish + pInfo.FP_Param[index_buf].param[4];
                player.Assist = data.assist + pInfo.FP_Param[index_buf].param[5];
                player.Control = data.control + pInfo.FP_Param[index_buf].param[6];
                player.Defense = data.defense + pInfo.FP_Param[index_buf].param[7];
                player.Tactics = data.strategy + pInfo.FP_Param[index_buf].param[8];
                player.Speed = data.speed + pInfo.FP_Param[index_buf].param[2];
                player.Toughness = data.toughness + pInfo.FP_Param[index_buf].param[3];
                player.Stamina = data.stamina + pInfo.FP_Param[index_buf].param[8];
            }
        } else {
            player.ShotPower = data.kick;
            player.Header = data.heading;
            player.Agility = data.finish;
            player.Assist = data.assist;
            player.Control = data.control;
            player.Defense = data.defense;
            player.Tactics = data.strategy;
            player.Speed = data.speed;
            player.Toughness = data.toughness;
            player.Stamina = data.stamina;
        }

        player.CurrentLevel = 1;

        int skillID = 0;
        // 優先度の高い順に３つチェックしてthis.ownedSkillに代入していく。
        skillID = data.skill_id1;
        if (skillID > 0) {
            CopySkillData(0, player, skillID);
        }
        skillID = data.skill_id2;
        if (skillID > 0) {
            CopySkillData(1, player, skillID);
        }
        skillID = data.skill_id3;
        if (skillID > 0) {
            CopySkillData(2, player, skillID);
        }

        RarityData rarity = RarityDataManager.Get ( data.rarity_id );
        player.rarityCount = rarity.id;

        player.nationalityID = data.nationality_id;

        if (game.league_id > LEAGUE_LEVEL_THRESHOLD) {
            yield return StartCoroutine(PowerUpFieldPlayerByLeagueLevel(player, game.league_id));
        }

        yield return true;
    }

    /// <summary>
    /// 選手に持たせるスキルのデータをコピー
    /// </summary>
    /// <param name="index">何個目のスキルか</param>
    /// <param name="skillID">スキルのID</param>
    private void CopySkillData ( int index, Player player, int skillID ) {
        // Skill slot index receives the skill id, skill level and logic skill id in columns 0, 1
        // and 2 of ownedSkill.
        SkillData data = SkillDataManager.Get ( skillID );
        player.ownedSkill[index, 0] = data.skill_id;

        player.ownedSkill[index, 1] = data.level;

        player.ownedSkill[index, 2] = data.logic_skill_id;
    }

    /// <summary>
    /// GKのアバターをロード・作成します。
    /// </summary>
    /// <param name="pData"></param>
    /// <returns></returns>
    private AvatarController CreateKeeperAvatar(OwnedFootballerData pData, UniformAvatarInfomation uData, bool _reserve = false) {

        // The appearance comes from pcData.person for Pc footballers and from
        // barcodeData.appearance otherwise. Keepers wear number 1.
        if (pData.footballer_type == OwnedFootballerType.Pc) {
            PcFootballerData cFDataLocal = pData.pcData;
            src.person = cFDataLocal.person;
        } else {
            BarcodeFootballerData bFDataLocal = pData.barcodeData;
            src.person = bFDataLocal.appearance;
        }
        src.uniform = uData;
        src.number = 1;

        avatarInfo.SetInfomation(src);

        // Reserve callers pass _reserve = true to get Create2 instead of Create.
        if (!_reserve) {
            return AvatarController.Create(avatarInfo);
        } else {
            return AvatarController.Create2(avatarInfo);
        }
    }

    /// <summary>
    /// フィールドプレイヤーのアバターをロード・作成します。
    /// </summary>
    /// <param name="pData"></param>
    /// <returns></returns>
    private AvatarController CreateFieldPlayerAvatar( int index, OwnedFootballerData pData, UniformAvatarInfomation uData, bool _reserve = false ) {

        if ( pData.footballer_type == OwnedFootballerType.Pc ) {
            PcFootballerData cFDataLocal = pData.pcData;
            src.person = cFDataLocal.person;
        }
        else {
            BarcodeFootballerData bFDataLocal = pData.barcodeData;
            src.person = bFDataLocal.appearance;
        }
        src.uniform = uData;
        // Shirt numbers follow slot order: slot 0 wears 2 and slot 9 wears 11, with the keeper
        // wearing 1. For index 10 or more src.number is not written, so the avatar gets the number
        // the previous call left in the shared src.
        if ( index < FIELD_PLAYER_NUM ) {
            src.number = index + 2;
        }

        avatarInfo.SetInfomation( src );

        if ( !_reserve ) {
            return AvatarController.Create( avatarInfo );
        }
        else {
            return AvatarController.Create2( avatarInfo );
        }
    }

    /// <summary>
    /// NpcゴールキーパーのAvatarを作成
    /// </summary>
    /// <param name="pData"></param>
    /// <param name="uData"></param>
    /// <returns></returns>
    private AvatarController CreateNPCKeeperAvatar( NpcFootballerData pData, UniformAvatarInfomation uData ) {

        src.person = pData.person;
        src.uniform = uData;
        src.uniform.player_type = PlayerAvatarType.GoalKeeper;
        src.number = 1;

        avatarInfo.SetInfomation( src );

        return AvatarController.Create( avatarInfo );
    }

    /// <summary>
    /// Npcフィールドプレイヤーのアバターをロード・作成します。
    /// </summary>
    /// <param name="pData"></param>
    /// <param name="uData"></param>
    /// <returns></returns>
    private AvatarController CreateNPCAvatar( int index, NpcFootballerData pData, UniformAvatarInfomation uData ) {

        src.person = pData.person;
        src.uniform = uData;
        if ( index < FIELD_PLAYER_NUM ) {
            src.number = index + 2;
        }

        avatarInfo.SetInfomation( src );

        return AvatarController.Create( avatarInfo );
    }

    private AvatarController CreateLegendKeeperAvatar( PcFootballerData pData, UniformAvatarInfomation uData, Texture[] _bodyTextures) {

        src.person = pData.person;
        src.uniform = uData;
        src.uniform.player_type = PlayerAvatarType.GoalKeeper;
        src.number = 1;

        avatarInfo.SetInfomation( src );

        return AvatarController.Create( avatarInfo );
    }

    private AvatarController CreateLegendAvatar(int index, PcFootballerData pData, UniformAvatarInfomation uData, Texture[] _bodyTextures) {

        src.person = pData.person;
        src.uniform = uData;
        if (index < FIELD_PLAYER_NUM) {
            src.number = index + 2;
        }

        avatarInfo.SetInfomation(src);

        return AvatarController.Create(avatarInfo);
    }

    /// <summary>
    /// コライダーをつける。
    /// </summary>
    /// <param name="player"></param>
    private IEnumerator AddCollider ( GameObject player ) {
        // Trigger box 1 wide, 2 high and 2 deep, centred 1 unit up from the pivot in local units,
        // so it scales with the 48x transform; as a trigger it takes no part in physical
        // collisions.
        BoxCollider collider = player.AddComponent<BoxCollider> ();
        collider.isTrigger = true;
        collider.center = new Vector3 ( 0, 1, 0 );
        collider.size = new Vector3 ( 1, 2, 2 );

        yield return true;
    }

    private void _AddCollider(GameObject player) {
        BoxCollider collider = player.AddComponent<BoxCollider>();
        collider.isTrigger = true;
        collider.center = new Vector3(0, 1, 0);
        collider.size = new Vector3(1, 2, 2);
    }

    /// <summary>
    /// プレイヤーの全レイヤーを変更する。
    /// </summary>
    /// <param name="target"></param>
    private void ChangeTargetLayer( Transform target, string layerName ) {
        // Applies the layer to the whole hierarchy by recursing into every child.
        target.gameObject.layer = LayerMask.NameToLayer( layerName );
        foreach ( Transform child in target ) {
            child.gameObject.layer = LayerMask.NameToLayer( layerName );
            ChangeTargetLayer( child, layerName );
        }
    }

    /// <summary>
    /// 全選手をあるべきポジションへ移動させる
    /// </summary>
    public void MoveToThePosition() {
        Debug.Log("MoveToThePosition");
        Vector3 playerPosition = Vector3.zero;
        // isMoving blocks dragging until MoveEnded sees all ten outfield tweens finish. The
        // keeper's tween has no completion callback and is not counted.
        PlayerDragAndDrop.isMoving = true;

        moveCompleted = 0;
        Vector3 anchorPosition = anchor.position;

        iTween.MoveTo(nowShowing.goalKeeper, iTween.Hash("position", anchorPosition,
                                                            "time", movingTime,
                                                          "easeType", iTween.EaseType.linear));
        keeperLabel.transform.position = anchorPosition + kepperNameLabelOffset;
        keeperLabel.text = nowShowing.goalKeeper.name;

        keeperIcon.SetIcon(4);
        keeperIcon.transform.position = anchorPosition + categoryIconOffset;
        keeperIcon.enabled = true;

        Vector2[] positioning = Formation.GetFormationVectors(nowShowing.SelectedFormationID);

        int i = 0;
        for (; i < FIELD_PLAYER_NUM; ++i) {
            // Formation vectors map to screen positions as x = anchor.x - v.x * adjusterX and y =
            // anchor.y + v.y * adjusterY, at depth 700. Example: anchor (0, 0), v (2, 3) and
            // adjusters 18 give (-36, 54, 700).
            playerPosition = new Vector3(anchorPosition.x - positioning[i].x * adjusterX, anchorPosition.y + positioning[i].y * adjusterY, 700);
            iTween.MoveTo(nowShowing.fieldPlayers[i], iTween.Hash("onstart", "MoveStarted", "onstarttarget", gameObject,
                                                                    "position", playerPosition,
                                                                        "time", movingTime,
                                                                      "easeType", iTween.EaseType.linear,
                                                                    "oncomplete", "MoveEnded",
                                                                "oncompletetarget", gameObject ));
            FieldPlayer player = nowShowing.fieldPlayers[i].GetComponent<FieldPlayer>();

            player.positionID = i;
            player.formationID = nowShowing.SelectedFormationID;
            // positionID and formationID are reset to the slot and the current formation before
            // Positioning, so each player's role matches where it now stands.
            player.Positioning();

            fieldPlayersLabel[i].transform.position = playerPosition + nameLabelOffset;
            fieldPlayersLabel[i].text = nowShowing.fieldPlayers[i].name;

            fieldPlayerIcons[i].transform.position = playerPosition + categoryIconOffset;
            fieldPlayerIcons[i].enabled = true;
            fieldPlayerIcons[i].SetIcon( player.positionCategory );
        }

        i = 0;
        if ( nowShowing == playerTeam ) {
            // Bench and reserves exist only for the own side. Bench players jump straight to their
            // spot, with no tween, at Formation.subsPossition scaled by benchAdjuster; reserves
            // are repositioned logically but not moved.
            for (; i < SUB_PLAYER_NUM; ++i) {
                if (playerTeam.subPlayers[i] != null) {
                    playerPosition = new Vector3(anchorPosition.x - Formation.subsPossition[i].x * benchAdjuster, anchorPosition.y + Formation.subsPossition[i].y * benchAdjuster, 700);
                    playerTeam.subPlayers[i].transform.position = playerPosition;

                    subMembersLabel[i].transform.position = playerPosition + nameLabelOffset;
                    subMembersLabel[i].text = playerTeam.subPlayers[i].name;

                    subMembersIcons[i].transform.position = playerPosition + categoryIconOffset;
                    subMembersIcons[i].enabled = true;

                    if (playerTeam.subPlayers[i].tag == FIELD_PLAYER_TAG) {
                        FieldPlayer player = playerTeam.subPlayers[i].GetComponent<FieldPlayer>();
                        subMembersIcons[i].SetIcon(player.positionCategory);

                        player.formationID = nowShowing.SelectedFormationID;
                        player.Positioning();
                    }
                    else {
                        subMembersIcons[i].SetIcon(4);
                    }
                }
            }

            // リザレス対策
            if (playerTeam.reserves != null) {
                i = 0;
                for (; i < playerTeam.reserves.Length; ++i) {
                    if (playerTeam.reserves[i] != null) {
                        FieldPlayer player = playerTeam.reserves[i].GetComponent<FieldPlayer>();

                        if (player != null) {
                            player.formationID = nowShowing.SelectedFormationID;
                            player.Positioning();
                        }
                    }
                }
            }
        }

        // When the partner system applies and a bonus is earned, the current bucket is stored, so
        // that the next ChangeDragIcon shows the dialog only on a change.
        Team.MaxNationality _maxNationality = nowShowing.GetMaxNationalityNum();
        int nationalityCount = checkNationalityBonus(_maxNationality.num, _maxNationality.nationarityID);
        if ( IsEnablePartnerSystem() && nationalityCount > 0 ) {
            previousNationlityRange = GetNationalityRange(_maxNationality.num);
        }

        // Own flags are shown with the own side and enemy flags with the opponent.
        if (nowShowing == playerTeam) {
            foreach (var flag in nationalityFlagList) {
                if (flag == null) continue;
                flag.SetActive(true);
            }
            foreach (var flag in enemyNationalityFlagList) {
                if (flag == null) continue;
                flag.SetActive(false);
            }
        } else {
            foreach (var flag in nationalityFlagList) {
                if (flag == null) continue;
                flag.SetActive(false);
            }
            foreach (var flag in enemyNationalityFlagList) {
                if (flag == null) continue;
                flag.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 所属範囲を取得
    /// </summary>
    private static NationalityRange GetNationalityRange(int maxNationalityCount) {
        // Buckets are tested highest first over half-open ranges. Example: if the LOW, MID and
        // HIGH conditions were 3, 5 and 7, a count of 6 is Mid, 7 or more is High, and 2 is None.
        int conditionLow = GameConstantDataManager.Get("PARTNER_SYS_BONUS_CONDITION_LOW").intValue;
        int conditionMid = GameConstantDataManager.Get("PARTNER_SYS_BONUS_CONDITION_MID").intValue;
        int conditionHigh = GameConstantDataManager.Get("PARTNER_SYS_BONUS_CONDITION_HIGH").intValue;

        if (maxNationalityCount >= conditionHigh) {
            return NationalityRange.High;
        } else if (maxNationalityCount >= conditionMid && maxNationalityCount < conditionHigh) {
            return NationalityRange.Mid;
        } else if (maxNationalityCount >= conditionLow && maxNationalityCount < conditionMid) {
            return NationalityRange.Low;
        }

        return NationalityRange.None;
    }

    /// <summary>
    /// 全選手の移動アニメーションが終了したら総合力計算・表示をしよう。
    /// </summary>
    private void MoveEnded () {
        // Each of the ten outfield tweens calls this on completion. The tenth resets the counter,
        // unblocks dragging and recomputes the shown team's totals, so the totals change only once
        // every player is in place.
        ++moveCompleted;
        if (moveCompleted == FIELD_PLAYER_NUM) {
            moveCompleted = 0;
            PlayerDragAndDrop.isMoving = false;
            UpdateTheTotal(nowShowing);
        }
    }

    /// <summary>
    /// プレイヤーの大きさ、向きを設定してあげる。
    /// </summary>
    /// <param name="player"></param>
    /// <returns></returns>
    private IEnumerator SetScaleAndRotation ( GameObject player ) {
        // Every avatar starts at (0, 0, 510), scaled 48 times and turned 180 degrees about Y; 48
        // is the reference scale the label code divides by.
        player.transform.position = new Vector3 ( 0, 0, 510 );
        player.transform.localScale = new Vector3 ( 48, 48, 48 );
        player.transform.localRotation = Quaternion.Euler ( new Vector3 ( 0, 180, 0 ) );

        yield return true;
    }

    private void _SetScaleAndRotation(GameObject player) {
        player.transform.position = new Vector3(0, 0, 510);
        player.transform.localScale = new Vector3(48, 48, 48);
        player.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
    }

    /// <summary>
    /// キャンセル用
    /// ダウンアニメをリセット
    /// </summary>
    public IEnumerator ReadyForCutScene() {
        // Hands the players over to the match. Both captain bands are shown, the preview reserve
        // is destroyed, every Player is readied, and coach effects are blocked through m_isGame.
        // Then all down icons, helper and coach effects, labels and flags are destroyed.
        ToggleCaptainBand(CaptainBandState.CUTSCENE);
        if (tmpPlayer != null) {
            Destroy(tmpPlayer);
        }
        Player[] players = FindObjectsOfType(typeof(Player)) as Player[];
        foreach (var player in players) {
            player.ReadyForCutScene();
        }
        m_isGame = true;

        ResetDownAnim();
        ResetLabel();

        yield return true;
    }

    /// <summary>
    /// キャンセル用
    /// ダウンアニメをリセット
    /// </summary>
    public IEnumerator ResetAnimationState() {
        // Resets every Player's animation and drops the preview reserve, leaving labels and
        // effects untouched.
        if (tmpPlayer != null) {
            Destroy(tmpPlayer);
        }
        Player[] players = FindObjectsOfType(typeof(Player)) as Player[];
        foreach (var player in players) {
            player.ResetAnimationState();
        }
        yield return true;
    }

    /// <summary>
    /// 全選手をギュギュって引き締める感じに移動
    /// </summary>
    public void StartRunningAnimation() {
        // Clears m_isGame, starts each player's running animation and places down icons based on
        // the animation that is playing.
        m_isGame = false;
        GameObject player;

        int i = 0;

        player = nowShowing.goalKeeper;
        player.GetComponent<GoalKeeper>().StartRunningAnimation();
        SetDownAnimationIcon(player, true);

        for (; i < FIELD_PLAYER_NUM; ++i) {
            player = nowShowing.fieldPlayers[i];
            player.GetComponent<FieldPlayer>().StartRunningAnimation();
            SetDownAnimationIcon(player, true);
        }

        // Only the own side has a bench and reserves. Bench icons are shown; reserves whose avatar
        // is not clean are animated, but their icons stay hidden.
        if ( nowShowing == playerTeam ) {
            i = 0;
            for (; i < SUB_PLAYER_NUM; ++i) {
                player = nowShowing.subPlayers[i];
                if (player) {
                    FieldPlayer field_p = player.GetComponent<FieldPlayer>();

                    if (field_p == null) {
                        player.GetComponent<GoalKeeper>().StartRunningAnimation();
                        SetDownAnimationIcon(player, true);
                    }
                    else {
                        field_p.StartRunningAnimation();
                        SetDownAnimationIcon(field_p.gameObject, true);
                    }
                }
            }

            if ( nowShowing.reserves != null ) {
                foreach ( var reserve in nowShowing.reserves ) {
                    if ( reserve != null ) {
                        var ac = reserve.GetComponentInChildren<PlayerAvatar.AvatarController>();

                        if ( !ac.IsClean() ) {
                            var field_p = reserve.GetComponent<FieldPlayer>();

                            if ( field_p == null ) {
                                reserve.GetComponent<GoalKeeper>().StartRunningAnimation();
                                SetDownAnimationIcon( reserve, false );
                            }
                            else {
                                field_p.StartRunningAnimation();
                                SetDownAnimationIcon( field_p.gameObject, false );
                            }
                        }
                    }
                }
            }
        }
    }

    private void PlayerShowOrHide ( GameObject player, bool flag ) {
        // A player without a FieldPlayer must carry a GoalKeeper.
        FieldPlayer field_p = player.GetComponent<FieldPlayer>();

        if (field_p) {
            field_p.ShowOrHide( flag );
        }
        else {
            player.GetComponent<GoalKeeper>().ShowOrHide( flag );
        }
    }

    public bool IsScouting {
        get {
            return m_isScouting;
        }
        set {
            m_isScouting = value;
        }
    }

    /// <summary>
    /// 対戦相手のチームを配置する
    /// </summary>
    public void ScoutingOpposingTeam() {
        // Switches the view to the opponent. Dragging is off during the switch. Own players and
        // bench labels and icons are hidden, opponents are readied and shown, the lineup lists the
        // opponent, and the reserve buttons are hidden.
        dAndD.enabled = false;
        nowShowing = opposingTeam;

        m_isScouting = true;
        ToggleCaptainBand(CaptainBandState.OPPTEAM);

        foreach ( var player in playerTeam.fieldPlayers ) {
            PlayerShowOrHide( player, false );
            SetDownAnimationIcon( player, false );
        }

        foreach (var player in playerTeam.subPlayers) {
            if (player) {
                PlayerShowOrHide(player, false);
                SetDownAnimationIcon(player, false);
            }
        }

        PlayerShowOrHide( playerTeam.goalKeeper, false );
        SetDownAnimationIcon( playerTeam.goalKeeper, false );

        foreach ( var label in subMembersLabel ) {
            if ( label ) {
                label.renderer.enabled = false;
            }
        }

        foreach ( var positionIcon in subMembersIcons ) {
            if ( positionIcon ) {
                positionIcon.Hide();
            }
        }

        foreach ( GameObject player in nowShowing.fieldPlayers ) {
            player.GetComponent<FieldPlayer>().ReadyForManagement();
            ChangeTargetLayer( player.transform, FIELD_PLAYER_TAG );
            PlayerShowOrHide( player, true );
        }

        nowShowing.goalKeeper.GetComponent<GoalKeeper>().ReadyForManagement();
        ChangeTargetLayer( nowShowing.goalKeeper.transform, GOALKEEPER_TAG );
        PlayerShowOrHide( nowShowing.goalKeeper, true );

        StartCoroutine( ShowOpponentsList() );

        panelManager.BringIn( 0 ); // スタメンの列を表示
        ToggleReserveButtons( false );

        // The opponent's bonuses are recomputed before MoveToThePosition, so its positions and
        // totals reflect them; own coach effects are cleared so they do not show over hidden
        // players.
        opposingTeam.setCaptainCategory();
        Team.MaxNationality _maxNationality = opposingTeam.GetMaxNationalityNum();

        FieldPlayer.checkNationalityBonus( _maxNationality.num, _maxNationality.nationarityID );

        opposingTeam.setGkCoachBonus();

        clearAllCoachEff(playerTeam);

        MoveToThePosition();
        StartRunningAnimation();

        dAndD.enabled = true;

        // Own stat labels are deactivated, and the opponent's labels are created on first use and
        // then shown.
        for (int i = 0; i < labelList.Count; i++) {
            if (labelList[i] != null) {
                GameStateManager.DeactivateChildren(labelList[i].gameObject, false);
                labelList[i].gameObject.SetActiveRecursively(false);
            }
        }
        if (enemylabelList.Count == 0) {
            SetupEnemyParam();
        }
        for (int i = 0; i < enemylabelList.Count; i++) {
            GameStateManager.DeactivateChildren(enemylabelList[i].gameObject, true);
            enemylabelList[i].gameObject.SetActiveRecursively(true);
        }

        Team.MaxNationality _nowMaxNationality = nowShowing.GetMaxNationalityNum();
        int _nowNationalityCount = checkNationalityBonus(_nowMaxNationality.num, _nowMaxNationality.nationarityID);
        //チュートリアル用
        if ( IsEnablePartnerSystem() && _nowNationalityCount > 0 ) {
            foreach ( var flag in nationalityFlagList ) {
                if (flag == null) continue;
                flag.SetActive(true);
            }
        }
        else if (GameConstantDataManager.ContainsId("FORCE_ENABLE_PARTNER_SYS") && GameConstantDataManager.Get("FORCE_ENABLE_PARTNER_SYS").intValue > 0 && _nowNationalityCount > 0) {
            foreach (var flag in nationalityFlagList) {
                if (flag == null) continue;
                flag.SetActive(true);
            }
        }

        // End state while scouting: every own flag is off and every enemy flag is on.
        foreach (var flag in nationalityFlagList) {
            if (flag == null) continue;
            flag.SetActive(false);
        }
        foreach (var flag in enemyNationalityFlagList) {
            if (flag == null) continue;
            flag.SetActive(true);
        }
    }

    private void ToggleReserveButtons( bool flag) {
        // Sets both the active state and the renderer of every reserve button; m_reserveButtons
        // must not hold null entries.
        for (int i = 0; i < m_reserveButtons.Length; ++i ) {
            m_reserveButtons[i].SetActive( flag );
            m_reserveButtons[i].renderer.enabled = flag;
        }
    }

    /// <summary>
    /// 調査を終了して、自チームを表示する。
    /// </summary>
    public void QuitScouting() {

        // Reverses ScoutingOpposingTeam. It hides the opponent, readies and shows the own starters
        // and bench, rebuilds the lists, restores the reserve buttons per needShowReserveList,
        // swaps the stat labels back, and clears the opponent's coach effects before
        // repositioning.
        dAndD.enabled = true;
        nowShowing = playerTeam;

        m_isScouting = false;
        ToggleCaptainBand(CaptainBandState.OWNTEAM);

        foreach ( var player in opposingTeam.fieldPlayers ) {
            PlayerShowOrHide( player, false );
            SetDownAnimationIcon( player, false );
        }

        PlayerShowOrHide( opposingTeam.goalKeeper, false );
        SetDownAnimationIcon( opposingTeam.goalKeeper, false );

        foreach ( var player in playerTeam.fieldPlayers ) {
            player.GetComponent<FieldPlayer>().ReadyForManagement();
            PlayerShowOrHide( player, true );
        }

        foreach ( var player in playerTeam.subPlayers ) {
            if ( player ) {
                FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();

                if (fieldPlayer != null) {
                    fieldPlayer.ReadyForManagement();
                    PlayerShowOrHide(player, true);
                }

                else {
                    GoalKeeper goalKeeper = player.GetComponent<GoalKeeper>();

                    if ( goalKeeper != null ) {
                        goalKeeper.ReadyForManagement();
                        PlayerShowOrHide( player, true );
                    }
                }
            }
        }

        playerTeam.goalKeeper.GetComponent<GoalKeeper>().ReadyForManagement();
        PlayerShowOrHide( playerTeam.goalKeeper, true );

        // StartCoroutine runs each coroutine up to its first yield, which is its last statement,
        // so both lists are fully rebuilt before the next line.
        StartCoroutine(UpdateFormationList());
        StartCoroutine(UpdateStartingMemberList());

        panelManager.BringIn( 0 ); // スタメンの列を表示

        bool m_showReserveButtons = needShowReserveList();
        ToggleReserveButtons( m_showReserveButtons );

        foreach ( var label in subMembersLabel ) {
            if ( label ) {
                label.renderer.enabled = true;
            }
        }

        foreach ( var positionIcon in subMembersIcons ) {
            if ( positionIcon ) {
                positionIcon.enabled = true;
            }
        }
        //相手チームのパラメーターを非表示にする
        for (int i = 0; i < enemylabelList.Count; i++) {
            GameStateManager.DeactivateChildren(enemylabelList[i].gameObject, false);
            enemylabelList[i].gameObject.SetActiveRecursively(false);
        }

        //非表示にした自チームのパラメーターを再び表示する
        for (int i = 0; i < labelList.Count; i++) {
            if (labelList[i] != null) {
                GameStateManager.DeactivateChildren(labelList[i].gameObject, true);
                labelList[i].gameObject.SetActiveRecursively(true);
            }
        }

        clearAllCoachEff(opposingTeam);

        MoveToThePosition();
        StartRunningAnimation();
    }

    public void UpdateTheTotal ( Team team ) {

        // Sums the outfield Total and bonusTotal, then adds the keeper's five stats plus
        // gkCoachSysBonus * 5, counting that keeper bonus in both totals. Example: keeper stats of
        // 300 with bonus 2 add 310 to the total and 10 to the bonus.
        team.total_Parameter = 0;
        team.total_Bonus = 0;

        foreach ( GameObject player in team.fieldPlayers ) {
            FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();

            team.total_Parameter += fieldPlayer.Total;
            team.total_Bonus += fieldPlayer.bonusTotal;
        }

        GoalKeeper goalKeeper = team.goalKeeper.GetComponent<GoalKeeper>();

        team.total_Parameter += goalKeeper.Toughness + goalKeeper.Jump + goalKeeper.Defense + goalKeeper.Saving + goalKeeper.Stamina + goalKeeper.gkCoachSysBonus * 5;
        team.total_Bonus += goalKeeper.gkCoachSysBonus * 5;
        // The own side animates its figures, the opponent shows ??? in all three labels, and any
        // other team gets plain values.
        if ( team == playerTeam ) {
            StartCoroutine( ShowingTeamParameters( team ) );
            UpdateBonusLabel();
        }
        else if ( team == opposingTeam ) {
            baseParam.Text = "???";
            baseParam.textColor = baseParamColor;
            advantage.Text = "???";
            advantage.textColor = bonusColor;
            total.Text = "???";
        }
        else {
            baseParam.Text = (team.total_Parameter - team.total_Bonus).ToString();
            baseParam.textColor = baseParamColor;

            advantage.Text = team.total_Bonus.ToString();
            advantage.textColor = bonusColor;

            total.Text = team.total_Parameter.ToString();
        }
    }

    private IEnumerator ShowingTeamParameters( Team team ) {

        // The first ten calls for the own side (for any team when no match exists) write the
        // figures directly. After that, changes are animated after a 0.6 s wait, and a call that
        // arrives during the wait is dropped, because showingChange is still set.
        if (isFirstTime) {
            if (game == null) {
                firstTimeCount += 1;
            } else {
                if (team == playerTeam) {
                    firstTimeCount += 1;
                }
            }
            if (firstTimeCount == 10) {
                isFirstTime = false;
            }
            prevBase = team.total_Parameter - team.total_Bonus;
            baseParam.text = (team.total_Parameter - team.total_Bonus).ToString();
            baseParam.textColor = baseParamColor;
            prevBonus = team.total_Bonus;
            advantage.text = team.total_Bonus.ToString();
            advantage.textColor = bonusColor;
            prevTotal = team.total_Parameter;
            total.text = team.total_Parameter.ToString();
        } else {
            if (!showingChange) {
                showingChange = true;
                yield return new WaitForSeconds(0.6f);
                Debug.Log("Animation Start");
                if (prevBase != team.total_Parameter - team.total_Bonus) {
                    StartCoroutine(NumberAnimation(baseParam, prevBase, team.total_Parameter - team.total_Bonus));
                    prevBase = team.total_Parameter - team.total_Bonus;
                } else {
                    baseParam.text = (team.total_Parameter - team.total_Bonus).ToString();
                    baseParam.textColor = baseParamColor;
                }
                if (prevBonus != team.total_Bonus) {
                    StartCoroutine(NumberAnimation(advantage, prevBonus, team.total_Bonus));
                    prevBonus = team.total_Bonus;
                } else {
                    advantage.text = team.total_Bonus.ToString();
                    advantage.textColor = bonusColor;
                }
                if (prevTotal != team.total_Parameter) {
                    StartCoroutine(NumberAnimation(total, prevTotal, team.total_Parameter));
                    prevTotal = team.total_Parameter;
                } else {
                    total.text = team.total_Parameter.ToString();
                }
                showingChange = false;
            }
        }

        yield return true;
    }



    private IEnumerator NumberAnimation ( Label original, int preValue, int newValue ) {
        float alphaTime = 0;
        Vector3 startPos = Vector3.zero;
        Debug.Log("Instantiated");
        // A clone of the label, 37 units to its left, shows the difference. A rise slides the
        // clone in over 0.7 s from below-left while it fades in, then sets the new value and
        // flashes. A fall sets the value at once and lets a clone showing "-n" drift away and fade
        // over 1 s. Callers call this only when the values differ.
        Label cloneLabel = Instantiate(original, original.gameObject.transform.position + new Vector3(-37, 0, 0), original.gameObject.transform.rotation) as Label;
        cloneLabel.Text = string.Empty;
        if (newValue - preValue > 0) {
            startPos = original.gameObject.transform.position - new Vector3(25, 37, 0);
            alphaTime = 0.7f;
            iTween.MoveFrom(cloneLabel.gameObject, iTween.Hash( "position", startPos, "time", alphaTime, "easetype", iTween.EaseType.linear));
            iTween.FadeFrom(cloneLabel.gameObject, iTween.Hash( "alpha", 0, "time", alphaTime, "easetype", iTween.EaseType.linear));
            cloneLabel.Text = (newValue - preValue).ToString();
            yield return new WaitForSeconds(alphaTime);
            original.Text = newValue.ToString();
            
            StartCoroutine(FlashText(original));
            iTween.Stop(cloneLabel.gameObject);
            yield return new WaitForSeconds( 0.25f );
            Destroy(cloneLabel.gameObject);
        } else if (newValue - preValue < 0) {
            yield return new WaitForSeconds( 0.15f );
            startPos = original.gameObject.transform.position - new Vector3(50, 37, 0);
            alphaTime = 1.0f;
            cloneLabel.Text = "-" + (preValue - newValue).ToString();
            original.Text = newValue.ToString();

            StartCoroutine(FlashText(original));

            iTween.MoveTo(cloneLabel.gameObject, iTween.Hash( "position", startPos, "time", alphaTime, "easetype", iTween.EaseType.linear));
            iTween.FadeTo(cloneLabel.gameObject, iTween.Hash( "alpha", 0, "time", alphaTime, "easetype", iTween.EaseType.easeInQuint));
            yield return new WaitForSeconds(alphaTime);
            iTween.Stop(cloneLabel.gameObject);
            yield return new WaitForSeconds( 0.25f );
            Destroy(cloneLabel.gameObject);
        }
        yield return true;
    }

    private IEnumerator FlashText ( Label original ) {
        float time = 0.75f;
        // The clone starts at 55% alpha, doubles in scale while fading out over 0.75 s, and is
        // destroyed 0.25 s after its tween stops.
        Label cloneLabel = Instantiate(original, original.gameObject.transform.position + new Vector3(-37, 0, 0), original.gameObject.transform.rotation) as Label;
        cloneLabel.textColor.a = 0.55f;
        iTween.ScaleBy(cloneLabel.gameObject, iTween.Hash( "amount", new Vector3(2f, 2f, 0), "time", time, "easetype", iTween.EaseType.linear));
        iTween.FadeTo(cloneLabel.gameObject, iTween.Hash( "alpha", 0, "time", time, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(time);
        iTween.Stop(cloneLabel.gameObject);
        yield return new WaitForSeconds( 0.25f );
        Destroy(cloneLabel.gameObject);

        yield return true;
    }

    private IEnumerator ScaleText (GameObject obj) {
        Vector3 originalScale = obj.transform.localScale;
        float scaleTime = 0.15f;
        iTween.ScaleBy(obj, iTween.Hash( "amount", new Vector3(1.15f, 1.15f, 0), "time", scaleTime, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds( scaleTime );
        iTween.ScaleTo(obj, iTween.Hash( "scale", originalScale, "time", scaleTime, "easetype", iTween.EaseType.linear));
        yield return true;
    }

    public int GetPlayerListIndex(bool _keeper, int _positionID) {
        // Maps a player's positionID to its row in the current list: the keeper to row 2, outfield
        // position p to row 3 + p, a bench position to 14 plus its offset from INDEX_START_BENCH,
        // and a reserve to 1 plus its index within the page. Example: a reserve at sorted index 22
        // has positionID 37; with page start 20 that gives 37 - 35 = 2, row 3.
        int _index = -1;

        if ( _keeper && _positionID < PlayerPositionLabel.INDEX_START_BENCH ) {
            _index = GOALKEEPER_LIST_INDEX;
        } else if (_positionID < PlayerPositionLabel.INDEX_START_BENCH) {
            _index = FIELD_PLAYER_LIST_INDEX + _positionID;
        } else if (_positionID < PlayerPositionLabel.INDEX_START_RESERVER) {
            _index = SUB_PLAYER_LIST_INDEX + _positionID - PlayerPositionLabel.INDEX_START_BENCH;
        } else {
            int tmpIndex = _positionID - (RESERVER_INDEX + footballerFilterAndSort.GetPageStartIndex());
            _index = RESERVER_LIST_INDEX + tmpIndex;
        }

        return _index;
    }

    /// <summary>
    /// ナショナリティボーナスが適用されるか
    /// </summary>
    public static int checkNationalityBonus(int nationalityCount, int nationalityID) {
        // Returns points for the largest same-nationality count, tested from the HIGH condition
        // down; below LOW there is no bonus. A count that meets HIGH returns
        // PARTNER_SYS_BONUS_POINT_HIGH even though it also meets MID and LOW.
        int result = 0;

        if ( nationalityCount >= GameConstantDataManager.Get( "PARTNER_SYS_BONUS_CONDITION_HIGH" ).intValue ) {
            result = GameConstantDataManager.Get( "PARTNER_SYS_BONUS_POINT_HIGH" ).intValue;
        }
        else if ( nationalityCount >= GameConstantDataManager.Get( "PARTNER_SYS_BONUS_CONDITION_MID" ).intValue ) {
            result = GameConstantDataManager.Get( "PARTNER_SYS_BONUS_POINT_MID" ).intValue;
        }
        else if ( nationalityCount >= GameConstantDataManager.Get( "PARTNER_SYS_BONUS_CONDITION_LOW" ).intValue ) {
            result = GameConstantDataManager.Get( "PARTNER_SYS_BONUS_POINT_LOW" ).intValue;
        }
        else {
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// ドラッグアイコンの変更
    /// </summary>
    /// <param name="_keeper"></param>
    /// <param name="_positionID"></param>
    public void ChangeDragIcon( bool _drag, bool _keeper, int _positionID, bool nationalityDialog = false) {
        int _index = GetPlayerListIndex(_keeper, _positionID);

        Team.MaxNationality _maxNationality = nowShowing.GetMaxNationalityNum();

        NationalityData nationalityData = NationalityDataManager.Get(_maxNationality.nationarityID);
        int _nationalityBonus = checkNationalityBonus(_maxNationality.num, _maxNationality.nationarityID);
        // Caption key passed to the dialog: nationality name, count and bonus joined by
        // underscores, so a name with 6 players and 10 points gives name_6_10.
        string _captionName = nationalityData.name.ToString() + "_" + _maxNationality.num + "_" + _nationalityBonus;

        NationalityRange nowNationalityRange = GetNationalityRange(_maxNationality.num);

        // With the partner system on and a bonus earned, all own flags show, and when asked the
        // dialog appears only if the bucket differs from the last check. With
        // FORCE_ENABLE_PARTNER_SYS set, flags show only on players of the leading nationality;
        // otherwise every own flag shows.
        if ( IsEnablePartnerSystem() && _nationalityBonus > 0 ) {

            if ( nationalityDialog && previousNationlityRange != nowNationalityRange ) {
                DialogManager dialog = DialogManager.Instance;
                dialog.CallAppliDialog( _captionName, SystemDialog.AppearanceType.NationalityBonus, SystemDialog.ButtonType.Ok, null, 0f, _maxNationality.nationarityID );
            }

            foreach (var flag in nationalityFlagList) {
                if (flag == null) continue;
                flag.SetActive(true);
            }
        }
        else if (GameConstantDataManager.ContainsId("FORCE_ENABLE_PARTNER_SYS") && GameConstantDataManager.Get("FORCE_ENABLE_PARTNER_SYS").intValue > 0 && nowShowing.IsSameNationality() >= 0) {
            foreach (var flag in nationalityFlagList) {
                if (flag == null) continue;
                flag.SetActive(
                    nowShowing.IsFieldPlayerNationality(flag.transform.parent.gameObject, _maxNationality.nationarityID));
            }
        } else {
            foreach (var flag in nationalityFlagList) {
                if (flag == null) continue;
                flag.SetActive(true);
            }
        }

        // Updated on every call, so the dialog appears once per bucket change.
        previousNationlityRange = nowNationalityRange;
    }

    /// <summary>
    /// 選手をタップした事によって、該当選手の位置を取得する。
    /// </summary>
    public Vector3 GetListIconPosition ( bool _keeper, int _positionID ) {
        // Returns a point 132 units left of and 5 units nearer than the player's list row, or the
        // zero vector when the row index is negative.
        Vector3 _position = Vector3.zero;
        int _index = GetPlayerListIndex ( _keeper, _positionID );

        if ( _index >= 0 ) {
            // _index番目の位置を取得、typeはコンポーネントで区別する。
            GameObject tmp = startingLinups.list.GetItem ( _index ).gameObject;
            _position = new Vector3( tmp.transform.position.x - 132f, tmp.transform.position.y, tmp.transform.position.z - 5f );
        }

        return _position;
    }

    private void SetDownAnimationIcon(GameObject _player, bool _show) {

        // Helper effects are refreshed first. A walking avatar gets the first down prefab 105
        // units up and a declining one the second prefab 100 up; full speed, half speed and the
        // select animation get none.
        SetFriendPlayerEffect( _player, _show );

        AvatarController ac = _player.GetComponentInChildren<AvatarController>();
        GameObject objAnim = null;
        float adjustY = 90f;
        float adjustZ = -35f;
        if (ac != null) {
            if (ac.IsPlayingAnimation((PlayerAvatar.AnimationId?)PlayerAvatar.AnimationId.F_Fullspeed)) {

            } else if (ac.IsPlayingAnimation((PlayerAvatar.AnimationId?)PlayerAvatar.AnimationId.F_Halfspeed)) {

            } else if (ac.IsPlayingAnimation((PlayerAvatar.AnimationId?)PlayerAvatar.AnimationId.F_Walk)) {
                objAnim = dowmAnim1Prefab;
                adjustY = 105f;
            } else if (ac.IsPlayingAnimation((PlayerAvatar.AnimationId?)PlayerAvatar.AnimationId.F_Decline)) {
                objAnim = dowmAnim2Prefab;
                adjustY = 100f;
            } else if (ac.IsPlayingAnimation((PlayerAvatar.AnimationId?)PlayerAvatar.AnimationId.C_Select)) {

            }

            if (objAnim != null) {
                Debug.LogWarning("SetDownAnimationIcon :" + _player.name);
                var ps = _player.GetComponentInChildren(typeof(PackedSprite)) as PackedSprite;

                // If a PackedSprite is already among the player's children, its renderer is
                // toggled instead of instancing another, and a new icon is made only when showing.
                if (ps != null) {
                    ps.renderer.enabled = _show;
                } else {
                    if (_show) {
                        var li = Instantiate(objAnim) as GameObject;
                        li.transform.parent = _player.transform;
                        li.transform.position = _player.transform.position + new Vector3(0f, adjustY, adjustZ);
                        downAnimList.Add(li);
                    }
                }
            }
        }
    }


    /// <summary>
    /// 試合終了後、ダウンアニメーションを解消
    /// </summary>
    public void ResetDownAnim() {
        // Clears helper and coach effects as well, then destroys every down icon.
        ResetFriendPlayerEffect();
        ResetCoachSystemEffect();

        for (int i = 0; i < downAnimList.Count; i++) {
            Destroy(downAnimList[i]);
            downAnimList[i] = null;
        }
        downAnimList.Clear();
    }

    /// <summary>
    /// フォーメーションを選択
    /// </summary>
    /// <param name="_formationId">動かしたいフォーメーションID</param>
    public void SelectFormation(int _formationId, GameObject _obj) {
        Debug.Log("SelectFormation" + _formationId);

        // Only the own side can change formation, and not once the match has started; a negative
        // id or the current formation is ignored.
        if (nowShowing == playerTeam) {
            // 試合中はそもそもフォーメーションの変更はできない・・・
            if (game != null) {
                if (game.isStarting) { 
                    return;
                }
            }
            int _nextFormationId = _formationId;

            if (_nextFormationId < 0) {
                return;
            }

            int _nowFormationId = nowShowing.SelectedFormationID;
            int _taptFormationId = _nextFormationId;

            // SelectedFormationID and originalFormationID both take the new id. Roles and bonuses
            // are recomputed and the side moves, then the change is saved and the frame follows
            // it.
            if (_taptFormationId != _nowFormationId) {

                nowShowing.SelectedFormationID = _taptFormationId;

                nowShowing.originalFormationID = _taptFormationId;
                nowShowing.DefineTheRole(_taptFormationId);

                // 全員の位置を再定義
                nowShowing.setCaptainCategory();
                nowShowing.setGkCoachBonus();

                MoveToThePosition();

                Debug.Log("Formation Change");

                playerTeam.SaveUserTeamData(); // フォーメーション情報をサーバーにセーブ
                change_formation_id = _taptFormationId;
                Debug.Log("<color=lime>change_formation_id</color>" + change_formation_id);
                UpdateSelectFrame();
            }
        }
    }

    /// <summary>
    /// フォーメーションのセレクトフレームを除去する。
    /// </summary>
    private void ResetSelectFrame () {

        // Hides the frame and parents it back to this object before a list clear.
        selectFrame.renderer.enabled = false;
        selectFrame.transform.parent = transform;
    }

    /// <summary>
    /// フォーメーションリストを初期化します。
    /// </summary>
    private void InitFormationList () {
        formaitionList.list.ClearList ( true );

        // ラベルを貼る
        formaitionList.AddTopLabel();
    }

    /// <summary>
    /// フォーメーションのセットアップ
    /// </summary>
    private void SetupFormationList () {
        // One row per owned formation, in formationIdList order, after the top label.
        int i = 0, formationCount = playerTeam.formationIdList.Count;
        for (; i < formationCount; ++i) {
            formaitionList.AddFormation (playerTeam.formationIdList[i]);
        }
    }

    /// <summary>
    /// セレクトフレームを現在選択されたフォーメーションに持って来ます。
    /// </summary>
    private void UpdateSelectFrame () {

        // Row = index in formationIdList + 1, because row 0 is the top label.
        int i = playerTeam.formationIdList.IndexOf(playerTeam.SelectedFormationID);
        GameObject formation = formaitionList.list.GetItem (i + 1).gameObject;
        selectFrame.transform.parent = formation.transform;
        selectFrame.transform.position = formation.transform.position + new Vector3 ( 0, 0, -1 );

        // The frame is made active only when that row is active.
        GameStateManager.DeactivateChildren( selectFrame, formation.active );
        selectFrame.SetActiveRecursively( formation.active );

        selectFrame.renderer.enabled = true;
    }

    /// <summary>
    /// チームの選手全員に戦術ポイントを与え、位置を移動させる。
    /// </summary>
    /// <param name="team"></param>
    /// <returns>IEnumerator</returns>
    private IEnumerator GiveTactialPoints ( Team team ) {

        // Applies the same bonus steps Start applies to the own side, then positions every
        // outfielder for the team's selected formation.
        team.setCaptainCategory();
        Team.MaxNationality _maxNationality = team.GetMaxNationalityNum();

        FieldPlayer.checkNationalityBonus(_maxNationality.num, _maxNationality.nationarityID);

        team.setGkCoachBonus();

        int i = 0;
        for (; i < FIELD_PLAYER_NUM; ++i) {
            FieldPlayer fieldPlayer = team.fieldPlayers[i].GetComponent<FieldPlayer>();
            fieldPlayer.formationID = team.SelectedFormationID;
            fieldPlayer.Positioning ();
        }

        yield return true;
    }

    public clipItemName getNowClipItem() {
        return nowClipItem;
    }

    /// <summary>
    /// 作り直した編成画面スクロールリスト用のメソッド
    /// フォーメーションタブを押された時の処理
    /// </summary>
    private void OnClickFormationTab() {
        // Tab panels are 0 starting, 1 formation and 2 reserve. In the second half the reserve
        // button is looked up by name and hidden; all three lists re-clip and the reserve buttons
        // are re-evaluated.
        panelManager.BringIn(1);
        nowClipItem = clipItemName.FORMATION;

        // 前半終了してたら控え選手使えないようボタンを非表示にする。
        game = FindObjectOfType(typeof(TheGame)) as TheGame;
        if (game != null
            && game.is2ndHalf) {
            GameObject obj = GameObject.Find("Button_ReserveMemberList");
            if (obj != null) {
                obj.SetActive(false);
            }
        }
        m_FormationList.ClipItems();
        m_ReserveMemberList.ClipItems();
        m_StartingMemberList.ClipItems();

        StartCoroutine(CheckShowReserveList());
    }

    /// <summary>
    /// 作り直した編成画面スクロールリスト用のメソッド
    /// スタメンタブを押された時の処理
    /// </summary>
    private void OnClickStartingMemberTab() {
        panelManager.BringIn(0); // スタメンの列を表示
        nowClipItem = clipItemName.STARTING;

        // 前半終了してたら控え選手使えないようボタンを非表示にする。
        game = FindObjectOfType(typeof(TheGame)) as TheGame;
        if (game != null
            && game.is2ndHalf) {
            GameObject obj = GameObject.Find("Button_ReserveMemberList");
            if (obj != null) {
                obj.SetActive(false);
            }
        }
        m_FormationList.ClipItems();
        m_ReserveMemberList.ClipItems();
        m_StartingMemberList.ClipItems();

        StartCoroutine(CheckShowReserveList());
    }

    /// <summary>
    /// 作り直した編成画面スクロールリスト用のメソッド
    /// リザーブタブを押された時の処理
    /// </summary>
    private void OnClickReserveMemberTab() {
        // The reserve tab is ignored while scouting.
        if (m_isScouting) {
            return;
        }

        panelManager.BringIn(2); // 控えの列を表示
        nowClipItem = clipItemName.RESERVE;

        m_FormationList.ClipItems();
        m_ReserveMemberList.ClipItems();
        m_StartingMemberList.ClipItems();
    }

    /// <summary>
    /// 総合力計算の根底となるボーナスラベルをセットアップ
    /// </summary>
    private void SetupBonusLabel () {
        Debug.Log("SetupBonusLabel");
        // Attaches labels and flags to the own keeper, outfielders and bench. Reserves get none
        // here; SetupPointLabels adds them when a reserve is tapped.
        GameObject player = null;

        if ( playerTeam != null ) {
            player = playerTeam.goalKeeper;
            SetLabelsOnPlayer ( player );

            int i = 0;
            for (; i < playerTeam.fieldPlayers.Length; ++i) {
                player = playerTeam.fieldPlayers[i];
                if ( player != null ) {
                    SetLabelsOnPlayer( player );
                }
            }

            i = 0;
            for (; i < playerTeam.subPlayers.Length; ++i) {
                player = playerTeam.subPlayers[i];
                if ( player != null ) {
                    SetLabelsOnPlayer( player );
                }
            }
        }
    }

    /// <summary>
    /// ボーナスラベルをプレイヤーにへばり付かせる
    /// </summary>
    /// <param name="player">プレイヤーオブジェクト</param>
    private void SetLabelsOnPlayer ( GameObject player ) {
        Debug.Log("SetLabelsOnPlayer:" + player.name);
        // adjust rescales the offsets for players not at the reference scale of 48: at 48 it is 1,
        // at 24 it is 0.5. Two labels are made: the bonus label, later found through its
        // BonusValueIndicator, and the status label, later found by its baseParamColor text
        // colour.
        float adjust = player.gameObject.transform.localScale.x / 48;

        // ボーナスのラベルを作り外側へ吐き出す
        Label labelBonus = Instantiate ( labelPrefab ) as Label;
        labelBonus.textWidth = 50;
        labelBonus.gameObject.transform.parent = player.gameObject.transform;
        labelBonus.gameObject.transform.position = player.gameObject.transform.position + new Vector3 ( bonusLabelOffset.x * adjust, bonusLabelOffset.y * adjust, bonusLabelOffset.z * adjust );
        labelBonus.gameObject.transform.rotation = player.gameObject.transform.rotation;
        labelBonus.Text = string.Empty;
        labelBonus.textColor = bonusColor;
        labelList.Add ( labelBonus );

        // ステータスのラベルを作り外側へ吐き出す
        Label labelStatus = Instantiate ( labelPrefab ) as Label;
        labelStatus.textWidth = 50;
        labelStatus.gameObject.transform.parent = player.gameObject.transform;
        labelStatus.gameObject.transform.position = player.gameObject.transform.position + new Vector3 ( baseParamLabelOffset.x * adjust, baseParamLabelOffset.y * adjust, baseParamLabelOffset.z * adjust );
        labelStatus.gameObject.transform.rotation = player.gameObject.transform.rotation;
        labelStatus.Text = string.Empty;
        labelStatus.textColor = baseParamColor;
        labelList.Add ( labelStatus );

        
        //ナショナリティ用のフラグ（オブジェクト）を吐き出す
        GameObject nationObj = Instantiate ( m_nationality ) as GameObject;
        // The flag is parented with a local offset and a flattened scale; its texture is the
        // nationality icon when the nationality is known.
        nationObj.transform.parent = player.transform;
        nationObj.transform.localPosition = nationalityFlagOffset;
        nationObj.transform.localEulerAngles = new Vector3 ( 0, 0, 0 );
        nationObj.transform.localScale = new Vector3 ( 0.6f, 0.4f, 0f );
        nationalityFlagList.Add ( nationObj );

        Player p;
        if ( player.tag == "Field Player" ) {
            p = player.GetComponent<FieldPlayer> ();
        }
        else {
            p = player.GetComponent<GoalKeeper> ();
        }
        NationalityData nInfo = NationalityDataManager.Get ( p.nationalityID );
        if ( nInfo != null ) {
            nationObj.renderer.material.mainTexture = nInfo.LoadIcon ();
        }

        
        AddBonusIndicator(player, labelBonus);

        nationObj.SetActive ( true );
    }

    public void AddBonusIndicator(GameObject player, Label bonusLabel) {
        // Only players with a FieldPlayer or GoalKeeper get an indicator. It is attached to, or
        // reused on, the child named LabelBase(Clone) that FindChild returns, and it is pointed at
        // bonusLabel.
        FieldPlayer field_player = player.GetComponent<FieldPlayer>();
        GoalKeeper goal_keeper = player.GetComponent<GoalKeeper>();

        if (field_player == null && goal_keeper == null) {
            return;
        }
        
        var BVI = player.transform.FindChild("LabelBase(Clone)").GetComponent<BonusValueIndicator>();
        if (BVI == null) {
            BVI = player.transform.FindChild("LabelBase(Clone)").gameObject.AddComponent<BonusValueIndicator>();
        }
        BVI.bonusText = bonusLabel;
    }

    public void ChangeBonusIndicatorColor(FieldPlayer fp, GameObject bonusLabel) {
        BonusValueIndicator BVI = bonusLabel.GetComponent<BonusValueIndicator>();
        // bonusTypeRate 0 to 3 picks gray, yellow, orange or red; other values leave the colour
        // unchanged.
        switch (fp.bonusTypeRate) {
            case 0:
                BVI.subColor = Color.gray;
                break;
            case 1:
                BVI.subColor = new Color( 1f, 1f, 0f );
                break;
            case 2:
                BVI.subColor = new Color32( 255, 127, 0, 255 );
                break;
            case 3:
                BVI.subColor = Color.red;
                break;
        }
    }

    /// <summary>
    /// 敵選手のパラメータの数字をへばり付かせる
    /// </summary>
    /// <param name="player">プレイヤーオブジェクト</param>
    private void SetLabelsOnEnemyPlayer(GameObject player) {
        // Opponent labels show one figure: PlayerPower for outfielders and the five-stat sum for
        // keepers. No bonus label is made.
        float adjust = player.gameObject.transform.localScale.x / 48;

        // ステータスのラベルを作り外側へ吐き出す
        Label labelStatus = Instantiate(labelPrefab) as Label;
        labelStatus.textWidth = 50;
        labelStatus.gameObject.transform.parent = player.gameObject.transform;
        labelStatus.gameObject.transform.position = player.gameObject.transform.position + new Vector3(baseParamLabelOffset.x * adjust, baseParamLabelOffset.y * adjust, baseParamLabelOffset.z * adjust);
        labelStatus.gameObject.transform.rotation = player.gameObject.transform.rotation;
        labelStatus.textColor = baseParamColor;

        int status = 0;
        FieldPlayer fieldP = player.GetComponent(typeof(FieldPlayer)) as FieldPlayer;
        if (fieldP != null) {
            status = fieldP.PlayerPower;
        } else {
            GoalKeeper goalK = player.GetComponent(typeof(GoalKeeper)) as GoalKeeper;
            if (goalK != null) {
                status = goalK.Jump + goalK.Toughness + goalK.Stamina + goalK.Saving + goalK.Defense;
            }
        }
        labelStatus.Text = status.ToString();
        labelStatus.textColor = baseParamColor;

        enemylabelList.Add(labelStatus);

        //ナショナリティ用のフラグ（オブジェクト）を吐き出す
        GameObject nationObj = Instantiate ( m_nationality ) as GameObject;
        nationObj.transform.parent = player.transform;
        nationObj.transform.localPosition = nationalityFlagOffset;
        nationObj.transform.localEulerAngles = new Vector3 ( 0, 0, 0 );
        nationObj.transform.localScale = new Vector3 ( 0.6f, 0.4f, 0f );
        enemyNationalityFlagList.Add ( nationObj );

        Player p;
        if ( player.tag == "Field Player" ) {
            p = player.GetComponent<FieldPlayer>();
        } else {
            p = player.GetComponent<GoalKeeper>();
        }
        NationalityData nInfo = NationalityDataManager.Get ( p.nationalityID );
        if ( nInfo != null ) {
            nationObj.renderer.material.mainTexture = nInfo.LoadIcon();
        }

        nationObj.SetActive( true );
        
    }

    private void UpdateBonusLabel () {

        GameObject player = null;

        // The own keeper, outfielders and bench show their figures.
        if (playerTeam != null) {
            player = playerTeam.goalKeeper;
            UpdateParameterLabelsOnPlayer( player, true );

            int i = 0;
            for (; i < playerTeam.fieldPlayers.Length; ++i) {
                player = playerTeam.fieldPlayers[i];
                if ( player != null ) {
                    UpdateParameterLabelsOnPlayer( player, true );
                }
            }

            i = 0;
            for (; i < playerTeam.subPlayers.Length; ++i) {
                player = playerTeam.subPlayers[i];
                if ( player != null ) {
                    UpdateParameterLabelsOnPlayer( player, true );
                }
            }

            // Reserves are passed onThePitch = false, so their labels go blank.
            if ( playerTeam.reserves != null ) {
                i = 0;
                for ( ; i < playerTeam.reserves.Length; ++i ) {
                    player = playerTeam.reserves[i];
                    if ( player != null ) {
                        UpdateParameterLabelsOnPlayer( player, false  );
                    }
                }
            }
        }
    }

    /// <summary>
    /// パラメーターラベルを更新
    /// </summary>
    /// <param name="player">プレイヤーオブジェクト</param>
    private void UpdateParameterLabelsOnPlayer (GameObject player, bool onThePitch) {
        // Each child Label is classified: one with a BonusValueIndicator is the bonus label, one
        // with baseParamColor is the base label. Outfield bonus shows +bonusTotal and base shows
        // Total - bonusTotal; the keeper's bonus is gkCoachSysBonus * 5 and its base is the
        // five-stat sum. Zero shows blank. Example: Total 480 and bonusTotal 30 show +30 and 450.
        Debug.Log("UpdateParameterLabelsOnPlayer:" + player.name);

        FieldPlayer fieldPlayer;
        GoalKeeper goalKeeper;
        int score = 0;

        Label[] label = player.gameObject.GetComponentsInChildren<Label>();

        foreach ( Label tmpLabel in label) {
            if ( tmpLabel != null ) {
                var bvi = tmpLabel.GetComponent<BonusValueIndicator>();

                if ( bvi != null ) {
                    fieldPlayer = player.GetComponent<FieldPlayer>();
                    if ( fieldPlayer != null ) {
                        score = fieldPlayer.bonusTotal;

                        if (onThePitch) {
                            tmpLabel.Text = score == 0 ? string.Empty : "+" + score;
                            ChangeBonusIndicatorColor(fieldPlayer, tmpLabel.gameObject);
                        }
                        else {
                            tmpLabel.Text = string.Empty;
                        }

                        // テキストの大きさを調整するコード。16pxが96/3 [1/32] 拡大率が40pxで96/2.4 [0.4167]
                        tmpLabel.gameObject.transform.localScale = new Vector3( 1.3333334f, 0.6666667f, 0.020833334f );
                        // Every refresh re-scales the label and places it again beside the player,
                        // so labels follow players that moved or changed scale.
                        float adjust = player.transform.localScale.x / 48;
                        tmpLabel.gameObject.transform.position = player.gameObject.transform.position + new Vector3(bonusLabelOffset.x * adjust, bonusLabelOffset.y * adjust, bonusLabelOffset.z * adjust);
                        tmpLabel.gameObject.transform.rotation = player.gameObject.transform.rotation;
                    }
                    else {
                        //キーパー
                        goalKeeper = player.GetComponent< GoalKeeper >();
                        //ゴールキーパーの戦術ポイント表示
                        if(goalKeeper.gkCoachSysBonus > 0) {
                            tmpLabel.Text = "+" + (goalKeeper.gkCoachSysBonus * 5).ToString();
                        }
                        else {
                            tmpLabel.Text = string.Empty;
                        }

                        // テキストの大きさを調整するコード。16pxが96/3 [1/32] 拡大率が40pxで96/2.4 [0.4167]
                        tmpLabel.gameObject.transform.localScale = new Vector3( 1.3333334f, 0.6666667f, 0.020833334f );
                        float adjust = player.transform.localScale.x / 48;
                        tmpLabel.gameObject.transform.position = player.gameObject.transform.position + new Vector3(bonusLabelOffset.x * adjust, bonusLabelOffset.y * adjust, bonusLabelOffset.z * adjust);
                        tmpLabel.gameObject.transform.rotation = player.gameObject.transform.rotation;
                    }
                }
                else if ( tmpLabel.textColor == baseParamColor ) {
                    fieldPlayer = player.GetComponent<FieldPlayer>();
                    if ( fieldPlayer != null ) {
                        score = fieldPlayer.Total - fieldPlayer.bonusTotal;

                        if (onThePitch) {
                            tmpLabel.Text = score == 0 ? string.Empty : score.ToString();
                        }
                        else {
                            tmpLabel.Text = string.Empty;
                        }

                        // テキストの大きさを調整するコード。16pxが96/3 [1/32] 拡大率が40pxで96/2.4 [0.4167]
                        tmpLabel.gameObject.transform.localScale = new Vector3( 1.3333334f, 0.6666667f, 0.020833334f );
                        float adjust = player.transform.localScale.x / 48;
                        tmpLabel.gameObject.transform.position = player.gameObject.transform.position + new Vector3(baseParamLabelOffset.x * adjust, baseParamLabelOffset.y * adjust, baseParamLabelOffset.z * adjust);
                        tmpLabel.gameObject.transform.rotation = player.gameObject.transform.rotation;
                    }
                    else {
                        //キーパー
                        goalKeeper = player.GetComponent<GoalKeeper>();
                        score = goalKeeper.Toughness;
                        score += goalKeeper.Jump;
                        score += goalKeeper.Defense;
                        score += goalKeeper.Saving;
                        score += goalKeeper.Stamina;
                        if (onThePitch) {
                            tmpLabel.Text = score == 0 ? string.Empty : score.ToString();
                        }
                        else {
                            tmpLabel.Text = string.Empty;
                        }

                        // テキストの大きさを調整するコード。16pxが96/3 [1/32] 拡大率が40pxで96/2.4 [0.4167]
                        tmpLabel.gameObject.transform.localScale = new Vector3( 1.3333334f, 0.6666667f, 0.020833334f );
                        float adjust = player.transform.localScale.x / 48;
                        tmpLabel.gameObject.transform.position = player.gameObject.transform.position + new Vector3(baseParamLabelOffset.x * adjust, baseParamLabelOffset.y * adjust, baseParamLabelOffset.z * adjust);
                        tmpLabel.gameObject.transform.rotation = player.gameObject.transform.rotation;
                    }
                }
            }
        }
    }

    public void ResetLabel() {
        // Destroys and clears every label and flag list; a null entry is logged as an error and
        // skipped.
        Debug.Log("ResetLabel");
        for (int i = 0; i < labelList.Count; ++i) {
            if (labelList[i] != null) {
                Destroy(labelList[i].gameObject);
                labelList[i] = null;
            } else {
                Debug.LogError("labelList[" + i + "] is null");
            }
        }
        labelList.Clear();

        for (int i = 0; i < enemylabelList.Count; ++i) {
            if (enemylabelList[i] != null) {
                Destroy(enemylabelList[i].gameObject);
                enemylabelList[i] = null;
            } else {
                Debug.LogError("enemylabelList[" + i + "] is null");
            }
        }
        enemylabelList.Clear();

        for (int i = 0; i < nationalityFlagList.Count; ++i) {
            if (nationalityFlagList[i] != null) {
                Destroy(nationalityFlagList[i].gameObject);
                nationalityFlagList[i] = null;
            } else {
                Debug.LogError("nationalityFlagList[" + i + "] is null");
            }
        }
        nationalityFlagList.Clear();

        for (int i = 0; i < nationalityFlagList.Count; ++i) {
            if (nationalityFlagList[i] != null) {
                Destroy(nationalityFlagList[i].gameObject);
                nationalityFlagList[i] = null;
            } else {
                Debug.LogError("nationalityFlagList[" + i + "] is null");
            }
        }
        nationalityFlagList.Clear();

        for (int i = 0; i < enemyNationalityFlagList.Count; ++i) {
            if (enemyNationalityFlagList[i] != null) {
                Destroy(enemyNationalityFlagList[i].gameObject);
                enemyNationalityFlagList[i] = null;
            } else {
                Debug.LogError("enemyNationalityFlagList[" + i + "] is null");
            }
        }
        enemyNationalityFlagList.Clear();

        Debug.Log("end");
    }

    public void SetFriendPlayerEffect(GameObject _player, bool _show) {
        // Only cup or legend helpers in starting or bench positions get the effect. An existing
        // effect is toggled; a new one is made only when showing, on the player's layer.
        Player player = _player.GetComponent<Player>();
        if (player == null) {
            Debug.LogWarning("not found Player player=" + _player);
            return;
        }

        Debug.LogWarning("player.IsHelper=" + player.IsHelper);
        if ((player.IsHelper || player.IsLegendHelper) && player.positionID < PlayerPositionLabel.INDEX_START_RESERVER ) {
            // スタメンとベンチ
            GameObject objEffect = SearchFriendPlayerEffect(player.gameObject);
            if (objEffect != null) {
                GameStateManager.DeactivateChildren(objEffect, _show);
                objEffect.SetActiveRecursively(_show);
            } else {
                if (_show) {
                    var li = Instantiate(effectFriendPlayerPrefab) as GameObject;
                    li.transform.parent = player.transform;
                    li.transform.localPosition = Vector3.zero;
                    effectFriendPlayerList.Add(li);
                    Utility.SetLayerRecursively(li, player.gameObject.layer);
                }
            }
        }
    }

    private GameObject SearchFriendPlayerEffect(GameObject _player) {
        for (int i = 0; i < effectFriendPlayerList.Count; i++) {
            GameObject obj = effectFriendPlayerList[i];
            if (obj.transform.parent == _player.transform) {
                return obj;
            }
        }
        return null;
    }

    public void DeleteFriendPlayerEffect(GameObject _player) {
        // Removes and destroys the effect whose parent is this player.
        GameObject obj = SearchFriendPlayerEffect(_player.gameObject);
        if (obj != null) {
            for (int i = 0; i < effectFriendPlayerList.Count; i++) {
                if (effectFriendPlayerList[i] == obj) {
                    effectFriendPlayerList.Remove( obj );
                    GameObject.Destroy(obj);
                    obj = null;
                }
            }
        }
    }

    public void ResetFriendPlayerEffect() {
        for (int i = 0; i < effectFriendPlayerList.Count; i++) {
            Destroy(effectFriendPlayerList[i]);
            effectFriendPlayerList[i] = null;
        }
        effectFriendPlayerList.Clear();
    }

    /// <summary>
    /// ドラッグアンドドロップが終わると呼ばれます。
    /// 変更を反映させましょう。
    /// </summary>
    public void UpdatePlayerList () {
        Debug.Log("UpdatePlayerList");
        // In the starting view only rows with a PlayerListItem are counted, so labels are skipped
        // and j runs 0 for the keeper, 1 to 10 for outfielders and 11 to 15 for the bench.
        if ( nowClipItem == clipItemName.STARTING ) {
            if ( startingLinups.list != null ) {

                int count = startingLinups.list.Count, j = 0;
                PlayerListItem playerItem;
                for ( int i = 0; i < count; ++i ) {
                    playerItem = startingLinups.list.GetItem( i ).gameObject.GetComponent<PlayerListItem>();
                    if ( playerItem != null ) {
                        if ( j == 0 ) {
                            playerItem.UpdatePlayerParam( playerTeam.goalKeeper );
                        }
                        else if ( j < FIELD_PLAYER_NUM + 1 ) {
                            playerItem.UpdatePlayerParam( playerTeam.fieldPlayers[j - 1] );
                        }
                        else if ( j < SUB_PLAYER_NUM + FIELD_PLAYER_NUM + 1 ) {
                            playerItem.UpdatePlayerParam( playerTeam.subPlayers[j - ( FIELD_PLAYER_NUM + 1 )] );
                        }
                        ++j;
                    }
                }
            }
        }
        else if ( nowClipItem == clipItemName.RESERVE ) {
            // In the reserve view the row is |page start - choiceReservIndex| + 1; with page start
            // 20 and index 23 that is row 4.
            int _index = Mathf.Abs(footballerFilterAndSort.GetPageStartIndex() - choiceReservIndex);
            PlayerListItem playerItem = reserveMemberList.list.GetItem( _index + 1 ).gameObject.GetComponent<PlayerListItem>();
            playerItem.UpdatePlayerParam( choicePlayer );
        }
    }

    /// <summary>
    /// reserve選手のアバターのhbsを差し替える
    /// </summary>
    public bool ResetReserveAvatar() {
        return true;
    }


    /// <summary>
    /// スタメン編成中の選手をタップした時に呼ばれます。
    /// </summary>
    /// <param name="_player"></param>
    /// <param name="_onThePitch"></param>
    public void SetupPointLabels ( GameObject _player, bool _onThePitch ) {
        Debug.Log("SetupPointLabels:" + _player.name);
        // Labels are created the first time a player without any is tapped, then refreshed.
        Label[] label = _player.gameObject.GetComponentsInChildren<Label>();
        if (label.Length == 0) {
            SetLabelsOnPlayer(_player);
        }
        UpdateParameterLabelsOnPlayer(_player, _onThePitch);
    }

    /// <summary>
    /// コストラベルの表示/非表示を切り替え
    /// </summary>
    public void SetupCostLabel ( int nowCost, int maxCost ) {

        // maxCost 0 means no cap: only the current cost is shown, with two digits, in green.
        scoreBoard.SetDeckCost(true); //コストラベル表示

        if (maxCost == 0) {
            // コストボード表示用
            cost.text = string.Format("{0:00}", nowCost);
            cost.textColor = new Color(0, 255, 0);
        } else {
            // コストボード表示用
            cost.text = string.Format("{0:00}/{1:00}", nowCost, maxCost);
            // With a cap the text reads now/max, e.g. 07/10, red when the cap is exceeded and
            // green otherwise.
            if (nowCost > maxCost) {
                // コストボード表示用
                cost.textColor = new Color(255, 0, 0);
            } else {
                cost.textColor = new Color(0, 255, 0);
            }
        }
    }

    /// <summary>
    /// 替えの選手を登録する。
    /// </summary>
    public int SwitchReserves ( GameObject oldPitchPlayer, GameObject oldReservePlayer ) {

        // Records the outgoing pitch player as a reserve entry and puts it at the incoming
        // reserve's position in reservesList, matching by id or by helper reference. It then
        // replaces that entry in the filtered list and refreshes the sorted view. Returns -1 when
        // the reserve is not found and 0 otherwise.
        int ret = 0;

        Player _oldPitchPlayer;
        _oldPitchPlayer = oldPitchPlayer.GetComponent<FieldPlayer>();
        if (_oldPitchPlayer == null) {
            _oldPitchPlayer = oldPitchPlayer.GetComponent<GoalKeeper>();
        }

        Player _oldReservePlayer;
        _oldReservePlayer = oldReservePlayer.GetComponent<FieldPlayer>();
        if (_oldReservePlayer == null) {
            _oldReservePlayer = oldReservePlayer.GetComponent<GoalKeeper>();
        }

        playerIdData _data = new playerIdData();
        _data.PlayerID = _oldPitchPlayer.NumberInTheClub;
        _data.helperData = _oldPitchPlayer.helperData;
        _data.legend_helperData = _oldPitchPlayer.legend_helperData;
        _data.rarity_id = _oldPitchPlayer.rarityCount;
        _data.position_id = (FootballerPositionType)_oldPitchPlayer.positionCategory;
        _data.level = _oldPitchPlayer.CurrentLevel;

        int idx = 0;
        foreach(playerIdData temp in reservesList) {
            if (_oldReservePlayer.NumberInTheClub == temp.PlayerID
                || (temp.helperData != null && temp.helperData == _oldReservePlayer.helperData)
                || (temp.legend_helperData != null && temp.legend_helperData == _oldReservePlayer.legend_helperData)) {
                break;
            }
            idx++;
        }
        if (idx >= reservesList.Count) {
            return -1;
        }
        playerIdData reservePlayerIDData = null;
        reservePlayerIDData = reservesList[idx];
        // The replacement keeps the reserve's position: swapping starter 12 for reserve 40 at
        // index 3 leaves 12 at index 3.
        reservesList.RemoveAt(idx);
        reservesList.Insert(idx, _data);
        if (reservePlayerIDData != null) {
            footballerFilterAndSort.ReplaceFootballer(reservePlayerIDData, _data);
        }
        reservesListSorted = footballerFilterAndSort.GetProcessedFootballerList();

        return ret;
    }

    public int FoundedReserves(GameObject _go) {
        // Index of the player in the sorted reserve list, matched by NumberInTheClub, or -1.
        int _index = 0;
        Player _reservePlayer;
        _reservePlayer = _go.GetComponent<FieldPlayer>();
        if (_reservePlayer == null) {
            _reservePlayer = _go.GetComponent<GoalKeeper>();
        }

        foreach (playerIdData temp in reservesListSorted) {
            if (_reservePlayer.NumberInTheClub == temp.PlayerID) {
                break;
            }
            _index++;
        }
        if (_index >= reservesListSorted.Count) {
            return -1;
        }
        return _index;
    }

    public void ToggleCaptain(long numberInTheClub) {
        // Only outfield starters can be captain. Tapping the captain clears the armband; tapping
        // another player sets it only when no captain is set.
        if (playerTeam.IsSubFootballer(numberInTheClub)) {
            // 控え触ったら終了
            return;
        }
        if (playerTeam.IsFieldPlayer(numberInTheClub) == false) {
            // フィールドプレイヤーじゃない場合終了
            return;
        }

        // IDを比較してチェックの切り替え
        if (playerTeam.captainPlayerID == numberInTheClub) {
            playerTeam.captainPlayerID = null;
        } else {
            if (playerTeam.captainPlayerID == null) {
                playerTeam.captainPlayerID = numberInTheClub;
            }
        }
    }

    public void ToggleCoachSystem(long numberInTheClub, int toggleStatus) {
        // Bench footballers toggle super-sub status instead. Outside a match the list is saved to
        // up to three PlayerPrefs keys with the mode prefix and the unused slots are blanked; in a
        // match nothing is saved.
        if (playerTeam.IsSubFootballer(numberInTheClub)) {
            // 控え
            if (playerTeam.isSuperSubList(numberInTheClub)) {
                playerTeam.removeSuperSubList(numberInTheClub);
            } else {
                playerTeam.addSuperSubList(numberInTheClub);
            }
            int index = 0;

            if (game) {
                return;
            }

            string flav = string.Empty;
            if (teamSignUp) {
                flav = "CUP_";
            }
            if (teamLegend) {
                flav = "LEGEND_";
            }
            Debug.Log("<color=yellow>" + flav + "SUPERSUBPLAYER_SAVE!!</color>");
            foreach ( var id in playerTeam.superSubPlayerIDs ) {
                PlayerPrefs.SetString(flav + "SUPERSUBPLAYER_" + index++, id.ToString());
                Debug.Log("<color=white>" + flav + "SUPERSUBPLAYER_" + (index - 1) + " " + id.ToString() + "</color>");
            }
            for (int i = index; i < 3; ++i) {
                PlayerPrefs.SetString(flav + "SUPERSUBPLAYER_" + i, string.Empty);
                Debug.Log("<color=white>" + flav + "SUPERSUBPLAYER_" + i + " erase </color>");
            }

            return;
        }
        if ( playerTeam.IsFieldPlayer( numberInTheClub ) == false ) {
            // フィールドプレイヤーじゃない場合終了
            return;
        }

        switch ( toggleStatus ) {
            // toggleStatus 1 means captain, 2 star, 3 both, and anything else clears this player's
            // roles. A role already held moves on to the next status: 1 with a captain set tries
            // 2, 2 with a star set tries 3, and 3 with both set falls through to clearing. Each
            // recursion level saves the team.
            case 1: {
                    // Captainをセットできない場合は次のループへ
                    if ( playerTeam.captainPlayerID != null ) {
                        ToggleCoachSystem( numberInTheClub, toggleStatus + 1 );
                    } else {
                        playerTeam.captainPlayerID = numberInTheClub;

                        // starからキャプテンへ変化時はstarを解く
                        if (playerTeam.starPlayerID == numberInTheClub ) {
                            playerTeam.starPlayerID = null;
                        }
                    }
                }
                break;
            case 2: {
                    // Starをセットできない場合は次のループへ
                    if ( playerTeam.starPlayerID != null ) {
                        ToggleCoachSystem( numberInTheClub, toggleStatus + 1 );
                    } else {
                        // captain同士だったら外す
                        if (playerTeam.captainPlayerID == numberInTheClub ) {
                            playerTeam.captainPlayerID = null;
                        }
                        playerTeam.starPlayerID = numberInTheClub;
                    }
                }
                break;
            case 3: {
                    // 両方セット済みなら次のループへ
                    if (playerTeam.starPlayerID != null && playerTeam.captainPlayerID != null) {
                        ToggleCoachSystem(numberInTheClub, toggleStatus + 1);
                    } else {
                            playerTeam.captainPlayerID = numberInTheClub;
                            playerTeam.starPlayerID = numberInTheClub;
                    }
                }
                break;
            default: { // case 0
                    if (playerTeam.captainPlayerID == numberInTheClub) {
                        playerTeam.captainPlayerID = null;
                    }
                    if ( playerTeam.starPlayerID == numberInTheClub ) {
                        playerTeam.starPlayerID = null;
                    }
                }
                break;
        }
        playerTeam.SaveUserTeamData();
    }

    /// <summary>
    /// キャプテン・スター・スーパーサブのエフェクトを表示
    /// </summary>
    public void SetCoachSystemEffect(GameObject _player, bool _showCaptain, bool _showStar, bool _showSub) {
        // Ignored during match cut-scenes and for null players. With all flags false it removes
        // the own captain band if it sits on this player, and deletes the effect.
        if (m_isGame) {
            return;
        }
        if (_player == null) {
            return;
        }
        if ( !_showCaptain && !_showStar && !_showSub) {
            if (!m_isScouting
                && m_OwnCaptainBandObject != null
                && m_OwnCaptainBandObject.transform.parent == _player.transform) {
                DeleteCaptainBand();
            }

            DeleteCoachSystemEffect(_player);
            return;
        }

        Player player = _player.GetComponent<Player>();
        if (player == null) {
            Debug.LogWarning("not found Player player=" + _player);
            return;
        }

        // Starting and bench players only. The captain band is created on a captain when none
        // exists, outside scouting and with the coach system on; the effect object is reused or
        // created, and its three flags are set.
        if (player.positionID < PlayerPositionLabel.INDEX_START_RESERVER) {
            // スタメンとベンチ

            if (_showCaptain) {
                // キャプテンならバンドをつける
                if (!m_isScouting
                    && m_OwnCaptainBandObject == null
                    && IsCoachSystemOn()) {
                    LoadCaptainBand(player.gameObject);
                }
            } else {
                // バンドを外す
                if (!m_isScouting
                    && m_OwnCaptainBandObject != null
                    && m_OwnCaptainBandObject.transform.parent == _player.transform) {
                    DeleteCaptainBand();
                }
            }

            GameObject objEffect = SearchCoachSystemEffect(player.gameObject);
            if (objEffect != null) {
                EffectCoachSystemUpDown effect = objEffect.GetComponent<EffectCoachSystemUpDown>();
                effect.m_captainEffectFlag = _showCaptain;
                effect.m_starEffectFlag = _showStar;
                effect.m_subEffectFlag = _showSub;
            } else {
                var objInst = Instantiate(m_coachEffectPrefab) as GameObject;
                objInst.transform.parent = player.transform;
                objInst.transform.localPosition = Vector3.zero;
                coachEffectList.Add(objInst);
                Utility.SetLayerRecursively(objInst, player.gameObject.layer);

                EffectCoachSystemUpDown effect = objInst.GetComponent<EffectCoachSystemUpDown>();
                effect.m_captainEffectFlag = _showCaptain;
                effect.m_starEffectFlag = _showStar;
                effect.m_subEffectFlag = _showSub;
            }
        }
    }

    private GameObject SearchCoachSystemEffect(GameObject _player) {
        for (int i = 0; i < coachEffectList.Count; i++) {
            GameObject obj = coachEffectList[i];
            // Destroyed entries evaluate false in Unity's bool check and are skipped.
            if ( obj && obj.transform.parent == _player.transform) {
                return obj;
            }
        }
        return null;
    }

    /// <summary>
    /// 指定プレイヤーのコーチシステム効果を削除
    /// </summary>
    public void DeleteCoachSystemEffect(GameObject _player) {
        GameObject obj = SearchCoachSystemEffect(_player.gameObject);
        if (obj != null) {
            for (int i = 0; i < coachEffectList.Count; i++) {
                if (coachEffectList[i] == obj) {
                    coachEffectList.Remove( obj );
                    GameObject.Destroy(obj);
                    obj = null;
                }
            }
        }
    }

    /// <summary>
    /// 全コーチシステム効果を削除
    /// </summary>
    public void ResetCoachSystemEffect() {
        for (int i = 0; i < coachEffectList.Count; i++) {
            Destroy(coachEffectList[i]);
            coachEffectList[i] = null;
        }
        coachEffectList.Clear();
    }

    /// <summary>
    /// 選手にかかっているコーチシステムのエフェクトをクリアする。
    /// </summary>
    /// <param name="team">対象チーム</param>
    public void clearAllCoachEff( Team team) {
        // Clears the coach effects of a team's keeper, outfielders and bench.
        DeleteCoachSystemEffect(team.goalKeeper.gameObject);

        foreach( GameObject obj in team.fieldPlayers) {
            if (obj != null) {
                DeleteCoachSystemEffect(obj);
            }
        }

        foreach (GameObject obj in team.subPlayers) {
            if (obj != null) {
                DeleteCoachSystemEffect(obj);
            }
        }
    }

    public void SwitchCoachObject(bool isFlag) {
        // Picks one of two UV rectangles that share size and row and sit side by side, giving the
        // sprite its on or off look.
        if (isFlag) {
            m_coachOnOffObject.SetUVs(0f, 0.3487f, 0.2100977f, 0.0701f);
        } else {
            m_coachOnOffObject.SetUVs(0.2100977f, 0.3487f, 0.2100977f, 0.0701f);
        }
    }

    public void SwitchNationalObject(bool isFlag) {
        // Same two-frame choice for the partner indicator sprite.
        if (isFlag) {
            m_nationalOnOffObject.SetUVs(0f, 0.2763f, 0.2508143f, 0.0701f);
        }
        else {
            m_nationalOnOffObject.SetUVs(0.2508143f, 0.2763f, 0.2508143f, 0.0701f);
        }
    }

    /// <summary>
    /// キャプテンバンドの制御
    /// </summary>
    /// <param name="_captainBandState"></param>
    public void ToggleCaptainBand(CaptainBandState _captainBandState) {
        switch (_captainBandState) {
            case CaptainBandState.NONE:
                if (m_OwnCaptainBandObject != null) {
                    m_OwnCaptainBandObject.SetActive(false);
                }
                if (m_OppCaptainBandObject != null) {
                    m_OppCaptainBandObject.SetActive(false);
                }
                break;
            case CaptainBandState.OWNTEAM:
                if (m_OwnCaptainBandObject != null) {
                    m_OwnCaptainBandObject.SetActive(true);
                }
                if (m_OppCaptainBandObject != null) {
                    m_OppCaptainBandObject.SetActive(false);
                }
                break;
            case CaptainBandState.OPPTEAM:
                if (m_OwnCaptainBandObject != null) {
                    m_OwnCaptainBandObject.SetActive(false);
                }
                if (m_OppCaptainBandObject != null) {
                    m_OppCaptainBandObject.SetActive(true);
                }
                break;
            case CaptainBandState.CUTSCENE:
                if (m_OwnCaptainBandObject != null) {
                    m_OwnCaptainBandObject.SetActive(true);
                }
                if (m_OppCaptainBandObject != null) {
                    m_OppCaptainBandObject.SetActive(true);
                }
                break;
            default:
                Debug.LogError("ToggleCaptainBand, no _captainBandState");
                break;
        }
    }

    /// <summary>
    /// シーン上のキャプテンバンドを検索する
    /// </summary>
    public void SearchCaptainBands() {
        // Takes bands already in the scene by name, so none are created twice, and asks each to
        // sync with the avatar animation.
        if (m_OwnCaptainBandObject == null) {
            m_OwnCaptainBandObject = GameObject.Find("OwnCaptainBand");
            if (m_OwnCaptainBandObject != null) {
                CaptainBandControl script = m_OwnCaptainBandObject.GetComponent<CaptainBandControl>();
                script.NeedToSyncAnimation = true;
            }
        }

        if (m_OppCaptainBandObject == null) {
            m_OppCaptainBandObject = GameObject.Find("OppCaptainBand");
            if (m_OppCaptainBandObject != null) {
                CaptainBandControl script = m_OppCaptainBandObject.GetComponent<CaptainBandControl>();
                script.NeedToSyncAnimation = true;
            }
        }
    }

    /// <summary>
    /// プレイヤーチームのキャプテンバンドをロード
    /// </summary>
    public void LoadCaptainBand(GameObject tempCaptainObject) {
        // Creates the own band only when the coach system is on, the own side exists and no band
        // exists yet.
        if (!IsCoachSystemOn()) {
            return;
        }
        if (playerTeam == null) {
            Debug.LogError("Own team doesn't exist");
            return;
        }
        if (m_OwnCaptainBandObject != null) {
            Debug.LogWarning("Already exist own team's captain band");
            return;
        }

        // The band is parented to the captain with a zeroed local transform, its direct children
        // take the captain's layer, and it copies the animation list of the child Animation named
        // PlayerAvatar.
        if (tempCaptainObject != null) {
            m_OwnCaptainBandObject = Instantiate(m_CaptainBandPrefab) as GameObject;
            m_OwnCaptainBandObject.name = "OwnCaptainBand";
            m_OwnCaptainBandObject.transform.parent = tempCaptainObject.transform;
            foreach (Transform child in m_OwnCaptainBandObject.transform) {
                child.gameObject.layer = tempCaptainObject.gameObject.layer;
            }
            m_OwnCaptainBandObject.transform.localPosition = Vector3.zero;
            m_OwnCaptainBandObject.transform.localEulerAngles = Vector3.zero;
            m_OwnCaptainBandObject.transform.localScale = Vector3.one;

            var script = m_OwnCaptainBandObject.GetComponent<CaptainBandControl>();

            foreach (var aniComponent in tempCaptainObject.gameObject.GetComponentsInChildren<Animation>()) {
                if (aniComponent.transform.name == "PlayerAvatar") {
                    script.AvatarAnimation = aniComponent;
                }
            }
            script.CopyAnimationList();
        }
    }

    public void DeleteCaptainBand() {
        if (m_OwnCaptainBandObject != null) {
            Destroy(m_OwnCaptainBandObject);
            m_OwnCaptainBandObject = null;
        }
    }

    /// <summary>
    /// 対戦相手チームのキャプテンバンドをロード
    /// </summary>
    public void LoadOpponentCaptainBand() {
        // Opponent version: the captain comes from opposingTeam.GetCaptain, and nothing is created
        // when that returns null.
        if (!IsCoachSystemOn()) {
            return;
        }
        if (opposingTeam == null) {
            Debug.LogWarning("Opposing team doesn't exist");
            return;
        }
        if (m_OppCaptainBandObject != null) {
            Debug.LogWarning("Already exist captain band");
            return;
        }

        GameObject captainObject = opposingTeam.GetCaptain();
        if (captainObject != null) {
            m_OppCaptainBandObject = Instantiate(m_CaptainBandPrefab) as GameObject;
            m_OppCaptainBandObject.name = "OppCaptainBand";
            m_OppCaptainBandObject.transform.parent = captainObject.transform;
            foreach (Transform child in m_OppCaptainBandObject.transform) {
                child.gameObject.layer = captainObject.gameObject.layer;
            }
            m_OppCaptainBandObject.transform.localPosition = Vector3.zero;
            m_OppCaptainBandObject.transform.localEulerAngles = Vector3.zero;
            m_OppCaptainBandObject.transform.localScale = Vector3.one;

            var script = m_OppCaptainBandObject.GetComponent<CaptainBandControl>();

            foreach (var aniComponent in captainObject.gameObject.GetComponentsInChildren<Animation>()) {
                if (aniComponent.transform.name == "PlayerAvatar") {
                    script.AvatarAnimation = aniComponent;
                }
            }
            script.CopyAnimationList();
        }
    }

    private bool IsCoachSystemOn() {
        // Training matches never use the coach system; cup, night cup and legend read their
        // constants, and other types default to on. With no match, the registration flags decide,
        // again defaulting to on.
        if (game != null) {
            switch (game.matchType) {
                case TheGame.MatchType.TrainingMatch:
                    return false;
                case TheGame.MatchType.RepresentationGame:
                    return GameConstantDataManager.Get("ENABLE_COACH_SYS_IN_CUP").intValue > 0;
                case TheGame.MatchType.NightRepresentationGame:
                    return GameConstantDataManager.Get("ENABLE_COACH_SYS_IN_NIGHT_CUP").intValue > 0;
                case TheGame.MatchType.LegendMission:
                    return GameConstantDataManager.Get("ENABLE_COACH_SYS_IN_LEGEND").intValue > 0;
                default:
                    return true;
            }
        } else if (teamSignUp) {
            return GameConstantDataManager.Get("ENABLE_COACH_SYS_IN_CUP").intValue > 0;
        } else if (teamLegend) {
            return GameConstantDataManager.Get("ENABLE_COACH_SYS_IN_LEGEND").intValue > 0;
        }

        return true;
    }

    private bool IsEnablePartnerSystem() {
        // Same lookup for the partner (nationality) system, with a constant for each match type
        // and on as the default.
        if (game != null) {
            switch (game.matchType) {
                case TheGame.MatchType.OfficialLeague:
                    return GameConstantDataManager.Get("ENABLE_PARTNER_SYS_IN_LEAGUE").intValue > 0;
                case TheGame.MatchType.FriendlyMatch:
                    return GameConstantDataManager.Get("ENABLE_PARTNER_SYS_IN_FRIENDLY").intValue > 0;
                case TheGame.MatchType.TrainingMatch:
                    return GameConstantDataManager.Get("ENABLE_PARTNER_SYS_IN_TRAINING").intValue > 0;
                case TheGame.MatchType.RepresentationGame:
                    return GameConstantDataManager.Get("ENABLE_PARTNER_SYS_IN_CUP").intValue > 0;
                case TheGame.MatchType.NightRepresentationGame:
                    return GameConstantDataManager.Get("ENABLE_PARTNER_SYS_IN_NIGHT_CUP").intValue > 0;
                case TheGame.MatchType.LegendMission:
                    return GameConstantDataManager.Get("ENABLE_PARTNER_SYS_IN_LEGEND").intValue > 0;
                default:
                    return true;
            }
        } else if (teamSignUp) {
            return GameConstantDataManager.Get("ENABLE_PARTNER_SYS_IN_CUP").intValue > 0;
        } else if (teamLegend) {
            return GameConstantDataManager.Get("ENABLE_PARTNER_SYS_IN_LEGEND").intValue > 0;
        }

        return true;
    }

    #endregion private function
}
