/*
 * Drives a Unity inbox screen. On wake it sets up the list, history, send-history and friend
 * panels found on the same object, asks InBoxMessenger for the first page of box entries, and
 * polls each frame until that page arrives. Taking a footballer or item runs checks against owned
 * data and caps. It then either shows a confirm dialog or sends directly through the messenger,
 * whose replies come back through the received* methods; these sync user data and show a result
 * dialog. The isPushButton flag is shared by the actions to block a second tap while one is in
 * progress. mClubMoney is a local copy of the user's game points, and paging state (now_page,
 * max_page) lives in the list panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;

public class InBoxScene : MonoBehaviour
{

	/// <summary>
	/// Indices passed to mPanelManager.BringIn and compared with CurrentPanel.index, so the numeric
	/// values decide which panel each tab shows.
	/// </summary>
	private enum Panel
	{
		BOOT = 0,
		LIST = 1,
		HISTORY = 2,
		SENDHISTORY = 3,
		FRIEND = 4
	}

	public UIPanelManager mPanelManager;
	public Label mListEmptyText;

	private InBoxListPanel mInBoxListPanel;
	private InBoxHistoryListPanel mInBoxHistoryListPanel;
	private InBoxSendHistoryListPanel mInBoxSendHistoryListPanel;
	private InBoxFriendPanel mInBoxFriendPanel;
	
	/// <summary>
	/// Sends box requests and holds the latest fetched list and the total box count. It is created
	/// in Awake, so no method that uses it may run before Awake.
	/// </summary>
	private InBoxMessenger mInBoxMessenger;
	
	/// <summary>
	/// Local copy of the user's game points: loaded by getUserData, lowered by checkClubMoney when
	/// paying, raised by exchangeClubMoney and written back by updateUserData.
	/// </summary>
	private long mClubMoney = 0;
	/// <summary>
	/// Text of the next result dialog; it is set before showReceivedDialog or
	/// showReceivedMultiInboxDialog runs and is read there.
	/// </summary>
	private string mResultMessage;
	
	/// <summary>
	/// Busy flag. The action methods return early while it is set, and it is cleared on their early
	/// exits or in the callback of the closing dialog.
	/// </summary>
	public	bool	isPushButton;

	private	Tutorial2Scene	objectT2scene = null;

	/// <summary>
	/// List item masked for the first-bonus tutorial, with its z position captured when it was
	/// chosen; Update pins the item back to that z every frame.
	/// </summary>
	private GameObject InboxObject;
	private float t2Pos_z = 0;

	private string playerNameInGacha = string.Empty;

	/// <summary>
	/// Page size for box requests; it stays 10 unless the constant read in Awake succeeds.
	/// </summary>
	private int mItemCountPerRequest = 10;
	
	#region - textData key -
	public static string INBOX_LABEL_DATE_FORMAT       = "C_INBOX_LABEL_DATE_FORMAT";
	public static string INBOX_LABEL_GET_BUTTON        = string.Empty;
	public static string INBOX_LABEL_LIST_EMPTY        = "C_INBOX_LABEL_LIST_EMPTY";
	public static string INBOX_MESSAGE_SALE_CONFIRM    = "C_INBOX_MESSAGE_SALE_CONFIRM";
	public static string INBOX_MESSAGE_SALE_CONFIRM_EX = "C_INBOX_MESSAGE_SALE_CONFIRM_EX";
	public static string INBOX_MESSAGE_SALE_CONPLETED  = "C_INBOX_MESSAGE_SALE_CONPLETED";
	public static string INBOX_MESSAGE_RESULT_RECEIVED = "C_INBOX_MESSAGE_RESULT_RECEIVED";
	public static string INBOX_MESSAGE_RESULT_MULTI_RECEIVED = "C_INBOX_MESSAGE_RESULT_MULTI_RECEIVED";

	public static string INBOX_MESSAGE_LEVELUP_CONFIRM = "C_INBOX_MESSAGE_LEVELUP_CONFIRM";
	public static string INBOX_MESSAGE_EXLEVELUP_CONFIRM = "C_INBOX_MESSAGE_EXLEVELUP_CONFIRM";
	public static string INBOX_MESSAGE_LEVELUP_LIMIT = "C_INBOX_MESSAGE_LEVELUP_LIMIT";
	public static string INBOX_MESSAGE_NO_LEVELUP_STONE = "C_INBOX_MESSAGE_NO_LEVELUP_STONE";
	#endregion
	
	
	/// <summary>
	/// Clears the four footballer flags so that an item receipt does not reuse the previous
	/// footballer's duplicate or level state inside receiveStartInBox.
	/// </summary>
	void levelupFlagsInitiater()
	{
		duplicatedFlag = exLevelFlag = levelUpFlag = limitedFlag = false;
	}

	/// <summary>
	/// Order matters here. mClubMoney is loaded first, the page size is read before the list panel
	/// is initialized with it, and the messenger exists before the first fetch at offset 0.
	/// </summary>
	public void Awake()
	{
		CameraUtility.setupCamera();
		
		getUserData();
		
		// If the constant lookup throws, a warning is logged and the default page size of 10 is
		// kept.
		try{
			mItemCountPerRequest = GameConstantDataManager.Get("IN_BOX_ITEM_COUNT_PER_REQUEST").intValue;
		}catch(Exception e) {
			Debug.LogWarning("GameConstantDataManager.Get() Exception : "+e.Message);
		}
		
		mInBoxListPanel = (InBoxListPanel) GetComponent(typeof(InBoxListPanel));
        mInBoxListPanel.initialize(this, mItemCountPerRequest);
		
		mInBoxHistoryListPanel = (InBoxHistoryListPanel) GetComponent(typeof(InBoxHistoryListPanel));
		mInBoxHistoryListPanel.initialize(this);

		mInBoxFriendPanel = (InBoxFriendPanel) GetComponent(typeof(InBoxFriendPanel));
		mInBoxFriendPanel.initialize(this);

		mInBoxSendHistoryListPanel = (InBoxSendHistoryListPanel) GetComponent(typeof(InBoxSendHistoryListPanel));
		// The send-history panel is optional on this object; the other three panels are
		// initialized without a null check.
		if(mInBoxSendHistoryListPanel != null)
			mInBoxSendHistoryListPanel.initialize(this);

		mInBoxMessenger = new InBoxMessenger(this);
		
		GameStateManager.SetUseFullScreen(false);
		mInBoxMessenger.sendGetUserBoxItems(0, mItemCountPerRequest, MessageGetUserBoxItems.Filter.ALL);
	}
	
	/// <summary>
	/// Runs as a coroutine after Awake. It reads the barcode sale price, waits for the messenger's
	/// list, brings in the LIST panel and fills it with the entries and the total count.
	/// </summary>
	public IEnumerator Start()
	{
		barcodePlayerSalePrie = GameConstantDataManager.Get("BAR_CODE_PLAYER_SELL_GAME_POINT").intValue;
		Dictionary<int, MessageGetUserBoxItems.InBoxItemData> inBoxItemList = null;
		// Polls one frame at a time until getInBoxItemList returns non-null, meaning the request
		// sent in Awake has been answered; there is no timeout.
		while(true){ 
			inBoxItemList = mInBoxMessenger.getInBoxItemList();
			if(inBoxItemList != null )
				break;
			yield return 0;
		}
		mPanelManager.BringIn((int)Panel.LIST);
		mInBoxListPanel.setup(inBoxItemList, false);

		mInBoxListPanel.SetupItemList(inBoxItemList, mInBoxMessenger.userBoxCount);
		
		if(inBoxItemList.Count == 0)
		{
			setListEmptyText(true);
		}
		else
		{
			setListEmptyText(false);
		}

		// On the first-bonus run, the first list item is masked and gets a push icon, and
		// scrolling is disabled so the item stays under the mask.
		if (GameStateManager.IsFirstBonus == true)
		{
			GameStateManager.IsFirstBonus = true;

			InBoxListItem listItem = null;

			if (mInBoxListPanel.mInBoxScrollList.Count > 0)
			{
				var item = mInBoxListPanel.mInBoxScrollList.GetItem(0);
				if (item != null)
				{
					listItem = item.gameObject.GetComponent<InBoxListItem>();
					if (listItem != null)
					{
						mInBoxListPanel.mInBoxScrollList.touchScroll = false;
						
						var tm = TutorialManager.GetInstance();
						tm.MaskScreen(listItem.gameObject, false);
						tm.SetPushIcon(listItem.mButton.gameObject, false);

						InboxObject = listItem.gameObject;
						t2Pos_z = InboxObject.transform.position.z;
					}
				}
			}
		}
	}

	/// <summary>
	/// Retries the first-bonus masking each frame until a first list item exists, since the list
	/// may fill after Start. After that it keeps the item's z at the captured value.
	/// </summary>
	void Update()
	{
		if(InboxObject == null && GameStateManager.IsFirstBonus == true)
		{
			if (mInBoxListPanel.mInBoxScrollList.Count > 0)
			{
				var item = mInBoxListPanel.mInBoxScrollList.GetItem(0);
				if (item != null)
				{
					var listItem = item.gameObject.GetComponent<InBoxListItem>();
					if (listItem != null)
					{
						mInBoxListPanel.mInBoxScrollList.touchScroll = false;
						
						var tm = TutorialManager.GetInstance();
						tm.MaskScreen(listItem.gameObject, false);
						tm.SetPushIcon(listItem.mButton.gameObject, false);

						InboxObject = listItem.gameObject;
						t2Pos_z = InboxObject.transform.position.z;
					}
				}
			}
		}

		if(InboxObject != null)
		{
			Vector3 pos = InboxObject.transform.position;
			pos.z = t2Pos_z;
			InboxObject.transform.position = pos;			
		}
	}
	
	/// <summary>
	/// Fetches the page for the panel's now_page, treated as 1-based. Example: now_page 3 with 10
	/// per request gives offset (3-1)*10 = 20, and now_page 0 or 1 gives offset 0.
	/// </summary>
	public void getNextInBoxItemList()
	{		
		if(!mInBoxMessenger.isAllCompleted())
		{
			setListEmptyText(false);
			StopCoroutine("syncNextInBoxItemList");
			StartCoroutine(syncNextInBoxItemList(Mathf.Max(0, mInBoxListPanel.now_page - 1) * mItemCountPerRequest));
		}
		else
		{
			setListEmptyText(true);
		}
	}

	/// <summary>
	/// Sends a request at the given offset, polls until the messenger holds a list, then refills
	/// the list panel and toggles the empty label by the entry count.
	/// </summary>
	public IEnumerator syncNextInBoxItemList(int offset)
	{
		mInBoxMessenger.sendGetUserBoxItems(offset, mItemCountPerRequest, MessageGetUserBoxItems.Filter.ALL);
		
		Dictionary<int, MessageGetUserBoxItems.InBoxItemData> inBoxItemList = null;
		while(true){ 
			inBoxItemList = mInBoxMessenger.getInBoxItemList();
			if(inBoxItemList != null )
				break;
			yield return 0;
		}

		mInBoxListPanel.SetupItemList(inBoxItemList, mInBoxMessenger.userBoxCount);

		if(inBoxItemList.Count == 0)
		{
			setListEmptyText(true);
		}
		else
		{
			setListEmptyText(false);
		}
	}
	
	/// <summary>
	/// Shows the formatted empty-list text when enable is true and blanks the label otherwise; the
	/// 0 argument fills any {0} in that text.
	/// </summary>
	private void setListEmptyText(bool enable)
	{
		if(enable)
			mListEmptyText.Text = getFormatedText(INBOX_LABEL_LIST_EMPTY, 0);
		else
			mListEmptyText.Text = string.Empty;
	}
	
	/// <summary>
	/// Sale price of a barcode footballer, read in Start; getPresentSaleManey uses it as the
	/// default for non-PC targets.
	/// </summary>
	int barcodePlayerSalePrie = 0;
	int giftPlayerGetPrice = 0;
	/// <summary>
	/// Shared state for the footballer receive flow. checkPlayerInBox sets the flags and
	/// giftPlayerData, receiveStartInBox chooses userExLevelId, and the LevelUp and ExLevelUp
	/// callbacks send using them.
	/// </summary>
	bool duplicatedFlag;
	bool exLevelFlag;
	bool levelUpFlag;
	bool limitedFlag;
	MessageGetUserBoxItems.InBoxItemData	giftPlayerData;
	int	userExLevelId;
	int price;

	/// <summary>
	/// プレゼントボックスのギフトを調べて受け取る
	/// </summary>
	/// <param name="itemData"></param>
	public void checkPlayerInBox(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		// Only PC and barcode footballers are handled; any other target returns with no dialog.
		if(itemData.target_type != MessageSellItem.ItemType.PC_FOOTBALLER && itemData.target_type != MessageSellItem.ItemType.BC_FOOTBALLER)
		{
			return ;
		}

		if (isPushButton)
		{
			return ;
		}

		// The flags are recomputed for this gift, and giftPlayerData is kept for the level-up
		// callbacks.
		duplicatedFlag = exLevelFlag = levelUpFlag= false;
		giftPlayerData = itemData;
		isPushButton = true;
		var playerData = GameStateManager.OwnedFootballerData.Value;

        DialogManager dialogManager = DialogManager.Instance;
	 	// Finds the first owned footballer with the same id. duplicatedFlag is set only if its
	 	// kind (PC or barcode) also matches the gift, while the extra-level and level flags come
	 	// from that entry either way.
	 	foreach (long key in playerData.Keys)
		{
			if(playerData[key].footballer_id == itemData.target_id)
			{
				if((playerData[key].footballer_type == OwnedFootballerType.Pc && itemData.target_type == MessageSellItem.ItemType.PC_FOOTBALLER)
				|| (playerData[key].footballer_type == OwnedFootballerType.Barcode && itemData.target_type == MessageSellItem.ItemType.BC_FOOTBALLER))
					duplicatedFlag = true;
				if(playerData[key].is_extra_level == 1)
					 exLevelFlag = true;
				if(playerData[key].level < playerData[key].levelMax)
					levelUpFlag = true;
				break;
			}
		}
		// A duplicate that is already at extra level and at its level cap gets only a limit
		// warning; other cases go on to receiveInBox. isPushButton is cleared before that call
		// because receiveInBox returns early while it is set.
		if(duplicatedFlag == true && exLevelFlag == true && levelUpFlag == false)
		{
			dialogManager.CallAppliDialog(TextDataManager.Change(INBOX_MESSAGE_LEVELUP_LIMIT), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0, -1);
			isPushButton = false;
		}
        else
        {
            isPushButton = false;
            receiveInBox(itemData) ;
        }
	}

	/// <summary>
	/// Dialog callback: on result 1 it asks the server to take the gift as an extra level-up, using
	/// the stone id chosen in receiveStartInBox.
	/// </summary>
	public void ExLevelUp(Dialog dialog, int result)
	{
		if ( result == 1 )
		{
			mInBoxMessenger.sendReceivePlayerExLevelUp(giftPlayerData, userExLevelId);
		}
	}

	/// <summary>
	/// Dialog callback: on result 1 it asks the server to take the gift as a normal level-up of the
	/// owned footballer.
	/// </summary>
	public void LevelUp(Dialog dialog, int result)
	{
		if ( result == 1 )
		{
			mInBoxMessenger.sendReceivePlayerLevelUp(giftPlayerData);
		}
	}

	/// <summary>
	/// Footballers and items take separate paths here, and both end in receiveStartInBox unless a
	/// check stops them first.
	/// </summary>
	public void receiveInBox(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		if (isPushButton)
		{
			return ;
		}

		isPushButton = true;
		var name = itemData.name;

		// Footballer path: PC footballers show their master-data name, and price holds the receive
		// cost from PlayerCostGet.
		if(itemData.target_type != MessageSellItem.ItemType.ITEM)
		{
			name = itemData.name;
			if(itemData.target_type == MessageSellItem.ItemType.PC_FOOTBALLER){
				name = PcFootballerDataManager.Get(itemData.target_id).name;
			}
			price = PlayerCostGet(itemData) ;

			// Presents cost game points to take. The dialog shows the price, and on ID_B the local
			// balance is checked without paying before receiveStartInBox; ID_A just closes the
			// dialog.
			if(itemData.reason_id == MessageGetUserBoxItems.Reason.PRESENT)
			{
				string message = string.Format(TextDataManager.Change("C_INBOX_MESSAGE_CONFIRM_CLUB_MONEY"), price);

				DialogManager dialogManager = DialogManager.Instance;

				dialogManager.CallAppliDialog(message, SystemDialog.AppearanceType.Confirm,
											SystemDialog.ButtonType.YesNo, (Dialog dialog, int result) =>
				{
					// Cleared when the dialog closes, so a later tap is not blocked whatever the
					// answer.
					isPushButton = false;
					if(result == (int)SystemDialog.PushedButton.ID_B)
					{
						if (!checkClubMoney(price, false))
						{
							dialogManager.CallAppliDialog(TextDataManager.Change("C_PRESENT_MESSAGE_LESS_CLUB_MONEY"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0, -1);
						}
						else
						{
							receiveStartInBox(itemData, name);
						}
					}
                    else if(result == (int)SystemDialog.PushedButton.ID_A)
                    { // no
                    }
				});

				return ;
			}

			// Footballers that are not presents skip the cost dialog.
			receiveStartInBox(itemData, name);
			return ;
		}

		// Item path: the footballer flags are cleared so that receiveStartInBox falls through to a
		// plain receive.
		levelupFlagsInitiater();

		var itemDt = ItemDataManager.Get(itemData.target_id);

		name = itemDt.name;

		// Label example: a friend-point item with cnt 50 becomes "name 50pt", another item with
		// cnt 3 becomes "name x3", and cnt 0 leaves the bare name.
		if(itemData.cnt > 0)
		{
			if(itemDt.category_id == ItemCategoryId.FRIEND_POINT){
				name = name + " " + itemData.cnt + "pt";
			}else{
				name = name + " x" + itemData.cnt;
			}
		}

		// Each category is checked against its own cap as amount held plus cnt. Example: 950 held
		// plus 100 incoming against a cap of 1000 shows the limit warning and stops.
		if(itemDt.category_id == ItemCategoryId.FRIEND_POINT)
		{
			long maxPoint = GameConstantDataManager.Get("MAX_FRIEND_POINT").intValue;
			long havePoint = GameStateManager.HaveItemStack(itemDt.id) + itemData.cnt;
			if(havePoint > maxPoint)
			{
				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), itemDt.name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0, -1);
				isPushButton = false;

				return ;
			}
		}
		else if(itemDt.category_id == ItemCategoryId.BFB_POINT)
		{
			UserData user = GameStateManager.UserData.Value;			
			long maxPoint = GameConstantDataManager.Get("MAX_BFB_POINT").intValue;
			long havePoint = user.Money + itemData.cnt;
			if(havePoint > maxPoint)
			{
				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), itemDt.name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0, -1);
				isPushButton = false;

				return ;
			}
		}
		else if(itemDt.category_id == ItemCategoryId.CLUB_MONEY)
		{
			UserData user = GameStateManager.UserData.Value;
			long maxPoint = GameConstantDataManager.Get("MAX_GAME_POINT").intValue;
			long havePoint = user.game_point + itemData.cnt;
			if(havePoint > maxPoint)
			{
				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), itemDt.name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0, -1);
				isPushButton = false;

				return ;
			}
		}
		else if (itemDt.category_id == ItemCategoryId.GACHA_LOW ||
				itemDt.category_id == ItemCategoryId.GACHA_MID ||
				itemDt.category_id == ItemCategoryId.GACHA_HIG)
		{
		}
		else
		{ 
			// All other items are capped by MAX_ITEM_STACK, applied to the stack held for that
			// item id.
			long maxItemStack = GameConstantDataManager.Get("MAX_ITEM_STACK").intValue;
			long haveItemStack = GameStateManager.HaveItemStack(itemDt.id) + itemData.cnt;
			
			if (haveItemStack > maxItemStack)
			{
				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"),
									  itemDt.name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0, -1);
				isPushButton = false;
				
				return;
			}
		}

		receiveStartInBox(itemData, name);
	}
	
	/// <summary>
	/// Builds one bulk request from the current list. userLimit maps an item id to [cap, running
	/// total], seeded with held friend points and Money. Only ITEM entries whose id is in that map
	/// are collected, and each adds its cnt to the running total.
	/// </summary>
	public void receiveMultiInBoxItem()
	{
		if(isPushButton)
			return ;

		isPushButton = true;
		var userBoxItem	= mInBoxMessenger.getInBoxItemList();
		Dictionary<int, List<int>>	userLimit = new Dictionary<int, List<int>>();
		
		int friendItemId = GameConstantDataManager.Get("FRIEND_POINT_ITEM_ID").intValue;
		int friendMaxPoint = GameConstantDataManager.Get("MAX_FRIEND_POINT").intValue;
		int havFriendPoint = GameStateManager.HaveItemStack(GameConstantDataManager.Get("FRIEND_POINT_ITEM_ID").intValue);
		userLimit.Add(friendItemId, new List<int>(){friendMaxPoint, havFriendPoint});

		int bfbItemId = GameConstantDataManager.Get("BFB_POINT_ITEM_ID").intValue;
		int bfbMaxPoint = GameConstantDataManager.Get("MAX_BFB_POINT").intValue;
		int havBfbPoint = GameStateManager.UserData.Value.Money;
		userLimit.Add(bfbItemId, new List<int>(){bfbMaxPoint, havBfbPoint});

		// Batch size defaults to 10 unless MAX_RECEIVE_INBOX_NUM is defined.
		int receiveNum = 10;
		if(GameConstantDataManager.ContainsId("MAX_RECEIVE_INBOX_NUM"))
		{
			receiveNum = GameConstantDataManager.Get("MAX_RECEIVE_INBOX_NUM").intValue;
		}

		List<int>	itemIdList	= new List<int>();
		ItemData	bfbItemData = ItemDataManager.Get(friendItemId);
		ItemData	frindItemData = ItemDataManager.Get(bfbItemId);
		
		foreach(var item in userBoxItem)
		{
			ItemData itemData = ((item.Value.target_id == friendItemId) ? bfbItemData:frindItemData);
			
			if(item.Value.target_type == MessageSellItem.ItemType.ITEM &&
			   userLimit.ContainsKey(item.Value.target_id))
			{
				userLimit[item.Value.target_id][1] += item.Value.cnt;
			}
			else
			{
				continue;
			}

			// The first entry that pushes a running total over its cap aborts the whole batch with
			// a warning, and nothing is sent. Example: cap 1000 and 900 held, then entries of 50
			// and 80 give 950 and 1030, so the second entry stops it.
			if(userLimit[item.Value.target_id][1] > userLimit[item.Value.target_id][0])
			{
				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog(string.Format(TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), itemData.name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null, 0, -1);
				isPushButton = false;
				
				return ;
			}

			itemIdList.Add(item.Value.id);

			if(itemIdList.Count >= receiveNum)
				break;
		}
		
		// While the request is in flight isPushButton stays set; it is cleared in the result
		// dialog's callback.
		if(itemIdList.Count > 0)
		{
			mInBoxMessenger.sendReceiveMultiUserBoxItem(itemIdList);
		}
		else
		{
			isPushButton = false;
		}
	}
	
	/// <summary>
	/// Chooses between a plain receive and a level-up prompt, using the flags left by
	/// checkPlayerInBox or cleared by levelupFlagsInitiater.
	/// </summary>
	public void receiveStartInBox(MessageGetUserBoxItems.InBoxItemData itemData, string name)
	{
		giftPlayerData = itemData;
		userExLevelId = 0;

		var dialog		= DialogManager.Instance;
		var message		= string.Empty;
		var callback    = (Dialog.Callback)null;
		var buttonType  = (SystemDialog.ButtonType)SystemDialog.ButtonType.Ok;
		var type		= SystemDialog.AppearanceType.Non;
		// Rarity comes from the PC master record, which is replaced by the user's barcode record
		// when the gift is a barcode footballer the user holds.
		CommonFootballerData	pcData = PcFootballerDataManager.GetPcFootBaller(itemData.target_id);
		if (itemData.target_type == MessageSellItem.ItemType.BC_FOOTBALLER && GameStateManager.BarcodeFootballerData.Value.ContainsKey(itemData.target_id))
			pcData = GameStateManager.BarcodeFootballerData.Value[itemData.target_id];
		Dictionary<int, int[]>	useStoneId= new Dictionary<int, int[]>();
		
		if(itemData.target_type != MessageSellItem.ItemType.ITEM)
		{
			// Maps rarities 1 to 7 to a pair of stone ids. With base ids A and B, rarity 3 maps to
			// {A+3, B+3}.
			for(int i = 1; i < 8; ++i)
			{
				useStoneId.Add(i, new int[]{GameConstantDataManager.Get("LEVEL_UP_STONE_FROM_ID").intValue + i,
											GameConstantDataManager.Get("SELF_LEVEL_UP_STONE_FROM_ID").intValue + i});
			}
		}
		
		isPushButton = false;

		// For a duplicate without extra level and at its level cap, the stone at index 1 is tried
		// first and the one at index 0 second. If either is held, the dialog becomes a Yes/No that
		// calls ExLevelUp; otherwise it stays an OkRed warning with no callback.
		if (duplicatedFlag == true && exLevelFlag == false && levelUpFlag == false)
		{
			message = TextDataManager.Change(INBOX_MESSAGE_NO_LEVELUP_STONE);
			type = SystemDialog.AppearanceType.Warning;
			buttonType = SystemDialog.ButtonType.OkRed;
			int num = 0;

			userExLevelId = useStoneId[pcData.rarity_id][1];
			num = GameStateManager.HaveItemStack(userExLevelId);
			if (num == 0)
			{
				userExLevelId = useStoneId[pcData.rarity_id][0];
				num = GameStateManager.HaveItemStack(useStoneId[pcData.rarity_id][0]);
			}
			if(num != 0)
			{
				message = TextDataManager.Change(INBOX_MESSAGE_EXLEVELUP_CONFIRM);
				type = SystemDialog.AppearanceType.Confirm;
				buttonType = SystemDialog.ButtonType.YesNo;
				callback = ExLevelUp;
			}
		}
		else if (duplicatedFlag == true && levelUpFlag == true)
		{

			message = TextDataManager.Change(INBOX_MESSAGE_LEVELUP_CONFIRM);
			type = SystemDialog.AppearanceType.Confirm;
			buttonType = SystemDialog.ButtonType.YesNo;
			callback = LevelUp;
		}
		else
		{
			mResultMessage = getFormatedText(INBOX_MESSAGE_RESULT_RECEIVED, name);

			mInBoxMessenger.sendReceiveUserBoxItem(itemData);
			return ;
		}
		dialog.CallAppliDialog(message, type, buttonType, callback, 0f);
	}

	/// <summary>
	/// Reply to a single receive. It copies game points and Money from the server's user into the
	/// shared UserData, reloads mClubMoney from it and shows the result.
	/// </summary>
	public void receivedInBox(MessageGetUserBoxItems.InBoxItemData itemData, UserData _user)
	{
		Debug.Log("mClubMoney ; " + mClubMoney);
		Debug.Log("user.game_point ; " + _user.game_point);

		UserData user = GameStateManager.UserData.Value;
		if(user != null)
		{
			user.game_point = _user.game_point;
			user.Money = (int)_user.Money;
			getUserData();
		}
		showReceivedDialog(itemData, true);
	}

	/// <summary>
	/// Reply to a bulk receive. It syncs the same two user values from the message, then shows the
	/// summary dialog.
	/// </summary>
	public void receivedMutiInBoxItem(Message message)
	{
		var itemData = (MessageReceiveMultiUserBoxItem)message;
		UserData user = GameStateManager.UserData.Value;
		if(user != null)
		{
			user.game_point = itemData.MyData.game_point;
			user.Money = (int)itemData.MyData.Money;
			getUserData();
		}
		showReceivedMultiInboxDialog(message);
	}

	/// <summary>
	/// Builds the sell confirm text from getPresentSaleManey and the footballer's display name. The
	/// busy flag covers only the creation of the dialog, not its answer.
	/// </summary>
	public void saleInBox(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		if (isPushButton)
		{
			return ;
		}

		isPushButton = true;
		int salePrice = getPresentSaleManey(itemData);
		string itemName = itemData.name;

		if (itemData.target_type == MessageSellItem.ItemType.PC_FOOTBALLER)
		{
			PcFootballerData data = PcFootballerDataManager.Get(itemData.target_id);
			if (data != null)
			{
				itemName = data.name;
			}
		}
		string message = string.Format(TextDataManager.Change("C_INBOX__MESSAGE_CONFIRM_SELL"), salePrice, itemName);

		showSaleConfirmDialog(itemData, message);

		isPushButton = false;
	}

	/// <summary>
	/// When the same player already exists, the sale is offered directly. Otherwise an ID_B answer
	/// moves to the player list scene.
	/// </summary>
	public void requestPlayerSale(MessageGetUserBoxItems.InBoxItemData itemData, bool isSamePlayerExist)
	{
		string message = isSamePlayerExist ?  INBOX_MESSAGE_SALE_CONFIRM_EX : INBOX_MESSAGE_SALE_CONFIRM;

		if (isSamePlayerExist)
		{
			showSaleConfirmDialog(itemData, getFormatedText(message, 0));
		}
		else
		{
			DialogManager dialogManager = DialogManager.Instance;
			dialogManager.CallAppliDialog(TextDataManager.Change("C_INBOX_MESSAGE_JUMP_PLAYERLIST_CONFIRM"), SystemDialog.AppearanceType.Confirm,
										SystemDialog.ButtonType.YesNo, (Dialog.Callback)delegate(Dialog dialog, int result)
			{
				if (result == (int)SystemDialog.PushedButton.ID_B)
				{
					GameStateManager.GotoScene(GameScene.PlayerList);
				}
			});
		}

		isPushButton = false;
	}

	/// <summary>
	/// Reply to a level-up receive. The text is chosen by isPresentOk and filled with new_level,
	/// while an extra level-up shows an empty message in the ExLevelUp style. Only game points are
	/// synced here, not Money.
	/// </summary>
	public void receivedFootBallerLevelUp(MessageGetUserBoxItems.InBoxItemData itemData, int old_level,
											int new_level, UserData _user, bool isPresentOk,
											bool exLevelUp = false)
	{
		string message = string.Empty;

		if (isPresentOk)
		{
			message = "C_GACHA_MESSAGE_LEVEL_UP_MY_GOLD_GACHA";
		}
		else
		{
			message = "C_GACHA_MESSAGE_LEVEL_UP";
		}

		if (exLevelUp)
		{
			mResultMessage = string.Empty;
		}
		else
		{
			mResultMessage = string.Format(TextDataManager.Change(message), new_level);
		}

		UserData user = GameStateManager.UserData.Value;
		if(user != null)
		{
			user.game_point = _user.game_point;
			getUserData();
		}

		showReceivedDialog(itemData, true, exLevelUp);
	}

	/// <summary>
	/// Receive cost from the present-cost table, keyed by (kind, rarity). PC footballers use kind 1
	/// with their rarity, barcode footballers use kind 2 with rarity 1, and other targets use kind
	/// 0. A missing row gives 0.
	/// </summary>
	private int PlayerCostGet(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		int rank = 0;
		int rarity = 1;
		int piece = 0;

		if(itemData.target_type == MessageSellItem.ItemType.PC_FOOTBALLER){
			piece = 1;
			PcFootballerData data = PcFootballerDataManager.Get(itemData.target_id);
			if(data != null)
				rarity = data.rarity_id;
		}else if(itemData.target_type == MessageSellItem.ItemType.BC_FOOTBALLER){
			piece = 2;
		}
		FootballersPresentCostData data2 = FootballersPresentCostDataManager.Get(piece, rarity);

		if(data2 != null)
			rank = data2.receive_cost;
		return rank;

	}
	/// <summary>
	/// On ID_B it sends the sell. The reply reconciles mClubMoney with the server figure, writes it
	/// to UserData, and shows the result dialog with _isReceived false.
	/// </summary>
	private void showSaleConfirmDialog(MessageGetUserBoxItems.InBoxItemData itemData, string message)
	{
		DialogManager dialogManager = DialogManager.Instance;
		dialogManager.CallAppliDialog(message, SystemDialog.AppearanceType.Confirm,
									SystemDialog.ButtonType.YesNo, (Dialog.Callback)delegate(Dialog dialog, int result)
		{
			if (result == (int)SystemDialog.PushedButton.ID_B)
			{
				mInBoxMessenger.sendSellUserBoxItem(itemData, delegate(int clubMoney)
				{
					exchangeClubMoney(itemData, clubMoney);

					updateUserData();

					mResultMessage = getFormatedText(INBOX_MESSAGE_SALE_CONPLETED, 0);
					
					showReceivedDialog(itemData, false);
				});
			}
		});
	}
	
	/// <summary>
	/// Recomputes the page count after one entry leaves, with C = userBoxCount - 1 and a page size
	/// of 10. C = 20 gives 2 pages, C = 21 gives 3, and C = 0 still gives 1; now_page is then
	/// clamped to that count.
	/// </summary>
	private void showReceivedDialog(MessageGetUserBoxItems.InBoxItemData itemData, bool _isReceived,
														bool exLevelFlag = false)
	{
		DialogManager	dialogManager = DialogManager.Instance;
		SystemDialog.AppearanceType type = SystemDialog.AppearanceType.Infomation;
		SystemDialog.ButtonType sbuttonType = SystemDialog.ButtonType.Ok;
		if(exLevelFlag == true)
		{
			type = SystemDialog.AppearanceType.ExLevelUp;
			sbuttonType = SystemDialog.ButtonType.OkRed;
		}

		mInBoxListPanel.max_page = ((mInBoxMessenger.userBoxCount - 1) % mItemCountPerRequest == 0) ? Mathf.Max(1, (mInBoxMessenger.userBoxCount - 1) / mItemCountPerRequest) : Mathf.Max(1, (mInBoxMessenger.userBoxCount - 1) / mItemCountPerRequest + 1);
		if(mInBoxListPanel.max_page < mInBoxListPanel.now_page)
		{
			mInBoxListPanel.now_page = mInBoxListPanel.max_page;
		}

		Debug.Log(mInBoxListPanel.max_page + ":" + mInBoxListPanel.now_page);

		dialogManager.CallAppliDialog(mResultMessage, type, sbuttonType, (Dialog dialog, int result) =>
		{
			// On the first-bonus run the mask is removed. Once reSetup reports true, the bonus
			// flag is cleared, and the second tutorial starts if ENABLE_TUTORIAL2 is 1.
			if (GameStateManager.IsFirstBonus == true)
			{
				TutorialManager.GetInstance().ResetMask();

				if (mInBoxListPanel.reSetup(itemData) == true)
				{
					GameStateManager.IsFirstBonus = false;
					mInBoxListPanel.reSetup(itemData);
					Debug.Log("in listPanel");
					if (GameConstantDataManager.ContainsId("ENABLE_TUTORIAL2") && GameConstantDataManager.Get("ENABLE_TUTORIAL2").intValue == 1)
					{
						StartT2Scene();						
					}
				}

				isPushButton = false;
			}
			else
			{ 
				// Otherwise, when reSetup reports true, now_page steps back by one and
				// getNextInBoxItemList refetches from the offset of now_page - 1.
				if(mInBoxListPanel.reSetup(itemData))
				{
					mInBoxListPanel.now_page = Mathf.Max(0, mInBoxListPanel.now_page - 1);
					
					getNextInBoxItemList();
				}
				isPushButton = false;
			}
		});
	}
	
	/// <summary>
	/// Same paging as showReceivedDialog, but it subtracts the count of successfully received ids.
	/// It then appends the Money and point totals to the text, each only when above 0.
	/// </summary>
	private void showReceivedMultiInboxDialog(Message message)
	{
		DialogManager dialogManager = DialogManager.Instance;
		
		SystemDialog.AppearanceType type = SystemDialog.AppearanceType.Infomation;
		SystemDialog.ButtonType sbuttonType = SystemDialog.ButtonType.Ok;
		
		var itemData = (MessageReceiveMultiUserBoxItem)message;
		
		mInBoxListPanel.max_page = ((mInBoxMessenger.userBoxCount - itemData.SuccessReceivedID.Count) % mItemCountPerRequest == 0) ? Mathf.Max(1, (mInBoxMessenger.userBoxCount - itemData.SuccessReceivedID.Count) / mItemCountPerRequest) : Mathf.Max(1, (mInBoxMessenger.userBoxCount - itemData.SuccessReceivedID.Count) / mItemCountPerRequest + 1);
		
		if(mInBoxListPanel.max_page < mInBoxListPanel.now_page)
		{
			mInBoxListPanel.now_page = mInBoxListPanel.max_page;
		}

		Debug.Log(mInBoxListPanel.max_page + ":" + mInBoxListPanel.now_page);

		ItemData friendItemData = ItemDataManager.Get(GameConstantDataManager.Get("FRIEND_POINT_ITEM_ID").intValue);
		ItemData bfbItemData = ItemDataManager.Get(GameConstantDataManager.Get("BFB_POINT_ITEM_ID").intValue);

		string args = string.Empty;

		if(itemData.TotalMoney > 0)
			args += "\n" + bfbItemData.name + " x " + itemData.TotalMoney;

		if(itemData.TotalPoint > 0)
			args += "\n" + friendItemData.name + " x " + itemData.TotalPoint + "pt";

		mResultMessage = TextDataManager.Change(INBOX_MESSAGE_RESULT_MULTI_RECEIVED) + args;
		dialogManager.CallAppliDialog(mResultMessage, type,
									  sbuttonType, (Dialog dialog, int result) =>
		{
			if(mInBoxListPanel.reSetup(null))
			{
				mInBoxListPanel.now_page = Mathf.Max(0, mInBoxListPanel.now_page - 1);				
				getNextInBoxItemList();
			}
			isPushButton = false;
		});
	}

	/// <summary>
	/// Reloads mClubMoney from UserData, or sets it to 0 when there is no user.
	/// </summary>
	private void getUserData()
	{
		UserData user = GameStateManager.UserData.Value;
		
		if(user != null)
		{
			mClubMoney = user.game_point;
		}
		else
		{
			mClubMoney = 0;
		}
	}
	
	/// <summary>
	/// Writes mClubMoney back, so the shared UserData matches the local balance after a sale.
	/// </summary>
	public void updateUserData()
	{
		UserData user = GameStateManager.UserData.Value;
		
		if(user != null)
		{
			user.game_point = mClubMoney;
		}
	}
	
	/// <summary>
	/// Returns false without changing anything when the balance is below cost, and true otherwise.
	/// Example: balance 500 and cost 300 gives true, leaving 200 when paying.
	/// </summary>
	public bool checkClubMoney(int cost, bool _pay)
	{
		if(mClubMoney < cost)
			return false;

		// 消費するかどうかのフラグ
		if (_pay)
			mClubMoney -= cost;

		return true;
	}
	
	/// <summary>
	/// Sell value. Non-presents use the PC footballer's sell_price, or the barcode price from Start
	/// for other targets. Presents use present_sale_price from the cost table (kind 1 with rarity
	/// for PC, kind 2 with rarity 1 otherwise), or 0 when the row is missing.
	/// </summary>
	public int getPresentSaleManey(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		int num = barcodePlayerSalePrie;
		int num2 = 0;
		if (itemData.target_type == MessageSellItem.ItemType.PC_FOOTBALLER)
		{
			PcFootballerData data = PcFootballerDataManager.Get(itemData.target_id);
			num = data.sell_price;
			FootballersPresentCostData data2 = FootballersPresentCostDataManager.Get(1, data.rarity_id);
			if (data2 != null)
			{
				num2 = data2.present_sale_price;
			}
		}
		else
		{
			FootballersPresentCostData data3 = FootballersPresentCostDataManager.Get(2, 1);
			if (data3 != null)
			{
				num2 = data3.present_sale_price;
			}
		}
		if (itemData.reason_id == MessageGetUserBoxItems.Reason.PRESENT)
		{
			num = num2;
		}
		return num;
	}
	
	/// <summary>
	/// Adds the local sell price to mClubMoney, capped at MAX_GAME_POINT. If the result differs
	/// from the server's gotClubMoney, an error is logged and the server value wins. Example: 900 +
	/// 200 with a cap of 1000 gives 1000, and a server value of 1100 would replace it.
	/// </summary>
	public void exchangeClubMoney(MessageGetUserBoxItems.InBoxItemData itemData, int gotClubMoney)
	{
		int sell_price = getPresentSaleManey(itemData);
		
		Debug.LogWarning("exchangeClubMoney sell_price" + sell_price);
		Debug.LogWarning("exchangeClubMoney mClubMoney" + mClubMoney);
		
		long maxClubMoney = GameConstantDataManager.Get("MAX_GAME_POINT").longValue;
		
		if((mClubMoney += sell_price) > maxClubMoney)
		{
			mClubMoney = maxClubMoney;
		}
		
		Debug.LogWarning("exchangeClubMoney mClubMoney" + mClubMoney);
		
		if(mClubMoney != gotClubMoney)
		{
			Debug.LogError("Differential Club Money between client and server! (" + mClubMoney + " != " + gotClubMoney + ")");

			mClubMoney = gotClubMoney;
		}
	}
	
	/// <summary>
	/// Looks up the text for textId and formats it with a single argument.
	/// </summary>
	public static string getFormatedText<T>(string textId, T arg)
	{
		return string.Format(TextDataManager.Change(textId), arg);
	}

	/// <summary>
	/// Instantiates the second tutorial prefab, finds its component, starts it with
	/// CallbackTutorial2 and hides the inbox scroll list. If the component is not found, nothing is
	/// hidden.
	/// </summary>
	private void StartT2Scene()
	{
		var obj_t2scene = Resources.Load(Tutorial2Scene.PREFAB_PATH);
		GameObject.Instantiate(obj_t2scene);
		objectT2scene = GameObject.FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
		if (objectT2scene != null) {
			objectT2scene.StartScene(CallbackTutorial2);
			GameStateManager.DeactivateChildren(mInBoxListPanel.mInBoxScrollList.gameObject, false);
			mInBoxListPanel.mInBoxScrollList.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Ends the tutorial: it destroys the tutorial object, unloads unused assets, shows the scroll
	/// list again and refetches when the list is empty. The null check makes a second call do
	/// nothing.
	/// </summary>
	private void CallbackTutorial2(int _result)
	{
		if (objectT2scene != null)
		{
			GameObject.Destroy(objectT2scene.gameObject);
			objectT2scene = null;
			Resources.UnloadUnusedAssets();
			GameStateManager.DeactivateChildren(mInBoxListPanel.mInBoxScrollList.gameObject, true);
			mInBoxListPanel.mInBoxScrollList.gameObject.SetActiveRecursively(true);
			if (mInBoxListPanel.GetListNum() == 0)
			{
				getNextInBoxItemList();
			}
		}
	}

	/// <summary>
	/// Opens the friend panel for the entry and plays the tab sound, unless busy or already on that
	/// panel.
	/// </summary>
	public void giftPlayerInBox(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		 if (isPushButton)
		 {  
		     return;

		 }

		if (mPanelManager.CurrentPanel.index == (int)Panel.FRIEND)
		    return;

		mPanelManager.BringIn((int)Panel.FRIEND);
		mInBoxFriendPanel.SetUpFriendPanel(itemData);
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
	}

	/// <summary>
	/// Each tab handler ignores taps while busy or when its panel is already current.
	/// </summary>
	private void ClickSendHistoryTab()
	{
		 if (isPushButton)
		 {  
		     return;
		 }

		if (mPanelManager.CurrentPanel.index == (int)Panel.SENDHISTORY)
		    return;

		mPanelManager.BringIn((int)Panel.SENDHISTORY);
	
		mInBoxSendHistoryListPanel.setup(true);
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
	}

	private void ClickHistoryTab()
	{
		 if (isPushButton)
		 {  
		     return;

		 }

		if (mPanelManager.CurrentPanel.index == (int)Panel.HISTORY)
		    return;

		mPanelManager.BringIn((int)Panel.HISTORY);

		mInBoxHistoryListPanel.setup(true);
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
	}
	
	/// <summary>
	/// Coming back to the list refetches the current page instead of reusing the one shown before.
	/// </summary>
	private void ClickInboxTab()
	{
		 if (isPushButton)	
		 {
		     return;
		 }

		if (mPanelManager.CurrentPanel.index == (int)Panel.LIST)
			return;

		mPanelManager.BringIn((int)Panel.LIST);
		
		getNextInBoxItemList();
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
	}
}
