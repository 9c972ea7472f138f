/*
 * Coordinates the general item screens. From the detail view, OK opens the use result, while sale
 * leads to a confirmation and then a sale result, and cancel returns to the detail view. It
 * listens to the detail and sale-confirm screens, and the two result screens get no listener. A
 * static image preview owned by the detail screen is cleared on destroy and before each new detail
 * view.
 */
using UnityEngine;
using DataBase;

public class ItemTabPanelChildItem : ItemTabPanelChildActivator, ItemTabPanelChildItemDetail.OnClickListener, ItemTabPanelChildItemSaleConfirm.OnClickListener, ItemTabPanelChild.OnClickListenerBase
{
	public ItemTabPanelChild mItemTabPanelChildItemDetail;
	public ItemTabPanelChild mItemTabPanelChildItemResult;
	public ItemTabPanelChild mItemTabPanelChildItemSaleConfirm;
	public ItemTabPanelChild mItemTabPanelChildItemSaleResult;
	
    public void OnDestroy()
    {
        ItemTabPanelChildItemDetail.cleanupImagePreview();
    }
	public override void initialize(UIPanelManager panelManager)
	{
		mItemTabPanelChildItemDetail.initialize(panelManager, this);
		mItemTabPanelChildItemResult.initialize(panelManager, null);
		mItemTabPanelChildItemSaleConfirm.initialize(panelManager, this);
		mItemTabPanelChildItemSaleResult.initialize(panelManager, null);
	}
	
    public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
    {
        base.activate(parent, itemData, count, skip);
        // The old preview is cleared before the detail screen shows the new item.
        ItemTabPanelChildItemDetail.cleanupImagePreview();
        mItemTabPanelChildItemDetail.activate(parent, itemData, count, skip);
        // The parent is reactivated first, because a child cannot show while its parent is
        // inactive.
        if (!gameObject.transform.parent.gameObject.activeSelf)
        {
            gameObject.transform.parent.gameObject.SetActive(true);
        }
        gameObject.SetActive(true);
    }
	
	public void onCLickOk(ItemTabPanelChild itemTabPanelChild)
	{
		// Reuses the item and count stored by activate, which must be ItemData for the cast to
		// work.
		mItemTabPanelChildItemResult.activate(mParent, (ItemData)mCurrentItemData, mCurrentCount, false);
	}
	
	public void onCLickSale(ItemTabPanelChild itemTabPanelChild)
	{
		mItemTabPanelChildItemSaleConfirm.activate(mParent, (ItemData)mCurrentItemData, mCurrentCount, false);
	}
	
	public void onCLickSaleOK(ItemTabPanelChild itemTabPanelChild)
	{
		mItemTabPanelChildItemSaleResult.activate(mParent, (ItemData)mCurrentItemData, mCurrentCount, false);
	}
	
	public void onCLickSaleCancel(ItemTabPanelChild itemTabPanelChild)
	{
		mItemTabPanelChildItemDetail.activate(mParent, (ItemData)mCurrentItemData, mCurrentCount, false);
	}
}
