/*
 * Fills one row of the player gacha history list from a record. The footballer is looked up by the
 * record's parsed id to get the name and position icon. The date and time come from created_at,
 * and the price text is built according to the payment type. The row also gets one star per step
 * of the rarity id. SetData stores the index, record and callback, which OnClickInfoButton later
 * sends back with result 1.
 */
using System;
using UnityEngine;

public class GachaPlayerListPanel : MonoBehaviour {
	public delegate void Callback(int _index, GatyaHistoryData _data, int _result);

	private int index;
	private GatyaHistoryData data;

	public Label			nameLabel;
	public Label			lebelLabel;
	public Label			powerLabel;		// 能力
	public Label			paymentLabel;
	public Label			priceLabel;
	public Label			timeLabel;		// 時間
	public GameObject		positionIcon;
	public GameObject		starPrefab;
	public LabelButton		infoButtonPrefab;

	private Callback		callback = null;

	public Transform		infoPos;

	void Awake () {
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}

	private bool IsSubMember(long _id) {
		TeamData teamData = GameStateManager.TeamData.Value;
		if (teamData.subPlayers != null && Array.IndexOf(teamData.subPlayers, _id) >= 0) {
			return true;
		}
		return false;
	}

	private bool IsReserveMember(long _id) {
		TeamData teamData = GameStateManager.TeamData.Value;
		if (teamData.reserves != null && Array.IndexOf(teamData.reserves, _id) >= 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// データセット
	/// </summary>
	public void SetData(int _index, GatyaHistoryData _data, Callback _callback) {
		// A null record is ignored, and earlier values and the callback are kept.
		if (_data != null) {
			index			= _index;
			data			= _data;

			// The record's ids arrive as strings; a non-numeric pc_footballer_id makes int.Parse
			// throw FormatException here.
			Debug.Log("PcFootballerDataManager " + int.Parse(data.pc_footballer_id));
			PcFootballerData pData	= PcFootballerDataManager.Get(int.Parse(data.pc_footballer_id));

			// プレイヤー名
			nameLabel.Text			= pData.name;

			string[] createTime		= data.created_at.Split(' ');
			// The date goes into lebelLabel and the time into timeLabel; only lebelLabel is
			// refreshed with UpdateView.
			lebelLabel.Text			= createTime[0];
			timeLabel.Text			= createTime[1];
			lebelLabel.UpdateView();

			// 金額
			priceLabel.Text			= data.price;
			int type				= int.Parse(data.payment_type);
			string helpTxt			= string.Empty;
			string priceTxt			= string.Empty;
			// Payment types not listed here leave helpTxt and priceTxt empty, so the payment label
			// gets an empty text id and the price text ends with a trailing space.
			switch ((IPayment.Type)type) {
			case IPayment.Type.PAYMENT_TYPE_BFB:
				int elevenGachaId		= GachaGroupDataManager.GetElevenGachaId();
				// Paid purchases are split into the eleven gacha group and all other groups by
				// comparing gacha_group_id.
				if (int.Parse(_data.gacha_group_id) == elevenGachaId) {
					helpTxt			= "C_GACHA_HISTORY_ELEVEN_GACHA";
				} else {
					helpTxt			= "C_GACHA_HISTORY_PREMIUM_GACHA";
				}
				priceTxt			= TextDataManager.Change("C_GACHA_HISTORY_PRICE_BFB_POINT");
				break;
			case IPayment.Type.PAYMENT_TYPE_NORMAL:
				helpTxt				= "C_GACHA_HISTORY_SILVER_GACHA";
				priceTxt			= TextDataManager.Change("C_GACHA_HISTORY_CLUB_MONEY");
				break;
			case IPayment.Type.PAYMENT_TYPE_PARTS:
				helpTxt				= "C_GACHA_HISTORY_FREND_POINT_GACHA";
				priceTxt			= TextDataManager.Change("C_GACHA_HISTORY_FREND_PRICE");
				break;
			case IPayment.Type.PAYMENT_TYPE_GOLD_TICKET:
				helpTxt				= "C_GACHA_HISTORY_GOLD_TICKE_GACHA";
				priceTxt			= TextDataManager.Change("C_GACHA_HISTORY_MAI");
				int goldTicketId	= GameConstantDataManager.Get("GOLD_TICKET_ITEM_ID").intValue;
				int myGoldTicketId	= GameConstantDataManager.Get("MY_GOLD_TICKET_ITEM_ID").intValue;
				string nameKey		= string.Empty;
				// For gold tickets, price holds a ticket item id; it is checked against the "my"
				// ticket constant first, and if neither constant matches, nameKey stays empty.
				int priceInt		= int.Parse(_data.price);

				if (myGoldTicketId == priceInt) {
					nameKey			= "C_GACHA_MY_GOLD_GACHA_TICKET";
				} else if (goldTicketId == priceInt) {
					nameKey			= "C_GACHA_GOLD_GACHA_TICKET";
				}

				// Group 200 replaces the help text, and when the price item exists its name
				// replaces nameKey before the text lookup.
				if (int.Parse(_data.gacha_group_id) == 200) {
					helpTxt			= "C_GACHA_HISTORY_CAMPAIGN_TICKET_GACHA";

					ItemData iData	= ItemDataManager.Get(priceInt);
					if (iData != null) {
						nameKey		= iData.name;
					}

				}

				priceLabel.Text		= string.Format("{0} 1", TextDataManager.Change(nameKey));
				break;
			}
			paymentLabel.textId		= helpTxt;
			// For other payment types the raw price is kept: price "300" with priceTxt "X" becomes
			// "300 X".
			priceLabel.Text			= priceLabel.Text + " " + priceTxt;



			// 能力
			powerLabel.textId		= string.Empty;

			// The star count is the rarity record's id itself; an id of 3 places stars at x
			// offsets -310, -286 and -262 from the panel, at y -15 and z -1.
			RarityData rData		= RarityDataManager.Get(int.Parse(data.rarity_id));
			int rarityNum			= rData.id;

			for (int i = 0; i < rarityNum; ++i) {
				GameObject star		= Instantiate(starPrefab) as GameObject;
				// Each star is parented to the panel and put on the panel's layer, so it moves and
				// renders with the row.
				star.transform.parent = transform;
				star.transform.position = transform.position + new Vector3(-310+i*24, -15, -1);
				star.layer				= gameObject.layer;
			}

			// 守ってる場所
			positionIcon.renderer.material.mainTexture = Resources.Load(PlayerPositionIcon.GetIconPath((int)pData.position_id, true), typeof(Texture2D)) as Texture2D;

			callback					= _callback;
		}
	}

	public void Hide() {
		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// The stored index and record are sent with result 1; before SetData has received a non-null
	/// record, nothing is called.
	/// </summary>
	public void OnClickInfoButton() {
		Debug.Log("OnClickInfoButton");
		if (callback != null) {
			callback(index, data, 1);
		}
	}
}
