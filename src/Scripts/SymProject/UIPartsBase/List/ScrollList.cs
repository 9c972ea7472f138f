using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム共通のスクロールリスト (EZ GUI の UIScrollList に、データでの選択・選択項目への位置合わせ等を足したもの)
/// </summary>
[AddComponentMenu("GUI/Parts/ScrollList")]
public class ScrollList : UIScrollList
{
	public static readonly string	DEFAULT_SE_SNAPPED	= "13_button";

	// 選択項目までスクロールする時間
	private const float	SCROLL_TIME_TO_SELECTED_ITEM = 0.25f;

	/// <summary>
	/// 先頭の項目
	/// </summary>
	public IUIObject FrontObject
	{
		get
		{
			return GetItem(0);
		}
	}

	/// <summary>
	/// プレハブから項目を作り position の位置に入れる
	/// </summary>
	public IUIListObject CreateItem(GameObject prefab, int position)
	{
		IUIListObject item = CreateItem(prefab);
		InsertItem(item, position);
		return item;
	}

	/// <summary>
	/// Data が data と等しい項目を選択する (無ければ選択なし)
	/// </summary>
	public void SetSelectedItemWithData(object data)
	{
		for (int i = 0; i < Count; i++)
		{
			if (object.Equals(GetItem(i).Data, data))
			{
				SetSelectedItem(i);
				return;
			}
		}
		SelectedItem = null;
	}

	/// <summary>
	/// 選択項目が見える位置までスクロールする
	/// </summary>
	public void SetPositionToSelectedItem(bool animation)
	{
		if (SelectedItem != null)
		{
			ScrollToItem(SelectedItem, animation ? SCROLL_TIME_TO_SELECTED_ITEM : 0.0f);
		}
	}

	/// <summary>
	/// 項目をまとめて追加する (null は飛ばす)
	/// </summary>
	public void AddRange(IEnumerable<IUIListObject> items)
	{
		foreach (IUIListObject item in items)
		{
			if (item != null)
			{
				AddItem(item);
			}
		}
	}

	/// <summary>
	/// 項目を全て破棄する
	/// </summary>
	public void Clear()
	{
		ClearList(true);
	}

	/// <summary>
	/// 項目を変えた後に今のスクロール位置で並べ直す
	/// </summary>
	public void Refresh()
	{
		ScrollListTo(ScrollPosition);
	}

	/// <summary>
	/// 先頭までスクロールを戻す
	/// </summary>
	public void ListResetPosition()
	{
		ScrollListTo(0.0f);
	}

	/// <summary>
	/// 表示範囲外の項目を隠す (描画しないので隠す物は無い)
	/// </summary>
	public void ClipItems()
	{
	}
}
