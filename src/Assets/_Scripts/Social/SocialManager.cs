/// Facebook API を使うための実装部分.
using UnityEngine;
using System.Collections.Generic;

public class SocialManager : MonoBehaviour
{
	public enum TYPE {
		NONE,
		FB_LOGIN,
		FB_LOGOUT,
		FB_POST,
	};
	
	public delegate void Callback( TYPE _type, bool _success, string _error );
	/// <summary>
	/// Single listener: SetCallBack replaces any earlier one, and results are dropped while it is
	/// null.
	/// </summary>
	private Callback callback;
	
	void Awake() {
		// Initialisation starts in Awake. The completion and hide handlers only log.
		FB.Init( this.FB_OnInitComplete, this.FB_OnHideUnity );
	}
	
	// コールバックの設定
	public void SetCallBack( Callback _callback ) {
		this.callback = _callback;
	}
	
	// Faceboook ログイン有無
	public bool IsFacebookLongin() {
    	return FB.IsLoggedIn;
	}
	
	// Facebook ログイン
	public void FacebookLogin() {
        // Requests the listed permissions. The outcome reaches the listener only through
        // FB_LoginCallback.
        FB.Login( "basic_info,publish_actions", this.FB_LoginCallback );
	}
	
	// Facebookログアウト
	public void FacebookLogout() {
        // Reports a successful logout to the listener at once, without checking a result.
        FB.Logout ();
		Debug.Log ("[SocialManager] FacebookLogout> Logout was successful!");
		
		if( callback != null )
			callback(TYPE.FB_LOGOUT, true, null );
	}

    public void FacebookPostMessage(string _message)
    {
		// A null message sends nothing and fires no callback.
		if( _message != null )
		{
			FB.API("/me/feed", Facebook.HttpMethod.POST, this.FB_PostMessageCallback, new Dictionary<string, string>(){{"message", _message}});
		}
    }

	private void FB_OnInitComplete()
	{
	    Debug.Log ("[SocialManager] FB_OnInitComplete> FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
	}

	private void FB_OnHideUnity( bool isGameShown )
	{
	    Debug.Log ("[SocialManager] FB_OnHideUnity> Is game showing? " + isGameShown);
	}

	private void FB_LoginCallback( FBResult result ) {
		// An error reports failure. No error while still logged out counts as a cancelled login,
		// which is also a failure. The error text passed on is always null.
		if( result.Error != null ) {
			// エラー
	    	Debug.Log ("[SocialManager] FB_LoginCallback> Error Response: " + result.Error);
			
			if( callback != null )
				callback(TYPE.FB_LOGIN, false, null );
	    }
	    else if( !FB.IsLoggedIn ) {
	        // ログイン失敗
	        Debug.Log ("[SocialManager] FB_LoginCallback> Login cancelled: " + result.Error + " - " + result.Text );
			
			if( callback != null )
				callback(TYPE.FB_LOGIN, false, null );
	    }else {
	    	// ログイン成功
	        Debug.Log ("[SocialManager] FB_LoginCallback> Login was successful: " + result.Text);

			if( callback != null )
				callback(TYPE.FB_LOGIN, true, null );
	    }
	}

	private void FB_PostMessageCallback( FBResult result )
	{
		// Any error reports a failed post, and otherwise a success. As with login, null is passed
		// as the error text.
		if( result.Error != null ) {
			// エラー
	    	Debug.Log ("[SocialManager] FB_PostMessageCallback> Error Response: " + result.Error);
			
			if( callback != null )
				callback(TYPE.FB_POST, false, null );
	    }else {
	    	// 投稿に成功
	        Debug.Log ("[SocialManager] FB_PostMessageCallback> Post message success: " + result.Text);
		
			if( callback != null )
				callback(TYPE.FB_POST, true, null );
	    }
	}
}
