/*
 * Wraps the Facebook SDK's static FB calls for init, login, logout and feed posts, and reports
 * results through one static Callback. Initialisation is guarded by two flags: FacebookInit starts
 * FB.Init once, and OnInitComplete sets isInit when the SDK is ready. Each public action first
 * checks isInit; if the SDK is not ready, it starts initialisation when needed and returns without
 * acting or calling back, so callers have to try again later. Login results go through
 * LoginCallback, while link posts and message posts both go through CallbackFacebook tagged
 * FB_POST.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookHelper : MonoBehaviour
{
    /// <summary>
    /// Receives the operation, whether it succeeded, and text: the error on a failed post, the
    /// response body on a successful post, and null for login and logout.
    /// </summary>
    public delegate void Callback(TYPE _type, bool _success, string _error);
    private Dictionary<string, string[]> FeedProperties = new Dictionary<string, string[]>();

    public static bool IncludeFeedProperties = false;
    /// <summary>
    /// Defaults used by FacebookPostMessage for any link field passed as null or empty.
    /// </summary>
    public static string FeedLink = "http://games.example/bfb/\u200E";
    public static string FeedLinkName = "Barcode Footballer - 創造球會";
    public static string FeedLinkCaption = string.Empty;
    public static string FeedLinkDescription = string.Empty;

    /// <summary>
    /// isInit turns true only in OnInitComplete; isInitializing stops a second FB.Init while the
    /// first is still pending.
    /// </summary>
    private static bool isInit = false;
    private static bool isInitializing = false;

	public enum TYPE
	{
		NONE,
		FB_LOGIN,
        FB_LOGOUT,
		FB_POST,
	}

    /// <summary>
    /// Static, so SetCallBack on any instance and FacebookFeedMessage all replace the single
    /// handler that every result is sent to.
    /// </summary>
    private static Callback callback;
    public void SetCallBack(Callback _callback)
    {
        callback = _callback;
    }

    /**************************/
	// private methods.
	/**************************/
	private static void OnInitComplete() 
	{
		Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		isInit = true;
		isInitializing = false;
	}
	private static void OnHideUnity(bool isGameShown) 
	{
		Debug.Log("Is game showing? " + isGameShown);
	}
	
	private static void LoginCallback(FBResult result) 
	{
		// Three outcomes: an SDK error, a finished dialog with no logged-in user (treated as
		// cancelled), or success; only the last reports true.
		if (result.Error != null) {
			Debug.LogWarning("Error Response: " + result.Error);
            if (callback != null)
            {
                callback(TYPE.FB_LOGIN, false, null);
            }
		} else if (!FB.IsLoggedIn) {
            Debug.LogWarning("Login cancelled by Player");
            if ( callback != null )
            {
                callback(TYPE.FB_LOGIN, false, null);
            }
		} else {
            Debug.LogWarning("Login was successful!");
            if (callback != null)
            {
                callback(TYPE.FB_LOGIN, true, null);
            }
		}
	}

	private static void CallbackFacebook(FBResult result)
	{
		// Unlike LoginCallback, an empty error string also counts as success here.
		if ( !string.IsNullOrEmpty( result.Error ) )
		{
			Debug.LogWarning("Error Response: " + result.Error);
            if (callback != null)
            {
                callback(TYPE.FB_POST, false, result.Error);
            }
		}
		else
		{
			Debug.LogWarning("Success Response: " + result.Text);
            if (callback != null)
            {
                callback(TYPE.FB_POST, true, result.Text);
            }
		}
	}

	/**************************/
	// public methods.
	/**************************/
	public static void FacebookInit()
	{
		if ( isInit || isInitializing ) return;
		isInitializing = true;
		FB.Init (OnInitComplete, OnHideUnity);
	}

	public static bool IsFacebookLogin()
	{
		// Reports false until initialisation completes, even for a user already logged in, and
		// starts init on the first such call.
		if ( !isInit ) { if ( !isInitializing ) FacebookInit(); return false; }
		return FB.IsLoggedIn;
	}

    public static void FacebookLogin()
    {
        if ( !isInit ) { if ( !isInitializing ) FacebookInit(); return; }
        string callPermissions = "publish_actions, user_games_activity";
		
        FB.Login(callPermissions, LoginCallback);
    }

    public static void FacebookLogout()
    {
        if (!isInit) { if (!isInitializing) FacebookInit(); return; }

        // Logout is reported as successful right away; no SDK result is awaited.
        FB.Logout();
        if (callback != null)
        {
            callback(TYPE.FB_LOGOUT, true, null);
        }
    }

    public static void FacebookPostMessage(string _linkDescription = "", string _link = "", string _linkName = "", string _linkCaption = "")
    {
        if (!isInit) { if (!isInitializing) FacebookInit(); return; }
        // A null description cancels the post, while an empty one falls back to
        // FeedLinkDescription.
        if (_linkDescription == null) return;

        Dictionary<string, string[]> feedProperties = null;
		  
		// Example: FacebookPostMessage("Scored!") posts FeedLink, FeedLinkName and FeedLinkCaption
		// with "Scored!" as the description.
		string linkA	= string.IsNullOrEmpty(_link) ? FeedLink : _link;
		string linkN	= string.IsNullOrEmpty(_linkName) ? FeedLinkName : _linkName;
		string linkC	= string.IsNullOrEmpty(_linkCaption) ? FeedLinkCaption : _linkCaption;
		string linkD	= string.IsNullOrEmpty(_linkDescription) ? FeedLinkDescription : _linkDescription;
        
        FB.Feed(
            "",						//toId,
            linkA,					//link,
			linkN,					//linkName,
            linkC,					//linkCaption,
            linkD,					//linkDescription,
            "",  					//picture,
            "",						//mediaSource,
            "", 					//actionName,
            "",						//actionLink,
            "",						//reference,
            feedProperties,			//properties,
            CallbackFacebook
        );
    }

	public static void FacebookFeedMessage(string _message, Callback _callback)
	{
		if ( !isInit ) { if ( !isInitializing ) FacebookInit(); return; }
		
		// The handler is replaced before the null check, so a null message still swaps the
		// callback but posts nothing.
		callback = _callback;
		
		if ( _message == null ) return;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>() {
            { "message", _message}
        };

        // Posts the text to the logged-in user's own feed through the Graph API; the result
        // arrives tagged FB_POST.
        FB.API("/me/feed", Facebook.HttpMethod.POST, CallbackFacebook, parameters);
	}
}
