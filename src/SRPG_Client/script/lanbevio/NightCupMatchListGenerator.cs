/*
 * Feeds an array of night cup results to the base list generator. SetupList stores the array and
 * then calls the base rebuild; GetListCount and SetListItem answer from that array, filling each
 * row's NightCupMatchPanel.
 */
using UnityEngine;

public class NightCupMatchListGenerator : ListGenerator
{
	NightCupResultInfo[] dataList = new NightCupResultInfo[0];

	public NightCupMatchListGenerator()
		:base(false)
	{
	}

	public void SetupList( NightCupResultInfo[] _list )
	{
		// Must be assigned before the rebuild below, since both overrides read it.
		dataList			= _list;
		SetupList();
	}

	protected override int GetListCount()
	{
		// A null array yields an empty list instead of an exception.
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
			UIListItem			uiitem		= item as UIListItem;
			NightCupMatchPanel	panel		= uiitem.gameObject.GetComponent<NightCupMatchPanel> ();
			if( panel != null )
			{
				panel.SetData( dataList[item.Index] );
			}
		}
	}
}
