/*
 * Draws one row of the sent-history list from an InBoxSendHistoryItemData whose string fields
 * target_type, target_id and cnt are parsed as integers. setView first resets the icon, the
 * nationality and the year, then fills the name and picture according to target_type. Items take
 * their name from ItemDataManager, add a count suffix and load a texture from the item asset
 * bundle. PC footballers get a fixed resource icon, one star per rarity id and a visible info
 * button. BC footballers use the data's own name. setView then writes the recipient club text and
 * the sent date, and button clicks are routed back through the parent generator.
 */
using System;
using Constant;
using DataBase;
using Network;
using UnityEngine;

public class InBoxSendHistoryListItem : MonoBehaviour
{
    /** 選手のアイコン 画像 */
	public static readonly string PLYAER_ICON_PATH = "Inbox/uiInBoxIndividualIcon";
    public Renderer mImageRenderer;
    public Renderer mIconRenderer;
    public Renderer mNationalityRenderer;
    public Label mName;
    public Label mYear;

    //ラベル
    public Label mState; //日付
    public Label mState2; //日付張り付け
    public Label mDescription;
    public Label mDate;//年月日
    public Label mDate2;//年月日張り付け


    //ボタン
    public LabelButton mButton;

    public GameObject starPrefab;

    public LabelButton mButtonInfo;
    /// <summary>
    /// Stays null until setView runs, which is why OnEnable checks it.
    /// </summary>
    private MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData mItemData;
    private InBoxSendHistoryListGenerator mParent;

    public void Awake()
    {
        if (this.mButtonInfo != null)
        {
            // Points the info button at this component, so the button's configured handler method
            // is invoked on this row.
            this.mButtonInfo.scriptWithMethodToInvoke = this;
        }
    }

    //################################################################################
    /// <summary>
    /// 項目のビューを構成する.
    /// </summary>
    /// <param name="itemData">アイテムデータ</param>
    /// <param name="parent">リストジェネレータ</param>
    public void setView(MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData itemData, InBoxSendHistoryListGenerator parent)
    {
        this.mItemData = itemData;
        this.mParent = parent;

        string path = null;
        string text = null;

        this.mIconRenderer.enabled = false;
        this.mNationalityRenderer.enabled = false;
        this.mYear.text = string.Empty;

        // int.Parse throws on a non-numeric target_type. A value other than 1, 2 or 3 matches no
        // case, which leaves text null and the image unchanged.
        switch ((Type)int.Parse(itemData.target_type)) 
        {
            case Type.ITEM:
                ItemData item = ManagerBase<ItemDataManager, ItemData>.Get(int.Parse(itemData.target_id));
                text = item.name;
                // For example, cnt "5" gives "Name 5pt" for a friend-point item and "Name x5" for
                // any other item. A cnt of 0 or less shows the name alone.
                if (int.Parse(itemData.cnt) > 0)
                {
                    if (item.category_id == ItemCategoryId.FRIEND_POINT) 
                    {
                        text = text + " " + itemData.cnt + "pt";
                    } 
                    else
                    {
                        text = text + " x" + itemData.cnt;
                    }
                }
        
                // The bundle asset name is the item's image_id written as a string.
                path = "";
                path += item.image_id;
                this.mImageRenderer.material.mainTexture = this.loadImageFromAssetBundle(path);
        
                // Item rows have no player details, so the info button is hidden and its collider
                // is turned off so it can't be clicked.
                if(this.mButtonInfo.renderer != null)
                    this.mButtonInfo.renderer.enabled = false;
                if(this.mButtonInfo.collider != null)
                    this.mButtonInfo.collider.enabled = false;
                break;
            case Type.PC_FOOTBALLER:
                // This lookup may return null. In that case the name is empty, no stars are drawn
                // and the info button keeps its previous state.
                PcFootballerData pcFootballer = ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(itemData.target_id);
                text = pcFootballer != null ? pcFootballer.name : string.Empty;

                path = PLYAER_ICON_PATH;
                this.mImageRenderer.material.mainTexture = this.loadImageFromResource(path);
                if (pcFootballer != null)
                {
                    RarityData rarity = ManagerBase<RarityDataManager, RarityData>.Get(pcFootballer.rarity_id);
                    // One star is drawn per rarity id. For id 3, the stars sit at x offsets -295,
                    // -271 and -247 from the row. They are parented to the row and put on its
                    // layer so that they move and render with it.
                    int loopNum = rarity.id;

                    //スター
                    for (int d = 0; d < loopNum; d++)
                    {
                        GameObject star = UnityEngine.Object.Instantiate(starPrefab) as GameObject;
                        star.transform.parent = transform;
                        star.transform.position = transform.position + new Vector3(-295f + (d * 24f), -4f, -1f);
                        star.layer = gameObject.layer;
                    }
                    mYear.Text = pcFootballer.playing_year;
                    if (this.mButtonInfo.renderer != null)
                        this.mButtonInfo.renderer.enabled = true;
                    if (this.mButtonInfo.collider != null)
                        this.mButtonInfo.collider.enabled = true;
                }
                break;
            case Type.BC_FOOTBALLER:
                path = null;
                text = null;
                text = itemData.name;
                path = PLYAER_ICON_PATH;

                // BC footballers use the same resource icon as PC footballers but take their
                // display name from itemData.name rather than from master data.
                this.mImageRenderer.material.mainTexture = this.loadImageFromResource(path);
                
                if(this.mButtonInfo.renderer != null)
                    this.mButtonInfo.renderer.enabled = false;
                if(this.mButtonInfo.collider != null)
                    this.mButtonInfo.collider.enabled = false;
                break;
        }

        // text is still null here when target_type matched no case.
        this.mName.Text = text;

        //大まかにイングリッシュだと「送る」ていう意味になる
        string name = itemData.receive_club_name;
        // The recipient club name fills placeholder {0} of the localized text.
        this.mDescription.Text = string.Format(TextDataManager.Change("C_INBOX_LABEL_SEND_USER"), name);
        //created_at 送った日付
        mState2.Text =   TextDataManager.Change("C_PRESENT_SEND_CREATED_AT");

        // With created_at null, mDate2 keeps whatever text it had before.
        if (itemData.created_at != null)
        {
            mDate2.Text = itemData.created_at;
        }
    }

    /// <summary>
    /// When a row is re-enabled, this re-applies the info button visibility from the stored data:
    /// shown and clickable only for PC footballer rows. Before setView has run, nothing changes.
    /// </summary>
    public void OnEnable()
    {
        if (mItemData != null)
        {
            if (int.Parse(mItemData.target_type) == (int)Type.PC_FOOTBALLER)
            {
                if (this.mButtonInfo.renderer != null)
                    this.mButtonInfo.renderer.enabled = true;
                if (this.mButtonInfo.collider != null)
                    this.mButtonInfo.collider.enabled = true;
            }
            else
            {
                if (this.mButtonInfo.renderer != null)
                    this.mButtonInfo.renderer.enabled = false;
                if (this.mButtonInfo.collider != null)
                    this.mButtonInfo.collider.enabled = false;
            }
        }
    }

    /// <summary>
    /// Goes through the generator to its listener; in InBoxSendHistoryListPanel, the listener's
    /// onSelectedListItem has an empty body.
    /// </summary>
    public void onClick_Received()
    {
        //今回は送ってあげるだけのボタンなので何も既存プログラムのコードを使わない
        this.mParent.onListItemSelected(this.mItemData);
    }

    private void ClickInfoButton()
    {
        Debug.Log("ClickInfoButton "+mItemData.target_type.ToLower()+":"+MessageSellItem.ItemType.PC_FOOTBALLER.GetLabel().ToLower());
        // Only PC footballer rows pass their target_id on to the parent.
        if (mItemData != null && int.Parse(mItemData.target_type) == (int)Type.PC_FOOTBALLER)
        {
            mParent.onSelectedListInfo(mItemData.target_id);
        }
    }

    private Texture loadImageFromAssetBundle(string path)
    {
        // Takes the item bundle from the cache entry and releases the entry only when the bundle
        // is present. When the texture is not found, it logs an error and returns null, which
        // leaves the row's material without a texture.
        AssetBundle bundle = ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.ITEM.GetLabel()).bundle;
        Texture texture = null;
        if (bundle != null)
        {
            texture = bundle.Load(path) as Texture;
            ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.ITEM.GetLabel());
        }

        if (texture == null)
        {
            Debug.LogError("InBoxSendHistoryListItem#loadImage not found path=" + path);
        }
        return texture;
    }

    /// <summary>
    /// 画像読み込み
    /// </summary>
    private Texture loadImageFromResource(string path)
    {
        // Resources.Load returns null when no asset exists at the path. Unlike the bundle loader,
        // no error is logged here.
        Texture texture = Resources.Load(path) as Texture;
        return texture;
    }

    /// <summary>
    /// The numeric values are the ones parsed from itemData.target_type.
    /// </summary>
    private enum Type
    {
        ITEM = 1,       // アイテム
        PC_FOOTBALLER = 2, // 選手 プレイヤー
        BC_FOOTBALLER = 3, // 会社支給　会社からのプレゼント
    }
}
