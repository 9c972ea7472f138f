/*
 * Drives the stats screen. Awake fills the league record and history views, asks the server for
 * the user's dispatched cup helper, and lays out the team-power window by the LEGEND_ONOFF
 * constant; Start then fills the club labels through UpdateView. Update runs a login-bonus
 * sequence: the web view opens, the code waits until it closes, then the bonus dialog is shown.
 * While the nickname selector is open, m_isLegendTitle blocks the tab handlers. Choosing a
 * different nickname runs a chain of requests: save, then reload the user, then close the selector
 * and refresh the label.
 */
using UnityEngine;

public class StatsScene : MonoBehaviour
{
    public ST_RecordView leagueRecordView;
    public ST_RecordHistoryView leagueRecordHistoryView;
    public Label clubNameView;
    public Label clubLevelView;
    public ProgressMeter clubExpMeterProgress;
    public Label leagueValue;
    public Label hometownValue;
    public Label footballerValue;
    public Label supporterValue;
    public Label friendValue;
    public Label friendPointValue;
    public Label loginDayValue;
    public Label teamPowerValue;
    public GameObject emblemImageView;


    /// <summary>
    /// Shows the name of the footballer set as cup helper, or stays empty when there is none.
    /// </summary>
    public Label pDispatchName;

    public Label m_nickNameLabel;
    public Label labelLeagueRankingArea;
    public Label labelLeagueRankingCountry;
    public Label valueLeagueRankingArea;
    public Label valueLeagueRankingCountry;
    public GameObject imageLeagueRankingEmblem;
    public GameObject pClubDetail;
    public GameObject pPanelManager;

    public GameObject pClubTab;
    public GameObject pLeagueTab;
    public Material pClubOn;
    public Material pClubOff;
    public Material pLeagueOn;
    public Material pLeagueOff;


    public GameObject m_LegendSelectTitle;
    /// <summary>
    /// Holds the nickname list that callBackNickNames fills and OnClickLegendButtonOK reads the
    /// chosen entry from.
    /// </summary>
    public CLegendTitleHistory m_legendHistory;
    /// <summary>
    /// True while the nickname selector is open; the tab handlers return early while it is set.
    /// </summary>
    private bool m_isLegendTitle;

    public ScrollList m_nickNameList;

    /// <summary>
    /// Caps the league history entries copied in Awake; with 45 entries only indices 0–29 are
    /// shown.
    /// </summary>
    readonly int PANEL_MAX = 30;

    /// <summary>
    /// Login-bonus steps, advanced one per frame in Update: CONFIRM_INIT opens the web view,
    /// WEBVIEW waits for it to close, LOGIN_BONUS shows the dialog, and NULL is idle.
    /// </summary>
    enum STATE
    {
        NULL,
        CONFIRM_INIT,
        WEBVIEW,
        LOGIN_BONUS,
    }

    /// <summary>
    /// Set once the emblem-change scene jump starts, so further clicks do not call GotoScene again;
    /// this class does not reset it.
    /// </summary>
    bool fButtonClick = false;

    STATE procState = STATE.NULL;

    public NewsView newsView;

    /// <summary>
    /// Filled from the cup helper response; null when no owned footballer matches the returned id.
    /// </summary>
    private OwnedFootballerData dispatchFootballerData;

    public GameObject teamPowerWindowObj;
    public GameObject legendTitleWindowObj;

    void Awake()
    {
		Debug.Log( "Awake" );
		GameStateManager.SetUseFullScreen(false);

        // The record view gets the values of the LeagueMatchState collection as an array, in that
        // collection's enumeration order.
        leagueRecordView.SetupView(new System.Collections.Generic.List<LeagueMatchState>(GameStateManager.LeagueMatchState.Value.Values).ToArray());
        LeagueMatchHistory[] historySrc = GameStateManager.LeagueMatchHistory.Value.ToArray();

        System.Collections.Generic.List<LeagueMatchHistory> realLeagueMatchHistory = new System.Collections.Generic.List<LeagueMatchHistory>();

        if (historySrc != null)
        {
            for (int i = 0; i < historySrc.Length; ++i)
            {
                // Stops copying at PANEL_MAX entries.
                if (i >= PANEL_MAX)
                {
                    break;
                }

                realLeagueMatchHistory.Add(historySrc[i]);
            }
        }

        leagueRecordHistoryView.SetupView(realLeagueMatchHistory.ToArray());

        GetDispatchPlayer();

        // When LEGEND_ONOFF is 1, the legend title window is shown and the team-power window and
        // its value sit 48 and 47 units higher (y 123/150 against 75/103) to make room.
        if (GameConstantDataManager.GetConstantData("LEGEND_ONOFF").intValue == 1)
        {
            legendTitleWindowObj.SetActive(true); 
            teamPowerWindowObj.transform.localPosition = new Vector3(308f, 123f, -7f);
            teamPowerValue.transform.localPosition = new Vector3(546f, 150f, -16f);
        }
        else
        {
            teamPowerWindowObj.transform.localPosition = new Vector3(308f, 75f, -7f);
            teamPowerValue.transform.localPosition = new Vector3(546f, 103f, -16f);
            legendTitleWindowObj.SetActive(false);
        }
        CameraUtility.setupCamera();


        m_isLegendTitle = false;
    }

    void Start()
    {
        UpdateView();
    }

    void Update()
    {
        switch (procState)
        {
            // Opens the news view with the login-bonus URL, passing the inverse of
            // Settings.Instance.ForRelease, and moves to the waiting step.
            case STATE.CONFIRM_INIT:
                newsView.Open(UrlWebViewDataManager.GetLoginBonus(!Settings.Instance.ForRelease));
                procState = STATE.WEBVIEW;
                break;

            case STATE.WEBVIEW:
                // Polled every frame; the state changes only on the frame the news view reports it
                // is closed.
                if (!newsView.IsOpen())
                {
                    procState = STATE.LOGIN_BONUS;
                }
                break;

            case STATE.LOGIN_BONUS:
                // Runs once, then returns to idle, so the dialog appears once per click.
                LoginShowInfo();
                procState = STATE.NULL;
                break;
        }
    }

    void LoginShowInfo()
    {
        UserData userData = GameStateManager.UserData.Value;

        // Before the tutorial is complete, nothing is shown.
        if (userData.tutorial == TutorialState.COMPLETION)
        {
            GameStateManager.StartLoginBonusDialog();
        }
    }


    /// <summary>
    /// Fills every club label from the current UserData; with no UserData it returns and leaves the
    /// labels as they were.
    /// </summary>
    public void UpdateView()
    {
        UserData userData = GameStateManager.UserData.Value;

        if (userData == null)
        {
            return;
        }

        Debug.Log("greeted_list: " + userData.greeted_list);

        clubNameView.Text = userData.club_name;

        string text;

        int level_support_cnt = userData.clubLevelData.supporter_cnt;

        // Below the top level, the label shows the level and the supporters still needed: 100
        // needed with 40 gathered shows 60. At the top level, only the level is shown.
        if (userData.level < DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.Instance.LevelMax)
        {
            text = string.Format(TextDataManager.Change("C_TOP_LABEL_LEVEL_VALUE"),
                                userData.level,
                                level_support_cnt - userData.level_supporter_cnt);
        }
        else
        {
            text = string.Format(TextDataManager.Change("C_TOP_LABEL_LEVEL_VALUE_MAX"), userData.level);
        }

        clubLevelView.Text = text;

        // Meter fraction, for example 40 / 100 = 0.4. Float division by a zero requirement gives
        // Infinity or NaN instead of throwing.
        float progress = (float)userData.level_supporter_cnt / (float)level_support_cnt;

        clubExpMeterProgress.Progress = progress;

        // Every value label below begins with this localized separator.
        string separator = TextDataManager.Change("C_TOP_LABEL_SEPARATOR");

        text = separator + DataBase.ManagerBase<LeagueDataManager, LeagueData>.Get(userData.league_id).name;
        leagueValue.Text = text;

        text = separator + DataBase.ManagerBase<HometownDataManager, HometownData>.Get(userData.hometown_id).name;
        hometownValue.Text = text;

        int owned_footballer_count = GameStateManager.OwnedFootballerData.Value.Count;
        text = separator + string.Format(TextDataManager.Change("C_TOP_LABEL_OWNED_FOOTBALLER_VALUE"),
                                         owned_footballer_count,
                                         userData.max_footballer_cnt);
        footballerValue.Text = text;

        text = separator + string.Format(TextDataManager.Change("C_TOP_LABEL_SUPPORTER_VALUE"), userData.supporter_cnt);
        supporterValue.Text = text;

        text = separator + string.Format(TextDataManager.Change("C_TOP_LABEL_FRIEND_VALUE"), userData.friend_count);
        friendValue.Text = text;

        text = separator + string.Format(TextDataManager.Change("C_TOP_LABEL_FRIENDPOINT_VALUE"), userData.greeting_point);
        friendPointValue.Text = text;

        // The login day count is the first element of TotalLoginData.
        text = separator + string.Format(TextDataManager.Change("C_TOP_LABEL_LOGINE_DAY_VALUE"), GameStateManager.TotalLoginData.Value[0]);
        loginDayValue.Text = text;

        labelLeagueRankingArea.Text = DataBase.ManagerBase<HometownDataManager, HometownData>.Get(userData.hometown_id).name;
        labelLeagueRankingCountry.Text = TextDataManager.Change("C_TOP_LABEL_RANKING_COUNTRY");

        CupInfo cupInfo = GameStateManager.CupInfo.Value;
        string value = string.Empty;
        // Both ranking values start as the rank-out text and are replaced only when CupInfo exists
        // and that ranking is above 0.
        value = TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
        valueLeagueRankingArea.Text = value;
        valueLeagueRankingCountry.Text = value;

        if (cupInfo != null)
        {
            if (cupInfo.league_ranking_in_hometown > 0)
            {
                value = string.Format(TextDataManager.Change("C_TOP_VALUE_RANK"), cupInfo.league_ranking_in_hometown);
                valueLeagueRankingArea.Text = value;
            }

            if (cupInfo.league_ranking > 0)
            {
                value = string.Format(TextDataManager.Change("C_TOP_VALUE_RANK"), cupInfo.league_ranking);
                valueLeagueRankingCountry.Text = value;
            }
        }

        Debug.LogWarning(userData.emblem_id);
        EmblemData emb = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(userData.emblem_id);
        imageLeagueRankingEmblem.renderer.material.mainTexture = emb.LoadIcon();

        // Adding the int to string.Empty turns the team total into the label text.
        teamPowerValue.Text = string.Empty + GetTeamTotal();

        // A null or empty nickname shows the localized default nickname instead.
        if (string.IsNullOrEmpty(userData.nickname))
        {
            m_nickNameLabel.Text = LegendTextDataManager.Change( "DEFAULT_NICKNAME");
        }
        else
        {
            m_nickNameLabel.Text = userData.nickname;
        }
    }

    /// <summary>
    /// Sums the lineup's strength. The keeper's total is added, plus a nationality bonus when
    /// formation data exists. Each owned footballer in a field slot adds its total, plus a slot
    /// bonus that also uses the keeper's defense. For example, a keeper of 50 and field players of
    /// 40 and 45 with no formation data gives 135.
    /// </summary>
    public int GetTeamTotal()
    {
        int total = 0;

        /// フォーメーションデータ領域構築
        Formation.GetFormationData();

        {
            if (GameStateManager.OwnedFootballerData.Value != null)
            {
                TeamData teamData = GameStateManager.TeamData.Value;

                Debug.Log(teamData.formation_id);

                OwnedFootballerData of_keeper = null;
                foreach (OwnedFootballerData data in GameStateManager.OwnedFootballerData.Value.Values)
                {
                    // The keeper is found by matching user_footballer_id_keeper, and the search
                    // stops at the first match; with no match the keeper adds nothing.
                    if (data.id == teamData.user_footballer_id_keeper)
                    {
                        of_keeper = data;
                        total += of_keeper.GetTotal();

                        if (GameStateManager.FomationData.Value.Count > 0)
                        {
                            // キーパーの国籍一致分の加算
                            total += FieldPlayer.GetGKBonusTotalPoint(teamData, of_keeper.commonData.nationality_id);
                        }
                        break;
                    }
                }

                int count = 0;

                // Read once, so the same formation check applies to every field player.
                bool is_formation = GameStateManager.FomationData.Value.Count > 0;

                foreach (OwnedFootballerData data in GameStateManager.OwnedFootballerData.Value.Values)
                {
                    int index = GetTeamFieldPlayerIndex(data);

                    // An index of -1 means the footballer is not in a field slot and is skipped.
                    if (index >= 0)
                    {
                        total += data.GetTotal();
                        if (is_formation)
                        {
                            // With no keeper found, the bonus is computed with a keeper defense of
                            // 0.
                            total += FieldPlayer.GetBonusTotalPoint(data, teamData, index, of_keeper != null ? of_keeper.dynamicData.defense : 0);
                        }
                        count++;
                    }
                }
            }
        }

        Debug.Log("total:" + total);

        return total;
    }

    /// <summary>
    /// Returns the slot index of the footballer in the team's fieldPlayers by a linear search. It
    /// returns -1 when the footballer, the team data or the slot array is null, or when the id is
    /// not in any slot.
    /// </summary>
    public int GetTeamFieldPlayerIndex(OwnedFootballerData _data)
    {
        int ret = -1;

        if (_data != null && GameStateManager.TeamData.Value != null)
        {
            long[] member = GameStateManager.TeamData.Value.fieldPlayers;

            if (member != null)
            {
                for (int i = 0; i < member.Length; i++)
                {
                    if (_data.id == member[i])
                    {
                        ret = i;
                        break;
                    }
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Ignored while the news view or the nickname selector is open. Otherwise it shows the club
    /// detail, hides the panel manager and marks the club tab as active.
    /// </summary>
    public void OnClickClubTab()
    {
        if (newsView.IsOpen()) return;

        if (m_isLegendTitle) return;

        pClubDetail.SetActive(true);
        pPanelManager.SetActive(false);

        pClubTab.renderer.material = pClubOn;
        pLeagueTab.renderer.material = pLeagueOff;
    }

    /// <summary>
    /// Mirror of OnClickClubTab: it hides the club detail, shows the panel manager and marks the
    /// league tab as active.
    /// </summary>
    public void OnClickLeagueTab()
    {
        if (newsView.IsOpen()) return;

        if (m_isLegendTitle) return;

        pClubDetail.SetActive(false);
        pPanelManager.SetActive(true);

        pClubTab.renderer.material = pClubOff;
        pLeagueTab.renderer.material = pLeagueOn;
    }

    public void OnClickLoginBonus()
    {
        // Ignored while the web view is open, so a second click cannot reopen it during the wait.
        if (procState == STATE.WEBVIEW) return;

        procState = STATE.CONFIRM_INIT;
    }


    public void OnButtonClickEmblemChange()
    {
        if (fButtonClick)
            return;

        // The flag is set before the scene change so the Inventory scene can read it on arrival.
        GameStateManager.IsJumpItemEmblem = true;
        GameStateManager.GotoScene(GameScene.Inventory, false);

        fButtonClick = true;
    }

    /// <summary>
    /// Shows a dialog with four values: owned footballer count, slot maximum, extra slots, and the
    /// maximum extra slot count constant.
    /// </summary>
    public void OnClickSlotDetail()
    {
        UserData userData = GameStateManager.UserData.Value;
        int user_footballer_num = GameStateManager.OwnedFootballerData.Value.Count;
        int user_footballer_max = userData.max_footballer_cnt;
        int user_footballer_extra = userData.extra_slot_count;
        int user_footballer_max_all = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("MAX_USER_FOOTBALLER_EXTRA_SLOT_COUNT").intValue;

        string text = string.Format(TextDataManager.Change("C_STAT_LABEL_SLOT_DETAIL"),
                                    user_footballer_num,
                                    user_footballer_max,
                                    user_footballer_extra,
                                    user_footballer_max_all);

        DialogManager.Instance.CallAppliDialog(text);
    }

    void GetDispatchPlayer()
    {
        // The request carries the current user's id, or an empty list when UserData is null.
        System.Collections.Generic.List<int> _usr_id = new System.Collections.Generic.List<int>();

        UserData userData = GameStateManager.UserData.Value;

        if (userData != null)
        {
            _usr_id.Add(userData.id);
        }

        new Network.MessageGetUserCupHelperFootballer( _usr_id ,CallGetDisPatchSelect).Send();
    }

    /// <summary>
    /// Handles the cup helper response. It returns false on failure and leaves the name label as it
    /// was. Otherwise it reads only the first helper entry and treats its footballer as dispatched
    /// only when is_cup_helper is 1.
    /// </summary>
    bool CallGetDisPatchSelect(Network.Message message)
    {
        if (!message.IsSuccess)
        {
            return false;
        }

        long footballerID = 0;

        Network.MessageGetUserCupHelperFootballer getMessge = message as Network.MessageGetUserCupHelperFootballer;
        if (getMessge.CupHelperList != null)
        {
            footballerID = getMessge.CupHelperList[0].user_footballer.id;

            if (getMessge.CupHelperList[0].user_footballer.is_cup_helper != 1)
            {
                // A footballer that is not marked as helper falls back to id 0, which normally
                // matches no owned footballer, so the label is cleared.
                footballerID = 0;
            }
        }

        dispatchFootballerData = GetUserFootBaller(footballerID);

        if (dispatchFootballerData != null)
        {
            Debug.Log(dispatchFootballerData.commonData.name);
            pDispatchName.text = dispatchFootballerData.commonData.name;
        }
        else
        {
            pDispatchName.text = string.Empty;
        }

        return true;
    }

    /// <summary>
    /// Linear scan of the owned footballers; returns null when there is no data or no id matches.
    /// </summary>
    public OwnedFootballerData GetUserFootBaller(long userFootBaller_id)
    {
        OwnedFootballerData result = null;

        if (GameStateManager.OwnedFootballerData.Value != null)
        {
            foreach (OwnedFootballerData data in GameStateManager.OwnedFootballerData.Value.Values)
            {
                if (data.id == userFootBaller_id)
                {
                    result = data;
                    break;
                }
            }
        }

        return result;
    }


    public void OnClickLegendTitle()
    {
        OpenLegendTitle();
    }

    /// <summary>
    /// Registers the cancel handler with the escape handler so the back action closes the selector.
    /// It then shows the selector, hides the panel manager, blocks the tabs, forces the club tab
    /// materials and asks the server for the user's nicknames.
    /// </summary>
    public void OpenLegendTitle()
    {
        EscapeHandler.Instance.Push(new EscapeHandler.Callback(OnClickLegendButtonCancel));
        m_LegendSelectTitle.SetActive(true);
        pPanelManager.SetActive(false);
        m_isLegendTitle = true;

        pClubTab.renderer.material = pClubOn;
        pLeagueTab.renderer.material = pLeagueOff;

        new Network.MessageGetNickNames(callBackNickNames).Send();
    }

    public void CloseLegendTitle()
    {
        // A new delegate for the same method and target is equal to the one pushed in
        // OpenLegendTitle under .NET delegate equality.
        EscapeHandler.Instance.RemoveIfContain(new EscapeHandler.Callback(OnClickLegendButtonCancel));
        m_LegendSelectTitle.SetActive(false);
        pPanelManager.SetActive(false);
        pClubTab.renderer.material = pClubOn;
        pLeagueTab.renderer.material = pLeagueOff;
        m_isLegendTitle = false;
    }

    /// <summary>
    /// Builds the selector list. Index 0 is a default entry with id 0 and the localized default
    /// name, followed by the server's nicknames shifted by one; two server names give three
    /// entries. It then resets the list's scroll position.
    /// </summary>
    public bool callBackNickNames(Network.Message in_message)
    {
        if (!in_message.IsSuccess)
        {
            Debug.Log("<color=lime>Not Success</color>");
            return false;
        }
        Debug.Log("<color=lime>Success</color>");
        Network.MessageGetNickNames getNickNames = in_message as Network.MessageGetNickNames;

        Network.CNickNameData defaultData = new Network.CNickNameData();
        defaultData.id = 0;
        defaultData.nickname = LegendTextDataManager.Change("DEFAULT_NICKNAME");
        defaultData.created_at = string.Empty;

        System.Collections.Generic.List<Network.CNickNameData> list = new System.Collections.Generic.List<Network.CNickNameData>();

        for (int i = 0; i < (getNickNames.m_nickNameList.Count + 1); ++i)
        {
            if (i == 0)
            {
                list.Add(defaultData);
                continue;
            }

            list.Add(getNickNames.m_nickNameList[i - 1]);
        }

        m_legendHistory.setupView(list.ToArray());
        m_legendHistory.resetListPos();

        return true;
    }

    /// <summary>
    /// Sends a save only when the chosen id differs from the user's current user_nickname_id;
    /// picking the same entry just closes the selector. Choosing the default entry sends id 0.
    /// </summary>
    public void OnClickLegendButtonOK()
    {
        Network.CNickNameData id = m_legendHistory.getCNickName();
        UserData data = GameStateManager.UserData.Value;
        Debug.Log("<color=yellow> uniqueNickName = " + id.id + "</color>");
        Debug.Log("<color=yellow> user_nickname_id = " + data.user_nickname_id + "</color>");
        if (id.id != data.user_nickname_id)
        {
            new Network.MessageSaveNickName(callbackTest, id.id).Send();
        }
        else
        {
            CloseLegendTitle();
        }
    }

    /// <summary>
    /// After the save request, it asks the server for fresh user data regardless of the save
    /// result.
    /// </summary>
    public bool callbackTest(Network.Message in_message)
    {
        new Network.MessageGetUser(callbackGetUser).Send();
        return true;
    }
    /// <summary>
    /// Stores the returned user data, closes the selector, and updates the nickname label by the
    /// same empty-name rule as UpdateView.
    /// </summary>
    public bool callbackGetUser(Network.Message in_message)
    {
        GameStateManager.UserData.SetupData(in_message);
        UserData data = GameStateManager.UserData.Value;
        CloseLegendTitle();

        Debug.Log("<color=yellow> callbackTest </color>");

        if (string.IsNullOrEmpty(data.nickname))
        {
            m_nickNameLabel.Text = LegendTextDataManager.Change("DEFAULT_NICKNAME");
        }
        else
        {
            m_nickNameLabel.Text = data.nickname;
        }
        return true;
    }
    /// <summary>
    /// Shared by the cancel button and the escape handler callback registered in OpenLegendTitle.
    /// </summary>
    public void OnClickLegendButtonCancel()
    {
        CloseLegendTitle();
    }

}
