/*
 * Shows the inbox as numbered pages of mItemCountPerRequest items. InBoxScene calls initialize,
 * then SetupItemList with each fetched page and the box total; the panel works out the page count,
 * rebuilds the list through the generator in a coroutine, and updates the range labels and arrow
 * buttons. Page clicks and list selections go back to InBoxScene, which fetches the page at offset
 * (now_page-1)*mItemCountPerRequest. isPushButton blocks page and multi-receive clicks until a
 * page setup clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

public class InBoxListPanel : MonoBehaviour, InBoxListGenerator.IOnInBoxListGeneratorListener
{
	public ScrollList mInBoxScrollList = null;

	/// <summary>
	/// Replaced as a whole by each SetupItemList call.
	/// </summary>
	Dictionary<int, MessageGetUserBoxItems.InBoxItemData>	itemList = new Dictionary<int, MessageGetUserBoxItems.InBoxItemData>();

	private InBoxScene						mInBoxScene = null;
	protected InBoxListGenerator			mInBoxListGenerator = null;

	/// <summary>
	/// Checked by the page and multi-receive click handlers; SetupList sets it false once a page is
	/// built.
	/// </summary>
	bool isPushButton;											
	public UIButton buttonAdvance;
	public UIButton buttonBack;
	public UIButton buttonReceiveMultiInbox;
	public Label labelpage1;
	public Label labelpage2;
	public Label labelpage3;
	public Label labelpage4;

	public int now_page = 1;
	public int max_page = 0;
	/// <summary>
	/// Default page size; initialize overwrites it.
	/// </summary>
	protected int mItemCountPerRequest = 10;
	public int panel_Num;
	/// <summary>
	/// Restored after a rebuild so that acting on an item keeps the view in place; page changes and
	/// next-list requests reset it to 0.
	/// </summary>
	private float scrollPos;


	public void Start()
	{
		// Pairs with releaseCacheData in OnDestroy.
		ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.ITEM.GetLabel());
		buttonAdvance.scriptWithMethodToInvoke = this;
		buttonBack.scriptWithMethodToInvoke = this;
		buttonReceiveMultiInbox.scriptWithMethodToInvoke = this;
	}

	public void OnDestroy()
	{
		ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.ITEM.GetLabel());
	}


	public void initialize(InBoxScene inBoxScene, int count)
	{
		mInBoxScene = inBoxScene;
		mItemCountPerRequest = count;
		mInBoxListGenerator = mInBoxScrollList.GetComponent(typeof(InBoxListGenerator)) as InBoxListGenerator;
		mInBoxListGenerator.setOnInBoxListGeneratorListener(this);
	}

	/// <summary>
	/// Ignores both parameters and only resets labels and paging; it returns early before
	/// initialize has run.
	/// </summary>
	public void setup(Dictionary<int, MessageGetUserBoxItems.InBoxItemData> itemList, bool isInvalidate)
	{
		if (mInBoxScene == null) {
			return;
		}

		labelpage1.Text = string.Empty;
		labelpage2.Text = string.Empty;
		labelpage3.Text = string.Empty;
		labelpage4.Text = string.Empty;

		now_page = 1;
		max_page = 0;
		scrollPos = 0;

		labelpage1.Text = string.Empty;

	}

	public virtual void getUserBoxItems()
	{
		// For example, page 3 with 10 items per request fetches from offset 20.
		StartCoroutine(mInBoxScene.syncNextInBoxItemList((now_page-1)*mItemCountPerRequest));
	}



	public bool reSetup(MessageGetUserBoxItems.InBoxItemData itemData) {
		getUserBoxItems();
		// Reports whether the generator is empty at the time of the call.
		return (mInBoxListGenerator.getItemCount() == 0);
	}



	public int GetListNum(){
		if(mInBoxListGenerator != null){
			return (mInBoxListGenerator.getItemCount());
		}
		return 0;
	}


	public void onSelectedListItem(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		mInBoxScene.receiveInBox( itemData );
		scrollPos = mInBoxScrollList.ScrollPosition;
	}

	public void onSelectedListPlayer(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		mInBoxScene.checkPlayerInBox(itemData);
		scrollPos = mInBoxScrollList.ScrollPosition;
	}

	public void onSelectedMultiReceiveButton()
	{
		Debug.LogError("isPushButton " + isPushButton);

		if (isPushButton) return;

		mInBoxScene.receiveMultiInBoxItem();
		scrollPos = mInBoxScrollList.ScrollPosition;
	}



	public void onSelectedSaleListItem(MessageGetUserBoxItems.InBoxItemData itemData)
	{

		mInBoxScene.saleInBox( itemData );
		scrollPos = mInBoxScrollList.ScrollPosition;
	}

	public void onSelectedPlayerGift(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		mInBoxScene.giftPlayerInBox( itemData );
		scrollPos = mInBoxScrollList.ScrollPosition;
	}

	public void onRequestNextList()
	{
		mInBoxScene.getNextInBoxItemList();
		scrollPos = 0;
	}

	private void ClickAdvanceButton()
	{
		if(isPushButton) 
		{
			return;
		}
		scrollPos = 0;
		ListUpdate(1);
	}

	private void ClickBackButton()
	{
		if(isPushButton)
		{
			return;
		}
		scrollPos = 0;
		ListUpdate(-1);
	}
	public void SetupItemList(Dictionary<int, MessageGetUserBoxItems.InBoxItemData> itemListData,int userBoxCnt)
	{
		// For example, 25 items at 10 per page give 24/10+1 = 3 pages; 0 items give -1/10 = 0
		// under integer truncation, plus 1, so at least one page.
		max_page = Mathf.Max (1 ,((userBoxCnt -1 ) / mItemCountPerRequest )+ 1);
		itemList = itemListData;

		panel_Num = itemList.Count;

		// Pulls the current page back when the total shrinks, for example after the last item on
		// the final page is received.
		if(max_page < now_page)
		{
			now_page = max_page;
			scrollPos = 0;
		}

		StartCoroutine(SetupList());
		SetPage();
	}

	private void ListUpdate(int _Add)
	{
		if(max_page == 0) {
			return;
		}
		if(_Add < 0) {
			if(now_page == 1) {
				return;
			}
		} else {
			// Page numbers are capped at 999 as well as at max_page.
			if(now_page + _Add > 999) {
				return;
			}
			if(now_page + _Add > max_page) {
				return;
			}
		}

		now_page += _Add;
		scrollPos = 0;

		getUserBoxItems();
	}

	private void SetPage()
	{
		// First and last item numbers shown; page 2 with 10 per page and 4 items gives "11" and
		// "14".
		labelpage1.Text = "" + ((1+((now_page-1)*mItemCountPerRequest)));
		labelpage2.Text = "" + ((1+((now_page-1)*mItemCountPerRequest))+panel_Num-1);
		labelpage3.Text = "" + now_page;				
		labelpage4.Text = "" + max_page;				

		// An empty page shows 0 to 0 on page 1 of 1.
		if(panel_Num <= 0){
			labelpage1.Text = "0" ;
			labelpage2.Text = "0" ;
			labelpage3.Text = "1" ;
			labelpage4.Text = "1" ;
		}

		if(now_page == 1) {
			buttonBack.gameObject.SetActive(false);
		} else {
			buttonBack.gameObject.SetActive(true);
		}

		// With only one page, both arrows are hidden.
		if(now_page == max_page) {
			buttonAdvance.gameObject.SetActive(false);
		} else {
			buttonAdvance.gameObject.SetActive(true);
		}
	}

	IEnumerator SetupList()
	{
		bool reqCreate = true;
		// The value is passed to addItems as its second argument.
		if( InBoxListGenerator.IsUnloadAssetEnabled ) {
			reqCreate = false;
		}
		mInBoxListGenerator.addItems(itemList, reqCreate);

		mInBoxScrollList.ScrollPosition = scrollPos;

		Dictionary<int, MessageGetUserBoxItems.InBoxItemData> inBoxItemList = itemList;

		List<int> receivedIDs = new List<int>();
		bool showMultiReceiveButton = false;

		int friendPointID = GameConstantDataManager.Get("FRIEND_POINT_ITEM_ID").intValue;
		int bfbPointID = GameConstantDataManager.Get("BFB_POINT_ITEM_ID").intValue;

		// The multi-receive button appears only when this page holds at least one friend-point or
		// BFB-point item.
		foreach (KeyValuePair<int, MessageGetUserBoxItems.InBoxItemData> keyPair in inBoxItemList) {
			if (keyPair.Value.target_type == MessageSellItem.ItemType.ITEM) {
				if (keyPair.Value.target_id == friendPointID || keyPair.Value.target_id == bfbPointID) {
					showMultiReceiveButton = true;
					break;
				}
			}
		}

		buttonReceiveMultiInbox.gameObject.SetActive(showMultiReceiveButton);

		isPushButton = false;

		yield return true;
	}
}
