/*
 * Fills one row of the inbox history list from a server history record whose numeric fields arrive
 * as strings and are parsed here. setView uses target_type to pick the image, name, stars, year
 * and info button state, then fills the reason text, the status labels and the two dates. OnEnable
 * re-applies the info button state each time the row is enabled. Both click handlers pass the
 * saved record back to the InBoxHistoryListGenerator given to setView, so setView must run before
 * any click.
 */
using System;
using Network;
using UnityEngine;

public class InBoxHistoryListItem : MonoBehaviour
{
    /// <summary>
    /// Codes that target_type parses to: ITEM is 1, PC_FOOTBALLER 2, BC_FOOTBALLER 3. Any other
    /// value matches no case in setView, so mName is set to null and the image keeps its previous
    /// texture.
    /// </summary>
    private enum Type
    {
        ITEM = 1,
        PC_FOOTBALLER,
        BC_FOOTBALLER,
    }
    
    /// <summary>
    /// Resources path of the one icon used for both footballer kinds. It is loaded from Resources,
    /// not from the item bundle.
    /// </summary>
    public static readonly string PLYAER_ICON_PATH = "Inbox/uiInBoxIndividualIcon";

    public Renderer mImageRenderer;
    public Renderer mIconRenderer;
    public Renderer mNationalityRenderer;
    public Label mName;
    public Label mYear;
    public Label mState;
    public Label mState2;
    public Label mDescription;
    public Label mDate;
    public Label mDate2;
    public LabelButton mButton;
    public GameObject starPrefab;
    public LabelButton mButtonInfo;

    /// <summary>
    /// Saved by setView and read by OnEnable and the click handlers.
    /// </summary>
    private MessageGetUserBoxHistoryItems.InBoxHistoryItemData mItemData;
    private InBoxHistoryListGenerator mParent;

    public void Awake()
    {
        if (mButtonInfo != null)
        {
            mButtonInfo.scriptWithMethodToInvoke = this;
        }
    }

    public void setView(MessageGetUserBoxHistoryItems.InBoxHistoryItemData itemData, InBoxHistoryListGenerator parent)
    {
        mItemData = itemData;
        mParent = parent;

        string _path = null;
        string _name = null;

        // Nothing below turns these on, so history rows never show the position or nationality
        // icon.
        mIconRenderer.enabled = false;
        mNationalityRenderer.enabled = false;

        // Only a found PC footballer writes a year, so every other row shows none.
        mYear.Text = string.Empty;

        // item, player
        switch ((Type)int.Parse(itemData.target_type))
        {
            case Type.ITEM:

                ItemData item     = ItemDataManager.Get(int.Parse(itemData.target_id));
                _name             = item.name;

                // A count of zero or less leaves the bare name. Friend points read as an amount
                // ("50" gives "<name> 50pt"); other items read as a multiple ("3" gives "<name>
                // x3").
                if (0 < int.Parse(itemData.cnt))
                {
                    if (item.category_id == ItemCategoryId.FRIEND_POINT)
                    {
                        _name += " " + itemData.cnt + "pt";
                    }
                    else
                    {
                        _name += " x" + itemData.cnt;
                    }
                }

                // The texture name inside the ITEM bundle is the item's image_id as text.
                _path = string.Empty;
                _path += item.image_id;

                mImageRenderer.material.mainTexture = loadImageFromAssetBundle(_path);

                // Items have no detail page, so the info button is hidden and made unclickable.
                if ( mButtonInfo.renderer )
                {
                    mButtonInfo.renderer.enabled = false;
                }

                if ( mButtonInfo.collider )
                {
                    mButtonInfo.collider.enabled = false;
                }

                break;
            case Type.PC_FOOTBALLER:

                var pcFootballer = PcFootballerDataManager.Get(itemData.target_id);
                // If no footballer has this id, the name is null, no stars or year are set, and
                // the info button stays as it was.
                _name            = pcFootballer != null ? pcFootballer.name : null;
                _path            = PLYAER_ICON_PATH;

                mImageRenderer.material.mainTexture = loadImageFromResource( _path );

                // rarity
                if ( pcFootballer != null)
                {
                    var rarity = RarityDataManager.Get(pcFootballer.rarity_id);

                    // The rarity record's id is the star count, so rarity id 3 draws three stars.
                    int _rarity = rarity.id;

                    for( int i = 0 ; i < _rarity ; i++ )
                    {
                        GameObject _star = Instantiate( starPrefab ) as GameObject;
                        _star.transform.parent   = transform;
                        // Stars are placed 24 units apart from x offset -295: i = 0, 1, 2 land at
                        // -295, -271, -247. They copy the row's layer.
                        _star.transform.position = transform.position + new Vector3( -295 + ( i * 24 ), -4, -1 );
                        _star.layer              = gameObject.layer;
                    }

                    mYear.Text = pcFootballer.playing_year;

                    if ( mButtonInfo.renderer )
                    {
                        mButtonInfo.renderer.enabled = true;
                    }

                    if ( mButtonInfo.collider )
                    {
                        mButtonInfo.collider.enabled = true;
                    }
                }

                break;
            case Type.BC_FOOTBALLER:

                _path = null;
                _name = null;

                // BC footballers are not looked up; the name comes straight from the record.
                _name = itemData.name;
                _path = PLYAER_ICON_PATH;

                mImageRenderer.material.mainTexture = loadImageFromResource(_path);

                if ( mButtonInfo.renderer )
                {
                    mButtonInfo.renderer.enabled = false;
                }

                if ( mButtonInfo.collider )
                {
                    mButtonInfo.collider.enabled = false;
                }

                break;
        }

        mName.Text = _name;

        string _clubName = itemData.send_club_name;

        // The key uses the parsed reason_id, so "07" gives C_INBOX_LABEL_REASON_7. The text is
        // formatted with the sending club's name.
        mDescription.Text = InBoxScene.getFormatedText("C_INBOX_LABEL_REASON_" + int.Parse(itemData.reason_id), _clubName);

        // A sell value of 1 labels the second date as a sale receipt; any other value labels it as
        // an update time.
        if( int.Parse( itemData.sell ) == 1 )
        {
            mState2.Text = TextDataManager.Change( "C_PRESENT_SALE_RECEVIED" );
        }
        else
        {
            mState2.Text = TextDataManager.Change( "C_PRESENT_UPDATED_AT" );            
        }

        mState.Text = TextDataManager.Change( "C_PRESENT_CREATED_AT" );

        if( itemData.created_at != null)
            mDate.Text = itemData.created_at;
        if (itemData.updated_at != null)
            mDate2.Text = itemData.updated_at;
        // For an unreceived record ("0"), the received-status text replaces the updated_at date
        // set just above.
        if (int.Parse( itemData.received ) == 0)
        {
            mDate2.Text = string.Empty;
            mDate2.Text = TextDataManager.Change("C_PRESENT_RECEIVED");
        }
    }

    /// <summary>
    /// The info button is live only for PC footballers, whether or not the lookup found one. Before
    /// setView runs, mItemData is null and nothing changes.
    /// </summary>
    public void OnEnable()
    {
        if (mItemData != null)
        {
            if (int.Parse(mItemData.target_type) == (int)Type.PC_FOOTBALLER)
            {
                if (mButtonInfo.renderer)
                {
                    mButtonInfo.renderer.enabled = true;
                }

                if (mButtonInfo.collider)
                {
                    mButtonInfo.collider.enabled = true;
                }
            }
            else
            {
                if (mButtonInfo.renderer)
                {
                    mButtonInfo.renderer.enabled = false;
                }

                if (mButtonInfo.collider)
                {
                    mButtonInfo.collider.enabled = false;
                }
            }
        }
    }

    public void onClick_Received()
    {
        mParent.onListItemSelected(mItemData);
    }

    private void ClickInfoButton()
    {
        Debug.Log("ClickInfoButton " + mItemData.target_type.ToLower() + ":" + MessageSellItem.ItemType.PC_FOOTBALLER.GetLabel().ToLower());
        // The parent gets the raw target_id string.
        if (mItemData != null && int.Parse(mItemData.target_type) == (int)Type.PC_FOOTBALLER)
        {
            mParent.onSelectedListInfo(mItemData.target_id);
        }
    }

    /// <summary>
    /// Loads from the cached ITEM bundle and releases the cache entry after loading. If the bundle
    /// or texture is missing, it logs an error and returns null.
    /// </summary>
    private Texture loadImageFromAssetBundle(string path)
    {
        AssetBundle assetBundle = ResourceLoaderCache.Instance.getCacheData( AssetBundleData.Type.ITEM.GetLabel() ).bundle;
        Texture tex             = null;

        if ( assetBundle != null )
        {
            tex = assetBundle.Load( path ) as Texture;
            ResourceLoaderCache.Instance.releaseCacheData( AssetBundleData.Type.ITEM.GetLabel() );
        }

        if ( tex == null )
        {
            Debug.LogError( "InBoxHistoryListItem#loadImage not found path=" + path );
        }
        return tex;
    }

    //Fuse対策  リソースを直接読み込む
    private Texture loadImageFromResource(string path)
    {
        // Returns null, with an error logged, when nothing at the path loads as a Texture.
        Texture tex = Resources.Load(path) as Texture;

        if (tex == null)
        {
            Debug.LogError("InBoxHistoryListItem#loadImage not found path=" + path);
        }
        return tex;
    }
}
