/*
 * Shows a masked text-entry window for a message and hands the entered text back through a
 * callback. OpendWindow clears the field and the stored text, adds the screen mask and stores the
 * callback. The OK and Cancel buttons both close the window first, then call the callback with 1
 * or 0 and the stored text.
 */
using UnityEngine;

public class OP_FacebookPostView : MonoBehaviour {

	/// <summary>
	/// コールバック
	/// </summary>
	public delegate void Callback( int _result, string _message );
	
	//操作
	public	TextField		InputMessageField;	
	
	public	GameObject		prefabScreenMask;
	private	GameObject		objectScreenMask;

	//コールバック
	private Callback callback;

	//投稿状態
	private string postStr = string.Empty;
	
	//------------------------------------------------------------------------
	void Awake() {
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	//ウインドウを開く
	public void OpendWindow( Callback _callback ) {
		
		//状態初期化
		postStr = string.Empty;
		// The field and postStr are both emptied, so a cancelled or posted message never reappears
		// on the next open.
		InputMessageField.Text = postStr;
		
		//ウィンドウを表示
		
		//暗幕
 		objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
 		objectScreenMask.transform.parent   = transform;
		objectScreenMask.transform.position = transform.position;
		
        //窓を開く
        GameStateManager.DeactivateChildren(gameObject, true);
        gameObject.SetActiveRecursively(true);

		SetupWindow();
		
		//コールバック
		callback = _callback;
	}
	
	//ウインドウを閉じる
	public void CloseWindow() {
		
		//暗幕
		Destroy( objectScreenMask );
		
        //窓を閉じる
        GameStateManager.DeactivateChildren(gameObject, false);
        gameObject.SetActiveRecursively(false);
	}

	// ウィンドウの準備
	private void SetupWindow() { 
	}

	//メッセージ文字取得
	public void OnFieldInputPostStr() { 
		// OK and Cancel pass postStr rather than the field's text, so only input copied here by
		// this handler reaches the caller.
		postStr = InputMessageField.Text;
		Debug.Log("Input:" + postStr); 
	}
	
	//ボタン：決定
	public void ClickPostButton_OK() { 
		CloseWindow();
		// The window is already closed when the callback runs, so the callback may open another
		// window.
		if ( callback != null ) { callback( 1, postStr ); }
	}
	
	//ボタン：キャンセル
	public void ClickPostButton_Cancel() { 
		CloseWindow();
		if ( callback != null ) { callback( 0, postStr ); }
	}
}
