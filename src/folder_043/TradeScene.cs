/*
 * Runs the screen where the user proposes, answers, finalizes or cancels a trade of footballers
 * and items with one other club. Start checks login days and club level against game constants. If
 * both pass, SetUp starts a chain of network calls: trade notifications, the live trade, the
 * partner's team, barcode footballer details, the user's own team, then the friend or partner
 * list, each step sent from the previous step's success callback. The CONFIRM_TYPE state and the
 * visible PANEL_TYPE together decide labels, buttons, back navigation and which server call the
 * confirm buttons make. tradeData holds the user's own side and tradeData2 the partner's, while
 * selectedList keeps checked footballer ids across player-list pages and the isPushButton flag
 * blocks overlapping input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PlayerAvatar;
using UnityEngine;

public class TradeScene : MonoBehaviour
{
    /// <summary>
    /// Number of gifts asked for in the single sendGetGifts call in PlayerSelectList; the
    /// selectable footballer list is built only from what that one request returns.
    /// </summary>
    private const int mPresentCountPerRequest = 100;

    /// <summary>
    /// Upper bound on checked footballers, read from the MAX_TRADE_FOOTBALLER constant in Awake.
    /// SetUpPlayerSelect locks the remaining boxes once selectedList reaches it, and
    /// onClickPlayerDeci stops when the count is above it.
    /// </summary>
    private int PLAYER_SELECT_MAX;

    /// <summary>
    /// The member's integer value is what ChangePanel and CallbackCloseWindow pass to
    /// panelManager.BringIn, so the order of these members must match the panel order held by the
    /// manager.
    /// </summary>
    public enum PANEL_TYPE
    {
        PANEL_FRIEND,
        PANEL_PLAYER,
        PANEL_ITEM,
        PANEL_CONFIRM,
    }

    public UIPanelManager panelManager;
    public ScrollList friendList;
    public ScrollList playerList;
    public ScrollList itemList;
    public ScrollList tradeList1;
    public ScrollList tradeList2;
    public GameObject objectNoFriendMessage;

    /// <summary>
    /// Starts at PANEL_FRIEND, the default enum value, so a first ChangePanel(PANEL_FRIEND) reports
    /// no change and skips the friend-panel setup it would otherwise run.
    /// </summary>
    private PANEL_TYPE currentPanelType;
    private string clubName;
    public GameObject checkMarkPrefab;
    public LabelButton searchLevelButton;
    public float flashTimer;
    /// <summary>
    /// Guard against repeated taps. It is set before a dialog or server round trip and cleared by
    /// that callback, a dialog close, SetUp or gotoConfirm. Most handlers return at once while it
    /// is true.
    /// </summary>
    private bool isPushButton;
    public GameResultScreen resultPrefab;
    /// <summary>
    /// Polled each frame by WaitingForResultClosed; that coroutine finishes only after this becomes
    /// false.
    /// </summary>
    public bool isOpenResult;
    public int gameCost;
    /// <summary>
    /// The user's own side of the trade. SetTradeData builds it from tradeBasicData when the friend
    /// list loads, and OnClickItemDecide replaces it with the fresh selection.
    /// </summary>
    private TradeData tradeData;
    /// <summary>
    /// The partner's side. CallGetTargetTeam resolves it from the partner's team data and
    /// CallGetBarcodeFootBaller patches in barcode details; it stays empty when there is no live
    /// trade.
    /// </summary>
    private TradeData tradeData2;
    private PresentMessenger mPresentMessenger;
    private Dictionary<int, Network.MessageGetGifts.ItemGift>.ValueCollection mItemGift;
    /// <summary>
    /// Footballers the user may offer: the owned footballers that match the gift entries fetched in
    /// PlayerSelectList. collectItems rebuilds it from scratch on each fetch.
    /// </summary>
    private List<OwnedFootballerData> footBallerList = new List<OwnedFootballerData>();
    /// <summary>
    /// The checked footballers, in footBallerList order. onClickPlayerDeci fills it and
    /// OnClickItemDecide copies it into tradeData.
    /// </summary>
    private List<OwnedFootballerData> selectFootBallerDataList = new List<OwnedFootballerData>();
    /// <summary>
    /// Avatar shown in the info window; CallbackCloseWindow destroys it when the window closes.
    /// </summary>
    private AvatarController avaterObjct;
    public PlayerInformationWindow infoViewPrefab;
    /// <summary>
    /// Where the trade stands for this user. CallGetTradeInfo derives it from the server, and
    /// OnClickItemDecide, onClickExit and gotoTradeFriend change it locally. ConfirmTypeBuf keeps
    /// the server-derived value so ChangePanel can restore it when the friend panel comes back.
    /// </summary>
    public CONFIRM_TYPE currentConfirmType = CONFIRM_TYPE.NON;
    public CONFIRM_TYPE ConfirmTypeBuf = CONFIRM_TYPE.NON;
    /// <summary>
    /// Success text prepared before a propose, cancel or accept call; the matching response
    /// callback shows it through ShowDialogMessage.
    /// </summary>
    private string ShowDialogStr = string.Empty;
    private PlayerInformationWindow infoView;
    /// <summary>
    /// Partner's user id from the live trade; GetTradePlayerData treats 0 as no partner and skips
    /// fetching a team.
    /// </summary>
    private int target_user_id;
    private UserData target_UserData;
    public List<TradeFriendData> friendDataList = new List<TradeFriendData>();
    public NewsView newsView;
    /// <summary>
    /// Clamped to 0..1 in SetupFriendList before it is passed to ScrollListTo.
    /// </summary>
    private float friendScrollPos;
    private float playerScrollPos;
    public Label tradeMoneyLabel1;
    public Label tradeMoneyLabel2;
    public Label clubMoneyLabel1;
    public Label clubMoneyLabel2;
    public Label descriptionLabel1;
    /// <summary>
    /// Club money figures for the two confirm columns. Apart from the empty-column case,
    /// gotoConfirm leaves a nonzero difference only on the column whose footballers cost more.
    /// </summary>
    private int clubMoneyCost1;
    private int clubMoneyCost2;
    public LabelButton playerDeciButton;
    public LabelButton playerNoneButton;
    public Label GetLabel;
    public Label ReleaseLabel;
    public Label BottomLabel;
    public Label FriendTitleLabel;
    public LabelButton confirmOkButton;
    public LabelButton confirmCancelButton;
    public TradeBasicData tradeBasicData;
    public TradeBasicData tradeBasicData2;
    private PLAYER_WINDOW_TYPE currentPlayerWindowType;
    public LabelButton ExitButton;
    /// <summary>
    /// Pending trade notifications from CallTradeNotify, handled head first: each one is fetched,
    /// acknowledged to the server, shown and removed before the next one starts.
    /// </summary>
    private List<Network.MessageTradeNotify.NotifyData> NotifyList;
    /// <summary>
    /// Id of the live trade, used by SendCancelTrade and SendAcceptTrade. CallTradeNotify resets it
    /// to 0, and CallGetTradeInfo sets it only when a live trade exists.
    /// </summary>
    private int trade_id;
    /// <summary>
    /// 1 when the notify response reported a positive alive_cnt, else 0; once NotifyList drains,
    /// CallTradeNotifyComplete uses it to set the trade icon.
    /// </summary>
    private int trade_alive;
    public Label labelNotTrade;
    public Label labelCurrentPage;
    public Label labelFromCount;
    public Label labelMaxPage;
    public Label labelToCount;
    public Label labelSortButton;
    public Label labelFilterButton;
    public GameObject m_prevButton;
    public GameObject m_nextButton;
    /// <summary>
    /// Holds the selectable footballers and yields the current filtered, sorted page. Its state
    /// survives sort, filter and page changes, which all redraw from the top.
    /// </summary>
    private FootballerFilterAndSort<OwnedFootballerData> footballerFilterAndSort = new FootballerFilterAndSort<OwnedFootballerData>();
    /// <summary>
    /// Ids of checked footballers across all pages. Row panels exist only for the visible page, so
    /// this list is the lasting record: UpdateSelectedList syncs it from the visible rows and
    /// CheckSelectedBox pushes it back onto them.
    /// </summary>
    private List<long> selectedList = new List<long>();

    /// <summary>
    /// CallGetTradeInfo maps server states onto these values. A pending proposal is REQUEST_CHECK
    /// for its sender and REPLY for its receiver; an accepted one is DECI for the sender and
    /// REPLY_CHECK for the receiver. REQUEST and REPLY_STANBY are local states set by
    /// OnClickItemDecide after items are picked, and NON means no live trade.
    /// </summary>
    public enum CONFIRM_TYPE
    {
        NON = -1,
        REQUEST = 0,
        REQUEST_CHECK = 1,
        REPLY = 2,
        REPLY_STANBY = 3,
        REPLY_CHECK = 4,
        DECI = 5,
    }

    /// <summary>
    /// Chosen in gotoConfirm from currentConfirmType: sender-side states use LEFT_MINE_RIGHT_OTHER
    /// and reply-side states use LEFT_OTHER_RIGHT_MINE. The club-money calculation branches on it.
    /// </summary>
    public enum PLAYER_WINDOW_TYPE
    {
        LEFT_MINE_RIGHT_OTHER,
        LEFT_OTHER_RIGHT_MINE,
    }

    /// <summary>
    /// One side of a trade as the server returns it: footballer ids and item entries. The
    /// constructor copies the elements into new lists, so a null argument gives an empty list and
    /// later changes to the caller's list do not reach this object.
    /// </summary>
    public class TradeBasicData
    {
        private List<long> userFootBallerList;
        private List<TradeItemData> userTradeItemList;

        public TradeBasicData(
            List<long> footballers,
            List<TradeItemData> items)
        {
            userFootBallerList = new List<long>();
            if (footballers != null)
            {
                foreach (long id in footballers)
                {
                    userFootBallerList.Add(id);
                }
            }

            userTradeItemList = new List<TradeItemData>();
            if (items != null)
            {
                foreach (TradeItemData item in items)
                {
                    userTradeItemList.Add(item);
                }
            }
        }

        public List<long> UserFootBallerList
        {
            get
            {
                return userFootBallerList;
            }
        }

        public List<TradeItemData> UserTradeItemList
        {
            get
            {
                return userTradeItemList;
            }
        }
    }

    /// <summary>
    /// One side of a trade with footballer ids already resolved to OwnedFootballerData. Like
    /// TradeBasicData, it copies its inputs and turns null into empty lists.
    /// </summary>
    public class TradeData
    {
        private List<OwnedFootballerData> footBallerDatas;
        private List<TradeItemData> itemDatas;

        public TradeData(List<OwnedFootballerData> footBallers, List<TradeItemData> items)
        {
            footBallerDatas = new List<OwnedFootballerData>();
            if (footBallers != null)
            {
                foreach (OwnedFootballerData data in footBallers)
                {
                    footBallerDatas.Add(data);
                }
            }

            itemDatas = new List<TradeItemData>();
            if (items != null)
            {
                foreach (TradeItemData data in items)
                {
                    itemDatas.Add(data);
                }
            }
        }

        public List<OwnedFootballerData> FootBallerDatas
        {
            get
            {
                return footBallerDatas;
            }
        }

        public List<TradeItemData> ItemDatas
        {
            get
            {
                return itemDatas;
            }
        }

        /// <summary>
        /// Counts footballers and items together; two footballers and one item give 3. Callers
        /// treat 0 as a signal to skip filling a trade list.
        /// </summary>
        public int TotalCount()
        {
            int ret = 0;

            if (footBallerDatas != null)
            {
                ret += footBallerDatas.Count;
            }

            if (itemDatas != null)
            {
                ret += itemDatas.Count;
            }

            return ret;
        }
    }

    /// <summary>
    /// Loads the friend-match and trade-item content tables only when they are empty, and reads the
    /// footballer limit before any selection can happen. OnDestroy resets the same two managers.
    /// </summary>
    private void Awake()
    {
        Debug.Log("TradeScene#Awake");

        MemoryUtility.SystemGC();

        GameStateManager.SetUseFullScreen(false);

        CameraUtility.setupCamera();

        if (FriendMatchDataManager.Count == 0)
        {
            FriendMatchDataManager.Instance.Load();
        }

        if (TradeItemContentDataManager.Count == 0)
        {
            TradeItemContentDataManager.Instance.Load();
        }

        // Messenger used only by PlayerSelectList to fetch the gift list.
        mPresentMessenger = new PresentMessenger(null);

        PLAYER_SELECT_MAX = GameConstantDataManager.Get("MAX_TRADE_FOOTBALLER").intValue;
    }

    /// <summary>
    /// Resets the two data managers loaded in Awake, each only when an instance already exists.
    /// </summary>
    public void OnDestroy()
    {
        Debug.Log("OnDestroy");

        if (FriendMatchDataManager.IsExistInstance)
        {
            FriendMatchDataManager.Instance.Reset();
        }

        if (TradeItemContentDataManager.IsExistInstance)
        {
            TradeItemContentDataManager.Instance.Reset();
        }
    }

    /// <summary>
    /// Either shows the trade-limit message or starts the network chain through SetUp. Trading is
    /// blocked if either threshold is unmet: with limits of 7 login days and level 5, a user on day
    /// 3 at level 10 is still blocked.
    /// </summary>
    private void Start()
    {
        // The page size must be set before any footballer list is handed to the filter.
        footballerFilterAndSort.SetPerPageWithGameConstant();

        PlayerInformationText.SetTextData();

        UserData userData = GameStateManager.UserData.Value;
        int game_play_day = GameStateManager.TotalLoginData.Value[0];
        int present_limit_game_play_day = GameConstantDataManager.Get("PRESENT_LIMIT_LOGIN_DAY").intValue;
        int present_limit_level = GameConstantDataManager.Get("PRESENT_LIMIT_CLUB_LEVEL").intValue;
        int cur_level = userData.level;

        labelNotTrade.Text = string.Empty;
        selectedList.Clear();
        if (game_play_day < present_limit_game_play_day || cur_level < present_limit_level)
        {
            string message = string.Format(
                TextDataManager.Change("C_TRADE_LABEL_REQUEST_LIMIT_MESSAGE"),
                present_limit_game_play_day,
                present_limit_level);
            labelNotTrade.Text = message;
            // Hides the no-friend message so only the limit text shows; the title is blanked and
            // no server request is made on this path.
            GameStateManager.DeactivateChildren(objectNoFriendMessage, false);
            objectNoFriendMessage.SetActiveRecursively(false); 
            FriendTitleLabel.Text = string.Empty;
        }
        else
        {
            SetUp();
        }
    }

    /// <summary>
    /// Coroutine that yields once per frame while isOpenResult is true and then finishes.
    /// </summary>
    private IEnumerator WaitingForResultClosed()
    {
        while (isOpenResult)
        {
            yield return null;
        }

        yield return true;
    }

    /// <summary>
    /// Clears the tap guard and restarts the whole load chain from GetTradeInfo; gotoTradeFriend
    /// calls it again to reload after a trade action.
    /// </summary>
    private void SetUp()
    {
        isPushButton = false;

        GetTradeInfo();
    }

    /// <summary>
    /// Pager labels and buttons are refreshed every frame, so they follow footballerFilterAndSort
    /// without explicit calls.
    /// </summary>
    private void Update()
    {
        flashTimer += Time.deltaTime;

        updateExtraSlotPager();
    }

    /// <summary>
    /// Returns false and does nothing when the panel is already showing; callers rely on this to
    /// play the tab sound or reload only on a real change. Entering the friend panel also restores
    /// currentConfirmType from ConfirmTypeBuf, which discards a local REQUEST or REPLY_STANBY.
    /// Entering the player panel starts with the decide button hidden.
    /// </summary>
    private bool ChangePanel(PANEL_TYPE _type)
    {
        if (currentPanelType != _type)
        {
            currentPanelType = _type;
            panelManager.BringIn((int)currentPanelType);

            if (currentPanelType == PANEL_TYPE.PANEL_FRIEND)
            {
                currentConfirmType = ConfirmTypeBuf;
                GameStateManager.DeactivateChildren(objectNoFriendMessage, friendList.Count == 0);
                objectNoFriendMessage.SetActiveRecursively(friendList.Count == 0);
            }
            else if (currentPanelType == PANEL_TYPE.PANEL_PLAYER)
            {
                GameStateManager.DeactivateChildren(playerDeciButton.gameObject, false);
                GameStateManager.DeactivateChildren(playerNoneButton.gameObject, true);
                playerDeciButton.gameObject.SetActiveRecursively(false);
                playerNoneButton.gameObject.SetActiveRecursively(true);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Pushes friendDataList into the friend list and restores its scroll position. The empty
    /// message is toggled here only while the friend panel is up; otherwise ChangePanel toggles it
    /// when that panel is entered.
    /// </summary>
    private void SetupFriendList()
    {
        if (friendDataList != null)
        {
            bool isEmpty = friendDataList.ToArray().Length == 0;

            if (currentPanelType == PANEL_TYPE.PANEL_FRIEND)
            {
                GameStateManager.DeactivateChildren(objectNoFriendMessage, isEmpty);
                objectNoFriendMessage.SetActiveRecursively(isEmpty);
            }

            // Each friend row reports its button presses to CallBackClickShortCutButton with its
            // index into friendDataList.
            var list = friendList.GetComponent<TradeListGenerator>();
            list.SetFriendList(friendDataList.ToArray(), CallBackClickShortCutButton);

            if (friendScrollPos < 0f)
            {
                friendScrollPos = 0f;
            }

            if (friendScrollPos > 1f)
            {
                friendScrollPos = 1f;
            }

            friendList.ScrollListTo(friendScrollPos);
        }
    }

    public void HideFriendList()
    {
    }

    /// <summary>
    /// Footballers are listed before items, and each entry carries one of the two with null for the
    /// other. A null trade yields an empty list.
    /// </summary>
    private List<TradeFixListData> CreateTradeFixListDatas(TradeData _tradeData)
    {
        List<TradeFixListData> fixListData = new List<TradeFixListData>();

        if (_tradeData == null)
        {
            return fixListData;
        }

        if (_tradeData.FootBallerDatas != null)
        {
            foreach (OwnedFootballerData data in _tradeData.FootBallerDatas)
            {
                TradeFixListData tradeFix = new TradeFixListData(data, null);
                fixListData.Add(tradeFix);
            }
        }

        if (_tradeData.ItemDatas != null)
        {
            foreach (TradeItemData data in _tradeData.ItemDatas)
            {
                TradeFixListData tradeFix = new TradeFixListData(null, data);
                fixListData.Add(tradeFix);
            }
        }

        return fixListData;
    }
    /// <summary>
    /// Leaves the scroll list untouched when the trade is empty, so the caller must clear it first,
    /// as gotoConfirm does.
    /// </summary>
    public void SetupTradeFixList(ScrollList tradeList, TradeData _tradeData)
    {
        List<TradeFixListData> fixListData  = CreateTradeFixListDatas(_tradeData);


        if (_tradeData != null && _tradeData.TotalCount() > 0)
        {
            var list = tradeList.GetComponent<TradePlayerFixListGenerator>();
            list.SetList(fixListData.ToArray(), CallbackPlayerFixListShortCut);
        }
    }

    /// <summary>
    /// In the player branch the local variable shadows the playerList field, hence the this. prefix
    /// there. Both branches clear rows by passing nulls.
    /// </summary>
    public void ResetList(PANEL_TYPE _type)
    {
        if (_type == PANEL_TYPE.PANEL_FRIEND)
        {
            var playerList = friendList.GetComponent<TradeListGenerator>();

            if (playerList != null)
            {
                playerList.SetFriendList(null, null);
            }
        }
        else if (_type == PANEL_TYPE.PANEL_PLAYER)
        {
            var playerList = this.playerList.GetComponent<TradePlayerListGenerator>();

            if (playerList != null)
            {
                playerList.SetList(null, null, 0, 0, null);
            }
        }
    }

    /// <summary>
    /// Ignored while a tap is pending or the news view is open; the tab sound plays only when
    /// ChangePanel reports an actual switch.
    /// </summary>
    private void ClickFriendTab()
    {

        if (isPushButton)
        {
            return;
        }

        if (newsView.IsOpen())
        {
            return;
        }
        
        if (ChangePanel(PANEL_TYPE.PANEL_FRIEND))
        {
            Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
        }
    }

    private bool isOpenDetailed;
    private bool isShortCut;

    /// <summary>
    /// Only the player panel reacts: the selected row toggles its own checkbox. Clicks on any other
    /// panel are left unhandled.
    /// </summary>
    private void ClickListPanel()
    {
        Debug.Log(isShortCut + " ClickListPanel " + isOpenDetailed);

        if (isPushButton)
        {
            return;
        }

        if (newsView.IsOpen())
        {
            return;
        }

        IUIListObject button = null;
        int buttonIndex = -1;

        Debug.Log("ClickListPanel: " + currentPanelType);

        switch (currentPanelType)
        {
            case PANEL_TYPE.PANEL_PLAYER:
                {
                    button = playerList.SelectedItem;

                    if (button != null)
                    {
                        buttonIndex = button.Index;

                        TradePlayerListPanel playerListPanel = playerList.GetItem(buttonIndex).gameObject.GetComponent<TradePlayerListPanel>();

                        if (playerListPanel != null)
                        {
                            playerListPanel.onClickCheckBox();
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                break;
        }
    }


    /// <summary>
    /// Handles the Select and Confirm buttons on a friend row. target_UserData is taken from the
    /// row first, so every later dialog and request addresses that club. Select fetches gifts and
    /// opens footballer selection; Confirm empties the item rows and opens the confirm panel with
    /// the current confirm type.
    /// </summary>
    public void CallBackClickShortCutButton(int _index, TradeFriendData _data, ActivityData _adata, TradePanel.BUTTON_TYPE _stype)
    {
        if (isShortCut || isOpenDetailed)
        {
            return;
        }

        if (friendDataList != null)
        {
            if (_data == null && _adata == null)
            {
                return;
            }

            TradeFriendData friendData = null;
            ActivityData activityData = null;
            target_UserData = _data.UserData;

            switch (currentPanelType)
            {
                case PANEL_TYPE.PANEL_FRIEND:
                    {
                        // Only the friend panel resolves a row; on other panels friendData stays
                        // null and the press goes no further.
                        friendData = friendDataList[_index];
                        
                    }
                    break;
            }

            if (friendData != null || activityData != null)
            {
                if (_stype == TradePanel.BUTTON_TYPE.SELECT)
                {
                    PlayerSelectList();
                }
                else if (_stype == TradePanel.BUTTON_TYPE.CONFIRM)
                {
                    ClearTradeItemList();
                    gotoConfirm();
                    Debug.Log("TradeButtonOn");
                }
                
            }
        }
    }

    /// <summary>
    /// Replaces the item rows with an empty set, so GetTradeItemDatas finds no items to send until
    /// SetupItemList runs again.
    /// </summary>
    private void ClearTradeItemList()
    {
        List<TradeItemListData> listData = new List<TradeItemListData>();

        var list = itemList.GetComponent<TradeItemListGenerator>();
        list.SetList(listData.ToArray());
    }

    /// <summary>
    /// Fetches up to mPresentCountPerRequest gift entries. The success callback rebuilds the
    /// selectable footballers, clears the previous selection and shows the first page. The tap
    /// guard is cleared whether the dictionary is null or not, and by collBackGetGiftsFailed on
    /// failure.
    /// </summary>
    private void PlayerSelectList()
    {
        mPresentMessenger.sendGetGifts(mPresentCountPerRequest,
            (Dictionary<int, Network.MessageGetGifts.ItemGift> itemGifts) =>
            {
                if (itemGifts != null)
                {
                    mItemGift = itemGifts.Values;
                    collectItems(mItemGift);
                    this.footballerFilterAndSort.SetFootballerList(footBallerList);
                    this.selectedList.Clear();
                    ChangePanel(PANEL_TYPE.PANEL_PLAYER);
                    UpdatePlayerList(0f);
                }

                isPushButton = false;
            },
            collBackGetGiftsFailed);
    }

    private void collBackGetGiftsFailed()
    {
        isPushButton = false;
    }

    /// <summary>
    /// Keeps only footballer gifts. ITEM entries are skipped, PC_FOOTBALLER entries are looked up
    /// as PC footballers and every other type as barcode footballers. Gifts with no matching owned
    /// footballer are dropped, and the gift state is copied onto each kept footballer.
    /// </summary>
    private void collectItems(Dictionary<int, Network.MessageGetGifts.ItemGift>.ValueCollection itemGifts)
    {
        footBallerList.Clear();
        foreach (Network.MessageGetGifts.ItemGift itemGift in itemGifts)
        {
            if (itemGift.type.Equals(Network.MessageSellItem.ItemType.ITEM.GetLabel()))
            {
                continue;
            }

            OwnedFootballerData data = null;

            if (itemGift.type.Equals(Network.MessageSellItem.ItemType.PC_FOOTBALLER.GetLabel()))
            {
                data = GameStateManager.SearchOwnedFootballerData(OwnedFootballerType.Pc, itemGift.id);
            }
            else
            {
                data = GameStateManager.SearchOwnedFootballerData(OwnedFootballerType.Barcode, itemGift.id);
            }

            if (data != null)
            {
                data.commonData.Present_sale_state = itemGift.state;
                footBallerList.Add(data);
            }
        }
    }
    /// <summary>
    /// The count comes from selectedList rather than the visible rows, so checks on other pages
    /// count toward PLAYER_SELECT_MAX.
    /// </summary>
    private int GetCheckBoxDoneNum()
    {
        if (playerList == null)
        {
            return 0;
        }
        int index = 0;
        int cnt = 0;
        cnt = selectedList.Count;
        return cnt;
    }

    /// <summary>
    /// Every row that is not NONE goes back to CHECK, which clears both DONE and DISBLE. The
    /// emptied selection is then re-applied to the checkboxes and buttons.
    /// </summary>
    private void ResetCheckBox()
    {
        if (playerList == null)
        {
            return;
        }
        int index = 0;
        for (index = 0; index < playerList.Count; index++)
        {
            TradePlayerListPanel data = playerList.GetItem(index).gameObject.GetComponent<TradePlayerListPanel>();

            if (data != null)
            {
                if (data.currentCheckType != TradePlayerListPanel.CHECK_TYPE.NONE)
                {
                    data.currentCheckType = TradePlayerListPanel.CHECK_TYPE.CHECK;
                }
            }
        }
        selectedList.Clear();
        SetUpPlayerSelect();
    }

    /// <summary>
    /// Only CHECK rows become DISBLE; DONE rows stay uncheckable-by-tap-free, able to be unchecked,
    /// and NONE rows stay as they are.
    /// </summary>
    private void DisableCheckBox()
    {
        if (playerList == null)
        {
            return;
        }
        int index = 0;
        for (index = 0; index < playerList.Count; index++)
        {
            TradePlayerListPanel data = playerList.GetItem(index).gameObject.GetComponent<TradePlayerListPanel>();

            if (data != null)
            {
                if (data.currentCheckType == TradePlayerListPanel.CHECK_TYPE.CHECK)
                {
                    data.currentCheckType = TradePlayerListPanel.CHECK_TYPE.DISBLE;
                }
            }
        }
    }

    /// <summary>
    /// Undoes DisableCheckBox. SetUpPlayerSelect calls it first so an earlier limit lock does not
    /// outlive a deselection.
    /// </summary>
    private void EnableCheckBox()
    {
        if (playerList == null)
        {
            return;
        }

        int index = 0;
        for (index = 0; index < playerList.Count; index++)
        {
            TradePlayerListPanel data = playerList.GetItem(index).gameObject.GetComponent<TradePlayerListPanel>();

            if (data != null)
            {
                if (data.currentCheckType == TradePlayerListPanel.CHECK_TYPE.DISBLE)
                {
                    data.currentCheckType = TradePlayerListPanel.CHECK_TYPE.CHECK;
                }
            }
        }
    }

    /// <summary>
    /// Marks each visible row whose id is in selectedList as DONE, whatever its previous state.
    /// </summary>
    private void CheckSelectedBox()
    {
        if (playerList == null)
        {
            return;
        }

        int index = 0;
        for (index = 0; index < playerList.Count; index++)
        {
            TradePlayerListPanel data = playerList.GetItem(index).gameObject.GetComponent<TradePlayerListPanel>();

            if (data != null)
            {
                if ( selectedList.Contains(data.data.id))
                {
                    data.currentCheckType = TradePlayerListPanel.CHECK_TYPE.DONE;
                }
            }
        }
    }

    /// <summary>
    /// A _result of 1 opens the info window for that footballer; any other value means a checkbox
    /// changed, and the selection is resynced. ReturnPlayerSelect calls this with 0 and null to
    /// take the resync path.
    /// </summary>
    private void CallbackPlayerListShortCut(int _index, OwnedFootballerData _data, int _result)
    {
        Debug.Log("CallbackPlayerListShortCut");

        if (isPushButton)
        {
            return;
        }

        if (newsView.IsOpen())
        {
            return;
        }

        if (_result == 1)
        {
            isPushButton = true;
            if (infoView == null)
            {
                Debug.Log("infoView");
                infoView = Instantiate(infoViewPrefab) as PlayerInformationWindow;
                avaterObjct = CreatePlayerData(_data);
                infoView.UpdateTheInformation(avaterObjct.gameObject, false, true, CallbackCloseWindow);
                // Panels are hidden while the window is open and restored by CallbackCloseWindow.
                GameStateManager.DeactivateChildren(panelManager.gameObject, false);
                panelManager.gameObject.SetActiveRecursively(false);
            }

        }
        else
        {
            UpdateSelectedList();
            SetUpPlayerSelect();
        }
    }

    /// <summary>
    /// Two-way sync for the visible rows only: DONE rows missing from selectedList are added, and
    /// non-DONE rows found in it are removed. Ids on other pages are untouched, so a check of id 5
    /// on page 1 and id 9 on page 2 leaves both in the list.
    /// </summary>
    private void UpdateSelectedList()
    {
        for (int i = 0; i < playerList.Count; i++)
        {
            TradePlayerListPanel data = playerList.GetItem(i).gameObject.GetComponent<TradePlayerListPanel>();

            if (data != null)
            {
                if (data.currentCheckType == TradePlayerListPanel.CHECK_TYPE.DONE && 
                    !selectedList.Contains(data.data.id))
                {
                    selectedList.Add(data.data.id);
                }
                else if (data.currentCheckType != TradePlayerListPanel.CHECK_TYPE.DONE && 
                    selectedList.Contains(data.data.id))
                {
                    selectedList.Remove(data.data.id);
                }
            }
        }
    }

    /// <summary>
    /// The order matters: boxes are re-enabled, selected rows marked, then unchecked rows locked if
    /// the limit is reached. With a limit of 3 and three selected, every other CHECK row becomes
    /// DISBLE; unchecking one drops the count to 2 and the next call unlocks them. The decide
    /// button shows when anything is selected, the none button otherwise.
    /// </summary>
    private void SetUpPlayerSelect()
    {
        EnableCheckBox();
        CheckSelectedBox();
        int num = GetCheckBoxDoneNum();
        if (num >= PLAYER_SELECT_MAX)
        {
            DisableCheckBox();
        }

        if (num == 0)
        {
            GameStateManager.DeactivateChildren(playerDeciButton.gameObject, false);
            GameStateManager.DeactivateChildren(playerNoneButton.gameObject, true);
            playerDeciButton.gameObject.SetActiveRecursively(false);
            playerNoneButton.gameObject.SetActiveRecursively(true);
        }
        else
        {
            GameStateManager.DeactivateChildren(playerDeciButton.gameObject, true);
            GameStateManager.DeactivateChildren(playerNoneButton.gameObject, false);
            playerDeciButton.gameObject.SetActiveRecursively(true);
            playerNoneButton.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Reloads only when the switch to the friend panel actually happens. ChangePanel restores the
    /// buffered confirm type, which is then overridden with NON until the server chain recomputes
    /// it.
    /// </summary>
    private void gotoTradeFriend()
    {
        friendList.ClearList(true);
        if (ChangePanel(PANEL_TYPE.PANEL_FRIEND))
        {
            currentConfirmType = CONFIRM_TYPE.NON;
            SetUp();
        }
    }

    /// <summary>
    /// Resolves the own-side ids against the user's owned footballers; ids that are no longer owned
    /// are skipped, and items are copied unchanged.
    /// </summary>
    private void SetTradeData(TradeBasicData basic)
    {
        List<OwnedFootballerData> datas = new List<OwnedFootballerData>();

        for (int i = 0; i < basic.UserFootBallerList.Count; i++)
        {
            OwnedFootballerData foot = GetUserFootBaller(basic.UserFootBallerList[i]);
            if (foot == null)
            {
                continue;
            }
            datas.Add(foot);
        }

        tradeData = new TradeData(datas, basic.UserTradeItemList);
    }

    /// <summary>
    /// Linear scan over the owned footballers by id; returns null when the collection is missing or
    /// holds no match.
    /// </summary>
    public OwnedFootballerData GetUserFootBaller(long userFootBaller_id)
    {
        if (GameStateManager.OwnedFootballerData.Value != null)
        {
            foreach (OwnedFootballerData owned in GameStateManager.OwnedFootballerData.Value.Values)
            {
                if (owned.id == userFootBaller_id)
                {
                    return owned;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Builds the confirm panel from currentConfirmType. Sender-side states list tradeData first
    /// under the partner's club name; reply-side states swap both the data and the labels. NON
    /// keeps the defaults set above.
    /// </summary>
    private void gotoConfirm()
    {
        ChangePanel(PANEL_TYPE.PANEL_CONFIRM);
        isPushButton = false;
        TradeData getData = this.tradeData;
        TradeData releaseData = this.tradeData2;

        UserData user = GameStateManager.UserData.Value;

        switch (currentConfirmType)
        {
            case CONFIRM_TYPE.REQUEST:
            case CONFIRM_TYPE.REQUEST_CHECK:
            case CONFIRM_TYPE.DECI:
            {
                GetLabel.Text = target_UserData.club_name;
                ReleaseLabel.Text = user.club_name;
            
                getData = tradeData;
                releaseData = tradeData2;
                currentPlayerWindowType = PLAYER_WINDOW_TYPE.LEFT_MINE_RIGHT_OTHER;
            }
                break;
            case CONFIRM_TYPE.REPLY:
            case CONFIRM_TYPE.REPLY_STANBY:
            case CONFIRM_TYPE.REPLY_CHECK:
            {
                GetLabel.Text = user.club_name;
                ReleaseLabel.Text = target_UserData.club_name;
            
                getData = tradeData2;
                releaseData = tradeData;
                currentPlayerWindowType = PLAYER_WINDOW_TYPE.LEFT_OTHER_RIGHT_MINE;
            
            }
                break;
        }

        int cost1 = GetPlayerTatalCost(getData.FootBallerDatas);
        int cost2 = GetPlayerTatalCost(releaseData.FootBallerDatas);

        // The description text depends on whether the second column has any footballers.
        if (releaseData.FootBallerDatas.Count == 0)
        {
            descriptionLabel1.Text = TextDataManager.Change("C_TRADE_ASSUMPTION_CLUBMONEY");
        }
        else
        {
            descriptionLabel1.Text = TextDataManager.Change("C_TRADE_NECESSARY_CLUBMONEY");
        }

        // Both branches put the cost difference on the column whose footballers cost more. With
        // cost1 300 and cost2 100 the result is 200 and 0; with cost1 100 and cost2 300 it is 0
        // and 200; equal costs give 0 and 0.
        if (currentPlayerWindowType == PLAYER_WINDOW_TYPE.LEFT_MINE_RIGHT_OTHER)
        {
            clubMoneyCost1 = cost2 - cost1;
            clubMoneyCost2 = cost1 - cost2;

            if (clubMoneyCost2 < 0)
            {
                clubMoneyCost2 *= -1;
            }

            if (clubMoneyCost1 < 0)
            {
                clubMoneyCost2 = 0;
                clubMoneyCost1 *= -1;
            }
            else
            {
                clubMoneyCost1 = 0;
            }

            // When the second column has no footballers, the first column shows its full cost
            // instead of a difference, for example 300 and 0 for cost1 300.
            if (releaseData.FootBallerDatas.Count == 0)
            {
                clubMoneyCost1 = cost1;
                clubMoneyCost2 = 0;
            }
        }
        else
        {
            // Reply side: the same outcome with the roles of the two intermediate values swapped,
            // and no override for an empty column.
            clubMoneyCost1 = cost2 - cost1;
            clubMoneyCost2 = cost1 - cost2;
            
            if (clubMoneyCost1 < 0)
            {
                clubMoneyCost1 *= -1;
            }
            
            if (clubMoneyCost2 < 0)
            {
                clubMoneyCost1 = 0;
                clubMoneyCost2 *= -1;
            }
            else
            {
                clubMoneyCost2 = 0;
            }
        }

        // Both lists are cleared first because SetupTradeFixList leaves an empty side untouched,
        // which would otherwise keep rows from an earlier visit.
        tradeList1.ClearList(true);
        tradeList2.ClearList(true);

        string format = "{0}";
        tradeMoneyLabel1.Text = string.Format(format, cost1);
        tradeMoneyLabel2.Text = string.Format(format, cost2);
        clubMoneyLabel1.text = string.Format(format, clubMoneyCost1);
        clubMoneyLabel2.text = string.Format(format, clubMoneyCost2);

        if (getData.TotalCount() > 0)
        {
            SetupTradeFixList(tradeList1, getData);
        }
        if (releaseData.TotalCount() > 0)
        {
            SetupTradeFixList(tradeList2, releaseData);
        }

        // Default cancel text; the check states and some others below replace it.
        confirmCancelButton.Text = TextDataManager.Change("C_TRADE_CANCEL");

        // REQUEST_CHECK and REPLY_CHECK get cancel wording because OnClickConfirmOk cancels the
        // trade in those states.
        switch (currentConfirmType)
        {
            case CONFIRM_TYPE.REQUEST:
                BottomLabel.Text = TextDataManager.Change("C_TRADE_REQUEST_MESSAGE");
                confirmOkButton.Text = TextDataManager.Change("C_TRADE_OK");
                break;
            case CONFIRM_TYPE.REQUEST_CHECK:
                BottomLabel.Text = TextDataManager.Change("NX_TRADE_CANCEL_MESSAGE");
                confirmOkButton.Text = TextDataManager.Change("NX_TRADE_CANCEL");
                confirmCancelButton.Text = TextDataManager.Change("NX_TRADE_CANCEL_BUTTON");
                break;
            case CONFIRM_TYPE.REPLY:
                BottomLabel.Text = TextDataManager.Change("C_TRADE_REPLY_MESSAGE");
                confirmOkButton.Text = TextDataManager.Change("C_TRADE_OK_BUTTON");
                break;
            case CONFIRM_TYPE.REPLY_STANBY:
                BottomLabel.Text = TextDataManager.Change("C_TRADE_REPLY_MESSAGE");
                confirmOkButton.Text = TextDataManager.Change("C_TRADE_OK_BUTTON");
                confirmCancelButton.Text = TextDataManager.Change("C_TRADE_CANCEL");
                break;
            case CONFIRM_TYPE.REPLY_CHECK:
                BottomLabel.Text = TextDataManager.Change("NX_TRADE_CANCEL_MESSAGE");
                confirmOkButton.Text = TextDataManager.Change("NX_TRADE_CANCEL");
                confirmCancelButton.Text = TextDataManager.Change("NX_TRADE_CANCEL_BUTTON");
                break;
            case CONFIRM_TYPE.DECI:
                BottomLabel.Text = TextDataManager.Change("C_TRADE_RECEPTION_MESSAGE");
                confirmOkButton.Text = TextDataManager.Change("C_TRADE_OK_BUTTON");
                confirmCancelButton.Text = TextDataManager.Change("C_TRADE_CANCEL");
                break;
        }

        // Exit is shown for REQUEST, REPLY, REPLY_STANBY and DECI and hidden for NON,
        // REQUEST_CHECK and REPLY_CHECK.
        switch (currentConfirmType)
        {
            case CONFIRM_TYPE.REQUEST:
            case CONFIRM_TYPE.REPLY:
            case CONFIRM_TYPE.REPLY_STANBY:
            case CONFIRM_TYPE.DECI:
                GameStateManager.DeactivateChildren(ExitButton.gameObject, true);
                ExitButton.gameObject.SetActiveRecursively(true);
                break;
            default:
                GameStateManager.DeactivateChildren(ExitButton.gameObject, false);
                ExitButton.gameObject.SetActiveRecursively(false);
                break;
        }
    }

    /// <summary>
    /// Opens the info window for a row in a confirm list. A footballer whose user_id differs from
    /// the current user's id is flagged as another user's; the stat coroutines use the same test to
    /// choose base stats.
    /// </summary>
    private void CallbackPlayerFixListShortCut(int _index, OwnedFootballerData _data, int _result)
    {
        Debug.Log("CallbackPlayerFixListShortCut");

        if (isPushButton)
        {
            return;
        }

        if (newsView.IsOpen())
        {
            return;
        }

        isPushButton = true;
        if (infoView == null)
        {
            Debug.Log("infoView");
            infoView = Instantiate(infoViewPrefab) as PlayerInformationWindow;
            avaterObjct = CreatePlayerData(_data);

            UserData user = GameStateManager.UserData.Value;
            bool isOtherUser = false;
            if (_data.user_id != user.id)
            {
                isOtherUser = true;
            }
            infoView.UpdateTheInformation(avaterObjct.gameObject, isOtherUser, true, CallbackCloseWindow);

            GameStateManager.DeactivateChildren(panelManager.gameObject, false);
            panelManager.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Destroys the avatar, restores the panels and re-shows the current one. On the confirm panel
    /// the whole view is rebuilt through gotoConfirm. Otherwise each visible player row has its
    /// power label recomputed from GetTotal, and checkbox states are re-applied.
    /// </summary>
    private void CallbackCloseWindow(int _result)
    {
        Destroy(avaterObjct.gameObject);
        avaterObjct = null;
        isPushButton = false;
        panelManager.gameObject.SetActiveRecursively(true);

        panelManager.BringIn((int)currentPanelType);

        if (currentPanelType == PANEL_TYPE.PANEL_CONFIRM)
        {
            gotoConfirm();
        }
        else
        {
            for (int i = 0; i < playerList.Count; i++)
            {
                TradePlayerListPanel data = playerList.GetItem(i).gameObject.GetComponent<TradePlayerListPanel>();

                if (data != null)
                {
                    int pw = data.data.GetTotal();
                    data.powerLabel.Text = string.Empty + pw;
                }
            }

            SetUpPlayerSelect();
        }
    }

    /// <summary>
    /// Returns null when there is no footballer or no user data. The avatar always gets number 1
    /// and the user's field or keeper uniform, then is scaled, turned and placed at a fixed local
    /// position with the select animation playing.
    /// </summary>
    private AvatarController CreatePlayerData(OwnedFootballerData _data)
    {
        AvatarController resObject = null;

        if (_data != null)
        {
            UserData userdata = GameStateManager.UserData.Value;
            if (userdata != null)
            {
                UniformAvatarInfomation uniform = null;
                Texture[] textures = null;

                if (_data.commonData.position_id != FootballerPositionType.GK)
                {
                    uniform = userdata.field_uniform;
                    textures = GameStateManager.Instance.GetFeildPlayerBodyTexture();
                }
                else
                {
                    uniform = userdata.keeper_uniform;
                    textures = GameStateManager.Instance.GetGoalKeeperBodyTexture();
                }

                resObject = CreatePlayerAvatar(1, _data, uniform);
                resObject.name = _data.commonData.name;

                resObject.gameObject.transform.localScale = new Vector3(75f, 75f, 75f);
                resObject.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 200f, 0f));
                resObject.PlayAnimation(PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer);
                resObject.gameObject.transform.localPosition = new Vector3(0f, -45f, 600f);
            }
        }
        return resObject;
    }

    /// <summary>
    /// Sets the layer on the object and, by recursion, on every descendant.
    /// </summary>
    private void ChangeTargetLayer(Transform target, string layerName)
    {
        target.gameObject.layer = LayerMask.NameToLayer(layerName);

        foreach (Transform child in target)
        {
            child.gameObject.layer = LayerMask.NameToLayer(layerName);
            ChangeTargetLayer(child, layerName);
        }
    }

    /// <summary>
    /// Builds the avatar from the footballer's look and the given uniform, then attaches a
    /// GoalKeeper or FieldPlayer component whose stats are filled by a coroutine. Numbers of 12 and
    /// above are not applied to the avatar.
    /// </summary>
    private AvatarController CreatePlayerAvatar(int _no, OwnedFootballerData pData, UniformAvatarInfomation playerUniform)
    {
        PlayerAvatarInfomation playerAvatarInfo = new PlayerAvatarInfomation();
        AvatarInfomation avatarInfo = new AvatarInfomation();
        AvatarController resObject = null;

        if (pData.footballer_type == OwnedFootballerType.Pc)
        {
            PcFootballerData pc = pData.pcData;
            playerAvatarInfo.person = pc.person;
        }
        else
        {
            BarcodeFootballerData barcode = pData.barcodeData;
            playerAvatarInfo.person = barcode.appearance;
        }

        playerAvatarInfo.uniform = playerUniform;

        if (_no < 12)
        {
            playerAvatarInfo.number = _no;
        }

        avatarInfo.SetInfomation(playerAvatarInfo);

        resObject = AvatarController.Create(avatarInfo);

        if (resObject == null)
        {
            return null;
        }

        if (pData.commonData.position_id == FootballerPositionType.GK)
        {
            resObject.gameObject.tag = "Goal Keeper";
            ChangeTargetLayer(resObject.gameObject.transform, "Goal Keeper");
            GoalKeeper keeper = resObject.gameObject.AddComponent(typeof(GoalKeeper)) as GoalKeeper;
            // The stat coroutine has no yield before its last line, so StartCoroutine runs the
            // whole body before returning, and the fields are set before the next lines run.
            StartCoroutine(GetGoalKeeperPrameter(keeper, pData));
            keeper.positionID = _no;
            keeper.NumberInTheClub = pData.id;
            keeper.footballer_type = pData.footballer_type;
        }
        else
        {
            resObject.gameObject.tag = "Field Player";
            ChangeTargetLayer(resObject.gameObject.transform, "Field Player");
            FieldPlayer fielder = resObject.gameObject.AddComponent(typeof(FieldPlayer)) as FieldPlayer;
            StartCoroutine(GetFieldPlayerPrameter(fielder, pData));
            fielder.NumberInTheClub = pData.id;

            fielder.isNoGame = true;

            // 12 marks a field player who is not in the lineup. If the id is found in the team's
            // fieldPlayers, its index is used instead; fieldPlayers [10, 42, 7] with id 42 gives
            // 1.
            fielder.positionID = 12;
            if (GameStateManager.TeamData.Value != null)
            {
                fielder.formationID = GameStateManager.TeamData.Value.formation_id;
                long[] num = GameStateManager.TeamData.Value.fieldPlayers;
                if (num != null)
                {

                    for (int i = 0; i < num.Length; i++)
                    {
                        if (pData.id == (long)num[i])
                        {
                            fielder.positionID = i;
                            break;
                        }
                    }
                }
            }
            fielder.footballer_type = pData.footballer_type;
        }

        return resObject;
    }

    /// <summary>
    /// Fills field-player stats. The user's own footballers use dynamic stats, level, experience
    /// and bonus points. Anyone else's use the common base stats with level 1, 10 experience
    /// needed, 0 gained and no bonus points. Skill ids of 0 or less are not copied.
    /// </summary>
    private IEnumerator GetFieldPlayerPrameter(FieldPlayer player, OwnedFootballerData playerData)
    {
        #region basic parameter
        player.Name = playerData.commonData.name;
        player.PlayingYear = playerData.commonData.playing_year;
        player.NumberInTheClub = playerData.id;

        player.positionCategory = (int)playerData.commonData.position_id;
        player.MaxLevel = playerData.levelMax;

        UserData user = GameStateManager.UserData.Value;
        if (user.id == playerData.user_id)
        {
            player.ShotPower = playerData.dynamicData.kick;
            player.Header = playerData.dynamicData.heading;
            player.Agility = playerData.dynamicData.finish;
            player.Assist = playerData.dynamicData.assist;
            player.Control = playerData.dynamicData.control;
            player.Defense = playerData.dynamicData.defense;
            player.Tactics = playerData.dynamicData.strategy;
            player.Speed = playerData.dynamicData.speed;
            player.Toughness = playerData.dynamicData.toughness;
            player.Stamina = playerData.dynamicData.stamina;

            player.AllocatablePt = playerData.bonus_point;
            player.CurrentLevel = playerData.level;
            player.NeededEXP = playerData.levelData.experience;
            player.CurrentEXP = playerData.level_experience;
            int skillID = 0;
            skillID = playerData.skill_id1;
            if (skillID > 0)
                CopySkillData(0, player, skillID);
            skillID = playerData.skill_id2;
            if (skillID > 0)
                CopySkillData(1, player, skillID);
            skillID = playerData.skill_id3;
            if (skillID > 0)
                CopySkillData(2, player, skillID);
        }
        else
        {
            player.ShotPower = playerData.commonData.kick;
            player.Header = playerData.commonData.heading;
            player.Agility = playerData.commonData.finish;
            player.Assist = playerData.commonData.assist;
            player.Control = playerData.commonData.control;
            player.Defense = playerData.commonData.defense;
            player.Tactics = playerData.commonData.strategy;
            player.Speed = playerData.commonData.speed;
            player.Toughness = playerData.commonData.toughness;
            player.Stamina = playerData.commonData.stamina;
            player.CurrentLevel = (int)1;
            player.NeededEXP = 10;
            player.CurrentEXP = 0;
            player.AllocatablePt = 0;
            int skillID = 0;
            skillID = playerData.commonData.skill_id1;
            if (skillID > 0)
                CopySkillData(0, player, skillID);
            skillID = playerData.commonData.skill_id2;
            if (skillID > 0)
                CopySkillData(1, player, skillID);
            skillID = playerData.commonData.skill_id3;
            if (skillID > 0)
                CopySkillData(2, player, skillID);
        }

        #endregion
        // Rarity is looked up by id, and its id is stored as rarityCount.
        RarityData rarity = RarityDataManager.Get(playerData.commonData.rarity_id);
        player.rarityCount = rarity.id;
        player.nationalityID = playerData.commonData.nationality_id;

        yield return true;
    }
    
    /// <summary>
    /// Goalkeeper counterpart to GetFieldPlayerPrameter, with the same own-versus-other split
    /// applied to keeper stats.
    /// </summary>
    private IEnumerator GetGoalKeeperPrameter(GoalKeeper goalKeeper, OwnedFootballerData keeperData)
    {
        #region basic parameter

        goalKeeper.Name = keeperData.commonData.name;
        goalKeeper.PlayingYear = keeperData.commonData.playing_year;
        goalKeeper.NumberInTheClub = keeperData.id;
        goalKeeper.positionCategory = (int)FootballerPositionType.GK;
        goalKeeper.MaxLevel = keeperData.levelMax;
        UserData user = GameStateManager.UserData.Value;
        if (user.id == keeperData.user_id)
        {
            goalKeeper.Jump = keeperData.dynamicData.jump;
            goalKeeper.Defense = keeperData.dynamicData.defense;
            goalKeeper.Saving = keeperData.dynamicData.saving;
            goalKeeper.Toughness = keeperData.dynamicData.toughness;
            goalKeeper.Stamina = keeperData.dynamicData.stamina;

            goalKeeper.AllocatablePt = keeperData.bonus_point;
            goalKeeper.CurrentLevel = keeperData.level;
            goalKeeper.NeededEXP = keeperData.levelData.experience;
            goalKeeper.CurrentEXP = keeperData.level_experience;
            int skillID = 0;
            skillID = keeperData.skill_id1;
            if (skillID > 0)
                CopySkillData(0, goalKeeper, skillID);
            skillID = keeperData.skill_id2;
            if (skillID > 0)
                CopySkillData(1, goalKeeper, skillID);
            skillID = keeperData.skill_id3;
            if (skillID > 0)
                CopySkillData(2, goalKeeper, skillID);
        }
        else
        {
            goalKeeper.Jump = keeperData.commonData.jump;
            goalKeeper.Defense = keeperData.commonData.defense;
            goalKeeper.Saving = keeperData.commonData.saving;
            goalKeeper.Toughness = keeperData.commonData.toughness;
            goalKeeper.Stamina = keeperData.commonData.stamina;
            goalKeeper.AllocatablePt = 0;
            goalKeeper.CurrentLevel = (int)1;
            goalKeeper.NeededEXP = 10;
            goalKeeper.CurrentEXP = 0;
            int skillID = 0;
            skillID = keeperData.commonData.skill_id1;
            if (skillID > 0)
                CopySkillData(0, goalKeeper, skillID);
            skillID = keeperData.commonData.skill_id2;
            if (skillID > 0)
                CopySkillData(1, goalKeeper, skillID);
            skillID = keeperData.commonData.skill_id3;
            if (skillID > 0)
                CopySkillData(2, goalKeeper, skillID);
        }

        #endregion
        RarityData rarity = RarityDataManager.Get(keeperData.commonData.rarity_id);

        goalKeeper.rarityCount = rarity.id;
        goalKeeper.nationalityID = keeperData.commonData.nationality_id;

        yield return true;
    }
    /// <summary>
    /// Row i of ownedSkill holds the skill id in column 0 and its level in column 1, for slots 0 to
    /// 2.
    /// </summary>
    private void CopySkillData(int i, Player player, int skillID)
    {
        SkillData skill = SkillDataManager.Get(skillID);
        player.ownedSkill[i, 0] = skill.skill_id;
        player.ownedSkill[i, 1] = skill.level;
    }
    /// <summary>
    /// Opens the trade web page in the news view; which URL is used depends on the negated
    /// ForRelease setting.
    /// </summary>
    public void OnClickCalcTrade()
    {
        if (isPushButton)
        {
            return;
        }

        if (newsView.IsOpen())
        {
            return;
        }

        newsView.Open(UrlWebViewDataManager.GetTrade(!Settings.Instance.ForRelease));
    }

    /// <summary>
    /// Sums send_cost per footballer, looked up by footballer type and rarity, and adds 0 for a
    /// missing entry. Two footballers costing 50 and 120 give 170; null or empty input gives 0.
    /// </summary>
    public int GetPlayerTatalCost(List<OwnedFootballerData> ownedList)
    {
        if (ownedList == null || ownedList.Count == 0)
        {
            return 0;
        }

        int cost = 0;

        foreach (OwnedFootballerData data in ownedList)
        {
            FootballersPresentCostData cData =
                FootballersPresentCostDataManager.Get((int)data.footballer_type, data.commonData.rarity_id);

            if (cData != null)
            {
                cost += cData.send_cost;
            }
        }

        return cost;
    }

    /// <summary>
    /// Shows an information dialog whose close returns to the friend panel, which reloads the
    /// scene's data when the panel changes.
    /// </summary>
    public void ShowDialogMessage(string str)
    {
        DialogManager.Instance.CallAppliDialog(
            str,
            SystemDialog.AppearanceType.Infomation,
            SystemDialog.ButtonType.Ok,
            (Dialog dialog, int result) =>
            {
                gotoTradeFriend();
            });
    }

    /// <summary>
    /// Each confirm state first asks a yes/no question: Yes stores the success text and sends, No
    /// clears the tap guard. REQUEST proposes, both check states cancel, and REPLY_STANBY and DECI
    /// accept. REPLY goes back to footballer selection, whose callbacks clear the guard.
    /// </summary>
    public void OnClickConfirmOk()
    {
        if (isPushButton)
        {
            return;
        }

        if (newsView.IsOpen())
        {
            return;
        }

        isPushButton = true;

        string str = string.Empty;

        if (target_UserData != null)
        {
            str = target_UserData.club_name;
        }

        switch (currentConfirmType)
        {
            case CONFIRM_TYPE.REQUEST:
            {
                string message = TextDataManager.Change("C_TRADE_REQUEST_CONFIRM_MESSAGE");
                string message2 = TextDataManager.Change("C_TRADE_REQUEST_SUCCESS_MESSAGE");
                message = string.Format(message);
                // The success text takes the partner's club name, which is empty when no partner
                // is known.
                message2 = string.Format(message2, str);
                DialogManager.Instance.CallAppliDialog(
                    message,
                    SystemDialog.AppearanceType.Confirm,
                    SystemDialog.ButtonType.YesNo,
                    (Dialog dialog, int result) =>
                    {
                        if (result == 1)
                        {
                            ShowDialogStr = message2;
                            SendRequestTrade();
                        }
                        else
                        {
                            isPushButton = false;
                        }
                    });
            }
                break;
            case CONFIRM_TYPE.REQUEST_CHECK:
            {
                string message = TextDataManager.Change("C_TRADE_CANCEL_CONFIRM_MESSAGE");
                string message2 = TextDataManager.Change("C_TRADE_REQUEST_CANCEL_MESSAGE");
                message = string.Format(message);
                message2 = string.Format(message2, str);
                DialogManager.Instance.CallAppliDialog(
                    message,
                    SystemDialog.AppearanceType.Confirm,
                    SystemDialog.ButtonType.YesNo,
                    (Dialog dialog, int result) =>
                    {
                        if (result == 1)
                        {
                            ShowDialogStr = message2;
                            SendCancelTrade();
                        }
                        else
                        {
                            isPushButton = false;
                        }
                    });
            }
                break;
            case CONFIRM_TYPE.REPLY:
                PlayerSelectList();
                break;
            case CONFIRM_TYPE.REPLY_STANBY:
            {
                string message = TextDataManager.Change("C_TRADE_REPLY_CONFIRM_MESSAGE");
                string message2 = TextDataManager.Change("C_TRADE_REPLY_POPUP_MESSAGE");
                message = string.Format(message);
                message2 = string.Format(message2, str);

                DialogManager.Instance.CallAppliDialog(
                    message,
                    SystemDialog.AppearanceType.Confirm,
                    SystemDialog.ButtonType.YesNo,
                    (Dialog dialog, int result) =>
                    {
                        if (result == 1)
                        {
                            ShowDialogStr = message2;
                            SendAcceptTrade();
                        }
                        else
                        {
                            isPushButton = false;
                        }
                    });
            }
                break;
            case CONFIRM_TYPE.REPLY_CHECK:
            {
                string message = TextDataManager.Change("C_TRADE_CANCEL_CONFIRM_MESSAGE");
                string message2 = TextDataManager.Change("C_TRADE_TO_STOP_POPUP_MESSAGE");
                message = string.Format(message);
                message2 = string.Format(message2, str);
                DialogManager.Instance.CallAppliDialog(
                    message,
                    SystemDialog.AppearanceType.Confirm,
                    SystemDialog.ButtonType.YesNo,
                    (Dialog dialog, int result) =>
                    {
                        if (result == 1)
                        {
                            ShowDialogStr = message2;
                            SendCancelTrade();
                        }
                        else
                        {
                            isPushButton = false;
                        }
                    });
            }
                break;
            case CONFIRM_TYPE.DECI:
            {
                string deciMessage = TextDataManager.Change("C_TRADE_CONFIRM_MESSAGE");
                string deciMessage2 = TextDataManager.Change("C_TRADE_COMPLETE_MESSAGE");
                deciMessage = string.Format(deciMessage);
                deciMessage2 = string.Format(deciMessage2, str);
                DialogManager.Instance.CallAppliDialog(
                    deciMessage, 
                    SystemDialog.AppearanceType.Confirm, 
                    SystemDialog.ButtonType.YesNo, 
                    (Dialog dialog, int result) =>
                    {
                        if (result == 1)
                        {
                            ShowDialogStr = deciMessage2;
                            SendAcceptTrade();
                        }
                        else
                        {
                            isPushButton = false;
                        }
                    });
            }
                break;
        }
    }

    /// <summary>
    /// On the receiving side and in DECI, cancel asks to cancel the live trade. Every other state
    /// returns to the friend panel and relies on SetUp there to clear the tap guard set below.
    /// </summary>
    public void OnClickConfirmCancel()
    {
        if (isPushButton)
        {
            return;
        }

        if (newsView.IsOpen())
        {
            return;
        }

        isPushButton = true;

        string str = string.Empty;
        
        if (target_UserData != null)
        {
            str = target_UserData.club_name;
        }
        
        switch (currentConfirmType)
        {
            case CONFIRM_TYPE.REPLY:
            case CONFIRM_TYPE.REPLY_STANBY:
            case CONFIRM_TYPE.DECI:
            {
                string message = TextDataManager.Change("C_TRADE_CANCEL_CONFIRM_MESSAGE");
                string message2 = TextDataManager.Change("C_TRADE_TO_STOP_POPUP_MESSAGE");
                message = string.Format(message);
                message2 = string.Format(message2, str);
                DialogManager.Instance.CallAppliDialog(
                    message,
                    SystemDialog.AppearanceType.Confirm,
                    SystemDialog.ButtonType.YesNo,
                    (Dialog dialog, int result) =>
                    {
                        if (result == 1)
                        {
                            ShowDialogStr = message2;
                            SendCancelTrade();
                        }
                        else
                        {
                            isPushButton = false;
                        }
                    });
            }
                break;
            default:
                gotoTradeFriend();
                break;
        }
    }

    /// <summary>
    /// ChangePanel resets the buttons to the nothing-selected state; the resync call then restores
    /// checks and buttons from selectedList.
    /// </summary>
    private void ReturnPlayerSelect()
    {
        ChangePanel(PANEL_TYPE.PANEL_PLAYER);
        CallbackPlayerListShortCut(0, null, 0);
    }

    /// <summary>
    /// Back navigation. With no trade, the item panel steps back to player selection and any other
    /// panel goes to the friend panel. REQUEST and REPLY_STANBY undo the item decision, to NON and
    /// REPLY, and show the item panel again. REPLY goes from confirm to friends, from items to
    /// players, and otherwise to confirm.
    /// </summary>
    private void onClickExit()
    {
        if (isPushButton)
        {
            return;
        }

        if (newsView.IsOpen())
        {
            return;
        }

        switch (currentConfirmType)
        {
            case CONFIRM_TYPE.NON:
                if (currentPanelType == PANEL_TYPE.PANEL_ITEM)
                {
                    ReturnPlayerSelect();
                }
                else
                {
                    gotoTradeFriend();
                }
                break;
            case CONFIRM_TYPE.REQUEST:
            case CONFIRM_TYPE.REPLY_STANBY:
                currentConfirmType = currentConfirmType == CONFIRM_TYPE.REQUEST ? CONFIRM_TYPE.NON : CONFIRM_TYPE.REPLY;
                ChangePanel(PANEL_TYPE.PANEL_ITEM);
                break;
            case CONFIRM_TYPE.REPLY:
                if (currentPanelType == PANEL_TYPE.PANEL_CONFIRM)
                {
                    gotoTradeFriend();
                }
                else if (currentPanelType == PANEL_TYPE.PANEL_ITEM)
                {
                    ReturnPlayerSelect();
                }
                else
                {
                    gotoConfirm();
                } 
                break;
            default:
                gotoTradeFriend();
                break;
        }
    }

    private void onClickCheckReset()
    {

        if (isPushButton)
        {
            return;
        }

        if (newsView.IsOpen())
        {
            return;
        }

        ResetCheckBox();
    }

    /// <summary>
    /// Copies the checked footballers in footBallerList order, not in the order they were checked,
    /// then builds the item rows and shows the item panel.
    /// </summary>
    private void onClickPlayerDeci()
    {
        if (isPushButton)
        {
            return;
        }

        if (newsView.IsOpen())
        {
            return;
        }

        isPushButton = true;

        int num = GetCheckBoxDoneNum();
        if (num > PLAYER_SELECT_MAX)
        {
            return;
        }

        selectFootBallerDataList.Clear(); 
        for (int ifli = 0; ifli < footBallerList.Count; ifli++)
        {
            OwnedFootballerData fofb = footBallerList[ifli];
            if (fofb != null )
            {
                if (selectedList.Contains(fofb.id))
                {
                    selectFootBallerDataList.Add(fofb);
                    Debug.LogWarning("userFootballerId " + fofb.id);
                }
            }
        }

        SetupItemList();
        ChangePanel(PANEL_TYPE.PANEL_ITEM);
        isPushButton = false;
    }

    /// <summary>
    /// One row per trade-item content entry, with the user's stack of that item and a starting send
    /// count of 0.
    /// </summary>
    private void SetupItemList()
    {
        List<TradeItemListData> listData = new List<TradeItemListData>();

        TradeItemContentDataManager.Instance.DumpLog();

        foreach (TradeItemContentData itemData in TradeItemContentDataManager.AllData)
        {
            int stuck = GameStateManager.HaveItemStack(itemData.item_id);
            int tradecnt = 0;

            TradeItemListData data = new TradeItemListData(itemData, stuck, tradecnt);

            listData.Add(data);
        }

        var list = itemList.GetComponent<TradeItemListGenerator>();
        list.SetList(listData.ToArray());
    }

    /// <summary>
    /// Commits pending text input before validating, so the check reads final values; on failure
    /// the warning dialog's close clears the tap guard. On success the own side becomes the checked
    /// footballers plus items with a nonzero count. The state then advances from REPLY to
    /// REPLY_STANBY, and from anything else to REQUEST.
    /// </summary>
    private void OnClickItemDecide()
    {
        if (isPushButton)
        {
            return;
        }

        if (newsView.IsOpen())
        {
            return;
        }
        isPushButton = true;

        FixItemListText();
        bool checkOk = CheckItemListText();

        if (!checkOk)
        {
            return;
        }

        List<TradeItemData> selectItemDatas = new List<TradeItemData>();

        GetTradeItemDatas(selectItemDatas);

        tradeData = new TradeData(selectFootBallerDataList, selectItemDatas);


        currentConfirmType = currentConfirmType == CONFIRM_TYPE.REPLY ? CONFIRM_TYPE.REPLY_STANBY : CONFIRM_TYPE.REQUEST;
        gotoConfirm();
    }

    /// <summary>
    /// Maps each status that StatusCodeCheck accepts to a text key. Both cover the same eight
    /// codes, so a code added there needs a key here. approval picks a different message for a
    /// cancellation seen while finalizing in DECI. Closing the dialog returns to the friend panel.
    /// </summary>
    public void ShowWarningDialog(Network.StatusCode status, bool approval = false)
    {
        string str = string.Empty;
        string clubName = target_UserData.club_name;

        switch (status)
        {
            case Network.StatusCode.TRADE_IS_ANOTHER_PROPOSE:
                str = "C_TRADE_REQUEST_INTTRVENTION_POPUP_MASSAGE";
                break;
            case Network.StatusCode.TRADE_IS_ALREADY_OPEN:
                str = "C_TRADE_REQUEST_FAILED_POPUP_MASSAGE";
                break;
            case Network.StatusCode.NOT_ENOUGH_GAME_POINT:
                str = "C_TRADE_NOT_CLUBMONEY_POPUP_MESSAGE";
                break;
            case Network.StatusCode.TRADE_IS_CANCELED_FROM_USER:
                str = "C_TRADE_FROM_STOP_POPUP_MESSAGE";
                if (approval)
                {
                    str = "C_TRADE_FROM_APPROVAL_FAILED_POPUP_MESSAGE";
                }
                break;
            case Network.StatusCode.TRADE_IS_ALREADY_COMPLETED:
                str = "C_TRADE_FROM_REPLY_SUCCESS_POPUP_MESSAGE";
                break;
            case Network.StatusCode.TRADE_IS_CANCELED_DEAD:
                str = "C_TRADE_FROM_REPLY_FAILED_POPUP_MESSAGE";
                break;
            case Network.StatusCode.TRADE_BLACKLIST_USER_FROM:
                str = "C_BLACK_LIST_TRADE_USER_FROM";
                break;
            case Network.StatusCode.TRADE_BLACKLIST_USER_TO:
                str = "C_BLACK_LIST_TRADE_USER_TO";
                break;
        }

        string label = TextDataManager.Change(str);
        str = string.Format(label, clubName);

        DialogManager.Instance.CallAppliDialog(
            str,
            SystemDialog.AppearanceType.Warning,
            SystemDialog.ButtonType.Ok, 
            (Dialog dialog, int result) =>
            {
            	gotoTradeFriend();

            });
    }

    /// <summary>
    /// Shows one notification. Closing the dialog calls TradeNotifyComplete, which starts the next
    /// queued notification, so notifications appear one after another until the queue is empty.
    /// </summary>
    public void ShowInfoDialog(int state)
    {
        string str = string.Empty;
        string target = string.Empty;

        if (target_UserData != null)
        {
            target = target_UserData.club_name;
            
        }
        Debug.LogWarning("state " + state);

        switch ((Network.MessageTradeNotify.TYPE)state)
        {
            case Network.MessageTradeNotify.TYPE.NOTIFY_TYPE_COMPLETE:
                str = "C_TRADE_NOTIFY_SUCCESS_POPUP_MASSAGE";
                break;
            case Network.MessageTradeNotify.TYPE.NOTIFY_TYPE_BACK_GAME_POINT:
                str = "C_TRADE_NOTIFY_RETURN_POPUP_MASSAGE";
                break;
            case Network.MessageTradeNotify.TYPE.NOTIFY_TYPE_REQUEST:
                str = "C_TRADE_REQUEST_RECEPTION_MESSAGE";
                break;
            case Network.MessageTradeNotify.TYPE.NOTIFY_TYPE_RESPONSE:
                str = "C_TRADE_RECEPTION_POPUP_MESSAGE";
                break;
            case Network.MessageTradeNotify.TYPE.NOTIFY_TYPE_CANCELED_DEAD:
            case Network.MessageTradeNotify.TYPE.NOTIFY_TYPE_NOT_BACK_GAME_POINT:
                str = "C_TRADE_FROM_STOP_POPUP_MESSAGE";
                break;
        }

        string label = TextDataManager.Change(str);
        str = string.Format(label, target);

        DialogManager.Instance.CallAppliDialog(
            str,
            SystemDialog.AppearanceType.Infomation,
            SystemDialog.ButtonType.Ok,
            (Dialog dialog, int result) =>
            {
                TradeNotifyComplete();
            });
    }

    /// <summary>
    /// With a live trade, only the partner is fetched and shown as a one-row list; without one, the
    /// friends' trade status is fetched.
    /// </summary>
    public void GetFriendList()
    {
        if (currentConfirmType != CONFIRM_TYPE.NON)
        {
            Network.MessageGetUser getUser = new Network.MessageGetUser(new Network.Message.Callback(CallGetTradeUserData), target_user_id);
            getUser.Send();
        }
        else
        {
            Network.MessageGetTradeStatusOfFriend getFriendList = new Network.MessageGetTradeStatusOfFriend(new Network.Message.Callback(CallbackFriendList));
            getFriendList.Send();
        }
    }

    /// <summary>
    /// Replaces the friend data with the server's list and continues the setup.
    /// </summary>
    bool CallbackFriendList(Network.Message message)
    {
        if (!message.IsSuccess)
        {
            return false;
        }
        var data = (Network.MessageGetTradeStatusOfFriend)message;

        friendDataList = data.Friends;

        SetUpFriendList();
        return true;
    }

    /// <summary>
    /// Wraps the partner in a single TradeFriendData whose status is marked alive, so the friend
    /// list shows just that club.
    /// </summary>
    private bool CallGetTradeUserData(Network.Message message)
    {
        if (!message.IsSuccess)
        {
            return false;
        }

        Network.MessageGetUser userData = (Network.MessageGetUser)message;

        target_UserData = userData.UserData;

        List<TradeFriendData> data = new List<TradeFriendData>();
        TradeFriendData.TradeStatus status = new TradeFriendData.TradeStatus();
        status.alive = 1;
        TradeFriendData friendData = new TradeFriendData(target_UserData, status, string.Empty);
        data.Add(friendData);
        friendDataList = data;

        SetUpFriendList();
        return true;
    }

    /// <summary>
    /// Fills the list, resolves the own side of the trade and titles the panel; reply-side states
    /// get an empty title. Notification processing starts last, after the list is in place.
    /// </summary>
    private void SetUpFriendList()
    {
        SetupFriendList();

        SetTradeData(tradeBasicData);

        string str = string.Empty;

        switch (currentConfirmType)
        {
            case CONFIRM_TYPE.NON:
            case CONFIRM_TYPE.REQUEST:
                str = TextDataManager.Change("C_TRADE_TEAM_SELECT");
                break;
            case CONFIRM_TYPE.REQUEST_CHECK:
            case CONFIRM_TYPE.DECI:
                str = TextDataManager.Change("C_TRADE_REQUEST_NOW_TEAM");
                break;
        }

        FriendTitleLabel.Text = str;

        TradeNotifyComplete();
    }

    /// <summary>
    /// For the head notification, the partner is whichever of from and to is not the current user,
    /// and that user is fetched before the notification is acknowledged. With nothing queued,
    /// CallTradeNotifyComplete gets null and returns without doing anything.
    /// </summary>
    public void TradeNotifyComplete()
    {
        if (NotifyList != null)
        {
            if (NotifyList.Count > 0)
            {
                int userID = 0;
                var user = GameStateManager.UserData.Value;
                if (user.id == (int.Parse(NotifyList[0].from_user_id)))
                {
                    userID = int.Parse(NotifyList[0].to_user_id);
                }
                else
                {
                    userID = int.Parse(NotifyList[0].from_user_id);
                }
                Network.MessageGetUser getUser = new Network.MessageGetUser(new Network.Message.Callback(CallGetUser), userID);
                getUser.Send();

            }
            else
            {
                CallTradeNotifyComplete(null);
            }
        }
        else
        {
            CallTradeNotifyComplete(null);
        }
    }

    /// <summary>
    /// Stores the fetched user as target_UserData so the dialog names that club, then acknowledges
    /// the head notification by its id.
    /// </summary>
    private bool CallGetUser(Network.Message message)
    {
        if (!message.IsSuccess)
        {
            return false;
        }

        Network.MessageGetUser userData = (Network.MessageGetUser)message;

        target_UserData = userData.UserData;
        Network.MessageTradeNotify notify = new Network.MessageTradeNotify(
            new Network.Message.Callback(CallTradeNotifyComplete), 
            int.Parse(NotifyList[0].id));
        notify.Send();
        return true;
    }

    /// <summary>
    /// Shows the head notification and then removes it; the type is read before removal. When the
    /// last one is removed, the trade icon follows trade_alive from the earlier notify response.
    /// </summary>
    private bool CallTradeNotifyComplete(Network.Message message)
    {
        if (message != null)
        {
            if (!message.IsSuccess)
            {
                return false;
            }
            ShowInfoDialog(NotifyList[0].type);
            NotifyList.RemoveAt(0);

            if (NotifyList.Count == 0)
            {
                if (trade_alive == 1)
                {
                    GameStateManager.SetTradeIcon(true);
                }
                else
                {
                    GameStateManager.SetTradeIcon(false);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Replaces the field through ref with an instance holding empty lists.
    /// </summary>
    private void InitializeTradeBasicData(ref TradeBasicData data)
    {
        data = new TradeScene.TradeBasicData(null, null);
    }

    private void InitializeTradeData(ref TradeData data)
    {
        data = new TradeScene.TradeData(null, null);
    }

    /// <summary>
    /// Clears all four trade containers, then starts the load chain with a notify request whose
    /// success callback is CallTradeNotify.
    /// </summary>
    public void GetTradeInfo()
    {
        InitializeTradeBasicData(ref tradeBasicData);
        InitializeTradeBasicData(ref tradeBasicData2);

        InitializeTradeData(ref tradeData);
        InitializeTradeData(ref tradeData2);
        
        Network.MessageTradeNotify notify = new Network.MessageTradeNotify(new Network.Message.Callback(CallTradeNotify), 0);
        notify.Send();
    }

    /// <summary>
    /// Records the notification queue, trade icon and live-trade flag, resets trade_id, then
    /// requests the trade data.
    /// </summary>
    private bool CallTradeNotify(Network.Message message)
    {
        if (!message.IsSuccess)
        {
            return false;
        }

        Network.MessageTradeNotify notifyData = (Network.MessageTradeNotify)message;

        NotifyList = notifyData.NotifyDataList;

        if (notifyData.IsTradeIcon())
        {
            GameStateManager.SetTradeIcon(true);
        }
        else
        {
            GameStateManager.SetTradeIcon(false);
        }

        if (notifyData.alive_cnt > 0)
        {
            trade_alive = 1;
        }
        else
        {
            trade_alive = 0;
        }

        trade_id = 0;
        Network.MessageGetTrade getTrade = new Network.MessageGetTrade(new Network.Message.Callback(CallGetTradeInfo), 0);
        getTrade.Send();
        return true;
    }

    /// <summary>
    /// Updates the user's game points and inbox count, then reads the live trade. Up to three
    /// footballer ids per side are taken from nullable fields. The two sides are swapped when the
    /// user is the receiver, so tradeBasicData always holds the user's own side. The server state
    /// then sets currentConfirmType; DECI and CONFIRM leave it unchanged.
    /// </summary>
    private bool CallGetTradeInfo(Network.Message message)
    {
        if (!message.IsSuccess)
        {
            return false;
        }

        Network.MessageGetTrade tradeData = (Network.MessageGetTrade)message;

        UserData user = GameStateManager.UserData.Value;
        if (user != null)
        {
            if (tradeData.MyData != null)
            {
                user.game_point = tradeData.MyData.game_point;
                user.user_box_cnt = tradeData.MyData.user_box_cnt;
                GameStateManager.SetInboxNum(user.user_box_cnt);
            }
        }

        Network.MessageGetTrade.TradesData aliveData = tradeData.GetTradesDataAlive();

        if (aliveData != null)
        {
            trade_id = aliveData.id;

            UserData myUser = GameStateManager.UserData.Value;

            List<long> ids = new List<long>();
            ids.Clear();
            if (aliveData.from_user_footballer_id1 != null)
            {
                ids.Add((long)aliveData.from_user_footballer_id1);
            }
            if (aliveData.from_user_footballer_id2 != null)
            {
                ids.Add((long)aliveData.from_user_footballer_id2);
            }
            if (aliveData.from_user_footballer_id3 != null)
            {
                ids.Add((long)aliveData.from_user_footballer_id3);
            }
            // The ids list is reused for the other side; TradeBasicData copies the elements, so
            // clearing it afterwards does not affect this object.
            tradeBasicData = new TradeBasicData(ids, tradeData.GetTradeItemDataList(trade_id, true));

            ids.Clear();
            if (aliveData.to_user_footballer_id1 != null)
            {
                ids.Add((long)aliveData.to_user_footballer_id1);
            }
            if (aliveData.to_user_footballer_id2 != null)
            {
                ids.Add((long)aliveData.to_user_footballer_id2);
            }
            if (aliveData.to_user_footballer_id3 != null)
            {
                ids.Add((long)aliveData.to_user_footballer_id3);
            }
            tradeBasicData2 = new TradeBasicData(ids, tradeData.GetTradeItemDataList(trade_id, false));

            bool isSender = false;

            if (myUser.id == aliveData.from_user_id)
            {
                target_user_id = aliveData.to_user_id;
                isSender = true;
            }
            else
            {
                target_user_id = aliveData.from_user_id;

                TradeBasicData buf = tradeBasicData;
                tradeBasicData = tradeBasicData2;
                tradeBasicData2 = buf;
            }

            switch ((Network.MessageGetTrade.STATE)aliveData.advance)
            {
                case Network.MessageGetTrade.STATE.NOT_TRADE:
                    currentConfirmType = CONFIRM_TYPE.NON;
                    break;
                case Network.MessageGetTrade.STATE.REQUEST:
                    if (isSender)
                    {
                        currentConfirmType = CONFIRM_TYPE.REQUEST_CHECK;
                    }
                    else
                    {
                        currentConfirmType = CONFIRM_TYPE.REPLY;
                    }
                    break;
                case Network.MessageGetTrade.STATE.ACCEPT:
                    if (isSender)
                    {
                        currentConfirmType = CONFIRM_TYPE.DECI;
                    }
                    else
                    {
                        currentConfirmType = CONFIRM_TYPE.REPLY_CHECK;
                    }
                    break;
                case Network.MessageGetTrade.STATE.DECI:
                    break;
                case Network.MessageGetTrade.STATE.CONFIRM:
                    break;
            }
        }
        else
        {
            currentConfirmType = CONFIRM_TYPE.NON;
        }

        // Snapshot that ChangePanel restores when the friend panel is entered.
        ConfirmTypeBuf = currentConfirmType;

        GetTradePlayerData();
        return true;
    }
    
    /// <summary>
    /// With no partner, the team fetch is skipped and the chain continues with a null message.
    /// </summary>
    private void GetTradePlayerData()
    {
        if (target_user_id == 0)
        {
            CallGetTargetTeam(null);
        }
        else
        {
            Network.MessageGetUserTeam getTradeDataTarget = new Network.MessageGetUserTeam(new Network.Message.Callback(CallGetTargetTeam), target_user_id);
            getTradeDataTarget.Send();
        }
    }

    /// <summary>
    /// Resolves the partner's side against the partner's team and collects the footballer_id of
    /// each barcode-type footballer. If any are found their details are fetched; otherwise the
    /// chain goes straight on. A null message leaves tradeData2 empty.
    /// </summary>
    private bool CallGetTargetTeam(Network.Message message)
    {
        int[] barcodeFootballersId = null;
        if (message != null)
        {
            if (!message.IsSuccess)
            {
                return false;
            }

            Network.MessageGetUserTeam updateData = (Network.MessageGetUserTeam)message;

            Dictionary<long, OwnedFootballerData> owneds = updateData.OwnedFootballers;
            List<OwnedFootballerData> footBallers = new List<OwnedFootballerData>();
            List<int> barcodeFootBallersId = new List<int>();

            for (int i = 0; i < tradeBasicData2.UserFootBallerList.Count; i++)
            {
                OwnedFootballerData data = GetUserFootBallerData(owneds, tradeBasicData2.UserFootBallerList[i]);

                if (data == null)
                {
                    continue;
                }
                Debug.LogWarning("data " + data);
                footBallers.Add(data);

                if (data.footballer_type == OwnedFootballerType.Barcode)
                {
                    barcodeFootBallersId.Add(data.footballer_id);
                }
            }

            tradeData2 = new TradeData(footBallers, tradeBasicData2.UserTradeItemList);

            if (barcodeFootBallersId.Count > 0)
            {
                barcodeFootballersId = new int[barcodeFootBallersId.Count];
                int i = 0;
                foreach (int id in barcodeFootBallersId)
                {
                    Debug.Log("TargetFootballersId " + i + " " + id);
                    barcodeFootballersId[i++] = id;
                }
            }
        }
        if (barcodeFootballersId != null)
        {
            Network.MessageGetBarcodeFootballers getBarcodeFootBaller = new Network.MessageGetBarcodeFootballers(new Network.Message.Callback(CallGetBarcodeFootBaller), barcodeFootballersId);
            getBarcodeFootBaller.Send();
        }
        else
        {
            CallGetBarcodeFootBaller(null);
        }
        
        return true;
    }

    /// <summary>
    /// Gives every footballer on the partner's side the full array of fetched barcode data through
    /// SetupOtherTeam. Unless the barcode request failed, it then fetches the user's own team.
    /// </summary>
    private bool CallGetBarcodeFootBaller(Network.Message message)
    {
        if (message != null)
        {
            if (!message.IsSuccess)
            {
                return false;
            }
            
            Network.MessageGetBarcodeFootballers data = (Network.MessageGetBarcodeFootballers)message;
            int i = 0;

            Dictionary<int, BarcodeFootballerData> barcodeFootBallers = data.BarcodeFootballers;
            BarcodeFootballerData[] footBallers = new BarcodeFootballerData[barcodeFootBallers.Count];

            foreach (BarcodeFootballerData bData in barcodeFootBallers.Values)
            {
                footBallers[i++] = bData;
                Debug.Log("BarcodeFootballerData cnt = " + footBallers[i-1].name);
            }

            for (int j = 0; j < tradeData2.FootBallerDatas.Count; j++)
            {
                tradeData2.FootBallerDatas[j].SetupOtherTeam(footBallers);
            }

            Debug.Log("CallGetBarcodeFootBaller " + i);
        }

        Network.MessageGetUserTeam users = new Network.MessageGetUserTeam(new Network.Message.Callback(CallGetUserTeam));
        users.Send();

        return true;
    }

    /// <summary>
    /// Refreshes the user's owned footballers and team, so SetTradeData, run later in
    /// SetUpFriendList, resolves ids against current data.
    /// </summary>
    private bool CallGetUserTeam(Network.Message message)
    {
        if (!message.IsSuccess)
        {
            return false;
        }

        Network.MessageGetUserTeam updateData = (Network.MessageGetUserTeam)message;
      
        GameStateManager.OwnedFootballerDataReSetup(updateData.OwnedFootballers);

        GameStateManager.TeamData.UpdateData(updateData.TeamData);
 
        TeamData teamData = GameStateManager.TeamData.Value;
        teamData.AfterSetup();
        
        GetFriendList();
        return true;
    }

    /// <summary>
    /// Linear scan by id; returns null when no entry matches.
    /// </summary>
    private OwnedFootballerData GetUserFootBallerData(Dictionary<long, OwnedFootballerData> owneds, long target_id)
    {
        foreach (OwnedFootballerData data in owneds.Values)
        {
            if (data.id == target_id)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Sends the checked ids and the item rows with a nonzero count to the partner's user id.
    /// </summary>
    public void SendRequestTrade()
    {
        List<long> footBallersId = new List<long>();
        GetSelectUserFootBallerId(footBallersId);
        List<TradeItemData> itemDatas = new List<TradeItemData>();
        GetTradeItemDatas(itemDatas);

        Network.MessageProposeTrade send = new Network.MessageProposeTrade(
            new Network.Message.Callback(CallSendRequestTrade), target_UserData.id, footBallersId, itemDatas);
        send.Send();
    }

    /// <summary>
    /// Reads the item rows again and lowers the local stacks by their send counts; it runs only
    /// after the server has accepted the call.
    /// </summary>
    private void DecreaseTradeItems()
    {
        List<TradeItemData> itemDatas = new List<TradeItemData>();
        GetTradeItemDatas(itemDatas);

        foreach (TradeItemData itemData in itemDatas)
        {
            GameStateManager.DecItemStack(itemData.item_id, itemData.item_count);
        }
    }

    /// <summary>
    /// Known trade status codes are checked before IsSuccess, so they always get the warning dialog
    /// and return true; other failures return false with no dialog.
    /// </summary>
    private bool CallSendRequestTrade(Network.Message message)
    {
        isPushButton = false;
        Network.MessageProposeTrade data = (Network.MessageProposeTrade)message;

        if (StatusCodeCheck(data.status_Code))
        {
            ShowWarningDialog(data.status_Code);
            return true;
        }

        if (!message.IsSuccess)
        {
            return false;
        }

        DecreaseTradeItems();
        ShowDialogMessage(ShowDialogStr);
        return true;
    }
    public void SendCancelTrade()
    {
        Network.MessageCancelTrade send = new Network.MessageCancelTrade(new Network.Message.Callback(CallSendCancelTrade), trade_id);
        send.Send();
    }

    /// <summary>
    /// Same pattern as CallSendRequestTrade, without changing item stacks.
    /// </summary>
    private bool CallSendCancelTrade(Network.Message message)
    {
        isPushButton = false;
        Network.MessageCancelTrade data = (Network.MessageCancelTrade)message;

        if (StatusCodeCheck(data.status_Code))
        {
            ShowWarningDialog(data.status_Code);
            return true;
        }

        if (!message.IsSuccess)
        {
            return false;
        }

        ShowDialogMessage(ShowDialogStr);
        return true;
    }

    public void SendAcceptTrade()
    {
        List<long> footBallersId = new List<long>();
        GetSelectUserFootBallerId(footBallersId);
        List<TradeItemData> itemDatas = new List<TradeItemData>();
        GetTradeItemDatas(itemDatas);

        Network.MessageAcceptTrade send = new Network.MessageAcceptTrade(new Network.Message.Callback(CallSendAcceptTrade), trade_id, footBallersId, itemDatas);
        send.Send();
    }

    /// <summary>
    /// approval is set only when finalizing in DECI and the server reports the trade cancelled by
    /// the other user. On success the item stacks drop, and game points and inbox count are
    /// refreshed from MyData.
    /// </summary>
    private bool CallSendAcceptTrade(Network.Message message)
    {
        isPushButton = false;
        Network.MessageAcceptTrade data = (Network.MessageAcceptTrade)message;

        bool approval = false;
        if (currentConfirmType == CONFIRM_TYPE.DECI && data.status_Code == Network.StatusCode.TRADE_IS_CANCELED_FROM_USER)
        {
            approval = true;
        }
       
        if (StatusCodeCheck(data.status_Code))
        {
            ShowWarningDialog(data.status_Code, approval);
            return true;
        }

        if (!message.IsSuccess)
        {
            return false;
        }

        DecreaseTradeItems();

        UserData user = GameStateManager.UserData.Value;

        if (user!=null)
        {
            if (data.MyData != null)
            {
                user.game_point = data.MyData.game_point;
                user.user_box_cnt = data.MyData.user_box_cnt;
                GameStateManager.SetInboxNum(user.user_box_cnt);
            }
        }

        ShowDialogMessage(ShowDialogStr);

        return true;

    }

    /// <summary>
    /// Appends ids in the order they entered selectedList; a null list is left alone.
    /// </summary>
    private void GetSelectUserFootBallerId(List<long> _userFootBallerList)
    {
        if (_userFootBallerList == null)
        {
            return;
        }

        for (int i = 0; i < selectedList.Count; i++)
        {
            _userFootBallerList.Add(selectedList[i]);
            Debug.LogWarning("tradePlayer.data.id " + selectedList[i]);
        }
    }
    
    /// <summary>
    /// Closing this dialog is what clears the tap guard after OnClickItemDecide stops on bad input.
    /// </summary>
    private void ShowWarningDialogItemSelect(string msg)
    {
        DialogManager.Instance.CallAppliDialog(msg,
            SystemDialog.AppearanceType.Warning,
            SystemDialog.ButtonType.Ok,
            (Dialog dialog, int result) =>
            {
                isPushButton = false;
            });
    }

    private void FixItemListText()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            TradeItemListPanel tradeItemListPanel = itemList.GetItem(i).gameObject.GetComponent<TradeItemListPanel>();

            if (tradeItemListPanel == null)
            {
                continue;
            }
            
            tradeItemListPanel.FinishedInputText();
        }
    }

    /// <summary>
    /// Stops at the first bad row. Text that int.Parse rejects, such as empty text, letters or a
    /// value too large for int, gets the invalid-format warning. A parsed value above the row's
    /// limit, for example 7 against 5, gets the limit message with the item name and 5.
    /// </summary>
    private bool CheckItemListText()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            TradeItemListPanel tradeItemListPanel = itemList.GetItem(i).gameObject.GetComponent<TradeItemListPanel>();

            if (tradeItemListPanel == null)
            {
                continue;
            }

            string viewStr = tradeItemListPanel.GetInputText();
            try
            {
                int viewCnt = int.Parse(viewStr);
                int limit = tradeItemListPanel.GetSendCountLimit();

                if (viewCnt > limit)
                {
                    string msg = string.Format(
                        TextDataManager.Change("C_TRADE_MESSAGE_SEND_LIMIT_OVER"), 
                        tradeItemListPanel.GetItemName(),
                        limit);
                    ShowWarningDialogItemSelect(msg);
                    return false;
                }
            }
            catch (Exception)
            {
                ShowWarningDialogItemSelect(TextDataManager.Change("C_TRADE_MESSAGE_INVALID_FORMAT"));
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Rows with a send count of 0 are left out, so a trade with no items sends an empty list.
    /// </summary>
    private void GetTradeItemDatas(List<TradeItemData> itemDatas)
    {
        if (itemDatas == null)
        {
            return;
        }

        for (int i = 0; i < itemList.Count; i++)
        {
            TradeItemListPanel tradeItemListPanel = itemList.GetItem(i).gameObject.GetComponent<TradeItemListPanel>();

            if (tradeItemListPanel == null)
            {
                continue;
            }

            int sendCount = tradeItemListPanel.GetSendCount();

            if (sendCount == 0)
            {
                continue;
            }

            TradeItemData itemData = new TradeItemData();
            itemData.item_id = tradeItemListPanel.GetItemId();
            itemData.item_count = sendCount;
            itemDatas.Add(itemData);
        }
    }

    /// <summary>
    /// True for the trade-specific codes that ShowWarningDialog has messages for; the send
    /// callbacks test it before IsSuccess.
    /// </summary>
    private bool StatusCodeCheck(Network.StatusCode status)
    {
        switch (status)
        {
            case Network.StatusCode.TRADE_IS_ALREADY_OPEN:
            case Network.StatusCode.TRADE_IS_ANOTHER_PROPOSE:
            case Network.StatusCode.TRADE_IS_CANCELED_FROM_USER:
            case Network.StatusCode.TRADE_IS_ALREADY_COMPLETED:
            case Network.StatusCode.TRADE_IS_CANCELED_DEAD:
            case Network.StatusCode.TRADE_BLACKLIST_USER_FROM:
            case Network.StatusCode.TRADE_BLACKLIST_USER_TO:
            case Network.StatusCode.NOT_ENOUGH_GAME_POINT:
                return true;
        }

        return false;
    }
    
    /// <summary>
    /// Redraws the current page, wiring each row to CallbackPlayerListShortCut and
    /// CallbackSetPlayer. An empty processed list leaves the existing rows in place, and the scroll
    /// position is clamped to 0..1.
    /// </summary>
    private void UpdatePlayerList(float _scrollPos)
    {
        List<OwnedFootballerData> footballerList = this.footballerFilterAndSort.GetProcessedFootballerList();
        if (footballerList != null && footballerList.Count > 0)
        {
            var list = playerList.GetComponent<TradePlayerListGenerator>();
            if (list != null)
            {
                list.gameObject.SetActiveRecursively(true);
                list.ClearALL();
                list.SetList(footballerList.ToArray(), CallbackPlayerListShortCut, footballerFilterAndSort.GetPageStartIndex(), footballerFilterAndSort.GetPageLength(), CallbackSetPlayer);
            }

            if (_scrollPos < 0f)
            {
                _scrollPos = 0f;
            }

            if (_scrollPos > 1f)
            {
                _scrollPos = 1f;
            }

            playerList.ScrollListTo(_scrollPos);
        }

        updateExtraSlotPager();
    }
    /// <summary>
    /// Runs as each row is set up, so rows on a new page pick up checks and lock states from
    /// selectedList.
    /// </summary>
    private void CallbackSetPlayer(TradePlayerListPanel tradePlayer)
    {
        SetUpPlayerSelect();
    }
    /// <summary>
    /// Also runs every frame from Update.
    /// </summary>
    private void updateExtraSlotPager()
    {
        // ページングボタン
        this.m_prevButton.gameObject.SetActive(this.footballerFilterAndSort.HasPrevPage());
        this.m_nextButton.gameObject.SetActive(this.footballerFilterAndSort.HasNextPage());

        // 表示件数
        this.labelFromCount.Text = this.footballerFilterAndSort.GetFromCountText();
        this.labelToCount.Text = this.footballerFilterAndSort.GetToCountText();

        // ページカウンター
        this.labelCurrentPage.Text = this.footballerFilterAndSort.GetCurrentPageText();
        this.labelMaxPage.Text = this.footballerFilterAndSort.GetMaxPageText();

        // フィルター＆ソート
        this.labelFilterButton.Text = this.footballerFilterAndSort.GetFilterText();
        this.labelSortButton.Text = this.footballerFilterAndSort.GetSortText();
    }

    /// <summary>
    /// Each sort, filter and page control changes footballerFilterAndSort and redraws from the top.
    /// selectedList is kept, so checks survive the change.
    /// </summary>
    public void OnClickSort()
    {
        this.footballerFilterAndSort.NextSort();
        UpdatePlayerList(0f);
    }

    void OnClickFilter()
    {
        this.footballerFilterAndSort.NextFilter();
        UpdatePlayerList(0f);
    }

    void OnClickNextPage()
    {
        this.footballerFilterAndSort.NextPage();
        UpdatePlayerList(0f);
    }

    void OnClickPrevPage()
    {
        this.footballerFilterAndSort.PrevPage();
        UpdatePlayerList(0f);
    }
}
