/*
 * Fills one row of the inbox list from a typed record and passes its buttons to the
 * InBoxListGenerator given to setView. setView uses target_type to choose the image, name, stars,
 * year and which of the sell, gift and info buttons stay. Game constants gate the position and
 * nationality icons, and setView ends with the reason text and stored date. OnEnable re-applies
 * the info button state, and each click handler sends the saved record to the generator, so
 * setView must run first.
 */
using System;
using Network;
using UnityEngine;

public class InBoxListItem : MonoBehaviour
{
    public static readonly string PLYAER_ICON_PATH = "Inbox/uiInBoxIndividualIcon";

    public Renderer mImageRenderer;
    public Renderer mIconRenderer;
    public Renderer mNationalityRenderer;
    public Label mName;
    public Label mYear;
    public Label mDescription;
    public Label mDate;
    public LabelButton mButton;
    public LabelButton mSaleButton;
    public LabelButton mPresentButton;
    public LabelButton mButtonInfo;
    public GameObject starPrefab;

    private MessageGetUserBoxItems.InBoxItemData mItemData;
    private InBoxListGenerator mParent;

	/// <summary>
	/// mButton and mSaleButton are used unchecked; the info and gift buttons may be absent.
	/// </summary>
	public void Awake()
	{
		mButton.scriptWithMethodToInvoke = this;
		mSaleButton.scriptWithMethodToInvoke = this;
		if ( mButtonInfo != null )
		{
			mButtonInfo.scriptWithMethodToInvoke = this;
		}
		if ( mPresentButton != null )
		{
			mPresentButton.scriptWithMethodToInvoke = this;
		}
	}

    public void setView(MessageGetUserBoxItems.InBoxItemData itemData, InBoxListGenerator parent)
    {
        mItemData = itemData;
        mParent = parent;

        string _path = null;
        string _name = null;

        // Both icons start hidden and are shown only for PC footballers whose game constant is 1.
        mIconRenderer.enabled = false;
        mNationalityRenderer.enabled = false;

        mYear.Text = string.Empty;

        // item, player
        switch ( itemData.target_type )
        {
        case MessageSellItem.ItemType.ITEM:

            ItemData item   = ItemDataManager.Get(itemData.target_id);
            _name           = item.name;

            // A positive cnt is appended: friend points as "50pt", other items as "x3". Zero shows
            // the bare name.
            if (0 < itemData.cnt)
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

            _path           = string.Empty;
            _path           += item.image_id;

            // Items have no sell action here, so the sell button's object is destroyed.
            Destroy( mSaleButton.gameObject );

            mImageRenderer.material.mainTexture = loadImageFromAssetBundle(_path );
            break;
        case MessageSellItem.ItemType.PC_FOOTBALLER:

            Debug.Log("itemData ; " + itemData.reason_id);

            var pcFootballer = PcFootballerDataManager.Get(itemData.target_id);
            var positionIcon = PlayerPositionIcon.GetIconPath((int)pcFootballer.position_id, true);
            var legend       = pcFootballer.legend;
            var canGift      = pcFootballer.can_gift;
            Debug.Log("legend : " + legend + " , can_gift : " + canGift);

            // The gift button is hidden when any of these holds: NX_DISABLE_GIFT is on, the reason
            // is MYGACHA or the testing-gift reason, the reason id lies in 5200 to 5299 (5250
            // qualifies), the footballer is a legend, or can_gift is 0. Otherwise it keeps its
            // prefab state.
            if( Settings.Instance.IsEnableOnGameConstant("NX_DISABLE_GIFT", false) || itemData.reason_id == MessageGetUserBoxItems.Reason.MYGACHA || pcFootballer.legend == 1 || pcFootballer.can_gift == 0 ||
                    (5200 <= (int)itemData.reason_id && (int)itemData.reason_id <= 5299) || itemData.reason_id == MessageGetUserBoxItems.Reason.REASON_FOR_SEND_TESTING_GIFT ) {
                if (mPresentButton != null) {
                    mPresentButton.SetVisible(false);
                }
            }

            _name            = pcFootballer.name;
            _path            = PLYAER_ICON_PATH;

            mImageRenderer.material.mainTexture = loadImageFromResource( _path );

            string isPlayerPosition = "ENABLE_INBOX_POSITION_ICON";
            // Shown only when ENABLE_INBOX_POSITION_ICON exists and equals 1. A missing constant
            // or any other value keeps the icon hidden.
            if ( GameConstantDataManager.ContainsId( isPlayerPosition ) && GameConstantDataManager.Get( isPlayerPosition ).intValue == 1 )
            {
                mIconRenderer.material.mainTexture = loadImageFromResource(positionIcon);
                mIconRenderer.enabled = true;
            }

            // rarity
            if (pcFootballer != null)
            {
                var rarity = RarityDataManager.Get(pcFootballer.rarity_id);

                // The rarity id is the star count; the stars step 24 units right from x offset
                // -295.
                int _rarity = rarity.id;

                for( int i = 0 ; i < _rarity ; i++ )
                {
                    GameObject _star = Instantiate( starPrefab ) as GameObject;
                    _star.transform.parent   = transform;
                    _star.transform.position = transform.position + new Vector3( -295 + ( i * 24 ), -4, -1 );
                    _star.layer              = gameObject.layer;
                }

                mYear.Text = pcFootballer.playing_year;

                // The same variable is reused as the key for the nationality constant.
                isPlayerPosition = "ENABLE_INBOX_NATIONALITY_ICON";
                if ( GameConstantDataManager.ContainsId( isPlayerPosition ) && GameConstantDataManager.Get( isPlayerPosition ).intValue == 1 )
                {
                    mNationalityRenderer.material.mainTexture = pcFootballer.nationalityData.LoadIcon();
                    mNationalityRenderer.enabled = true;
                }

                // The info button hierarchy is switched on for PC footballers; the BC case does
                // the reverse with false.
                GameStateManager.DeactivateChildren( mButtonInfo.gameObject, true );

                mButtonInfo.gameObject.SetActiveRecursively( true );
            }
            break;
        case MessageSellItem.ItemType.BC_FOOTBALLER:

            _path = null;
            _name = null;

            // BC footballers take their name from the record and get neither a gift button nor an
            // info button.
            _name = itemData.name;
            _path = PLYAER_ICON_PATH;

            mImageRenderer.material.mainTexture = loadImageFromResource(_path);

            mPresentButton.SetVisible(false);

            GameStateManager.DeactivateChildren( mButtonInfo.gameObject, false );

            mButtonInfo.gameObject.SetActiveRecursively(false);

            break;
        }

        mName.Text = _name;

        string _clubName = itemData.send_club_name;

        // The key uses the enum's numeric value, so reason 7 gives C_INBOX_LABEL_REASON_7.
        mDescription.Text = InBoxScene.getFormatedText("C_INBOX_LABEL_REASON_" + (int)itemData.reason_id, _clubName);

        // A null stored_at leaves the date label unchanged.
        if( itemData.stored_at != null)
            mDate.Text = itemData.stored_at;
    }

    /// <summary>
    /// Runs only once a record is saved and the info button exists. The button is live only for PC
    /// footballers.
    /// </summary>
    public void OnEnable()
    {
        if ( mItemData != null && mButtonInfo != null )
        {
            if ( mItemData.target_type.Equals( MessageSellItem.ItemType.PC_FOOTBALLER ) )
            {
                if ( mButtonInfo.renderer )
                {
                    mButtonInfo.renderer.enabled = true;
                }

                if ( mButtonInfo.collider )
                {
                    mButtonInfo.collider.enabled = true;
                }
            }
            else
            {
                if ( mButtonInfo.renderer )
                {
                    mButtonInfo.renderer.enabled = false;
                }

                if ( mButtonInfo.collider )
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

    public void onClick_Sale()
    {
        mParent.onListItemSelectedSale(mItemData);
    }

    public void onClick_PlayerProcessig() // Open Play Finish Popup
    {
        mParent.onSelectedListPlayer(mItemData);
    }

    public void onClick_PlayerGift()
    {
        mParent.onSelectedPlayerGift(mItemData);
    }

    private void ClickInfoButton()
    {
        Debug.Log("ClickInfoButton :" + mItemData.target_type + ":" + MessageSellItem.ItemType.PC_FOOTBALLER.GetLabel());
        if ( mItemData != null && mItemData.target_type.Equals( MessageSellItem.ItemType.PC_FOOTBALLER ) )
        {
            // The numeric id is passed to the generator as a string.
            mParent.onSelectedListInfo(mItemData.target_id.ToString());
        }
    }

    /// <summary>
    /// Loads from the cached ITEM bundle and releases the cache entry after loading. If the bundle
    /// or texture is missing, it logs and returns null.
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
            Debug.LogError( "InBoxListItem#loadImage not found path=" + path );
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
            Debug.LogError("InBoxListItem#loadImage not found path=" + path);
        }
        return tex;
    }
}
