/*
 * Binds CupRankingInfo entries to CupRecordPanel rows, giving each row its list index, its entry
 * and the schedule id passed to SetupList.
 */
using UnityEngine;

public class CupRecordListGenerator : ListGenerator
{
	private CupRankingInfo[] dataList = new CupRankingInfo[0];
	private int schedule_id;

	public CupRecordListGenerator()
		:base(false)
	{
	}


	public void SetupList( CupRankingInfo[] _list ,int _schedule_id)
	{
		dataList = _list;
		// schedule_id is stored before SetupList() so every row bound there sees it.
		schedule_id = _schedule_id;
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
			CupRecordPanel	panel		= uiitem.gameObject.GetComponent<CupRecordPanel> ();

			if( panel != null )
			{
				panel.SetData( item.Index, dataList[item.Index], schedule_id );
			}
		}
	}
}
