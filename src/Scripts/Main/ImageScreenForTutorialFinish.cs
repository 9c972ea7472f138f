/*
 * Plays the tutorial-finish screen as a timed state machine that Update drives through UpdateView.
 * SetStart stores the callback, sets step to 0 and runs the first stage at once; later stages fade
 * a mask in and out, slide and bounce the logo into place, flash over it, and blink a touch prompt
 * while the zoomed background scrolls sideways. A click during the prompt stage (OnClickImage)
 * moves on to the closing fades, after which the whole object is hidden and the callback receives
 * this instance. Each timed stage carries leftover time into the next by subtracting its duration
 * from timer.
 */
using UnityEngine;

public class ImageScreenForTutorialFinish : MonoBehaviour {
	
	public GameObject imageMask;
	public GameObject imageBack;
	public GameObject imageLogo;
	public GameObject imageFlash;
	public GameObject imageTouch;
	
	public LabelButton maskHit;
	
	private Callback callback;
	
	private int step;
	
	private float timer;
	private bool isScroll;
	private float timerScroll;
	
	private Vector3 posScrollStart;
	private Vector3 posScrollEnd;
	
	private float posLogoX;
	
	private static readonly float WAIT_TOUCH_BLINK = 1f;
	
	private static readonly float WAIT_SCREEN_FADEOUT = 0.5f;
	
	private static readonly float WAIT_FADEIN = 0.5f;
	
	private static readonly float WAIT_LOGO_MOVE_1 = 0.5f;
	private static readonly float WAIT_LOGO_MOVE_2 = 0.1f;
	private static readonly float WAIT_LOGO_MOVE_3 = 0.05f;
	
	private static readonly float WAIT_LOGO_COMPLETE = 0.25f;
	
	private static readonly float WAIT_LOGO_FLASH = 0.5f;
	
	private static readonly float WAIT_COMPLETE = 1f;
	
	private static readonly float WAIT_FADEOUT = 0.5f;
	
	private static readonly float WAIT_SCREEN_FADEIN = 0.5f;
	
	/// <summary>
	/// 0.5 + 0.5 + 0.1 + 0.05 + 0.25 + 0.5 + 1 = 2.9 s, so the scroll that starts when the mask has
	/// faded in spans every stage up to the touch prompt.
	/// </summary>
	private static readonly float WAIT_BACK_SCROLL = WAIT_FADEIN +
													 WAIT_LOGO_MOVE_1 + WAIT_LOGO_MOVE_2 + WAIT_LOGO_MOVE_3 +
													 WAIT_LOGO_COMPLETE + WAIT_LOGO_FLASH +
													 WAIT_COMPLETE;
	private static readonly float ZOOM_BACK = 1.2f;
	
	public void Awake(){
		GameStateManager.DeactivateChildren( gameObject, false );
		gameObject.SetActiveRecursively( false );
		
		Vector3 scl = imageBack.transform.localScale;
		imageBack.transform.localScale = scl * ZOOM_BACK;
		Vector3 pos = imageBack.transform.localPosition;
		// With ZOOM_BACK 1.2 the offset is 960 * 0.2 / 2 = 96, so the scroll runs from the
		// original x to x - 96; the start is restored by adding the offset back.
		float zoom_offset = 960.0f * (ZOOM_BACK - 1) / 2.0f;
		pos.x -= zoom_offset;
		posScrollEnd = pos;
		pos.x += zoom_offset;
		posScrollStart = pos;
		
		posLogoX = imageLogo.transform.localPosition.x;
	}
	
	public void Update(){
		
		float delta_time = Time.deltaTime;
		timer += delta_time;
		// timerScroll advances only while isScroll is set, from the end of stage 10 until stage 50
		// clears it.
		if( isScroll ) {
			timerScroll += delta_time;
		}
		
		UpdateView();
	}
	
	private void UpdateView(){
		switch( step ) {
			case 0:
				timer = 0f;
				isScroll = false;
				timerScroll = 0f;
				GameStateManager.DeactivateChildren( gameObject, false );
				gameObject.SetActiveRecursively( false );
				// Re-enables just the root after hiding every child, so only maskHit is shown
				// next.
				gameObject.active = true;
				GameStateManager.DeactivateChildren( maskHit.gameObject, true );
				maskHit.gameObject.SetActiveRecursively( true );
				step = 10;
				break;
			
			case 10:{
				float wait = WAIT_SCREEN_FADEOUT;
				float a = timer/wait;
				if( a >= 1f ) {
					a = 1.0f;
					step++;
					timer -= wait;
					isScroll = true;
				}
				Color src = imageMask.renderer.material.color;
				GameStateManager.DeactivateChildren( imageMask, true );
				imageMask.SetActiveRecursively( true );
				imageMask.renderer.material.color = new Color( src.r, src.g, src.b, a );
				}break;
				
			case 11:{
				float wait = WAIT_FADEIN;
				float a = timer/wait;
				if( a >= 1f ) {
					a = 1.0f;
					step = 20;
					timer -= wait;
				}
				// The background is shown under the mask while the mask fades out, revealing it.
				GameStateManager.DeactivateChildren( imageBack, true );
				imageBack.SetActiveRecursively( true );
				Color src = imageMask.renderer.material.color;
				imageMask.renderer.material.color = new Color( src.r, src.g, src.b, 1.0f-a );
				}break;
			
			case 20:{
				float wait = WAIT_LOGO_MOVE_1;
				float a = timer/wait;
				if( a >= 1f ) {
					a = 1.0f;
					step++;
					timer -= wait;
				}
				GameStateManager.DeactivateChildren( imageLogo, true );
				imageLogo.SetActiveRecursively( true );
				// Slides in from one texture width left of zero to 100 past the target, then
				// stages 21 and 22 swing back to -50 and settle: with posLogoX 0 and a 400-wide
				// texture, -400 to 100 to -50 to 0.
				float start = -imageLogo.renderer.material.mainTexture.width;
				float end = posLogoX + 100f;
				Vector3 src = imageLogo.transform.localPosition;
				imageLogo.transform.localPosition = new Vector3( start + (end-start)*a, src.y, src.z );
				}break;
				
			case 21:{
				float wait = WAIT_LOGO_MOVE_2;
				float a = timer/wait;
				if( a >= 1f ) {
					a = 1.0f;
					step++;
					timer -= wait;
				}
				GameStateManager.DeactivateChildren( imageLogo, true );
				imageLogo.SetActiveRecursively( true );
				float start = posLogoX + 100f;
				float end = posLogoX - 50f;
				Vector3 src = imageLogo.transform.localPosition;
				imageLogo.transform.localPosition = new Vector3( start + (end-start)*a, src.y, src.z );
				}break;
				
			case 22:{
				float wait = WAIT_LOGO_MOVE_3;
				float a = timer/wait;
				if( a >= 1f ) {
					a = 1.0f;
					step++;
					timer -= wait;
				}
				GameStateManager.DeactivateChildren( imageLogo, true );
				imageLogo.SetActiveRecursively( true );
				float start = posLogoX - 50f;
				float end = posLogoX;
				Vector3 src = imageLogo.transform.localPosition;
				imageLogo.transform.localPosition = new Vector3( start + (end-start)*a, src.y, src.z );
				}break;
			
			case 23:{
				float wait = WAIT_LOGO_COMPLETE;
				float a = timer/wait;
				if( a >= 1f ) {
					a = 1.0f;
					step = 30;
					timer -= wait;
				}
				}break;
				
			case 30:{
				float wait = WAIT_LOGO_FLASH;
				float a = timer/wait;
				if( a >= 1f ) {
					a = 1.0f;
					step = 40;
					timer -= wait;
				}
				GameStateManager.DeactivateChildren( imageFlash, true );
				imageFlash.SetActiveRecursively( true );
				Vector3 src = imageLogo.transform.localPosition;
				imageFlash.transform.localPosition = new Vector3(
					src.x, src.y,
					imageFlash.transform.localPosition.z
				);
				// Triangle pulse of the tint alpha that peaks at 0.5 mid-flash: a of 0.25 or 0.75
				// both give 0.25.
				Color flash = imageFlash.renderer.material.GetColor( "_TintColor" );
				imageFlash.renderer.material.SetColor( "_TintColor",
					new Color( flash.r, flash.g, flash.b,
						((a<0.5f)? (a*2f): ((1f-a)*2f)) * 0.5f
					)
				);
				}break;
				
			case 40:{
				float wait = WAIT_COMPLETE;
				float a = timer/wait;
				if( a >= 1f ) {
					a = 1.0f;
					step = 50;
					timer -= wait;
				}
				}break;
				
			case 50:{
				// Stops the scroll; this stage has no timeout and waits for OnClickImage, while
				// the prompt blinks in one-second phases taken from the whole seconds of timer.
				isScroll = false;
				GameStateManager.DeactivateChildren( imageTouch.gameObject, true );
				imageTouch.gameObject.SetActiveRecursively( true );
				int blink = (int)(timer/WAIT_TOUCH_BLINK);
				imageTouch.gameObject.renderer.enabled = ((blink%2) == 0);
				}break;
			
			case 51:{
				float wait = WAIT_FADEOUT;
				float a = timer/wait;
				if( a >= 1f ) {
					a = 1.0f;
					step++;
					timer -= wait;
				}
				GameStateManager.DeactivateChildren( imageTouch.gameObject, false );
				imageTouch.gameObject.SetActiveRecursively( false );
				Color src = imageMask.renderer.material.color;
				imageMask.renderer.material.color = new Color( src.r, src.g, src.b, a );
				}break;
				
			case 52:{
				float wait = WAIT_SCREEN_FADEIN;
				float a = timer/wait;
				if( a >= 1f ) {
					a = 1.0f;
					step = 90;
					timer -= wait;
				}
				GameStateManager.DeactivateChildren( imageBack, false );
				GameStateManager.DeactivateChildren( imageLogo, false );
				GameStateManager.DeactivateChildren( imageFlash, false );
				imageBack.SetActiveRecursively( false );
				imageLogo.SetActiveRecursively( false );
				imageFlash.SetActiveRecursively( false );
				Color src = imageMask.renderer.material.color;
				imageMask.renderer.material.color = new Color( src.r, src.g, src.b, 1.0f-a );
				}break;
			
			case 90:
				
				// Hiding the object stops further Update calls, so the callback is invoked once
				// for this pass.
				GameStateManager.DeactivateChildren( gameObject, false );
				gameObject.SetActiveRecursively( false );
				if( callback != null ) {
					callback( this );
				}
				break;
		}
		
		if( isScroll ) {
			float a = timerScroll/WAIT_BACK_SCROLL;
			if( a > 1.0f ) {
				a = 1.0f;
			}
			imageBack.transform.localPosition = Vector3.Lerp( posScrollStart, posScrollEnd, a );
		}
	}
	
	public void SetStart( Callback callback ){
		this.callback = callback;
		step = 0;
		// Runs stage 0 immediately so the root object is activated and Update can drive the later
		// stages.
		UpdateView();
	}
	
	public delegate void Callback( ImageScreenForTutorialFinish instance );
	
	
	
	private void OnClickImage(  )
	{
		// The analytics event is logged whenever the tutorial state is COMPLETION, before the step
		// check, so clicks outside stage 50 are logged too.
		TutorialState tmp = GameStateManager.UserData.Value.tutorial;
		switch(tmp)
		{
		case TutorialState.COMPLETION:
			MonoSingleton<Analytics.Flurry>.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TOUCH_SCREEN);
			break;
		}
		
		// Only the touch-prompt stage accepts the click; it plays the click sound and restarts
		// timer for the fade-out in stage 51.
		if( step != 50) return;
		
		Sound.PlaySe( LabelButton.DEFAULT_SE_CLICK );
		step++;
		timer = 0f;
	}
	
}
