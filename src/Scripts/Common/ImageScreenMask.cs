/*
 * Shows one full-screen image over a mask and waits for a tap to dismiss it. SetImage assigns the
 * texture, sizes the image quad to its pixel size and sets isDraw, after which each Update
 * advances UpdateView: show the mask, fade the image in, blink a touch prompt, then fade the image
 * out and invoke the stored callback. OnClickImage shares step and timer with UpdateView and only
 * moves the sequence on while the prompt is blinking.
 */
using UnityEngine;

public class ImageScreenMask : MonoBehaviour {
	
	public GameObject objTouchScreen;
	public GameObject objImage;
	public LabelButton objMask;
	
	private Callback callback;
	
	private bool isDraw;
	
	/// <summary>
	/// Stage of the sequence: 0 shows the mask, 2 fades the image in, 3 waits for a click, 4 fades
	/// it out; 90 matches no case, so the sequence idles there.
	/// </summary>
	private int step;
	
	private float timer;
	
	private static readonly float WAIT_TOUCH_BLINK = 1f;
	
	private static readonly float WAIT_SCREEN_FADEOUT = 0.5f;
	
	private static readonly float WAIT_SCREEN_FADEIN = 0.5f;
	
	private void Awake() {
		GameStateManager.DeactivateChildren( objTouchScreen, false );
		GameStateManager.DeactivateChildren( objImage, false );
		objTouchScreen.SetActiveRecursively( false );
		objImage.SetActiveRecursively( false );
		objMask.isPlaySeClick = false;
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if( isDraw ) {
			timer += Time.deltaTime;
			UpdateView();
		}
	}
	
	void UpdateView(){
		switch( step ) {
			case 0:
				timer = 0f;
				GameStateManager.DeactivateChildren( objMask.gameObject, true );
				objMask.gameObject.SetActiveRecursively( true );
				step = 2;
				break;
			
			case 2:{
				float wait = WAIT_SCREEN_FADEOUT;
				float a = timer/wait;
				if( a >= 1f ) {
					a = 1.0f;
					step = 3;
					// Keeps the overshoot past 0.5 s so the blink phase counts from the real
					// elapsed time.
					timer -= wait;
					GameStateManager.DeactivateChildren( objTouchScreen.gameObject, true );
					objTouchScreen.gameObject.SetActiveRecursively( true );
					objMask.isPlaySeClick = true;
				}
				Color src = objImage.renderer.material.color;
				objImage.renderer.material.color = new Color( src.r, src.g, src.b, a );
				GameStateManager.DeactivateChildren( objImage, true );
				objImage.SetActiveRecursively( true );
				}break;
				
			case 3:{
				// One-second phases: timer 0.4 gives 0 and shows the prompt, 1.3 gives 1 and hides
				// it.
				int blink = (int)(timer/WAIT_TOUCH_BLINK);
				objTouchScreen.gameObject.renderer.enabled = ((blink%2) == 0);
				}break;
				
			case 4:{
				float wait = WAIT_SCREEN_FADEIN;
				float a = timer/wait;
				if( a >= 1f ) {
					a = 1.0f;
					step = 90;
					timer -= wait;
					if( callback != null ) {
						callback();
					}
				}
				Color src = objImage.renderer.material.color;
				objImage.renderer.material.color = new Color( src.r, src.g, src.b, 1.0f-a );
				}break;
		}
	}
	
	public delegate void Callback();
	
	public void SetImage( string _resource_path, Callback _callback ) {
		Texture2D tex = Resources.Load( _resource_path ) as Texture2D;
		SetImage( tex, _callback );
	}
	
	public void SetImage( Texture2D _tex, Callback _callback ) {
		if( _tex != null ) {
			objImage.renderer.material.mainTexture = _tex;
			// The quad is scaled to the texture's pixel size, so a 512 by 256 texture gives a
			// scale of (512, 256, 1).
			objImage.transform.localScale = new Vector3( _tex.width, _tex.height, 1 );
		}
		GameStateManager.DeactivateChildren( objImage, false );
		objImage.SetActiveRecursively( false );
		timer = 0f;
		isDraw = true;
		callback = _callback;
	}
	
	void OnClickImage() {
		if( step == 3 ) {
			step = 4;
			timer = 0f;
			GameStateManager.DeactivateChildren( objTouchScreen.gameObject, false );
			objTouchScreen.gameObject.SetActiveRecursively( false );
			objMask.isPlaySeClick = false;
		}
	}
}
