/*
 * Feeds ListGenerator with a slice of owned footballers, and each item panel reports back through
 * CallbackGenerator to the callback given to SetList. SetList copies the slice, marks network
 * access and starts IEnumSetupList. RemoveItem and ClearALL keep dataList in step with the
 * displayed list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PresentPlayerListGenerator : ListGenerator {

	public delegate void Callback(int _index, OwnedFootballerData _data, int _result);

	private Callback callback = null;

	List<OwnedFootballerData> dataList = new List<OwnedFootballerData>();

	public PresentPlayerListGenerator() :
		base( false ) // 最大表示数を使わない
	{
		/* do nothing */
	}

	// リストのセット
	public void SetList( OwnedFootballerData[] _list, Callback _callback, int startIndex, int length ) {
		Debug.Log(_list.Length +" "+startIndex+" "+length);

		OwnedFootballerData[] list = new OwnedFootballerData[length];
		// Array.Copy throws if startIndex + length goes past the end of _list.
		Array.Copy(_list, startIndex, list, 0, length);

		dataList.Clear();
		dataList.AddRange( list );

		callback = _callback;
		
		// 通信中に
		DialogManager.Instance.AddNetworkAccess();

		StartCoroutine(IEnumSetupList());
	}
	#region implemented abstract members of ListGenerator
	protected override int GetListCount ()
	{
		if( dataList != null ) {
			return dataList.Count;
		}

		return 0;

	}
	protected override void SetListItem (ref IUIListObject item)
	{
		if( dataList != null ) {

			UIListItem listItem = (UIListItem)item;
			PresentPlayerListPanel panel = listItem.gameObject.GetComponent(typeof(PresentPlayerListPanel)) as PresentPlayerListPanel;
			if( panel != null ) {
				panel.SetData( item.Index, dataList[item.Index], new PresentPlayerListPanel.Callback(CallbackGenerator) );
			}
		}
	}

	private void CallbackGenerator(int _index, OwnedFootballerData _data, int _result) {

		if (callback != null) {
			callback(_index, _data, _result);
		}
	}
	#endregion

	//選手選択後、リストから選手を削除
	public void RemoveItem( OwnedFootballerData _data ) {
		// isLastItem is true when _data is not the final entry, and also when it is absent
		// (IndexOf returns -1, which is also passed as removeIndex).
		bool isLastItem = (dataList.IndexOf (_data) != (dataList.Count - 1));
		int removeIndex = dataList.IndexOf(_data);

		list.RemoveItem (removeIndex, true,isLastItem);

		dataList.Remove(_data);
	}

	// すべて削除
	public bool ClearALL() {
		// Returns false when there was nothing to clear, leaving the displayed list untouched.
		if (dataList.Count > 0) {
			dataList.Clear ();
			if (list != null) {
				list.ClearList( true);
			}
			
			return true;
		}
		
		return false;
	}

}
