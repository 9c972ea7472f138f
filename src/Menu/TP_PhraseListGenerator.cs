/*
 * List source for one phrase category: setting Category loads that category's phrases and rebuilds
 * the list, and each row shows a phrase's text and carries its id as Data.
 */
using System;
using UnityEngine;

public class TP_PhraseListGenerator : ListGenerator {
	ClubPhraseData[]	phraseList;
	int					category;

	public TP_PhraseListGenerator() : base(false) { }

	public	int		Category {
		get {
			return category;
		} set {
			category		= value;
			phraseList		= ClubPhraseDataManager.MakeList(category);
			SetupList();
		}
	}

	protected override int GetListCount() {
		// Before Category is set, the list is empty.
		if (phraseList != null) {
			return phraseList.Length;
		}
		return 0;
	}

	protected override void SetListItem(ref IUIListObject _item) {
		int index = _item.Index;

		ClubPhraseData data = phraseList[index];
		
		_item.Text = data.phrase;
		_item.Data = data.id;
	}
}
