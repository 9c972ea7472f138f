using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Network;
public class GameStateManager : MonoBehaviour {
    private const string ROOTED_RECORD_SENT = "rootedRecordSent";

    private static readonly string MANAGER_PREFAB = "Game/GameStateManager";
    private static readonly string LOGIN_SCENE    = "Login";
    private static GameStateManager instance = null;

    public static readonly string DEFAULT_BGM_PLAY = "04_tujyou";
    public static readonly string DEFAULT_SE_SCREEN_CHANGE = "17_gamen";

    public delegate bool CallbackChangeScene(GameScene next);

    private enum CostType {
        Training,
        Match,
        Legend,
        Kind
    }

    public static GameStateManager Instance { get { return GetInstance(); } }
    public static bool IsExistInstance { get { return instance != null; } }
    public static int UserId { get; private set; }
    public static int BlackListType { get; private set; }
    public static object SceneDeliveryData { get; set; }
    public static CallbackChangeScene OnChangeScene { get; set; }
    public static int RootCheatID = 3;

    public static GameStateParam<UserData> UserData = new GameStateParam<UserData>(typeof(Network.MessageGetUser), "UserData");
    public static GameStateParam<List<int>> TotalLoginData = new GameStateParam<List<int>>(typeof(Network.MessageGetUser), "TotalLoginCount");
    public static GameStateParam<TeamData> CupTeamData = new GameStateParam<TeamData>(typeof(Network.MessageGetUserTeam), "TeamData");
    public static GameStateParam<TeamData> LegendTeamData = new GameStateParam<TeamData>(typeof(Network.MessageGetLegendUserTeam), "TeamData");
    public static GameStateParam<TeamData> TeamData = new GameStateParam<TeamData>(typeof(Network.MessageGetUserTeam), "TeamData");
    public static GameStateParam<Dictionary<long, OwnedFootballerData>> OwnedFootballerData = new GameStateParam<Dictionary<long, OwnedFootballerData>>(typeof(Network.MessageGetUserTeam), "OwnedFootballers");
    public static GameStateParam<List<int>> FomationData = new GameStateParam<List<int>>(typeof(Network.MessageGetUserTeam), "Formations");
    public static GameStateParam<Dictionary<int, BarcodeFootballerData>> BarcodeFootballerData = new GameStateParam<Dictionary<int, BarcodeFootballerData>>(typeof(Network.MessageGetBarcodeFootballers), "BarcodeFootballers");
    public static GameStateParam<TutorialTeamData> TutoTeamData = new GameStateParam<TutorialTeamData>(typeof(Network.MessageGetTutorialTeam), "TeamData");
    public static GameStateParam<Dictionary<long, TutorialFootballerData>> TutoFootballerData = new GameStateParam<Dictionary<long, TutorialFootballerData>>(typeof(Network.MessageGetTutorialTeam), "OwnedFootballers");
    public static GameStateParam<List<int>> TutoFomationData = new GameStateParam<List<int>>(typeof(Network.MessageGetTutorialTeam), "Formations");
    public static GameStateParam<UniformItemSet> TutoFieldUniformItems = new GameStateParam<UniformItemSet>(typeof(Network.MessageGetTutorialTeam), "field_uniform_items");
    public static GameStateParam<UniformItemSet> TutoKeeperUniformItems = new GameStateParam<UniformItemSet>(typeof(Network.MessageGetTutorialTeam), "keeper_uniform_items");
    public static GameStateParam<Dictionary<int, TrainingTeamState>> TrainingTeamState = new GameStateParam<Dictionary<int, TrainingTeamState>>(typeof(Network.MessageGetTacticalTrainingStates), "States");
    public static GameStateParam<Dictionary<int, LeagueMatchState>> LeagueMatchState = new GameStateParam<Dictionary<int, LeagueMatchState>>(typeof(Network.MessageGetLeagueMatchStats), "States");
    public static GameStateParam<List<LeagueMatchHistory>> LeagueMatchHistory = new GameStateParam<List<LeagueMatchHistory>>(typeof(Network.MessageGetLeagueMatchStats), "Histories");
    public static GameStateParam<Dictionary<int, ItemStack>> ItemStack = new GameStateParam<Dictionary<int, ItemStack>>(typeof(Network.MessageGetUserItemStacks), "ItemStacks");
    public static GameStateParam<CupInfo> CupInfo = new GameStateParam<CupInfo>(typeof(Network.MessageGetCupInfo), "InfoData");
    public static GameStateParam<NightCupInfo> NightCupInfo = new GameStateParam<NightCupInfo>(typeof(Network.MessageGetNightCupInfo), "InfoData");
    public static GameStateParam<LegendInfo> LegendInfo = new GameStateParam<LegendInfo>(typeof(Network.MessageGetLegendInfo), "InfoData");

    private static LoginBonus BonusData { get; set; }
    public static bool IsJumpInvite { get; set; }
    public static bool IsJumpItemEmblem { get; set; }
    public static bool IsFirstBonus { get; set; }
    public static bool IsCheckMemory { get; set; }
    public static bool IsCheckCampaign { get; set; }
    public static GameScene SceneJumpToShop { get; set; }
    public static bool IsCheckTopWebView { get; set; }
    public static bool IsDeckSignUp { get; set; }

    public enum LegendMissionTabType{
        TOP,
        FRIENDSELECT,
        DISPATCH,
        CHANGE
    }

    public enum RepresentationType{
        TOP,
        FRIENDSELECT,
        DISPATCH,
        CHANGE
    }

    public static RepresentationType CurrentRepresentationType = RepresentationType.TOP;
    public static LegendMissionTabType CurrentLegendMissionTabType = LegendMissionTabType.TOP;

    public static bool IsLegendDeck { get; set; }
    public static bool IsLegendStampOk { get; set; }
    public static int IsMissionOkCnt { get; set; }
    public static bool IsStartGame { get; set; }
    public static bool m_jumpToBFBPointShop = false;
    public GameStatusBar prefabStatusBar;
    public GameMenuBar prefabMenuBar;
    public GameObject prefabBackGround;
    public ImageScreenForLevelUp prefabImageScreenLevelUp;
    private static GameStatusBar objectStatusBar = null;
    private static GameMenuBar objectMenuBar = null;
    private static GameObject objectBackGround = null;
    private static bool execute = false;
    private static GameScene scene = GameScene.Top;
    private static GameScene prevScene = GameScene.Top;
    private static GameScene nextScene = GameScene.Top;
    private static object nextDeliveryData = null;
    private static int bonusDialogCnt = 0;
    private static ResourceLoader resourceLoader = null;

    #region UAB_Download_Status
    public static DownloadStatus UABDownloadStatusFlag = DownloadStatus.INITIAL;
    public enum DownloadStatus{
        INITIAL,
        DOWNLOADING,
        DOWNLOADED_TO_TOP
    };
    #endregion

    public static GameStateManager GetInstance()
    {
        if(instance == null)
        {
            Object manager = Resources.Load(MANAGER_PREFAB);
            GameObject.Instantiate(manager);
        }
        return instance;
    }

    public void DestroyInstance()
    {
        if(instance != null)
        {
            DestroyObject(instance.gameObject);
            instance = null;
        }
    }
    
    public void OnApplicationQuit()
    {
        if(instance != null)
        {
            Destroy(instance);
        }
    }

    public void OnLevelWasLoaded(int level)
    {
    }

    public void Awake()
    {
        if(instance != null)
        {
            Destroy(gameObject);
            return;
        }
        
        DontDestroyOnLoad(gameObject);
        instance = this;
        
        Debug.Log("GameStateManager#Awake");

        objectStatusBar = GameObject.Instantiate(prefabStatusBar) as GameStatusBar;
        DontDestroyOnLoad(objectStatusBar);
        objectMenuBar = GameObject.Instantiate(prefabMenuBar) as GameMenuBar;
        DontDestroyOnLoad(objectMenuBar);
        objectBackGround = GameObject.Instantiate(prefabBackGround) as GameObject;
        DontDestroyOnLoad(objectBackGround);
        
        objectStatusBar.gameObject.transform.parent = transform;
        objectMenuBar.gameObject.transform.parent = transform;
        objectBackGround.gameObject.transform.parent = transform;
        
        resourceLoader = gameObject.GetComponent<ResourceLoader>();

        SetUseFullScreen(true);
        ExitGame(true);
    }

    public void OnDestroy()
    {
        if(instance == this)
        {
            Destroy(objectStatusBar);
            Destroy(objectMenuBar);
            Destroy(objectBackGround);
            
            instance = null;
        }
    }
    
    public void OnApplicationPause(bool bPause)
    {
    }
    

    private static System.Diagnostics.Stopwatch updateTimer = new System.Diagnostics.Stopwatch();
    private static StopWatchTimer updateDataTimer = new StopWatchTimer();
    private static System.TimeSpan nowTime = new System.TimeSpan(0);
    private static System.TimeSpan prevTime  = new System.TimeSpan(0);
    private static bool timeError = false;
    private static System.TimeSpan lastSecCheckTime = new System.TimeSpan(0);
    private static bool secUpdateFlag = false;
    private static int recoveryTimeCostTraiing = 0;
    private static int recoveryTimeCostMatch = 0;
    private static int recoveryTimeCostLegend = 0;
    private static System.TimeSpan startTimeCostTraining = new System.TimeSpan(0);
    private static System.TimeSpan startTimeCostMatch = new System.TimeSpan(0);
    private static System.TimeSpan startTimeCostLegend = new System.TimeSpan(0);

    public void Update() {
        if(execute == false)
        {
            return;
        }

        UpdateFrameTime();
        if(secUpdateFlag == false){
            secUpdateFlag = (lastSecCheckTime.Seconds != nowTime.Seconds);
            if(secUpdateFlag){
                lastSecCheckTime = nowTime;
            }
        }
        if (timeError) {
            DialogManager dm = DialogManager.Instance;
            if (dm.IsModal == false) {
                string userid = "-";
                string session_id = "-";
                if (UserData.Value != null){
                    userid = UserData.Value.id.ToString();
                }
                if (string.IsNullOrEmpty(NetworkManager.Instance.SessionId) == false){
                    session_id = NetworkManager.Instance.SessionId;
                }
                string msg = string.Format(TextDataManager.Change("C_NETWORK_MESSGE_FRAME_TIME_ERROR"));
                dm.CallSystemDialog(
                    msg,
                    SystemDialog.AppearanceType.Error,
                    SystemDialog.ButtonType.Ok,
                    delegate(Dialog dialog, int result) {
                    GameStateManager.GotoLogin();
                }
                    , 0
                );
            }
        }
        UpdateHealCost();
        secUpdateFlag = false;

        UserData userData = UserData.Value;
    }

    private static void UpdateFrameTime() {
        nowTime = updateDataTimer.GetElapsed();
        if (timeError == false) {
            System.TimeSpan gap = prevTime - nowTime;
            if (gap > NetworkDefine.LIMIT_PREV_FRAME_TIME_GAP) {
                UnityEngine.Debug.LogWarning("fatal error FrameTime back now="+nowTime+" prev="+prevTime+" gap="+gap);
                timeError = true;
            }
        }
        prevTime = nowTime;
    }

    private static void UpdateHealCost() {
        UserData userData = UserData.Value;
        HealCost(
            CostType.Training
            , recoveryTimeCostTraiing
            , userData.max_training_point
            , ref userData.training_point
            , ref userData.seconds_to_recover_training_point
            , ref startTimeCostTraining
        );
        HealCost(
            CostType.Match
            , recoveryTimeCostMatch
            , userData.max_match_point
            , ref userData.match_point
            , ref userData.seconds_to_recover_match_point
            , ref startTimeCostMatch
        );
        HealCost(
            CostType.Legend
            , recoveryTimeCostLegend
            , userData.max_legend_point
            , ref userData.legend_point
            , ref userData.seconds_to_recover_legend_point
            , ref startTimeCostLegend
        );
    }

    private static void HealCost(CostType type, int pntsec, int max, ref int now, ref int full, ref System.TimeSpan startTime) {
        int need = max - now;
        if (need <= 0) {
            return;
        }
        System.TimeSpan diff = nowTime - startTime;
        int full2 = (int) diff.TotalSeconds / pntsec;
        full2 = System.Math.Max(full2, 0);

        if (secUpdateFlag) {
            startTime = startTime + new System.TimeSpan(0, 0, full2 * pntsec);
            GameStateManager.AddCost(type, false, full2, pntsec, max, ref now, ref full, ref startTime);
        }
    }
    
    private static bool AddCost(CostType type, bool test, int add, int pntsec, int max, ref int now, ref int full, ref System.TimeSpan startTime) {
        int next = now + add;
        if (next > max) {
            next = max;
        }else if (next < 0) {
            UnityEngine.Debug.LogWarning("cost missing type="+type+" now="+now+" need="+add+" test="+test);
            return false;
        }

        if (test) {
            return true;
        }
        now = next;
        if (now >= max) {
            full = 0;
        } else {
            if (full == 0) {
                startTime = nowTime;
            }
            full = (max - now) * pntsec - (int)(nowTime - startTime).TotalSeconds;
        }
        return true;
    }
    
    private static void CalcCostLastTime(CostType type, int pntsec, int max, int now, int full, ref System.TimeSpan startTime) {
        int need = max - now;
        int diff = full - need * pntsec;
        startTime = nowTime + new System.TimeSpan(0, 0, diff);
    }
    public static bool IsInGame {
        get { return execute; }
    }
    
    public static void StartGame(string sessionId, int userId, System.DateTime serverTime, LoginBonus bonusData, int blackListType) {
        GameStateManager instance = GetInstance();
        
        if (execute == true) {
            return;
        }
        Debug.Log("GameStateManager#StartGame");
        
        UserId = userId;
        NetworkManager.Instance.StartSession(sessionId);
        System.TimeSpan diff = System.DateTime.Now - serverTime;
        NetworkManager.Instance.StartServerTimeCheck(diff);
        BonusData = bonusData;
        BlackListType = blackListType;

        secUpdateFlag = true;
        updateTimer.Reset();
        updateTimer.Start();
        updateDataTimer.Reset();
        updateDataTimer.Start();
        prevTime = new System.TimeSpan(0);
        timeError = false;
        UpdateFrameTime();
        lastSecCheckTime = nowTime;
        
        UserData.ResetOnSetup();
        UserData.OnSetup += new GameStateParam<global::UserData>.CallbackSetup(GameStateManager.UserDataSetup);
        OwnedFootballerData.ResetOnSetup();
        OwnedFootballerData.OnSetup += new GameStateParam<Dictionary<long, OwnedFootballerData>>.CallbackSetup(GameStateManager.OwnedFootballerDataSetup);
        BarcodeFootballerData.ResetOnSetup();
        BarcodeFootballerData.OnSetup += new GameStateParam<Dictionary<int, BarcodeFootballerData>>.CallbackSetup(GameStateManager.BarcodeFootballerDataSetup);

        GameStateManager.StartGameEtc();

        if (SaveDataManager.Data.makeUserData == false) {
            SaveDataManager.Data.makeUserData = true;
            SaveDataManager.Save();
        }
        TotalLoginData.GetServer(StartGameGetCallbackErrorDialog, null);
        UserData.GetServer(StartGameGetCallbackErrorDialog, StartGameGetCallbackNextTeam, false);
        Debug.Log("************************ StartGame ******************************");
    }
    
    private static void StartGameEtc() {
        IsJumpInvite = false;
        IsJumpItemEmblem = false;
        IsFirstBonus = false;
        IsCheckMemory = false;
        IsCheckCampaign = false;
        IsCheckTopWebView = false;
        SceneJumpToShop = GameScene.Kind;
        IsStartGame = false;
        GameResult.ResetThemAll();
        ShootingMinigameMain.Clean();
        SelfTrainingScene.Clean();
        ShopScene.Clean();
    }

    private static void StartGameGetCallbackNextTeam(bool isSuccessAll) {
        if (isSuccessAll) {
            TeamData.GetServer(StartGameGetCallbackErrorDialog, StartGameGetCallbackNextOwnedFootballerData, false);
        } else {
            return;
        }
    }

    private static void StartGameGetCallbackNextOwnedFootballerData(bool isSuccessAll) {
        if (isSuccessAll) {
            OwnedFootballerData.GetServer(StartGameGetCallbackErrorDialog, null);
            FomationData.GetServer(StartGameGetCallbackErrorDialog, StartGameGetCallbackNextBarcode, false);
        } else {
            return;
        }
    }


    private static void StartGameGetCallbackNextBarcode(bool isSuccessAll) {
        if (isSuccessAll) {
            BarcodeFootballerData.GetServer(StartGameGetCallbackErrorDialog, StartGameGetCallbackNextTraining, false);
        } else {
            return;
        }
    }

    private static void StartGameGetCallbackNextTutorialTeam(bool isSuccessAll) {
        if (isSuccessAll) {
            TutoTeamData.GetServer(StartGameGetCallbackErrorDialog, StartGameGetCallbackNextTutorialOwnedFootballerData, false);
        } else {
            return;
        }
    }


    private static void StartGameGetCallbackNextTutorialOwnedFootballerData(bool isSuccessAll) {
        if (isSuccessAll) {
            TutoFootballerData.GetServer(StartGameGetCallbackErrorDialog, null);
            TutoFomationData.GetServer(StartGameGetCallbackErrorDialog, null);
            TutoFieldUniformItems.GetServer(StartGameGetCallbackErrorDialog, null);
            TutoKeeperUniformItems.GetServer(StartGameGetCallbackErrorDialog, StartGameGetCallbackNextTraining, false);
        } else {
            return;
        }
    }


    private static void StartGameGetCallbackNextTraining(bool isSuccessAll) {
        if (isSuccessAll) {
            TrainingTeamState.GetServer(StartGameGetCallbackErrorDialog, StartGameGetCallbackNextLeague, false);
        } else {
            return;
        }
    }

    private static void StartGameGetCallbackNextLeague(bool isSuccessAll) {
        if (isSuccessAll) {
            LeagueMatchState.GetServer(StartGameGetCallbackErrorDialog, null);
            LeagueMatchHistory.GetServer(StartGameGetCallbackErrorDialog, StartGameGetCallbackNextNightCupInfo, false);
        } else {
            return;
        }
    }

    private static void StartGameGetCallbackNextNightCupInfo(bool isSuccessAll) {
        if (isSuccessAll) {
            NightCupInfo.GetServer(StartGameGetCallbackErrorDialog, StartGameGetCallbackNextCupInfo, false);
        } else {
            return;
        }
    }


    private static void StartGameGetCallbackNextCupInfo(bool isSuccessAll) {
        if (isSuccessAll) {
            CupInfo.GetServer(StartGameGetCallbackErrorDialog, StartGameGetCallbackNextCupTeam, false);
        } else {
            return;
        }
    }


    private static void StartGameGetCallbackNextCupTeam(bool isSuccessAll) {
        if (isSuccessAll) {
            _CupTeamData = null;
            int cns = getCupDeckCupNumber();
            Debug.LogWarning("cup_number "+cns);
            if(cns > 0){
                (new MessageGetUserTeam(delegate(Message message) {
                    if (message.IsSuccess) {
                        Network.MessageGetUserTeam msg = (Network.MessageGetUserTeam) message;
                        _CupTeamData = msg.TeamData;
                        StartGameGetCallBackNextLegendInfo(true);
                        return true;
                    } else {
                        return false;
                    }
                }, 0, cns, null)).Send();
            }else{
                StartGameGetCallBackNextLegendInfo(true);
            }
        } else {
            return;
        }
    }


    private static void StartGameGetCallBackNextLegendInfo(bool isSuccessAll) {
        if (isSuccessAll) {
            LegendInfo.GetServer(StartGameGetCallbackErrorDialog, StartGameGetCallbackNextItem, false);
        } else {
            return;
        }
    }
    private static void StartGameGetCallbackNextItem(bool isSuccessAll) {
        if (isSuccessAll) {
            ItemStack.GetServer(StartGameGetCallbackErrorDialog, StartGameGetCallbackTradeInfo, false);
        } else {
            return;
        }
    }
    private static void StartGameGetCallbackTradeInfo(bool isSuccessAll){
        if (isSuccessAll) {
            
            (new MessageTradeNotify(delegate(Message message) {
                if(message.IsSuccess){
                    Network.MessageTradeNotify msg = (Network.MessageTradeNotify) message;
                    if (msg.IsTradeIcon()) {
                        SetTradeIcon(true);
                    }else{
                        SetTradeIcon(false);
                    }
                    StartGameSendReceipt(true);
                    return true;
                }else{
                    return false;
                }
            }, 0)).Send();
        } else {
            return;
        }
    }
    
    private static void StartGameSendReceipt(bool isSuccessAll)
    {
        if(isSuccessAll == false){
            return;
        }
        StartGameSendReceiptCallback(null);
    }
    
    private static bool StartGameSendReceiptCallback(Network.Message message)
    {
        Debug.Log("bfb_debug : StartGameSendReceiptCallback");
        bool continueAfterCheck = false;
        if (message == null)
        {
            continueAfterCheck = true;
        }
        else
        {
            MessagePurchaseShopBFBPointStateAndroid msg = (MessagePurchaseShopBFBPointStateAndroid) message;
            if (message.IsSuccess)
            {
                Debug.Log("Success");
                continueAfterCheck = true;
                
                UserData userData = UserData.Value;
                userData.Money = msg.Money;
                userData.AfterSetup();
                
                SaveDataManager.Data.shop_signature = null;
                SaveDataManager.Data.shop_package_name = null;
                SaveDataManager.Data.shop_order_id = null;
                SaveDataManager.Data.shop_product_id = null;
                SaveDataManager.Data.shop_developer_payload = null;
                SaveDataManager.Data.shop_purchase_time = null;
                SaveDataManager.Data.shop_purchase_state = null;
                SaveDataManager.Data.shop_purchase_token = null;
                SaveDataManager.Save();
            }
            else
            {
                DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_ANDROID_BFB_POINT_RETRY_CONFIRM"),
                       SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
                       CallbackAndroidPurchase,
                       0.0f, -1);
            }
        }
        if (continueAfterCheck)
        {
            if (SaveDataManager.Data.shop_signature != null)
            {
                MessagePurchaseShopBFBPointStateAndroid.SendParameter param = new MessagePurchaseShopBFBPointStateAndroid.SendParameter();
                param.signature = SaveDataManager.Data.shop_signature;
                param.package_name = SaveDataManager.Data.shop_package_name;
                param.order_id = SaveDataManager.Data.shop_order_id;
                param.product_id = SaveDataManager.Data.shop_product_id;
                param.developer_payload = SaveDataManager.Data.shop_developer_payload;
                param.purchase_time = SaveDataManager.Data.shop_purchase_time;
                param.purchase_state = SaveDataManager.Data.shop_purchase_state;
                param.purchase_token = SaveDataManager.Data.shop_purchase_token;
                Debug.Log("signature:" + (param.signature != null ? "(set)" : "(null)"));
                Debug.Log("package_name:" + param.package_name);
                Debug.Log("order_id:" + param.order_id);
                Debug.Log("product_id:" + param.product_id);
                Debug.Log("developer_payload:" + param.developer_payload);
                Debug.Log("purchase_time:" + param.purchase_time);
                Debug.Log("purchase_state:" + param.purchase_state);
                Debug.Log("purchase_token:" + (param.purchase_token != null ? "(set)" : "(null)"));
                MessagePurchaseShopBFBPointStateAndroid msg = new MessagePurchaseShopBFBPointStateAndroid(StartGameSendReceiptCallback,param);
                msg.Send();
            }
            else
            {
                Debug.Log("UserData.Value.use_agreement = " + UserData.Value.use_agreement);
                if (UserData.Value.use_agreement == 0)
                {
                    //利用規約未同意の場合はログイン画面に飛ばす
                    LoginScene.setState(1);
                }
                else
                {
#if  UNITY_ANDROID || UNITY_IPHONE
                    //続けられそうな場合はGameScene.Topにもどる
                    StartGameSendRootMsg();
#else
					StartGameSendRootMsg();
#endif
                }
            }
        }
        return continueAfterCheck;
    }

    public static void CallbackAndroidPurchase(Dialog _dialog, int _result)
    {
        Debug.Log("bfb_debug : CallbackAndroidPurchase _result = " + _result);
        if (_result == 1)
        {
            StartGameSendReceiptCallback(null);
        }
        else if (_result == 2)
        {
            DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_ANDROID_BFB_POINT_RETRY_LAST_CONFIRM"),
                   SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
                   CallbackAndroidLastConfirm,
                   0.0f, -1);
        }
    }
    public static void CallbackAndroidLastConfirm(Dialog _dialog, int _result)
    {
        if (_result == 1)
        {
            SaveDataManager.Data.shop_signature = null;
            SaveDataManager.Data.shop_package_name = null;
            SaveDataManager.Data.shop_order_id = null;
            SaveDataManager.Data.shop_product_id = null;
            SaveDataManager.Data.shop_developer_payload = null;
            SaveDataManager.Data.shop_purchase_time = null;
            SaveDataManager.Data.shop_purchase_state = null;
            SaveDataManager.Data.shop_purchase_token = null;
            SaveDataManager.Save();
            StartGameSendReceiptCallback(null);
        }
        else if (_result == 2)
        {
            StartGameSendReceiptCallback(null);
        }
    }

    /// <summary>
    /// check利用規約
    /// </summary>
    public static void gameStartFromUserPolicy()
    {
        StartGameSendRootMsg();
    }
    
    /// <summary>
    /// 脱獄チェック
    /// </summary>
    public static void StartGameSendRootMsg()
    {
		bool rootTestFlg=true;
		if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("FORCE_LOG_USER_CHEAT_FOR_ROOT")){
			if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("FORCE_LOG_USER_CHEAT_FOR_ROOT").intValue==0){
				rootTestFlg=false;
			}
		}
        
        if (!Settings.Instance.IsSentRoot || rootTestFlg) {
            if(InitialScene.isRooted())
            {
                SendRootedData();
            }else{
                StartGameGetCallbackNextFinish(true);
            }
        }else{
            StartGameGetCallbackNextFinish(true);
        }
    }
    
    private static void StartGameGetCallbackNextFinish(bool isSuccessAll) {
        if (isSuccessAll) {
            nextScene = prevScene = scene = GameScene.Top;
            Sound.PlayBgm(DEFAULT_BGM_PLAY);
            
            if (UserData.Value.tutorial != TutorialState.COMPLETION){
                LoginBonus pseudoBonus = new LoginBonus();
                pseudoBonus.isBonus = true;
                pseudoBonus.friendPoint = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("LOGIN_BONUS_FRIEND_POINT").intValue;
                int itemId = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("LOGIN_BONUS_FIRST_ID").intValue;
                LoginBonusItemData[] list = LoginBonusItemDataManager.MakeItemList(itemId);
                if(list != null){
                    for (int i=0;i<list.Length;i++) {
                        pseudoBonus.item_id.Add(list[i].item_id);
                        pseudoBonus.item_amount.Add(list[i].amount);
                    }
                }
                BonusData = pseudoBonus;
                IsFirstBonus = true;
                SetEnableScrollMenuBar(false);
            }
            if (LoginBonusItemDataManager.IsExistInstance) {
                LoginBonusItemDataManager.Instance.Reset();
                Object.Destroy(LoginBonusItemDataManager.Instance.gameObject);
            }

            GotoScene();
            execute = true;
        } else {
            return;
        }
    }

    private static bool StartGameGetCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status) {
        if (error == Network.ErrorType.Connect) {
            GotoLogin();
            return true;
        } else {
            return false;
        }
    }
    
        
    public static void ExitGame(bool force = false) {
        GameStateManager instance = GetInstance();
        
        if (execute == false && force == false) {
            return;
        }
        
        Debug.Log("GameStateManager#ExitGame");
        
        execute = false;
        updateTimer.Stop();
        updateDataTimer.Stop();
        OnChangeScene = null;
        SceneDeliveryData = null;
        nextDeliveryData = null;
        GameStateParamManager.ClearFinish();
        
        UserData.ResetOnSetup();
        OwnedFootballerData.ResetOnSetup();
        BarcodeFootballerData.ResetOnSetup();


        UserData.ClearData();
        TotalLoginData.ClearData();
        CupTeamData.ClearData();
        TeamData.ClearData();
        OwnedFootballerData.ClearData();
        FomationData.ClearData();
        BarcodeFootballerData.ClearData();

        TrainingTeamState.ClearData();
        LeagueMatchState.ClearData();
        LeagueMatchHistory.ClearData();
        ItemStack.ClearData();
        CupInfo.ClearData();
        NightCupInfo.ClearData();
        LegendInfo.ClearData();
        LegendTeamData.ClearData();

        ExitGameEtc();

        DialogManager.Instance.DestroyAppliDialog();
        NetworkManager.Instance.EndServerTimeCheck();
        NetworkManager.Instance.EndSession();
        UserId = 0;
    }

    private static void ExitGameEtc() {
        TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame;
        if (game != null) {
            Destroy(game.gameObject);
        }
        Team[] teams = FindObjectsOfType(typeof(Team)) as Team[];
        foreach (Team team in teams) {
            team.ResetTeamAndPlayers();
        }
        
        FinishPattern[] finishes = FindObjectsOfType(typeof(FinishPattern)) as FinishPattern[];
        foreach (FinishPattern finish in finishes) {
            Destroy(finish.gameObject);
        }
        ShootingMinigameMain.Clean();
        SelfTrainingScene.Clean();
        ShopScene.Clean();
        
    }
    
    public static void GotoLogin() {
        Debug.Log("GameStateManager#GotoLogin");
        GameStateManager instance = GetInstance();
        
        ExitGame(false);
        
        if (Application.loadedLevelName != LOGIN_SCENE) {
            GameStateManager.GetInstance().DestroyInstance();
            Debug.Log("load login scene");
            LoadLevelAndEffect(LOGIN_SCENE);
        } else {
            LoginScene login = FindObjectOfType(typeof(LoginScene)) as LoginScene;
            if (login != null) {
                login.CallbackCloseWindow(0);
            }
        }
    }
    
    public static void SetUseFullScreen(bool use) {
        GameStateManager instance = GetInstance();
        
        DeactivateChildren(objectStatusBar.gameObject, !use);
        DeactivateChildren(objectMenuBar.gameObject, !use);
        
        objectStatusBar.gameObject.SetActiveRecursively(!use);
        objectMenuBar.gameObject.SetActiveRecursively(!use);
        SetBackgroundVisible(!use);
        
        if (use == false && resourceLoader != null){
            resourceLoader.enabled = true;
            resourceLoader = null;
        }
    }
    
    public static void SetScreenForRepresentationGame(bool use) {
        GameStateManager instance = GetInstance();
        SetUseFullScreen(use);
        DeactivateChildren(objectMenuBar.gameObject, false);
        objectMenuBar.gameObject.SetActiveRecursively(false);
    }
    
    public static void SetBackgroundVisible(bool visible) {
        GameStateManager instance = GetInstance();
        
        DeactivateChildren(objectBackGround.gameObject, visible);
        objectBackGround.gameObject.SetActiveRecursively(visible);
    }
    
    public static void SetBackgroundImage(int idnt) {
        GameStateManager instance = GetInstance();
        
        objectBackGround.renderer.material.mainTexture = ClubLevelData.LoadBackground(idnt);
    }
    
    public static void SetBackgroundImageUser() {
        GameStateManager instance = GetInstance();
        
        SetBackgroundImage(UserData.Value.clubLevelData.background_id);
    }

    public static void SetBackgroundImageGrid() {
        GameStateManager instance = GetInstance();
        
        SetBackgroundImage(0);
    }
    public static GameScene Scene {
        get { return scene; }
    }
    public static GameScene PrevScene {
        get { return prevScene; }
    }
    
    public static void GotoSceneFromMenuBar(GameScene next, object delivery = null) {
        bool isOk = true;

        switch(next)
        {
            case GameScene.Top:
            case GameScene.Shop: 
            isOk = true;
            break;
            default:
            if(delivery != null){
                isOk = true;
            }else{
                isOk = false;
            }
            break;

        }
        switch(scene){
            case GameScene.Training:
            case GameScene.Barcode:
            isOk = true;
            break;

            default:
            break;
        }

        if(isOk){
            GameStateManager instance = GetInstance();

            if (scene != next) {
                nextScene = next;
                nextDeliveryData = delivery;
                
                if (OnChangeScene != null && OnChangeScene.Invoke(next) == false) {
                    Debug.Log("GotoScene cancel");
                    UpdateNowScene();
                    return;
                }
                switch(scene){
                    case GameScene.Training:
                    case GameScene.Barcode:
                    PurchaseRecoveryScene.setNextScene(next);
                    LoadLevelAndEffect("PurchaseRecoveryScene");

                    break;
                    default:
                    GotoNextScene();
                    break;
                }
            }
        }else{
            PurchaseRecoveryScene.setNextScene(next);
            LoadLevelAndEffect("PurchaseRecoveryScene");
        }
    }

    public static void GotoScene(GameScene next, object delivery, bool force)
    {
        GameStateManager instance = GetInstance();
        
        if (scene != next || force) {
            nextDeliveryData = delivery;
            prevScene = scene;
            scene = next;
            
            UpdateNowScene();
            string name = LabelAttributeExtensions.GetLabel(scene);
            if (!string.IsNullOrEmpty(name)) {
                LoadLevelAndEffect(name);
            }
            SceneDeliveryData = nextDeliveryData;
        }
    }

    public static bool GotoScene(GameScene next, bool force = false) {
        GameStateManager instance = GetInstance();
        
        bool isChange = (scene != next || force);
        if (isChange) {
            prevScene = scene;
            scene = next;
            GotoScene();
        }
        return isChange;
    }

    private static void GotoScene() {
        UpdateNowScene();
        
        OnChangeScene = null;
        SceneDeliveryData = null;
        nextDeliveryData = null;
        
        string name = LabelAttributeExtensions.GetLabel(scene);
        if (!string.IsNullOrEmpty(name))
        {
            LoadLevelAndEffect(name);
        }
    }
    
    private static void UpdateNowScene() {
        
        int ind = -1;
        if ((int)scene < 19){
            ind = (int)scene;
        } else if (scene == GameScene.SelfTraining) {
            ind = 3;
        }
        
        if (ind >= 0) {
            int adjustIdx = objectMenuBar.GetAdjustIdx(ind);
            objectMenuBar.menuList.SetSelectedItem(ind + adjustIdx);
        }
    }
    
    public static void GotoPrevScene() {
        GameStateManager instance = GetInstance();
        
        GotoScene(prevScene, false);
    }
    
    public static void GotoNextScene() {
        GameStateManager instance = GetInstance();
        
        object ddd = nextDeliveryData;
        if (GotoScene(nextScene, false)) {
            SceneDeliveryData = ddd;
        }
    }

    public static void LoadLevelAndEffect(string name) {
        DialogManager.Instance.AddNetworkAccess();
        Resources.UnloadUnusedAssets();
        Utility.ResetPushBadge();

        GameStateManager instance = GetInstance();
        instance.StartCoroutine(instance.LoadLevelAndEffectProcess(name));
    }

    private IEnumerator LoadLevelAndEffectProcess(string name) {
        Debug.LogWarning(name);
        AsyncOperation async = Application.LoadLevelAsync(name);
        yield return async;
        
        Sound.PlaySe(DEFAULT_SE_SCREEN_CHANGE);
        
        Resources.UnloadUnusedAssets();
        MemoryUtility.SystemGC();
        
        DialogManager.Instance.SubNetworkAccess();
    }
    
    private static void UserDataSetup(UserData userData) {
        recoveryTimeCostTraiing = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("RECOVERY_TIME_TRAINING_POINT").intValue;
        recoveryTimeCostMatch = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("RECOVERY_TIME_MATCH_POINT").intValue;
        recoveryTimeCostLegend = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("RECOVERY_TIME_LEGEND_POINT").intValue;
        
        UserId = userData.id;
        SetBackgroundImageUser();
        SetInvitedNum(userData.friend_invited_count);
        SetInboxNum(userData.user_box_cnt);
        
        CalcCostLastTime(CostType.Training, recoveryTimeCostTraiing, userData.max_training_point, userData.training_point, userData.seconds_to_recover_training_point, ref startTimeCostTraining);
        CalcCostLastTime(CostType.Match, recoveryTimeCostMatch, userData.max_match_point, userData.match_point, userData.seconds_to_recover_match_point, ref startTimeCostMatch);
        CalcCostLastTime(CostType.Legend, recoveryTimeCostLegend, userData.max_legend_point, userData.legend_point, userData.seconds_to_recover_legend_point, ref startTimeCostLegend);
        UserDataAddCostTraining(0);
        UserDataAddCostMatch(0);
        UserDataAddCostLegend(0);
    }
    public static void OwnedFootballerDataReSetup(Dictionary<long, OwnedFootballerData> footballerData){
        if(TeamData.Value != null){
            OwnedFootballerData.UpdateData(footballerData);
        }
    }
    private static void OwnedFootballerDataSetup(Dictionary<long, OwnedFootballerData> footballerData) {
        if (TeamData.Value != null) {
            TeamData.Value.AfterSetup();
        }
    }
    
    private static void BarcodeFootballerDataSetup(Dictionary<int, BarcodeFootballerData> footballerData) {
        if (BarcodeFootballerData.PrevValue != null) {
            foreach (KeyValuePair<int, BarcodeFootballerData> pair in BarcodeFootballerData.PrevValue) {
                if (footballerData.ContainsKey(pair.Key) == false) {
                    footballerData.Add(pair.Key, pair.Value);
                }
            }
        }
        if (OwnedFootballerData.Value != null) {
            foreach (OwnedFootballerData item in OwnedFootballerData.Value.Values) {
                item.AfterSetup();
            }
        }
    }
    
    public static bool UserDataAddCostTraining(int add, bool test = false) {
        if (IsExistInstance == false) {
            return false;
        }
        UserData userData = UserData.Value;
        return AddCost(
            CostType.Training, test
            , add
            , recoveryTimeCostTraiing
            , userData.max_training_point
            , ref userData.training_point
            , ref userData.seconds_to_recover_training_point
            , ref startTimeCostTraining
        );
    }
    
    public static bool UserDataAddCostMatch(int add, bool test = false) {
        if (IsExistInstance == false) {
            return false;
        }
        UserData userData = UserData.Value;
        return AddCost(
            CostType.Match, test
            , add
            , recoveryTimeCostMatch
            , userData.max_match_point
            , ref userData.match_point
            , ref userData.seconds_to_recover_match_point
            , ref startTimeCostMatch
        );
    }

    public static bool UserDataAddCostLegend(int add, bool test = false) {
        if (IsExistInstance == false) {
            return false;
        }
        UserData userData = UserData.Value;
        return AddCost(
            CostType.Legend, test
            , add
            , recoveryTimeCostLegend
            , userData.max_legend_point
            , ref userData.legend_point
            , ref userData.seconds_to_recover_legend_point
            , ref startTimeCostLegend
        );
    }
    
    public static bool UserDataAddGamePoint(long add) {
        if (IsExistInstance == false) {
            return false;
        }
        UserData userData = UserData.Value;
        long max = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("MAX_GAME_POINT").longValue;
        long now = userData.game_point;
        long next = now + add;
        if (next > max) {
            next = max;
        }else if (next < 0) {
            Debug.LogWarning("game-point missing now="+now+" need="+add);
            return false;
        }
        userData.game_point = next;
        return true;
    }

    public static bool UserDataAddSuppoerter(int add) {
        if (IsExistInstance == false) {
            return false;
        }
        UserData userData = UserData.Value;
        int levelNow = userData.level;
        int levelMax = DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.Instance.LevelMax;
        int addLevel = add;
        if(UserData.Value.tutorial == TutorialState.COMPLETION && DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SUPPORTERS_POINT_CAMPAIGN").intValue != 0)
        {
            float r = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SUPPORTERS_POINT_CAMPAIGN_RATIO").floatValue;
            addLevel = (int)(add * r);
        }
        int levelMaxExperience = userData.clubLevelData.supporter_cnt;
        int levelNowAdd = userData.level_supporter_cnt + addLevel;
        bool isLevelUp = false;
        if (levelNowAdd >= levelMaxExperience) {
            levelNowAdd = levelMaxExperience;
            isLevelUp = (levelNow < levelMax);
        }
        if (UserData.IsUpdate == false) {
            UserData.IsUpdate = (userData.level_supporter_cnt != levelNowAdd);
        }
        userData.level_supporter_cnt = levelNowAdd;
        return isLevelUp;
    }

    public static bool OwnedFootballerDataAddExperience(long idnt, int add) {
        if (IsExistInstance == false) {
            return false;
        }
        OwnedFootballerData footballerData = OwnedFootballerData.Value[idnt];
        footballerData.AfterSetup();
        int levelNow = footballerData.level;
        FootballerLevelData levelData = footballerData.levelData;
        int levelMax = footballerData.levelMax;
        int addLevel = add;
        if (UserData.Value.tutorial == TutorialState.COMPLETION && CampaginSchedulesDataManager.IsExpDouble(System.DateTime.Now)) {
            int campaign_type_exp = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAMPAIGN_TYPE_EXP_UP").intValue;
            CampaginSchedulesData sData = CampaginSchedulesDataManager.GetSchduleData(System.DateTime.Now, campaign_type_exp);
            if(sData != null){
                addLevel = add * sData.target_id;
                Debug.LogWarning("CAMPAIGN_TYPE_EXP_UP="+sData.target_id);
            }
        }
        int levelMaxExperience = levelData.experience;
        int levelNowAdd = footballerData.level_experience + addLevel;
        bool isLevelUp = false;
        if (levelNowAdd >= levelMaxExperience) {
            levelNowAdd = levelMaxExperience;
            isLevelUp = (levelNow < levelMax);
        }
        if (OwnedFootballerData.IsUpdate == false) {
            OwnedFootballerData.IsUpdate = (footballerData.level_experience != levelNowAdd);
        }
        footballerData.level_experience = levelNowAdd;
        return isLevelUp;
    }
    /// <summary>
    /// 選手の情報をOwnedで検索
    /// </summary>
    public static OwnedFootballerData SearchOwnedFootballerData(OwnedFootballerType _type, long playerId){
        if (IsExistInstance == false) {
            return null;
        }
        if(OwnedFootballerData.Value == null){
            return null;
        }
        foreach (OwnedFootballerData ofd in OwnedFootballerData.Value.Values) {
            if(_type != ofd.footballer_type){
               
            }else{
                if(playerId != ofd.footballer_id){
                  
                }else{
                    return ofd;
                }
            }
        }
        return null;
    }
    public static bool OwnedFootballerDataAddExperienceAll(int add) {
        if (IsExistInstance == false) {
            return false;
        }
        bool result = false;
        foreach(long idnt in OwnedFootballerData.Value.Keys){
            result |= OwnedFootballerDataAddExperience(idnt, add);
        }
        return result;
    }
    
    public static OwnedFootballerData OwnedFootballerDataSearchBarcode(string code) {
        if (IsExistInstance == false) {
            return null;
        }
        
        foreach (OwnedFootballerData ofd in OwnedFootballerData.Value.Values) {
            if (ofd.barcodeData == null) {
                continue;
            }
            if (ofd.barcodeData.code != code) {
                continue;
            }
            return ofd;
        }
        Debug.Log("OwnedFootballerDataSearchBarcode not found code=["+code+"]");
        return null;
    }
    
    public static void IncItemStack(int itemId, int count = 1) {
        if (IsExistInstance == false) {
            return;
        }
        
        Dictionary<int, ItemStack> itemStackList = ItemStack.Value;
        
        if (itemStackList.ContainsKey(itemId) == false) {
            if (count > 0) {
                itemStackList.Add(itemId, new ItemStack(itemId, count));
            }
        } else {
            ItemStack itemStack = itemStackList[itemId];
            itemStack.cnt += count;
            if (itemStack.cnt <= 0) {
                itemStackList.Remove(itemId);
            }
        }
    }
    
    public static void DecItemStack(int itemId, int count = 1) {
        if (IsExistInstance == false) {
            return;
        }
        IncItemStack(itemId, -count);
    }
    
    public static int HaveItemStack(int itemId) {
        if (IsExistInstance == false) {
            return 0;
        }
        Dictionary<int, ItemStack> itemStackList = ItemStack.Value;
        if (itemStackList.ContainsKey(itemId) == false) {
            return 0;
        }
        return itemStackList[itemId].cnt;
    }
    
    public static void StartLoginBonusDialog() {
        bonusDialogCnt = 0;
        if (BonusData != null) {
            if (BonusData.isBonus) {
                DialogManager.Instance.ForceOffset = Vector3.zero;
                OpenLoginBonusDialog();
            } else {
                ClearLoginBonusDialog();
                if(StartShowCampaignInfo() == false){
                    if(CheckTutorial2() == false){
                        StartBlackListDialog();
                    }
                }
            }
        }
    }
    
    public static void OpenLoginBonusDialog() {
        if (BonusData == null) {
            return;
        }
        if(bonusDialogCnt == 0 && BonusData.friendPoint > 0)
        {
            DialogManager.Instance.CallAppliDialog(string.Format(TextDataManager.Change("C_LOGINBONUS_GET_FRIEND_POINT"), BonusData.friendPoint),
                                                                 SystemDialog.AppearanceType.Infomation,
                                                                 SystemDialog.ButtonType.Ok,
                                                                 CallBackDialogLoginBonus);
                                                            
        } else {
            int c = bonusDialogCnt;
            if (BonusData.friendPoint > 0) {
                c -= 1;
            }
            if (BonusData.item_id != null) {
                if (BonusData.item_id.Count > c) {
                    ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(BonusData.item_id[c]);
                    int amount = BonusData.item_amount[c];
                    if (itemData != null) {
                        string message = string.Empty;
                        if (itemData.category_id == ItemCategoryId.FRIEND_POINT) {
                            
                            message = string.Format(TextDataManager.Change("C_LOGINBONUS_GET_FRIEND_POINT"), amount);
                        } else {
                            message = string.Format(TextDataManager.Change("C_LOGINBONUS_GET_ITEM"), itemData.name, amount);
                        }
                        
                        DialogManager.Instance.CallAppliDialog(message,
                                                               SystemDialog.AppearanceType.Infomation,
                                                               SystemDialog.ButtonType.Ok,
                                                               CallBackDialogLoginBonus);
                    }
                } else {
                    ClearLoginBonusDialog();
                    if(StartShowCampaignInfo() == false){
                        if(CheckTutorial2() == false){
                            StartBlackListDialog();
                        }
                    }
                }
            }
        }
        bonusDialogCnt++;
    }
    
    public static void CallBackDialogLoginBonus(Dialog _dialog, int _result) {
        OpenLoginBonusDialog();
    }
    
    public static void ClearLoginBonusDialog() {
        BonusData = null;
    }

    public static bool CheckMemory() {
        if(IsCheckMemory == false){
            IsCheckMemory = true;
            int lowest = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("WARNING_MEMORY_SIZE").intValue * 1024;
        int current = MemoryUtility.GetFreeMemory() + MemoryUtility.GetInActiveMemory();
            Debug.Log("CheckMemory "+current+" <= "+lowest);
        if (current <= lowest) {
            return true;
        }
        }
        return false;
    }
    
    public static void StartBlackListDialog(int in_index = -1){
        bool isFlg = false;
        if(BlackListType != 0){
            isFlg = true;
        }
        if(isFlg){
            string message = string.Format(TextDataManager.Change("C_BLACK_LIST_LIMIT_MESSAGE"));
            DialogManager.Instance.CallAppliDialog(message,
                                                   SystemDialog.AppearanceType.Warning,
                                                   SystemDialog.ButtonType.Ok,
                                                   (dialog,result) => {
                if(GameConstantDataManager.GetConstantData("LEGEND_ONOFF").intValue == 1){
                    getCallLegendDialog();
                }else{
                    StartNightCupCommonDialog();
                }
            }, 0.0f, -1);    
        }else{
            if(GameConstantDataManager.GetConstantData("LEGEND_ONOFF").intValue == 1){
                getCallLegendDialog();
            }else{
                StartNightCupCommonDialog();
            }
        }
    }
    public static void StartCupOpeningDialog() {
        CupInfo cupInfo = CupInfo.Value;
        if (cupInfo != null) {
            int scheduleId = cupInfo.current_cup_schedule_id;
            if (scheduleId > 0) {
                global::UserData myData = UserData.Value;
                if (myData != null && myData.notified_cup_schedule_id != scheduleId) {
                    CupScheduleData sceduleData = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(scheduleId);
                    if (sceduleData != null && sceduleData.isOpening(System.DateTime.Now)) {
                        CupResultInfo cupResult = cupInfo.current_cup_result;
                        if (cupResult != null && cupResult.GetGroupNumber(sceduleData.cup_number, sceduleData.phase_number) != 0) {
                            string message = string.Format(TextDataManager.Change("C_CUP_MESSAGE_CUP_OPENING_DIALOG"), sceduleData.GetCupName(false));
                            DialogManager.Instance.CallAppliDialog(message,
                                                                   SystemDialog.AppearanceType.Infomation,
                                                                   SystemDialog.ButtonType.Ok,
                                                                   delegate(Dialog _dialog, int _result) {
                                myData.notified_cup_schedule_id = scheduleId;
                                new MessageSaveUser(null, myData, null).Send();
                            }, 0.0f, -1);
                        }
                    }
                }
            }
        }
    }
    
    public static bool getCallLegendDialog() {
        TopScene topScene = FindObjectOfType(typeof(TopScene)) as TopScene;
        topScene.callLegendAppearance(
            (in_index, in_scheduleData) => {
            StartLegendMissionDialog(in_index, in_scheduleData);
        }
        );
        return true;
    }


    public static void StartLegendMissionDialog(int in_index, LegendScheduleData in_scheduleData) {
        string message = string.Empty;
        eLegendDialogCallBackType type = eLegendDialogCallBackType.MAX;
        if(in_index == 0){
            if(in_scheduleData == null){
                callNightCup();
                return;
            }
            string changeName = string.Empty;
            if (in_scheduleData.manager_flg == 0){
                PcFootballerData captainData = PcFootballerDataManager.GetPcFootBaller(in_scheduleData.captain_id);
                if (captainData == null){
                    callNightCup();
                    return;
                }
                changeName = captainData.name;
            }else{
                changeName = in_scheduleData.manager_name;
            }
            message = string.Format(LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_START"        ), changeName);

            SetBlinkLegendMission(true);
            type = eLegendDialogCallBackType.ENTRY;
        }else if(in_index == 1){
            if(in_scheduleData == null){
                callNightCup();
                return;
            }
            string changeName = string.Empty;
            if (in_scheduleData.manager_flg == 0){
                PcFootballerData captainData = PcFootballerDataManager.GetPcFootBaller(in_scheduleData.captain_id);
                if (captainData == null){
                    callNightCup();
                    return;
                }
                changeName = captainData.name;
            }else{
                changeName = in_scheduleData.manager_name;
            }
            message = string.Format(LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_END"        ), changeName);
            type = eLegendDialogCallBackType.RESULT;
            SetBlinkLegendMission(false);
        }else{
            callNightCup();
            return;
        }
        
        
        GameObject obj = Resources.Load("LegendMission/LegendDialog") as GameObject;
        GameObject legendDialog = GameObject.Instantiate(obj) as GameObject;
        LegendDialog legend = legendDialog.GetComponent<LegendDialog>();
        legend.setTextLabel(message);
        
        legend.setCallBack(callNightCup, null);
        legend.ELegendDialogButtonType = eLegendDialogButtonType.OK;
        legend.ELegendDialogCallBackType = type;
        
        obj = null;
        legendDialog = null;
        legend = null;
        Resources.UnloadUnusedAssets();
    }
    
    public static void callNightCup() {
        Debug.Log("<color=cyan>callNightCup</color>");
        StartNightCupCommonDialog();
    }
    
    public static void StartNightCupCommonDialog(){
        SetBlinkNightCupFlg(false);
        NightCupInfo nightCupInfo = NightCupInfo.Value;
        if (nightCupInfo != null && DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("NIGHT_CUP_ENABLE").intValue == 1) {
            int scheduleId = nightCupInfo.current_night_cup_schedule_id;
            if (scheduleId > 0) {
             Debug.LogWarning("id="+scheduleId);
                NightCupScheduleData sceduleData = DataBase.ManagerBase<NightCupScheduleDataManager, NightCupScheduleData>.Get(scheduleId);
                if (sceduleData != null && sceduleData.isOpening(System.DateTime.Now)) {
                    NightCupResultInfo cupResult = nightCupInfo.current_night_cup_result;
                    if (cupResult != null && cupResult.GetGroupNumber(sceduleData.id, 0) != 0) {
                        string message = string.Format(TextDataManager.Change("C_NIGHT_CUP_MESSAGE_CUP_OPENING_DIALOG"), sceduleData.GetCupName( false));
                        DialogManager.Instance.CallAppliDialog(message,
                                                               SystemDialog.AppearanceType.Infomation,
                                                               SystemDialog.ButtonType.Ok,
                                                               delegate(Dialog _dialog, int _result) {
                            SetBlinkNightCupFlg(true);
                            StartCupCommonDialog();
                        }, 0.0f, -1);
                        return;
                    }
                }
            }
        }
                    StartCupCommonDialog();
    }
    
    public static void StartCupCommonDialog(){
        if (StartCupDeckSignUpDialog() == false) {
            StartCupOpeningDialog();
        }
    }

    public static bool StartCupDeckSignUpDialog() {
        bool ret = false;
        CupInfo cupInfo = CupInfo.Value;
        if (cupInfo != null) {
            int current_scheduleId = cupInfo.current_cup_schedule_id;
            global::UserData myData = UserData.Value;
            if(myData != null)
            {
                CupScheduleData current_sceduleData = null;
                if (current_scheduleId > 0) {
                    current_sceduleData = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(current_scheduleId);
                }
                if (current_sceduleData != null && current_sceduleData.isOpening(System.DateTime.Now)) {
                    //今開催中のカップがあればポップしない

                } else {

                    int next_scheduleId = cupInfo.next_cup_schedule_id;
                    int registration = 0;
                    int max_level = 0;
                    int min_level = 0;
                    CupScheduleData sceduleData = null;
                    if (next_scheduleId > 0) {
                        sceduleData = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(next_scheduleId);
                    }
                    if (sceduleData != null) {
                        registration = sceduleData.registration;
                        max_level = sceduleData.max_level;
                        min_level = sceduleData.min_level;
                        if(sceduleData.phase_number != 1){
                            registration = 0;
                        }
                        if(sceduleData.phase_number == 1 && IsCupDeckSignUp() == false && cupInfo.IsNextRagistStateNonEntry()){
                            //予選なんだけど前回の参加状態が予選無しならマダレジしない
                            Debug.LogWarning("skip registration");
                            registration = 0;
                            
                        }
                    }
                    if(max_level > 0 && myData.level > max_level){
                        //レベルの範囲外の場合はださない
                        registration = 0;
                    }
                    Debug.LogWarning("StartCupDeckSignUpDialog "+next_scheduleId);
                    Debug.LogWarning("registration "+registration);
                    if (sceduleData != null && registration == 1 && IsCupDeckSignUp() == false) {
                        string message = string.Format(TextDataManager.Change("C_CUP_DECK_SIGN_UP_INFOMATION"));
                        DialogManager.Instance.CallAppliDialog(message,
                                                               SystemDialog.AppearanceType.Confirm,
                                                               SystemDialog.ButtonType.YesNo,
                                                               delegate(Dialog _dialog, int _result) {
                            if (_result == (int)SystemDialog.Result.Yes) {
                                GameStateManager.GotoScene(GameScene.RepresentationGame, false);
                            } else {
                            }
                            ret =  true;
                        }, 0.0f, -1);
                    } 
                } 
            }
               
        }
        return ret;
    }
    
    public static bool StartShowCampaignInfo() {
      Debug.Log("StartShowCampaignInfo");
        bool result = false;
        if (IsCheckCampaign == false) {
      Debug.Log("check");
            IsCheckCampaign = true;
            int mode = 0;
            if (CampaginSchedulesDataManager.IsExpDouble(System.DateTime.Now)) {
                int campaign_type_exp = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAMPAIGN_TYPE_EXP_UP").intValue;
                CampaginSchedulesData sData = CampaginSchedulesDataManager.GetSchduleData(System.DateTime.Now, campaign_type_exp);
                if (sData != null) {
                    Debug.Log("LEVELUP"+sData.target_id);
                }
                Debug.Log("SUPPORTERS"+DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SUPPORTERS_POINT_CAMPAIGN_RATIO").floatValue+" "+DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SUPPORTERS_POINT_CAMPAIGN_RATIO").intValue);
            }
            if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("FRIENDPOINT_POINT_CAMPAIGN").intValue != 0) {
                Debug.Log("FRIENDPOINT");
                mode |= 2;
            }
            if(CampaginSchedulesDataManager.IsLoginViewExp()){
                mode |= 1;
            }
            if(CampaginSchedulesDataManager.IsLoginViewExpSupple()){
                mode |= 4;
            }
            if(CampaginSchedulesDataManager.IsLoginViewSilverGacha()){
                mode |= 8;
            }
            if(CampaginSchedulesDataManager.IsLoginViewCupStamina()){
                mode |= 16;
            }
            if(CampaginSchedulesDataManager.IsLoginViewNightCup()){
                mode |= 32;
            }
            
            Debug.LogWarning("CampaginSchedulesDataManager="+mode);
            if (mode != 0) {//キャンペーン中ならだす
                TopScene topScene = FindObjectOfType(typeof(TopScene)) as TopScene;
                
                if (topScene != null) {
                    topScene.StartCampaignInfo(mode, delegate(int _result)
                    {
                        CampaignInfoDialog instanceCampaignInfoDialog = FindObjectOfType(typeof(CampaignInfoDialog)) as CampaignInfoDialog;
                        if (instanceCampaignInfoDialog != null) {
                            Debug.Log("campaign destroy");
                            Destroy(instanceCampaignInfoDialog.gameObject);
                            instanceCampaignInfoDialog = null;
                        }
                        if(CheckTutorial2() == false){
                        StartBlackListDialog();
                        }
                    });
                    
                    result = true;
                }
            }
        }else{
      Debug.Log("already check");
        }
        return result;
    }

    
    public static void SetInvitedNum(int _num) {
        objectMenuBar.SetInvitedNum(_num);
    }
    
    public static void SetInboxNum(int _num) {
        objectMenuBar.SetInboxNum(_num);
    }

    public static void SetTradeIcon(bool _num) {
        objectMenuBar.SetTradeIcon(_num);
    }
    
    public static void SetEnableScrollMenuBar(bool _enable) {
        objectMenuBar.SetEnableTouchScroll(_enable);
    }
    public static void SetBlinkNightCupFlg(bool _enable) {
        objectMenuBar.SetBlinkNightCupFlg(_enable);
    }
    public static void SetBlinkLegendMission(bool _enable) {
        objectMenuBar.SetBlinkLegendMissionFlg(_enable);
    }

    private static bool CheckTutorial2(){
        bool flg = false;
        UserData userData = UserData.Value;
        if (userData.tutorial == TutorialState.COMPLETION) {
            if(userData.tutorial2.progress == 0)
            {
                TopScene topScene = FindObjectOfType(typeof(TopScene)) as TopScene;
                if(topScene != null){
                    flg = true;
                    topScene.StartT2Scene();
                }
                
            }else if(userData.tutorial2.progress == 1)
            {
                int mission_id_NENREIKAKUNIN = 9;
                if(userData.tutorial2.GetState(mission_id_NENREIKAKUNIN) == true
                && userData.tutorial2.GetEffectState(mission_id_NENREIKAKUNIN) == false)
                {
                    TopScene topScene = FindObjectOfType(typeof(TopScene)) as TopScene;
                    if(topScene != null){
                        flg = true;
                        topScene.StartT2MissionClear(false);
                    }
                }
                else if (userData.tutorial2.IsComplete())
                {
                    TopScene topScene = FindObjectOfType(typeof(TopScene)) as TopScene;
                    if(topScene != null){
                        flg = true;
                        topScene.StartT2MissionClear(true);
                    }
                    
                }
            }
        }
        return flg;
    }

    public static TeamData _CupTeamData = new TeamData();
    
    public static TeamData GetCupTeamData(){
        return _CupTeamData;
    }
    public static void SaveCupTeamData(TeamData _data){
        _CupTeamData = _data;
    }
    public static bool IsCupDeckSignUp(){
        return (_CupTeamData != null);
    }
    public static int getCupDeckCupNumber(){
        int cupNumber = 0;
        CupScheduleData sceduleData = null;
        if(CupInfo.Value != null){
            sceduleData = CupInfo.Value.getRagistationCup();
            if(sceduleData != null){
                Debug.LogWarning("sceduleData.registration "+sceduleData.registration);
                if(sceduleData.registration == 1){
                    cupNumber = sceduleData.cup_number;
                }
            }
        }
        return cupNumber;
    }
    
    public static TeamData _LegendTeamData = new TeamData();
    public static TeamData GetLegendTeamData(){
        return _LegendTeamData;
    }
    public static void SaveLegendTeamData(TeamData _data){
        _LegendTeamData = _data;
    }
    public static bool IsLegendDeckSignUp(){
        return (_LegendTeamData != null);
    }
    public static void DeactivateChildren(GameObject g, bool a = false)
    {
        g.SetActive( a );
        foreach( Transform t in g.transform )
            DeactivateChildren( t.gameObject, a );
    }
    
    public static void DumpSysInfo() {
        Dictionary<string, string> map = new Dictionary<string, string>();
        map.Add("operatingSystem", SystemInfo.operatingSystem);
        map.Add("deviceUniqueIdentifier", SystemInfo.deviceUniqueIdentifier);
        map.Add("deviceModel", SystemInfo.deviceModel);
        map.Add("deviceName", SystemInfo.deviceName);
        map.Add("graphicsDeviceName", SystemInfo.graphicsDeviceName);
        map.Add("graphicsDeviceVendor", SystemInfo.graphicsDeviceVendor);
        map.Add("processorType", SystemInfo.processorType);
        map.Add("graphicsMemorySize", SystemInfo.graphicsMemorySize.ToString());
        map.Add("systemMemorySize", SystemInfo.systemMemorySize.ToString());
        
        foreach (string key in map.Keys) {
            Debug.Log(key+"="+map[key]);
        }
    }
    
    public static string GetDeviceModel() {
        return SystemInfo.deviceModel;
    }

    public void ResetMasterData() {
        DataBase.ManagerBase<ShopItemContentDataManager, ShopItemContentData>.Instance.Reset();
        DataBase.ManagerBase<ShopItemDataManager, ShopItemData>.Instance.Reset();
        DataBase.ManagerBase<IapShopItemDataManager, IapShopItemData>.Instance.Reset();
        DataBase.ManagerBase<TipsDataManager, TipsData>.Instance.Reset();
        DataBase.ManagerBase<NpcFootballerDataManager, NpcFootballerData>.Instance.Reset();
        DataBase.ManagerBase<FriendMatchDataManager, FriendMatchData>.Instance.Reset();
        DataBase.ManagerBase<GachaDataManager, GachaData>.Instance.Reset();
        DataBase.ManagerBase<GachaGroupDataManager, GachaGroupData>.Instance.Reset();
        DataBase.ManagerBase<TrainingNpcMatchDataManager, TrainingNpcMatchData>.Instance.Reset();
        DataBase.ManagerBase<TacticalTrainingRankDataManager, TacticalTrainingRankData>.Instance.Reset();
        DataBase.ManagerBase<IndividualTrainingDataManager, IndividualTrainingData>.Instance.Reset();
        DataBase.ManagerBase<InviteAwardDataManager, InviteAwardData>.Instance.Reset();
        DataBase.ManagerBase<LeagueNpcMatchDataManager, LeagueNpcMatchData>.Instance.Reset();
        DataBase.ManagerBase<LeagueAwardDataManager, LeagueAwardData>.Instance.Reset();
        DataBase.ManagerBase<HelpMenuDataManager, HelpMenuData>.Instance.Reset();
        DataBase.ManagerBase<HelpTextDataManager, HelpTextData>.Instance.Reset();
        DataBase.ManagerBase<CampaignDataManager, CampaignData>.Instance.Reset();
        DataBase.ManagerBase<CupPraiseTextsDataManager, CupPraiseTextsData>.Instance.Reset();
        DataBase.ManagerBase<CupNewsDataManager, CupNewsData>.Instance.Reset();
        DataBase.ManagerBase<CupAwardDataManager, CupAwardData>.Instance.Reset();
        DataBase.ManagerBase<BarcodePartsDataManager, BarcodePartsData>.Instance.Reset();
        DataBase.ManagerBase<CupNewsSchedulesDataManager, CupNewsSchedulesData>.Instance.Reset();
        DataBase.ManagerBase<CupNewsAwardsDataManager, CupNewsAwardsData>.Instance.Reset();
		
		DataBase.ManagerBase<NightCupNewsScheduleDataManager, NightCupNewsScheduleData>.Instance.Reset();
		DataBase.ManagerBase<NightCupAwardDataManager, NightCupAwardData>.Instance.Reset();
		DataBase.ManagerBase<NightCupPraiseTextsDataManager, NightCupPraiseTextsData>.Instance.Reset();
        
        DataBase.ManagerBase<UseAgreementDataManager, UseAgreementData>.Instance.Reset();

        DataBase.ManagerBase<ItemGachaDataManager, ItemGachaData>.Instance.Reset();
        DataBase.ManagerBase<ItemGachaRewardDataManager, ItemGachaRewardData>.Instance.Reset();
        DataBase.ManagerBase<ItemGachaRewardPackageDataManager, ItemGachaRewardPackageData>.Instance.Reset();
    }


    public Texture[] GetFeildPlayerBodyTexture()
    {
        return fieldBodyTextures;
    }
    public Texture[] GetGoalKeeperBodyTexture()
    {
        return keeperBodyTextures;
    }
    Texture[] fieldBodyTextures = new Texture[7];
    Texture[] keeperBodyTextures = new Texture[7];
    
    public static void UpdateTrainingTeamState()
    {
        List<int> list = new List<int>();
        foreach (TrainingTeamState state in TrainingTeamState.Value.Values)
        {
            if(state.status == global::TrainingTeamState.Status.Lock)
            {
                continue;
            }

            int rankID = DataBase.ManagerBase<TacticalTrainingDataManager, TacticalTrainingData>.Get(state.tactical_training_id).rank_id;
            if(list.Contains(rankID))
            {
                continue;
            }
            list.Add(rankID);            
        }

        foreach(var data in DataBase.ManagerBase<TacticalTrainingDataManager, TacticalTrainingData>.AllData)
        {
            if(list.Contains(data.rank_id) == false)
            {
                continue;
            }
            if(TrainingTeamState.Value[data.id].status != global::TrainingTeamState.Status.Lock)
            {
                continue;
            }
            TrainingTeamState.Value[data.id].status = global::TrainingTeamState.Status.Unlock;
        }
    }
    private static bool SendRootedData() {
        bool isRootBreak = GameTotalDataManager.Instance.getRootBreak();
        if (isRootBreak == false) {
            return false;
        }
        Network.MessageLogCheat.SendParameter param;
        param = new Network.MessageLogCheat.SendParameter();
        if(RootCheatID == 3){
            param.type = 3;
            if(Application.platform == RuntimePlatform.Android)
            {
                param.msg = "ROOTED_USER";
            }
            else if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                param.msg = "JAIL_BREAK_USER";
            }
        }else{
            param.type = 7;
            param.msg = "IN_VIRTUAL_ENVIRONMENT";
            
        }
        (new MessageLogCheat(GetCheatRootedCallback, param)).Send();
        return true;
    }
    
    private static bool GetCheatRootedCallback(Network.Message message) {
        Debug.Log("root of callback");
        if (message.IsSuccess) {
            //ローカルにRootEdフラグ保持
            Settings.Instance.IsSentRoot = true;
            bool isFoceQuit = ((Network.MessageLogCheat) message).forceQuit;
            UnityEngine.Debug.LogError("GetCheatRootedCallback of forceQuit:"+isFoceQuit);
            if(isFoceQuit)
            {
                DialogManager.Instance.CallSystemDialog(TextDataManager.Change("C_ROOT_BREAK_ERROR_MESSAGE"),
                                                        SystemDialog.AppearanceType.Error,
                                                        SystemDialog.ButtonType.Ok,
                                                        GotoLoginPage, 0);
            }
            else
            {
                StartGameGetCallbackNextFinish(true);
            }
            return true;
        }
        return false;
    }
    public static void GotoLoginPage(Dialog _dialog, int _result)
    {
        GameStateManager.GotoLogin();
    }
}
