/*
 * Keeps an ordered list of sent-history entries in step with the rows of the scroll list inherited
 * from InBoxBaseListGenerator, so that row Index i is drawn from entry i. addItems appends entries
 * and creates one row per new entry, and SetListItem binds each row's InBoxSendHistoryListItem to
 * its entry. removeItem and ClearALL change both the entries and the rows. A row's selection comes
 * back through onListItemSelected and goes to the single registered listener.
 */
using System.Collections.Generic;
using Network;
using UnityEngine;

public class InBoxSendHistoryListGenerator : InBoxBaseListGenerator
{
    private List<MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData> mInBoxItemDataList;
    private IOnInBoxSendHistoryListGeneratorListener mListener;

    public override void Awake()
    {
        base.Awake();
        // Created in Awake, so addItems, removeItem and the count methods depend on Awake having
        // run first.
        mInBoxItemDataList = new List<MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData>();
    }

    //################################################################################
    /// <summary>
    /// リスナを設定する.
    /// </summary>
    /// <param name="listener">リスナ</param>
    public void setOnInBoxSendHistoryListGeneratorListener(IOnInBoxSendHistoryListGeneratorListener listener)
    {
        this.mListener = listener;
    }

    //################################################################################
    /// <summary>
    /// アイテムを追加する.
    /// </summary>
    /// <param name="itemDatas">アイテムデータ</param>
    public void addItems(Dictionary< int, MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData>.ValueCollection itemDatas)
    {
        // Entries are appended before any row is created because SetListItem reads
        // mInBoxItemDataList[item.Index] for each new row.
        this.mInBoxItemDataList.AddRange(itemDatas);

        ResourceLoaderCache cacheController = ResourceLoaderCache.Instance;
        string label = AssetBundleData.Type.ITEM.GetLabel();

        // ビューを追加
        cacheController.getCacheData(label);

        int count = itemDatas.Count;
        Debug.Log("setOnInBoxSendHistoryListGeneratorListener count:"+count);
        for (int i = 0; i < count; i++)
        {
            Debug.Log("setOnInBoxSendHistoryListGeneratorListener:"+i);
            IUIListObject item =this.list.CreateItem(this.itemPrefab );

            this.SetListItem(ref item);
        }

        cacheController.releaseCacheData(label);
    }

    public void removeItem(MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData itemData)
    {
        // The removal is animated asynchronously unless the entry is the last one. The index is
        // looked up before the entry is removed from the data list, so it still matches the row.
        // If itemData is not held, IndexOf gives -1 and that value is passed to list.RemoveItem.
        bool animationAsync = mInBoxItemDataList.IndexOf(itemData) != mInBoxItemDataList.Count - 1;
        int _index = mInBoxItemDataList.IndexOf(itemData);
        list.RemoveItem(_index, true, animationAsync);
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
        UIListItem uiListItem = (UIListItem)item;

        InBoxSendHistoryListItem boxListItem = (InBoxSendHistoryListItem)uiListItem.gameObject.GetComponent(typeof(InBoxSendHistoryListItem));
        // The component is cast without a null check, so every row prefab must carry an
        // InBoxSendHistoryListItem.
        boxListItem.setView(this.mInBoxItemDataList[item.Index], this);
    }

    //################################################################################
    /// <summary>
    /// 選択したリストの項目を取得する.
    /// </summary>
    /// <param name="itemData">アイテムデータ</param>
    public void onListItemSelected(MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData itemData)
    {
        // Rows call this from onClick_Received. With no listener set, the selection is dropped.
        if (this.mListener != null)
        {
            this.mListener.onSelectedListItem(itemData);
        }
    }
    //#########################################################
    /// <summary>
    /// プレイヤー送ったを削除する.
    /// </summary>
    public bool ClearALL()
    {
        // With no entries held, nothing is cleared and false is returned. Otherwise both the data
        // and the rows are cleared and true is returned.
        if (mInBoxItemDataList.Count > 0)
        {
            mInBoxItemDataList.Clear();
            if (this.list != null)
            {
                this.list.ClearList(true);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// InBoxSendHistoryListPanel implements this and registers itself through
    /// setOnInBoxSendHistoryListGeneratorListener.
    /// </summary>
    public interface IOnInBoxSendHistoryListGeneratorListener
    {
        void onSelectedListItem(MessageGetUserBoxSendHistoryItems.InBoxSendHistoryItemData itemData);
    }
}
