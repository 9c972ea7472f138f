/*
 * Binds an array of FriendData to FM_FriendPanel rows and relays each row's button click to the
 * four-argument callback. The panel's shortcut type is passed through with no activity data.
 * SetFriendList stores the list and the callback, then rebuilds the rows.
 */
using System;
using UnityEngine;

public class FM_FriendListGenerator : ListGenerator{
	
	public delegate void Callback( int _index, FriendData _data, ActivityData _adata, FM_FriendView.SHORTCUT_TYPE _stype);
	
	private Callback			callback;
	
	private FriendData[]		dataList = new FriendData[0];

	//----------------------------------------
	// セットアップ
	//----------------------------------------
	public FM_FriendListGenerator() : base( false )
	{

	}
	
	// 友人リスト
	public void SetFriendList(FriendData[] _list, Callback _callback)
	{
		// Assigned before SetupList because GetListCount and SetListItem read them; a null list
		// gives zero rows.
		dataList = _list;
		callback = _callback;
		SetupList();
	}


	//----------------------------------------
	// リスト
	//----------------------------------------
	
	protected override int GetListCount() 
	{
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
			
			FM_FriendPanel comp;
			comp = listItem.gameObject.GetComponent<FM_FriendPanel>();
			if( comp != null ) 
			{
				// Each panel receives this generator's relay as a non-null callback, so every
				// bound panel creates its buttons.
				comp.SetData(item.Index, dataList[item.Index], this.CallbackFriendListGenerator);
			}
		}
	}
	
	private void CallbackFriendListGenerator( int _index, FriendData _data, FM_FriendView.SHORTCUT_TYPE _stype) 
	{
		if( callback != null ) 
		{
			callback( _index, _data, null, _stype);
		}
	}
}
