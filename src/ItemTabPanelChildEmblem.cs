/*
 * Coordinates the emblem item screens: the detail view leads to a sale confirmation, OK moves on
 * to the sale result, and cancel returns to the detail view. It acts as the listener for all three
 * screens, and each transition reopens a screen with the item and count stored by activate.
 */
using UnityEngine;
using DataBase;

public class ItemTabPanelChildEmblem : ItemTabPanelChildActivator, ItemTabPanelChildEmblemDetail.OnClickListener,  ItemTabPanelChildEmblemSaleConfirm.OnClickListener, ItemTabPanelChild.OnClickListenerBase
{
	public ItemTabPanelChild mItemTabPanelChildEmblemDetail;
	public ItemTabPanelChild mItemTabPanelChildEmblemSaleConfirm;
	public ItemTabPanelChild mItemTabPanelChildEmblemSaleResult;
	
	public override void initialize(UIPanelManager panelManager)
	{
		mItemTabPanelChildEmblemDetail.initialize(panelManager, this);
		mItemTabPanelChildEmblemSaleConfirm.initialize(panelManager, this);
		mItemTabPanelChildEmblemSaleResult.initialize(panelManager, this);
	}
	
    public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
    {
        base.activate(parent, itemData, count, skip);
        mItemTabPanelChildEmblemDetail.activate(parent, itemData, count, skip);
        // The parent is reactivated first, because a child cannot show while its parent is
        // inactive.
        if (!gameObject.transform.parent.gameObject.activeSelf)
        {
            gameObject.transform.parent.gameObject.SetActive(true);
        }
        gameObject.SetActive(true);
    }
	
	public void onCLickSale(ItemTabPanelChild itemTabPanelChild)
	{
		// The stored item must be ItemData, or this cast fails.
		mItemTabPanelChildEmblemSaleConfirm.activate(mParent, (ItemData)mCurrentItemData, mCurrentCount, false);
	}
	
	public void onCLickSaleOK(ItemTabPanelChild itemTabPanelChild)
	{
		mItemTabPanelChildEmblemSaleResult.activate(mParent, (ItemData)mCurrentItemData, mCurrentCount, false);
	}
	
	public void onCLickSaleCancel(ItemTabPanelChild itemTabPanelChild)
	{
		mItemTabPanelChildEmblemDetail.activate(mParent, (ItemData)mCurrentItemData, mCurrentCount, false);
	}
}
