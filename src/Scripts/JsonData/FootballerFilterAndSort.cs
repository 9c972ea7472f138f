/*
 * Holds a footballer list and serves a filtered, sorted and paged view of it. Process rebuilds the
 * view: Filter copies the entries that pass the position filter, resets to the first page and
 * counts pages, then Sort regroups them FW, MF, DF, GK and sorts each group by the chosen order.
 * The page methods and the text getters then read the processed list with mCurrentPage and
 * mPerPage. Replace and Remove patch both lists in place without rerunning Process.
 */
using UnityEngine;
using System.Collections.Generic;   //List<T> 配列
using System;

public class FootballerFilterAndSort<T>
	where T : FootballerInterface
{
	public enum FILTER
	{
		ALL,
		FW,
		MF,
		DF,
		GK
	}

	public enum SORT
	{
		RARITY_DESC_LEVEL_DESC,
		RARITY_ASC_LEVEL_ASC,
		LEVEL_DESC_RARITY_DESC,
		LEVEL_ASC_RARITY_ASC,
	}

	private FILTER mFilter = FILTER.ALL;
	private SORT mSort = SORT.RARITY_DESC_LEVEL_DESC;
	private int mCurrentPage = 0;
	private int mPerPage = 30;
	/// <summary>
	/// Number of pages in the processed list; 0 when it is empty.
	/// </summary>
	private int mMaxPage = 1;
	private List<T> mFootballerList = new List<T>();
	private List<T> mProcessedFootballerList = new List<T>();

	public void SetPerPageWithGameConstant()
	{
		// Unlike SetPerPage this neither clamps the value nor reprocesses, so page counts use it
		// only after the next list, filter or per-page change.
		if (GameConstantDataManager.ContainsId("FOOTBALLER_PAGING_PER_LIST_COUNT"))
		{
			mPerPage = GameConstantDataManager.Get("FOOTBALLER_PAGING_PER_LIST_COUNT").intValue;
		}
	}

	public void SetPerPage(int perPage)
	{
		// Clamps to at least 1 so the page arithmetic never divides by zero; Process then returns
		// to the first page.
		mPerPage = perPage <= 1 ? 1 : perPage;
		Process();
	}

	public void SetFootballerList(List<T> footballerList)
	{
		mFootballerList = new List<T> (footballerList);
		Process();
	}

	public void NextFilter()
	{
		//順番はENUMの並びに依存
		mFilter = (FILTER)((int)mFilter + 1);
		// Cycles ALL, FW, MF, DF, GK and back to ALL; Process resets to the first page.
		if ((int)mFilter > (int)FILTER.GK)
		{
			mFilter = FILTER.ALL;
		}
		Process();
	}

	public void NextSort()
	{
		//順番はENUMの並びに依存
		mSort = (SORT)((int)mSort + 1);
		if ((int)mSort > (int)SORT.LEVEL_ASC_RARITY_ASC)
		{
			mSort = SORT.RARITY_DESC_LEVEL_DESC;
		}
		// Only regroups and re-sorts the current processed list, so the filter and current page
		// are kept.
		Sort();
	}

	public void PrevPage()
	{
		if (mCurrentPage == 0)
		{
			return;
		}
		mCurrentPage--;
		mCurrentPage = Mathf.Max (0, mCurrentPage);
	}

	public void NextPage()
	{
		// With mMaxPage 0 the check fails, the page becomes 1, and the Min below brings it back to
		// 0.
		if (mCurrentPage + 1 == mMaxPage)
		{
			return;
		}
		mCurrentPage++;
		mCurrentPage = Mathf.Min (mMaxPage, mCurrentPage);
	}

	public void SetPage(int page)
	{
		int newPage = page;
		if (newPage < 0)
		{
			newPage = 0;
		}
		// Clamps page into 0 to mMaxPage inclusive.
		if (newPage > mMaxPage)
		{
			newPage = mMaxPage;
		}
		mCurrentPage = newPage;
	}

	private void Process()
	{
		Filter();
		Sort();
	}

	//処理済みリスト(ミックス・FILTER)作成
	public void Filter()
	{
		//FILTER
		mProcessedFootballerList.Clear();
		for (int i = 0; i < mFootballerList.Count; ++i)
		{
			switch (mFilter)
			{
			case FILTER.ALL:
				mProcessedFootballerList.Add(mFootballerList[i]);
				break;
			case FILTER.FW:
				if (mFootballerList[i].IsFw())
				{
					mProcessedFootballerList.Add(mFootballerList[i]);
				}
				break;
			case FILTER.MF:
				if (mFootballerList[i].IsMf())
				{
					mProcessedFootballerList.Add(mFootballerList[i]);
				}
				break;
			case FILTER.DF:
				if (mFootballerList[i].IsDf())
				{
					mProcessedFootballerList.Add(mFootballerList[i]);
				}
				break;
			case FILTER.GK:
				if (mFootballerList[i].IsGk())
				{
					mProcessedFootballerList.Add(mFootballerList[i]);
				}
				break;
			}
		}
		//MAX PAGING
		mCurrentPage = 0;

		// Rounded-up page count: 61 entries at 30 per page give 60 / 30 + 1 = 3 pages.
		mMaxPage =
			mProcessedFootballerList.Count <= 0 ?
			0 : (mProcessedFootballerList.Count - 1) / mPerPage + 1;
	}

	//処理済みリスト(SORT毎)作成
	public void Sort()
	{
		List<T> fwList = new List<T>();
		List<T> mfList = new List<T>();
		List<T> dfList = new List<T>();
		List<T> gkList = new List<T>();

		//FWMFDFGKのリスト作成
		for (int i = 0; i < mProcessedFootballerList.Count; ++i)
		{
			// Each test is separate, so an entry is added once per position it passes, and one
			// passing none drops out of the list.
			if (mProcessedFootballerList[i].IsFw())
			{
				fwList.Add(mProcessedFootballerList[i]);
			}
			if (mProcessedFootballerList[i].IsMf())
			{
				mfList.Add(mProcessedFootballerList[i]);
			}
			if (mProcessedFootballerList[i].IsDf())
			{
				dfList.Add(mProcessedFootballerList[i]);
			}
			if (mProcessedFootballerList[i].IsGk())
			{
				gkList.Add(mProcessedFootballerList[i]);
			}
		}
		//初期化
		mProcessedFootballerList.Clear();

		// Groups are appended in FW, MF, DF, GK order, so the chosen sort applies only within a
		// group.
		if (fwList.Count > 0)
		{
			Sort(fwList, mSort);
			for (int i = 0; i < fwList.Count; ++i)
			{
				mProcessedFootballerList.Add(fwList [i]);
			}
		}

		if (mfList.Count > 0)
		{
			Sort(mfList, mSort);
			for (int i = 0; i < mfList.Count; ++i)
			{
				mProcessedFootballerList.Add(mfList [i]);
			}
		}
		if (dfList.Count > 0)
		{
			Sort(dfList, mSort);
			for (int i = 0; i < dfList.Count; ++i)
			{
				mProcessedFootballerList.Add(dfList [i]);
			}
		}
		if (gkList.Count > 0)
		{
			Sort(gkList, mSort);
			for (int i = 0; i < gkList.Count; ++i)
			{
				mProcessedFootballerList.Add(gkList [i]);
			}
		}
	}

	public static void Sort(List<T> list, SORT sort)
	{
		// Both passes are stable, so the key sorted last is the primary one and the first pass
		// decides ties. For RARITY_DESC_LEVEL_DESC, rarity descends and equal rarities stay
		// level-descending.
		switch (sort)
		{
		case SORT.RARITY_DESC_LEVEL_DESC:
			SortByLevel(list, true);
			SortByRarity(list, true);
			break;
		case SORT.RARITY_ASC_LEVEL_ASC:
			SortByLevel(list, false);
			SortByRarity(list, false);
			break;
		case SORT.LEVEL_DESC_RARITY_DESC:
			SortByRarity(list, true);
			SortByLevel(list, true);
			break;
		case SORT.LEVEL_ASC_RARITY_ASC:
			SortByRarity(list, false);
			SortByLevel(list, false);
			break;
		}
	}

	/**
	 *@param list ソート対象
	 *@param isDesc true デフォルト　降順/ false :昇順
	 */
	public static void SortByRarity(List<T> list, bool isDesc = true)
	{
		// Bubble sort that carries the extreme value toward the front; swapping only on strict
		// inequality keeps equal entries in order. Lists of zero or one entry are left untouched.
		int nLen = list.Count;
		for (int i = 0; i < nLen - 1; ++i)
		{
			for (int k = nLen - 1; k > i; --k)
			{
				//昇順、降順の切り替え
				bool isSwap = false;
				if (isDesc)
				{
					isSwap = list[k - 1].GetRarity() < list[k].GetRarity();
				}
				if (!isDesc)
				{
					isSwap= list[k - 1].GetRarity() > list[k].GetRarity();
				}
				if (isSwap)
				{
					T tmp = list[k];
					list[k] = list[k - 1];
					list[k - 1] = tmp;
				}
			}
		}
	}
	public static void SortByLevel(List<T> list, bool isDesc = true)
	{
		// Same stable bubble sort as SortByRarity, keyed on level.
		int nLen = list.Count;
		for (int i = 0; i < nLen - 1; ++i)
		{
			for (int k = nLen - 1; k > i; --k)
			{
				bool isSwap = false;
				//昇順、降順の切り替え
				if (isDesc)	//降順
				{
					isSwap = list[k - 1].GetLevel() < list[k].GetLevel();
				}
				if (!isDesc)	//昇順
				{
					isSwap =
						list[k - 1].GetLevel() > list[k].GetLevel();
				}

				if (isSwap)
				{
					T tmp = list[k];
					list[k] = list[k - 1];
					list[k - 1] = tmp;
				}
			}
		}
	}

	public void ReplaceFootballer(T oldFootballer, T newFootballer)
	{
		int removeIndex = -1;
		for (int i = 0; i < mFootballerList.Count; i++) {
			// Replaces the first entry equal to oldFootballer at the same position; nothing
			// changes when none is found.
			if (mFootballerList [i].Equals (oldFootballer)) {
				removeIndex = i;
				break;
			}
		}
		if (removeIndex > -1) {
			mFootballerList.RemoveAt (removeIndex);
			mFootballerList.Insert (removeIndex, newFootballer);
		}

		removeIndex = -1;
		for (int i = 0; i < mProcessedFootballerList.Count; i++) {
			if (mProcessedFootballerList [i].Equals (oldFootballer)) {
				removeIndex = i;
				break;
			}
		}
		// The new entry keeps the old slot without re-sorting; when it fails the current filter it
		// is just dropped, and the page count is not recomputed.
		if (removeIndex > -1) {
			mProcessedFootballerList.RemoveAt (removeIndex);

			//フィルターにあっていたときのみ戻す
			if (IsFootballerAndFilterMatched (newFootballer)) {
				mProcessedFootballerList.Insert (removeIndex, newFootballer);
			}
		}
	}

	public void RemoveFootballer(T footballer)
	{
		for (int i = 0; i < mFootballerList.Count; i++) {
			if (mFootballerList [i].Equals (footballer)) {
				mFootballerList.RemoveAt (i);
				break;
			}
		}
		for (int i = 0; i < mProcessedFootballerList.Count; i++) {
			if (mProcessedFootballerList [i].Equals (footballer)) {
				mProcessedFootballerList.RemoveAt (i);
				break;
			}
		}
		mMaxPage =
			mProcessedFootballerList.Count <= 0 ?
			0 : (mProcessedFootballerList.Count - 1) / mPerPage + 1;
		// Keeps the page in range after the removal: 31 entries on page 1 at 30 per page fall to
		// 30 entries, 1 page, page 0. An empty list gives Min(page, -1), which Max lifts back to
		// 0.
		mCurrentPage = Mathf.Max (0, Mathf.Min (mCurrentPage, mMaxPage - 1));
	}

	public List<T> GetFootballerList()
	{
		// Returns a new list object, so adding or removing in it leaves the stored list as it is.
		List<T> list = new List<T> ();
		T[] copy = new T[mFootballerList.Count];
		Array.Copy (mFootballerList.ToArray (), 0, copy, 0, mFootballerList.Count);
		list.AddRange (copy);
		return list;
	}

	//処理済みの全リストを取得
	public List<T> GetProcessedFootballerList()
	{
		return GetProcessedFootballerList(0, mProcessedFootballerList.Count);
	}

	//ページの分だけ取得
	public List<T> GetCurrentPageProcessFootballerList()
	{
		// Last page length is the remainder: 61 entries on page 2 at 30 per page give start 60 and
		// length Min(1, 30) = 1.
		return GetProcessedFootballerList(GetPageStartIndex(), GetPageLength());
	}

	private List<T> GetProcessedFootballerList(int startIndex, int length)
	{
		List<T> list = new List<T> ();
		T[] copy = new T[length];
		Array.Copy (mProcessedFootballerList.ToArray (), startIndex, copy, 0, length);
		list.AddRange (copy);
		return list;
	}

	public bool HasPrevPage()
	{
		return mCurrentPage > 0;
	}

	public bool HasNextPage()
	{
		return mCurrentPage + 1 < mMaxPage;
	}

	//表示の時点では+1で表示()

	public string GetFromCountText()
	{
		// One-based number of the page's first entry, or "0" when there are no pages.
		return (mMaxPage == 0 ? 0 : mCurrentPage * mPerPage + 1).ToString();
	}
	public string GetToCountText()
	{
		// One-based number of the page's last entry: 61 entries on page 2 give 60 + 1 = "61".
		return 
		(
			mMaxPage == 0 ? 0 : mCurrentPage * mPerPage +
			Mathf.Min(mProcessedFootballerList.Count - mCurrentPage * mPerPage, mPerPage)
		).ToString();
	}

	public string GetCurrentPageText()
	{
		return (mMaxPage == 0 ? 0 : mCurrentPage + 1).ToString();
	}

	public string GetMaxPageText()
	{
		return mMaxPage.ToString();
	}

	public string GetFilterText()
	{
		string filterText = string.Empty;
		switch (mFilter)
		{
		case FILTER.ALL:
			filterText = TextDataManager.Change("C_FILTERTYPE_ALL");
			break;
		case FILTER.FW:
			filterText = TextDataManager.Change("C_FILTERTYPE_FW");
			break;
		case FILTER.MF:
			filterText = TextDataManager.Change("C_FILTERTYPE_MF");
			break;
		case FILTER.DF:
			filterText = TextDataManager.Change("C_FILTERTYPE_DF");
			break;
		case FILTER.GK:
			filterText = TextDataManager.Change("C_FILTERTYPE_GK");
			break;
		}
		return filterText;
	}

	public string GetSortText()
	{
		string sortText = string.Empty;
		switch (mSort)
		{
		case SORT.RARITY_DESC_LEVEL_DESC:
			sortText = TextDataManager.Change("C_SORTTYPE_RARITYDESCLEVELDESC");
			break;
		case SORT.RARITY_ASC_LEVEL_ASC:
			sortText = TextDataManager.Change("C_SORTTYPE_RARITYASCLEVELASC");
			break;
		case SORT.LEVEL_DESC_RARITY_DESC:
			sortText = TextDataManager.Change("C_SORTTYPE_LEVELDESCRARITYDESC");
			break;
		case SORT.LEVEL_ASC_RARITY_ASC:
			sortText = TextDataManager.Change("C_SORTTYPE_LEVELASCRARITYASC");
			break;
		}
		return sortText;
	}

	public int GetPerPage()
	{
		return mPerPage;
	}

	public int GetCurrentPage()
	{
		return mCurrentPage;
	}

	public int GetPageStartIndex()
	{
		return mCurrentPage * mPerPage;
	}

	public int GetPageLength()
	{
		return Mathf.Min (mProcessedFootballerList.Count - mCurrentPage * mPerPage, mPerPage);
	}

	public int GetProcessedFootballerListCount()
	{
		return mProcessedFootballerList.Count;
	}

	public FILTER GetFilter()
	{
		return mFilter;
	}

	/// <summary>
	/// Same position test Filter applies, used to decide whether a replacement stays in the view.
	/// </summary>
	private bool IsFootballerAndFilterMatched(T footballer)
	{
		switch (mFilter)
		{
			case FILTER.ALL:
				return true;
			case FILTER.FW:
				return footballer.IsFw () ? true : false;
			case FILTER.MF:
				return footballer.IsMf () ? true : false;
			case FILTER.DF:
				return footballer.IsDf () ? true : false;
			case FILTER.GK:
				return footballer.IsGk () ? true : false;
			default:
				return false;
		}
	}
}
