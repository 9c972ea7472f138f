/*
 * Binds CupState entries to CupGameStatePanel rows and tells only the last row to remove its
 * divider line.
 */
using UnityEngine;

public class CupGameStatusListGenerator : ListGenerator
{
	CupState[] dataList = new CupState[0];
	
	public CupGameStatusListGenerator()
		:base(false)
	{
	}

	public void SetupList( CupState[] _list )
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
			CupGameStatePanel	panel		= uiitem.gameObject.GetComponent<CupGameStatePanel> ();

			if( panel != null )
			{
				// With 3 entries, only index 2 gets true.
				panel.SetData( dataList[item.Index] , item.Index == GetListCount() - 1);
			}
		}
	}
}
