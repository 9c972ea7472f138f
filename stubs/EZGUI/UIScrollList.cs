// Stand-in for EZ GUI's UIScrollList: a scrolling list of items (UIListItem, UIListItemContainer). It really holds
// its items (as children of the list), adds, inserts, removes and counts them, keeps the selected item (a tap on an
// item selects it and calls the method named methodToInvokeOnSelect on scriptWithMethodToInvoke), keeps the scroll
// position and the item it snapped to (the snapped delegates are called when it scrolls to an item). Scrolling and
// snapping happen at once; nothing is drawn. Items that have a width (the scene's) are laid out side by side, the
// scroll position's item at the list's place; a finger that goes down on an item, where the list's renderCamera
// shows it, drags the list (while touchScroll is on), and when it is lifted a snapping list (snap) comes to rest on
// the item nearest its place.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public bool touchScroll = true;
	public Camera renderCamera;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvokeOnSelect = string.Empty;
	public bool snap;

	readonly List<IUIListObject> m_items = new List<IUIListObject>();
	IUIListObject m_selected;
	IUIListObject m_snapped;
	float m_scrollPos;
	Action<IUIListObject> m_snappedDelegates;
	Vector3? m_finger;	// where the finger dragging the list was
	bool m_dragged;

	public int Count
	{
		get { return m_items.Count; }
	}

	public IUIListObject GetItem(int index)
	{
		if (index < 0 || index >= m_items.Count)
			return null;
		return m_items[index];
	}

	// 選択中のアイテム (set は選択を変えるだけで、選択時のメソッドは呼ばない)
	public IUIListObject SelectedItem
	{
		get { return m_selected; }
		set
		{
			SetState(m_selected, UIButton.CONTROL_STATE.NORMAL);
			m_selected = value;
			SetState(m_selected, UIButton.CONTROL_STATE.ACTIVE);
		}
	}

	public void SetSelectedItem(int index)
	{
		SelectedItem = GetItem(index);
	}

	public IUIListObject SnappedItem
	{
		get { return m_snapped; }
	}

	public float ScrollPosition
	{
		get { return m_scrollPos; }
		set { m_scrollPos = Mathf.Clamp01(value); Layout(); }
	}

	public void ScrollListTo(float pos)
	{
		ScrollPosition = pos;
	}

	public void ScrollToItem(int index, float scrollTime)
	{
		ScrollToItem(GetItem(index), scrollTime);
	}

	public void ScrollToItem(IUIListObject item, float scrollTime)
	{
		if (item == null)
			return;
		ScrollPosition = m_items.Count > 1 ? (float)item.Index / (m_items.Count - 1) : 0f;
		m_snapped = item;
		if (m_snappedDelegates != null)
			m_snappedDelegates(item);
	}

	public void AddItemSnappedDelegate(Action<IUIListObject> del)
	{
		m_snappedDelegates += del;
	}

	public IUIListObject CreateItem(GameObject prefab)
	{
		return CreateItem(prefab, null);
	}

	public IUIListObject CreateItem(GameObject prefab, string text)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		IUIListObject item = ItemOf(go);
		if (text != null)
			item.Text = text;
		AddItem(item);
		return item;
	}

	public void AddItem(GameObject itemGO)
	{
		AddItem(ItemOf(itemGO));
	}

	public void AddItem(IUIListObject item)
	{
		InsertItem(item, m_items.Count);
	}

	public void InsertItem(IUIListObject item, int position)
	{
		m_items.Remove(item);
		m_items.Insert(Mathf.Clamp(position, 0, m_items.Count), item);
		item.transform.parent = transform;
		item.gameObject.SetActive(true);
		if (item is UIListItem)
			((UIListItem)item).m_list = this;
		else if (item is UIListItemContainer)
			((UIListItemContainer)item).m_list = this;
		Reindex();
	}

	public void RemoveItem(int index, bool destroy, bool doEasing = false)
	{
		RemoveItem(GetItem(index), destroy, doEasing);
	}

	public void RemoveItem(IUIListObject item, bool destroy, bool doEasing = false)
	{
		if (item == null || !m_items.Remove(item))
			return;
		if (m_selected == item)
			m_selected = null;
		if (m_snapped == item)
			m_snapped = null;
		if (item is UIListItem)
			((UIListItem)item).m_list = null;
		else if (item is UIListItemContainer)
			((UIListItemContainer)item).m_list = null;
		if (destroy)
		{
			Destroy(item.gameObject);
		}
		else
		{
			item.transform.parent = null;
			item.gameObject.SetActive(false);
		}
		Reindex();
	}

	public void ClearList()
	{
		ClearList(true);
	}

	public void ClearList(bool destroy)
	{
		while (m_items.Count > 0)
			RemoveItem(m_items.Count - 1, destroy);
		m_scrollPos = 0f;
	}

	// 指で項目をタップした時 (UIListItem / UIListItemContainer の Tap から)
	internal void DidSelect(IUIListObject item)
	{
		SelectedItem = item;
		EZInvoke.Call(scriptWithMethodToInvoke, methodToInvokeOnSelect);
	}

	// プレハブに項目のコンポーネントが無ければ (シーンやプレハブの中身はここに無い) UIListItem を付ける
	static IUIListObject ItemOf(GameObject go)
	{
		IUIListObject item = (IUIListObject)go.GetComponent(typeof(IUIListObject));
		return item ?? go.AddComponent<UIListItem>();
	}

	static void SetState(IUIListObject item, UIButton.CONTROL_STATE state)
	{
		UIButton button = item as UIButton;
		if (button != null && button.controlIsEnabled)
			button.SetControlState(state);
	}

	void Reindex()
	{
		for (int i = 0; i < m_items.Count; i++)
			m_items[i].Index = i;
		Layout();
	}

	// the items, made from one prefab, side by side at the first one's width (items with no width are not laid out)
	float ItemWidth
	{
		get { AutoSpriteBase first = m_items.Count > 0 ? m_items[0] as AutoSpriteBase : null; return first != null ? first.width : 0f; }
	}

	void Layout()
	{
		if (ItemWidth <= 0f)
			return;
		for (int i = 0; i < m_items.Count; i++)
		{
			Transform t = m_items[i].transform;
			t.localPosition = new Vector3((i - m_scrollPos * (m_items.Count - 1)) * ItemWidth, 0f, 0f);
		}
	}

	// the finger: pressed on an item and moved, it scrolls the list by as much; lifted, the list snaps
	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit hit;
			bool onList = renderCamera != null && Physics.Raycast(renderCamera.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider.transform.IsChildOf(transform);
			m_finger = onList ? (Vector3?)Input.mousePosition : null;
			m_dragged = false;
			return;
		}
		if (m_finger == null)
			return;
		float length = ItemWidth * (m_items.Count - 1);
		float moved = (renderCamera.ScreenToWorldPoint(Input.mousePosition) - renderCamera.ScreenToWorldPoint(m_finger.Value)).x;
		if (touchScroll && length > 0f && moved != 0f)
		{
			ScrollPosition -= moved / length;
			m_dragged = true;
		}
		m_finger = Input.mousePosition;
		if (Input.GetMouseButton(0))
			return;
		m_finger = null;
		if (snap && m_dragged)
			ScrollToItem(Mathf.RoundToInt(m_scrollPos * (m_items.Count - 1)), 0f);
	}
}
