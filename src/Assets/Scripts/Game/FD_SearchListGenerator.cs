/*
 * Builds the rows for search results. SetSearchList turns each FriendData into a row instantiated
 * from friendList, positions the rows one item height apart, and swaps them into scrollFriendList.
 * Every row's FD_FriendPanel is wired to CallbackShortCutButton with its row index, so shortcut
 * presses reach whatever callback the latest SetSearchList call supplied.
 */
using UnityEngine;
using System.Collections.Generic;

public class FD_SearchListGenerator : MonoBehaviour {
    public delegate void Callback(int _index, FriendData _data, ActivityData _adata , FD_FriendView.SHORTCUT_TYPE _stype );

    public ScrollList scrollFriendList;
    public FriendList friendList;

    private FriendData[] searchDataArray;
    private Callback callback;
    private int currentSelectedIndex;

    public void SetSearchList(FriendData[] _item, Callback _callback) {
        // A null array empties the cache and shows a single null entry, except when the cache is
        // already null; then the call returns before touching the list or the callback.
        if ( _item == null ) {
            if ( searchDataArray == null ) return;
            searchDataArray = null;
        }
        // The new array is taken only when its length differs or some position holds a different
        // user id; otherwise the existing array is reused.
        if ( searchDataArray != null ) {
            if ( searchDataArray.Length == _item.Length ) {
                for ( int i = 0; i < searchDataArray.Length; i++ ) {
                    if ( searchDataArray[i].UserData.id != _item[i].UserData.id ) {
                        searchDataArray = _item;
                        break;
                    }
                }
            } else {
                searchDataArray = _item;
            }
        } else {
            searchDataArray = _item;
        }
        callback = _callback;

        List<UIListItemContainer> item_list = new List<UIListItemContainer>();
        if ( searchDataArray != null ) {
            // For a prefab with Y scale 1 and collider size 80, the half height is 40, so rows
            // land at -40, -120, -200 and so on.
            float half_height = friendList.itemPrefab.transform.localScale.y * friendList.itemPrefab.GetComponent<BoxCollider>().size.y * 0.5f;

            for ( int i = 0; i < searchDataArray.Length; i++ ) {
                UIListItemContainer listItem;

                FriendData data = searchDataArray[i];

                listItem = (UIListItemContainer)friendList.Instantiate();

                listItem.Data = data;

                listItem.transform.localPosition = new Vector3( listItem.transform.localPosition.x , -( half_height + ( i * ( half_height * 2.0f ) ) ) );
                FD_FriendPanel panel = listItem.GetComponentInChildren<FD_FriendPanel>();
                panel.SetCallBack( i , CallbackShortCutButton );
                panel.SetupAllData();

                item_list.Add( listItem );
            }
        } else {
            item_list.Add( null );
        }
        scrollFriendList.Clear();
        scrollFriendList.AddRange( item_list );
        scrollFriendList.Refresh();
    }

    /// <summary>
    /// Passes the row's index, data and shortcut type through unchanged; when no callback was
    /// given, the press is ignored.
    /// </summary>
    public void CallbackShortCutButton( int _index , FriendData _data , ActivityData _adata , FD_FriendView.SHORTCUT_TYPE _stype ) {
        if ( callback != null ) {
            callback( _index , _data , _adata , _stype );
        }

    }

}
