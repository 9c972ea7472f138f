/*
 * Builds the scroll list for choosing one of the user's owned footballers. SetList copies a slice
 * of the given array into dataList, stores the item and the callback, registers a network access
 * with DialogManager and starts IEnumSetupList. IEnumSetupList waits for the base list build and
 * then invokes setupListCallback. Each row's SelectPlayerPanel receives its index, its data, the
 * item and CallbackGenerator, which forwards the row's result to the stored callback. Reload
 * replaces only the data; RemoveItem and ClearALL change both the data and the rows.
 */
using System.Collections.Generic;
using UnityEngine;
using Network;

public class SelectPlayerListGenerator : ListGenerator
{
    public delegate void Callback(int _index, OwnedFootballerData _data, SelectPlayerState _result);
    public delegate void SetupListCallback();

    private Callback callback;
    private ItemData useItem;

    private List<OwnedFootballerData> dataList = new List<OwnedFootballerData>();

    public SetupListCallback setupListCallback;

    public SelectPlayerListGenerator()
       : base(false)  // スクロールリストを途中から表示させるために必要
    {
    }

    //################################################################################
    /// <summary>
    /// リストを設定する.
    /// </summary>
    /// リストを作ってる
    /// ここでデータをいれている
    public void SetList(OwnedFootballerData[] _list, ItemData _item, Callback _callback, int startIndex, int length)
    {
        // Array.Copy throws if startIndex + length exceeds _list.Length. For example, 50 players
        // with startIndex 20 and length 10 keep elements 20 to 29.
        OwnedFootballerData[] array = new OwnedFootballerData[length];
        System.Array.Copy(_list, startIndex, array, 0, length);

        this.dataList.Clear();
        this.dataList.AddRange(array);
        callback = _callback;
        useItem = _item;

        DialogManager.Instance.AddNetworkAccess();
        StartCoroutine(IEnumSetupList());
    }

    /// <summary>
    /// SetupListの終了を待って設定されているコールバック関数を呼ぶ.
    /// </summary>
    /// <returns></returns>
    public System.Collections.IEnumerator IEnumSetupList()
    {
        // The callback fires only after the base coroutine has finished building the rows.
        yield return StartCoroutine(base.IEnumSetupList());
        if (setupListCallback != null)
        {
            setupListCallback();
        }
    }

    /// <summary>
    /// 自身が保持するリストを入れ替える (リストの再構築はしない)
    /// </summary>
    /// <param name="_list">入れ替えるリスト</param>
    public void Reload(OwnedFootballerData[] _list)
    {
        // The existing rows are left as they are; the new data is read by SetListItem only when
        // the list is next built.
        this.dataList.Clear();
        this.dataList.AddRange(_list);
    }

    //################################################################################
    /// <summary>
    /// リストを生成するアイテムを取得する.
    /// </summary>
    /// <returns>リストを生成するアイテム</returns>
    protected override int GetListCount()
    {
        if (dataList != null)
        {
            return dataList.Count;
        }
        return 0;
    }
    /// <summary>
    /// リストに項目を追加する.
    /// </summary>
    /// <param name="item">リスト項目</param>
    protected override void SetListItem(ref IUIListObject item)
    {
        if (dataList != null)
        {
            UIListItem uiListItem = (UIListItem)item;
            var comp = uiListItem.gameObject.GetComponent(typeof(SelectPlayerPanel)) as SelectPlayerPanel;
            // A row prefab without a SelectPlayerPanel is left unfilled.
            if (comp != null)
                comp.SetData(item.Index, dataList[item.Index], useItem, CallbackGenerator);
        }
    }

    private void CallbackGenerator(int _index, OwnedFootballerData _data, SelectPlayerState _result)
    {
        // With no callback stored, row results are dropped.
        if (callback != null)
        {
            callback(_index, _data, _result);
        }
    }

    public void RemoveItem(OwnedFootballerData _data)
    {
        // Same as the inbox generator: the animation is asynchronous unless the item is last, and
        // the index is taken before the data is removed so that it still matches the row.
        bool animationAsync = dataList.IndexOf(_data) != dataList.Count - 1;
        int _index = dataList.IndexOf(_data);
        list.RemoveItem(_index, true, animationAsync);
        dataList.Remove(_data);
    }

    /// <summary>
    /// トレセン共通で使用するのでそっちにリストを送った場合はトレセン共通の方のリストをクリアしないかんぬ
    /// </summary>
    /// マジでココ注意 ここ気をつけないと　GeneratorListを一回出して帰った後二回目がクラブ遷移ボタンが表示されない
    public bool ClearALL()
    {
        // With no data held, nothing is cleared and false is returned. Otherwise both the data and
        // the rows are cleared.
        if (dataList.Count > 0)
        {
            dataList.Clear();
            if (this.list != null)
            {
                this.list.ClearList(true);
            }
            return true;
        }
        return false;
    }
}
