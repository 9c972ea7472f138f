/*
 * Present detail screen shared by the item, emblem, avatar and player children. Activation
 * forwards to the detail child, shows both objects and attaches a send button and a label with the
 * friend's name and price. onCLickOk resolves the id, type and name of the current data. A
 * footballer needs a Yes on a club-money confirmation and a local money check; a plain item is
 * sent at once. SendGifStart sends MessageSendGift to PresentScene.FriendId and, on success,
 * updates game state and the parent list and shows a done dialog that returns to the parent.
 */
using System;
using Network;
using UnityEngine;

public class PresentTabPanelChildCommon : ItemTabPanelChildActivator
{
  public ItemTabPanelChild mItemTabPanelChildDetail;
  public GameObject mAttachButton;
  public GameObject mAttachButtonTo;
  public GameObject mAttachButtonPos;
  public GameObject mAttachText;
  public GameObject mAttachTextTo;
  public GameObject mAttachTextPos;
  /// <summary>
  /// Local copy of game_point, taken by getUserData on each OK click; checkClubMoney reads it and
  /// deducts from it, not from game state.
  /// </summary>
  private long mClubMoney;

  public override void initialize(UIPanelManager panelManager)
  {
    this.mItemTabPanelChildDetail.initialize(panelManager, (ItemTabPanelChild.CallbackTabChild) null);
  }

  public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
  {
    base.activate(parent, itemData, count, skip);
    this.mItemTabPanelChildDetail.activate(parent, itemData, count, skip);
    parent.gameObject.SetActive(true);
    this.gameObject.SetActive(true);
    // attach runs after the parent and this object are active, so the attached button and text
    // appear with them.
    this.attach();
  }

  public override void activate(ItemTabPanel parent, CommonFootballerData itemData, int count, bool skip = false)
  {
    base.activate(parent, itemData, count, skip);
    this.mItemTabPanelChildDetail.activate(parent, itemData, count, skip);
    parent.gameObject.SetActive(true);
    this.gameObject.SetActive(true);
    this.attach();
  }

  private void Update()
  {
    // Moves the pending label into place, and hides the detail's own OK/Cancel buttons on every
    // frame, even if the detail shows them again.
    PresentTabPanelChildAttacher.Update();
    ItemTabPanelChildItemDetail component = this.mItemTabPanelChildDetail.GetComponent<ItemTabPanelChildItemDetail>();
    if (!((UnityEngine.Object) component != (UnityEngine.Object) null))
      return;
    component.mButtonOkCancel.SetActive(false);
  }

  private void attach()
  {
    // Stays NONE for data that is not a footballer, so GetPrice returns 0 and the label shows a
    // price of 0.
    MessageSellItem.ItemType type = MessageSellItem.ItemType.NONE;
    PresentTabPanelChildAttacher.attachButton(this.mAttachButton, this.mAttachButtonTo, (MonoBehaviour) this);
    if ((UnityEngine.Object) this.mAttachButtonPos != (UnityEngine.Object) null)
      this.mAttachButton.transform.position = this.mAttachButtonPos.transform.position;
    if (this.mCurrentItemData.GetType() == typeof (PcFootballerData))
      type = MessageSellItem.ItemType.PC_FOOTBALLER;
    else if (this.mCurrentItemData.GetType() == typeof (BarcodeFootballerData))
      type = MessageSellItem.ItemType.BC_FOOTBALLER;
    int price = this.GetPrice(type);
    string friendName = PresentScene.FriendName;
    // The localized format gets the friend's name as argument 0 and the price as argument 1.
    string format = string.Format(TextDataManager.Change(ItemConstants.ITEM_LABEL_PRESENT_TO), (object) friendName, (object) price);
    PresentTabPanelChildAttacher.attachText(this.mAttachText, this.mAttachTextTo, format);
    if (!((UnityEngine.Object) this.mAttachTextPos != (UnityEngine.Object) null))
      return;
    this.mAttachText.transform.position = this.mAttachTextPos.transform.position;
  }

  public void onCLickOk()
  {
    // Refreshes the money snapshot before any check.
    this.getUserData();
    int id;
    MessageSellItem.ItemType type;
    string itemName;
    // Compares exact types; any data that is neither ItemData nor PcFootballerData is cast to
    // BarcodeFootballerData.
    if (this.mCurrentItemData.GetType() == typeof (ItemData))
    {
      ItemData currentItemData = (ItemData) this.mCurrentItemData;
      id = currentItemData.id;
      type = MessageSellItem.ItemType.ITEM;
      itemName = currentItemData.name;
    }
    else if (this.mCurrentItemData.GetType() == typeof (PcFootballerData))
    {
      PcFootballerData currentItemData = (PcFootballerData) this.mCurrentItemData;
      id = currentItemData.id;
      type = MessageSellItem.ItemType.PC_FOOTBALLER;
      itemName = currentItemData.name;
    }
    else
    {
      BarcodeFootballerData currentItemData = (BarcodeFootballerData) this.mCurrentItemData;
      id = currentItemData.id;
      type = MessageSellItem.ItemType.BC_FOOTBALLER;
      itemName = currentItemData.name;
    }
    // Looks up the cost from the send-cost table by source number and rarity, as GetPrice does; a
    // missing row leaves the cost at 0.
    int cost = this.GetPrice(type);
    if (type == MessageSellItem.ItemType.PC_FOOTBALLER)
    {
      PcFootballerData currentItemData = (PcFootballerData) this.mCurrentItemData;
      FootballersPresentCostData footballersPresentCostData = FootballersPresentCostDataManager.Get(1, currentItemData.rarity_id);
      if (footballersPresentCostData != null)
        cost = footballersPresentCostData.send_cost;
    }
    else if (type == MessageSellItem.ItemType.BC_FOOTBALLER)
    {
      BarcodeFootballerData currentItemData = (BarcodeFootballerData) this.mCurrentItemData;
      FootballersPresentCostData footballersPresentCostData = FootballersPresentCostDataManager.Get(2, currentItemData.rarity_id);
      if (footballersPresentCostData != null)
        cost = footballersPresentCostData.send_cost;
    }
    // Footballers need a confirmation; plain items skip it.
    if (type != MessageSellItem.ItemType.ITEM)
    {
      string message = string.Format(TextDataManager.Change("C_PRESENT_MESSAGE_CONFIRM_CLUB_MONEY"), (object) cost);
      DialogManager dialogManager = DialogManager.Instance;
      dialogManager.CallAppliDialog(message, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, (Dialog.Callback) ((dialog, result) =>
      {
        // Only result 1 is taken as Yes; any other result cancels.
        if (result != 1)
          return;
        // Checks without paying first. With 500 money and a cost of 300 it passes, and the next
        // step leaves 200 locally; with a cost of 600 a warning is shown and nothing is sent.
        if (!this.checkClubMoney(cost, false))
        {
          dialogManager.CallAppliDialog(TextDataManager.Change("C_PRESENT_MESSAGE_LESS_CLUB_MONEY"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (Dialog.Callback) null);
        }
        else
        {
          this.checkClubMoney(cost, true);
          this.SendGifStart(id, type, itemName);
        }
      }));
    }
    else
      this.SendGifStart(id, type, itemName);
  }

  /// <summary>
  /// Returns 0 for ITEM or NONE, or when no cost row exists for the rarity.
  /// </summary>
  public int GetPrice(MessageSellItem.ItemType type)
  {
    int num = 0;
    if (type == MessageSellItem.ItemType.PC_FOOTBALLER)
    {
      PcFootballerData currentItemData = (PcFootballerData) this.mCurrentItemData;
      FootballersPresentCostData footballersPresentCostData = FootballersPresentCostDataManager.Get(1, currentItemData.rarity_id);
      if (footballersPresentCostData != null)
        num = footballersPresentCostData.send_cost;
    }
    else if (type == MessageSellItem.ItemType.BC_FOOTBALLER)
    {
      BarcodeFootballerData currentItemData = (BarcodeFootballerData) this.mCurrentItemData;
      FootballersPresentCostData footballersPresentCostData = FootballersPresentCostDataManager.Get(2, currentItemData.rarity_id);
      if (footballersPresentCostData != null)
        num = footballersPresentCostData.send_cost;
    }
    return num;
  }

  public void SendGifStart(int id, MessageSellItem.ItemType type, string name)
  {
    new MessageSendGift((Network.Message.Callback) (message =>
    {
      // Returns false for other commands and for failures other than the two blacklist codes,
      // which get a warning and return true.
      if (message.Command != Network.Command.SendGift)
        return false;
      if (message.IsSuccess)
      {
        string doneMessage = string.Format(TextDataManager.Change(ItemConstants.ITEM_MESSAGE_PRESENT_DONE), (object) name, (object) PresentScene.FriendName);
        this.showCompletedDialog(doneMessage);
        // Items lose one from their stack. Barcode footballers are removed from the barcode data
        // by id, then every footballer triggers a team refresh.
        if (this.mCurrentItemData.GetType() == typeof (ItemData))
        {
          ItemData currentItemData = (ItemData) this.mCurrentItemData;
          GameStateManager.DecItemStack(currentItemData.id, 1);
          // One unit is removed from the parent, so deleteItem drops the entry once its count
          // reaches zero.
          this.mParent.deleteItem(this.mCurrentItemData, 1);
        }
        else
        {
          if (this.mCurrentItemData.GetType() == typeof (BarcodeFootballerData))
            GameStateManager.BarcodeFootballerData.Value.Remove(((BarcodeFootballerData) this.mCurrentItemData).id);
          this.updateUserTeam();
          this.mParent.deleteItem(this.mCurrentItemData, 1);
        }
        MessageSendGift successMessage = (MessageSendGift) message;
        // The server's game_point overwrites the value in game state.
        this.updateUserData(successMessage.UserData);
        return true;
      }
      MessageSendGift failedMessage = (MessageSendGift) message;
      if (failedMessage.StatusCode != Network.StatusCode.PRESENT_BLACKLIST_USER_FROM && failedMessage.StatusCode != Network.StatusCode.PRESENT_BLACKLIST_USER_TO)
        return false;
      string textId = string.Empty;
      if (failedMessage.StatusCode == Network.StatusCode.PRESENT_BLACKLIST_USER_FROM)
        textId = "C_BLACK_LIST_PRESENT_USER_FROM";
      if (failedMessage.StatusCode == Network.StatusCode.PRESENT_BLACKLIST_USER_TO)
        textId = "C_BLACK_LIST_PRESENT_USER_TO";
      DialogManager.Instance.CallAppliDialog(TextDataManager.Change(textId), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (Dialog.Callback) ((dialog, result) => { }));
      return true;
    }), PresentScene.FriendId, id, type).Send();
  }

  private void getUserData()
  {
    // With no user data, money is 0, so any positive cost fails the check.
    UserData userData = GameStateManager.UserData.Value;
    if (userData != null)
      this.mClubMoney = userData.game_point;
    else
      this.mClubMoney = 0L;
  }

  public void updateUserData(UserData _user)
  {
    UserData userData = GameStateManager.UserData.Value;
    if (userData == null)
      return;
    // Only game_point is copied from the reply.
    userData.game_point = _user.game_point;
  }

  public bool checkClubMoney(int cost, bool _pay)
  {
    // Equal is enough: 300 money passes a cost of 300.
    if (this.mClubMoney < (long) cost)
      return false;
    if (_pay)
      this.mClubMoney -= (long) cost;
    return true;
  }

  public void updateUserTeam()
  {
    // Sends without an error-dialog callback; on success it replaces the team and owned
    // footballers in game state.
    new MessageGetUserTeam((Network.Message.Callback) (message =>
    {
      if (!message.IsSuccess)
        return false;
      MessageGetUserTeam messageGetUserTeam = (MessageGetUserTeam) message;
      GameStateManager.TeamData.UpdateData(messageGetUserTeam.TeamData);
      GameStateManager.OwnedFootballerData.UpdateData(messageGetUserTeam.OwnedFootballers);
      return true;
    }), (Network.Message.CallbackErrorDialog) null).Send();
  }

  public void onCLickCancel()
  {
    this.mParent.backFromChild(0);
  }

  private void showCompletedDialog(string message)
  {
    DialogManager instance = DialogManager.Instance;
    // Closing the done dialog, with any button, returns to the parent list.
    instance.CallAppliDialog(message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, (Dialog.Callback) ((dialog, result) => this.mParent.backFromChild(0)));
  }
}
