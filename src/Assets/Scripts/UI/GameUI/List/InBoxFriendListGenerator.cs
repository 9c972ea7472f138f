/*
 * Feeds friend data to a scroll list on the present screen. SetFriendList stores the list and
 * callback and rebuilds, and SetListItem fills each InBoxFriendListItem whose friend is in the
 * confirmed-friend state.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
//using Utility;

public class InBoxFriendListGenerator : ListGenerator
{
    // コールバックデリゲート
    public delegate void Callback(int _index, FriendData _data, ActivityData _adata, FD_FriendView.SHORTCUT_TYPE _stype);
    // ====================================
    // 変数

    // コールバックデリゲート
    private Callback callback = null;
    // アイテムデータリスト
    private List<FriendData> dataList = new List<FriendData>();
    // ====================================
    public InBoxFriendListGenerator() : base(false) {}

    // フレンドリストの更新
    /// <param name="_list">フレンドリスト.</param>
    /// <param name="_callback">フレンドリストコールバック.</param>
    public void SetFriendList(List<FriendData> _list, Callback _callback)
    {
        // The caller's list is kept by reference, so later changes to it change what GetListCount
        // reports.
        dataList = _list;
        callback = _callback;

        SetupList();
    }
    protected override int GetListCount()
    {
        // A null list shows no rows.
        if (dataList != null)
        {
            return dataList.Count;
        }
        return 0;
    }
    protected override void SetListItem(ref IUIListObject item)
    {
        // クラスチェック
        if (dataList != null)
        {
            UIListItem items = (UIListItem)item;
            InBoxFriendListItem itemInfo = items.gameObject.GetComponent<InBoxFriendListItem>();
            if (itemInfo != null)
            {
                // Rows for any other friend state are left unfilled.
                if (dataList[item.Index].FriendState == FriendData.STATE.STATUS_FRIEND)
                {
                    itemInfo.SetData(item.Index, dataList[item.Index]);
                }
            }
        }
    }
}
