/*
 * Feeds an array of league match histories into the list base. SetList swaps in the array and
 * rebuilds the list, the row count comes from the array (zero when null), and each row's
 * ST_RecordHistoryPanel is filled from the entry at that row's index.
 */
using System;
using UnityEngine;

public class ST_HistoryListGenerator : ListGenerator
{
	LeagueMatchHistory[] dataList = new LeagueMatchHistory[0];
	
	public ST_HistoryListGenerator() : base(false)
	{
	}
	
	public void SetList( LeagueMatchHistory[] _list )
	{
		dataList = _list;
		
		SetupList();
	}
	
	protected override int GetListCount()
	{
		if( dataList != null )
		{
			return dataList.Length;
		}
		return	0;
	}
	
	protected override void SetListItem( ref IUIListObject item )
	{
		if( dataList != null )
		{
			UIListItem rootItem = (UIListItem)item;
			ST_RecordHistoryPanel panel = (ST_RecordHistoryPanel)rootItem.gameObject.GetComponent("ST_RecordHistoryPanel");
			if( panel != null )
			{
				panel.SetupView( dataList[item.Index] );
			}
		}
	}
}
