/*
 * Fills a list of CupFriendPlayerPanel rows from an array of CupHelper entries. Each row gets the
 * schedule id and a forwarding method in place of the caller's callback.
 */
using UnityEngine;

public class CupFriendPlayerListGenerator : ListGenerator
{
	private CupHelper[] dataList = new CupHelper[0];
	private int schedule_id;
	public delegate void Callback( int _index,OwnedFootballerData _data, int _result);
	private Callback callback;
	public CupFriendPlayerListGenerator()
		:base(false)
	{
	
	}

	public void SetupList( CupHelper[] _list,int _schedule_id ,Callback _callback)
	{
		dataList = _list;
		schedule_id		= _schedule_id;
		SetupList();
		// CallbackGenerator reads callback only when a panel calls it, so panels bound during
		// SetupList still reach the callback stored here.
		callback = _callback;
	}
	
	protected override int GetListCount() 
	{
		if( dataList != null )
		{
			return dataList.Length;
		}
		return 0;
	}

	private void CallbackGenerator( int _index,OwnedFootballerData _data, int _result )
	{
		if( callback != null )
		{
			callback( _index, _data , _result );
		}
	}

	protected override void SetListItem( ref IUIListObject item )
	{
		if(dataList != null)
		{
			UIListItem		uiitem		= item as UIListItem;
			CupFriendPlayerPanel	panel		= uiitem.gameObject.GetComponent<CupFriendPlayerPanel> ();
			if( panel != null )
			{
				panel.SetData( item.Index, dataList[item.Index], schedule_id, CallbackGenerator );
			}
		}
	}

}
