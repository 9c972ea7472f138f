/*
 * Confirmation panel for selling one emblem item. It reparents the image preview stored by
 * ItemTabPanelChildEmblemDetail, fills in the name, the description, the counts before and after
 * the sale and both prices, and sends the sell request on OK. Closing the sold dialog then updates
 * club money, the parent emblem tab, the item stack and the listener.
 */
using System;
using UnityEngine;
using DataBase;
using Network;

public class ItemTabPanelChildEmblemSaleConfirm : ItemTabPanelChild
{
	public interface OnClickListener : ItemTabPanelChild.OnClickListenerBase
	{
		void onCLickSaleOK(ItemTabPanelChild itemTabPanelChild);
		void onCLickSaleCancel(ItemTabPanelChild itemTabPanelChild);
	}

	public Label mItemName;
	public Label mItemDesc;
	public Label mItemCount;
	public Label[] mItemPrices = new Label[2];
	
	public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
	{
		if(mPanelManager == null) return;

		base.activate(parent, itemData, count, skip);
		
		mPanelManager.BringIn(GetComponent<UIPanel>());

		setup(itemData);
	}
	
	private void setup(ItemData itemData)
	{
		// ItemTabPanelChildEmblemDetail's setup must have run first, because the preview comes
		// from its static field.
		GameObject imagePrieview = ItemTabPanelChildEmblemDetail.getImagePreview();
		
		imagePrieview.transform.parent = this.GetComponent<UIPanel>().transform;
		GameStateManager.DeactivateChildren(imagePrieview, true);
		imagePrieview.SetActiveRecursively(true);

		this.mItemName.Text = itemData.name;
		this.mItemDesc.Text = itemData.description;
		// The count label shows the held count and the count after selling one. Example: 3 held
		// shows 3 and 2.
		this.mItemCount.Text = String.Format(TextDataManager.Change(ItemConstants.ITEM_LABEL_CHANGED_COUNT), mCurrentCount, mCurrentCount - 1);
		this.mItemPrices[0].Text = TextDataManager.Change("C_ITEM_LABEL_SALE_PRICE") + itemData.sell_price.ToString();
		this.mItemPrices[1].Text = TextDataManager.Change("C_ITEM_LABEL_SALE_CLUB_MONEY") + getClubMoney(itemData.sell_price).ToString();
	}
	
	public void onCLickSaleOK()
	{

		ItemData itemData = (ItemData)mCurrentItemData;

		mParent.sendSellItem(MessageSellItem.ItemType.ITEM, itemData.id, delegate(bool isSuccess) {
			string str = ItemTabPanel.getFormatedText(ItemConstants.ITEM_MESSAGE_SOLD_OK , itemData.name);
			DialogManager dialogManager = DialogManager.Instance;
			dialogManager.CallAppliDialog(str,
			                              SystemDialog.AppearanceType.Infomation,
			                              SystemDialog.ButtonType.Ok,
			                              delegate(Dialog dialog, int result) {
				// Runs only after the player closes the dialog. Each sale removes one item from
				// the parent list and one from the stack, then tells the listener.
				setClubMoney(itemData.sell_price);
				ItemTabPanelEmblem parent = (ItemTabPanelEmblem)mParent;
				parent.deleteItem(itemData, 1);
				GameStateManager.DecItemStack(itemData.id, 1);
				if(mOnClickListener != null) {
					((ItemTabPanelChildEmblemSaleConfirm.OnClickListener)mOnClickListener).onCLickSaleOK(this);
				}
			} , 0f, -1);
		});
		
	}
	
	public void onCLickSaleCancel()
	{
		if(mOnClickListener != null) {
			((ItemTabPanelChildEmblemSaleConfirm.OnClickListener)mOnClickListener).onCLickSaleCancel(this);
		}
	}
}
