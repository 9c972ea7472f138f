/*
 * Offers a Facebook login/logout toggle and a way to post a message, shown in a masked window.
 * OpendWindow labels the toggle from the current login state and registers CallBackSocial with
 * SocialManager. OnButtonClickFacebook only starts a login or logout; the outcome arrives in
 * CallBackSocial, which shows a dialog and relabels the button. Posting goes through fbPostView,
 * whose callback posts the text only when OK was pressed.
 */
using UnityEngine;

public class OP_FacebookSetView : MonoBehaviour {

	public	LabelButtonWrapper		buttonFB;
	
	public	GameObject		prefabScreenMask;
	private	GameObject		objectScreenMask;
	
	public  OP_FacebookPostView		fbPostView;
	public	SocialManager		sm;

	void Awake() {}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void SetupButton() {
		string str = string.Empty;
		
		str = "FB: ";
		// The label names the action the button will perform: "log out" while logged in, "log in"
		// otherwise.
		if ( FacebookHelper.IsFacebookLogin() == true ) {
			str += "log out";
		} else {
			str += "log in";
		}
		buttonFB.text = str;
		buttonFB.UpdatePart();
	}

	//ウィンドウを開く
	public void OpendWindow() {
		
		//暗幕
 		objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
 		objectScreenMask.transform.parent   = transform;
		objectScreenMask.transform.position = transform.position;
		
        //窓を開く
        GameStateManager.DeactivateChildren(gameObject, true);
        gameObject.SetActiveRecursively(true);

		SetupWindow();
	}
	
	//ウィンドウを閉じる
	public void CloseWindow() {
		
		//暗幕
		Destroy( objectScreenMask );
		
        //窓を閉じる
        GameStateManager.DeactivateChildren(gameObject, false);
        gameObject.SetActiveRecursively(false);

	}

	// ウィンドウの準備
	private void SetupWindow() { 
		SetupButton();	//オプションボタンの設定
		// Registered on every open, so login, logout and post results reach this window.
		sm.SetCallBack( CallBackSocial );
	}

	//ボタン：キャンセル
	public void OnButtonClickCancel() { 
		CloseWindow();
	}
	
	//ボタン：オプション・Facebookログイン
	public void OnButtonClickFacebook() {
		
		// The label is not changed here. It is refreshed when SocialManager reports the result.
		if ( FacebookHelper.IsFacebookLogin() == false ) {
			Debug.Log("Facebook log in");
		
			//ログイン
			FacebookHelper.FacebookLogin();
		} else {
			Debug.Log("Facebook log out");
		
			//ログアウト
			FacebookHelper.FacebookLogout();
		}
	}
	
	//ボタン：メッセージ投稿
	public void OnButtonClickFacebook_Message() {
		fbPostView.OpendWindow( CallBackFacebookMessage );
	}

	// FBウォールへメッセージ投稿（ コールバック ）
	public void CallBackFacebookMessage( int _result, string _message ) {
		// OP_FacebookPostView passes 1 for OK and 0 for cancel, so cancelling posts nothing. The
		// post result comes back later through CallBackSocial.
		if ( _result != 0 ) {
			FacebookHelper.FacebookPostMessage( _message, string.Empty, string.Empty, string.Empty );
		}
	}
	
	// Social関係のコールバック
	public void CallBackSocial( SocialManager.TYPE _type, bool _success, string _error ) {
		
		DialogManager dm = DialogManager.Instance;
		
		// Result types other than these three are ignored.
		switch( _type ) {
			case SocialManager.TYPE.FB_LOGIN:
				// A failed login leaves the button label as it was.
				if ( _success == true ) {
					dm.CallAppliDialog( "ログインしました", SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok );
					SetupButton();
				} else {
					dm.CallAppliDialog( "ログインに失敗しました", SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok );
				}
				break;
			case SocialManager.TYPE.FB_LOGOUT:
				// Logout is reported as done without checking _success.
				dm.CallAppliDialog( "ログアウトしました", SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok );
				SetupButton();
				break;
			case SocialManager.TYPE.FB_POST:
				if ( _success == false ) {
					dm.CallAppliDialog( "失敗しました", SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok );
				} else {
					dm.CallAppliDialog( "成功しました", SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok );
				}
				break;
		}
	}
}
