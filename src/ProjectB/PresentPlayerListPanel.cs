/*
 * Fills one row of the present footballer list. SetData shows the name, year, level and total, one
 * star per rarity step, and the position icon. Footballers with a present sale state above zero
 * get a status label; the others get an instantiated info button. The button is labelled bench or
 * reserve from the team data. OnClickInfoButton reports the row's index and data through the
 * stored callback.
 */
using System;
using UnityEngine;

public class PresentPlayerListPanel : MonoBehaviour
{
  private int index;
  private OwnedFootballerData data;
  public Label nameLabel;
  public Label lebelLabel;
  public Label powerLabel;
  public Label signUpLabel;
  public Label yearLabel;
  public GameObject positionIcon;
  public GameObject starPrefab;
  public LabelButton infoButtonPrefab;
  private LabelButton infoButtonObj;
  private PresentPlayerListPanel.Callback callback;
  public Transform infoPos;
  public Transform salePos;

  private void Awake()
  {
  }

  private void Start()
  {
  }

  private void Update()
  {
  }

  /// <summary>
  /// Searches the goalkeeper slot first, then the field players.
  /// </summary>
  private bool IsStartingMember(long _id)
  {
    TeamData teamData = GameStateManager.TeamData.Value;
    if (teamData.goalKeeper == _id)
      return true;
    if (Array.IndexOf<long>(teamData.fieldPlayers, _id) >= 0)
      return true;
    return false;
  }

  private bool IsSubMember(long _id)
  {
    TeamData teamData = GameStateManager.TeamData.Value;
    // A null bench array counts as not a member.
    if (teamData.subPlayers != null && Array.IndexOf<long>(teamData.subPlayers, _id) >= 0)
      return true;
    return false;
  }

  private bool IsReserveMember(long _id)
  {
    TeamData teamData = GameStateManager.TeamData.Value;
    if (teamData.reserves != null && Array.IndexOf<long>(teamData.reserves, _id) >= 0)
      return true;
    return false;
  }

  public void SetData(int _index, OwnedFootballerData _data, PresentPlayerListPanel.Callback _callback)
  {
    Debug.Log((object) "PresentPlayerListPanel->SetData");
    // With null data the row is left unchanged and no callback is stored.
    if (_data == null)
      return;
    this.index = _index;
    this.data = _data;
    this.nameLabel.Text = this.data.commonData.name;
    this.yearLabel.Text = this.data.commonData.playing_year;
    this.lebelLabel.Text = "Lv." + this.data.level.ToString();
    this.lebelLabel.UpdateView();
    this.powerLabel.Text = string.Empty + (object) _data.GetTotal();
    RarityData rarityData = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(this.data.commonData.rarity_id);
    // Places one star per rarity id, 24 units apart from x -310. For rarity id 3 the loop runs
    // with index 3, 2 and 1, giving offsets 0, 24 and 48, so x is -310, -286 and -262.
    for (int index = rarityData.id; index > 0; --index)
    {
      GameObject gameObject = UnityEngine.Object.Instantiate((UnityEngine.Object) this.starPrefab) as GameObject;
      // Parented to the row so it moves with the row; the layer is copied so it renders with the
      // row.
      gameObject.transform.parent = this.transform;
      gameObject.transform.position = this.transform.position + new Vector3((float) (-310 + (rarityData.id - index) * 24), -15f, -1f);
      gameObject.layer = this.gameObject.layer;
    }
    this.positionIcon.renderer.material.mainTexture = Resources.Load(PlayerPositionIcon.GetIconPath((int) _data.commonData.position_id, true), typeof (Texture2D)) as Texture2D;
    int presentSaleState = _data.commonData.Present_sale_state;
    // A state above zero shows a label and no info button. The checks run in order and the first
    // match wins; if none matches, the label keeps its previous textId.
    if (presentSaleState > 0)
    {
      if (_data.commonData.IsState(FootballerInfoType.NORMAL_STAMEN))
      {
        Debug.Log((object) ("Name:" + _data.commonData.name + " state:C_PRESENT_STATE_START_MEMBER" + (object) _data.commonData.Present_sale_state));
        this.signUpLabel.textId = "C_PRESENT_STATE_START_MEMBER";
      }
      else if (_data.commonData.IsState(FootballerInfoType.CUP_PLAYER))
      {
        Debug.Log((object) ("Name:" + _data.commonData.name + " state:C_PRESENT_STATE_CUP_MEMBER" + (object) _data.commonData.Present_sale_state));
        this.signUpLabel.textId = "C_PRESENT_STATE_CUP_MEMBER";
      }
      else if (_data.commonData.IsState(FootballerInfoType.LEGEND_PLAYER))
      {
        this.signUpLabel.textId = "C_PRESENT_STATE_LEGEND_MEMBER";
      }
      else if (_data.commonData.IsState(FootballerInfoType.TRADE))
      {
        Debug.Log((object) ("Name:" + _data.commonData.name + " state:C_PRESENT_STATE_TRADE" + (object) _data.commonData.Present_sale_state));
        this.signUpLabel.textId = "C_PRESENT_STATE_TRADE";
      }
      else if (_data.commonData.IsState(FootballerInfoType.PRESENT_NG))
      {
        Debug.Log((object) ("Name:" + _data.commonData.name + " state:C_PRESENT_STATE_NOT_GIFT" + (object) _data.commonData.Present_sale_state));
        this.signUpLabel.textId = "C_PRESENT_STATE_NOT_GIFT";
      }
    }
    else
    {
      // The info button is created only when the sale state is zero or below, and this panel is
      // set as the script it invokes.
      this.infoButtonObj = UnityEngine.Object.Instantiate((UnityEngine.Object) this.infoButtonPrefab) as LabelButton;
      this.infoButtonObj.gameObject.transform.parent = this.gameObject.transform;
      this.infoButtonObj.gameObject.transform.position = this.infoPos.position;
      this.infoButtonObj.scriptWithMethodToInvoke = (MonoBehaviour) this;
      this.infoButtonObj.UpdateView();
      // The bench check runs before the reserve check; when neither matches, the button keeps the
      // prefab's text.
      if (this.IsSubMember(_data.id))
        this.infoButtonObj.Text = TextDataManager.Change("C_PRESENT_BUTTON_BENCH");
      else if (this.IsReserveMember(_data.id))
        this.infoButtonObj.Text = TextDataManager.Change("C_PRESENT_BUTTON_RERERVE");
    }
    // Stored last, so an early return on null data leaves any previous callback in place.
    this.callback = _callback;
  }

  public void Hide()
  {
    GameStateManager.DeactivateChildren(this.gameObject, false);
    // Children are deactivated first, then the whole row.
    this.gameObject.SetActiveRecursively(false);
  }

  public void OnClickInfoButton()
  {
    Debug.Log((object) "OnClickInfoButton");
    if (this.callback == null)
      return;
    // The result argument is always 1.
    this.callback.Invoke(this.index, this.data, 1);
  }

  public delegate void Callback(int _index, OwnedFootballerData _data, int _result);
}
