/*
 * Runs the item scene, which has three tabs (items, avatars and emblems), each an ItemTabPanel fed
 * a dictionary that maps item data to owned count. Awake initializes all three panels and creates
 * empty dictionaries. Start sorts the owned stacks from GameStateManager.ItemStack into the
 * dictionaries, then picks a tab. An avatar or emblem item id passed in SceneDeliveryData opens
 * that tab directly. Any other item id is marked on the item panel, and the code then falls
 * through to the emblem-jump flag or the item tab. activatePanel hands a dictionary to its panel
 * and plays the tab sound on every activation after the first.
 */
using System.Collections.Generic;
using UnityEngine;
using DataBase;
using System;

/// <summary>
/// アイテムシーン.
/// </summary>
public class ItemScene : MonoBehaviour
{
    public UIPanelManager mPanelManager;
    /** アイテムタブパネル */
    public ItemTabPanel mItemTabPanelItem;
    /** アイテムアバター */
    public ItemTabPanel mItemTabPanelAvatar;
    /** アイテムエンブレム  */
    public ItemTabPanel mItemTabPanelEmblem;
    public GameObject mTabButtons;
    public Camera mUiCamera;
    public Renderer mBootBgRenderer;
    /** アイテムリストアイテム */
    private Dictionary<DataBase.DataBasis, int> mItemList;
    /** アイテムリストアバター  */
    private Dictionary<DataBase.DataBasis, int> mAvatarList;
    Dictionary<DataBase.DataBasis, int> mEmblemList;
    private bool mIsBoot;

    public void Awake()
    {
        this.mItemTabPanelItem.initialize(this.mPanelManager, this.mUiCamera);
        this.mItemTabPanelAvatar.initialize(this.mPanelManager, this.mUiCamera);
        this.mItemTabPanelEmblem.initialize(this.mPanelManager, this.mUiCamera);
        this.mIsBoot = true;
        GameStateManager.DeactivateChildren(this.mTabButtons, true);
        this.mTabButtons.SetActiveRecursively(true);
        // The cast requires mItemTabPanelItem to be an ItemTabPanelItem; otherwise Awake throws
        // InvalidCastException.
        this.mBootBgRenderer.material.mainTexture = ((ItemTabPanelItem)this.mItemTabPanelItem).mBgImage;
        this.mItemList = new Dictionary<DataBase.DataBasis, int>();
        this.mAvatarList = new Dictionary<DataBase.DataBasis, int>();
        this.mEmblemList = new Dictionary<DataBase.DataBasis, int>();
        GameStateManager.SetUseFullScreen(false);
        CameraUtility.setupCamera();
    }

    public void Start()
    {
        // Runs before any tab is activated, because activatePanel hands these dictionaries to the
        // panels.
        this.collectItems(GameStateManager.ItemStack.Value.Values);
        GameScene sceneJumpToShop = GameStateManager.SceneJumpToShop;
        // The jump source is read once and reset. GameScene.Kind is the value this code treats as
        // no jump, and it falls back to GameStateManager.PrevScene in that case.
        GameStateManager.SceneJumpToShop = GameScene.Kind;
        object sceneDeliveryData = GameStateManager.SceneDeliveryData;
        if (sceneDeliveryData != null)
        {
            // SceneDeliveryData must hold a boxed int, and the looked-up ItemData is used without
            // a null check.
            int id = (int)sceneDeliveryData;
            ItemData data2 = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(id);
            if (data2.category_id == ItemCategoryId.AVATAR)
            {
                this.mItemTabPanelAvatar.setSpecifiedItemId(id);
                if (sceneJumpToShop != GameScene.Kind)
                {
                    this.mItemTabPanelAvatar.setPrevScene(sceneJumpToShop);
                }
                else
                {
                    this.mItemTabPanelAvatar.setPrevScene(GameStateManager.PrevScene);
                }
                this.onSelectedTabAvatar();
                return;
            }
            if (data2.category_id == ItemCategoryId.EMBLEM)
            {
                this.mItemTabPanelEmblem.setSpecifiedItemId(id);
                if (sceneJumpToShop != GameScene.Kind)
                {
                    this.mItemTabPanelEmblem.setPrevScene(sceneJumpToShop);
                }
                else
                {
                    this.mItemTabPanelEmblem.setPrevScene(GameStateManager.PrevScene);
                }
                this.onSelectedTabEmblem();
                return;
            }
            this.mItemTabPanelItem.setSpecifiedItemId(id);
            if (sceneJumpToShop != GameScene.Kind)
            {
                this.mItemTabPanelItem.setPrevScene(sceneJumpToShop);
            }
            else
            {
                this.mItemTabPanelItem.setPrevScene(GameStateManager.PrevScene);
            }
        }
        if (GameStateManager.IsJumpItemEmblem)
        {
            // The flag is consumed so that the emblem tab is forced only once.
            GameStateManager.IsJumpItemEmblem = false;
            this.onSelectedTabEmblem();
            return;
        }
        // クラブ項目選択
        this.onSelectedTabItem();
    }

    private void collectItems(Dictionary<int, ItemStack>.ValueCollection itemStacks)
    {
        Dictionary<DataBase.DataBasis, int> dictionary = new Dictionary<DataBase.DataBasis, int>();
        List<ItemStack> list = new List<ItemStack>();
        list.AddRange(itemStacks);
        // Entries are added in ascending item_id order.
        list.Sort(delegate(ItemStack a, ItemStack b)
        {
            return a.item_id - b.item_id;
        });
        foreach (ItemStack stack in list)
        {
            // Stacks whose item_id is not in the item master data are skipped.
            if (ManagerBase<ItemDataManager, ItemData>.ContainsId(stack.item_id.ToString()))
            {
                ItemData data = ManagerBase<ItemDataManager, ItemData>.Get(stack.item_id);
                // Friend points and the gacha, BFB point and club money categories appear in no
                // tab.
                if (data.category_id != ItemCategoryId.FRIEND_POINT)
                {
                    if (data.category_id == ItemCategoryId.GACHA_LOW)
                    {
                        continue;
                    }
                    else if (data.category_id == ItemCategoryId.GACHA_MID)
                    {
                        continue;
                    }
                    else if (data.category_id == ItemCategoryId.GACHA_HIG)
                    {
                        continue;
                    }
                    else if (data.category_id == ItemCategoryId.BFB_POINT)
                    {
                        continue;
                    }
                    else if (data.category_id == ItemCategoryId.CLUB_MONEY)
                    {
                        continue;
                    }
                    else if (data.category_id == ItemCategoryId.AVATAR)
                    {
                        // Avatars go to a temporary dictionary so that they can be re-added below
                        // in player-type order.
                        dictionary.Add(data, stack.cnt);
                    }
                    else if (data.category_id == ItemCategoryId.EMBLEM)
                    {
                        // Dictionary.Add throws ArgumentException if two stacks resolve to the
                        // same ItemData key.
                        this.mEmblemList.Add(data, stack.cnt);
                    }
                    else
                    {
                        this.mItemList.Add(data, stack.cnt);
                    }
                }
            }
        }
        // Two passes add all forward avatars before any goalkeeper avatars. Avatars of any other
        // avatar_player_type are left out of the avatar tab.
        foreach (KeyValuePair<DataBase.DataBasis, int> pair in dictionary)
        {
            ItemData data2 = pair.Key as ItemData;
            if (data2.avatar_player_type == PlayerAvatarType.Forward)
            {
                this.mAvatarList.Add(pair.Key, pair.Value);
            }
        }
        foreach (KeyValuePair<DataBase.DataBasis, int> pair2 in dictionary)
        {
            ItemData data3 = pair2.Key as ItemData;
            if (data3.avatar_player_type == PlayerAvatarType.GoalKeeper)
            {
                this.mAvatarList.Add(pair2.Key, pair2.Value);
            }
        }
    }
	/// <summary>
	/// 当時選ばれた当事クラブ項目
	/// </summary>
    public void onSelectedTabItem()
    {
        this.activatePanel(this.mItemTabPanelItem, this.mItemList);
    }

    public void onSelectedTabAvatar()
    {
        this.activatePanel(this.mItemTabPanelAvatar, this.mAvatarList);
    }

    public void onSelectedTabEmblem()
    {
        activatePanel(this.mItemTabPanelEmblem, this.mEmblemList);
    }
	/// <summary>
	/// クラブ項目有効化
	/// </summary>
	/// <param name="itemTabPanel">アイテムタブ項目</param>
	/// <param name="itemList">アイテムリスト</param>
    private void activatePanel(ItemTabPanel itemTabPanel, Dictionary<DataBase.DataBasis, int> itemList)
    {
        // A panel is activated only when no tab panel child is open and it is not already the
        // current panel, so repeated taps on the current tab do nothing.
        if (!ItemTabPanel.queryActiveItemTabPanelChild(this.mPanelManager) && (this.mPanelManager.CurrentPanel != itemTabPanel.GetComponent<UIPanel>()))
        {
            itemTabPanel.activate(itemList);
            // mIsBoot is true from Awake, so the tab opened by Start is activated without the
            // sound.
            if (!this.mIsBoot)
            {
                Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
            }
            this.mIsBoot = false;
        }
    }
}
