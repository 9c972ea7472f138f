/*
 * Shows a masked help window with a menu list and the content of the selected topic. OpendWindow
 * routes the back key to ClickCloseButton, shows the window and calls SetupWindow. SetupWindow
 * loads every HelpMenuData, fills the menu list and builds an OP_HelpDataView for the first entry,
 * which OP_HelpListGenerator places in the content list. ClickMenuPanel rebuilds the content when
 * a different menu item is chosen. isPushButton lets closing happen once per open and blocks menu
 * clicks after that.
 */
using UnityEngine;

public class OP_HelpView : MonoBehaviour {

	/// <summary>
	/// コールバック
	/// </summary>
	public delegate void Callback( int _result );
	private Callback	callback;
	
	public ScrollList	HelpMenuList;
	public ScrollList	HelpList;
	
	public	GameObject		prefabScreenMask;
	private	GameObject		objectScreenMask;

	public	OP_HelpDataView		helpDataPrefab;
	private	OP_HelpDataView		helpDataObject;

	private	HelpMenuData[]	menuList;
	private	HelpTextData[]	textList;

	/// <summary>
	/// Index into menuList of the topic currently shown; it is reset to 0 on every open.
	/// </summary>
	private	int				selectIndex;

	/// <summary>
	/// Set by the first CloseWindow call and cleared by OpendWindow.
	/// </summary>
	private bool		isPushButton;
	
	//------------------------------------------------------------------------
	void Awake() {
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// 窓を開く
	/// </summary>
	/// <param name="_callback"></param>
	public void OpendWindow( Callback _callback )
	{
		
		EscapeHandler.Instance.Push( ClickCloseButton );

		
		//暗幕
 		objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
 		objectScreenMask.transform.parent   = transform;

		
        //窓を開く
        GameStateManager.DeactivateChildren(gameObject, true);
        gameObject.SetActiveRecursively(true);

		SetupWindow();
		
		//コールバック
		callback = _callback;	
		
		//ボタンフラグ
		isPushButton = false;
	}
	
	/// <summary>
	/// 窓を閉じる.
	/// </summary>
	public void CloseWindow()
	{
		// Later calls, such as a second back-key press, return immediately, so the callback
		// receives 0 only once per open.
		if( isPushButton ) { return; }
	
		EscapeHandler.Instance.RemoveIfContain( ClickCloseButton );
		isPushButton = true;

		//暗幕
		Destroy( objectScreenMask );
		
        //窓を閉じる
        GameStateManager.DeactivateChildren(gameObject, false);
        gameObject.SetActiveRecursively(false);
		
		//コールバック(キャンセル)
		if ( callback != null ) {
			callback( 0 );
		}
	}
	
	//ウィンドウの設定
	private void SetupWindow()
	{
		
		//選択中のインデックス（最初は0)
		selectIndex = 0;
		
		Debug.Log("SetupWindow");
		
		//メニューリスト取得
		menuList = DataBase.ManagerBase<HelpMenuDataManager, HelpMenuData>.AllDataToArray;
		
		Debug.Log(menuList.Length);
		
		//　ヘルプメニュー
		OP_HelpMenuListGenerator helpMenuListGen = HelpMenuList.GetComponent( "OP_HelpMenuListGenerator" ) as OP_HelpMenuListGenerator;

		if ( helpMenuListGen != null ) {
			helpMenuListGen.SetList( menuList );	
		}
	
		//　ヘルプ
		OP_HelpListGenerator helpListGen = HelpList.GetComponent( "OP_HelpListGenerator" ) as OP_HelpListGenerator;		
		
		// Menu entry 0 is read, so the help menu data must hold at least one entry.
		if(helpListGen != null)
		{
			//　前のデータが残っていたら削除しておく
			if(helpDataObject != null)
			{
				Destroy(helpDataObject);
			}
			
			//　現在のリスト取得
			textList = HelpTextDataManager.GetHelpTextDataList( menuList[selectIndex].help_id );
			

			// インスタンス生成
			helpDataObject = Instantiate(helpDataPrefab) as OP_HelpDataView;
			
			//　セット
			helpDataObject.SetData(textList,Label.Align.Left);
			
			// The generator sizes its single list item from helpDataObject.height, so SetData must
			// run before this call.
			helpListGen.SetList(helpDataObject);
			
		}
		
	}
	
	/// <summary>
	/// ×ボタンを押したとき
	/// </summary>
	void ClickCloseButton()
	{
		Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
		
		CloseWindow();
	}

	/// <summary>
	/// メニューパネルを押したとき
	/// </summary>
	void ClickMenuPanel()
	{
		
		// Ignored once the window has started closing.
		if( isPushButton ) { return; }

		
		//　アイテム取得
		IUIListObject item = HelpMenuList.SelectedItem;
		
		int nextIndex = item.Index;

		// Reselecting the topic already shown rebuilds nothing.
		if(nextIndex != selectIndex)
		{
			
			selectIndex = nextIndex;
			
			OP_HelpListGenerator helpListGen = HelpList.GetComponent( "OP_HelpListGenerator" ) as OP_HelpListGenerator;
			
			if(helpListGen != null)
			{
				//　現在のリスト取得
				textList = HelpTextDataManager.GetHelpTextDataList( menuList[selectIndex].help_id );

				// インスタンス生成
				OP_HelpDataView helpObj = Instantiate(helpDataPrefab) as OP_HelpDataView;

				//　セット
				helpObj.SetData(textList,Label.Align.Left);
				
				//　データの入れ替え
				helpListGen.SetList(helpObj);
			}
		}
	}
}
