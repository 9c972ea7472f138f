/*
 * Binds an array of search results to FM_SearchPanel rows and turns each row's click into the
 * four-argument callback, with no activity data and the INVITING shortcut type. SetSearchList
 * stores the list and the callback, then rebuilds the rows.
 */
using System;
using UnityEngine;

public class FM_SearchListGenerator : ListGenerator{
		
	public delegate void Callback( int _index, FriendData _data, ActivityData _adata, FM_FriendView.SHORTCUT_TYPE _stype);
	
	private Callback			callback;
	
	private FriendData[]		dataList = new FriendData[0];

	// Constructor
	public FM_SearchListGenerator() : base( false )
	{

	}

	// 友人リスト
	public void SetSearchList(FriendData[] _list, Callback _callback)
	{
		// Assigned before SetupList because GetListCount and SetListItem read them; a null list
		// yields zero rows.
		dataList = _list;
		callback = _callback;
		SetupList();
	}
	
	protected override int GetListCount() {
		if( dataList != null ) 
		{
			return dataList.Length;
		}
		return 0;
	}
	
	protected override void SetListItem( ref IUIListObject item ) 
	{
		if( dataList != null ) 
		{
			UIListItem listItem = (UIListItem)item;
			
			FM_SearchPanel comp;
			comp = listItem.gameObject.GetComponent<FM_SearchPanel>();
			if( comp != null ) 
			{
				comp.SetData(item.Index, dataList[item.Index], this.CallbackSearchListGenerator);
			}
		}
	}
	
	private void CallbackSearchListGenerator( int _index, FriendData _data) 
	{
		if( callback != null ) 
		{
			// Search rows have a single action, so this relay reports INVITING every time.
			callback( _index, _data, null, FM_FriendView.SHORTCUT_TYPE.INVITING);
		}
	}
}
