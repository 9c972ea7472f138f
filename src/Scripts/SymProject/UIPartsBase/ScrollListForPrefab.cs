/*
 * Rebuilds a UIScrollList on the same object from one prefab and a table of reflective calls, and
 * forwards selection to a configurable target. SetItem clears the list and points the list's
 * selection callback at OnSelectItem. For each non-null Hashtable it creates a row and calls, on
 * the row's component of type t, the public method named by each key with that key's value. When a
 * row is picked, OnSelectItem looks up methodToInvokeOnSelect on scriptWithMethodToInvoke and
 * passes it the selected row.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 同じオブジェクトの UIScrollList に、プレハブから作った項目を並べる (CoverFlowList.SetItem と同じ形式)。
/// 項目が選ばれると scriptWithMethodToInvoke の methodToInvokeOnSelect を選ばれた項目を引数に呼ぶ
/// </summary>
[RequireComponent(typeof(UIScrollList))]
public class ScrollListForPrefab : MonoBehaviour
{
	public GameObject		m_ListItemPrefab;
	public MonoBehaviour	scriptWithMethodToInvoke;
	public string			methodToInvokeOnSelect;

	private UIScrollList	m_List;

	/// <summary>
	/// Fetched lazily and cached, so it works even before Awake.
	/// </summary>
	private UIScrollList List
	{
		get
		{
			if (m_List == null)
			{
				m_List = GetComponent<UIScrollList>();
			}
			return m_List;
		}
	}

	/// <summary>
	/// 選択されている項目
	/// </summary>
	public UIListItem SelectItem
	{
		get
		{
			return List.SelectedItem as UIListItem;
		}
	}

	/// <summary>
	/// 項目を作り直す。項目のスクリプト t のメソッド(Hashtable のキー)を値を引数に呼ぶ
	/// </summary>
	/// <returns>セットしたアイテム数</returns>
	public int SetItem(Type t, Hashtable[] tableData)
	{
		List.ClearList(true);
		List.scriptWithMethodToInvoke = this;
		List.methodToInvokeOnSelect = "OnSelectItem";

		int nCount = 0;
		for (int i = 0; i < tableData.Length; ++i)
		{
			if (tableData[i] == null) continue;

			IUIListObject item = List.CreateItem(m_ListItemPrefab);
			object script = item.gameObject.GetComponent(t);
			foreach (DictionaryEntry entry in tableData[i])
			{
				// Keys must be method names as strings; a missing method or component is skipped
				// silently, and an overloaded name makes GetMethod throw AmbiguousMatchException.
				MethodInfo f = t.GetMethod((string)entry.Key);
				if (script != null && f != null)
				{
					f.Invoke(script, new object[] { entry.Value });
				}
			}
			// Counts only non-null tables, so input {A, null, B} returns 2.
			++nCount;
		}
		return nCount;
	}

	private void OnSelectItem()
	{
		if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvokeOnSelect))
		{
			return;
		}
		MethodInfo methodInfo = scriptWithMethodToInvoke.GetType().GetMethod(methodToInvokeOnSelect);
		if (methodInfo != null)
		{
			methodInfo.Invoke(scriptWithMethodToInvoke, new object[] { SelectItem });
		}
	}
}
