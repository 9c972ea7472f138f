using UnityEngine;

public class NewsView : MonoBehaviour
{
	
	public WebViewObject webView;

	private bool isOpen;
	private float alpha_y;
	private readonly float BASE_W = 960;
	private readonly float BASE_H = 640;
	public float SCREEN_H = -640;
	public float SCROLL_SPEED = 2000;

	public void Awake(){
		if (webView != null) {
			webView.Init ((msg) => {
				Debug.Log (string.Format ("CallFromJS[{0}]", msg));
			});
#if UNITY_EDITOR || UNITY_IOS || UNITY_IPHONE || UNITY_ANDROID
			switch(Application.platform) {
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.IPhonePlayer:
				webView.EvaluateJS (
					@"window.addEventListener('load', function() {" +
					@"	window.Unity = {" +
					@"		call:function(msg) {" +
					@"			var iframe = document.createElement('IFRAME');" +
					@"			iframe.setAttribute('src', 'unity:' + msg);" +
					@"			document.documentElement.appendChild(iframe);" +
					@"			iframe.parentNode.removeChild(iframe);" +
					@"			iframe = null;" +
					@"		}" +
					@"	}}, false);");
				break;
			}
#endif
			webView.EvaluateJS(
				@"window.addEventListener('load', function() {" +
				@"	window.addEventListener('click', function() {" +
				@"		Unity.call('clicked');" +
				@"	}, false);}, false);");
			
			alpha_y = webView.y - 1;
			
			// SetSizeを行わないと他のサーバから取得する場合にテクスチャすら表示されなく
			Debug.Log ("webView.SetSize");
			if (Settings.Instance.ScreenAspectRatio >= 1) {
				webView.SetSize (webView.x, webView.y, webView.w, webView.h, BASE_W, BASE_H, true);				
			}
		}

		Close ();
	}

	public void Start ()
	{
		
	}

	public void Update ()
	{
		if (isOpen) {
			float ny = this.gameObject.transform.position.y;
			if (ny < 0) {
				ny += Time.deltaTime * SCROLL_SPEED;
				if (ny > 0) {
					ny = 0;
				}
				SetPosY (ny);
			}
		}
	}

	public void Open (string _url)
	{
		EscapeHandler.Instance.Push (OnClickBackButton);

		isOpen = true;
		GameStateManager.DeactivateChildren (gameObject, true);
		gameObject.SetActiveRecursively (true);
		webView.SetVisibility (true);
		webView.clearCache(true);
		webView.LoadURL (_url);
	}

	public void Close ()
	{
		EscapeHandler.Instance.RemoveIfContain (OnClickBackButton);
		
		GameStateManager.DeactivateChildren (gameObject, false);
		gameObject.SetActiveRecursively(false);
		webView.SetVisibility (false);
		SetPosY (SCREEN_H);
		isOpen = false;
	}

	public bool IsOpen ()
	{
		return isOpen;
	}

	// UIWebView用
	public void SetPosY (float _y)
	{
		float rap = - _y / BASE_H + alpha_y;
		webView.SetSize (webView.x, rap, webView.w, webView.h, false);

		transform.position = new Vector3 (transform.position.x, _y, transform.position.z);
	}

	public void OnClickBackButton ()
	{
		Close ();
	}
}
