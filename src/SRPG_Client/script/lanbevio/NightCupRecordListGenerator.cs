/*
 * Same list pattern as the match list, for ranking rows. SetupList stores the ranking entries and
 * one schedule id and rebuilds; each row's NightCupRecordPanel then receives its index, its entry
 * and that shared id.
 */
using UnityEngine;

public class NightCupRecordListGenerator : ListGenerator
{
	private NightCupRankingInfo[] dataList = new NightCupRankingInfo[0];
	private int schedule_id;

	public NightCupRecordListGenerator()
		:base(false)
	{
	}

	public void SetupList( NightCupRankingInfo[] _list ,int _schedule_id)
	{
		// Both fields are set before the rebuild, because SetListItem reads them while rows are
		// filled.
		dataList = _list;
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
			UIListItem			uiitem		= item as UIListItem;
			NightCupRecordPanel	panel		= uiitem.gameObject.GetComponent<NightCupRecordPanel> ();

			if( panel != null )
			{
				// Every row gets the same schedule_id; only the index and entry differ.
				panel.SetData( item.Index, dataList[item.Index], schedule_id );
			}
		}
	}
}
