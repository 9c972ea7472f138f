/*
 * Coordinates the avatar item screens: the detail view leads to a sale confirmation, OK moves on
 * to the sale result, and cancel returns to the detail view. It registers itself as the listener
 * for the detail and confirm screens, and the result screen gets no listener. Every transition
 * reopens a screen with the item and count stored by activate.
 */
using UnityEngine;
using DataBase;

public class ItemTabPanelChildAvatar : ItemTabPanelChildActivator, ItemTabPanelChildAvatarDetail.OnClickListener, ItemTabPanelChildAvatarSaleConfirm.OnClickListener, ItemTabPanelChild.OnClickListenerBase
{
    public ItemTabPanelChild mItemTabPanelChildAvatarDetail;
    public ItemTabPanelChild mItemTabPanelChildAvatarSaleConfirm;
    public ItemTabPanelChild mItemTabPanelChildAvatarSaleResult;
    public void OnDestroy()
    {
        // Clears the avatar preview held statically by the detail screen when this coordinator is
        // destroyed.
        ItemTabPanelChildAvatarDetail.cleanupAvatar();
    }
    public override void initialize(UIPanelManager panelManager)
    {
        mItemTabPanelChildAvatarDetail.initialize(panelManager, this);
        mItemTabPanelChildAvatarSaleConfirm.initialize(panelManager, this);
        mItemTabPanelChildAvatarSaleResult.initialize(panelManager, null);
    }

    public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
    {
        base.activate(parent, itemData, count, skip);
        // The previous avatar preview is cleared before the detail screen builds a new one.
        ItemTabPanelChildAvatarDetail.cleanupAvatar();
        mItemTabPanelChildAvatarDetail.activate(parent, itemData, count, skip);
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
        mItemTabPanelChildAvatarSaleConfirm.activate(mParent, (ItemData)mCurrentItemData, mCurrentCount, false);
    }

    public void onCLickSaleOK(ItemTabPanelChild itemTabPanelChild)
    {
        mItemTabPanelChildAvatarSaleResult.activate(mParent, (ItemData)mCurrentItemData, mCurrentCount, false);
    }

    public void onCLickSaleCancel(ItemTabPanelChild itemTabPanelChild)
    {
        mItemTabPanelChildAvatarDetail.activate(mParent, (ItemData)mCurrentItemData, mCurrentCount, false);
    }
}
