/*
 * Feeds an array of FriendData search results to the list base class and binds each row to an
 * FD_SearchPanel. Row clicks reach the caller's Callback with a null ActivityData, which fits the
 * wider callback signature.
 */
using UnityEngine;

public class FD_SearchListGenerator : ListGenerator
{
	//Callback
	public delegate void Callback(int _index, FriendData _data, ActivityData _adata, FD_FriendView.SHORTCUT_TYPE _stype);
	private Callback callback = null;
	
	private FriendData[] dataList = new FriendData[0];
	
	public FD_SearchListGenerator() : base(false)
	{
	}
	
	/// <summary>
	/// Both fields are set before SetupList runs.
	/// </summary>
	public void SetSearchList(FriendData[] _list, Callback _callback)
	{
		this.dataList = _list;
		callback = _callback;
		
		SetupList();
	}
	
	//protected override int GetListCount()
	protected override int GetListCount()
	{
		// A null list counts as zero rows.
		if(dataList != null)
		{
			return dataList.Length;
		}
		
		return 0;
	}
	
	//protected override void SetListItem(ref IUIListObject item)
	protected override void SetListItem(ref IUIListObject item)
	{
		if(dataList != null)
		{
			UIListItem listItem = (UIListItem)item;
			FD_SearchPanel scrollItem = listItem.gameObject.GetComponent<FD_SearchPanel>();
			if(scrollItem != null)
			{
				// item.Index serves both as the panel's index and as the position in dataList.
				scrollItem.SetData(item.Index, this.dataList[item.Index], new FD_SearchPanel.Callback( CallbackSearchListGenerator ));
			}
		}
	}
	
	private void CallbackSearchListGenerator(int _index, FriendData _data, FD_FriendView.SHORTCUT_TYPE _stype)
	{
		if(callback != null)
		{
			callback(_index, _data, null, _stype);
		}
	}
}
