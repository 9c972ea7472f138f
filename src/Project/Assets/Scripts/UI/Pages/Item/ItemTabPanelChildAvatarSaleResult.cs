/*
 * Shows the result of an avatar sale. activate brings the panel in; setup then moves the shared
 * avatar preview under this panel, turns it on again, animates it, and fills the name, description
 * and club-money labels. Exit goes to the previous scene when the parent has a specified item id,
 * otherwise back to the parent tab.
 */
using UnityEngine;

public class ItemTabPanelChildAvatarSaleResult : ItemTabPanelChild
{
	public Label mItemName;
	public Label mItemDesc;
	public Label mClubMoney;
	
	public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
	{
		// Without a panel manager it returns before base.activate, so nothing is set up.
		if(mPanelManager == null) return;

		base.activate(parent, itemData, count, skip);
		
		mPanelManager.BringIn(GetComponent<UIPanel>());

		setup(itemData);
	}
	
	private void setup(ItemData itemData)
	{
		GameObject avatarPrieview = ItemTabPanelChildAvatarDetail.getAvatarPreview();

		avatarPrieview.transform.parent = this.GetComponent<UIPanel>().transform;
		GameStateManager.DeactivateChildren(avatarPrieview, true);
		avatarPrieview.SetActiveRecursively(true);

		ItemTabPanelChildAvatarDetail.animateAvatar(avatarPrieview);

		this.mItemName.Text = itemData.name;
		this.mItemDesc.Text = itemData.description;
		this.mClubMoney.Text = TextDataManager.Change("C_ITEM_LABEL_CLUB_MONEY") + getClubMoney(0).ToString();
	}
	
	public void onCLickSaleExit()
	{
		if (mParent.getSpecifiedItemId () > 0) {
				GameStateManager.GotoPrevScene ();
		} else {
				mParent.backFromChild (0);
		}
	}
}
