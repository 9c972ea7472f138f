/*
 * Builds the scroll list of inbox entries and passes row button presses to a registered listener.
 * addItems replaces the stored records and, when asked, creates one row per record: PlayerPrefab
 * for either footballer type, itemPrefab otherwise. SetListItem binds each row's InBoxListItem to
 * the record at that row's index, so mInBoxItemDataList must stay in row order. removeItem keeps
 * that order by removing from both together.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using DataController;
using DataBase;
using Network;

public class InBoxListGenerator : InBoxBaseListGenerator
{
    /// <summary>
    /// Implemented by the list's owner to act on a row's buttons.
    /// </summary>
    public interface IOnInBoxListGeneratorListener
    {
        void onSelectedListItem(MessageGetUserBoxItems.InBoxItemData itemData);
        void onSelectedSaleListItem(MessageGetUserBoxItems.InBoxItemData itemData);
        void onSelectedListPlayer(MessageGetUserBoxItems.InBoxItemData itemData);
        void onSelectedPlayerGift(MessageGetUserBoxItems.InBoxItemData itemData);
    }
	// ---	プライベート変数	------------------------------------------------
	
	private List<MessageGetUserBoxItems.InBoxItemData>      mInBoxItemDataList;
    private IOnInBoxListGeneratorListener mListener;
	
	// ---	プロパティ	--------------------------------------------------------
	
	public GameObject PlayerPrefab;

	// ---	unity event		----------------------------------------------------

	public override void Awake()
	{
		// The base is set up first, then the record list that addItems and the count methods rely
		// on.
		base.Awake();

		mInBoxItemDataList = new List<MessageGetUserBoxItems.InBoxItemData>();
	}

	// ---	public method	------------------------------------------------
    public void setOnInBoxListGeneratorListener(IOnInBoxListGeneratorListener listener)
    {
        mListener = listener;
    }


    /// <summary>
    /// True only when the IN_BOX_UNLOAD_ASSET_ENABLED constant exists and is nonzero.
    /// </summary>
    public static bool IsUnloadAssetEnabled
    {
        get
        {
            GameConstantData data = GameConstantDataManager.GetConstantData("IN_BOX_UNLOAD_ASSET_ENABLED");

            if (data != null && data.intValue != 0)
            {
                return true;
            }

            return false;
        }
    }

    /* ------------------------------------------------------------------------*/
    /*
     *	 画像の生成
     * @returns      void
     */
    /* ------------------------------------------------------------------------*/
	public void addItems(Dictionary<int,MessageGetUserBoxItems.InBoxItemData> itemDatas, bool reqCreate)
	{
		// Earlier records and rows are discarded, so each call replaces the list rather than
		// appending to it.
		mInBoxItemDataList.Clear();

		if( null != list )
		{
			list.ClearList(true);
		}

		mInBoxItemDataList.AddRange( itemDatas.Values );

		// リソースバンドル設定
		ResourceLoaderCache.Instance.getCacheData( AssetBundleData.Type.ITEM.GetLabel() );
		
		// With reqCreate false, the records are stored but no rows are created.
		if(!reqCreate)
		{
			return;
		}

		int itemNum = mInBoxItemDataList.Count;

		for(int ix = 0;ix < itemNum;ix++)
		{
			IUIListObject item;

			if(    mInBoxItemDataList[ix].target_type == MessageSellItem.ItemType.BC_FOOTBALLER
				|| mInBoxItemDataList[ix].target_type == MessageSellItem.ItemType.PC_FOOTBALLER
				)
			{
				item = list.CreateItem( PlayerPrefab );

			}
			else
			{
				item = list.CreateItem( itemPrefab );
			}

			// The row binds to the record at its index.
			SetListItem(ref item);
		}


		// リソースバンドル設定
		ResourceLoaderCache.Instance.releaseCacheData( AssetBundleData.Type.ITEM.GetLabel() );
	}

    /// <summary>
    /// The index must be read before the record is removed, because removing first would shift it
    /// out of step with the rows.
    /// </summary>
    public void removeItem(MessageGetUserBoxItems.InBoxItemData itemData)
    {
		Debug.Log( "mInBoxItemDataList.IndexOf( itemData ) : " + mInBoxItemDataList.IndexOf( itemData ) );

		// リストの一番後ろ以外はスクロールなし
		bool noScroll = ( !(mInBoxItemDataList.IndexOf( itemData )  == (mInBoxItemDataList.Count - 1) ) );

		int itemNum = mInBoxItemDataList.IndexOf( itemData );

		list.RemoveItem(itemNum, true, noScroll);

		mInBoxItemDataList.Remove(itemData);
    }

    /* ------------------------------------------------------------------------*/
    /*
     *	 リストの総数を返す
     * @returns      INT			リストの総数
     */
    /* ------------------------------------------------------------------------*/
    public int getItemCount()
    {
		return mInBoxItemDataList.Count;
    }

    /* ------------------------------------------------------------------------*/
    /*
     *	 リストの項目数を返す
     * @returns      INT			リストの項目数
     */
    /* ------------------------------------------------------------------------*/
    protected override int GetListCount()
	{
		// The row count the base class works from; it always equals getItemCount.
		return mInBoxItemDataList.Count;
	}

    /* ------------------------------------------------------------------------*/
    /*
     *	 リストの項目の初期化
     * @returns      void
     */
    /* ------------------------------------------------------------------------*/
    protected override void SetListItem( ref IUIListObject item )
	{
		// 生成された UIListItem の取得.
		UIListItem listItem = (UIListItem)item;

		// 初期化情報を指定する.
		InBoxListItem scriptItem = (InBoxListItem)listItem.gameObject.GetComponent( typeof( InBoxListItem ) );

		// item.Index selects the record, so the third row created binds mInBoxItemDataList[2].
		scriptItem.setView(mInBoxItemDataList[item.Index], this);
	}

    /* ------------------------------------------------------------------------*/
    /*
     *	 受け取りボタンのコールバック
     * @returns      void
     */
    /* ------------------------------------------------------------------------*/
    public void onListItemSelected(MessageGetUserBoxItems.InBoxItemData itemData)
    {
        // Presses are dropped when no listener is registered; the three callbacks below do the
        // same.
        if (mListener != null)
        {
            mListener.onSelectedListItem(itemData);
        }
    }
    
    /* ------------------------------------------------------------------------*/
    /*
     *	 売却ボタンのコールバック
     * @returns      void
     */
    /* ------------------------------------------------------------------------*/
	public void onListItemSelectedSale(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		if(mListener != null)
		{
			mListener.onSelectedSaleListItem(itemData);
		}
	}

    /* ------------------------------------------------------------------------*/
    /*
     *	 引退ボタンのコールバック
     * @returns      void
     */
    /* ------------------------------------------------------------------------*/
    public void onSelectedListPlayer(MessageGetUserBoxItems.InBoxItemData itemData)
    {
        if (mListener != null)
        {
            mListener.onSelectedListPlayer(itemData);
        }
    }

    public void onSelectedPlayerGift(MessageGetUserBoxItems.InBoxItemData itemData)
    {

        if (mListener != null)
        {
            mListener.onSelectedPlayerGift(itemData);
        }
    }
}
