/*
 * Holds a slice of the owned footballers and binds it to CupPlayerListPanel rows. SetList copies
 * the slice, builds the list in a coroutine and then calls setupListCallback. RefreshList rebinds
 * the existing rows, RemoveItem drops one row and its data, and ClearALL empties both.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CupPlayerListGenerator : ListGenerator
{
	private List<OwnedFootballerData> dataList = new List<OwnedFootballerData>();
	public delegate void Callback( int _index,OwnedFootballerData _data, int _result);
	private Callback callback;
	public delegate void SetupListCallback();
	public SetupListCallback setupListCallback;
	
	public CupPlayerListGenerator()
		:base(false)
	{
	}
	
	public void SetList( OwnedFootballerData[] _list , Callback _callback,int startIndex,int length)
	{
		OwnedFootballerData[] array = new OwnedFootballerData[length];
		// Copies items startIndex through startIndex+length-1, so 20 and 10 copy items 20 through
		// 29. Array.Copy throws if that range runs past the source array.
		Array.Copy(_list, startIndex, array, 0, length);
		
		dataList.Clear();
		dataList.AddRange( array );
		
		callback		= _callback;
		DialogManager.Instance.AddNetworkAccess();
		StartCoroutine( StartSetupList() );
	}
	
	/// <summary>
	/// setupListCallback fires only after the base list setup coroutine has finished.
	/// </summary>
	public IEnumerator StartSetupList()
	{
		yield return StartCoroutine( IEnumSetupList() );
		if( setupListCallback != null )
		{
			setupListCallback();
		}
	}
	
	public void RefreshList()
	{
		// Rows keep the index given at bind time; calling this after a removal realigns each row
		// with dataList.
		for( int index = 0; index < list.Count; ++index)
		{
			CupPlayerListPanel panel = ((IUIObject)list.GetItem( index )).gameObject.GetComponent( typeof(CupPlayerListPanel)) as CupPlayerListPanel;
			if( panel != null )
			{
				panel.SetData( index, dataList[index], CallbackGenerator);
			}
		}
	}
	
	protected override int GetListCount() 
	{
		if( dataList != null )
		{
			return dataList.Count;
		}
		return 0;
	}
	
	protected override void SetListItem( ref IUIListObject item )
	{
		if(dataList != null)
		{
			UIListItem uiitem          = item as UIListItem;
			CupPlayerListPanel panel          = ((IUIObject)uiitem).gameObject.GetComponent( typeof(CupPlayerListPanel) ) as CupPlayerListPanel;
			if( panel != null )
			{
				panel.SetData( item.Index, dataList[item.Index], CallbackGenerator );
			}
		}
	}
	
	private void CallbackGenerator( int _index, OwnedFootballerData _data, int _result )
	{
		if( callback != null )
		{
			callback( _index, _data, _result );
		}
	}
	
	public void RemoveItem(OwnedFootballerData _data)
	{
		// The row is removed from the list first, using the index taken before dataList.Remove
		// shifts later items down.
		bool lastRemove = ( dataList.IndexOf(_data) == dataList.Count - 1 );

		int calibrationIndex = dataList.IndexOf(_data);
		
		list.RemoveItem( calibrationIndex,true, !lastRemove );
		dataList.Remove( _data );
	}
	
	/// <summary>
	/// Returns true only when there were items to clear.
	/// </summary>
	public bool ClearALL()
	{
		/// リストを削除します。
		if( dataList.Count > 0 )
		{
			dataList.Clear();
			if( list != null)
			{
				list.ClearList(true);
			}
			return true;
		}
		return false;
	}
}
