/*
 * Binds an array of CupResultInfo entries to CupMatchPanel rows by list index; a null array yields
 * an empty list.
 */
using UnityEngine;

public class CupMatchListGenerator : ListGenerator
{
	CupResultInfo[] dataList = new CupResultInfo[0];
	
	public CupMatchListGenerator()
		:base(false)
	{
	}
	
	public void SetupList( CupResultInfo[] _list )
	{
		dataList			= _list;
		SetupList();
	}
	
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
		if(dataList != null)
		{
			UIListItem		uiitem		= item as UIListItem;
			CupMatchPanel	panel		= uiitem.gameObject.GetComponent<CupMatchPanel> ();
			if( panel != null )
			{
				// item.Index must be within dataList for this lookup.
				panel.SetData( dataList[item.Index] );
			}
		}
	}
	
}
