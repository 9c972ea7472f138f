/*
 * Runs the in-game shop screen as a per-frame state machine. Update dispatches on m_nMode
 * (recovery, init, select, confirm, IAP wait, result), and each handler asks for its successor
 * through ChangeMode. ChangeModeProc applies that request only after the handler returns, so the
 * new mode sees m_nCount == 0 on its first frame and uses it for one-time setup. Start fills five
 * cover-flow lists from the shop data managers, and the tab handlers choose which list, panel and
 * submode are current. Shop items are bought with a server purchase message; points go through
 * IAP_WAIT, a server payload request and the billing event listener, whose callbacks store the
 * receipt, confirm it with the server and move to RESULT. GameStateManager.SceneDeliveryData lets
 * another scene open a tab, or preselect an item and return afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;

/// <summary>
/// Scene component whose public fields are wired to UI objects in the inspector. The setup, mode
/// and tab methods dereference these fields directly, so all of them must be assigned before Start
/// runs.
/// </summary>
public class ShopScene : MonoBehaviour {
	/// <summary>
	/// Resource path prefixes used for cover icons only when no asset bundle is available. The item
	/// or emblem icon id is appended straight after the prefix.
	/// </summary>
	public string m_strIconPath = "Item/";
	public string m_strEmblemPath = "GUI/Emblem/";

	// リソース、コンポーネント系
	public UIPanelManager m_uiPanelManager;
	public UIPanelManager m_uiTextPanelManager;
	public CoverFlowList m_ItemCoverFlowList;
	public CoverFlowList m_AvaterCoverFlowList;
	public CoverFlowList m_EmblemCoverFlowList;
	public CoverFlowList m_BFBItemCoverFlowList;
	public CoverFlowList m_BFBPointCoverFlowList;
	/// <summary>
	/// Points at whichever of the five lists the active tab uses. It stays null until the first tab
	/// call, and SelectMode treats null as the cue to open the item tab.
	/// </summary>
	private CoverFlowList m_CurCoverFlowList;
	public SimpleButton m_ShirtButton;
	public SimpleButton m_TrousersButton;
	public SimpleButton m_SocksButton;
	public SimpleButton m_ShoesButton;
	public SimpleButton m_GrobeButton;
	public GameObject m_objTabWindowPrefub;
	/// <summary>
	/// Root object of the rotating uniform preview. SelectItem creates it for the avatar tab,
	/// ConfMode turns it every frame and DestroyPreviewObj removes it.
	/// </summary>
	private GameObject m_PreviewParent = null;
	/// <summary>
	/// Flat preview object whose material texture is swapped to the selected cover's texture when a
	/// non-avatar confirmation opens.
	/// </summary>
	public GameObject m_PreviewItemObj;
	public GameObject m_posDetail;
	public GameObject m_posPreview;
	public GameObject m_posResultInfo;
	public GameObject m_posResultMessage;
	public GameObject m_WindowTtileItem;
	public GameObject m_WindowTtileAvater;
	public GameObject m_WindowTtileEmblem;
	/// <summary>
	/// Quantity picker. Its Index is zero-based, so the purchase count is always Index + 1; index 0
	/// buys one unit.
	/// </summary>
	public NumSelector m_NumSelect;
	/// <summary>
	/// Payment picker. Index 0, 1 and 2 become pay types 1, 2 and 3, which OnClickBuyOk's comments
	/// map to points, game point and invitation point.
	/// </summary>
	public NumSelector m_PayTypeSelect;
	public GameObject m_objBuyButton;
	public GameObject m_objBuyButtonConf;
	public GameObject m_objDetailButton;
	public Label m_labelName;
	public Label m_labelDescription1;
	public Label m_labelConfTitle;
	public Label m_labelConfInfo;
	public Label m_labelConfInfo2;
	public Label m_labelConfAlreadyHave;
	public Label m_labelResTitle;
	public Label m_labelResInfo;
	public Label m_labelResInfo2;
	public Label m_labelResult;
	public Label m_BackButtonText;
	public Label m_OtherItemButtonText;
	public Label m_UseItemButtonText;
	/// <summary>
	/// Avatar preview models, one slot per PlayerAvatarType index. SelectItem fills them, and
	/// DestroyPreviewObj and OnDestroy destroy them.
	/// </summary>
	private GameObject[] m_PreviewPlayer = new GameObject[2];

	// モード
	private enum MODE {
		INIT = 1,
		SELECT,
		CONF,
		RESULT,
		IAP_WAIT,
		RECOVERY,
	};
	/// <summary>
	/// Current mode, held as the int value of MODE. It starts at 0, which matches no case, so the
	/// first Update runs no handler and only applies the RECOVERY request made in Start.
	/// </summary>
	private int m_nMode;
	/// <summary>
	/// Mode requested for the next frame. Only ChangeModeProc copies it into m_nMode.
	/// </summary>
	private int m_nNextMode;
	/// <summary>
	/// Frames spent in the current mode. It is 0 on the first frame after a switch, and the
	/// handlers use that to run their one-time setup.
	/// </summary>
	private int m_nCount = 0;
	
	// サブモード
	private enum SUBMODE {
		ITEM = 0,
		AVATER,
		EMBELM,
		BFBITEM,
		BFBPOINT,
	};
	/// <summary>
	/// Active tab. It decides how cover ids are read (a shop item id, or an index into
	/// m_ProductDataArray for BFBPOINT) and which price text is built.
	/// </summary>
	private int m_nSubMode = (int)SUBMODE.ITEM;
	
	// 選択
	private int m_nSelect = -1;
	/// <summary>
	/// Last selection that SelectMode rendered. Labels are rebuilt only when m_nSelect differs from
	/// it, and every tab switch resets both to -1 so the first pick always redraws.
	/// </summary>
	private int m_nLastSelect = -1;
	/// <summary>
	/// Purchase target: the shop item id on shop tabs, or the index into m_ProductDataArray on the
	/// points tab. It is -1 while nothing is set.
	/// </summary>
	private int m_nItemId = -1;
	/// <summary>
	/// Payment method 1 to 3. It comes from the payment picker index + 1, and OnClickBuyOk
	/// overrides it from the item's sale flags.
	/// </summary>
	private int m_nPayType = 1;
	
	// 購入してアイテムとして表示する場合
	private int m_nLastBuyItemId = -1;
	/// <summary>
	/// Both ids are reset to -1 before each shop-item request and set from a successful reply.
	/// OnClickUseItem uses the first content item id for inventory jumps and the shop item id for
	/// uniforms.
	/// </summary>
	private int m_nLastBuyShopItemId = -1;
	
	// 飛んできた時に購入して戻る（アイテム以外もあつかう（というか現状ユニフォーム））
	public static readonly int DELIVERY_FLAG_BUY_BFB_POINTS = -1;
	/// <summary>
	/// All four flags are negative. InitMode reads any other delivery value as an item id to
	/// preselect.
	/// </summary>
	public static readonly int DELIVERY_FLAG_BUY_UNIFORM = -2;
	public static readonly int DELIVERY_FLAG_BUY_ITEMS = -3;
	public static readonly int DELIVERY_FLAG_BUY_EMBLEMS = -4;
	/// <summary>
	/// Set when a delivered item id matched a cover and was selected. While it is set, the back and
	/// continue buttons leave for the previous scene instead of returning to the tab list.
	/// </summary>
	private bool m_bForceBuyItem = false;
	
	private enum AVATER_TYPE {
		SHIRTS = 1,
		TROUSERS,
		SHOES,
		SOCKS,
		GROBE,
	};
	private int m_nAvaterType;
	
	/// <summary>
	/// Count chosen in SelectItem: the picker index + 1 on item tabs, otherwise 1. It is used for
	/// the displayed totals and for the purchase request.
	/// </summary>
	private int m_nItemNum = 1;
	
	// 待ち
	private bool m_bWait = false;
	/// <summary>
	/// Value of m_bWait on the previous frame. Update compares the two values so the network
	/// indicator is added and removed once per change, not every frame.
	/// </summary>
	private bool m_bLastWait = false;

	// 結果
	private bool m_bResult = false;
	
	// サーバーに送信するパラメータ
	private MessagePurchaseShopItemState.SendParameter sendParameterPurchaseShopItem;
	/// <summary>
	/// Request bodies reused across purchases. Each purchase overwrites the fields it needs before
	/// sending, so values from an earlier purchase can remain in fields that are not rewritten.
	/// </summary>
	private MessagePurchaseShopBFBPointStateAndroid.SendParameter sendParameterPurchaseShopBFBPoint;

	// バンドル指定用変数群
	private string m_strBundleId = string.Empty;
	
	// for IAP
	private string m_strIapString = "bfb_";

	// アイテムプレビュー用
	private float m_fRotY = 0.0f;

	// iosストア情報記録
	private IapShopItemData[] m_ProductDataArray = null;
	// 製品情報一括リクエストチェック
	private bool m_bCheckInitIapPurchase = false;
	// iosストア情報取得でデータ欠損がない
	private static bool m_bInitIapPurchase = false;
	// iosストアでの購入リクエスト状態
	private bool m_bRequestIap = false;
	/// <summary>
	/// m_bRequestIap tells IapWaitMode to start one store purchase and is cleared once it does.
	/// m_bRequestIapBuy marks a user-started purchase in flight; billing callbacks that arrive
	/// without it, for example during recovery, are logged and not shown.
	/// </summary>
	private bool m_bRequestIapBuy = false;
	// iosストアリクエストプロダクトID
	private string m_strProductID = string.Empty;
	//イベント意識の為にオブジェクトをグローバルに
	private string m_strDeveloperPayload = string.Empty;
	//エキストラ欄購入確認しなかった
	private bool extraSlot_saiki;
	/// <summary>
	/// In-period IAP award entries keyed by IapShopItemData.id and built in SetupBFBPointTab.
	/// SelectMode shows an entry's description in place of the product's own.
	/// </summary>
	private Dictionary<int, IapShopItemAwardsData> inPeriodIapAwards;
	public GameObject useButton;
	
	/// <summary>
	/// Price of the points product chosen in OnClickBuyOk. It is only logged when the server
	/// confirms the purchase.
	/// </summary>
	private float m_nBFBPointBuyPrice;
	/// <summary>
	/// Records whether the description shown at selection came from an in-period award.
	/// OnClickBuyOk compares this with the product's current HaveAward to detect an award period
	/// that started or ended between selecting and buying.
	/// </summary>
	private bool haveIapShotItemAward = false;

	/// <summary>
	/// Static reset for callers outside the scene. It re-enables the shared button and list input
	/// flags and clears the static store-ready flag, so the next scene instance checks the products
	/// again.
	/// </summary>
	public static void Clean() {
		SimpleButton.Enable = true;
		CoverFlowList.Enable = true;

		m_bInitIapPurchase = false;
	}
	
	/// <summary>
	/// Loads each shop table only when its manager is empty. OnDestroy resets all three, so every
	/// visit to the scene reloads the data before Start builds the lists from it.
	/// </summary>
	void Awake() {
		Debug.Log("ShopScene.Awake");

		if(ShopItemContentDataManager.Count == 0) {
			ShopItemContentDataManager.Instance.Load();
		}

		if(ShopItemDataManager.Count == 0) {
			ShopItemDataManager.Instance.Load();
		}

		if(IapShopItemDataManager.Count == 0) {
			IapShopItemDataManager.Instance.Load();
		}

		// カメラセットアップ
		CameraUtility.setupCamera();
	}

	// Use this for initialization
	void Start () {
		Debug.Log("ShopScene.Start");

		// The input flags are static and another screen may have left them off, so they are turned
		// back on before any button can be used.
		SimpleButton.Enable = true;
		CoverFlowList.Enable = true;

		m_strBundleId = Settings.Instance.BUNDLE_ID;
		Debug.Log("BundleId:" + m_strBundleId);

		// 全画面適用モード
		GameStateManager.SetUseFullScreen(false);
		
		// The item asset bundle is borrowed from the cache only for tab setup. A null bundle makes
		// every setup method store resource paths instead of loaded textures.
		AssetBundle itemArchive = null;
		itemArchive = ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.ITEM.GetLabel()).bundle;

		SetupItemTab(itemArchive);
		SetupAvaterTab(1, itemArchive);
		SetupEmblemTab(itemArchive);
		SetupBFBItemTab(itemArchive);
		SetupBFBPointTab(itemArchive);

		// Released after all five lists have taken their textures, so no later code may load from
		// this bundle.
		ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.ITEM.GetLabel());

		m_bRequestIap = false;
		
		// 起動直後回復モードへいく
		ChangeMode((int)MODE.RECOVERY);

		m_bForceBuyItem = false;
	}
	
	void Update() {
		// Edge-triggered: AddNetworkAccess runs only on a false-to-true change of m_bWait and
		// SubNetworkAccess only on true-to-false, which keeps the add and remove calls paired.
		if(m_bWait) {
			if(m_bLastWait != m_bWait) {		
				// 通信中表示したい
				DialogManager.Instance.AddNetworkAccess();
			}
		}
		else {
			if(m_bLastWait != m_bWait) {	
				// 通信中表示解除したい
				DialogManager.Instance.SubNetworkAccess();
			}
		}
		
		m_bLastWait = m_bWait;

		// The ready flag is static, so once one instance has checked the products, later instances
		// skip the check. m_bCheckInitIapPurchase limits the attempt to once per instance, even
		// when the check fails.
		if(!m_bInitIapPurchase && !m_bCheckInitIapPurchase) {
			m_bCheckInitIapPurchase = true;
			CheckInAppPurchaseProducts();
		}

		// Each handler runs on every frame of its mode; m_nCount == 0 marks the first of those
		// frames.
		switch(m_nMode) {
		case (int)MODE.RECOVERY:
			RecoveryMode();
			break;
		case (int)MODE.INIT:
			InitMode();
			break;
		case (int)MODE.SELECT:
			SelectMode();
			break;
		case (int)MODE.CONF:
			ConfMode();
			break;
		case (int)MODE.RESULT:
			ResultMode();
			break;
		case (int)MODE.IAP_WAIT:
			IapWaitMode();
			break;
		}
		
		// モードが変更されていたら、カウントリセット
		ChangeModeProc();
	}

	void OnDestroy () {
		Debug.Log("ShopScene.OnDestroy");
		
		if(ShopItemContentDataManager.IsExistInstance) {
			ShopItemContentDataManager.Instance.Reset();
		}
		if(ShopItemDataManager.IsExistInstance) {
			ShopItemDataManager.Instance.Reset();
		}
		if(IapShopItemDataManager.IsExistInstance) {
			IapShopItemDataManager.Instance.Reset();
		}
		
		foreach(GameObject obj in m_PreviewPlayer) {
			if(obj != null) {
				GameObject.DestroyObject(obj);
			}
		}

		// The indicator is removed only if it was actually added, that is when m_bWait is true and
		// Update has already seen it. This mirrors the single add made in Update.
		if(m_bWait && m_bLastWait == m_bWait) {
			// タッチ無効解除
			if(DialogManager.IsExistInstance) {
				DialogManager.Instance.SubNetworkAccess();
			}
		}
	}
	
	// モードを変更する
	void ChangeMode(int nMode) {
		// Only records the request. The switch happens at the end of Update in ChangeModeProc, so
		// a handler can call this and carry on in the old mode for the rest of the frame.
		m_nNextMode = nMode;
	}
	
	/// <summary>
	/// Runs after the mode handler each frame. Example: SelectItem requests CONF while m_nCount is
	/// 7; the count first becomes 8, then the switch sets mode CONF and resets it to 0, so
	/// ConfMode's setup runs on the next frame. Asking for the current mode again does not reset
	/// the count.
	/// </summary>
	void ChangeModeProc() {
		m_nCount++;

		// モードが変化したらカウントをリセット
		if(m_nNextMode != m_nMode) {
			m_nMode = m_nNextMode;
			m_nCount = 0;
		}
	}

	void RecoveryMode() {
		// On its first frame, asks the billing listener to query owned purchases. On later frames
		// it polls isRecovery and moves to INIT once that reports false, so the shop opens only
		// after recovery has finished.
		if(m_nCount == 0) {
			BFBGoogleIABEventListener.queryInventory();
		}
		else {
			if(BFBGoogleIABEventListener.isRecovery() == false) {
				ChangeMode((int)MODE.INIT);
			}
		}
	}

	// INITモード
	void InitMode() {
		// Requests SELECT and reads any delivery data. The negative flags open their tab and are
		// cleared. Any other value is an item id whose category picks the tab; that value is left
		// in place so SelectMode can find and select the matching cover.
		bool bSetup = true;
		m_bWait = true;
		if(bSetup == true) {
			ChangeMode((int)MODE.SELECT);

			object deliveryData = GameStateManager.SceneDeliveryData;
			if(deliveryData != null) {
				// Unboxing with (int) throws if the delivery object is not a boxed int.
				int nDeliveryData = (int)deliveryData;
				if(nDeliveryData == DELIVERY_FLAG_BUY_BFB_POINTS) {
					// フラグなので消す
					Debug.Log("SHOP start direct BuyBfbPoints\n");
					GameStateManager.SceneDeliveryData = null;
					OnClickBFBPointButton();
				}
				else if(nDeliveryData == DELIVERY_FLAG_BUY_UNIFORM) {
					// フラグなので消す
					Debug.Log("SHOP start direct DELIVERY_FLAG_BUY_UNIFORM\n");
					GameStateManager.SceneDeliveryData = null;
					OnClickAvaterTab();
				}
				else if(nDeliveryData == DELIVERY_FLAG_BUY_ITEMS) {
					Debug.Log("SHOP start direct DELIVERY_FLAG_BUY_ITEMS\n");
					GameStateManager.SceneDeliveryData = null;
					OnClickItemTab();
				} else if(nDeliveryData == DELIVERY_FLAG_BUY_EMBLEMS) {
					Debug.Log("SHOP start direct DELIVERY_FLAG_BUY_EMBLEMS\n");
					GameStateManager.SceneDeliveryData = null;
					OnClickEmblemTab();
				}
				else {
					int itemId = nDeliveryData;
					// The item looked up here is dereferenced directly, so a delivered item id
					// must exist in the item table.
					ItemData itemData = ItemDataManager.Get(itemId);
					Debug.Log("SHOP start direct item=" + itemData.name + "\n");
					if (itemData.category_id == ItemCategoryId.AVATAR) {
						OnClickAvaterTab();
					} else if(itemData.category_id == ItemCategoryId.EMBLEM) {
						OnClickEmblemTab();
					} else {
						OnClickItemTab();
					}
				}
			}
			else {
				Debug.Log("SHOP start standard\n");
			}
		}
	}
	
	// SELECTモード
	void SelectMode() {
		// First frame of SELECT: clears the wait flag, which re-enables the buttons and removes
		// the indicator via Update, hides the purchase controls and drops any preview left from a
		// confirmation.
		if(m_nCount == 0) {
			m_bWait = false;
			
			m_WindowTtileItem.active = false;
			m_WindowTtileAvater.active = false;
			m_WindowTtileEmblem.active = false;
			GameStateManager.DeactivateChildren(m_NumSelect.gameObject);
			GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject);
			GameStateManager.DeactivateChildren(m_objBuyButton);
			GameStateManager.DeactivateChildren(m_objDetailButton);
			m_NumSelect.gameObject.SetActiveRecursively(false);
			m_PayTypeSelect.gameObject.SetActiveRecursively(false);
			m_objBuyButton.SetActiveRecursively(false);
			m_objDetailButton.SetActiveRecursively(false);
			
			// 初期化
			DestroyPreviewObj();
		}

		// 初期表示なしなので
		if(m_CurCoverFlowList == null) {
			// BFBアイテム表示
			OnClickBFBItemTab();
		}

		// Delivery search: scans the current list for a shop item with exactly one content entry
		// whose item id equals the delivered id. On a match it selects that cover, runs SelectItem
		// (which requests CONF) and marks the visit as forced. The delivery value is cleared
		// whether or not a match was found.
		if(m_CurCoverFlowList != null) {
			// ここでぶちこめば選択状態になるはず
			object deliveryData = GameStateManager.SceneDeliveryData;
			if(deliveryData != null) {
				int itemId = (int)deliveryData;
				// アイテムIDから該当するアイテムのコバーを検出
				int cnt = m_CurCoverFlowList.Length;
				for(int i = 0; i < cnt; i++) {
					Hashtable data = (Hashtable)m_CurCoverFlowList.GetItem(i);
					if(data != null) {
						int shopItemId = (int)data["Id"];
						ShopItemData shopData = ShopItemDataManager.Get(shopItemId);
						// Every cover id must exist in the shop table, because the result of Get
						// is read without a check.
						if(shopData.content.Length == 1 && itemId == shopData.content[0].item_id) {
							// 同じとき
							m_CurCoverFlowList.SelectIndex = i;
							// 選択実行
							SelectItem();
							m_bForceBuyItem = true;
							break;
						}
					}
				}
				
				// クリア
				GameStateManager.SceneDeliveryData = null;
			}
			
			// 項目選択
			m_nSelect = m_CurCoverFlowList.SelectIndex;

			// The buy button appears whenever the list has entries, even before a cover is picked.
			// SelectItem returns early when nothing is selected.
			if(0 < m_CurCoverFlowList.Length) {
				GameStateManager.DeactivateChildren(m_objBuyButton, true);
				m_objBuyButton.SetActiveRecursively(true);
			}
						
			// Labels are rebuilt only when the selection changes, so this block runs once per new
			// pick rather than every frame.
			if(m_nSelect >= 0 && m_nSelect != m_nLastSelect) {
				Hashtable data = (Hashtable)m_CurCoverFlowList.SelectItemData;
				if(data != null) {
					int nId = (int)data["Id"];
					ShopItemData shopData = null;
					IapShopItemData iapData = null;
					m_nLastSelect = m_nSelect;
					// On shop tabs the cover Id is a shop item id; on the points tab it is an
					// index into m_ProductDataArray.
					if(m_nSubMode != (int)SUBMODE.BFBPOINT) {
						// ID⇒データ変換
						shopData = ShopItemDataManager.Get(nId);
						ShopItemCategoryId nType = (ShopItemCategoryId)((int)data["Type"]);
						Debug.Log("<color=red>nType = </color>" + nType);
						if(shopData.category_id == ShopItemCategoryId.ITEM) {
							Debug.Log("<color=red>ShopItemCategoryId.ITEM</color>");
							// 個数選択表示
							GameStateManager.DeactivateChildren(m_NumSelect.gameObject, true);
							m_NumSelect.gameObject.SetActiveRecursively(true);
							// 個数セレクトを設定
							bool bSelectable = shopData.selectable == 0 ? false : true;
							if(bSelectable) {
								m_NumSelect.Index = 0;
							}
							// 個数変更の表示を制御
							SimpleButton tgt = m_NumSelect.GetComponentInChildren<SimpleButton>();
							if(tgt != null) {
								GameObject background = tgt.transform.parent.gameObject;
								background.renderer.enabled = bSelectable;
								tgt.enabled = bSelectable;
							}
						}
						else {
							if(m_NumSelect.gameObject.active) {
								GameStateManager.DeactivateChildren(m_NumSelect.gameObject);
								m_NumSelect.gameObject.SetActiveRecursively(false);
							}
						}
					
						shopData = ShopItemDataManager.Get(nId);
						// The payment picker is locked (EnableList false) and set from the first
						// nonzero sale flag, in the order money, game point, invitation point.
						// Example: sale_money 0 and sale_game_point 1 give Index 1 and pay type 2.
						// If no flag is set, the picker keeps its previous index.
						if(shopData.sale_money != 0) {
							// 支払いセレクト表示
							GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, true);
							m_PayTypeSelect.gameObject.SetActiveRecursively(true);
							// 支払いセレクトを設定
							m_PayTypeSelect.EnableList = false;
							m_PayTypeSelect.Index = 0;
						}
						else if(shopData.sale_game_point != 0) {
							// 支払いセレクト表示
							GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, true);
							m_PayTypeSelect.gameObject.SetActiveRecursively(true);
							// 支払いセレクトを設定
							m_PayTypeSelect.EnableList = false;
							m_PayTypeSelect.Index = 1;
						}
						else if(shopData.sale_invitation_point != 0) {
							// 支払いセレクト表示
							GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject, true);
							m_PayTypeSelect.gameObject.SetActiveRecursively(true);
							// 支払いセレクトを設定
							m_PayTypeSelect.EnableList = false;
							m_PayTypeSelect.Index = 2;
						}

						// Derived after the branches above so that it matches the forced index.
						m_nPayType = m_PayTypeSelect.Index+1;
					}
					else {
						iapData = m_ProductDataArray[nId];
						

						if(m_NumSelect.gameObject.active) {
							GameStateManager.DeactivateChildren(m_NumSelect.gameObject);
							m_NumSelect.gameObject.SetActiveRecursively(false);
						}
					}

					if(shopData != null) {
						int nSalePrice = shopData.money_price;
						// The campaign price applies only while a sale runs and this shop id is
						// part of it; otherwise the regular money price is shown.
						if(CampaginSchedulesDataManager.IsSale()) {
							if(CampaginSchedulesDataManager.IsSaleItemId(shopData.id)) {
								nSalePrice = shopData.money_price_campaign;
							}
						}
						else {
							nSalePrice = shopData.money_price;
						}

						string strPriceName;
						// ITEM, AVATER and EMBELM show the price in whichever currency the item
						// sells for. BFBITEM always shows the money price. Only the money line
						// uses the campaign-adjusted price; game point and invitation point prices
						// are shown as stored.
						switch(m_nSubMode) {
						case (int)SUBMODE.ITEM:
						case (int)SUBMODE.AVATER:
						case (int)SUBMODE.EMBELM:
							// ここで名称と価格が変わるのか・・
							m_labelName.Text = shopData.name;
							
							strPriceName = TextDataManager.Change("C_SHOP_LABEL_INFO") + shopData.description + "\n";
							if(shopData.sale_money != 0) {
								strPriceName += 
									TextDataManager.Change("C_SHOP_TEXT_BFBPOINT") +
									TextDataManager.Change("C_SHOP_LABEL_PRICE") +
									nSalePrice +
									"\n";
							}
							else if(shopData.sale_game_point != 0) {
								strPriceName += 
									TextDataManager.Change("C_SHOP_TEXT_MONEY") +
									TextDataManager.Change("C_SHOP_LABEL_PRICE") +
									shopData.game_point_price +
									"\n";
							}
							else if(shopData.sale_invitation_point != 0) {
								strPriceName += 
									TextDataManager.Change("C_SHOP_TEXT_INVITATIONPOINT") +
									TextDataManager.Change("C_SHOP_LABEL_PRICE") +
									shopData.invitation_point_price +
									"\n";
							}
							m_labelDescription1.Text = strPriceName;
						break;
						case (int)SUBMODE.BFBITEM:
							// ここで名称と価格が変わるのか・・
							m_labelName.Text = shopData.name;
							m_labelDescription1.Text =
								TextDataManager.Change("C_SHOP_LABEL_INFO") + shopData.description + "\n" +
								TextDataManager.Change("C_SHOP_TEXT_BFBPOINT") +
								TextDataManager.Change("C_SHOP_LABEL_PRICE") +
								nSalePrice;
						break;
						}
					}
					else if(iapData != null) {
						// A points product shows the in-period award description instead of its
						// own when an award exists. Which one was shown is kept in
						// haveIapShotItemAward for the period check in OnClickBuyOk.
						m_labelName.Text = iapData.name;

						if (inPeriodIapAwards.ContainsKey(iapData.id))
						{
							m_labelDescription1.Text = inPeriodIapAwards[iapData.id].description + "\n";
							haveIapShotItemAward = true;
						}
						else
						{
							m_labelDescription1.Text = iapData.description + "\n";
							haveIapShotItemAward = false;
						}

						// client_price is shown as stored, followed by the localized currency
						// name.
						m_labelDescription1.Text += TextDataManager.Change("C_SHOP_LABEL_PRICE") + iapData.client_price + TextDataManager.Change("C_COMMON_CURRENCY_NAME");
					}
				}
			}
			else if(m_nSelect < 0) {
				// 表示クリア
				m_labelName.Text = string.Empty;
				// With no selection, the detail labels are emptied.
				m_labelDescription1.Text = string.Empty;
			}
		}
	}

	// CONFモード
	void ConfMode() {
		// OnSelectItemで行っていたのを動かす
		if(m_nCount == 0) {
			// リストはここで隠しておく
			m_WindowTtileItem.active = false;
			m_WindowTtileAvater.active = false;
			m_WindowTtileEmblem.active = false;
			GameStateManager.DeactivateChildren(m_NumSelect.gameObject);
			GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject);
			GameStateManager.DeactivateChildren(m_objBuyButton);
			GameStateManager.DeactivateChildren(m_objDetailButton);
			GameStateManager.DeactivateChildren(m_labelConfAlreadyHave.gameObject);
			m_NumSelect.gameObject.SetActiveRecursively(false);
			m_PayTypeSelect.gameObject.SetActiveRecursively(false);
			m_objBuyButton.SetActiveRecursively(false);
			m_objDetailButton.SetActiveRecursively(false);
			m_labelConfAlreadyHave.gameObject.SetActiveRecursively(false);
			
			// Clearing the wait flag here re-enables input once the confirmation panel has been
			// brought in.
			m_bWait = false;

			// Avatars and emblems can only be owned once, so an owned one swaps the confirm button
			// for the already-owned label. On other tabs this block leaves the confirm button as
			// it is.
			if(m_nSubMode == (int)SUBMODE.AVATER || m_nSubMode == (int)SUBMODE.EMBELM) {
				Hashtable data = (Hashtable)m_CurCoverFlowList.SelectItemData;
				if(data != null) {
					int nId = (int)data["Id"];
					ShopItemData itemData = ShopItemDataManager.Get(nId);
					bool bAlreadyHave = false;
					// ここでアバター/エンブレムの所持判定をして表示を変えるよ
					if(m_nSubMode == (int)SUBMODE.AVATER) {
						bAlreadyHave = checkAlreadyHaveAvater(itemData);
					} else if(m_nSubMode == (int)SUBMODE.EMBELM) {
						bAlreadyHave = checkAlreadyHaveEmblem(itemData);
					}

					GameStateManager.DeactivateChildren(m_objBuyButtonConf, !bAlreadyHave);
					GameStateManager.DeactivateChildren(m_labelConfAlreadyHave.gameObject, bAlreadyHave);
					m_objBuyButtonConf.SetActiveRecursively(!bAlreadyHave);
					m_labelConfAlreadyHave.gameObject.SetActiveRecursively(bAlreadyHave);
				}
			}
		}

		// Runs every frame in CONF. The window title for the tab is set again each frame, and on
		// the avatar tab the preview turns at 15 degrees per second. Example: starting from -45
		// (set in SelectItem), after 2 seconds m_fRotY is -15 and the Y rotation is 165.
		switch(m_nSubMode) {
		case (int)SUBMODE.ITEM:
			m_WindowTtileItem.active = true;
			m_WindowTtileAvater.active = false;
			m_WindowTtileEmblem.active = false;
			break;
		case (int)SUBMODE.AVATER:
			m_WindowTtileItem.active = false;
			m_WindowTtileAvater.active = true;
			m_WindowTtileEmblem.active = false;
			if(m_PreviewParent != null) {
				m_fRotY += 15f * Time.deltaTime;
				// Wrapping keeps the angle below 360, so it cannot grow without bound during a
				// long confirmation.
				if(360.0f <= m_fRotY) {
					m_fRotY -= 360.0f;
				}
				
				m_PreviewParent.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f + m_fRotY, 0f));
			}
			break;
		case (int)SUBMODE.EMBELM:
			m_WindowTtileItem.active = false;
			m_WindowTtileAvater.active = false;
			m_WindowTtileEmblem.active = true;
			break;
		case (int)SUBMODE.BFBITEM:
			m_WindowTtileItem.active = true;
			m_WindowTtileAvater.active = false;
			m_WindowTtileEmblem.active = false;
			break;
		case (int)SUBMODE.BFBPOINT:
			m_WindowTtileItem.active = true;
			m_WindowTtileAvater.active = false;
			m_WindowTtileEmblem.active = false;
			break;
		}
		
		// 状態次第で変更
		if(m_bForceBuyItem == false) {
			m_BackButtonText.Text = TextDataManager.Change("C_SHOP_BUTTON_SELECT_OTHER");
		}
		else {
			m_BackButtonText.Text = TextDataManager.Change("C_GACHA_BUTTON_BACK");
		}
	}

	// RESULTモード
	void ResultMode() {
		// Builds the result page once, on the first frame of RESULT, from the selected cover and
		// m_bResult. The callbacks set m_bResult right after requesting RESULT, in the same frame,
		// so the value is already in place here.
		if(m_nCount == 0) {
			m_bWait = false;
			m_uiPanelManager.BringIn("ResultPanel");	
			m_uiTextPanelManager.BringIn("Result");

			Hashtable data = (Hashtable)m_CurCoverFlowList.SelectItemData;
	
			string strMessage = string.Empty;
			string strName = string.Empty;
			string strPrice = string.Empty;
			string strInfo = string.Empty;
			string strBuyAgain = TextDataManager.Change("C_SHOP_BUTTON_BUY_OTHER_ITEM");
			string strUse = TextDataManager.Change("C_SHOP_BUTTON_USE_ITEM");
			if(m_bResult) {
				strMessage = TextDataManager.Change("C_SHOP_TEXT_BUY_SUCCESS");
			}
			else {
				strMessage = TextDataManager.Change("C_SHOP_TEXT_BUY_FAILURE");
			}
	
			if(data != null) {
				int xItemId = (int)data["Id"];
				ShopItemData itemData = null;
				IapShopItemData iapData = null;

				// Buying any of the listed shop item ids hides the use button on the result page.
				int[] competitionsEntranceTicketID = new int[]
				{
					320, 321, 322,
					323, 324, 325,
					326, 327, 328,
					329, 330, 331,
					332, 333,
				};
				// 大会入場券購入後はボタンを無効化する
				foreach (int _ticketId in competitionsEntranceTicketID)
				{
					if (xItemId == _ticketId)
					{
						useButton.SetActive(false);
						break;
					}
				}
				
				// Shop tabs look up the shop item by id; the points tab reads the product array by
				// index.
				if(m_nSubMode != (int)SUBMODE.BFBPOINT) {
					// ID⇒データ変換
					itemData = ShopItemDataManager.Get(xItemId);
					
					if(itemData != null) {

						// On success, the purchase callback has already added the bought stack
						// before this frame, so the owned count includes this purchase.
						int nHaveNum = GameStateManager.HaveItemStack(itemData.content[0].item_id);

						strName += itemData.name;
						strInfo += TextDataManager.Change("C_SHOP_LABEL_INFO") + itemData.description + "\n";
						int nPrice = itemData.money_price;
						string strPriceName = TextDataManager.Change("C_SHOP_TEXT_BFBPOINT");
						// The price follows m_nPayType as left by OnClickBuyOk, built the same way
						// as the confirmation text in SelectItem.
						if(m_nPayType == 1) {
							if(CampaginSchedulesDataManager.IsSale()) {
								if(CampaginSchedulesDataManager.IsSaleItemId(xItemId)) {
									nPrice = itemData.money_price_campaign;
								}
							}
							else {
								nPrice = itemData.money_price;
							}
							strPriceName = TextDataManager.Change("C_SHOP_TEXT_BFBPOINT");
						}
						else if(m_nPayType == 2) {
							nPrice = itemData.game_point_price;
							strPriceName = TextDataManager.Change("C_SHOP_TEXT_MONEY");
						}
						else if(m_nPayType == 3) {
							nPrice = itemData.invitation_point_price;
							strPriceName = TextDataManager.Change("C_SHOP_TEXT_INVITATIONPOINT");
						}
						switch(m_nSubMode) {
						case (int)SUBMODE.ITEM:
							// Example: quantity 3 per unit, m_nItemNum 2 and unit price 50 show a
							// buy count of 6 and a total of 100.
							strInfo += TextDataManager.Change("C_SHOP_LABEL_ITEM_COUNT") + nHaveNum + "\n";
							strPrice += strPriceName + TextDataManager.Change("C_SHOP_LABEL_UNIT_PRICE") + nPrice + "\n";
							strPrice += TextDataManager.Change("C_SHOP_LABEL_BUY_COUNT") + itemData.content[0].quantity * m_nItemNum + "\n";
							strPrice += TextDataManager.Change("C_SHOP_LABEL_TOTAL_PRICE") + m_nItemNum * nPrice + "\n";
						break;
						case (int)SUBMODE.AVATER:
							strPrice += strPriceName + TextDataManager.Change("C_SHOP_LABEL_PRICE") + nPrice + "\n";
							strBuyAgain = TextDataManager.Change("C_SHOP_BUTTON_BUY_OTHER_ITEM");
							strUse = TextDataManager.Change("C_SHOP_BUTTON_USE_AVATER");
						break;
						case (int)SUBMODE.EMBELM:
							strPrice += strPriceName + TextDataManager.Change("C_SHOP_LABEL_PRICE") + nPrice + "\n";
							strBuyAgain = TextDataManager.Change("C_SHOP_BUTTON_BUY_OTHER_EMBLEM");
							strUse = TextDataManager.Change("C_SHOP_BUTTON_USE_EMBLEM");
						break;
						// Money items always show the money price. The totals multiply it by the
						// count in the same way as on the item tab.
						case (int)SUBMODE.BFBITEM:
							strPrice +=
								TextDataManager.Change("C_SHOP_TEXT_BFBPOINT") +
								TextDataManager.Change("C_SHOP_LABEL_PRICE") +
								nPrice + "\n";
							strPrice += TextDataManager.Change("C_SHOP_LABEL_BUY_COUNT") + itemData.content[0].quantity * m_nItemNum + "\n";
							strPrice +=
								TextDataManager.Change("C_SHOP_LABEL_TOTAL_BFBPOINT") +
								m_nItemNum * nPrice + "\n";
						break;
						default:
						break;
						}
					}
				}
				else {
					// The product is found by the cover's index; only the points submode adds a
					// price line and the points use label.
					iapData = m_ProductDataArray[xItemId];
					
					if(iapData != null) {
						strName += iapData.name;
						strInfo += TextDataManager.Change("C_SHOP_LABEL_INFO") + iapData.description + "\n";

						switch(m_nSubMode) {
						case (int)SUBMODE.BFBPOINT:
							strPrice +=
								TextDataManager.Change("C_SHOP_LABEL_PRICE") +
								iapData.client_price + TextDataManager.Change("C_COMMON_CURRENCY_NAME");
							strBuyAgain = TextDataManager.Change("C_SHOP_BUTTON_BUY_OTHER_ITEM");
							strUse = TextDataManager.Change("C_SHOP_BUTTON_USE_BFBPOINT");
						break;
						}
					}
				}
			}
			
			m_labelResult.Text = strMessage;
			m_labelResTitle.Text = strName;
			m_labelResInfo.Text = strInfo;
			m_labelResInfo2.Text = strPrice;
			// On a forced visit the continue button becomes a back button, matching
			// OnClickBuyContinue leaving the scene.
			if(m_bForceBuyItem == false) {
				m_OtherItemButtonText.Text = strBuyAgain;
			}
			else {
				m_OtherItemButtonText.Text = TextDataManager.Change("C_GACHA_BUTTON_BACK");
			}
			m_UseItemButtonText.Text = strUse;
		}
	}

	// STORE購入準備モード
	void IapWaitMode() {
		// Runs each frame while waiting for the store. When the ready flag is set and a request is
		// pending, it builds the store id, marks a purchase in flight and asks the server for a
		// developer payload; the store purchase itself starts in callbackMessageCreatePayload.
		// When the ready flag is off, it warns the user and goes to RESULT as a failure.
		bool bState = false;
		//IAPSTORE Check
		if(m_bInitIapPurchase) {
			//Request OK
			if(m_bRequestIap){
				IapShopItemData iapData = m_ProductDataArray[m_nItemId];
				Debug.Log("iapData = " + iapData + "\n");
				if(iapData != null) {
					// Store product ids are the bundle id with the product's own id appended
					// directly after it.
					string strProductId = m_strBundleId;
					strProductId += iapData.product_id;

					Debug.Log("@@@@@StoreKitBinding.purchaseProduct = " + strProductId + "\n");
					m_bRequestIapBuy = true;

					m_strProductID = strProductId;
					Debug.Log("bfbandroiddebug : m_strProductID = " + m_strProductID);

					// ここでdeveloperPayload取っておく
					MessageCreatePayload payload = new MessageCreatePayload(callbackMessageCreatePayload, null);
					payload.Send();
				}
				else {
					bState = true;
				}
				// Cleared so the payload request is sent only once. Later frames stay in IAP_WAIT
				// until a billing callback changes the mode.
				m_bRequestIap = false;
			}
		}
		else {
			//Request false
			bState = true;
		}
		
		//ResultModeへいく
		if(bState) {
			Debug.Log("error_A");

			// タッチ無効解除
			DialogManager dialogManager = DialogManager.Instance;
			// IsNetworkAccess is checked so the indicator is removed only while it is shown.
			if(dialogManager.IsNetworkAccess) {
				dialogManager.SubNetworkAccess();
			}

			dialogManager.CallAppliDialog(TextDataManager.Change("C_SHOP_TEXT_DISABLE_PURCHASE"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, null);

			ChangeMode((int)MODE.RESULT);
			m_bResult = false;
		}
	}
	
	/// <summary>
	/// Billing success handler. It copies the purchase into the request body and stores it in
	/// SaveDataManager before contacting the server, so the receipt stays saved unless the server
	/// accepts it. It then sends the receipt; on success it consumes the product so it can be
	/// bought again, sets the user's money from the reply and clears the saved receipt.
	/// </summary>
	public void purchaseSucceededCallback(GooglePurchase purchase)
	{
		Debug.Log("-----------------------------------------------------------------");
		Debug.Log ("purchaseSucceededEvent: " + purchase);


		sendParameterPurchaseShopBFBPoint.signature = purchase.signature;
		sendParameterPurchaseShopBFBPoint.package_name = purchase.packageName;
		sendParameterPurchaseShopBFBPoint.order_id = purchase.orderId;
		sendParameterPurchaseShopBFBPoint.product_id = purchase.productId;
		sendParameterPurchaseShopBFBPoint.developer_payload = purchase.developerPayload;
		sendParameterPurchaseShopBFBPoint.purchase_time = purchase.purchaseTime.ToString();
		// The purchase state enum is sent as its integer value in text form.
		sendParameterPurchaseShopBFBPoint.purchase_state=((int)purchase.purchaseState).ToString();
		sendParameterPurchaseShopBFBPoint.purchase_token = purchase.purchaseToken;

		Debug.Log ("signature = " + sendParameterPurchaseShopBFBPoint.signature );
		Debug.Log ("package_name = " + sendParameterPurchaseShopBFBPoint.package_name );
		Debug.Log ("order_id = " + sendParameterPurchaseShopBFBPoint.order_id );
		Debug.Log ("product_id = " + sendParameterPurchaseShopBFBPoint.product_id );
		Debug.Log ("developer_payload = " + sendParameterPurchaseShopBFBPoint.developer_payload );
		Debug.Log ("purchase_time = " + sendParameterPurchaseShopBFBPoint.purchase_time );
		Debug.Log ("purchase_state = " + sendParameterPurchaseShopBFBPoint.purchase_state );
		Debug.Log ("purchase_token = " + (string.IsNullOrEmpty(sendParameterPurchaseShopBFBPoint.purchase_token) ? "(empty)" : "(set)") );

		// とりあえず保存する用
		if(SaveDataManager.Data.shop_signature != null){ Debug.LogError("Shop lost old receipt=["+SaveDataManager.Data.shop_signature+"]");}
		// A receipt still saved from an earlier purchase is logged and then overwritten; only one
		// receipt is kept at a time.
		SaveDataManager.Data.shop_signature = sendParameterPurchaseShopBFBPoint.signature;
		SaveDataManager.Data.shop_package_name = sendParameterPurchaseShopBFBPoint.package_name;
		SaveDataManager.Data.shop_order_id = sendParameterPurchaseShopBFBPoint.order_id;
		SaveDataManager.Data.shop_product_id = sendParameterPurchaseShopBFBPoint.product_id;
		SaveDataManager.Data.shop_developer_payload = sendParameterPurchaseShopBFBPoint.developer_payload;
		SaveDataManager.Data.shop_purchase_time = sendParameterPurchaseShopBFBPoint.purchase_time;
		SaveDataManager.Data.shop_purchase_state=sendParameterPurchaseShopBFBPoint.purchase_state;
		SaveDataManager.Data.shop_purchase_token=sendParameterPurchaseShopBFBPoint.purchase_token;
		SaveDataManager.Save();

		Debug.Log("-----------------------------------------------------------------");
		// On server failure this returns false without changing mode, so the scene stays in
		// IAP_WAIT and the saved receipt remains.
		MessagePurchaseShopBFBPointStateAndroid pm = new MessagePurchaseShopBFBPointStateAndroid((Message message) => {
			bool bState = false;
			MessagePurchaseShopBFBPointStateAndroid msg = (MessagePurchaseShopBFBPointStateAndroid)message;
			if(message.IsSuccess) {
				//一度消化しておく(擬似消費型の為)
				GoogleIAB.consumeProduct(SaveDataManager.Data.shop_product_id);

				UserData userData = GameStateManager.UserData.Value;
				userData.Money = msg.Money;
				userData.AfterSetup();

				// とりあえずクリア
				SaveDataManager.Data.shop_signature = null;
				SaveDataManager.Data.shop_package_name = null;
				SaveDataManager.Data.shop_order_id = null;
				SaveDataManager.Data.shop_product_id = null;
				SaveDataManager.Data.shop_developer_payload = null;
				SaveDataManager.Data.shop_purchase_time = null;
				SaveDataManager.Data.shop_purchase_state = null;
				SaveDataManager.Data.shop_purchase_token = null;
				SaveDataManager.Save();

				bState = true;
				
				Debug.Log("m_nBFBPointBuyPrice = " + m_nBFBPointBuyPrice.ToString());
			}
			
			if(!bState) {
				return bState;
			}

			// Without m_bRequestIapBuy, the purchase did not come from this screen's buy flow, for
			// example during recovery. The money is still updated, but no result page is shown.
			if(!m_bRequestIapBuy) {
				// 購入リストアみたいなとき
				Debug.LogError("SKIP VIEW: purchaseSuccessful receipt="+sendParameterPurchaseShopBFBPoint.signature);

				// DELIVERY（お試しガチャお試しくじ）で飛んできた時以外はここで処理すると取り過ぎ・・
				return true;
			}
			// Cleared before moving on, so a later stray callback is treated as not user-started.
			m_bRequestIapBuy = false;
			
			// リザルトへ渡す前にはここに回すが、途中で戻るとrequestから抜け出すので
			ChangeMode((int)MODE.RESULT);

			// 結果
			m_bResult = bState;
			
			return bState;
		}, sendParameterPurchaseShopBFBPoint);

		pm.Send();

	}

	/// <summary>
	/// Billing failure handler: ignored unless a user purchase is in flight; otherwise it clears
	/// the flag and shows RESULT as a failure.
	/// </summary>
	public void purchaseFailedCallback(string strError)
	{
		if(!m_bRequestIapBuy) {
			// 購入リストアみたいなとき
			Debug.LogError("SKIP VIEW: purchaseFailed error="+strError);
			return;
		}
		
		m_bRequestIapBuy = false;
		
		// リザルトへ渡す前にはここに回すが、途中で戻るとrequestから抜け出すので
		ChangeMode((int)MODE.RESULT);
		
		// 結果
		m_bResult = false;
	}

	/// <summary>
	/// Server reply to the payload request. It stores the payload and starts the store purchase for
	/// m_strProductID with the success and failure handlers above, and returns false when no
	/// message arrives.
	/// </summary>
	public bool callbackMessageCreatePayload(Network.Message pMessage){
		if(pMessage != null){
			MessageCreatePayload sendMessage = (MessageCreatePayload) pMessage;
			if(sendMessage != null){
				m_strDeveloperPayload = sendMessage.getPayload ();
				Debug.Log("m_strDeveloperPayload = " + m_strDeveloperPayload.ToString());
				BFBGoogleIABEventListener.purchaseProduct(m_strProductID, m_strDeveloperPayload, purchaseSucceededCallback, purchaseFailedCallback);
				return true;
			
			}
		}
		return false;
	}
	
	// アイテム
	void SetupItemTab (AssetBundle _bundle)
	{
		// Builds the item tab: hides the purchase controls, then creates one Hashtable per
		// ITEM-category shop entry with Name, Id (the shop item id) and Type, plus a loaded
		// texture under SetTexture or a resource path under Image. The array is handed to the list
		// with CoverFlowListItem as the item type.
		m_WindowTtileItem.active = false;
		m_WindowTtileAvater.active = false;
		m_WindowTtileEmblem.active = false;
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject);
		GameStateManager.DeactivateChildren(m_objBuyButton);
		GameStateManager.DeactivateChildren(m_objDetailButton);
		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);
		m_objBuyButton.SetActiveRecursively(false);
		m_objDetailButton.SetActiveRecursively(false);
		m_ItemCoverFlowList.Clear ();
		ShopItemData[] listItemData = ShopItemDataManager.MakeList(ShopItemCategoryId.ITEM);
		Hashtable[] dataShop = new Hashtable[listItemData.Length];
		int nCount = 0;
		foreach(ShopItemData itemData in listItemData) {
			Debug.LogWarning("Length: " + listItemData.Length + ", Name: " + itemData.name +  ", Texture: " + itemData.icon_id + ", Bundle: " + (_bundle != null ? _bundle.name : "null"));
			dataShop [nCount] = new Hashtable();
			dataShop [nCount].Add("Name", itemData.name);
			dataShop [nCount].Add("Id", itemData.id);
			dataShop [nCount].Add("Type", (int)itemData.category_id);
			if(_bundle != null){
				dataShop [nCount].Add("SetTexture", _bundle.Load(itemData.icon_id) as Texture2D);
			}else{
				dataShop [nCount].Add("Image", m_strIconPath + itemData.icon_id);
			}
			nCount++;
		}
		Type t = typeof(CoverFlowListItem);
		m_ItemCoverFlowList.SetItem(t, dataShop);
	}

	// アバター
	void SetupAvaterTab (int nAvaterType,AssetBundle _bundle)
	{
		// Same entry format built from AVATAR_SET entries. It also clears the list selection, the
		// tracked selection and the detail labels, so no stale pick survives a rebuild.
		m_WindowTtileItem.active = false;
		m_WindowTtileAvater.active = false;
		m_WindowTtileEmblem.active = false;
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject);
		GameStateManager.DeactivateChildren(m_objBuyButton);
		GameStateManager.DeactivateChildren(m_objDetailButton);
		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);
		m_objBuyButton.SetActiveRecursively(false);
		m_objDetailButton.SetActiveRecursively(false);
		m_AvaterCoverFlowList.Clear ();
		m_AvaterCoverFlowList.SelectIndex = -1;

		m_nSelect = -1;
		m_nLastSelect = -1;

		m_labelName.Text = string.Empty;
		m_labelDescription1.Text = string.Empty;

		ShopItemData[] listItemData = ShopItemDataManager.MakeList(ShopItemCategoryId.AVATAR_SET);
		Hashtable[] dataShop = new Hashtable[listItemData.Length];
		int nCount = 0;
		foreach(ShopItemData itemData in listItemData) {
			dataShop [nCount] = new Hashtable();
			dataShop [nCount].Add("Name", itemData.name);
			dataShop [nCount].Add("Id", itemData.id);
			dataShop [nCount].Add("Type", (int)itemData.category_id);
			if(_bundle != null){
				dataShop [nCount].Add("SetTexture", _bundle.Load(itemData.icon_id) as Texture2D);
			}else{
				dataShop [nCount].Add("Image", m_strIconPath + itemData.icon_id);
			}
			nCount++;
		}
		Type t = typeof(CoverFlowListItem);
		m_AvaterCoverFlowList.SetItem(t, dataShop);
	}

	// エンブレム
	void SetupEmblemTab (AssetBundle _bundle)
	{
		// Same entry format built from EMBLEM entries. When no bundle is present, the emblem path
		// prefix is used instead of the item prefix.
		m_WindowTtileItem.active = false;
		m_WindowTtileAvater.active = false;
		m_WindowTtileEmblem.active = false;
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject);
		GameStateManager.DeactivateChildren(m_objBuyButton);
		GameStateManager.DeactivateChildren(m_objDetailButton);
		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);
		m_objBuyButton.SetActiveRecursively(false);
		m_objDetailButton.SetActiveRecursively(false);
		m_EmblemCoverFlowList.Clear ();

		ShopItemData[] listItemData = ShopItemDataManager.MakeList(ShopItemCategoryId.EMBLEM);
		Hashtable[] dataShop = new Hashtable[listItemData.Length];
		int nCount = 0;
		foreach(ShopItemData itemData in listItemData) {
			dataShop [nCount] = new Hashtable();
			dataShop [nCount].Add("Name", itemData.name);
			dataShop [nCount].Add("Id", itemData.id);
			dataShop [nCount].Add("Type", (int)itemData.category_id);
			if(_bundle != null){
				dataShop [nCount].Add("SetTexture", _bundle.Load(itemData.icon_id) as Texture2D);
			}else{
				dataShop [nCount].Add("Image", m_strEmblemPath + itemData.icon_id);
			}
			nCount++;
		}
		Type t = typeof(CoverFlowListItem);
		m_EmblemCoverFlowList.SetItem(t, dataShop);
	}

	// BFBアイテム
	void SetupBFBItemTab (AssetBundle _bundle)
	{
		// Lists every shop item sold for money, whatever its category, in two passes. The first
		// pass counts entries with nonzero sale_money to size the array; the second fills it in
		// table order. Example: 5 entries where only the 2nd and 4th sell for money give an array
		// of 2, filled at pos 0 and 1.
		m_WindowTtileItem.active = false;
		m_WindowTtileAvater.active = false;
		m_WindowTtileEmblem.active = false;
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject);
		GameStateManager.DeactivateChildren(m_objBuyButton);
		GameStateManager.DeactivateChildren(m_objDetailButton);
		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);
		m_objBuyButton.SetActiveRecursively(false);
		m_objDetailButton.SetActiveRecursively(false);
		m_BFBItemCoverFlowList.Clear ();

		// Both loops index AllDataToArray up to Count, so the array must hold at least Count
		// entries.
		int max = (int)ShopItemDataManager.Count;
		int uri = 0;
		ShopItemData[] allShopItem = ShopItemDataManager.AllDataToArray;
		// マネー売りしているものをカウント
		for(int i = 0; i < max; i++) {
			ShopItemData itemData = allShopItem[i];
			if(itemData.sale_money != 0) {
				uri++;
			}
		}
		
		Hashtable[] dataShop = new Hashtable[uri];
		int nCount = 0;
		int pos = 0;
		while(nCount < max) {
			ShopItemData itemData = allShopItem[nCount];
			// マネー売りしているものを
			if(itemData.sale_money != 0) {
				dataShop [pos] = new Hashtable();
				dataShop [pos].Add("Name", itemData.name);
				dataShop [pos].Add("Id", itemData.id);
				dataShop [pos].Add("Type", (int)itemData.category_id);
				if(_bundle != null){
					dataShop [pos].Add("SetTexture", _bundle.Load(itemData.icon_id) as Texture2D);
				}else{
					dataShop [pos].Add("Image", m_strIconPath + itemData.icon_id);
				}
				pos++;
			}
			nCount++;
		}
		Type t = typeof(CoverFlowListItem);
		m_BFBItemCoverFlowList.SetItem(t, dataShop);
	}

	// BFBポイント
	void SetupBFBPointTab (AssetBundle _bundle)
	{
		// Fills the points list from the Android IAP products and keeps them in
		// m_ProductDataArray. Each cover's Id is its array index, 0 to n-1, and SelectMode,
		// SelectItem, IapWaitMode and OnClickBuyOk index the array with it. The product ids are
		// also collected to look up in-period awards.
		m_WindowTtileItem.active = false;
		m_WindowTtileAvater.active = false;
		m_WindowTtileEmblem.active = false;
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject);
		GameStateManager.DeactivateChildren(m_objBuyButton);
		GameStateManager.DeactivateChildren(m_objDetailButton);
		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);
		m_objBuyButton.SetActiveRecursively(false);
		m_objDetailButton.SetActiveRecursively(false);
		m_BFBPointCoverFlowList.Clear ();

		// ここでIAPの準備をします
		IapShopItemData.Target target = IapShopItemData.Target.Iphone;
		// The target is overwritten, so only Android products are listed.
		target = IapShopItemData.Target.Android;
		IapShopItemData[] listItemData = IapShopItemDataManager.MakeList(target);
		int nProductLength = listItemData.Length;
		
		// 期間内キャンペーン生成
		List<int> inPeriodIapItem = new List<int>();
		
		// リストを扱いやすい配列にブチ込む
		Hashtable[] dataShop = new Hashtable[nProductLength];
		m_ProductDataArray = new IapShopItemData[nProductLength];
		m_BFBPointCoverFlowList.Clear ();
		for(int i = 0; i < nProductLength; i++) {
			IapShopItemData itemData = listItemData[i];
			m_ProductDataArray[i] = itemData;
			dataShop [i] = new Hashtable();
			dataShop [i].Add("Name", itemData.name);
			// そのまま番号で控えることにするよ
			dataShop [i].Add("Id", i);
			if(_bundle != null){
				dataShop [i].Add("SetTexture", _bundle.Load(itemData.image_id) as Texture2D);
			}else{
				dataShop [i].Add("Image", m_strIconPath + itemData.image_id);
			}
			
			// 期間内IAPアイテムIDを集めよう
			inPeriodIapItem.Add(itemData.id);
		}

		// 期間内キャンペーン 集団 生成
		inPeriodIapAwards = IapShopItemAwardsDataManager.GetInPeriodIapItem(inPeriodIapItem);

		Type t = typeof(CoverFlowListItem);
		m_BFBPointCoverFlowList.SetItem(t, dataShop);
	}

	/// <summary>
	/// Asks the IAP table for products of both targets. On a null list it warns the user and goes
	/// to login when the dialog closes. Otherwise it builds and logs the store ids (bundle id
	/// followed by product id) and sets the static ready flag that IapWaitMode and OnClickBuyOk
	/// require.
	/// </summary>
	void CheckInAppPurchaseProducts() {
		IapShopItemData[] iapListItemData = IapShopItemDataManager.MakeList(IapShopItemData.Target.Both);
		if(iapListItemData == null) {
			// ここで問題発生させて
			DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_SHOP_ERROR_IAP_MAKE_LIST"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (Dialog dialog, int result) => {
				GameStateManager.GotoLogin();
			});
			return;
		}

		string[] productIdentifiers = new string[iapListItemData.Length];
		for(int i=0; i < iapListItemData.Length; ++i) {
			productIdentifiers[i] = m_strBundleId + iapListItemData[i].product_id;
			Debug.Log("@@@@@StoreKitBinding.requestProductData = " + productIdentifiers[i] + "\n");
		}
		m_bInitIapPurchase = true;

		return;
	}

	/// <summary>
	/// Same list fill as SetupBFBPointTab, but over products for both targets and without the award
	/// lookup. A null list gives the same warning and login redirect.
	/// </summary>
	void InitInAppPurchase(AssetBundle _bundle) {
		IapShopItemData[] listItemData = IapShopItemDataManager.MakeList(IapShopItemData.Target.Both);
		if(listItemData == null) {
			// ここで問題発生させて
			DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_SHOP_ERROR_IAP_MAKE_LIST"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (Dialog dialog, int result) => {
				GameStateManager.GotoLogin();
			});
			return;
		}
		
		// リストを扱いやすい配列にブチ込む
		int nProductLength = listItemData.Length;
		Hashtable[] dataShop = new Hashtable[nProductLength];
		m_ProductDataArray = new IapShopItemData[nProductLength];
		m_BFBPointCoverFlowList.Clear ();
		for(int i = 0; i < nProductLength; i++) {
			IapShopItemData itemData = listItemData[i];
			m_ProductDataArray[i] = itemData;
			dataShop [i] = new Hashtable();
			dataShop [i].Add("Name", itemData.name);
			// そのまま番号で控えることにするよ
			dataShop [i].Add("Id", i);
			if(_bundle != null){
				dataShop [i].Add("SetTexture", _bundle.Load(itemData.image_id) as Texture2D);
			}else{
				dataShop [i].Add("Image", m_strIconPath + itemData.image_id);
			}
		}
		Type t = typeof(CoverFlowListItem);
		m_BFBPointCoverFlowList.SetItem(t, dataShop);
	}
	
	// プレビューを消す
	public void DestroyPreviewObj(){
		// プレビューオブジェクトの削除
		GameObject.Destroy(m_PreviewParent);
		
		// The avatar models are destroyed as well as their parent, and the flat preview object is
		// hidden, so any tab can call this before showing its own preview.
		foreach(GameObject obj in m_PreviewPlayer) {
			GameObject.Destroy(obj);
		}

		m_PreviewItemObj.active = false;
	}
	
	// 選択
	public void OnSelPayType() {
		// 支払い方法
		m_nPayType = m_PayTypeSelect.Index+1;
	}

	// アイテムタブ
	public void OnClickItemTab() {
		// Button entry points call the Click variants with true to clear the list selection.
		// Cancel and continue call them with false to keep the last selected cover.
		ClickItemTab(true);
	}

	// アイテムタブ
	public void ClickItemTab(bool clearSelect) {
		// Resets to the item list: removes any preview, hides the purchase controls, clears the
		// labels, brings in the item panels and resets the tracked selection so SelectMode redraws
		// the labels on the next pick.
		DestroyPreviewObj();

		m_WindowTtileItem.active = false;
		m_WindowTtileAvater.active = false;
		m_WindowTtileEmblem.active = false;
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject);
		GameStateManager.DeactivateChildren(m_objBuyButton);
		GameStateManager.DeactivateChildren(m_objDetailButton);
		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);
		m_objBuyButton.SetActiveRecursively(false);
		m_objDetailButton.SetActiveRecursively(false);
		
		m_labelName.Text = string.Empty;
		m_labelDescription1.Text = string.Empty;

		m_uiPanelManager.BringIn("ItemPanel");
		m_uiTextPanelManager.BringIn("Select");
		
		m_nSelect = -1;
		m_nLastSelect = -1;
		
		ChangeMode((int)MODE.SELECT);
		// Submode and current list change at once, unlike the mode, which switches at the end of
		// the frame; SelectMode reads them on its next run.
		m_nSubMode = (int)SUBMODE.ITEM;
		m_CurCoverFlowList = m_ItemCoverFlowList;
		Debug.LogWarning(clearSelect);
		if(clearSelect)
		{
			m_CurCoverFlowList.SelectIndex = -1;
		}
	}
	
	// アバタータブ
	public void OnClickAvaterTab() {
		ClickAvaterTab(true);
	}
	
	// アバタータブ
	public void ClickAvaterTab(bool clearSelect) {
		// Same reset as the item tab for avatars. It ends by calling OnClickShirt, which only
		// logs.
		DestroyPreviewObj();

		m_WindowTtileItem.active = false;
		m_WindowTtileAvater.active = false;
		m_WindowTtileEmblem.active = false;
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject);
		GameStateManager.DeactivateChildren(m_objBuyButton);
		GameStateManager.DeactivateChildren(m_objDetailButton);
		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);
		m_objBuyButton.SetActiveRecursively(false);
		m_objDetailButton.SetActiveRecursively(false);
		
		m_labelName.Text = string.Empty;
		m_labelDescription1.Text = string.Empty;

		m_uiPanelManager.BringIn("AvaterPanel");
		m_uiTextPanelManager.BringIn("Select");
		
		m_nSelect = -1;
		m_nLastSelect = -1;
		
		ChangeMode((int)MODE.SELECT);
		m_nSubMode = (int)SUBMODE.AVATER;
		m_CurCoverFlowList = m_AvaterCoverFlowList;
		if(clearSelect)
		{
			m_CurCoverFlowList.SelectIndex = -1;
		}
		OnClickShirt();
	}
	
	// エンブレムタブ
	public void OnClickEmblemTab() {
		ClickEmblemTab(true);
	}

	// エンブレムタブ
	public void ClickEmblemTab(bool clearSelect) {
		// Same reset as the item tab, for the emblem list and panel.
		DestroyPreviewObj();
		
		m_WindowTtileItem.active = false;
		m_WindowTtileAvater.active = false;
		m_WindowTtileEmblem.active = false;
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject);
		GameStateManager.DeactivateChildren(m_objBuyButton);
		GameStateManager.DeactivateChildren(m_objDetailButton);
		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);
		m_objBuyButton.SetActiveRecursively(false);
		m_objDetailButton.SetActiveRecursively(false);
		
		m_labelName.Text = string.Empty;
		m_labelDescription1.Text = string.Empty;

		m_uiPanelManager.BringIn("EmblemPanel");
		m_uiTextPanelManager.BringIn("Select");
		
		m_nSelect = -1;
		m_nLastSelect = -1;
		
		ChangeMode((int)MODE.SELECT);
		m_nSubMode = (int)SUBMODE.EMBELM;
		m_CurCoverFlowList = m_EmblemCoverFlowList;
		if(clearSelect)
		{
			m_CurCoverFlowList.SelectIndex = -1;
		}
	}
	
	// BFB(マネー)アイテムタブ
	public void OnClickBFBItemTab() {
		ClickBFBItemTab(true);
	}
	
	// BFB(マネー)アイテムタブ
	public void ClickBFBItemTab(bool clearSelect) {
		// The money item tab reuses the item tab completely, so this path sets the ITEM submode
		// and the item list as current, not m_BFBItemCoverFlowList.
		ClickItemTab(clearSelect);
	}
	
	// BFBポイント
	public void OnClickBFBPointButton() {
		ClickBFBPointButton(true);
	}
	
	// BFBポイント
	public void ClickBFBPointButton(bool clearSelect) {
		// Same reset for the points tab. The cover ids of its list are product indexes, not shop
		// item ids.
		DestroyPreviewObj();
		
		m_WindowTtileItem.active = false;
		m_WindowTtileAvater.active = false;
		m_WindowTtileEmblem.active = false;
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject);
		GameStateManager.DeactivateChildren(m_objBuyButton);
		GameStateManager.DeactivateChildren(m_objDetailButton);
		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);
		m_objBuyButton.SetActiveRecursively(false);
		m_objDetailButton.SetActiveRecursively(false);
		
		m_labelName.Text = string.Empty;
		m_labelDescription1.Text = string.Empty;

		m_uiPanelManager.BringIn("BFBPointPanel");
		m_uiTextPanelManager.BringIn("Select");
		
		m_nSelect = -1;
		m_nLastSelect = -1;
		
		ChangeMode((int)MODE.SELECT);
		m_nSubMode = (int)SUBMODE.BFBPOINT;
		m_CurCoverFlowList = m_BFBPointCoverFlowList;
		if(clearSelect)
		{
			m_CurCoverFlowList.SelectIndex = -1;
		}
	}

	// ターゲット以下の全レイヤを変更する
	void ChangeTargetLayer(Transform target, string layerName) {
		// Sets the named layer on target, then walks its children; the recursive call sets each
		// child's own descendants in turn.
		target.gameObject.layer = LayerMask.NameToLayer(layerName);
		
		foreach(Transform child in target) {
			child.gameObject.layer = LayerMask.NameToLayer(layerName);
			ChangeTargetLayer(child, layerName);
		}
	}
	
	// 購入ボタン
	public void OnClickBuy() {
		
		// The purchase controls are hidden even when the click is then refused because a request
		// is pending. Otherwise the confirmation opens through SelectItem and the camera is set up
		// again for the preview.
		m_WindowTtileItem.active = false;
		m_WindowTtileAvater.active = false;
		m_WindowTtileEmblem.active = false;
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject);
		GameStateManager.DeactivateChildren(m_objBuyButton);
		GameStateManager.DeactivateChildren(m_objDetailButton);
		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);
		m_objBuyButton.SetActiveRecursively(false);
		m_objDetailButton.SetActiveRecursively(false);
		
		// 待ちでは押せない
		if(m_bWait) {
			return;
		}
		
		OnSelectItem();
		
		CameraUtility.setupCamera();
	}
	
	// 詳細ボタン
	public void OnClickDetail() {
		
		// Same as the buy button without the camera setup: hides the controls, then opens the
		// confirmation unless a request is pending.
		m_WindowTtileItem.active = false;
		m_WindowTtileAvater.active = false;
		m_WindowTtileEmblem.active = false;
		GameStateManager.DeactivateChildren(m_NumSelect.gameObject);
		GameStateManager.DeactivateChildren(m_PayTypeSelect.gameObject);
		GameStateManager.DeactivateChildren(m_objBuyButton);
		GameStateManager.DeactivateChildren(m_objDetailButton);
		m_NumSelect.gameObject.SetActiveRecursively(false);
		m_PayTypeSelect.gameObject.SetActiveRecursively(false);
		m_objBuyButton.SetActiveRecursively(false);
		m_objDetailButton.SetActiveRecursively(false);
		
		// 待ちでは押せない
		if(m_bWait) {
			return;
		}

		OnSelectItem();
	}
	
	// アイテムの選択
	public void OnSelectItem() {
		// Both selection entry points lead to SelectItem.
		SelectItem();
	}
	
	// アイテムの選択
	public void SelectItem() {
		
		// 待ちでは押せない
		if(m_bWait) {
			return;
		}
		
		// Opens the confirmation for the selected cover. It refuses while waiting, with no current
		// list or with no selection. Otherwise it sets the count, requests CONF, brings in the
		// confirmation panels, prepares a preview (a texture, or two posed avatars for uniforms)
		// and writes the title, info and price text.
		if(m_CurCoverFlowList == null) {
			return;
		}
		
		// 最終処理で使うものはここで取っておく
		if(m_CurCoverFlowList.SelectIndex < 0) {
			return;
		}
		
		// 個数設定
		m_nItemNum = 1;
		switch(m_nSubMode) {
		case (int)SUBMODE.ITEM:
		case (int)SUBMODE.BFBITEM:
			// Only item tabs buy in quantity; picker index 0 means one unit.
			m_nItemNum = m_NumSelect.Index + 1;
		break;
		}

		m_nSelect = m_CurCoverFlowList.SelectIndex;
		Hashtable data = (Hashtable)m_CurCoverFlowList.SelectItemData;
		Transform texture = (Transform)m_CurCoverFlowList.SelectItem;
		// texture is the selected cover's transform. All three values must be present, or nothing
		// changes and the mode stays SELECT.
		if(texture != null && data != null && m_nSelect >= 0) {
			CoverFlowListItem coverFlow = texture.GetComponent<CoverFlowListItem>();
			
			ChangeMode((int)MODE.CONF);
			
			Debug.Log("Select = " + m_CurCoverFlowList.SelectIndex);
			
			m_uiPanelManager.BringIn("ConfPanel");
			m_uiTextPanelManager.BringIn("Conf");
			
			
			int nId = (int)data["Id"];
			string strDescription = string.Empty;
			string strPrice = string.Empty;
			string strInfo = string.Empty;
			ShopItemData shopData = null;
			IapShopItemData iapData = null;
			
			// Reset first so a failed lookup leaves no old id behind. It is set below to the shop
			// item id or to the product index.
			m_nItemId = -1;
			switch(m_nSubMode) {
			case (int)SUBMODE.ITEM:
			case (int)SUBMODE.EMBELM:
			case (int)SUBMODE.BFBITEM:
				shopData = ShopItemDataManager.Get(nId);
				
				// プレビューイメージを変える
				m_PreviewItemObj.renderer.material.mainTexture = coverFlow.GetItemTexture();
				m_PreviewItemObj.active = true;
				break;
			case (int)SUBMODE.BFBPOINT:
				m_nItemId = nId;
				iapData = m_ProductDataArray[nId];
				
				// プレビューイメージを変える
				m_PreviewItemObj.renderer.material.mainTexture = coverFlow.ItemTexture;
				m_PreviewItemObj.active = true;
				break;
			case (int)SUBMODE.AVATER:
				shopData = ShopItemDataManager.Get(nId);
				if(shopData != null) {
					UserData userData = GameStateManager.UserData.Value;
					if(userData != null) {
						// The preview uniforms start from the user's current ones, and each
						// content item applies itself through SetupUniform by ref, so the preview
						// shows the set on top of what is already worn.
						UniformAvatarInfomation[] data2 = userData.GetUniforms();
						foreach(ShopItemContentData v in shopData.content) {
							ItemData itemData = v.itemData;
							itemData.SetupUniform(ref data2);
						}

						m_PreviewItemObj.active = false;
						
						DestroyPreviewObj();
						
						// Starting angle for ConfMode's rotation; ConfMode adds 180 to it when
						// setting the rotation.
						m_fRotY = -45.0f;
						
						// 二人分作る
						m_PreviewParent = new GameObject("Preview parent");
						// A fixed depth of 550 places the preview at a set distance whatever the
						// anchor's z value is.
						m_PreviewParent.transform.position = new Vector3(m_posPreview.transform.position.x, m_posPreview.transform.position.y, 550f);

						PlayerAvatar.AvatarInfomation avatarInfomation = new PlayerAvatar.AvatarInfomation();
						PlayerAvatarInfomation mePlayerAvatarInfomation = new PlayerAvatarInfomation();

						// One model per avatar type. The goalkeeper gets number 1, no turn and x
						// -75; the other type gets number 10, a -45 degree turn and x +75. All are
						// scaled by 140 and lowered 145 below the parent position.
						for(PlayerAvatarType type = PlayerAvatarType.FieldPlayer; type < PlayerAvatarType.Num; ++type) {
							int number = type == PlayerAvatarType.GoalKeeper ? 1 : 10;
							float rotationY = type == PlayerAvatarType.GoalKeeper ? 0 : -45;
							float localPositionX = type == PlayerAvatarType.GoalKeeper ? -75 : 75;

							mePlayerAvatarInfomation.uniform = data2[(int)type];
							mePlayerAvatarInfomation.number = number;
							avatarInfomation.SetInfomation(mePlayerAvatarInfomation);

							PlayerAvatar.AvatarController playerAvatarController = PlayerAvatar.AvatarController.Create(avatarInfomation);
							playerAvatarController.name = "Preview " + type.ToString();
							playerAvatarController.gameObject.transform.localScale = new Vector3(140, 140, 140);
							playerAvatarController.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, rotationY, 0f));
							// localPosition is set before parenting, so at this point it acts as a
							// world position. Assigning transform.parent afterwards keeps that
							// world placement.
							playerAvatarController.gameObject.transform.localPosition = m_PreviewParent.transform.position + new Vector3(localPositionX, -145f, 0);
							// Models go to the Default layer; on narrow aspect ratios
							// setAvaterCameraLayerForIPad then moves the whole preview to
							// GUI-Standard.
							ChangeTargetLayer(playerAvatarController.gameObject.transform, "Default");

							playerAvatarController.PlayAnimation(PlayerAvatar.AnimationId.C_Select);

							m_PreviewPlayer[(int)type] = playerAvatarController.gameObject;
							playerAvatarController.gameObject.transform.parent = m_PreviewParent.transform;
						}

						setAvaterCameraLayerForIPad(m_PreviewParent);
					}
				}
				break;
			}
			
			if(shopData != null) {
				int itemId = shopData.id;
				// The owned count comes from the first content item. m_nItemId becomes the shop
				// item id that the purchase request sends.
				int myItemNum = GameStateManager.HaveItemStack(shopData.content[0].item_id);
				m_nItemId = itemId;
				
				// ここで変わる事があるよ
				strDescription += shopData.name;
				
				strInfo += TextDataManager.Change("C_SHOP_LABEL_INFO") + shopData.description + "\n";
				
				
				// The pay type is read again from the picker, which SelectMode has already locked
				// to the item's currency.
				m_nPayType = m_PayTypeSelect.Index+1;
				int nPrice = shopData.money_price;
				string strPriceName = TextDataManager.Change("C_SHOP_TEXT_BFBPOINT");
				if(m_nPayType == 1) {
					if(CampaginSchedulesDataManager.IsSale()) {
						if(CampaginSchedulesDataManager.IsSaleItemId(itemId)) {
							nPrice = shopData.money_price_campaign;
						}
					}
					else {
						nPrice = shopData.money_price;
					}
					strPriceName = TextDataManager.Change("C_SHOP_TEXT_BFBPOINT");
				}
				else if(m_nPayType == 2) {
					nPrice = shopData.game_point_price;
					strPriceName = TextDataManager.Change("C_SHOP_TEXT_MONEY");
				}
				else if(m_nPayType == 3) {
					nPrice = shopData.invitation_point_price;
					strPriceName = TextDataManager.Change("C_SHOP_TEXT_INVITATIONPOINT");
				}
				switch(m_nSubMode) {
				case (int)SUBMODE.ITEM:
					strInfo += TextDataManager.Change("C_SHOP_LABEL_ITEM_COUNT") + myItemNum + "\n";
					strPrice += strPriceName +
						TextDataManager.Change("C_SHOP_LABEL_UNIT_PRICE") +
						nPrice + "\n";
					// Example: quantity 3, count 2 and unit price 50 give a buy count of 6 and a
					// total of 100.
					strPrice += TextDataManager.Change("C_SHOP_LABEL_BUY_COUNT") + shopData.content[0].quantity * m_nItemNum + "\n";
					strPrice += TextDataManager.Change("C_SHOP_LABEL_TOTAL_PRICE") +
						m_nItemNum * nPrice + "\n";
				break;
				case (int)SUBMODE.AVATER:
					strPrice += strPriceName +
						TextDataManager.Change("C_SHOP_LABEL_PRICE") +
						nPrice + "\n";
				break;
				case (int)SUBMODE.EMBELM:
					strPrice += strPriceName +
						TextDataManager.Change("C_SHOP_LABEL_PRICE") +
						nPrice + "\n";
				break;
				case (int)SUBMODE.BFBITEM:
					strPrice +=
						TextDataManager.Change("C_SHOP_TEXT_BFBPOINT") +
						TextDataManager.Change("C_SHOP_LABEL_PRICE") +
						nPrice + "\n";
					strPrice += TextDataManager.Change("C_SHOP_LABEL_BUY_COUNT") + shopData.content[0].quantity * m_nItemNum + "\n";
					strPrice +=
						TextDataManager.Change("C_SHOP_LABEL_TOTAL_BFBPOINT") +
						m_nItemNum * nPrice + "\n";
				break;
				default:
				break;
				}
			}
			else if(iapData != null) {
				m_nItemId = nId;
				
				// ここで変わる事があるよ
				strDescription += iapData.name;
				
				strInfo += TextDataManager.Change("C_SHOP_LABEL_INFO") + iapData.description + "\n";
				
				// Points products have one fixed price, and no quantity applies.
				strPrice +=
					TextDataManager.Change("C_SHOP_LABEL_PRICE") +
					iapData.client_price + TextDataManager.Change("C_COMMON_CURRENCY_NAME") + "\n";
			}
			
			// それぞれで変わる情報
			m_labelConfTitle.Text = strDescription;
			m_labelConfInfo.Text = strInfo;
			m_labelConfInfo2.Text = strPrice;
		}
	}

	// アバタープレビューの際カメラのレイヤーを変更する
	private void setAvaterCameraLayerForIPad(GameObject pGameObject)
	{
		// An aspect ratio below 1.0 moves the whole hierarchy, children first, to the GUI-Standard
		// layer; otherwise the layers are left as they are.
		if (Settings.Instance.ScreenAspectRatio < 1.0f)				// iPadならば
		{
			for (int i = 0; i < pGameObject.transform.GetChildCount(); i++)
			{
				setAvaterCameraLayerForIPad(pGameObject.transform.GetChild(i).gameObject);
			}
			pGameObject.layer = LayerMask.NameToLayer("GUI-Standard");
		}
	}
	
	// 購入確認OK
	public void OnClickBuyOk() {
		
		// 待ちでは押せない
		if(m_bWait) {
			return;
		}
		
		// Confirm handler. Shop tabs check the count, slot and stack limits, ownership and funds,
		// then send MessagePurchaseShopItemState. The points tab checks the point cap and the
		// award period, then hands off to IAP_WAIT. A failed check shows a dialog and returns
		// before the wait panel; reaching the end shows the wait panel and sets m_bWait, which
		// blocks clicks until the next mode clears it.
		if(m_CurCoverFlowList.SelectIndex < 0) {
			return;
		}
		
		UserData userData = GameStateManager.UserData.Value;
		if(userData == null) {
			return;
		}
		
		// アイテムとそれ以外で処理を分ける
		if(m_nSubMode != (int)SUBMODE.BFBPOINT) {
			// bState turns false when an avatar or emblem is already owned or when funds are
			// short.
			bool bState = true;
			
			// 所持金、商品の在庫チェック
			int nNum;
			
			Hashtable data = (Hashtable)m_CurCoverFlowList.SelectItemData;
    		if(data != null) {
        		int nId = (int)data["Id"];
				ShopItemData shopData = ShopItemDataManager.Get(nId);
				if(shopData != null) {
					// ユーザーデータの準備(額が足りるか持っている額以上の個数が送られて来たらNGよ！)
					int nMaxPay = 0;
					long nHavePoint = 0;
					if(shopData.sale_money != 0) {
						// The pay type is forced from the sale flags in the order money, game
						// point, invitation point, overriding the picker.
						m_nPayType = 1;
					}
					else if(shopData.sale_game_point != 0) {
						m_nPayType = 2;
					}
					else if(shopData.sale_invitation_point != 0) {
						m_nPayType = 3;
					}
					// Count: the chosen quantity on item tabs and 1 for avatars and emblems; any
					// other submode stops here.
					switch(m_nSubMode) {
						case (int)SUBMODE.ITEM:
						case (int)SUBMODE.BFBITEM:
						{
							nNum = m_nItemNum;
							break;
						}
						case (int)SUBMODE.AVATER:
						case (int)SUBMODE.EMBELM:
						{
							nNum = 1;
							break;
						}
						default:
						{
							Debug.Log("No m_nSubMode error.");
							return;
						}
					}
					// 所持数・購入数のチェック
					switch(m_nSubMode) {
						case (int)SUBMODE.ITEM:
						case (int)SUBMODE.BFBITEM:
						{
							// 拡張枠取得
							int extraSlotCount = 0;

							// These three shop ids add 1, 5 or 10 extra slots per unit. Any other
							// id keeps 0 and skips the slot check.
							if (shopData.id == 21)
							{
								extraSlotCount = 1;
							}
							else if (shopData.id == 22)
							{
								extraSlotCount = 5;
							}
							else if (shopData.id == 23)
							{
								extraSlotCount = 10;
							}

							// 確認済みならチェックしない
							if(0 < extraSlotCount)
							{
								// Set only by the dialog's Yes. The break then ends this case for
								// the repeated call, so that pass skips both the slot check and
								// the stack check.
								if(extraSlot_saiki == true)
								{
									break;
								}
								
								// 超過エキストラ枠数
								int overExtraSlotCount = 0;

								// 1個所持数
								overExtraSlotCount += 1 * GameStateManager.HaveItemStack(101);

								// 5個所持数
								overExtraSlotCount += 5 * GameStateManager.HaveItemStack(102);

								// 10個所持数
								overExtraSlotCount += 10 * GameStateManager.HaveItemStack(103);

								// 1パック所持数
								overExtraSlotCount += 1 * GameStateManager.HaveItemStack(111);

								// 5パック所持数
								overExtraSlotCount += 5 * GameStateManager.HaveItemStack(112);

								// 10パック所持数
								overExtraSlotCount += 10 * GameStateManager.HaveItemStack(113);

								// overExtraSlotCount adds the held stacks of the six listed item
								// ids, weighted by 1, 5 or 10, before the limit check.
								Debug.Log("[ShopScene] userData.extra_slot_count: " + userData.extra_slot_count);
								Debug.Log("[ShopScene] chk_for_extraslot: " + extraSlotCount + " nItemNum =" + nNum);
								Debug.Log("[ShopScene] extraSlotItemCount: " + overExtraSlotCount);
								Debug.Log("[ShopScene] GameConstantDataManager.Get(\"MAX_USER_FOOTBALLER_EXTRA_SLOT_COUNT\").intValue: " 
											+ GameConstantDataManager.Get("MAX_USER_FOOTBALLER_EXTRA_SLOT_COUNT").intValue);
								
								// 変数の初期化
								Dialog.Callback cb = null;
								// The default is a plain warning with no callback. If the
								// ENABLE_BUY_EXCEED_EXTRA_SLOT constant is 1, it becomes a Yes/No
								// confirmation whose Yes sets extraSlot_saiki and calls this
								// method again.
								SystemDialog.AppearanceType sydType = SystemDialog.AppearanceType.Warning;
								SystemDialog.ButtonType sydButton = SystemDialog.ButtonType.Ok;
								string message = string.Format(TextDataManager.Change("C_SHOP_TEXT_EXTRA_SLOT_OVER_LIMIT_WARNING"),
									userData.extra_slot_count,
									GameConstantDataManager.Get("MAX_USER_FOOTBALLER_EXTRA_SLOT_COUNT").intValue,
									overExtraSlotCount,
									shopData.name); 
								
								// 超過購入可能ならば購入確認ダイアログへ
								if(GameConstantDataManager.ContainsId("ENABLE_BUY_EXCEED_EXTRA_SLOT")
								   && GameConstantDataManager.Get("ENABLE_BUY_EXCEED_EXTRA_SLOT").intValue == 1)
								{
									sydType = SystemDialog.AppearanceType.Confirm;
									sydButton = SystemDialog.ButtonType.YesNo;

									message = string.Format(TextDataManager.Change("C_SHOP_TEXT_EXTRA_SLOT_OVER_LIMIT_CONFIRM"),
										userData.extra_slot_count,
										GameConstantDataManager.Get("MAX_USER_FOOTBALLER_EXTRA_SLOT_COUNT").intValue,
										overExtraSlotCount,
										shopData.name);

									cb = (Dialog dialog, int result) => {
										if(result == 1) {
											Debug.Log("<color=yellow>B U Y !</color>");
											extraSlot_saiki = true;
											OnClickBuyOk();
										} else {
											extraSlot_saiki = false;
											Debug.Log("<color=yellow>N O T   B U Y !</color>");
										}
									};
								}
								else
								{
									// ダイアログのOKでなく強制的にNOにしておく
									extraSlot_saiki = false;
								}
								
								// チェック
								if(userData.extra_slot_count + (extraSlotCount * nNum) + overExtraSlotCount > GameConstantDataManager.Get("MAX_USER_FOOTBALLER_EXTRA_SLOT_COUNT").intValue) {
									// Example: 20 slots now, two units of shop id 22 adding 10,
									// held items counting 3 and a limit of 30 give 20 + 10 + 3 =
									// 33, which is over 30, so the dialog appears and the purchase
									// stops here.
									DialogManager dialogManager = DialogManager.Instance;
									dialogManager.CallAppliDialog(
										message, // 拡張枠の空き数が足りない
										sydType,
										sydButton,
										cb);
										
									return;
								}
							}
							
							// 在庫限界数チェック(所持数＋購入数＞限界値で処理をとめる)
							int nMaxStackNum = GameConstantDataManager.Get("MAX_ITEM_STACK").intValue;
							// Example: a limit of 99, 95 held, and quantity 3 with count 2 buying
							// 6 give 101, which is over 99, so the over-limit dialog stops the
							// purchase.
							int nHaveNum = GameStateManager.HaveItemStack(shopData.content[0].item_id);
							int nBuyNum = shopData.content[0].quantity * nNum;
							if((nHaveNum + nBuyNum) > nMaxStackNum) {
								DialogManager dialogManager = DialogManager.Instance;
								dialogManager.CallAppliDialog(
									string.Format(TextDataManager.Change("C_SHOP_TEXT_OVER_LIMIT"), nMaxStackNum),
									SystemDialog.AppearanceType.Warning);
								return;
							}
						break;
						}
						
						case (int)SUBMODE.AVATER:
						{
							// An avatar set counts as owned only when every one of its content
							// items is held.
							bState = !checkAlreadyHaveAvater(shopData);
						break;
						}
						case (int)SUBMODE.EMBELM:
						{
							bState = !checkAlreadyHaveEmblem(shopData);
						break;
						}
						default:
						break;
					}
					
					if(!bState) {
						DialogManager dialogManager = DialogManager.Instance;
						dialogManager.CallAppliDialog(TextDataManager.Change("C_SHOP_TEXT_ALREADY_HAVE"), SystemDialog.AppearanceType.Warning);
						return;
					}
					
					// Campaign price, worked out as in SelectMode; only the money pay type uses
					// it.
					int shopPrice = shopData.money_price;
					if(CampaginSchedulesDataManager.IsSale()) {
						if(CampaginSchedulesDataManager.IsSaleItemId(shopData.id)) {
							shopPrice = shopData.money_price_campaign;
						}
					}
					else {
						shopPrice = shopData.money_price;
					}

					// 額が足りているか、アイテム数が届くかチェック
					switch(m_nSubMode) {
						case (int)SUBMODE.ITEM: {
							// 足りなさそうなのでここでとめる
							if(m_nPayType == 1) {
								//支払い方法・・ 1＝BFBポイント。2＝ゲームポイント。3＝株主優待券。
								//マネー購入
								nHavePoint = userData.Money;
								// Example: count 3 at a unit price of 40 needs 120, so a balance
								// of 100 fails the check.
								nMaxPay = nNum * shopPrice;
							}
							else if(m_nPayType == 2) {
								//支払い方法・・ 1＝BFBポイント。2＝ゲームポイント。3＝株主優待券。
								//ゲームポイント購入
								nHavePoint = userData.game_point;
								nMaxPay = nNum * shopData.game_point_price;
							}
							else if(m_nPayType == 3) {
								//支払い方法・・ 1＝BFBポイント。2＝ゲームポイント。3＝株主優待券。
								//株主優待券購入
								nHavePoint = userData.invitation_point;
								nMaxPay = nNum * shopData.invitation_point_price;
							}
							// ユーザー所持数＞購入総額はOK
							if(nHavePoint < nMaxPay) {
								bState = false;
							}
						break;
						}
						
						case (int)SUBMODE.AVATER:
						case (int)SUBMODE.EMBELM: {
							// 足りなさそうなのでここでとめる
							if(m_nPayType == 1) {
								//マネー購入
								nHavePoint = userData.Money;
								nMaxPay = shopPrice;
							}
							else if(m_nPayType == 2) {
								//支払い方法・・ 1＝BFBポイント。2＝ゲームポイント。3＝株主優待券。
								//ゲームポイント購入
								nHavePoint = userData.game_point;
								nMaxPay = shopData.game_point_price;
							}
							else if(m_nPayType == 3) {
								//支払い方法・・ 1＝BFBポイント。2＝ゲームポイント。3＝株主優待券。
								//株主優待券購入
								nHavePoint = userData.invitation_point;
								nMaxPay = shopData.invitation_point_price;
							}
							// ユーザー所持数＞購入総額はOK
							if(nHavePoint < nMaxPay) {
								bState = false;
							}
						break;
						}
						
						case (int)SUBMODE.BFBITEM: {
							// 足りなさそうなのでここでとめる
							//マネー購入
							nMaxPay = shopPrice;
							// ユーザー所持数＞購入総額はOK
							if(userData.Money < nMaxPay) {
								bState = false;

								// ここでシステムコールしておしまい
								DialogManager dialogManager = DialogManager.Instance;
								dialogManager.CallAppliDialog(TextDataManager.Change("C_SHOP_TEXT_NOT_ENOUGH_BFBPOINT"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, CallbackDialogBeginPurchaseBFBPoint);
								return;
							}
						break;
						}
						
						default:
							Debug.Log("No m_nSubMode error.");
							return;
					}
					
					if(!bState) {
						// 足りないので×。
						DialogManager dialogManager = DialogManager.Instance;
						// Only a money shortfall offers to switch to buying points; the other
						// currencies just warn.
						if(m_nPayType == 1) {
							dialogManager.CallAppliDialog(TextDataManager.Change("C_SHOP_TEXT_NOT_ENOUGH_BFBPOINT"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, CallbackDialogBeginPurchaseBFBPoint);
						}
						else if(m_nPayType == 2) {
							dialogManager.CallAppliDialog(TextDataManager.Change("C_SHOP_TEXT_NOT_ENOUGH_MONEY"), SystemDialog.AppearanceType.Warning);
						}
						else if(m_nPayType == 3) {
							dialogManager.CallAppliDialog(TextDataManager.Change("C_SHOP_TEXT_NOT_ENOUGH_INVITATIONPOINT"), SystemDialog.AppearanceType.Warning);
						}
						return;
					}
				}
				else {
					Debug.Log("Not found item data error.");
					return;
				}
			}
			else {
				Debug.Log("No item data error.");
				return;
			}
	
			// 最終処理-リクエスト
			int nPayType = m_nPayType;
			int nItemId = m_nItemId;
			// The request carries the pay type, the shop item id set by SelectItem and the count.
			sendParameterPurchaseShopItem.payment_method = nPayType;
			sendParameterPurchaseShopItem.shop_item_id = nItemId;
			sendParameterPurchaseShopItem.count = nNum;
			m_nLastBuyItemId = -1;
			m_nLastBuyShopItemId = -1;
			// Server reply handler. On success it copies all three balances from the reply,
			// refreshes the user data (AfterSetup(false) for shop ids 21 to 23), adds each content
			// item's quantity × count to the local stacks and records the first item id. Success
			// and failure both move to RESULT.
			MessagePurchaseShopItemState pm = new MessagePurchaseShopItemState((Message message) => {
				bool bSuccess = false;
				MessagePurchaseShopItemState msg = (MessagePurchaseShopItemState)message;
				if(message.IsSuccess) {
					
					//ここでゲームポイント、BFBポイント、ゲームアイテムのストックを更新！
					UserData user = GameStateManager.UserData.Value;
					user.Money = msg.Money;
					user.game_point = msg.GamePoint;
					user.invitation_point = msg.InvitePoint;
					if (msg.Parameter.shop_item_id == 21 ||
					    msg.Parameter.shop_item_id == 22 ||
					    msg.Parameter.shop_item_id == 23)
					{
						user.AfterSetup(false);
					}
					else
					{
						user.AfterSetup();
					}
					int nShopItemId = msg.Parameter.shop_item_id;
					int nBuyNum = msg.Parameter.count;
					ShopItemData shopData = ShopItemDataManager.Get(nShopItemId);
					if(shopData != null) {
						m_nLastBuyShopItemId = nShopItemId;
						foreach(ShopItemContentData content in shopData.content) {
							int itemId = content.item_id;
							int addValue = content.quantity * nBuyNum;
							// Example: a content entry of quantity 3 bought with count 2 adds 6 to
							// that item's stack.
							GameStateManager.IncItemStack(itemId, addValue);
							if(m_nLastBuyItemId == -1) {
								m_nLastBuyItemId = itemId;
							}
						}
					}
					
					bSuccess = true;
				}
				
				// リザルトへ引継ぎ
				ChangeMode((int)MODE.RESULT);
				
				// 結果
				m_bResult = bSuccess;
				
				return bSuccess;
			}, sendParameterPurchaseShopItem);

			pm.Send();
		}
		else {
			// BFBPOINTへ引継ぎ
			int nGameConstantTgt = GameConstantDataManager.Get("MAX_BFB_POINT").intValue;
			int nHaveMoney = GameStateManager.UserData.Value.Money;
			int nBuyMoney = m_ProductDataArray[m_nItemId].quantity;
			m_nBFBPointBuyPrice = m_ProductDataArray[m_nItemId].price;
			Debug.Log("m_nBFBPointBuyPrice = " + m_nBFBPointBuyPrice.ToString());
			
			if((nHaveMoney + nBuyMoney) > nGameConstantTgt) {
				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog(
						string.Format(TextDataManager.Change("C_SHOP_TEXT_OVER_LIMIT"), nGameConstantTgt),
						SystemDialog.AppearanceType.Warning);
				return;
			}
			// Award period check. If the award state seen at selection differs from HaveAward now,
			// the constant decides whether to warn: values 1 or 2 warn when an award has started,
			// values 1 or 3 when one has ended. The dialog's OK reloads the scene on the points
			// tab, and a missing constant skips the check.
			bool iapCheck = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("ENABLE_SHOP_IAP_AWARD_TRIGGER_POP_UP");
			bool haveAward = m_ProductDataArray[m_nItemId].HaveAward();
			if (iapCheck)
			{
				int iapValue = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_SHOP_IAP_AWARD_TRIGGER_POP_UP").intValue;
				if(!haveIapShotItemAward && haveAward)
				{
					if( iapValue == 1 || iapValue == 2)
					{
						DialogManager.Instance.CallAppliDialog(
							string.Format(TextDataManager.Change("NX_SHOP_IAP_AWARD_OUT_TO_IN_PERIOD"), nGameConstantTgt),
							SystemDialog.AppearanceType.Warning,
							SystemDialog.ButtonType.Ok,
							ReloadShopSceneToBuyBFB
						);
						return;
					}
				}
				else if(haveIapShotItemAward && !haveAward)
				{
					if (iapValue == 1 || iapValue == 3)
					{
						DialogManager.Instance.CallAppliDialog(
							string.Format(TextDataManager.Change("NX_SHOP_IAP_AWARD_IN_TO_OUT_PERIOD"), nGameConstantTgt),
							SystemDialog.AppearanceType.Warning,
							SystemDialog.ButtonType.Ok,
							ReloadShopSceneToBuyBFB
						);
						return;
					}
				}
			}

			// Android
			if(!m_bInitIapPurchase) {
				Debug.Log("error_B");

				// ストアリクエスト失敗
				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog(TextDataManager.Change("C_SHOP_TEXT_DISABLE_PURCHASE"), SystemDialog.AppearanceType.Warning);
				return;
			}
			// IapWaitMode picks up this flag once the mode switch is applied and starts the
			// payload request.
			m_bRequestIap = true;
			ChangeMode((int)MODE.IAP_WAIT);
		}
		
		// 購入処理中の待機ウインドウ化
		m_uiPanelManager.BringIn("WaitPanel");
		// 押せなくする
		m_bWait = true;
	}
	
	/// <summary> カスタム期間内商品DIalog用</summary>
	public void ReloadShopSceneToBuyBFB(Dialog dialog, int result)
	{
		// Reopening the shop with the points flag makes InitMode go straight to the points tab
		// with freshly loaded data.
		GameStateManager.GotoScene(GameScene.Shop, DELIVERY_FLAG_BUY_BFB_POINTS, true);
	}
	
	// アバター所持チェック
	private bool checkAlreadyHaveAvater(ShopItemData itemData) {
		// Starts true and ANDs in ownership of each content item, so an empty content array counts
		// as owned.
		bool bState = true;
		foreach (ShopItemContentData item in itemData.content) {
			bState &= 0 < GameStateManager.HaveItemStack(item.item_id);
		}
		
		return bState;
	}
	
	// エンブレム所持チェック
	private bool checkAlreadyHaveEmblem(ShopItemData itemData) {
		bool bState = false;
		// Only the first content item decides emblem ownership.
		if(0 < GameStateManager.HaveItemStack(itemData.content[0].item_id)) {
			bState = true;
		}
		
		return bState;
	}
	
	// BFBPOINTのお試し課金をすぐ開始してよいか
	public void CallbackDialogBeginPurchaseBFBPoint(Dialog dialog, int result) {
		// result 1 is the Yes button, which switches to the points tab so the user can buy points.
		if(result == 1) {
			Debug.Log("@@@@@StoreKitBinding.canMakePayments\n");
			// STOREでの事前の購入リストア画面回避
			bool bState = true;
			if(bState){
				OnClickBFBPointButton();
			} else {
				Debug.Log("error_C");

				// ストアテスト失敗
				DialogManager dialogManager = DialogManager.Instance;
				dialogManager.CallAppliDialog(TextDataManager.Change("C_SHOP_TEXT_DISABLE_PURCHASE"), SystemDialog.AppearanceType.Warning);
			}
		}
	}
	
	// 購入確認いいえ
	public void OnClickBuyCancel() {
		
		// StateがDELIVERYの場合はすべて戻る
		if(m_bForceBuyItem) {
			// A forced visit ends here: the flag is cleared and the previous scene is restored.
			m_bForceBuyItem = false;
			GameStateManager.GotoPrevScene();
			return;
		}
		
		// Reopens the current tab with the selection kept, so the same cover stays highlighted.
		switch(m_nSubMode) {
		case (int)SUBMODE.ITEM:
			ClickItemTab(false);
		break;
		case (int)SUBMODE.AVATER:
			ClickAvaterTab(false);
		break;
		case (int)SUBMODE.EMBELM:
			ClickEmblemTab(false);
		break;
		case (int)SUBMODE.BFBITEM:
			ClickBFBItemTab(false);
		break;
		case (int)SUBMODE.BFBPOINT:
			ClickBFBPointButton(false);
		break;
		}
	}

	// 結果ページのOKボタン（もう一度購入する）
	public void OnClickBuyContinue() {

		// StateがDELIVERYの場合はすべて戻る
		if(m_bForceBuyItem) {
			m_bForceBuyItem = false;
			GameStateManager.GotoPrevScene();
			return;
		}
		
		// Same routing as cancel: a forced visit leaves the scene, otherwise the current tab
		// reopens with its selection kept.
		switch(m_nSubMode) {
		case (int)SUBMODE.ITEM:
			ClickItemTab(false);
		break;
		case (int)SUBMODE.AVATER:
			ClickAvaterTab(false);
		break;
		case (int)SUBMODE.EMBELM:
			ClickEmblemTab(false);
		break;
		case (int)SUBMODE.BFBITEM:
			ClickBFBItemTab(false);
		break;
		case (int)SUBMODE.BFBPOINT:
			ClickBFBPointButton(false);
		break;
		}
	}
	
	// 購入したアイテムを使用する
	public void OnClickUseItem() {
		switch(m_nSubMode) {
		case (int)SUBMODE.ITEM:
		case (int)SUBMODE.EMBELM:
		case (int)SUBMODE.BFBITEM:
			if(0 <= m_nLastBuyItemId) {
				// Records the previous scene for the inventory scene to use, then opens the
				// inventory on the last bought item id.
				GameStateManager.SceneJumpToShop = GameStateManager.PrevScene;
				GameStateManager.GotoSceneFromMenuBar(GameScene.Inventory, m_nLastBuyItemId);
			}
		break;
		case (int)SUBMODE.AVATER:
			if(0 <= m_nLastBuyShopItemId) {
				ShopItemData shopData = ShopItemDataManager.Get(m_nLastBuyShopItemId);
				// Works on a clone, so the live user data changes only after the server accepts
				// the save. On success only the uniform sets are copied back, and then the current
				// tab reopens.
				UserData tvUserData = (UserData)GameStateManager.UserData.Value.Clone();
				foreach (ShopItemContentData item in shopData.content) {
					ItemData itemData = (ItemData)item.itemData;
					tvUserData.SetUniformItem (itemData.id);
				}
                new MessageSaveUser((Message message) => {
					if (message.IsSuccess) {
						MessageSaveUser msg = (MessageSaveUser)message;
						UserData updatedUserData = GameStateManager.UserData.Value;
                        updatedUserData.SetUniformItemSets(msg.UserData.GetUniformItemSets());
						OnClickBuyContinue();
						return true;
					} else {
						return false;
					}
				}, tvUserData, null).Send();
			}
		break;
		case (int)SUBMODE.BFBPOINT:
			// ここでBFBアイテムに飛ぶたって
			OnClickBFBItemTab();
		break;
		}
	}
	
	/// <summary>
	/// Each uniform part button only writes a log line.
	/// </summary>
	public void OnClickShirt() {
		Debug.Log("OnClickShirt()");
	}
	
	public void OnClickTrousers() {
		Debug.Log("OnClickShirt()");
	}
	
	public void OnClickSocks() {
		Debug.Log("OnClickShirt()");
	}
	
	public void OnClickShoes() {
		Debug.Log("OnClickShirt()");
	}
	
	public void OnClickGrobe() {
		Debug.Log("OnClickShirt()");
	}
}
