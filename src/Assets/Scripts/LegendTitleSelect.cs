/*
 * Runs a modal window of three phrase choice lists, each holding one selected phrase ID.
 * OpenWindow seeds the three IDs, re-enables the choice buttons, adds a screen mask under this
 * object, resets each list to its first item through Setup and stores the callback. The choice
 * handlers then overwrite single IDs as the user picks. OK or Cancel reports back once through the
 * callback, and CloseWindow removes the mask and hides the whole object.
 */
using UnityEngine;

public class LegendTitleSelect : MonoBehaviour
{
	/// <summary>
	/// _result is 0 from OnClickButtonOK and -1 from OnClickButtonCancel, and the three IDs follow
	/// in list order.
	/// </summary>
	public delegate void Callback(int _result, int _id1, int _id2, int _id3);
	
	// 選択したフレーズのマスターID.
	private int phrases_id1 = 0;
	private int phrases_id2 = 0;
	private int phrases_id3 = 0;
	
	public Choice phraseChoice1 = null; //!< 選択リストボタン.
	public Choice phraseChoice2 = null; //!< 選択リストボタン.
	public Choice phraseChoice3 = null; //!< 選択リストボタン.
	
	public ScrollList phraseList1;
	public ScrollList phraseList2;
	public ScrollList phraseList3;
	
	private Callback callback;
	public GameObject prefabScreenMask;
	
	private GameObject objectScreenMask;
	/// <summary>
	/// Set by the first OK or Cancel click so that only one callback fires per opening; OpenWindow
	/// clears it.
	/// </summary>
	private bool	isPushButton = false;

	// Use this for initialization
	public void Awake()
	{
		Debug.Log("Tp_ChangeCommentView Awake");
		// Hides all three lists with their children at load, so they start closed.
		GameStateManager.DeactivateChildren(phraseList1.gameObject, false);
		GameStateManager.DeactivateChildren(phraseList2.gameObject, false);
		GameStateManager.DeactivateChildren(phraseList3.gameObject, false);
		phraseList1.gameObject.SetActiveRecursively(false);
		phraseList2.gameObject.SetActiveRecursively(false);
		phraseList3.gameObject.SetActiveRecursively(false);
	}
	
	// Use this for initialization
	public void Start ()
	{
		
	}
	
	// Update is called once per frame
	public void Update ()
	{
		
	}
	
	public void Setup()
	{
		LegendTitleLIstGenerator listPhrases = null;
		phraseChoice1.SetupList();
		phraseChoice2.SetupList();
		phraseChoice3.SetupList();
		
		listPhrases = phraseList1.GetComponent<LegendTitleLIstGenerator>();
		
		// Selecting item 0 only moves the visible choice; the phrases_id fields keep the
		// OpenWindow values until an OnChoicePanelPhrase handler runs.
		phraseChoice1.SetSelectedItem( 0 );
		
		listPhrases = phraseList2.GetComponent<LegendTitleLIstGenerator>();
		phraseChoice2.SetSelectedItem( 0 );
		
		listPhrases = phraseList3.GetComponent<LegendTitleLIstGenerator>();
		phraseChoice3.SetSelectedItem( 0 );
	}
	
	public void OpenWindow(Callback _callback, int _id1, int _id2, int _id3)
	{
		phrases_id1 = _id1;
		phrases_id2 = _id2;
		phrases_id3 = _id3;
		
		isPushButton = false;
		phraseChoice1.GetComponent<UIButton>().controlIsEnabled = true;
		phraseChoice2.GetComponent<UIButton>().controlIsEnabled = true;
		phraseChoice3.GetComponent<UIButton>().controlIsEnabled = true;
		
		// A new mask is created on every OpenWindow, and CloseWindow destroys the one last stored
		// here.
		objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
		objectScreenMask.transform.parent = transform;
		
		Setup();
		callback = _callback;
	}
	
	public void CloseWindow()
	{
		Destroy(objectScreenMask);
		
		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);
	}
	
	public void OnClickButtonOK()
	{
		// While another dialog is modal the click is ignored without taking the lock, so it can be
		// retried.
		if (DialogManager.Instance.IsModal)
		{
			return;
		}
				
		if(isPushButton == false)
		{
			isPushButton = true;
			// Disabling the choice buttons stops the user from changing phrases after the IDs are
			// reported; the window itself stays open.
			phraseChoice1.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice2.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice3.GetComponent<UIButton>().controlIsEnabled = false;
			if (callback != null)
			{
				callback(0,phrases_id1,phrases_id2,phrases_id3);
			}
		}
	}
	
	public void OnClickButtonCancel()
	{
		if (DialogManager.Instance.IsModal)
		{
			return;
		}
		
		if(isPushButton == false)
		{
			isPushButton = true;
			phraseChoice1.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice2.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice3.GetComponent<UIButton>().controlIsEnabled = false;

			if (callback != null)
			{
				callback(-1,phrases_id1,phrases_id2,phrases_id3);
			}
		}
	}

	public void OnChoicePanelPhrase1()
	{
		Debug.Log("ChickPhrase1 = " + (string)phraseChoice1.list.SelectedItem.Data);
		
		string hoge = (string)phraseChoice1.list.SelectedItem.Data;
		
		// The ID is the single character at index 10 of the item's data string, so only 0 to 9
		// fit; a string shorter than 11 characters makes Substring throw, and a non-digit makes
		// int.Parse throw.
		int tmp =int.Parse(hoge.Substring(10,1));
			
		phrases_id1 = tmp;
		
	}
	
	public void OnChoicePanelPhrase2()
	{
		Debug.Log("ChickPhrase2 = " + (string)phraseChoice2.list.SelectedItem.Data);
		
		string hoge = (string)phraseChoice2.list.SelectedItem.Data;
		int tmp =int.Parse(hoge.Substring(10,1));
			
		phrases_id2 = tmp;
	}
	
	public void OnChoicePanelPhrase3()
	{
		Debug.Log("ChickPhrase3 = " + (string)phraseChoice3.list.SelectedItem.Data);
		
		string hoge = (string)phraseChoice3.list.SelectedItem.Data;
		int tmp =int.Parse(hoge.Substring(10,1));
		

		phrases_id3 = tmp;
		
	}
}
