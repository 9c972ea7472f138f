/*
 * Detail panel for an emblem item. It shows the item's image from the item asset bundle, the
 * emblem's name and description, and one of three button sets. From there the player can set the
 * emblem on the user or go to the sale flow. The preview object is kept in a static field so
 * ItemTabPanelChildEmblemSaleConfirm can reparent the same image. onCLickOk saves the new emblem
 * id and puts the old id back if the save fails.
 */
using System;
using UnityEngine;

public class ItemTabPanelChildEmblemDetail : ItemTabPanelChild
{
	public interface OnClickListener : ItemTabPanelChild.OnClickListenerBase
	{
		void onCLickSale(ItemTabPanelChild itemTabPanelChild);
	}

	public GameObject mImagePreview;
	public UnityEngine.Renderer mPreviewRenderer;
	public Label mItemName;
	public Label mItemDesc;

	public GameObject mButtonOkCancel;
	public GameObject mButtonOkCancelSale;
	public GameObject mButtonCancel;

	/// <summary>
	/// Static so ItemTabPanelChildEmblemSaleConfirm can get the same image object through
	/// getImagePreview. setup sets it, and initialize and cleanupImagePreview clear it.
	/// </summary>
	public static GameObject sImagePreview = null;

	public override void initialize(UIPanelManager panelManager, ItemTabPanelChild.OnClickListenerBase onClickListener)
	{
		base.initialize(panelManager, onClickListener);
		sImagePreview = null;
	}
	
	public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
	{
		if(mPanelManager == null) return;
		
		base.activate(parent, itemData, count, skip);
		
		mPanelManager.BringIn(GetComponent<UIPanel>());

		setup(itemData);
	}
	
	private void setup(ItemData itemData)
	{
		this.mImagePreview.transform.parent = this.GetComponent<UIPanel>().transform;
		GameStateManager.DeactivateChildren(this.mImagePreview, true);
		this.mImagePreview.SetActiveRecursively(true);
		string image_id = itemData.image_id;
		// The texture is loaded only when the cached item bundle exists. The cache entry is
		// released right after loading.
		AssetBundle resource = ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.ITEM.GetLabel()).bundle;
		if(resource != null)
		{
			this.mPreviewRenderer.material.mainTexture = resource.Load(image_id) as Texture2D;
			ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.ITEM.GetLabel());
		}

		sImagePreview = mImagePreview;

		//build text
		string desc;
		string name;
		// Name and description come from the emblem master data linked to the item, not from the
		// item record shown by the caller.
		getNameAndDesc(itemData.id, out name, out desc);

		this.mItemName.Text = name;
		this.mItemDesc.Text = desc;
		
		GameObject buttonRoot;
		// Items in these three categories get only the cancel button. Other items get the sale set
		// when IsEnblemCanSale allows it, and the OK/cancel set otherwise.
		if (itemData.category_id == ItemCategoryId.FOR_EXTEND_FOOTBALLER_LEVEL_LIMIT ||
		   	itemData.category_id == ItemCategoryId.GACHA_CAMPAIGN ||
			itemData.category_id == ItemCategoryId.ITEM_GACHA_CAMPAIGN
			) {
			GameStateManager.DeactivateChildren(mButtonOkCancel, false);
			mButtonOkCancel.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren(mButtonOkCancelSale, false);
			mButtonOkCancelSale.SetActiveRecursively(false);
			buttonRoot = mButtonCancel;
		}
		else if (IsEnblemCanSale(itemData))
		{
			GameStateManager.DeactivateChildren(mButtonOkCancel, false);
			mButtonOkCancel.SetActiveRecursively(false);
			if(mButtonCancel != null){
				GameStateManager.DeactivateChildren(mButtonCancel, false);
				mButtonCancel.SetActiveRecursively(false);
			}
			
			buttonRoot = mButtonOkCancelSale;
		}
		else
		{
			if(mButtonCancel != null){
				GameStateManager.DeactivateChildren(mButtonCancel, false);
				mButtonCancel.SetActiveRecursively(false);
			}
			GameStateManager.DeactivateChildren(mButtonOkCancelSale, false);
			mButtonOkCancelSale.SetActiveRecursively(false);
			
			buttonRoot = mButtonOkCancel;
		}

		if (mParent.getSpecifiedItemId () > 0 && mButtonOkCancel != null) {
			ItemTabPanelChild.changeButtonLabel(buttonRoot);
			}
	}

	/// <summary>
	/// A sale is refused when the item can't be sold. It is also refused when the item is the
	/// emblem currently set on the user and at most one is held. Example: the current emblem with a
	/// count of 2 can be sold; with a count of 1 it can't.
	/// </summary>
	private bool IsEnblemCanSale(ItemData itemData)
	{
		if(itemData.can_sell == 0)
		{
			return false;
		}
		
		UserData userData = GameStateManager.UserData.Value;
		EmblemData emblemData = EmblemDataManager.Get(userData.emblem_id);

		Debug.Log(userData.emblem_id + ":" + emblemData.item_id + ":" + itemData.id  + ":" + mCurrentCount);

		if(userData != null && emblemData.item_id == itemData.id && mCurrentCount <= 1)
		{
			return false;
		}

		return true;
	}

	public void onCLickOk()
	{
		EmblemData emblemData = this.getEmblemData((ItemData)mCurrentItemData);
		UserData userData = GameStateManager.UserData.Value;
		// A save is sent only when the chosen emblem differs from the current one. Choosing the
		// current emblem just returns to the parent list.
		if(userData != null && userData.emblem_id != emblemData.id)
		{
			int old_id = userData.emblem_id;
			// The live user data is changed before sending, so the request carries the new id. If
			// the save fails, the callback puts old_id back.
			userData.emblem_id = emblemData.id;

			mParent.sendSeveUser(userData, delegate(bool isSuccess) {
				if(!isSuccess) {
					userData.emblem_id = old_id;
					return;
				}
				
				if (mParent.getSpecifiedItemId () > 0) {
						GameStateManager.GotoPrevScene ();
				} else {
						mParent.backFromChild (0);
				}
			});
		}
		else {
			mParent.backFromChild(0);
		}
	}

	public void onCLickCancel()
	{
		if (mParent.getSpecifiedItemId () > 0) {
				GameStateManager.GotoPrevScene ();
		} else {
				mParent.backFromChild (0);
		}
	}

	public void onCLickSale()
	{
		Debug.LogError(mOnClickListener == null);
		if(mOnClickListener != null) {
			((ItemTabPanelChildEmblemDetail.OnClickListener)mOnClickListener).onCLickSale(this);
		}
	}

	public static GameObject getImagePreview()
	{
		return sImagePreview;
	}

	public static void cleanupImagePreview()
	{
		sImagePreview = null;
	}

	private EmblemData getEmblemData(ItemData itemData)
	{
		return EmblemDataManager.GetData(itemData);
	}

	private void getNameAndDesc(int itemId, out string name, out string desc)
	{
		ItemData itemData = ItemDataManager.Get(itemId);
		EmblemData emblemData = getEmblemData(itemData);
		name = emblemData.name;
		desc = emblemData.description;
	}

}
