/*
 * Plays the animated reveal of a newly acquired player as a numbered step machine. StartAction
 * resets every view, builds one star per rarity level and starts step 1. Later steps advance in
 * two ways: GoNextStep receives trigger or camera names from ActionTrigger and ActionPlayer, and
 * Update watches the fade alpha, the info view position and a timer. Each StartStepN acts only
 * when step equals N-1, so a repeated or early signal does nothing. At END_STEP, Update flashes
 * the shine once a second, and a screen tap calls EndAction, which hands control back through the
 * callback.
 */
using UnityEngine;

public class PlayerGetScene : MonoBehaviour
{
	/// <summary>
	/// EndAction always passes 0 as the result.
	/// </summary>
	public delegate void Callback( PlayerGetScene _scene, int _result );

	public PlayerAvatarController playerObject = null;
	public GameObject ballObject = null;
	public GameObject playerInfoView = null;
	public GameObject messageView = null;
	public GameObject shineView = null;
	public GameObject maskView = null;
	
	public GameObject positionIcon = null;
	public GameObject countryIcon = null;

	public GameObject starPos;
	
	public Label labelName = null;
	public Label labelYear = null;

	public GameObject cameraPos1;
	public GameObject cameraPos2;

	public ScreenFadeInOut fadeScreen;

	public PackedSprite starPrefab;
	/// <summary>
	/// Holds one sprite per rarity level; StartAction destroys the old set and builds a new one
	/// each time it runs.
	/// </summary>
	private PackedSprite[] starObject = null;

	public Camera playerCamera = null;

	public GameObject touchMessage = null;
	/// <summary>
	/// Seconds accumulated at END_STEP; Update subtracts one interval per shine, so the remainder
	/// carries into the next interval.
	/// </summary>
	private float touchTime = 0;

	/// <summary>
	/// Takes the values 0 to 9, then END_STEP; every StartStepN requires the previous value.
	/// </summary>
	private int step = 0;
	/// <summary>
	/// A countdown in seconds; StartStep9 sets it and Update reduces it only while step is 9.
	/// </summary>
	private float wait = 0;
    /// <summary>
    /// Update does nothing until StartAction sets this and after EndAction clears it.
    /// </summary>
    private bool isExecute = false;
	/// <summary>
	/// While this is false, every StartStepN returns true without acting and SkipAction does
	/// nothing; StartStep10 and SkipAction clear it.
	/// </summary>
	private bool enableSkip = true;

	/// <summary>
	/// Indexed by position_id minus 1, so id 1 picks the first path and 4 the last; any id outside
	/// 1 to 4 throws IndexOutOfRangeException.
	/// </summary>
	private static string[] POSITION_ICON_PATH =
	{
		"GUI/Position/uiTeamForward",
		"GUI/Position/uiTeamFieldMidfielder",
		"GUI/Position/uiTeamPositionDefense",
		"GUI/Position/GKButton",
	};
	
	private PlayerGetScene.Callback callback;
	
	public static int END_STEP = 10;
	public LabelButton skipButton = null;

	/// <summary>
	/// Star count, which also selects particle groups: below 3 none, 3 to 5 particles[1] and [2], 6
	/// and above particles[0] and [2].
	/// </summary>
	private int rarityCnt = 0;

	public GameObject[] particles;

	public LabelButton screenButton = null;
	
	public void Awake()
	{
		Debug.Log("PlayerGetScene.Awake()");
		
		CameraUtility.setupCamera();
	}

	public void Start()
	{
		Debug.Log("PlayerGetScene.Start()");
		
		PlaneShadow.changeLight();
		PlaneShadow.setReceiver("field_ground0");
		
		// Hides every particle group up front, so none shows until the rarity check turns some on.
		if(particles!=null) {
			for(int i = 0; i< particles.Length; ++i) {
				GameStateManager.DeactivateChildren(particles[i], false);
				particles[i].SetActiveRecursively(false);
			}
		}
		Debug.Log("PlayerGetScene.Start() end");
	}

	public void Update()
	{
		if( isExecute == false )
		{
			return;
		}

		switch( step ) 
		{
		// StartStep6 started a fade-out; once the overlay material is fully opaque, the camera
		// move of step 7 begins behind it.
		case 6:
			{
				if(this.fadeScreen.gameObject.renderer.material.color.a >= 1.0f)
				{
					StartStep7();
				}
			}
			break;
		// Step 7 advances only when GoNextStep receives "Main Camera".
		case 7:
			break;
		case 8:
			// The info view starts at x=-700 and slides along WPath1; step 9 starts once it passes
			// -300, before that tween ends.
			if( playerInfoView.transform.position.x >= -300.0f )
			{
				StartStep9();
			}
			break;
		case 9:
			wait -= Time.deltaTime;
			if( wait <= 0 )
			{
				StartStep10();
			}
			break;
		default:
			// Steps 0 to 5 wait for triggers, so only END_STEP acts here.
			if( step == PlayerGetScene.END_STEP )
			{
				touchTime += Time.deltaTime;
				float TOUCH_INTERVAL = 1.0f;
				if( touchTime >= TOUCH_INTERVAL )
				{
					// At 60 fps touchTime passes 1.0 after about 60 frames; subtracting leaves
					// roughly 0.017 instead of resetting to 0, so the flashes don't drift.
					touchTime -= TOUCH_INTERVAL;
					MessageShine();
				}
			}
			break;
		}
	}
	
	public bool StartAction( CommonFootballerData _data, UniformAvatarInfomation _uniform, PlayerGetScene.Callback _callback )
	{
		Debug.Log("PlayerGetScene.StartAction()");
		// Stops every running tween before positions are reset, so a replay doesn't inherit motion
		// from the last one.
		iTween.Stop();
		// On null input it returns false, and only the tween stop above has taken effect.
		if(_data == null || _uniform == null)
		{
			return false;
		}
		playerObject.Infomation.SetInfomation(_data.person);
		playerObject.Infomation.SetInfomation(_uniform);
		
		positionIcon.renderer.material.mainTexture = Resources.Load( POSITION_ICON_PATH[(int)_data.position_id-1] ) as Texture2D;
		countryIcon.renderer.material.mainTexture = _data.nationalityData.LoadIcon();
		
		labelName.Text = _data.name;
		labelYear.Text = _data.playing_year;

		if(starObject != null)
		{
			for(int i = 0; i < starObject.Length; ++i)
			{
				Destroy(starObject[i].gameObject);
				starObject[i] = null;
			}
			starObject = null;
		}
		float starWidth = starPrefab.width;
		rarityCnt = _data.rarity_id;
		starObject = new PackedSprite[ rarityCnt ];
		// Stars form a row along x from starPos: with rarity 3 and width 20 the offsets are 0, 20
		// and 40.
		for(int i = 0; i < rarityCnt; ++i)
		{
			starObject[i] = Instantiate(starPrefab) as PackedSprite;
			starObject[i].gameObject.transform.parent = starPos.transform;
			starObject[i].gameObject.transform.position = starPos.transform.position + new Vector3(starWidth*i, 0,0);
		}
		
		// Runs after both SetInfomation calls above.
		playerObject.Generate();
		playerObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		PlaneShadow.setCaster(playerObject.gameObject, "Underbody");

		GameStateManager.DeactivateChildren(ballObject, false);
		ballObject.SetActiveRecursively(false);
		
		// Parks the info and message views at x=-700, left of the -300 threshold that Update
		// checks at step 8.
		this.playerInfoView.transform.position = new Vector3(-700.0f, 0.0f, 0.0f);
		GameStateManager.DeactivateChildren(playerInfoView, false);
		playerInfoView.SetActiveRecursively(false);
		this.messageView.transform.position = new Vector3(-700.0f, 0.0f, 0.0f);
		GameStateManager.DeactivateChildren(messageView, false);
		GameStateManager.DeactivateChildren(maskView, false);
		messageView.SetActiveRecursively(false);
		maskView.SetActiveRecursively(false);

		// Uses the same hidden y=640 position that GoNextStep's "GetMessageShine" case restores.
		shineView.transform.position = new Vector3(0.0f, 640.0f, 0.0f);
		GameStateManager.DeactivateChildren(shineView, false);
		shineView.SetActiveRecursively(false);

		playerCamera.gameObject.transform.rotation = Quaternion.Euler( new Vector3(0.0f, 180.0f, 0.0f) );
		
		GameStateManager.DeactivateChildren(touchMessage, false);
		touchMessage.SetActiveRecursively(false);
		
		// Tap sound stays off until StartStep10 or SkipAction turns it back on.
		screenButton.isPlaySeClick = false;
		
		if(particles!=null) {
			for(int i = 0; i< particles.Length; ++i) {
				GameStateManager.DeactivateChildren(particles[i], false);
				particles[i].SetActiveRecursively(false);
			}
		}
		
		isExecute = true;
		this.callback = _callback;
		
		// StartStep1 below requires step 0 and enableSkip true, so both are reset before the call.
		step = 0;
		wait = 0;

		Sound.PlayBgmOnce("10_gatya");
		enableSkip = true;
		
		fadeScreen.FadeIn();
		ScreenCover.GetInstance().SetVisible(false);
		
		StartStep1();
		
		Debug.Log("PlayerGetScene.StartAction() end");
		
		return true;
	}

	/// <summary>
	/// Stops Update, restores the default BGM and the screen cover, then invokes the callback with
	/// 0; step and views keep their state.
	/// </summary>
	public void EndAction()
	{
		Debug.Log("EndAction");
		Debug.Log("terminate()");
		PlaneShadow.terminate();
		isExecute = false;
		
		Debug.Log("PlayBgm()");
		Sound.PlayBgm(GameStateManager.DEFAULT_BGM_PLAY);
		ScreenCover.GetInstance().SetVisible(true);

		if( this.callback != null )
		{
			Debug.Log("callback()");
			this.callback( this, (int)0 );
		}
		Debug.Log("end()");
	}

	/// <summary>
	/// StartStep4 uses half of this, 1 second, for both the player and the ball, so both finish
	/// together.
	/// </summary>
	private float speed = 2f;
	
	/// <summary>
	/// Every caller in this document ignores the return value; this step returns true even when
	/// step isn't 0.
	/// </summary>
	private bool StartStep1()
	{
		if( !enableSkip )
		{
			return true;
		}
		if( step == 0 )
		{
			Debug.Log("StartStep1");
			playerObject.PlayAnimation( PlayerAvatar.AnimationId.F_Fullspeed, PlayMode.StopSameLayer );
			playerCamera.gameObject.transform.rotation = Quaternion.Euler( new Vector3(0.0f, 180.0f, 0.0f) );
			// Parenting the camera to the marker and copying its position makes the camera follow
			// cameraPos1 as it moves.
			playerCamera.gameObject.transform.parent = cameraPos1.transform;
			playerCamera.gameObject.transform.position = cameraPos1.transform.position;
			iTween.MoveTo( playerObject.gameObject, iTween.Hash("path", iTweenPath.GetPath("PPath1"), "time", 1.6f, "easeType", iTween.EaseType.linear, "movetopath", false, "orienttopath", false) );
			step = 1;
			return true;
		}
		return true;
	}

	/// <summary>
	/// Reached through GoNextStep("Trigger1") while the PPath1 run from step 1 is in progress.
	/// </summary>
	private bool StartStep2()
	{
		if( !enableSkip )
		{
			return true;
		}
		if( step == 1)
		{
			Debug.Log("StartStep2");
			playerCamera.gameObject.transform.parent = cameraPos2.transform;
			playerCamera.gameObject.transform.position = cameraPos2.transform.position;
			iTween.MoveTo( playerObject.gameObject, iTween.Hash("path", iTweenPath.GetPath("PPath2"), "time", 1.6f, "easeType", iTween.EaseType.linear, "movetopath", false, "orienttopath", false) );
			step ++;
			return true;
		}
		return false;
	}

	private bool StartStep3()
	{
		if( !enableSkip )
		{
			return true;
		}
		if( step == 2)
		{
			Debug.Log("StartStep3");
			playerCamera.gameObject.transform.parent = cameraPos1.transform;
			playerCamera.gameObject.transform.position = cameraPos1.transform.position;
			iTween.MoveTo( playerObject.gameObject, iTween.Hash("path", iTweenPath.GetPath("PPath3"), "time", 1.6f, "easeType", iTween.EaseType.linear, "movetopath", false, "orienttopath", false) );
			step ++;
			return true;
		}
		return false;
	}

	private bool StartStep4()
	{
		if( !enableSkip )
		{
			return true;
		}
		if( step == 3)
		{
			Debug.Log("StartStep4");
			// Parents the camera to this scene object, so it no longer follows either marker, and
			// launches the ball along BPath1 alongside the player.
			playerCamera.gameObject.transform.parent = gameObject.transform;
			playerCamera.gameObject.transform.position = cameraPos1.transform.position;
			iTween.MoveTo( playerObject.gameObject, iTween.Hash("path", iTweenPath.GetPath("PPath4"), "time", speed/2, "easeType", iTween.EaseType.linear, "movetopath", false, "orienttopath", false) );

			GameStateManager.DeactivateChildren(ballObject, true);
			ballObject.SetActiveRecursively(true);
			iTween.MoveTo( ballObject.gameObject, iTween.Hash("path", iTweenPath.GetPath("BPath1"), "time", speed/2, "easeType", iTween.EaseType.linear, "movetopath", false, "orienttopath", false) );
			step ++;
			return true;
		}
		return false;
	}
	
	private bool StartStep5()
	{
		if( !enableSkip )
		{
			return true;
		}
		if( step == 4)
		{
			Debug.Log("StartStep5");
			// A time of 0 places the camera on CPath4 at once, and the fixed 270-degree yaw
			// replaces any rotation the tween set.
			iTween.MoveTo( playerCamera.gameObject, iTween.Hash("path", iTweenPath.GetPath("CPath4"), "time", 0, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false) );
			playerCamera.gameObject.transform.rotation = Quaternion.Euler( new Vector3(0.0f, 270.0f, 0.0f) );
			playerObject.CrossFadeAnimation( PlayerAvatar.AnimationId.F_VolleyshotRight, 0.3f, PlayMode.StopSameLayer );
			step ++;
			return true;
		}
		return false;
	}

	private bool StartStep6()
	{
		if( !enableSkip )
		{
			return true;
		}
		if( step == 5 )
		{
			Debug.Log("StartStep6");
			// Update at step 6 waits for this fade to become fully opaque; the particle groups
			// chosen by rarityCnt start under it, for example rarity 4 lights particles[1] and
			// [2].
			fadeScreen.FadeOut();
			step ++;
			if( rarityCnt < 3 )
			{
				
			}
			else if( rarityCnt < 6 )
			{
				GameStateManager.DeactivateChildren(particles[1], true);
				GameStateManager.DeactivateChildren(particles[2], true);
				particles[1].SetActiveRecursively(true);
				particles[2].SetActiveRecursively(true);
			}
			else
			{
				GameStateManager.DeactivateChildren(particles[0], true);
				GameStateManager.DeactivateChildren(particles[2], true);
				particles[0].SetActiveRecursively(true);
				particles[2].SetActiveRecursively(true);
			}
			return true;
		}
		return false;
	}

	private bool StartStep7()
	{
		if( !enableSkip )
		{
			return true;
		}
		if( step == 6 )
		{
			Debug.Log("StartStep7");
			
			// The camera flies along CPath6 for 1.4 seconds, aimed 1.5 units above the player's
			// current position; iTween sends OnComplete to the camera object when it ends.
			iTween.MoveTo( playerCamera.gameObject,  iTween.Hash("path", iTweenPath.GetPath("CPath6"), "time", 1.4f, "looktarget", playerObject.gameObject.transform.position + new Vector3(0.0f, 1.5f, 0.0f), "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false, "oncomplete", "OnComplete") );
			playerObject.PlayAnimation( PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer );
			GameStateManager.DeactivateChildren(ballObject, false);
			ballObject.SetActiveRecursively(false);

			// The fade-in reveals the new camera angle, and the ball hidden just above stays out
			// of the shot.
			fadeScreen.FadeIn();
			step ++;
			return true;
		}
		return false;
	}

	private bool StartStep8()
	{
		if( !enableSkip )
		{
			return true;
		}
		if( step == 7 )
		{
			Debug.Log("StartStep8");
			
			// Starts the info view's slide along WPath1; Update checks its progress at step 8.
			iTween.MoveTo( playerInfoView,  iTween.Hash("path", iTweenPath.GetPath("WPath1"), "time", 0.5f, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false) );
			GameStateManager.DeactivateChildren(playerInfoView, true);
			playerInfoView.SetActiveRecursively(true);
			step ++;
			return true;
		}
		return false;
	}

	private bool StartStep9()
	{
		if( !enableSkip )
		{
			return true;
		}
		if(step == 8 )
		{
			Debug.Log("StartStep9");

			// Brings in the message view, keeps the mask hidden and gives Update 1.5 seconds
			// before the end step.
			iTween.MoveTo( messageView,  iTween.Hash("path", iTweenPath.GetPath("MPath1"), "time", 0.5f, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false) );
			GameStateManager.DeactivateChildren(messageView, true);
			GameStateManager.DeactivateChildren(maskView, false);
			messageView.SetActiveRecursively(true);
			maskView.SetActiveRecursively(false);
			wait = 1.5f;
			step ++;
			return true;
		}
		return false;
	}

	private bool StartStep10()
	{
		if( !enableSkip )
		{
			return true;
		}
		if( step == 9 )
		{
			Debug.Log("StartStep10");
			
			// Clearing enableSkip first makes every StartStepN a no-op from here on and blocks
			// SkipAction.
			enableSkip = false;
			skipButton.controlIsEnabled = false;
			GameStateManager.DeactivateChildren(skipButton.gameObject, false);
			skipButton.gameObject.SetActiveRecursively(false);

			step = PlayerGetScene.END_STEP;
			screenButton.isPlaySeClick = true;
			GameStateManager.DeactivateChildren(touchMessage, true);
			touchMessage.SetActiveRecursively(true);

			touchTime = 0;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shows the mask and runs the shine along SPath1 in 0.1 seconds; the "GetMessageShine" case of
	/// GoNextStep puts it back at y=640 and hides it.
	/// </summary>
	public void MessageShine()
	{
		if( maskView != null )
		{
			GameStateManager.DeactivateChildren(maskView, true);
			maskView.SetActiveRecursively(true);
		}
		if( shineView != null )
		{
			GameStateManager.DeactivateChildren(shineView, true);
			shineView.SetActiveRecursively(true);

			iTween.MoveTo( shineView,  iTween.Hash("path", iTweenPath.GetPath("SPath1"), "time", 0.1f, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false, "oncomplete", "OnComplete") );
		}
	}

	/// <summary>
	/// Maps a sender name to the next step. Unknown names are ignored, and an out-of-order trigger
	/// falls through the target step's predecessor check, so it does nothing. The method always
	/// returns false.
	/// </summary>
	public bool GoNextStep( string _name )
	{
		switch( _name )
		{
		case "Trigger1":
			StartStep2();
			break;
		case "Trigger2":
			StartStep3();
			break;
		case "Trigger3":
			StartStep4();
			break;
		case "Trigger4":
			StartStep5();
			break;
		case "Trigger5":
			StartStep6();
			break;
		case "Main Camera":
			StartStep8();
			break;
		case "GetMessageShine":
			if( shineView != null )
			{
				shineView.transform.position = new Vector3(0.0f, 640.0f, 0.0f);
				GameStateManager.DeactivateChildren(shineView, false);
				shineView.SetActiveRecursively(false);
			}
			break;
		}
		return false;
	}
	
	/// <summary>
	/// The analytics event is logged only in the GACHAPON_PLAY_RESULT tutorial state; taps before
	/// END_STEP end nothing.
	/// </summary>
	public void OnClickScreenButton()
	{
		var tutorialState = GameStateManager.UserData.Value.tutorial;
		switch (tutorialState) {
		case TutorialState.GACHAPON_PLAY_RESULT: {
			MonoSingleton<Analytics.Flurry>.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.GACHA_TOUCH_SCREEN);
			break;
		}
		}
		if( step == PlayerGetScene.END_STEP )
		{
            EndAction();
		}
	}
	
	/// <summary>
	/// Jumps straight to the final layout: all tweens stop, and the player, camera and message get
	/// time-0 moves, so they land immediately.
	/// </summary>
	private void SkipAction()
	{
		if (enableSkip)
		{
			var tutorialState = GameStateManager.UserData.Value.tutorial;
			switch (tutorialState) {
			case TutorialState.GACHAPON_PLAY_RESULT: {
				MonoSingleton<Analytics.Flurry>.Instance.LogEvent(FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.GACHA_SKIP);
				break;
			}
			}
			Debug.Log("SkipAction");
			skipButton.controlIsEnabled = false;
			GameStateManager.DeactivateChildren(skipButton.gameObject, false);
			skipButton.gameObject.SetActiveRecursively(false);
			
			iTween.Stop();

			if( playerObject != null )
			{
				iTween.MoveTo( playerObject.gameObject, iTween.Hash("path", iTweenPath.GetPath("PPath5"), "time", 0, "easeType", iTween.EaseType.linear, "movetopath", false, "orienttopath", false) );
				playerObject.PlayAnimation( PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer );
			}
			if( playerCamera != null )
			{
				playerCamera.gameObject.transform.parent = gameObject.transform;
				iTween.MoveTo( playerCamera.gameObject, iTween.Hash("path", iTweenPath.GetPath("CPath7"), "time", 0, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false) );
				playerCamera.gameObject.transform.rotation = Quaternion.Euler( new Vector3(0.0f, 275.5f, 0.0f) );
			}
			if( ballObject != null )
			{
				GameStateManager.DeactivateChildren(ballObject, false);
				ballObject.SetActiveRecursively(false);
			}
			if( playerInfoView != null )
			{
				iTween.MoveTo( playerInfoView, iTween.Hash("path", iTweenPath.GetPath("WPath2"), "time", 0.5f, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false) );
				GameStateManager.DeactivateChildren(playerInfoView, true);
				playerInfoView.SetActiveRecursively(true);
			}
			// Step is set to 9 so StartStep10's precondition holds, and enableSkip is still true
			// here, so it runs.
			step = 9;
			StartStep10();
			step = PlayerGetScene.END_STEP;
			screenButton.isPlaySeClick = true;
			if( messageView != null )
			{
				iTween.MoveTo( messageView, iTween.Hash("path", iTweenPath.GetPath("MPath2"), "time", 0f, "easeType", iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false) );
				GameStateManager.DeactivateChildren(messageView, true);
				messageView.SetActiveRecursively(true);
			}
			if( messageView != null )
			{
				GameStateManager.DeactivateChildren(messageView, true);
				messageView.SetActiveRecursively(true);
			}
			touchTime = 0;
			if( fadeScreen != null )
			{
				// A time-0 ColorTo makes the fade overlay transparent at once, in place of the
				// fade-in of the normal path.
				iTween.ColorTo(fadeScreen.gameObject, new Color(0, 0, 0, 0), 0);
			}
			
			// Uses the same rarity thresholds as StartStep6, so a skipped reveal shows the same
			// particles.
			if( rarityCnt < 3 )
			{
				
			}
			else if( rarityCnt < 6 )
			{
				GameStateManager.DeactivateChildren(particles[1], true);
				GameStateManager.DeactivateChildren(particles[2], true);
				particles[1].SetActiveRecursively(true);
				particles[2].SetActiveRecursively(true);
			}
			else
			{
				GameStateManager.DeactivateChildren(particles[0], true);
				GameStateManager.DeactivateChildren(particles[2], true);
				particles[0].SetActiveRecursively(true);
				particles[2].SetActiveRecursively(true);
			}
		}
		// Runs whether or not the skip happened, so later calls do nothing.
		enableSkip = false;
	}
}
