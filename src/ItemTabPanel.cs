/*
 * Base for an item category tab that lists owned items in a cover-flow and shows the selected
 * item's name, description and count. initialize stores the panel manager and camera and parents
 * the activator under the panel. activate then takes the item-to-count map, resets the view
 * through backFromChild and hooks up the cover-flow. Subclasses supply the per-item text and the
 * cover-flow contents. Requests to save the user, use an item or sell an item share one stored
 * completion callback, so a new request replaces the callback of any earlier one still in flight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DataBase;
using Network;

public abstract class ItemTabPanel : MonoBehaviour
{
    /// <summary>
    /// Lets a subclass pull the icon path, display name and id out of each list entry when the
    /// cover-flow is built.
    /// </summary>
    protected delegate void createCoverFlowCallback(DataBasis itemData, out string iconPath, out string name, out int id);
    public delegate void OnMessageCompletedCallback(bool isSuccess);

	public ItemTabPanelChildActivator mItemTabPanelChildActivator;
	public Renderer mBgRenderer;
	public Texture2D mBgImage;
	public Label mNothing;
	public Label mItemName;
	public Label mItemDesc;
	public Label mItemCount;
	public GameObject mSelectButton;
	protected UIPanelManager mPanelManager;
	protected Camera mUiCamera;
	/// <summary>
	/// Maps each owned item to its count.
	/// </summary>
	protected Dictionary<DataBasis, int> mItemList;
	protected CoverFlowList mCoverFlow;
	protected bool mUseCoverFlow = true;
	protected bool mNothingVisible = true;
	protected GameScene mPrevSecne = GameScene.Kind;
	protected int mSpecifiedItemId;
	OnMessageCompletedCallback mMessageOnCompletedCallback;
	
	public abstract void deleteItem(DataBasis itemData, int deleteCount);
	
	public void Update()
	{
		// Without a cover-flow, only the "nothing" label is driven, through mNothingVisible.
		if(!mUseCoverFlow)
		{
			mNothing.SetVisible(mNothingVisible);
			return;
		}
		int coverFlowItemId = getCoverFlowItemId();
        // Ids of 0 or less mean no selection, including the -1 returned when there is no
        // cover-flow or no selected data.
        if (coverFlowItemId > 0)
        {
			string itemName, itemDesc; 
			int itemCount;
			getNameAndDesc(coverFlowItemId, out itemName, out itemDesc, out itemCount);
			if (mItemName != null)
			{
				mItemName.Text = itemName;
			}
			if (mItemDesc != null)
			{
				mItemDesc.Text = itemDesc;
			}
			if (mItemCount != null)
			{
				mItemCount.Text = itemCount.ToString();
			}
		}
		else
		{
			if (mItemName != null)
			{
				mItemName.Text = string.Empty;
			}
			if (mItemDesc != null)
			{
				mItemDesc.Text = string.Empty;
			}
			if (mItemCount != null)
			{
				mItemCount.Text = string.Empty;
			}
		}
		mNothing.SetVisible(coverFlowItemId <= 0);
	}
	
	protected abstract void getNameAndDesc(int coverFlowItemId, out string name, out string desc, out int count);

	protected abstract ItemCategoryId getCategory();
	
	public virtual void initialize(UIPanelManager panelManager, Camera uiCamera)
	{
		mSpecifiedItemId = 0;
		mPanelManager = panelManager;
		mUiCamera = uiCamera;

		//透かし画像のロードは先に行う
		if(mBgRenderer != null)
		{
			mBgRenderer.material.mainTexture = mBgImage;
		}
		// The activator is moved under this panel so that it is deactivated and activated together
		// with the panel's hierarchy.
		mItemTabPanelChildActivator.gameObject.transform.parent = transform;
		mItemTabPanelChildActivator.initialize(panelManager);
	}

    public virtual void activate(Dictionary<DataBasis, int> itemList)
    {
        // activate is ignored until initialize has stored a panel manager.
        if (mPanelManager == null)
        {
            return;
        }
        mItemList = itemList;
        // The view is reset before the cover-flow is looked up, so the panel is brought in and the
        // child screens are hidden first.
        backFromChild();
        mCoverFlow = GetComponentInChildren<CoverFlowList>();
        if (mCoverFlow != null)
        {
            mCoverFlow.m_Camera = mUiCamera;
            mCoverFlow.scriptWithMethodToInvoke = this;
        }
    }
	public virtual void backFromChild(int itemId = 0)
	{
		mPanelManager.BringIn(GetComponent<UIPanel>());
		GameStateManager.DeactivateChildren(mItemTabPanelChildActivator.gameObject, false);
		mItemTabPanelChildActivator.gameObject.SetActiveRecursively(false);
        // The select button is shown only when the list has at least one item.
        if (mItemList != null && mSelectButton != null)
        {
            GameStateManager.DeactivateChildren(mSelectButton, mItemList.Count > 0);
            mSelectButton.SetActiveRecursively(mItemList.Count > 0);
        }
		// A positive id reopens the child screens for that item with skip set to true, if it is
		// still in the list.
		if(itemId > 0)
		{
            ItemData tmpItem = ItemDataManager.Get(itemId);
            if (mItemList.ContainsKey(tmpItem))
            {
                mItemTabPanelChildActivator.activate(this, tmpItem, mItemList[tmpItem], true);
            }
        }
	}

    protected void createCoverFlow(Dictionary<DataBasis, int> itemList, createCoverFlowCallback callback, int selectIndex)
    {
        int i = 0;
        // One Hashtable per entry, in the dictionary's enumeration order. Each holds "Name", "Id"
        // and, when the item bundle is cached, "SetTexture".
        Hashtable[] itemHash = new Hashtable[itemList.Count];
        AssetBundle assetBundle = ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.ITEM.GetLabel()).bundle;

        foreach (KeyValuePair<DataBasis, int> kvp in itemList)
        {
            string iconPath;
            string itemName;
            int id;
            callback(kvp.Key, out iconPath, out itemName, out id);

            itemHash[i] = new Hashtable();
            //SetTexture
            if (assetBundle != null)
            {
                itemHash[i].Add("SetTexture", assetBundle.Load(iconPath) as Texture2D);
            }
            //itemId
            itemHash[i].Add("Name", itemName);
            itemHash[i].Add("Id", id);
            ++i;
        }
        //アセットバンドルのキャッシュを解放
        ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.ITEM.GetLabel());

        // The old entries are cleared before the new ones are set, and SelectIndex is applied
        // after SetItem so that it refers to the new list.
        if (mCoverFlow != null)
        {
            mCoverFlow.Clear();
            mCoverFlow.SetItem(typeof(CoverFlowListItem), itemHash);
            mCoverFlow.SelectIndex = selectIndex;
        }
    }
	
	/// <summary>
	/// Returns -1 and a null path when there is no cover-flow or no selected item.
	/// </summary>
	protected int getCoverFlowContext(out string iconPath)
	{
		int itemId = -1;
		iconPath = null;
		if (mCoverFlow != null)
		{
			Hashtable hashtable = (Hashtable)mCoverFlow.SelectItemData;
			if (hashtable != null)
			{
				itemId = (int)hashtable["Id"];
				iconPath = (string)hashtable["Image"];
			}
		}
		return itemId;
	}
	
	protected int getCoverFlowItemId()
	{
		int itemId = -1;
		if (mCoverFlow != null)
		{
			Hashtable hashtable = (Hashtable)mCoverFlow.SelectItemData;
			if (hashtable != null)
			{
				itemId = (int)hashtable["Id"];
			}
		}
		return itemId;
	}
	
	protected int onCoverFlowSelectedItem()
	{
		Sound.PlaySe(ItemConstants.SE_ITEM_SELECTED);
		return getCoverFlowItemId();
	}
	
	public static bool queryActiveItemTabPanelChild(UIPanelManager panelManager)
	{
		// GetComponentsInChildren without includeInactive counts only active sub-panels, so the
		// result tells whether a child screen is currently shown.
		ItemTabPanelChild[] itemTabPanelChild = panelManager.gameObject.GetComponentsInChildren<ItemTabPanelChild>();
		return itemTabPanelChild.Length > 0;
	}

	/// <summary>
	/// Coroutine that hides the first child named "Layout", waits one frame, and then opens the
	/// child screens for itemId. The item must be a key in mItemList, or the indexer throws.
	/// </summary>
	protected IEnumerator forceSelectItem(int itemId)
	{
		Transform[] trans = GetComponent<UIPanel>().gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform tran in trans)
		{
			if(tran.name.Equals("Layout"))
			{
				GameStateManager.DeactivateChildren(tran.gameObject, false);
				tran.gameObject.SetActiveRecursively(false);
				break;
			}
		}
		yield return 0;
		ItemData itemData = ItemDataManager.Get(itemId);
		mItemTabPanelChildActivator.activate(this, itemData, mItemList[itemData], false);
	}
	
    /// <summary>
    /// 他アイテムを直接指定する
    /// </summary>
    /// <param name="specifiedItemId">指定IDを格納する変数</param>
    public void setSpecifiedItemId(int specifiedItemId)
    {
	    mSpecifiedItemId = specifiedItemId;
    }
    
    /// <summary>
    /// 設定された他アイテムIDを取得する
    /// </summary>
    /// <returns>指定アイテムID</returns>
    public int getSpecifiedItemId()
    {
        return mSpecifiedItemId;
    }
    
    /// <summary>
    /// 前のシーンを設定する
    /// </summary>
    /// <param name="scene">戻るシーン</param>
    public void setPrevScene(GameScene scene)
    {
	    mPrevSecne = scene;
    }
    
    /// <summary>
    /// 前のシーンを取得する
    /// </summary>
    /// <returns>戻るシーン</returns>
    public GameScene getPrevScene()
    {
        return mPrevSecne;
    }
	
	public void sendSeveUser(UserData userData, OnMessageCompletedCallback callback)
	{
		mMessageOnCompletedCallback = callback;
		MessageSaveUser message = new MessageSaveUser(new Message.Callback(callbackSeveUser), userData, null);
		message.Send();
	}
	
    /// <summary>
    /// Reports success or failure to the stored callback, and returns true only on success.
    /// </summary>
    bool callbackSeveUser(Message message)
    {
        if(message.Command == Command.SaveUser)
        {
			if (message.IsSuccess)
			{
				mMessageOnCompletedCallback(true);
			    return true;
			}
			else
			{
				mMessageOnCompletedCallback(false);
			}
        }
		return false;
    }
	
	public void sendUseItem(int itemId, OnMessageCompletedCallback callback)
	{
		mMessageOnCompletedCallback = callback;
		MessageUseItem message = new MessageUseItem(new Message.Callback(callbackUseItem), itemId);
		message.Send();
	}
	
    /// <summary>
    /// On success, the returned user data replaces the global copy before the callback runs. On
    /// failure, the callback is not invoked.
    /// </summary>
    bool callbackUseItem(Message message)
    {
        if(message.Command == Command.UseItem)
        {
			MessageUseItem messageUseItem = (MessageUseItem)message;
            if (message.IsSuccess)
            {
                UserData userData = messageUseItem.UserData;
                GameStateManager.UserData.UpdateData(userData);
                mMessageOnCompletedCallback(message.IsSuccess);
			    return true;
			}
        }
		return false;
    }
	
	public void sendSellItem(MessageSellItem.ItemType type, int itemId, OnMessageCompletedCallback callback)
	{
		mMessageOnCompletedCallback = callback;
		MessageSellItem message = new MessageSellItem(new Message.Callback(callbackSellItem), type, itemId);
		message.Send();
	}
	
	bool callbackSellItem(Message message)
	{
        // The callback is invoked only on a successful sell.
        if(message.Command == Command.SellItem && message.IsSuccess)
		{
			mMessageOnCompletedCallback(message.IsSuccess);
			return true;
		}
		return false;
	}

    /// <summary>
    /// Looks up the localized format string for textId and fills its {0} placeholder with arg.
    /// </summary>
    public static string getFormatedText<T>(string textId, T arg)
    {
        string formatText = TextDataManager.Change(textId);
        return string.Format(formatText, arg);
    }
}
