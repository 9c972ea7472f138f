/*
 * Shows the result of an emblem sale. activate brings the panel in; setup then moves the shared
 * image preview under this panel, turns it on again, and fills the name, description, owned-count
 * and club-money labels. Exit goes to the previous scene when the parent has a specified item id,
 * otherwise back to the parent tab.
 */
using UnityEngine;

public class ItemTabPanelChildEmblemSaleResult : ItemTabPanelChild
{
	public Label mItemName;
	public Label mItemDesc;
	public Label mItemCount;
	public Label mClubMoney;
	
	public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
	{
		if(mPanelManager == null) return;

		base.activate(parent, itemData, count, skip);
		
		mPanelManager.BringIn(GetComponent<UIPanel>());

		setup(itemData);
	}
	
	private void setup(ItemData itemData)
	{
		GameObject imagePrieview = ItemTabPanelChildEmblemDetail.getImagePreview();

		imagePrieview.transform.parent = this.GetComponent<UIPanel>().transform;
		GameStateManager.DeactivateChildren(imagePrieview, true);
		imagePrieview.SetActiveRecursively(true);

		this.mItemName.Text = itemData.name;
		this.mItemDesc.Text = itemData.description;
		// The count shown is one less than mCurrentCount: a current count of 5 is shown as 4.
		this.mItemCount.Text = ItemTabPanel.getFormatedText(ItemConstants.ITEM_LABEL_OWNED_COUNT, (mCurrentCount - 1));
		this.mClubMoney.Text = TextDataManager.Change("C_ITEM_LABEL_CLUB_MONEY") + getClubMoney(0).ToString();
	}
	
	public void onCLickSaleExit()
	{
		// A specified id above zero means a scene change rather than a return to the item tab.
		if (mParent.getSpecifiedItemId () > 0) {
				GameStateManager.GotoPrevScene ();
		} else {
				mParent.backFromChild (0);
		}
	}
}
