/*
 * Shows two players side by side for a swap and reports the choice through a callback. OpendWindow
 * fills the _A widgets from its second player first, then the _B widgets from its first player.
 * The first call records that player's positionID in changePositionID, and the second uses it to
 * recompute stats as if its player stood in that slot. Widgets for the other kind of player are
 * destroyed rather than hidden. While open, PlayerDragAndDrop.windowOn is set and Escape maps to
 * Cancel, and CloseWindow undoes both and passes 1 for OK or 0 for Cancel.
 */
using UnityEngine;
/// <summary>
/// 選手交代ウィンドウ（2つの選手のステータスを同時に見れる）
/// </summary>
public class MemberChangeWindow : MonoBehaviour
{

    GameObject player_A;
    public PlayerNameLabel name_A;
    public PlayerYearLabel year_A;
    public PlayerParameterTextLabel levelLabel_A;
    public PlayerParameterTextLabel expLabel_A;
    public PlayerParameterRenderer levelValue_A;
    public PlayerParameterRenderer expValue_A;
    public GameObject positionIcon_A;
    public GameObject nationalityIcon_A;
    public PlayerParameterTextLabel fieldPlayerParamslabelsL_A;
    public PlayerParameterTextLabel fieldPlayerParamslabelsR_A;
    public PlayerParameterTextLabel goalKeeperParamslabels_A;
    public PlayerParameterRenderer[] fieldPlayerParams_A;
    public PlayerParameterRenderer[] goalKeeperParams_A;

    GameObject player_B;
    public PlayerNameLabel name_B;
    public PlayerYearLabel year_B;
    public PlayerParameterTextLabel levelLabel_B;
    public PlayerParameterTextLabel expLabel_B;
    public PlayerParameterRenderer levelValue_B;
    public PlayerParameterRenderer expValue_B;
    public GameObject positionIcon_B;
    public GameObject nationalityIcon_B;
    public PlayerParameterTextLabel fieldPlayerParamslabelsL_B;
    public PlayerParameterTextLabel fieldPlayerParamslabelsR_B;
    public PlayerParameterTextLabel goalKeeperParamslabels_B;
    public PlayerParameterRenderer[] fieldPlayerParams_B;
    public PlayerParameterRenderer[] goalKeeperParams_B;

    public GameObject starPrefab;
    public GameObject screenMaskPrefab;	// 一応念のため
    GameObject screenMaskObject;	// ウィンドウウラのマスク用のオブジェクト
    Callback callback;
    /// <summary>
    /// Stays -1 until a left-side call stores a positionID. The right-side field player preview
    /// runs only once it is 0 or more.
    /// </summary>
    int changePositionID = -1;

    void Awake()
    {

        //画面遷移できないようにするためのマスクをつける。
        screenMaskObject = Instantiate(screenMaskPrefab) as GameObject;
        // Parenting the mask to the window means it is destroyed along with the window.
        screenMaskObject.transform.parent = gameObject.transform;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OpendWindow(GameObject _playerA, GameObject _playerB, Callback _callback)
    {
        // Registering here and removing in CloseWindow keeps Escape bound to Cancel only while the
        // window is open.
        EscapeHandler.Instance.Push (OnClickCancelButton);

        player_A = _playerA;
        player_B = _playerB;

        // Order matters: the _left=true call must run first, so changePositionID holds player_B's
        // position before player_A is previewed.
        SetPlayerParams(player_B, true);	//  右側の選手
        SetPlayerParams(player_A, false);	//  左側の選手


        PlayerDragAndDrop.windowOn = true;

        callback = _callback;
    }

    /// <summary>
    /// Does not destroy the window object. It only releases Escape and drag and drop, then reports
    /// the result.
    /// </summary>
    public void CloseWindow(int _result)
    {
        EscapeHandler.Instance.RemoveIfContain (OnClickCancelButton);
        PlayerDragAndDrop.windowOn = false;

        if (callback != null)
        {
            callback(_result);
        }
    }

    /// <summary>
    /// Fills one side's widgets. _left picks the _A set, otherwise the _B set.
    /// </summary>
    void SetPlayerParams(GameObject _player, bool _left)
    {
        PlayerParameterRenderer.myParameter l_parameter;
        l_parameter = PlayerParameterRenderer.GetPlayerParameters(_player, false);

        PlayerNameLabel name = _left ? name_A : name_B;
        PlayerYearLabel year = _left ? year_A : year_B;
        PlayerParameterTextLabel levelLabel = _left ? levelLabel_A : levelLabel_B;
        PlayerParameterTextLabel expLabel = _left ? expLabel_A : expLabel_B;
        PlayerParameterRenderer levelValue = _left ? levelValue_A : levelValue_B;
        PlayerParameterRenderer expValue = _left ? expValue_A : expValue_B;
        PlayerParameterRenderer[] fieldPlayerParams = _left ? fieldPlayerParams_A : fieldPlayerParams_B;
        PlayerParameterRenderer[] goalKeeperParams = _left ? goalKeeperParams_A : goalKeeperParams_B;
        PlayerParameterTextLabel fieldPlayerParamslabelsL = _left ? fieldPlayerParamslabelsL_A : fieldPlayerParamslabelsL_B;
        PlayerParameterTextLabel fieldPlayerParamslabelsR = _left ? fieldPlayerParamslabelsR_A : fieldPlayerParamslabelsR_B;
        PlayerParameterTextLabel goalKeeperParamslabels = _left ? goalKeeperParamslabels_A : goalKeeperParamslabels_B;


        FieldPlayer playerA = _player.GetComponent<FieldPlayer>();
        if (playerA)
        {
            if (!_left)
            {
                // [2015/05/20] Note: フィールドプレイヤー同士なので、このif文は不要な気がするが...？
                if (changePositionID >= 0)
                {
                    // Preview: the player is moved to changePositionID under the team's current
                    // formation, its parameters are recomputed there, and then it is moved back to
                    // oldPositionId.
                    playerA.formationID = playerA.hisTeam.SelectedFormationID;

                    int oldPositionId = playerA.positionID;
                    Debug.Log("<color=cyan>right name=" + playerA.name + " /changePositionID=" + changePositionID + " /old=" + oldPositionId + "</color>");

                    playerA.hisTeam.isSuperSubList(playerA.NumberInTheClub);
                    bool isOnBench = false;
                    bool isHalfForSuperSub = false;

                    TeamManager tm = FindObjectOfType(typeof(TeamManager)) as TeamManager;
                    // With the super-sub bonus on and tm.isHalf false, a player at positionID 9 or
                    // below, or 15 or above, is taken off the super-sub list for the preview.
                    // isOnBench records whether it was removed, so it can be re-added afterward.
                    // When tm.isHalf is true, the extra Positioning flag is used instead.
                    if (FieldPlayer.isUseSuperSubBonus && tm != null)
                    {
                        if (!tm.isHalf)
                        {
                            if (playerA.positionID <= 9 || playerA.positionID >= 15)
                            {
                                isOnBench = playerA.hisTeam.removeSuperSubList(playerA);
                            }
                        }
                        else
                        {
                            isHalfForSuperSub = true;
                            Debug.Log("<color=cyan>isHalfForSuperSub=" + isHalfForSuperSub + "</color>");
                        }
                    }

                    if (FieldPlayer.isUseSuperSubBonus && playerA.hisTeam.isSuperSubList(playerA) && isHalfForSuperSub)
                    {
                        playerA.Positioning(changePositionID, false, true, true);
                    }
                    else
                    {
                        playerA.Positioning(changePositionID, false, true);
                    }

                    PlayerParameterRenderer.GetPlayerParameters(playerA.gameObject, false);

                    // Moves the player back, so the preview leaves its real position unchanged.
                    playerA.Positioning(oldPositionId, false, false);
                    if (isOnBench)
                    {
                        playerA.hisTeam.addSuperSubList(playerA);
                    }
                }
            }

            foreach (PlayerParameterRenderer pr in fieldPlayerParams)
            {
                if (pr != null)
                {
                    pr.ShowTheNumber();
                }
            }

            fieldPlayerParamslabelsL.ShowTheLabel(_player);
            fieldPlayerParamslabelsR.ShowTheLabel(_player);
            // Keeper widgets on this side are destroyed, not hidden, so this window cannot show a
            // keeper on this side afterward.
            foreach (PlayerParameterRenderer pr in goalKeeperParams)
            {
                if (pr != null)
                {
                    Destroy(pr.gameObject);
                }
            }
            Destroy(goalKeeperParamslabels.gameObject);

            SetupIcons(playerA, _left);
            if (_left)
            {
                // Recorded for the right-side call that follows in OpendWindow.
                changePositionID = playerA.positionID;
                Debug.Log("<color=magenta>left name=" + playerA.name + " changePositionID=" + changePositionID + "</color>");
            }
        }
        else
        {
            GoalKeeper gkA = _player.GetComponent<GoalKeeper>();
            if (gkA)
            {
                Debug.Log("<color=cyan>GK right name=" + gkA.name + " /changePositionID=" + changePositionID + "</color>");
                // The right-side preview overwrites gkCoachSysBonus, and this copy is restored at
                // the end of the keeper path.
                int save_gkCoachSysBonus = gkA.gkCoachSysBonus; //変更前の値を記録しておく

                if (!_left)
                {
                    // Right side: the nationality and coach bonuses are recomputed with this
                    // keeper placed at changePositionID, and the parameters are read again for
                    // display.
                    Team.MaxNationality _maxNationality = gkA.hisTeam.GetMaxNationalityNum(changePositionID, gkA); //空いているScript上を引数に指定
                    FieldPlayer.checkNationalityBonus(_maxNationality.num, _maxNationality.nationarityID);
                    gkA.gkCoachSysBonus = gkA.hisTeam.setGkCoachBonus(gkA, changePositionID);
                    l_parameter = PlayerParameterRenderer.GetPlayerParameters(gkA.gameObject, false);
                    Debug.Log("<color=cyan>_maxNationality.num=" + _maxNationality.num + "</color>");
                }

                foreach (PlayerParameterRenderer pr in goalKeeperParams)
                {
                    if (pr != null)
                    {
                        pr.ShowTheNumber();
                    }
                }
                goalKeeperParamslabels.ShowTheLabel(_player);

                foreach (PlayerParameterRenderer pr in fieldPlayerParams)
                {
                    if (pr != null)
                    {
                        Destroy(pr.gameObject);
                    }
                }
                Destroy(fieldPlayerParamslabelsL.gameObject);
                Destroy(fieldPlayerParamslabelsR.gameObject);

                SetupIcons(gkA, _left);
                if (_left)
                {
                    // Left side: the nationality check uses whatever changePositionID holds at
                    // this point, before it is overwritten with this keeper's positionID.
                    Team.MaxNationality _maxNationality = gkA.hisTeam.GetMaxNationalityNum(changePositionID, gkA); //空いているScript上を引数に指定
                    FieldPlayer.checkNationalityBonus(_maxNationality.num, _maxNationality.nationarityID);
                    changePositionID = gkA.positionID;
                }
                //***GKはChangePositionWithFieldPlayerへ飛ばないのでelseを使って切り替えはしない
                if (!_left)
                {
                    // Recomputes the nationality bonus for the team's real lineup, then restores
                    // the saved coach bonus. The setter also refreshes the masked copy, so
                    // BonusChecksum still passes.
                    Team.MaxNationality _maxNationality = gkA.hisTeam.GetMaxNationalityNum();
                    FieldPlayer.checkNationalityBonus(_maxNationality.num, _maxNationality.nationarityID);
                    Debug.Log("<color=magenta>_maxNationality.num=" + _maxNationality.num + "</color>");
                    gkA.gkCoachSysBonus = save_gkCoachSysBonus; //変更前の値に戻す★

                }
            }
        }

        name.UpdatePlayerName(_player);
        year.UpdatePlayerYear(_player.GetComponent<Player>());

        // ShowTheNumber() から EvaluateNumValue() -> RefreshParameterNumLabels() -> SetupNums() を通って
        // PlayerParameterRenderer.PlayerPrm が呼び出されるので。ここ以降で GetPlayerParameters() を行ってセットしないといけない.
        levelValue.ShowTheNumber();
        expValue.ShowTheNumber();
        // RefreshParameterLabels() から UpdateThresholds() -> GetPlayerParameters() を通って
        // 各ParameterLabelが呼び出されてセットされるようだ.
        levelLabel.ShowTheLabel(_player);
        expLabel.ShowTheLabel(_player);
    }

    /// <summary>
    /// Sets the position icon texture, sets the nationality icon when nationality data exists, and
    /// adds one star per rarity point.
    /// </summary>
    void SetupIcons(Player _player, bool _left)
    {
        // ポジションアイコンセットアップ
        GameObject posicon = _left ? positionIcon_A : positionIcon_B;
        GameObject nationalityIcon = _left ? nationalityIcon_A : nationalityIcon_B;
        // The star row starts at x -325 on the left or x 135 on the right, both at y 155 and z -2,
        // relative to the window.
        Vector3 pos = _left ? new Vector3(-325, 155, -2) : new Vector3(135, 155, -2);

        Texture2D tex = (Texture2D)Resources.Load(PlayerPositionIcon.GetIconPath(_player.positionCategory, true), typeof(Texture2D));
        posicon.renderer.material.mainTexture = tex;
        NationalityData nationalitydata = NationalityDataManager.Get(_player.nationalityID);
        if (nationalitydata != null)
        {
            nationalityIcon.renderer.material.mainTexture = nationalitydata.LoadIcon();
        }

        // レア度表示
        int rarity = _player.rarityCount;

        for (int i = 0; i < rarity; ++i)
        {
            GameObject star = Instantiate(starPrefab) as GameObject;
            star.transform.parent = transform;
            star.transform.position = transform.position + pos;
            star.layer = gameObject.layer;
            // Stars step 30 units to the right, so rarity 3 on the left puts them at x -325, -295
            // and -265. Stars are added on each call and not removed here.
            pos.x += 30;
        }
    }

    /// <summary>
    /// OKボタンハンドラ
    /// </summary>
    public void OnClickOKButton()
    {
        // チュートリアル中は選手交換のイベントを記録する
        TutorialState tutorialState = GameStateManager.UserData.Value.tutorial;
        // During this tutorial step, confirming a swap logs an analytics event before the window
        // closes.
        if (tutorialState == TutorialState.TRAINING_STARTING_MEMBER_CHANGE)
        {
            MonoSingleton<Analytics.Flurry>.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_EXCHANGE_FOOTBALLER_1);
        }

        // 1 tells the callback the swap was confirmed.
        CloseWindow(1);
    }

    /// <summary>
    /// CANCELボタンハンドラ
    /// </summary>
    public void OnClickCancelButton()
    {
        // 0 tells the callback the swap was cancelled. Escape also lands here through the handler
        // pushed in OpendWindow.
        CloseWindow(0);
    }

    /// <summary>
    /// ウィンドウを閉じた時のコールバック
    /// </summary>
    public delegate void Callback(int _result);
}
