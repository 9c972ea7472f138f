/*
 * Controls the present list screen. presentStart hides the whole hierarchy, sets up four tab
 * panels, stores the friend and the exit callback, and asks PresentMessenger for up to 100 gifts.
 * When the gifts arrive, the tab buttons are shown, collectItems sorts the gifts into player,
 * item, avatar and emblem dictionaries keyed by data record with a count, and the player tab
 * opens. Each tab handler passes its dictionary to activatePanel. onClickExit dismisses the panel,
 * hides the tabs and calls the callback.
 */
using dword = System.UInt32;
using Network;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// プレゼントシーンコントローラー
/// </summary>
public class PresentScene : MonoBehaviour
{
    /// <summary>
    /// 終了通知コールバック
    /// </summary>
    public delegate void OnPresentSceneExitCallback();

    /// <summary>
    /// 1度に取得するプレゼント数.
    /// </summary>
    private const int mPresentCountPerRequest = 100;

    /// <summary>
    /// プレイヤー用アイテムリスト
    /// </summary>
    public ItemTabPanel mItemTabPanelPlayer;

    /// <summary>
    /// 所持アイテム用リスト
    /// </summary>
    public ItemTabPanel mItemTabPanelItem;

    /// <summary>
    /// アバター用アイテムリスト
    /// </summary>
    public ItemTabPanel mItemTabPanelAvatar;

    /// <summary>
    /// エンブレム用アイテムリスト
    /// </summary>
    public ItemTabPanel mItemTabPanelEmblem;

    /// <summary>
    /// タブボタンリスト
    /// </summary>
    public GameObject mTabButtons;

    /// <summary>
    /// 終了ボタン
    /// </summary>
    public LabelButton mExitButton;

    /// <summary>
    ///  フレンド ID.
    /// </summary>
    public static int FriendId { get; private set; }

    /// <summary>
    ///  フレンド名.
    /// </summary>
    public static string FriendName { get; private set; }

    /// <summary>
    /// ウィンドウマネージャ
    /// </summary>
    private UIPanelManager mPanelManager;

    /// <summary>
    /// メッセージングライブラリ
    /// </summary>
    private PresentMessenger mPresentMessenger;

    /// <summary>
    /// プレイヤーデータリスト
    /// </summary>
    private Dictionary<DataBase.DataBasis, int> mPresentPlayerList;

    /// <summary>
    /// 所持アイテムリスト
    /// </summary>
    private Dictionary<DataBase.DataBasis, int> mItemList;

    /// <summary>
    /// アバター用アイテムリスト
    /// </summary>
    private Dictionary<DataBase.DataBasis, int> mAvatarList;

    /// <summary>
    /// エンブレム用アイテムリスト
    /// </summary>
    private Dictionary<DataBase.DataBasis, int> mEmblemList;

    /// <summary>
    /// 起動フラグ
    /// </summary>
    private bool mIsBoot;

    /// <summary>
    /// 終了通知コールバック
    /// </summary>
    private OnPresentSceneExitCallback mOnPresentSceneExitCallback;

    /// <summary>
    /// Awakeの時に呼ばれる
    /// </summary>
    public void Awake()
    {
        // The messenger and the four dictionaries are created here, before presentStart can use
        // them; collectItems later clears these dictionaries and does not replace them.
        mPresentMessenger = new PresentMessenger(this);

        mPresentPlayerList = new Dictionary<DataBase.DataBasis, int>();
        mItemList = new Dictionary<DataBase.DataBasis, int>();
        mAvatarList = new Dictionary<DataBase.DataBasis, int>();
        mEmblemList = new Dictionary<DataBase.DataBasis, int>();
    }

    /// <summary>
    /// プレゼントシーンコントローラー構築
    /// </summary>
    /// <param name="panelManager">ウィンドウ管理</param>
    /// <param name="friendId">フレンドID.</param>
    /// <param name="friendName">フレンド名.</param>
    public void presentStart(int friendId, string friendName, UIPanelManager panelManager, Camera uiCamera, OnPresentSceneExitCallback callback)
    {
        // Resets the local offset the object has under the parent the caller gave it.
        transform.localPosition = Vector3.zero;

        GameStateManager.DeactivateChildren(this.gameObject, false);
        // The hierarchy is switched off and then only the root is switched back on, so nothing
        // shows until the gift response turns on the tab buttons.
        gameObject.SetActiveRecursively(false);
        gameObject.active = true;       // 一応activeのみ有効にしとく

        mPanelManager = panelManager;
        // All four panels share the same panel manager and UI camera, and each is set up before
        // any of them is activated.
        mItemTabPanelPlayer.initialize(mPanelManager, uiCamera);
        mItemTabPanelItem.initialize(mPanelManager, uiCamera);
        mItemTabPanelAvatar.initialize(mPanelManager, uiCamera);
        mItemTabPanelEmblem.initialize(mPanelManager, uiCamera);
        // Keeps the automatic opening of the player tab silent; activatePanel clears the flag on
        // the first switch.
        mIsBoot = true;

        mOnPresentSceneExitCallback = callback;

        // Static, so other code can read the friend without a reference to this scene.
        FriendId   = friendId;
        FriendName = friendName;

        // ギフト情報を取得
        mPresentMessenger.sendGetGifts(mPresentCountPerRequest, delegate(Dictionary<int, MessageGetGifts.ItemGift> itemGifts)
            { 
                GameStateManager.DeactivateChildren(mTabButtons, true);
                mTabButtons.SetActiveRecursively(true);
                collectItems(itemGifts.Values);
                // Opens the player tab as the first panel; mIsBoot is still true at this point, so
                // no sound plays.
                onSelectedTabPlayer();
            }, null);
    }

    /// <summary>
    /// 終了ボタンハンドラ
    /// </summary>
    public void onClickExit()
    {
        // Dismisses the panel that is current in the manager before the tab buttons are hidden.
        mPanelManager.Dismiss();
        // Warn: To subscribe the touch event with the full screen list to close, this is to evade the conflicting detections.
        mExitButton.transform.parent = mTabButtons.transform;
        // Hiding the tab buttons also hides the exit button, which was just moved under them.
        GameStateManager.DeactivateChildren(mTabButtons, false);
        mTabButtons.SetActiveRecursively(false);

        // The callback may destroy this object, as the caller in tmp_Scene does, so it is the last
        // step.
        if (mOnPresentSceneExitCallback != null)
        {
            mOnPresentSceneExitCallback();
        }
    }

    /// <summary>
    /// アイテム情報の取り出し
    /// </summary>
    /// <param name="itemGifts">ギフトリスト</param>
    private void collectItems(Dictionary<int, MessageGetGifts.ItemGift>.ValueCollection itemGifts)
    {
        // 受け取ったギフトリストから,種類で分ける.
        mPresentPlayerList.Clear();         //選手
        mItemList.Clear();                  //アイテム
        mAvatarList.Clear();                //ユニフォーム
        mEmblemList.Clear();                //栄光エンブレム

        // Each gift goes to exactly one dictionary or is dropped.
        foreach (MessageGetGifts.ItemGift itemGift in itemGifts)
        {
            int itemCount = 0;

            // アイテムの場合は別処理
            if (itemGift.type.Equals(MessageSellItem.ItemType.ITEM.GetLabel()))
            {
                ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(itemGift.id);
                // The count shown comes from the user's own stack of the item, not from the gift.
                itemCount = GameStateManager.HaveItemStack(itemData.id);
                if (itemData.category_id == ItemCategoryId.AVATAR)
                {
                    // 装備しているユニフォームは特別に1個減らす
                    if(CheckEquipmentUniform(itemData))
                    {
                        // One equipped piece is left out. For example, 3 owned with one equipped
                        // shows 2, and 1 owned with it equipped shows nothing.
                        itemCount -= 1;
                    }

                    //0以下の場合は表示しない
                    if(itemCount > 0)
                    {
                        // Dictionary.Add throws if two gifts resolve to an equal data key.
                        mAvatarList.Add(itemData, itemCount);
                    }
                }
                else if (itemData.category_id == ItemCategoryId.EMBLEM)
                {
                    // 装備しているエンブレムは特別に1個減らす
                    if(CheckEquipmentUniform(itemData))
                    {
                        itemCount -= 1;
                    }
                    
                    //0以下の場合は表示しない
                    if(itemCount > 0)
                    {
                        mEmblemList.Add(itemData, itemCount);
                    }
                }
                else
                {
                    // Items that are neither avatar nor emblem are listed at their stack count,
                    // even when that count is 0.
                    mItemList.Add(itemData, itemCount);
                }
            }
            else
            {
                CommonFootballerData playerData = null;
                // プレイヤーの場合
                if (itemGift.type.Equals(MessageSellItem.ItemType.PC_FOOTBALLER.GetLabel()))
                {
                    // PC footballer gifts are looked up in the footballer master data by gift id.
                    playerData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(itemGift.id);
                }
                // カード
                else
                {
                    // Any other gift type is treated as a card and looked up in the user's card
                    // dictionary. A card that is missing there, or a missing dictionary, drops the
                    // gift.
                    Dictionary<int, BarcodeFootballerData> barcodeFootballerData = GameStateManager.BarcodeFootballerData.Value;
                    if (barcodeFootballerData != null && barcodeFootballerData.ContainsKey(itemGift.id))
                    {
                        playerData = barcodeFootballerData[itemGift.id];
                    }
                }
                if (playerData != null)
                {
                    // The gift state is written onto the player record itself before it is listed.
                    playerData.Present_sale_state = itemGift.state;
                    // Each player counts as 1.
                    mPresentPlayerList.Add(playerData, 1);
                }
            }
        }
    }

    /// <summary>
    /// タブのプレイヤー選択ハンドラ
    /// </summary>
    public void onSelectedTabPlayer()
    {
        activatePanel(mItemTabPanelPlayer, mPresentPlayerList);
    }

    /// <summary>
    /// タブのアイテム選択ハンドラ
    /// </summary>
    public void onSelectedTabItem()
    {
        activatePanel(mItemTabPanelItem, mItemList);
    }

    /// <summary>
    /// タブのアバター選択ハンドラ
    /// </summary>
    public void onSelectedTabAvatar()
    {
        activatePanel(mItemTabPanelAvatar, mAvatarList);
    }

    /// <summary>
    /// タブのエンブレム選択ハンドラ
    /// </summary>
    public void onSelectedTabEmblem()
    {
        activatePanel(mItemTabPanelEmblem, mEmblemList);
    }

    /// <summary>
    /// アイテムパネルを動かす.
    /// </summary>
    /// <param name="itemTabPanel">パネル.</param>
    /// <param name="itemList">リスト.</param>
    private void activatePanel(ItemTabPanel itemTabPanel, Dictionary<DataBase.DataBasis, int> itemList)
    {
        // No tab switch happens while a child window of an item tab panel is active.
        if (!ItemTabPanel.queryActiveItemTabPanelChild(mPanelManager))
        {
            // Choosing the panel that is already current does nothing, so no sound plays and the
            // list is not activated again.
            if (mPanelManager.CurrentPanel != itemTabPanel.GetComponent<UIPanel>())
            {
                // Warn: To subscribe the touch event with the full screen list to close, this is to evade the conflicting detections.
                mExitButton.transform.parent = itemTabPanel.transform;
                itemTabPanel.activate(itemList);
                if (mIsBoot == false)
                {
                    // The tab-change sound plays on every switch except the first.
                    Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
                }
                mIsBoot = false;

            }
        }
    }

    /// <summary>
    /// ユニフォームが装備されているか確認
    /// </summary>
    /// <param name="_item">ユニフォームデータ</param>
    /// <returns>true == 置いてあるユニフォームと同じ情報</returns>
    private bool CheckEquipmentUniform(ItemData _item)
    {
        // Returns true when the item id matches any of the five field or five keeper uniform
        // parts, or the item of the user's current emblem. The checks run in that order, the first
        // match wins, and a null item gives false.
        bool flg = false;
    
        if(null != _item)
        {
            Debug.Log("CheckEquipmentUniform");
            int itemID = _item.id;

            // ユーザーデータを取得
            UserData userData = GameStateManager.UserData.Value;

            // The emblem record is fetched up front, but it is only read when none of the uniform
            // parts match.
            EmblemData em = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(userData.emblem_id);
    
            // FIELD
            if (itemID == userData.field_uniform_items.shirt_item_id)
            {
                Debug.Log("fp shirt_item_id");
                flg = true;
            }
            else if (itemID == userData.field_uniform_items.pants_item_id)
            {
                Debug.Log("fp pants_item_id");
                flg = true;
            }
            else if (itemID == userData.field_uniform_items.socks_item_id)
            {
                Debug.Log("fp pants_item_id");
                flg = true;
            }
            else if (itemID == userData.field_uniform_items.shoes_item_id)
            {
                Debug.Log("fp shoes_item_id");
                flg = true;
            }
            else if (itemID == userData.field_uniform_items.gloves_item_id)
            {
                Debug.Log("fp gloves_item_id");
                flg = true;
            }
            // KEEPER
            else if (itemID == userData.keeper_uniform_items.shirt_item_id)
            {
                Debug.Log("gk shirt_item_id");
                flg = true;
            }
            else if (itemID == userData.keeper_uniform_items.pants_item_id)
            {
                Debug.Log("gk pants_item_id");
                flg = true;
            }
            else if (itemID == userData.keeper_uniform_items.socks_item_id)
            {
                Debug.Log("gk socks_item_id");
                flg = true;
            }
            else if (itemID == userData.keeper_uniform_items.shoes_item_id)
            {
                Debug.Log("gk shoes_item_id");
                flg = true;
            }
            else if (itemID == userData.keeper_uniform_items.gloves_item_id)
            {
                Debug.Log("gloves_item_id");
                flg = true;
            }

            //栄光エンブレム
            else if(itemID == em.item_id)
            {
                Debug.Log("emblem");
                flg = true;
            }
        }
        
        return flg;
    }


}
