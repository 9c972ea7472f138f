/*
 * Shows a slice of owned footballer data through the base ListGenerator, which asks for the count
 * and fills each item; each item's PlayerListPanel gets its record and routes panel events back to
 * the caller's callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerListGenerator : ListGenerator
{
	public delegate void Callback( int _index, OwnedFootballerData _data, int _result );
	public delegate void SetupListCallback();

	private Callback callback = null;
	public SetupListCallback setupListCallback = null;

	private List<OwnedFootballerData> dataList = new List<OwnedFootballerData>();

	public PlayerListGenerator() : base(false)
	{
		
	}

	public void SetList( OwnedFootballerData[] _list, Callback _callback, int startIndex, int length )
	{
		// Copies length entries from startIndex, so startIndex 20 with length 10 takes elements 20
		// to 29; a range past the array end throws.
		OwnedFootballerData[] list = new OwnedFootballerData[length];
		System.Array.Copy(_list, startIndex, list, 0, length);
		
		dataList.Clear();
		dataList.AddRange( list );
		callback = _callback;
		DialogManager.Instance.AddNetworkAccess();
		
		StartCoroutine(IEnumSetupList());
	}
	
	/// <summary>
	/// Hides the base coroutine so that setupListCallback fires only after the base setup has
	/// finished.
	/// </summary>
	public new IEnumerator IEnumSetupList()
	{
		yield return StartCoroutine(base.IEnumSetupList());
		if(setupListCallback != null)
		{
			setupListCallback();
		}
	}
	
	
	/// <summary>
	/// Replaces the data without rebuilding the list items.
	/// </summary>
	public void Reload( OwnedFootballerData[] _list )
	{
		dataList.Clear();
		dataList.AddRange( _list );
	}
	
	protected override int GetListCount()
	{
		if(dataList != null) {
			return this.dataList.Count;
		}
		return 0;
	}

	protected override void SetListItem(ref IUIListObject item)
	{
		if(dataList != null) {
			UIListItem listItem = (UIListItem)item;
			PlayerListPanel panel = listItem.gameObject.GetComponent( typeof( PlayerListPanel ) ) as PlayerListPanel;
			if( panel != null )
			{
				panel.SetData( item.Index, dataList[item.Index], new PlayerListPanel.Callback( CallbackGenerator ), false );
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
	
	public void RemoveItem( OwnedFootballerData _data )
	{
		// isNextReserve is true unless the item being removed is the last one.
		bool isNextReserve = ( dataList.IndexOf(_data) != dataList.Count-1 );
		int itemIndex = dataList.IndexOf( _data );
		list.RemoveItem( itemIndex, true, isNextReserve );
		dataList.Remove( _data );
	}
	
	/// <summary>
	/// Returns true only when there was data to clear.
	/// </summary>
	public bool ClearALL()
	{
		if( dataList.Count > 0 )
		{
			dataList.Clear();
			if(list != null) {
				list.ClearList(true);
			}
			return true;
		}
		return false;
	}
}
