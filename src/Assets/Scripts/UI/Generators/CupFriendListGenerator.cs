/*
 * Fills a list with friend rows. SetFriendList stores the friends and a callback, then rebuilds
 * the list. Each row's CupFriendPanel gets its friend and reports selections through a wrapper
 * that passes null for the activity argument.
 */
using UnityEngine;
using System;

public class CupFriendListGenerator : ListGenerator
{
    public delegate void Callback(int _index, FriendData _data, ActivityData _adata, FM_FriendView.SHORTCUT_TYPE _stype);

    Callback callback = null;
    FriendData[] dataList = new FriendData[0];

    public CupFriendListGenerator() : base(false)
    {
    }

    public void SetFriendList(FriendData[] _list, Callback _callback)
    {
        dataList = _list;
        callback = _callback;
        SetupList();
    }

    protected override int GetListCount()
    {
        // A null friend array gives an empty list.
        return (dataList != null ? dataList.Length : 0);
    }

    protected override void SetListItem(ref IUIListObject item)
    {
        if (dataList != null)
        {
            // The row is cast to UIListItem; a row without a CupFriendPanel is left unset.
            UIListItem listItem = (UIListItem)item;
            CupFriendPanel fPanel = listItem.gameObject.GetComponent<CupFriendPanel>();
            if (fPanel != null)
            {
                fPanel.SetData(item.Index, dataList[item.Index], CallbackFriendListGenerator);
            }
        }
    }

    private void CallbackFriendListGenerator(int _index, FriendData _data, FM_FriendView.SHORTCUT_TYPE _stype)
    {
        // With no callback stored, selections are ignored.
        if (callback != null) {
            callback(_index, _data, null, _stype);
        }
    }
}
