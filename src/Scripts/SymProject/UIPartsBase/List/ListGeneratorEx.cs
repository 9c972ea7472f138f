/*
 * The same list-building base as ListGenerator, bound to a ScrollListEx and without the coroutine
 * variant or its asset unloading. Subclasses supply the item count, set up each created item and
 * may choose the first selection, and Start hooks OnListSelect when callSelected is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ScrollListEx))]
public abstract class ListGeneratorEx : MonoBehaviour {
	protected ScrollListEx list;
	public GameObject itemPrefab;
	public bool callSelected;
	
	public ScrollListEx List { get { return list; } }

	public ListGeneratorEx(bool callSelected = false) {
		this.callSelected = callSelected;
	}
	
	public virtual void Awake() {
		list = GetComponent<ScrollListEx>();
		if (list == null) {
			Debug.LogError("ListGeneratorEx#Awake not found list.");
		}
	}

	public virtual void Start() {
		// Builds only when the list is empty, so items added before Start are kept.
		if(list.Count <= 0) {
			SetupList();
		}

		if (callSelected) {
			list.scriptWithMethodToInvoke = this;
			list.methodToInvokeOnSelect = "OnListSelect";
		}
	}

	public virtual void OnListSelect() {
		IUIListObject selectItem = list.SelectedItem;
		// Expects an item to be selected when the list calls back; a null SelectedItem would throw
		// here.
		Debug.Log("ListGenerator#OnListSelect item index=" + selectItem.Index + " data=[" + selectItem.Data + "]");
	}
	
	public void SetupList() {
		if (list == null) {
			list = GetComponent<ScrollListEx>();
		}
		
		// The list is cleared before rebuilding, so calling SetupList again replaces every item.
		list.ClearList(true);
		
		int count = GetListCount();
		for(int i = 0; i < count; i++) {
			IUIListObject item = list.CreateItem(itemPrefab);
			SetListItem(ref item);
		}
		
		// With no items no selection is made; otherwise GetSelectIndex, 0 by default, is selected.
		if (count > 0) {
			int select = GetSelectIndex();
			list.SetSelectedItem(select);
		}
	}
	
	protected abstract int GetListCount();
	
	protected abstract void SetListItem(ref IUIListObject item);
	
	protected virtual int GetSelectIndex()
	{
		return 0;
	}
	
	public IUIListObject SelectedItem
	{
		get
		{
			// Returns null or does nothing when no ScrollListEx has been found yet.
			if (list == null) return null;
			return list.SelectedItem;
		}
		set
		{
			if (list == null) return;
			list.SelectedItem = value;
		}
	}
	
	public void SetSelectedItem(int index)
	{
		if (list == null) return;
		list.SetSelectedItem(index);
	}
	
	public void SetSelectedItemWithData(object data)
	{
		if (list == null) return;
		list.SetSelectedItemWithData(data);
	}
}
