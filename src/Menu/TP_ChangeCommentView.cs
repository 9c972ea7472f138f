/*
 * Dialog for choosing three club phrases, one from each of categories 1, 2 and 3. OpenWindow
 * stores the current ids, adds a screen mask, makes Escape act as Cancel, then Setup fills the
 * lists and preselects the stored ids. The choice handlers overwrite a stored id with the selected
 * row's Data. OK or Cancel passes all three ids to the callback with result 0 or -1, and
 * CloseWindow undoes the mask and the Escape handler and hides the window.
 */
using UnityEngine;

public class TP_ChangeCommentView : MonoBehaviour {
	/// <summary>
	/// The result is 0 for OK and -1 for Cancel; the ids are the phrase ids for categories 1 to 3.
	/// </summary>
	public delegate void	Callback( int _result, int _id1, int _id2, int _id3 );

	/// <summary>
	/// Set by OpenWindow and replaced by the choice handlers; Cancel also reports them.
	/// </summary>
	int				phrases_id1;
	int				phrases_id2;
	int				phrases_id3;
	public	Choice			phraseChoice1;
	public	Choice			phraseChoice2;
	public	Choice			phraseChoice3;
	public	ScrollList		phraseList1;
	public	ScrollList		phraseList2;
	public	ScrollList		phraseList3;
	Callback			callback;
	public	GameObject		prefabScreenMask;
	GameObject		objectScreenMask;
	/// <summary>
	/// Set by the first OK or Cancel; nothing here clears it, so only one press reaches the
	/// callback.
	/// </summary>
	private		bool	isPushButton = false;

	// Use this for initialization
	public	void		Awake () {
		Debug.Log("Tp_ChangeCommentView Awake");

		// The three lists start hidden, with their children inactive.
		GameStateManager.DeactivateChildren( phraseList1.gameObject, false );
		GameStateManager.DeactivateChildren( phraseList2.gameObject, false );
		GameStateManager.DeactivateChildren( phraseList3.gameObject, false );

		phraseList1.gameObject.SetActiveRecursively(false);
		phraseList2.gameObject.SetActiveRecursively(false);
		phraseList3.gameObject.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	public	void		Start () {
	}
	public	void		Update () {
	}
	public	void		Setup() {
		TP_PhraseListGenerator		generator	= null;
		ClubPhraseData[]			phraseData;

		phraseChoice1.SetupList();
		phraseChoice2.SetupList();
		phraseChoice3.SetupList();

		// Panel1 Category1.
		generator			= phraseList1.GetComponent<TP_PhraseListGenerator>();
		generator.Category	= 1;
		phraseData			= ClubPhraseDataManager.MakeList( generator.Category );

		// If no row holds the stored id, no item is selected for that choice.
		for (int i = 0; i < phraseData.Length; i++) {
			if (phrases_id1 == phraseData[i].id) {
				phraseChoice1.SetSelectedItem( i );
				break;
			}
		}

		// Panel2	Category2
		generator			= phraseList2.GetComponent<TP_PhraseListGenerator>();
		generator.Category	= 2;
		phraseData			= ClubPhraseDataManager.MakeList( generator.Category );

		for (int i = 0; i < phraseData.Length; i++) {
			if (phrases_id2 == phraseData[i].id) {
				phraseChoice2.SetSelectedItem( i );
				break;
			}
		}

		// Panel3	Category3
		generator			= phraseList3.GetComponent<TP_PhraseListGenerator>();
		generator.Category	= 3;
		phraseData			= ClubPhraseDataManager.MakeList( generator.Category );

		for (int i = 0; i < phraseData.Length; i++) {
			if (phrases_id3 == phraseData[i].id) {
				phraseChoice3.SetSelectedItem( i );
				break;
			}
		}

	}

	public	void		OpenWindow(Callback _callback, int _id1, int _id2, int _id3) {
		EscapeHandler.Instance.Push(OnClickButtonCancel);

		phrases_id1			= _id1;
		phrases_id2			= _id2;
		phrases_id3			= _id3;

		// The mask is parented to this window; CloseWindow destroys it.
		objectScreenMask	= Instantiate(prefabScreenMask) as GameObject;
		objectScreenMask.transform.parent = transform;

		// Setup runs before the callback is assigned.
		Setup();
		callback = _callback;
	}

	public	void		CloseWindow() {
		// Removes the handler pushed by OpenWindow; closing does not call the callback.
		EscapeHandler.Instance.RemoveIfContain(OnClickButtonCancel);

		Destroy( objectScreenMask );

		GameStateManager.DeactivateChildren( gameObject, false );
		gameObject.SetActiveRecursively(false);
	}

	public	void		OnClickButtonOK() {
		// Presses made while a modal dialog is open are ignored and do not set isPushButton.
		if( DialogManager.Instance.IsModal ) { return; }
		if( isPushButton == false ) {
			isPushButton		= true;
			// The choices are disabled so the selection cannot change after a button press.
			phraseChoice1.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice2.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice3.GetComponent<UIButton>().controlIsEnabled = false;
			if (callback != null) { callback( 0, phrases_id1, phrases_id2, phrases_id3 ); }
		}
	}

	public	void		OnClickButtonCancel() {
		if( DialogManager.Instance.IsModal ) { return; }
		if( isPushButton == false ) {
			isPushButton		= true;
			phraseChoice1.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice2.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice3.GetComponent<UIButton>().controlIsEnabled = false;
			// Cancel still reports the current ids, including changes made before it; the caller
			// tells the cases apart by -1.
			if (callback != null) { callback( -1, phrases_id1, phrases_id2, phrases_id3 ); }
		}
	}

	public	void		OnChoicePanelPhrase1() {
		// Data holds the phrase id set by TP_PhraseListGenerator.SetListItem, so the int cast
		// matches.
		phrases_id1		= ((int)phraseChoice1.list.SelectedItem.Data);
	}
	public	void		OnChoicePanelPhrase2() {
		phrases_id2		= ((int)phraseChoice2.list.SelectedItem.Data);
	}
	public	void		OnChoicePanelPhrase3() {
		phrases_id3		= ((int)phraseChoice3.list.SelectedItem.Data);
	}
}
