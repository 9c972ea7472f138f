/*
 * Keeps a list of inbox history records in step with the rows of the scroll list inherited from
 * InBoxBaseListGenerator. addItems appends records and creates one row per record, and SetListItem
 * binds each row to the record at the row's Index. removeItem and ClearALL drop rows and records
 * together so that list positions keep matching. Row taps come back through onListItemSelected and
 * go to the one listener set with setOnInBoxHistoryListGeneratorListener. Awake must run before
 * addItems because Awake creates the record list.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
//using Utility;
using System;

/// <summary>
/// ボックス履歴リストクラス.
/// </summary>
public class InBoxHistoryListGenerator : InBoxBaseListGenerator
{
    // InBoxHistoryListiiner用クラス.
    public interface IOnInBoxHistoryListGeneratorListener
    {
        void onSelectedListItem(MessageGetUserBoxHistoryItems.InBoxHistoryItemData itemData);
    }

    /// <summary>
    /// ボックス履歴リストデータ.
    /// </summary>
    private List<MessageGetUserBoxHistoryItems.InBoxHistoryItemData> mInBoxItemDataList;

    /// <summary>
    /// InBoxHistoryListiiner用クラス.
    /// </summary>
    private IOnInBoxHistoryListGeneratorListener mListener = null;

    // ====================================
    // ====================================

    /// <summary>
    /// Awakeを継承.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        this.mInBoxItemDataList = new List<MessageGetUserBoxHistoryItems.InBoxHistoryItemData>();
    }

    /// <summary>
    /// InBoxHistoryListiiner用クラスセットする.
    /// </summary>
    /// <param name="listener">InBoxHistoryListiiner用クラスセット.</param>
    public void setOnInBoxHistoryListGeneratorListener(IOnInBoxHistoryListGeneratorListener listener)
    {
        this.mListener = listener;
    }

    public void addItems(Dictionary<int, MessageGetUserBoxHistoryItems.InBoxHistoryItemData>.ValueCollection itemDatas)
    {
        // Records are appended before any row is made, because SetListItem looks up each new row's
        // record by the row's Index.
        this.mInBoxItemDataList.AddRange(itemDatas);

        // ローダーキャッシュ.
        ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.ITEM.GetLabel());

        // リスト数を求める.
        int size = itemDatas.Count;

        Debug.Log("setOnInBoxHistoryListGeneratorListener count:" + size);

        // The loop makes one row per new record. An empty collection makes no rows, but the item
        // asset cache is still fetched before the loop and released after it.
        for(int i = 0; i < size; i++) {
            Debug.Log("setOnInBoxHistoryListGeneratorListener:" + i);

            IUIListObject obj = list.CreateItem(itemPrefab);
            SetListItem(ref obj);
        }

        // ローダーキャッシュ解放.
        ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.ITEM.GetLabel());
    }

    public void removeItem(MessageGetUserBoxHistoryItems.InBoxHistoryItemData itemData)
    {
        // autoArrange is false only when the record is the last one, so removing the tail row
        // skips rearranging the other rows.
        bool autoArrange = this.mInBoxItemDataList.IndexOf(itemData) != (this.mInBoxItemDataList.Count - 1);

        // The index is read before Remove, because afterwards it would point at the following
        // record.
        int index = this.mInBoxItemDataList.IndexOf(itemData);
        this.list.RemoveItem(index, true, autoArrange);
        this.mInBoxItemDataList.Remove(itemData);
    }

    public int getItemCount()
    {
        return this.mInBoxItemDataList.Count;
    }

    protected override int GetListCount()
    {
        return this.mInBoxItemDataList.Count;
    }

    protected override void SetListItem(ref IUIListObject item)
    {
        UIListItem listItem = (UIListItem)item;

        InBoxHistoryListItem listObject = (InBoxHistoryListItem)listItem.gameObject.GetComponent (typeof(InBoxHistoryListItem));
        // item.Index picks the record, so the rows and mInBoxItemDataList must stay in the same
        // order.
        listObject.setView(this.mInBoxItemDataList[item.Index], this);
    }

    /// <summary>
    /// リスト項目をタップ.
    /// </summary>
    /// <param name="itemData">Item data.</param>
    public void onListItemSelected(MessageGetUserBoxHistoryItems.InBoxHistoryItemData itemData)
    {
        if(this.mListener != null) {
            this.mListener.onSelectedListItem(itemData);
        }
    }

    /// <summary>
    /// Returns true only when there were records to clear. With an empty list the scroll list is
    /// left alone and false is returned.
    /// </summary>
    public bool ClearALL()
    {
        if (this.mInBoxItemDataList.Count > 0)
        {
            this.mInBoxItemDataList.Clear();
            if (list != null)
            {
                list.ClearList(true);
            }

            return true;
        }

        return false;
    }
}
