/*
 * Shows the footballers that can be picked from an item list, as a paged scroll list and a cover
 * flow. When the panel activates, it matches each owned footballer from game state against the
 * footballer keys of the item list, comparing field by field. It passes the matches to a
 * filter-and-sort helper, which owns paging, sorting and filtering for the scroll list. The cover
 * flow is built from the same item list, and mPlayerList keeps its entries in creation order so a
 * cover-flow index maps back to a footballer. Picking either view opens the child activator with
 * that footballer and its count from mItemList.
 */
using System.Collections.Generic;
using DataBase;
using Network;
using UnityEngine;

public class ItemTabPanelPlayer : ItemTabPanel
{
  public UIScrollList playerList;
  /// <summary>
  /// Filled only by createCoverFlowItem and cleared before each rebuild, so position i always
  /// matches cover-flow item id i in getNameAndDesc and onSelectedItem.
  /// </summary>
  private List<CommonFootballerData> mPlayerList;
  /// <summary>
  /// Owned footballers whose common data matched an item-list key; an owned footballer is added
  /// once for each key it matches.
  /// </summary>
  private List<OwnedFootballerData> presentDataList = new List<OwnedFootballerData>();
  private FootballerFilterAndSort<OwnedFootballerData> footballerFilterAndSort = new FootballerFilterAndSort<OwnedFootballerData>();
  public Label m_fromCountLabel;
  public Label m_toCountLabel;
  public Label m_currentPageLabel;
  public Label m_maxPageLabel;
  public Label m_currentSortLabel;
  public Label m_currentFilterLabel;
  public GameObject m_prevButton;
  public GameObject m_nextButton;

  private void Start()
  {
  }

  public override void activate(Dictionary<DataBasis, int> itemList)
  {
    // Runs before the panel-manager check, so the per-page size is set even when activation stops
    // early.
    this.footballerFilterAndSort.SetPerPageWithGameConstant();
    this.mUseCoverFlow = false;
    // Without a panel manager no lists are built.
    if ((UnityEngine.Object) this.mPanelManager == (UnityEngine.Object) null)
      return;
    this.mPlayerList = new List<CommonFootballerData>();
    base.activate(itemList);
    // Copies the owned footballers' values into a list so the loops below index a fixed snapshot.
    List<OwnedFootballerData> ownedFootballerDataList = new List<OwnedFootballerData>((IEnumerable<OwnedFootballerData>) GameStateManager.OwnedFootballerData.Value.Values);
    this.presentDataList.Clear();
    // Only the keys are used for matching; their counts stay in itemList for the cover flow.
    List<DataBasis> dataBasisList = new List<DataBasis>((IEnumerable<DataBasis>) itemList.Keys);
    Debug.Log((object) ("commonDataList:" + (object) dataBasisList.Count));
    for (int index1 = 0; index1 < ownedFootballerDataList.Count; ++index1)
    {
      for (int index2 = 0; index2 < dataBasisList.Count; ++index2)
      {
        // Every key is cast to CommonFootballerData, so the item list is expected to hold only
        // footballer data.
        CommonFootballerData dataBasis = (CommonFootballerData) dataBasisList[index2];
        // Matches by value, not by reference: rarity, position, nationality and name, all twelve
        // stat fields, and all three skill ids must be equal.
        if ((int) dataBasis.rarity_id == (int) ownedFootballerDataList[index1].commonData.rarity_id && (int) dataBasis.position_id == (int) ownedFootballerDataList[index1].commonData.position_id && ((int) dataBasis.nationality_id == (int) ownedFootballerDataList[index1].commonData.nationality_id && dataBasis.name.Equals(ownedFootballerDataList[index1].commonData.name)) && ((int) dataBasis.kick == (int) ownedFootballerDataList[index1].commonData.kick && (int) dataBasis.heading == (int) ownedFootballerDataList[index1].commonData.heading && ((int) dataBasis.speed == (int) ownedFootballerDataList[index1].commonData.speed && (int) dataBasis.toughness == (int) ownedFootballerDataList[index1].commonData.toughness) && ((int) dataBasis.finish == (int) ownedFootballerDataList[index1].commonData.finish && (int) dataBasis.assist == (int) ownedFootballerDataList[index1].commonData.assist && ((int) dataBasis.control == (int) ownedFootballerDataList[index1].commonData.control && (int) dataBasis.defense == (int) ownedFootballerDataList[index1].commonData.defense) && ((int) dataBasis.strategy == (int) ownedFootballerDataList[index1].commonData.strategy && (int) dataBasis.stamina == (int) ownedFootballerDataList[index1].commonData.stamina && ((int) dataBasis.jump == (int) ownedFootballerDataList[index1].commonData.jump && (int) dataBasis.saving == (int) ownedFootballerDataList[index1].commonData.saving)) && ((int) dataBasis.skill_id1 == (int) ownedFootballerDataList[index1].commonData.skill_id1 && (int) dataBasis.skill_id2 == (int) ownedFootballerDataList[index1].commonData.skill_id2 && (int) dataBasis.skill_id3 == (int) ownedFootballerDataList[index1].commonData.skill_id3))))
          this.presentDataList.Add(ownedFootballerDataList[index1]);
      }
    }
    // From here on the helper decides which footballers, and which page, are shown.
    this.footballerFilterAndSort.SetFootballerList(this.presentDataList);
    this.mNothingVisible = false;
    // Emptiness is judged on the helper's processed count, after its current filter.
    if (this.footballerFilterAndSort.GetProcessedFootballerListCount() == 0)
      this.mNothingVisible = true;
    // The scroll list is filled before the cover flow, which clears and refills mPlayerList.
    this.UpdatePlayerList();
    this.createCoverFlow(itemList, 0);
    // mNothing is hidden whatever mNothingVisible was set to.
    this.mNothing.SetVisible(false);
  }

  /// <summary>
  /// Subtracts deleteCount from the stored count, for example 3 - 1 = 2, and keeps the entry while
  /// the result stays above zero. At zero or below the key is removed and the cover flow is
  /// rebuilt. The first presentDataList footballer with that common data is then removed from the
  /// list generator, the local list and the filter helper.
  /// </summary>
  public override void deleteItem(DataBasis itemData, int deleteCount)
  {
    CommonFootballerData index = (CommonFootballerData) itemData;
    // The indexer throws KeyNotFoundException if itemData is not in mItemList.
    int num1 = this.mItemList[(DataBasis) index];
    int num2 = num1 - deleteCount;
    if (num2 > 0)
    {
      this.mItemList[(DataBasis) index] = num2;
    }
    else
    {
      this.mItemList.Remove((DataBasis) index);
      if ((UnityEngine.Object) this.mCoverFlow != (UnityEngine.Object) null)
      {
        // Selection moves back one place so it lands on a neighbour; selected 0 gives -1, which is
        // clamped to 0.
        int selectIndex = this.mCoverFlow.SelectIndex - 1;
        if (selectIndex < 0)
          selectIndex = 0;
        this.createCoverFlow(this.mItemList, selectIndex);
      }
      for (int index1 = 0; index1 < this.presentDataList.Count; ++index1)
      {
        OwnedFootballerData footballer = this.presentDataList[index1];
        // Compares with ==, not with the field-by-field match used in activate.
        if (footballer.commonData == index)
        {
          PresentPlayerListGenerator component = this.playerList.GetComponent<PresentPlayerListGenerator>();
          if ((UnityEngine.Object) component != (UnityEngine.Object) null)
          {
            component.RemoveItem(footballer);
            // Removing inside the loop is safe only because the loop breaks right after.
            this.presentDataList.Remove(footballer);
            this.mNothingVisible = this.presentDataList.Count == 0;
          }
          // The helper is updated even when the generator component is missing.
          this.footballerFilterAndSort.RemoveFootballer(footballer);
          break;
        }
      }
    }
  }

  public override void backFromChild(int itemId = 0)
  {
    // Passes 0 whatever itemId was, then redraws the page controls.
    base.backFromChild(0);
    this.SetupPageUI();
  }

  public void onSelectedItem()
  {
    int index = this.onCoverFlowSelectedItem();
    // The cover-flow index is valid here only because createCoverFlowItem appended in the same
    // order.
    CommonFootballerData commonFootballerData = this.mPlayerList[index];
    this.mItemTabPanelChildActivator.activate((ItemTabPanel) this, commonFootballerData, this.mItemList[(DataBasis) commonFootballerData], false);
  }

  private void createCoverFlow(Dictionary<DataBasis, int> itemList, int selectIndex)
  {
    // Cleared first because the base call refills it through createCoverFlowItem, one entry per
    // item.
    this.mPlayerList.Clear();
    this.createCoverFlow(itemList, new ItemTabPanel.createCoverFlowCallback(this.createCoverFlowItem), selectIndex);
  }

  protected override void getNameAndDesc(int coverFlowItemId, out string name, out string desc, out int count)
  {
    CommonFootballerData mPlayer = this.mPlayerList[coverFlowItemId];
    name = mPlayer.name;
    // Only the name is shown; there is no description and no count.
    desc = (string) null;
    count = 0;
  }

  protected override ItemCategoryId getCategory()
  {
    return ItemCategoryId.NONE;
  }

  public void CallbackSelectButton(int _index, OwnedFootballerData _data, int _result)
  {
    CommonFootballerData commonData = _data.commonData;
    // Only _data is used; the count lookup needs its common data to be a key of mItemList.
    this.mItemTabPanelChildActivator.activate((ItemTabPanel) this, commonData, this.mItemList[(DataBasis) commonData], false);
  }

  public void OnClickNextPage()
  {
    // Each paging, sort and filter handler advances the helper's state, then rebuilds the visible
    // page.
    this.footballerFilterAndSort.NextPage();
    this.UpdatePlayerList();
  }

  public void OnClickPrevPage()
  {
    this.footballerFilterAndSort.PrevPage();
    this.UpdatePlayerList();
  }

  public void OnClickSort()
  {
    this.footballerFilterAndSort.NextSort();
    this.UpdatePlayerList();
  }

  public void OnClickFilter()
  {
    this.footballerFilterAndSort.NextFilter();
    this.UpdatePlayerList();
  }

  private void UpdatePlayerList()
  {
    // The full processed list goes to the generator, with the page start and length, so the
    // generator shows one page; a null list leaves the current rows in place.
    List<OwnedFootballerData> footballerList = this.footballerFilterAndSort.GetProcessedFootballerList();
    if (footballerList != null)
    {
      PresentPlayerListGenerator component = this.playerList.GetComponent<PresentPlayerListGenerator>();
      if ((UnityEngine.Object) component != (UnityEngine.Object) null)
      {
        component.ClearALL();
        component.SetList(footballerList.ToArray(), new PresentPlayerListGenerator.Callback(this.CallbackSelectButton), this.footballerFilterAndSort.GetPageStartIndex(), this.footballerFilterAndSort.GetPageLength());
      }
    }
    this.mNothing.SetVisible(false);
    this.SetupPageUI();
  }

  private void SetupPageUI()
  {
    // Buttons are hidden, not disabled, at the first and last page.
    this.m_prevButton.gameObject.SetActive(this.footballerFilterAndSort.HasPrevPage());
    this.m_nextButton.gameObject.SetActive(this.footballerFilterAndSort.HasNextPage());
    this.m_fromCountLabel.Text = this.footballerFilterAndSort.GetFromCountText();
    this.m_toCountLabel.Text = this.footballerFilterAndSort.GetToCountText();
    this.m_currentPageLabel.Text = this.footballerFilterAndSort.GetCurrentPageText();
    this.m_maxPageLabel.Text = this.footballerFilterAndSort.GetMaxPageText();
    this.m_currentFilterLabel.Text = this.footballerFilterAndSort.GetFilterText();
    this.m_currentSortLabel.Text = this.footballerFilterAndSort.GetSortText();
  }

  private void createCoverFlowItem(DataBasis itemData, out string iconPath, out string name, out int id)
  {
    CommonFootballerData commonFootballerData = (CommonFootballerData) itemData;
    // Compares exact types, so any type other than PcFootballerData takes the
    // BarcodeFootballerData branch.
    if (commonFootballerData.GetType() == typeof (PcFootballerData))
      id = ((PcFootballerData) commonFootballerData).id;
    else
      id = ((BarcodeFootballerData) commonFootballerData).id;
    name = commonFootballerData.name;
    iconPath = PlayerPositionIcon.GetIconPath((int) commonFootballerData.position_id, true);
    // The append order becomes the cover-flow id used as an index into mPlayerList.
    this.mPlayerList.Add(commonFootballerData);
  }
}
