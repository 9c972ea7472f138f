/*
 * Lets the user choose one owned footballer as the target of an item, then applies that item and
 * reports the outcome to whoever opened the window. Open stores the item and a callback and builds
 * the candidate list from the current team: goalkeeper, field players, subs, then reserves grouped
 * by position. It hands that list to a filter, sort and paging helper, and UpdatePlayerList fills
 * the scroll list from it. Picking a row leads through CallbackSelectPlayerList to
 * ClickSelectButton, which shows a confirm dialog, or for skill items an info panel; Yes calls
 * UseItem, and the server reply goes to CallbackUseItem, which refreshes GameStateManager data and
 * shows a result. Dismissing that result sets state and calls Close, which passes state and item
 * to the callback. The info panels and avatar are shared fields that CallbackCloseInfoView and
 * OnDestroy tear down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SelectPlayerWindow : MonoBehaviour
{
    // --------------------------------------------------
    // public

    private List<OwnedFootballerData> ownedList = new List<OwnedFootballerData>();

    /// <summary>
    /// Signature of the caller's completion handler. It receives the final Result and the item
    /// given to Open, and only Close invokes it.
    /// </summary>
    public delegate void Callback(Result _result, ItemData _item);

    /// <summary>
    /// Outcome reported through Close. It stays None until the user cancels or a success or used
    /// dialog is dismissed.
    /// </summary>
    public enum Result
    {
        None,
        Used,
        Cancel,
    }

    /// <summary>
    /// Handler stored by Open. When it is null, Close does nothing.
    /// </summary>
    private Callback callback;

    /// <summary>
    /// Prompt text, filled from a localized key in Awake.
    /// </summary>
    public Label labelMessage;
    /// <summary>
    /// Scroll list of footballer rows. Its SelectPlayerListGenerator component builds the rows, and
    /// the whole list is deactivated while an info panel is open.
    /// </summary>
    public UIScrollList playerList;

    // --------------------------------------------------
    // private

    private Result state = Result.None;
    /// <summary>
    /// Item being used, set by Open. SetupOwnedList, setSkillList and the result handlers read its
    /// category_id without a null check, so Open must receive a non-null item.
    /// </summary>
    private ItemData useItemData = null;
    /// <summary>
    /// Row data recorded by CallbackSelectPlayerList. CallbackUseItem looks up its id in the
    /// refreshed owned-footballer data, so a row must have been picked through that callback before
    /// a level-up, coach or status-reset reply arrives.
    /// </summary>
    private OwnedFootballerData selectPlayer = null;
    /// <summary>
    /// Index of the picked row within the current page; -1 means none. CallbackCloseInfoView uses
    /// it to refresh that one panel from the current page list.
    /// </summary>
    private int selectIndex = -1;

    public ItemCategoryId _D_DammyItemCategory = ItemCategoryId.SKILL_BALL;
    /// <summary>
    /// Inspector default only; setSkillList overwrites it with the item_id of the skill found for
    /// the item.
    /// </summary>
    public int m_skillBallId = 90011;
    /// <summary>
    /// Overwritten by setSkillList with the skill's skill_type. A value of 1 selects field
    /// positions and 2 selects goalkeepers in isCheckSkillData and reservesMemberSort.
    /// </summary>
    public int m_skillType = 1;

    /// <summary>
    /// Holds the candidate list together with the paging, sort and filter state. SetupOwnedList
    /// fills it, and UpdatePlayerList, SetupPageUI and CallbackCloseInfoView read from it.
    /// </summary>
    private FootballerFilterAndSort <OwnedFootballerData> footballerFilterAndSort = new FootballerFilterAndSort<OwnedFootballerData>();

    // --------------------------------------------------
    // MonoBehaviour

    public PlayerInformationWindow prefabInfoView;
    /// <summary>
    /// Player info panel created when a row asks for information. CallbackCloseInfoView destroys
    /// it.
    /// </summary>
    private PlayerInformationWindow objectInfoView;
    /// <summary>
    /// Prefab for the panel that ClickSelectButton opens instead of a dialog for skill ball and
    /// skill spoit items.
    /// </summary>
    public ItemTabPanelChildItemSkillBall prefabInfoViewSkillBall;
    /// <summary>
    /// Live instance of the skill panel. CallbackCloseInfoView and OnDestroy destroy it.
    /// </summary>
    private ItemTabPanelChildItemSkillBall objectInfoViewSkillBall;
    /// <summary>
    /// 3D avatar shown beside whichever panel is open. CreatePlayerData creates it, and it is
    /// destroyed on close or destroy.
    /// </summary>
    private PlayerAvatar.AvatarController objectAvater;
    /// <summary>
    /// Set per click in ClickSelectButton. When true, the skill panel branch runs instead of a
    /// dialog.
    /// </summary>
    private bool isSkillAction;
    /// <summary>
    /// Shown by SetupOwnedList when a skill item has no eligible player. Awake hides it.
    /// </summary>
    public Label m_labelNonPlayer;

    /// <summary>
    /// Normalized scroll target, clamped to 0..1 and applied only for coach items once the list
    /// finishes building.
    /// </summary>
    public float playerListScrollPos;


    /// <summary>
    /// Sets the localized prompt and starts with the no-player label hidden; SetupOwnedList turns
    /// it on only for an empty skill list.
    /// </summary>
    private void Awake () {
        labelMessage.Text = TextDataManager.Change("C_SELECTPLAYER_MESSAGE_SELECT");
        m_labelNonPlayer.gameObject.SetActive (false);
    }

    /// <summary>
    /// Releases the avatar and the skill panel this window instantiated, so they do not outlive it.
    /// </summary>
    private void OnDestroy () {
        Debug.Log("OnDestroy");

        if (objectAvater != null) {
            GameObject.Destroy(objectAvater.gameObject);
            objectAvater = null;
        }

        if (objectInfoViewSkillBall != null) {
            Destroy(objectInfoViewSkillBall.gameObject);
            objectInfoViewSkillBall = null;
        }
    }
    private void Start () { 
    }
    private void Update () {
    }

    // --------------------------------------------------
    // public

    public void Open (ItemData _item, Callback _callback) {
        // Each call starts a fresh selection session, so every per-session field is reset before
        // the list is rebuilt.
        Debug.Log("Open");

        // Resets the result so a Used or Cancel from an earlier session is not reported again by
        // Close.
        state = Result.None;
        callback = _callback;
        selectIndex = -1;

        useItemData = _item;

        if (useItemData != null) {
            Debug.Log(useItemData.name);
        }

        // Applies the per-page setting before the list is set and paged.
        footballerFilterAndSort.SetPerPageWithGameConstant ();

        // リスト生成
        SetupOwnedList ();
        // Must follow SetupOwnedList, because the rows come from the list it just handed to
        // footballerFilterAndSort.
        UpdatePlayerList();
    }

    /// <summary>
    /// Only notifies the caller; it neither hides nor destroys this window. It may run more than
    /// once, for example after a dialog.
    /// </summary>
    public void Close () {
        if (callback != null) {
            callback(state, useItemData);
        }
    }
    /// <summary>
    /// Rebuilds ownedList for the current item. Items other than skill ball and skill spoit list
    /// the whole squad, while those two go through the eligibility checks in setSkillList.
    /// </summary>
    private void SetupOwnedList () {
        Debug.Log("SetupOwnedList");
        // Clearing is needed because Open can be called again on the same window; without it,
        // entries would be duplicated.
        ownedList.Clear ();

        if (useItemData.category_id != ItemCategoryId.SKILL_BALL && 
            useItemData.category_id != ItemCategoryId.SKILL_SPOIT) 
        {
            // If the team or owned data is null, the method returns before handing any list to
            // footballerFilterAndSort.
            var formation = GameStateManager.TeamData.Value;

            if ( formation == null ) {
                return;
            }

            var owneds    = GameStateManager.OwnedFootballerData.Value;
            if(owneds == null)
            {
                return;
            }

            // リストに登録
            ownedList.Add( owneds[ formation.goalKeeper ] );

            // Walks the ten field slots in order. An id of 0 or less marks an empty slot, and the
            // null check skips empty entries. Any positive id must be a key of owneds, because the
            // dictionary indexer throws on a missing key.
            for ( int i = 0; i < 10; ++i ) {
                if ( formation.fieldPlayers[ i ] > 0 
                     && owneds[ formation.fieldPlayers[ i ] ] != null ) {
                    ownedList.Add( owneds[ formation.fieldPlayers[ i ] ] );
                }
            }

            // Same rule for the five substitute slots, which are appended after the field players.
            for ( int i = 0; i < 5; ++i ) {
                if ( formation.subPlayers[ i ] > 0 
                     && owneds[ formation.subPlayers[ i ] ] != null ) {
                    ownedList.Add( owneds[ formation.subPlayers[ i ] ] );
                }
            }

            //リザーブメンバーは、評価の高い順にソートして表示
            if(formation.reserves != null)
            {
                // Skill type -1 takes the general branch of reservesMemberSort, so reserves of all
                // four positions are appended with no skill slot filter.
                reservesMemberSort(owneds,formation.reserves,-1,-1);
            }
            
        }
        
        else {
            // For skill items, only players who pass the checks are listed. An empty result turns
            // on the no-player label.
            setSkillList ();
            if (ownedList.Count == 0)
            {
                m_labelNonPlayer.gameObject.SetActive (true);
            }
        }

        // Hands the finished list to the pager even when it is empty, so the page UI can show zero
        // entries.
        footballerFilterAndSort.SetFootballerList (ownedList);
    }
     
     /// <summary>
     /// スキル使用対象リスト生成
     /// </summary>
    public void setSkillList(){
        // Builds the candidate list for skill items in the same slot order as the general list,
        // but adds a player only when he passes the item's check.
        var formation = GameStateManager.TeamData.Value;

        if ( formation == null ) {
            return;
        }

        var owneds    = GameStateManager.OwnedFootballerData.Value;
        if(owneds == null)
        {
            return;
        }

        //プレイヤー一覧の生成
        ItemCategoryId iCategoryId = useItemData.category_id;

        if(iCategoryId == ItemCategoryId.SKILL_BALL) 
        {
            // Looks up the skill by the item's own id. A null result logs an error and leaves
            // ownedList empty, which shows the no-player label.
            SkillData skillData = SkillDataManager.GetSkill(useItemData.id);

             if (skillData == null)
             {
                Debug.LogError ("Null skillData!!");
                return;
             }
            // 選択用リスト生成

            m_skillBallId = skillData.item_id;
            m_skillType = skillData.skill_type;

            // The goalkeeper is included only when isCheckSkillData accepts his position for this
            // skill type, so a field-type skill skips him.
            if(isCheckSkillData(owneds[ formation.goalKeeper ],m_skillBallId,m_skillType))
            {
                // GKを追加
                ownedList.Add (owneds[ formation.goalKeeper ]);
            }

            // The field and sub loops apply the same slot rules as SetupOwnedList, plus the
            // position check.
            for ( int i = 0; i < 10; ++i ) {
                if ( formation.fieldPlayers[ i ] > 0
                     && owneds[ formation.fieldPlayers[ i ] ] != null) {
                    if(isCheckSkillData(owneds[ formation.fieldPlayers[ i ] ],m_skillBallId,m_skillType))
                    {
                        // FPを追加
                       ownedList.Add (owneds[ formation.fieldPlayers[ i ] ]);
                    }
                }
            }

            for ( int i = 0; i < 5; ++i ) {
                if ( formation.subPlayers[ i ] > 0 
                     && owneds[ formation.subPlayers[ i ] ] != null) {
                    if(isCheckSkillData(owneds[ formation.subPlayers[ i ] ],m_skillBallId,m_skillType))
                    {
                        // 控えを追加
                        ownedList.Add (owneds[ formation.subPlayers[ i ] ]);
                    } 
                }
            }

            //リザーブメンバーは、評価の高い順にソートして表示

            if(formation.reserves != null)
            {
                // Reserves are not passed through isCheckSkillData. Instead, reservesMemberSort
                // keeps only field positions for type 1 and only goalkeepers for type 2, which
                // gives the same filtering.
                reservesMemberSort(owneds,formation.reserves,m_skillBallId,m_skillType);
            }
            
        }
        else if(iCategoryId == ItemCategoryId.SKILL_SPOIT) 
        {
            // 選択用リスト生成

            if(owneds[ formation.goalKeeper ].skill_slot_number != 0)
            {
                // GKを追加
                ownedList.Add (owneds[ formation.goalKeeper ]);
            }

            // For skill spoit items, a player qualifies when his skill_slot_number is non-zero.
            // The goalkeeper test above has no slot guard, so his id must be present in owneds.
            for ( int i = 0; i < 10; ++i ) {
                if ( formation.fieldPlayers[ i ] > 0
                     && owneds[ formation.fieldPlayers[ i ] ] != null) {
                    if(owneds[ formation.fieldPlayers[ i ] ].skill_slot_number != 0)
                    {
                        // FPを追加
                        ownedList.Add (owneds[ formation.fieldPlayers[ i ] ]);
                    } 
                }
            }

            for ( int i = 0; i < 5; ++i ) {
                if ( formation.subPlayers[ i ] > 0 
                     && owneds[ formation.subPlayers[ i ] ] != null ) {
                    if(owneds[ formation.subPlayers[ i ] ].skill_slot_number != 0)
                    {
                        // 控えを追加
                       ownedList.Add (owneds[ formation.subPlayers[ i ] ]);
                    }
                }
            }

            //リザーブメンバーは、評価の高い順にソートして表示
            if(formation.reserves != null)
            {
                // Skill type 0 takes the general branch with the skill spoit flag on, so all
                // positions are kept but zero-slot reserves are dropped.
                reservesMemberSort(owneds,formation.reserves,-1,0);
            }
        }
    }
    /// <summary>
    /// リザーブメンバーを評価の高い順にソート関数
    /// </summary>
    /// <param name="in_list">OwnedFootballerDataのリスト</param>
    /// <param name="in_reserveMember">formationのリザーブメンバーリスト</param>
    /// <param name="in_skillBallId">スキルボールのID</param>
    /// <param name="in_skillType">0:スキルスポイト 1:スキルボール(フィールド) 2:スキルボール(GK)</param>
    private void reservesMemberSort(Dictionary<long, OwnedFootballerData>in_list,long[] in_reserveMember,int in_skillBallId,int in_skillType)
    {
            if(in_reserveMember != null)
            {
                // Reserves are split into per-position lists, each list is sorted on its own, and
                // the lists are appended to ownedList. The result is therefore ordered by position
                // group first and by rarity within each group.
                OwnedFootballerData checkData = null;

                List<OwnedFootballerData> FWData  = null;
                List<OwnedFootballerData> MFData  = null;
                List<OwnedFootballerData> DFData  = null;
                List<OwnedFootballerData> GKData  = null;

                // Field-type skill: goalkeeper reserves fall through the switch because it has no
                // GK case, so they are never listed.
                if(in_skillType == 1)
                {
                    FWData  = new List<OwnedFootballerData>();
                    MFData  = new List<OwnedFootballerData>();
                    DFData  = new List<OwnedFootballerData>();

                    for(int i=0; i < in_reserveMember.Length; ++i)
                    {
                        // Every reserve id must be a key of in_list, because the dictionary
                        // indexer throws on a missing key.
                        checkData = in_list[in_reserveMember[i]];

                        switch(checkData.commonData.position_id)
                        { 
                            case FootballerPositionType.FW:
                                FWData.Add(checkData);
                                break;

                            case FootballerPositionType.MF:
                                MFData.Add(checkData);
                                break;

                            case FootballerPositionType.DF:
                                DFData.Add(checkData);
                                break;

                        }

                    }

                    // Appends in the fixed order FW, MF, DF, with no skill slot filter.
                    addListData(FWData,false);
                    addListData(MFData,false);
                    addListData(DFData,false);
                    
                }
                else if(in_skillType == 2)
                {
                    // Goalkeeper-type skill: only GK reserves are collected.
                    GKData = new List<OwnedFootballerData>();

                    for(int i=0; i < in_reserveMember.Length; ++i)
                    {
                        checkData = in_list[in_reserveMember[i]];
                        switch(checkData.commonData.position_id)
                        { 
                            case FootballerPositionType.GK:
                                GKData.Add(checkData);
                                break;
                        }
                    }

                    addListData(GKData,false);
                }
                else
                {
                    // Covers skill spoit (0) and the general list (-1). All four positions are
                    // collected and appended in the order FW, MF, DF, GK.
                    FWData  = new List<OwnedFootballerData>();
                    MFData  = new List<OwnedFootballerData>();
                    DFData  = new List<OwnedFootballerData>();
                    GKData  = new List<OwnedFootballerData>();

                    for(int i=0; i < in_reserveMember.Length; ++i)
                    {
                        checkData = in_list[in_reserveMember[i]];

                        switch(checkData.commonData.position_id)
                        { 
                            case FootballerPositionType.FW:
                                FWData.Add(checkData);
                                break;

                            case FootballerPositionType.MF:
                                MFData.Add(checkData);
                                break;

                            case FootballerPositionType.DF:
                                DFData.Add(checkData);
                                break;

                            case FootballerPositionType.GK:
                                GKData.Add(checkData);
                                break;
                        }
                    }

                    // Only skill type 0 turns on the zero-slot filter in addListData.
                    bool useSkillSpoit = false;
                    if(in_skillType == 0)
                    {
                        useSkillSpoit = true;
                    }

                    addListData(FWData,useSkillSpoit);
                    addListData(MFData,useSkillSpoit);
                    addListData(DFData,useSkillSpoit);
                    addListData(GKData,useSkillSpoit);
                }
            }
    }

    /// <summary>
    /// リザーブメンバーのリストを評価の高い順にチェックしながら、最終的なソートリストに入れる
    /// </summary>
    /// <param name="_list">リザーブメンバーのリスト</param>
    /// <param name="in_useSkillSpoit">スキルスポイトの機能を使うかどうか</param>
    private void addListData(List<OwnedFootballerData> _list,bool in_useSkillSpoit)
    {
        // Empty groups are skipped, so calls for positions with no reserves are harmless.
        if(_list.Count > 0 )
        {
            // Sorts the group by rarity before appending, so ordering applies only within this
            // position group.
            FootballerFilterAndSort<OwnedFootballerData>.SortByRarity(_list,true);

            for(int i=0; i < _list.Count; ++i)
            {
                // When the skill spoit filter is on, players whose skill_slot_number is 0 are
                // skipped; the others are appended in sorted order.
                if(in_useSkillSpoit && _list[i].skill_slot_number == 0)
                {
                    continue;
                }

                ownedList.Add(_list[i]);
            }
        }
    }
     
     /// <summary>
     /// スキル変更時、アビリティで使用できるかどうかを調べるための関数
     /// </summary>
     /// <returns>使用可能かどうかを返す</returns>
     /// <param name="in_cData">変更対象選手のデータクラス</param>
     /// <param name="in_skillBallId">使用するスキルボールのID</param>
     /// <param name="in_skillBallType">スキルボールのタイプ(Field or GK)</param>
    private bool isCheckSkillData(OwnedFootballerData in_cData,int in_skillBallId,int in_skillBallType)
    { 
        // Reads the position from pcData or barcodeData according to footballer_type, not from
        // commonData.
        FootballerPositionType posType;
        if(in_cData.footballer_type == OwnedFootballerType.Pc){
            posType = in_cData.pcData.position_id;
        }
        else{
            posType = in_cData.barcodeData.position_id;
        }

        // Builds a bit mask with one bit per field position. For example, if FW, MF and DF had the
        // values 1, 2 and 3, itemType would be 2|4|8 = 14. The mask only works while those enum
        // values stay below 32.
        int itemType = 0;
        FootballerPositionType[]types =
                {FootballerPositionType.FW,
                FootballerPositionType.MF,
                FootballerPositionType.DF};

        for(int i = 1; i < 4; ++i){
            itemType |= 1 << ((int)types[i-1]);
        }

        // Skill ids below 90000 make the difference negative; they log an error and are rejected
        // before any position test.
        int type = in_skillBallId - 90000;
        if(type < 0 )
        {
            Debug.LogError("Miss Type skills_id");
            return false;
        }

        bool isUseCommon = true;
        // A field position is accepted only with skill type 1, and a goalkeeper only with type 2.
        // Every other pairing returns false.
        if((itemType & (1 << (int)posType)) > 0 && in_skillBallType == 1)
        {
            isUseCommon = true;
        }
        else if(posType == FootballerPositionType.GK && in_skillBallType == 2)
        {
            isUseCommon = true;
        }  
        else
        {
            return false;
        }

        return isUseCommon;
    }
        
    public void ClickSelectButton (OwnedFootballerData _data) {
        Debug.Log("ClickSelectButton");
        // A null row is ignored, and no state changes.
        if (_data == null) {
            return;
        }

        // The message stays null for categories not handled below, and then the click does
        // nothing.
        string message = null;
        // Marks the case where the item cannot help this player, such as max level or a parameter
        // total of 0 or less. The dialog then becomes an information box with OK only, so UseItem
        // cannot be reached.
        bool isMaxLevel = false;
        // Reset on every click so a skill click does not carry over to a later click.
        isSkillAction = false;
 
        if (useItemData != null) {
            if (useItemData.category_id == ItemCategoryId.LEVEL_UP) {
                if (_data.level < _data.levelMax) {
                    message = TextDataManager.Change ("C_SELECTPLAYER_CONFIRM_LEVEL_UP");
                } else {
                    message = TextDataManager.Change ("C_SELECTPLAYER_WARNING_LEVEL_UP");
                    isMaxLevel = true;
                }
            } else if (useItemData.category_id == ItemCategoryId.COACH) {
                if (_data.level < _data.levelMax) {
                    // Keys are assigned raw here and translated once below, so both branches share
                    // one Change call.
                    message = "C_SELECTPLAYER_CONFIRM_TO_GAIN_EXPERIENCE";
                } else {
                    message = "C_SELECTPLAYER_WARNING_LEVEL_UP";
                    isMaxLevel = true;
                }
                message = TextDataManager.Change (message);
            } else if (useItemData.category_id == ItemCategoryId.STATUS_RESET) {
                // A parameter total above zero means confirm; zero or less shows the warning
                // instead.
                if (_data.GetParamTotal () > 0) {
                    message = TextDataManager.Change ("C_SELECTPLAYER_CONFIRM_STATUS_RESET");
                } else {
                    message = TextDataManager.Change ("C_SELECTPLAYER_WARNING_STATUS_RESET");
                    isMaxLevel = true;
                }
            } 
            else if(useItemData.category_id == ItemCategoryId.SKILL_BALL ||
                    useItemData.category_id == ItemCategoryId.SKILL_SPOIT){
                // The text only has to be non-null to enter the block below; the skill branch
                // never displays it.
                message = "Use SkillBall Player Select?";
                isSkillAction = true;
            }
        }

        // Three paths follow. A coach item below max level first asks the server for a dry-run
        // result; other non-skill items show a plain dialog; skill items open the skill panel.
        if (message != null) {
            // 経験値取得のアイテムの使用の場合
            if (useItemData.category_id == ItemCategoryId.COACH && false == isMaxLevel) {
                // なにはともあれ、もらえる経験値やらを計算してもらう
                Network.Message.Callback callback = delegate (Network.Message _msg) {

                    // 実体取れ
                    Network.MessageUseItemFootballerExperienceUp messageToGetTheCalculationResults
                        = (Network.MessageUseItemFootballerExperienceUp)_msg;
                    // The dry-run reply carries the footballer as he would be after using the
                    // item. Its level and experience go into the confirm text.
                    OwnedFootballerData footballer = messageToGetTheCalculationResults.TargetFootballer;

                    // Progress toward the next level as a whole percent, truncated by the int
                    // cast. For example, 150 of 400 experience gives 37.5, which becomes 37.
                    int percentage =
                        (int)((100f * footballer.level_experience) / footballer.levelData.experience);

                    // その結果使ってもらっちゃおうかな
                    DialogManager.Instance.CallAppliDialog (string.Format (message, _data.level, footballer.level, footballer.levelMax, percentage), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate (Dialog dialog, int result) {
                        // Only Yes consumes the item; No and OK leave the selection open.
                        switch ((SystemDialog.Result)result) {
                            case SystemDialog.Result.Yes:
                                UseItem (_data.id);
                                break;
                            case SystemDialog.Result.No:
                                break;
                            case SystemDialog.Result.Ok:
                            default:
                                break;
                        }
                    }, 0.0f, -1);
                    return true;
                };
                // The request is sent in dry-run mode, so the confirm dialog appears only when the
                // reply arrives. The real use is sent later by UseItem with ConsumeActually.
                new Network.MessageUseItemFootballerExperienceUp (callback,
                    _data.id, useItemData.id, Network.MessageUseItemFootballerExperienceUp.ItemUtilizationMethod.DryRun).Send ();
            } else if(isSkillAction==false)  {
                // At max level the dialog is an information box with OK only. Otherwise it offers
                // Yes and No, and only Yes reaches UseItem.
                DialogManager.Instance.CallAppliDialog(message, 
                    (isMaxLevel) ? SystemDialog.AppearanceType.Infomation : SystemDialog.AppearanceType.Confirm, 
                    (isMaxLevel) ? SystemDialog.ButtonType.Ok : SystemDialog.ButtonType.YesNo,
                    delegate(Dialog _dialog, int _result) {
                        if (_result == (int)SystemDialog.Result.Yes) {
                            UseItem (_data.id);
                        } else if (_result == (int)SystemDialog.Result.No) {
                        } else if (_result == (int)SystemDialog.Result.Ok) {
                        }
	                }, 0.0f, -1);
            }
            else{
                // Works like the information path in CallbackSelectPlayerList: the list is hidden
                // and a skill panel plus avatar is shown instead. The panel reports back through
                // CallbackCloseInfoView.
                PlayerInformationText.SetTextData();
                GameStateManager.DeactivateChildren (playerList.gameObject, false);
                playerList.gameObject.SetActiveRecursively (false);

                objectInfoViewSkillBall = Instantiate (prefabInfoViewSkillBall) as ItemTabPanelChildItemSkillBall;
                // The panel receives the item's id and category, the same values setSkillList used
                // for filtering.
                objectInfoViewSkillBall.SkillBallId = useItemData.id;
                objectInfoViewSkillBall.m_eItemCategoryId = useItemData.category_id;

                //省略致し方無し
                objectAvater = CreatePlayerData (_data);
                // The avatar must exist before this call because its GameObject is handed to the
                // panel. CreatePlayerData returns null when user data is missing.
                objectInfoViewSkillBall.UpdateTheInformation (objectAvater.gameObject , useItemData, false, new ItemTabPanelChildItemSkillBall.Callback(CallbackCloseInfoView));
                Destroy(objectInfoViewSkillBall.playerLight);

            }
        }
    }

    public void ClickCancelButton () {
        Debug.Log("ClickCancelButton");
        // Reports Cancel through Close; the window itself is not destroyed here.
        state = Result.Cancel;
        Close ();
    }

    /// <summary>
    /// Each server-backed category sends its own request with CallbackUseItem as the reply handler.
    /// Categories not listed do nothing.
    /// </summary>
    public void UseItem (long _user_footballer_id) {
        if (useItemData != null) {
            if (useItemData.category_id == ItemCategoryId.LEVEL_UP) {
                Network.MessageUseLevelupItem msg = new Network.MessageUseLevelupItem (CallbackUseItem, _user_footballer_id);
                msg.Send ();

            } else if (useItemData.category_id == ItemCategoryId.COACH) {
                // Same request class as the dry run in ClickSelectButton, but this time in
                // ConsumeActually mode.
                Network.MessageUseItemFootballerExperienceUp msg = new Network.MessageUseItemFootballerExperienceUp (CallbackUseItem,
                    _user_footballer_id, useItemData.id, Network.MessageUseItemFootballerExperienceUp.ItemUtilizationMethod.ConsumeActually);
                msg.Send();

            } else if (useItemData.category_id == ItemCategoryId.STATUS_RESET) {
                Network.MessageUseStatusResetItem msg = new Network.MessageUseStatusResetItem(CallbackUseItem, _user_footballer_id);
                msg.Send();
            }
            else if(useItemData.category_id == ItemCategoryId.SKILL_BALL ||
                    useItemData.category_id == ItemCategoryId.SKILL_SPOIT){
                CallbackUseItem(null);
            }
        }
    }

    private bool CallbackUseItem (Network.Message _msg) {
        // A null or failed reply ends quietly: no dialog appears, and state stays None.
        if (_msg == null) {
            return false;
        }
        if (!_msg.IsSuccess) {
            return false;
        }
 
        string message = null;
        // The cast matches the request type, because UseItem chose the request from this same
        // category.
        if (useItemData.category_id == ItemCategoryId.LEVEL_UP) {
            Network.MessageUseLevelupItem msg = (Network.MessageUseLevelupItem)_msg;

            // Team and owned data are refreshed from the reply before the lookup, so the result
            // text shows the level after the item was used.
            GameStateManager.TeamData.UpdateData (msg.TeamData);
            GameStateManager.OwnedFootballerData.UpdateData (msg.OwnedFootballers);

            // Looks up selectPlayer.id in the refreshed data; the indexer needs that id to be
            // present.
            OwnedFootballerData data = GameStateManager.OwnedFootballerData.Value [selectPlayer.id];

            message = string.Format (TextDataManager.Change ("C_SELECTPLAYER_RESULT_LEVEL_UP"), data.commonData.name, data.level);
        } else if (useItemData.category_id == ItemCategoryId.COACH) {
            Network.MessageUseItemFootballerExperienceUp msg = (Network.MessageUseItemFootballerExperienceUp)_msg;

            GameStateManager.TeamData.UpdateData (msg.TeamData);
            GameStateManager.OwnedFootballerData.UpdateData (msg.OwnedFootballers);

            OwnedFootballerData data = GameStateManager.OwnedFootballerData.Value [selectPlayer.id];

            // Coach items reuse the level-up result text, with the name as {0} and the new level
            // as {1}.
            string formatString = TextDataManager.Change ("C_SELECTPLAYER_RESULT_LEVEL_UP");
            message = string.Format (formatString, data.commonData.name, data.level);
        } else if (useItemData.category_id == ItemCategoryId.STATUS_RESET) {
            Network.MessageUseStatusResetItem msg = (Network.MessageUseStatusResetItem)_msg;

            GameStateManager.TeamData.UpdateData (msg.TeamData);
            GameStateManager.OwnedFootballerData.UpdateData (msg.OwnedFootballers);

            OwnedFootballerData data = GameStateManager.OwnedFootballerData.Value [selectPlayer.id];
            message = string.Format (TextDataManager.Change ("C_SELECTPLAYER_RESULT_STATUS_RESET"), data.commonData.name);
        }else{
            // Fallback text for categories without a server branch above.
            message = "Skill Change Ok!!";
        }

        // The caller hears about success only after the user dismisses this dialog, whose handler
        // sets Used and calls Close.
        DialogManager.Instance.CallAppliDialog(message, 
                                                SystemDialog.AppearanceType.Infomation,
                                                SystemDialog.ButtonType.Ok,
                                                delegate(Dialog _dialog,  int _result){
                                                   
                                                    state = Result.Used;
                                                    Close ();
                                                    
                                                }, 0.0f, -1);
        return true;
    }

    /// <summary>
    /// Row handler passed to the list generator. It receives the row's index on the current page,
    /// its data and the kind of tap.
    /// </summary>
    private void CallbackSelectPlayerList (int _index, OwnedFootballerData _data, SelectPlayerState _state) {
        Debug.Log("CallbackSelectPlayerList" + ": " + _state);
        // Records the target before branching, so the later dialog and network callbacks know
        // which player and row are affected.
        selectIndex = _index;
        selectPlayer = _data;
        if (_state == SelectPlayerState.StateSelect) {
            ClickSelectButton (_data);
        } else if (_state == SelectPlayerState.StateInfomation) {
            PlayerInformationText.SetTextData();
            GameStateManager.DeactivateChildren (playerList.gameObject, false);
            playerList.gameObject.SetActiveRecursively (false);

            objectInfoView = Instantiate (prefabInfoView) as PlayerInformationWindow;

            //省略致し方無し
            objectAvater = CreatePlayerData (_data);
            // The two false flags are passed to the panel unchanged; closing goes through
            // CallbackCloseInfoView.
            objectInfoView.UpdateTheInformation (objectAvater.gameObject, false, false, new PlayerInformationWindow.Callback (CallbackCloseInfoView));
            Destroy(objectInfoView.playerLight);
        }
    }

    /// <summary>
    /// Handles both panels. Result.OK returns to the list. Result.Don does the same teardown, then
    /// shows the item-used dialog and reports Used.
    /// </summary>
    private void CallbackCloseInfoView (int _result) {
        if (_result == (int)PlayerInformationWindow.Result.OK) {
            if (objectInfoView != null) {
                Destroy (objectInfoView.gameObject);
                objectInfoView = null;
            }
            GameStateManager.DeactivateChildren (playerList.gameObject, true);
            playerList.gameObject.SetActiveRecursively (true);
            // Current-page data is fetched so the selected row can be rebuilt from it. selectIndex
            // is a row index, so it also indexes this page list.
            List<OwnedFootballerData> currentPageProcessedFootballerList = footballerFilterAndSort.GetCurrentPageProcessFootballerList ();

            for (int i = 0; i < playerList.Count; ++i) {
                SelectPlayerPanel panel = playerList.GetItem (i).gameObject.GetComponent (typeof (SelectPlayerPanel)) as SelectPlayerPanel;
                if (panel != null) {
                    if (i == selectIndex) {
						panel.SetupParam (currentPageProcessedFootballerList [i]);
					}
                    // Each panel that is still active has OnEnable invoked directly, so every
                    // visible row refreshes, not only the selected one.
                    if (panel.gameObject.active) {
						panel.OnEnable ();
                    }
                }
            }

            if (objectAvater != null) {
                Destroy (objectAvater.gameObject);
                objectAvater = null;
            } 
            // Destroys the skill panel as well, since either panel can lead to this callback.
            if (objectInfoViewSkillBall != null) {
                Destroy (objectInfoViewSkillBall.gameObject);
                objectInfoViewSkillBall = null;
            }
            if (objectAvater != null) {
                Destroy (objectAvater.gameObject);
                objectAvater = null;
            }
        } else if (_result == (int)PlayerInformationWindow.Result.Don) {
            if (objectInfoView != null) {
                Destroy (objectInfoView.gameObject);
                objectInfoView = null;
            }
            // Same teardown as the OK branch, so the list is visible again behind the used dialog.
            GameStateManager.DeactivateChildren (playerList.gameObject, true);
            playerList.gameObject.SetActiveRecursively (true);
            List<OwnedFootballerData> currentPageProcessedFootballerList = footballerFilterAndSort.GetCurrentPageProcessFootballerList ();
            for (int i = 0; i < playerList.Count; ++i) {
                SelectPlayerPanel panel = playerList.GetItem (i).gameObject.GetComponent (typeof (SelectPlayerPanel)) as SelectPlayerPanel;
                if (panel != null) {
                    if (i == selectIndex) {
                        panel.SetupParam (currentPageProcessedFootballerList [i]);
                    }
                    if (panel.gameObject.activeSelf) {
                        panel.OnEnable ();
                    }
                }
            }
            if (objectAvater != null) {
                Destroy (objectAvater.gameObject);
                objectAvater = null;
            }
            if (objectInfoViewSkillBall != null) {
                Destroy (objectInfoViewSkillBall.gameObject);
                objectInfoViewSkillBall = null;
            }
            if (objectAvater != null) {
                Destroy (objectAvater.gameObject);
                objectAvater = null;
            }

            // ここから使用確認ダイアログを開始する
            DialogManager.Instance.CallAppliDialog(string.Format(
                TextDataManager.Change ("C_ITEM_MESSAGE_USED_OK"),useItemData.name),
                                                    SystemDialog.AppearanceType.Infomation,
                                                    SystemDialog.ButtonType.Ok,
                                                    delegate(Dialog _dialog,  int __result){
                                                        // Here Used comes straight from the panel's Don
                                                        // result; UseItem is not called from this branch.
                                                        state = Result.Used;
                                                        Close ();
                                                    }, 0.0f, -1);
        }
    }

    /// <summary>
    /// Builds the avatar shown beside an info panel. It returns null when _data or user data is
    /// null, or when avatar creation fails.
    /// </summary>
    private PlayerAvatar.AvatarController CreatePlayerData (OwnedFootballerData _data) {
        PlayerAvatar.AvatarController avatarObject = null;
        if (_data != null) {
            UserData userData = GameStateManager.UserData.Value;
            if (userData != null) {
                UniformAvatarInfomation useUniform = null;
                // Goalkeepers wear the keeper uniform and everyone else wears the field uniform
                // from user data.
                if (_data.commonData.position_id != FootballerPositionType.GK) {
                    useUniform = userData.field_uniform;
                } else {
                    useUniform = userData.keeper_uniform;
                }
                // Always passes 1 as the slot number, so the avatar's number is 1. A goalkeeper's
                // positionID also becomes 1.
                avatarObject = CreatePlayerAvatar (1, _data, useUniform);
                avatarObject.name = _data.commonData.name;
                // Fixed scale, turn and placement for showing the avatar in front of the panel's
                // camera view.
                avatarObject.gameObject.transform.localScale = new Vector3 (75.0f, 75.0f, 75.0f);
                avatarObject.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0.0f, 200.0f, 0.0f));

                // アニメーション設置
                avatarObject.PlayAnimation (PlayerAvatar.AnimationId.C_Select);
                avatarObject.gameObject.transform.localPosition = new Vector3 (0.0f, -45.0f, 600.0f);

            }
        }
	    return avatarObject;
    }

    /// <summary>
    /// Recursively moves target and all of its descendants to the named layer.
    /// </summary>
    private void ChangeTargetLayer (Transform target, string layerName) {
        target.gameObject.layer = LayerMask.NameToLayer (layerName);

        foreach (Transform child in target) {
            child.gameObject.layer = LayerMask.NameToLayer (layerName);

            ChangeTargetLayer (child, layerName);
        }
    }

    
    /// <summary>
    /// Creates an avatar from the footballer's look and uniform, then attaches a GoalKeeper or
    /// FieldPlayer component filled with his stats.
    /// </summary>
    private PlayerAvatar.AvatarController CreatePlayerAvatar (int _no, OwnedFootballerData pData, UniformAvatarInfomation playerUniform) {
        PlayerAvatarInfomation playerInformation = new PlayerAvatarInfomation ();
        PlayerAvatar.AvatarInfomation playerAvatarInformation = new PlayerAvatar.AvatarInfomation ();
        PlayerAvatar.AvatarController avatar = null;
        bool isBarcode = false;

        // PC footballers use person and barcode footballers use appearance as the look; isBarcode
        // keeps the type for the component set up below.
        if (pData.footballer_type == OwnedFootballerType.Pc) {
            PcFootballerData data = pData.pcData;
            playerInformation.person = data.person;
            isBarcode = false;
        } else {
            BarcodeFootballerData data = pData.barcodeData;
            playerInformation.person = data.appearance;
            isBarcode = true;
        }

        playerInformation.uniform = playerUniform;
        // Only slot numbers below 12 are written to the uniform number.
        if (_no < 12) {
            playerInformation.number = _no;
        }

        playerAvatarInformation.SetInfomation (playerInformation);
        avatar = PlayerAvatar.AvatarController.Create (playerAvatarInformation);
        // If the avatar cannot be created, null is returned before any tag, layer or component is
        // set.
        if (avatar == null) {
            return null;
        }
        // Tag, layer and component follow commonData.position_id. The layer change covers every
        // child so the whole model renders on that layer.
        if (pData.commonData.position_id == FootballerPositionType.GK) {
            avatar.gameObject.tag = "Goal Keeper";

            ChangeTargetLayer (avatar.gameObject.transform, "Goal Keeper");
            GoalKeeper goalKeeper = avatar.gameObject.AddComponent<GoalKeeper> ();
            // StartCoroutine runs the body up to its first yield at once, and every field is
            // assigned before that yield, so the component is fully filled when this call returns.
            StartCoroutine (GetGoalKeeperPrameter (goalKeeper, pData));
            goalKeeper.positionID = _no;
            goalKeeper.NumberInTheClub = pData.id;
            goalKeeper.footballer_type = isBarcode ? OwnedFootballerType.Barcode : OwnedFootballerType.Pc;
            goalKeeper.id = pData.footballer_id;
        } else {
            avatar.gameObject.tag = "Field Player";

            ChangeTargetLayer (avatar.gameObject.transform, "Field Player");
            FieldPlayer fieldPlayer = avatar.gameObject.AddComponent<FieldPlayer> ();
            fieldPlayer.footballer_type = isBarcode ? OwnedFootballerType.Barcode : OwnedFootballerType.Pc;
            StartCoroutine (GetFieldPlayerPrameter (fieldPlayer, pData));
            fieldPlayer.NumberInTheClub = pData.id;

            fieldPlayer.id = pData.footballer_id;
            fieldPlayer.isNoGame = true;
            // Defaults to 12 when the player is not in a field slot. For example, a player found
            // at fieldPlayers[3] gets positionID 3, while a sub or reserve keeps 12.
            fieldPlayer.positionID = 12;

            if (GameStateManager.TeamData.Value != null) {
                fieldPlayer.formationID = GameStateManager.TeamData.Value.formation_id;
                long[] fieldPlayers = GameStateManager.TeamData.Value.fieldPlayers;
                if (fieldPlayers != null) {
                    for (int i = 0; i < fieldPlayers.Length; i++) {
                        if (pData.id == fieldPlayers [i]) {
                            fieldPlayer.positionID = i;
                            break;
                        }
                    }
                }
            }
        }
        return avatar;
    }

    /// <summary>
    /// Copies the footballer's profile, stats, level data and up to three skills onto the
    /// FieldPlayer component; the single yield comes only after everything is assigned.
    /// </summary>
    private IEnumerator GetFieldPlayerPrameter (FieldPlayer player, OwnedFootballerData playerData) {
        player.Name = playerData.commonData.name;
        player.PlayingYear = playerData.commonData.playing_year;
        player.ParentFootballerID = playerData.commonData.parent_footballer_id;
        player.NumberInTheClub = playerData.id;
        player.positionCategory = (int)playerData.commonData.position_id;
        player.ShotPower = playerData.dynamicData.kick;
        player.Header = playerData.dynamicData.heading;
        // Agility is taken from the finish stat, not from any field of that name.
        player.Agility = playerData.dynamicData.finish;
        player.Assist = playerData.dynamicData.assist;
        player.Control = playerData.dynamicData.control;
        player.Defense = playerData.dynamicData.defense;
        player.Tactics = playerData.dynamicData.strategy;
        player.Speed = playerData.dynamicData.speed;
        player.Toughness = playerData.dynamicData.toughness;
        player.Stamina = playerData.dynamicData.stamina;
        player.AllocatablePt = playerData.bonus_point;
        player.MaxLevel = playerData.levelMax;
        player.CurrentLevel = playerData.level;
        player.NeededEXP = playerData.levelData.experience;
        player.CurrentEXP = playerData.level_experience;

        //スキルを３つコピーしときます
        int skillID = 0;
        // Skill ids of 0 or less mean an empty slot. Slots 1 to 3 map to ownedSkill rows 0 to 2.
        skillID = playerData.skill_id1;
        if (skillID > 0)
            CopySkillData (0, player, skillID);
        skillID = playerData.skill_id2;
        if (skillID > 0)
            CopySkillData (1, player, skillID);
        skillID = playerData.skill_id3;
        if (skillID > 0)
            CopySkillData (2, player, skillID);

        // The rarity record is looked up by rarity_id, and its id is stored as rarityCount.
        RarityData rarity = RarityDataManager.Get (playerData.commonData.rarity_id);
        player.rarityCount = rarity.id;
        player.nationalityID = playerData.commonData.nationality_id;

        yield return true;
    }

    /// <summary>
    /// Goalkeeper counterpart of GetFieldPlayerPrameter, using the keeper stats jump, defense,
    /// saving, toughness and stamina.
    /// </summary>
    private IEnumerator GetGoalKeeperPrameter (GoalKeeper goalKeeper, OwnedFootballerData keeperData) {
        goalKeeper.Name = keeperData.commonData.name;
        goalKeeper.PlayingYear = keeperData.commonData.playing_year;
        goalKeeper.ParentFootballerID = keeperData.commonData.parent_footballer_id;
        goalKeeper.NumberInTheClub = keeperData.id;
        goalKeeper.positionCategory = 4;   // ポジション判定用　GKとFW以外は一緒なので4固定でもいいぜ
        goalKeeper.Jump = keeperData.dynamicData.jump;
        goalKeeper.Defense = keeperData.dynamicData.defense;
        goalKeeper.Saving = keeperData.dynamicData.saving;
        goalKeeper.Toughness = keeperData.dynamicData.toughness;
        goalKeeper.Stamina = keeperData.dynamicData.stamina;
        goalKeeper.AllocatablePt = keeperData.bonus_point;
        goalKeeper.MaxLevel = keeperData.levelMax;
        goalKeeper.CurrentLevel = keeperData.level;
        goalKeeper.NeededEXP = keeperData.levelData.experience;
        goalKeeper.CurrentEXP = keeperData.level_experience;

        //スキルを３つコピーしときます
        int skillID = 0;
        skillID = keeperData.skill_id1;
        if (skillID > 0)
            CopySkillData (0, goalKeeper, skillID);
        skillID = keeperData.skill_id2;
        if (skillID > 0)
            CopySkillData (1, goalKeeper, skillID);
        skillID = keeperData.skill_id3;
        if (skillID > 0)
            CopySkillData (2, goalKeeper, skillID);

        RarityData rarity = RarityDataManager.Get (keeperData.commonData.rarity_id);
        goalKeeper.rarityCount = rarity.id;
        goalKeeper.nationalityID = keeperData.commonData.nationality_id;
        yield return true;
    }

    /// <summary>
    /// Fills row i of ownedSkill with three columns: 0 holds skill_id, 1 holds level and 2 holds
    /// logic_skill_id, all taken from the skill table entry for skillID.
    /// </summary>
    private void CopySkillData (int i, Player player, int skillID) {
        SkillData skData = SkillDataManager.Get (skillID);
        player.ownedSkill [i, 0] = skData.skill_id;
        player.ownedSkill [i, 1] = skData.level;
        player.ownedSkill [i, 2] = skData.logic_skill_id;
    }


    // --------------------------------------
    // OnClick関数 リスト関連

    public void OnClickNextPage () {
        // Each pager button changes footballerFilterAndSort's state first, then rebuilds the rows
        // and the page labels to match.
        footballerFilterAndSort.NextPage ();
        UpdatePlayerList ();
    }

    public void OnClickPrevPage () {
        footballerFilterAndSort.PrevPage ();
        UpdatePlayerList ();
    }

    public void OnClickSort () {
        // Moves to the next sort mode; the rows are rebuilt from the newly processed list.
        footballerFilterAndSort.NextSort ();
        UpdatePlayerList ();
    }

    public void OnClickFilter () {
        // Moves to the next filter; the rows and labels are rebuilt the same way.
        footballerFilterAndSort.NextFilter ();
        UpdatePlayerList ();
    }

    // --------------------------------------
    // 更新関数

    private void UpdatePlayerList () {
        // Clears the old rows first, so an empty processed list leaves the scroll list empty.
        SelectPlayerListGenerator generator = playerList.GetComponent <SelectPlayerListGenerator> ();
        if (generator != null) {
            generator.ClearALL ();
        }
        List<OwnedFootballerData> processedFootballerList = footballerFilterAndSort.GetProcessedFootballerList ();

        if ((processedFootballerList != null) && (processedFootballerList.Count > 0) && (generator != null)) {
            // The whole processed list is passed along with the page start and length, and the
            // generator builds only that page's rows.
            generator.SetList (processedFootballerList.ToArray (), useItemData, CallbackSelectPlayerList,
                footballerFilterAndSort.GetPageStartIndex (), footballerFilterAndSort.GetPageLength ());

            // The finish hook is attached only once, so repeated rebuilds do not register it
            // again.
            if (generator.setupListCallback == null) {
                generator.setupListCallback = FinishListSetup;
            }
        }
        // Runs even for an empty list, so the buttons and counts always match the pager.
        SetupPageUI ();
    }

    public void FinishListSetup () {
        // コーチの場合は、スクロールリストの中身をスクロールする
        if (useItemData.category_id == ItemCategoryId.COACH) {
            // Keeps the target within the 0..1 range ScrollListTo takes; for example, 1.3 becomes
            // 1 and -0.2 becomes 0.
            if (playerListScrollPos < 0) playerListScrollPos = 0;
            if (playerListScrollPos > 1) playerListScrollPos = 1;

            playerList.ScrollListTo (playerListScrollPos);
        }
    }


    // ページ情報の更新
    [SerializeField]
    public Label m_fromCountLabel;
    [SerializeField]
    public Label m_toCountLabel;
    [SerializeField]
    public Label m_currentPageLabel;
    [SerializeField]
    public Label m_maxPageLabel;
    [SerializeField]
    public Label m_currentSortLabel;
    [SerializeField]
    public Label m_currentFilterLabel;
    [SerializeField]
    public GameObject m_prevButton;
    [SerializeField]
    public GameObject m_nextButton;   

    /// <summary>
    /// The previous and next buttons are shown only when the pager has such a page. All the labels
    /// are plain text taken from the pager.
    /// </summary>
    private void SetupPageUI () {
        m_prevButton.gameObject.SetActive (footballerFilterAndSort.HasPrevPage ());
        m_nextButton.gameObject.SetActive (footballerFilterAndSort.HasNextPage ());
        m_fromCountLabel.Text = footballerFilterAndSort.GetFromCountText ();
        m_toCountLabel.Text = footballerFilterAndSort.GetToCountText ();
        m_currentPageLabel.Text = footballerFilterAndSort.GetCurrentPageText ();
        m_maxPageLabel.Text = footballerFilterAndSort.GetMaxPageText ();
        m_currentFilterLabel.Text = footballerFilterAndSort.GetFilterText ();
        m_currentSortLabel.Text = footballerFilterAndSort.GetSortText ();
    }
}
