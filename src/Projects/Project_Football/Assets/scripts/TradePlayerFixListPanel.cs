/*
 * One row of the fixed trade list, showing either a footballer (name, year, rarity stars, position
 * icon) or an item (icon, name, send count). Every frame, Update switches which child group is
 * active based on the row data. It also picks one of two info buttons. Clicking info reports the
 * row's footballer to the callback with a result of 1.
 */
using UnityEngine;

public class TradePlayerFixListPanel : MonoBehaviour
{
	public delegate void Callback(int _index, OwnedFootballerData _data, int _result);

	int index;

	public TradeFixListData data;

	public GameObject footballerContentsParent;

	public GameObject itemContentsParent;

	public Label footballerNameLabel;

	public Label footballerYearLabel;

	public GameObject positionIcon;

	public GameObject starPrefab;

	public LabelButton infoButton;

	public LabelButton infoButton2;

	Callback callback;

	public Renderer imageRenderer;

	public Label itemNameLabel;

	public Label itemSendCountLabel;

	private void Awake()
	{
		// Both buttons send their clicks to this component. The method names are set on the
		// buttons themselves.
		infoButton.scriptWithMethodToInvoke = this;
		infoButton2.scriptWithMethodToInvoke = this;
	}

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
		if (data == null)
		{
			return;
		}
		// Activation is re-applied every frame, which keeps the layout correct even if something
		// else toggles the children.
		UpdateObjectsActivation();
	}

	private void UpdateObjectsActivation()
	{
		if (data == null)
		{
			return;
		}
		// A row with a footballer shows the footballer group and hides the item group. A row
		// without one does the reverse.
		bool active = !(data.FootballerData == null);
		GameStateManager.DeactivateChildren(footballerContentsParent, active);
		GameStateManager.DeactivateChildren(itemContentsParent, !active);
		UpdateInformationButton();
	}

	private void UpdateInformationButton()
	{
		OwnedFootballerData footballerData = data.FootballerData;
		if (footballerData == null)
		{
			return;
		}
		UserData userData = GameStateManager.UserData.Value;
		if (userData == null)
		{
			return;
		}
		// The second info button is used only when the footballer has a positive bonus_point and
		// belongs to the current user. Every other case uses the first button.
		if (0 < footballerData.bonus_point && userData.id == footballerData.user_id)
		{
			GameStateManager.DeactivateChildren(infoButton2.gameObject, true);
			GameStateManager.DeactivateChildren(infoButton.gameObject, false);
			infoButton2.gameObject.SetActiveRecursively(true);
			infoButton.gameObject.SetActiveRecursively(false);
		}
		else
		{
			GameStateManager.DeactivateChildren(infoButton2.gameObject, false);
			GameStateManager.DeactivateChildren(infoButton.gameObject, true);
			infoButton2.gameObject.SetActiveRecursively(false);
			infoButton.gameObject.SetActiveRecursively(true);
		}
	}

	private void SetFootballerData(OwnedFootballerData _data)
	{
		footballerNameLabel.Text = _data.commonData.name;
		footballerYearLabel.Text = _data.commonData.playing_year;
		RarityData rarityData = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(_data.commonData.rarity_id);
		// One star is created per rarity id. For example, id 3 gives stars at x offsets -115, -91
		// and -67, which are 24 units apart. Stars are added on each call and are never removed
		// here.
		for (int i = 0; i < rarityData.id; i++)
		{
			GameObject gameObject = Instantiate(starPrefab) as GameObject;
			gameObject.transform.parent = base.transform;
			// The z offset of -1 draws the stars in front of the panel.
			gameObject.transform.position = base.transform.position + new Vector3(-115f + (float)i * 24f, -15f, -1f);
			gameObject.layer = base.gameObject.layer;
		}
		positionIcon.renderer.material.mainTexture = (Resources.Load(PlayerPositionIcon.GetIconPath((int)_data.commonData.position_id, true), typeof(Texture2D)) as Texture2D);
	}

	private void SetItemData(TradeItemData _data)
	{
		ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(_data.item_id);
		imageRenderer.material.mainTexture = itemData.LoadIcon();
		itemNameLabel.Text = itemData.name;
		itemSendCountLabel.Text = string.Format(TextDataManager.Change("C_TRADE_LABEL_ITEM_SEND_COUNT"), _data.item_count);
	}

	/// <summary>
	/// Null data leaves the previous content and index in place, but the callback is still
	/// replaced.
	/// </summary>
	public void SetData(int _index, TradeFixListData _data, Callback _callback)
	{
		if (_data != null)
		{
			index = _index;
			data = _data;
			if (data.FootballerData != null)
			{
				SetFootballerData(data.FootballerData);
			}
			else
			{
				SetItemData(data.ItemData);
			}
		}
		callback = _callback;
	}

	public void Hide()
	{
		GameStateManager.DeactivateChildren(base.gameObject, false);
		base.gameObject.SetActiveRecursively(false);
	}

	public void onClickInfo()
	{
		Debug.Log("OnClickInfoButton");
		if (callback != null)
		{
			// The data is not null-checked here, so this assumes SetData has been called with
			// data.
			callback(index, data.FootballerData, 1);
		}
	}
}
