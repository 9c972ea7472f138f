/*
 * Drives the mission-board overlay through three modes: the board with its mission panels, the
 * clear animation for one finished mission, and the sequence shown when every mission is done.
 * StartScene, StartClearAction or StartCompleteAction set the callback, reset the shared overlays,
 * rebuild the panels from the status bits and pick a mode flag. Update then runs a curtain-style
 * fade before handing each frame to that mode's step machine. The machines share actionStep,
 * action_cnt (frames spent in the current step, where 0 marks its first frame) and wait (seconds).
 * They advance on timers, on effect-prefab callbacks, on screen taps, and after award dialogs end
 * and the user save succeeds.
 */
using UnityEngine;

/**
	@brief		課題終了演出のシーンクラス
*/
public class Tutorial2Scene : MonoBehaviour
{
	//----------------------------------------------------------------
	/// @name 定数宣言
	//! @{

	public delegate void Callback( int _result );
	/// @}


	/// @name public 定数宣言
	//! @{
	public static readonly string PREFAB_PATH = "Tutorial2/Tutorial2Manager";
	/// <summary>
	/// Progress value written when the intro screen is tapped; StartScene treats progress 0 as not
	/// yet started, and the complete-award path writes 2.
	/// </summary>
	public const int TUTORIAL_PROGRESS_1 = 1;	//!< 課題の進行中 (tutorial2.progress)
	public const int MISSION_NO_8 = 8;			//!< 課題8 (フレンド)
	/// @}


	//----------------------------------------------------------------
	/// @name private 変数宣言
	//! @{
	private Callback	callback			= null;				//!< 完了コールバック

	/// <summary>
	/// objectBall is moved by iTween during the clear animation, and objectBall2 is re-placed each
	/// frame as a scaled, offset copy of it; imageBall and imageBall2 are the renderers whose alpha
	/// is faded.
	/// </summary>
	public GameObject   objectBall          = null;
	public GameObject   imageBall           = null;
	public GameObject   objectBall2         = null;
	public GameObject   imageBall2          = null;
	/// <summary>
	/// Burst shown where the ball lands; it grows and fades during clear STEP2.
	/// </summary>
	public GameObject   objectCrash         = null;
	public GameObject   imageCrash          = null;
	/// <summary>
	/// objectMask is the overlay used for the opening fade and the orange clear tint; objectMask2
	/// is the second curtain bar during the fade and later the dim backdrop behind the mission
	/// info.
	/// </summary>
	public GameObject   objectMask          = null;
	public GameObject   objectMask2         = null;
	/// <summary>
	/// Tap prompts that blink while a step waits for OnClickScreenButton.
	/// </summary>
	public GameObject   objctTouchScreen    = null;
	public GameObject   objctTouchScreen2   = null;

	/// <summary>
	/// Each prefab is instantiated once per run, and the private field holds the live copy; clear
	/// STEP2 waits until objectPanelBreak is null again, which CallBackPnaelBreak does after
	/// destroying it.
	/// </summary>
	public T2_MissionClear  prefabMissionClear    = null;
	private T2_MissionClear objectMissionClear     = null;
	public T2_PanelBreak    prefabPanelBreak       = null;
	private T2_PanelBreak   objectPanelBreak       = null;
	public T2_MissionComplete  prefabMissionComplete        = null;
	private T2_MissionComplete objectMissionComplete         = null;

	/// <summary>
	/// objectPanel is indexed by mission number 1..9, so it needs at least 10 elements; path_Ball
	/// is indexed by clear_no the same way.
	/// </summary>
	public GameObject[]  objectPanel = null;
	public iTweenPath[]  path_Ball   = null;
	public LabelButton[] buttonPanel = null;

	/// <summary>
	/// isFade, isNormal, isClearAction and isComplete choose which Proc method Update runs;
	/// isCleared tells the complete sequence that a clear animation just handed over; isStart marks
	/// a player who has not yet started the missions.
	/// </summary>
	private bool    isComplete      = false;
	private bool    isCleared       = false;
	private bool    isFade          = false;
	private bool    isNormal        = false;
	private bool    isClearAction   = false;
	private bool    isStart         = false;
	/// <summary>
	/// fadeStep only matters while isFade is set; FADE_STEP.END clears isFade on the following
	/// frame.
	/// </summary>
	private FADE_STEP   fadeStep    = FADE_STEP.NONE;
	private int     clear_no        = 0;
	private STEP    actionStep      = STEP.NONE;
	private int     action_cnt      = 0;
	private float   wait            = 0.0f;

	public LabelButton  buttonChallenge         = null;
	public Label        labelAwardName1         = null;
	public Label        labelAwardName2         = null;
	public GameObject   imageAward1             = null;
	public GameObject   imageAward2             = null;
	public Label        labelMissionName        = null;
	public Label        labelMissionInfo        = null;
	public GameObject   objectsBase             = null;
	public GameObject   objectsClear            = null;
	public GameObject   objectsNormal           = null;
	public GameObject   objectsInfo             = null;
	public GameObject   objectsStart            = null;
	public GameObject   objectsComplete         = null;
	public GameObject   panelButtons            = null;

	/// @}


	//==============================================================
	/// @name private 定数
	//-------------------------------------------------------------
	private float   FADE_START_WAIT         = 0.6f;
	/// <summary>
	/// Indexed directly by mission number, so panel taps 1..9 reach elements 1..9; for example
	/// mission 8 jumps to GameScene.Friends.
	/// </summary>
	private GameScene[]   JUMP_LIST         = new GameScene[]
    {	GameScene.Kind,
        GameScene.Gachapon,
        GameScene.Training,
        GameScene.Barcode,
        GameScene.SelfTraining,
        GameScene.Team,
        GameScene.Training,
        GameScene.League,
        GameScene.Friends,
        GameScene.Top 
    };
	/// <summary>
	/// Durations in seconds, compared against wait.
	/// </summary>
	private float   START_WAIT          = 0.5f;
	private float   STEP1_WAIT          = 0.4f;
	private float   STEP2_WAIT          = 0.3f;
	private float   STEP4_WAIT          = 2.0f;
	private float   STEP6_WAIT          = 2.0f;
    /// <summary>
    /// Alpha values the ball and crash images fade down from.
    /// </summary>
    private float   BALL_DEFAULT_ALPHA  = 0.3f;
    private float   CRASH_DEFAULT_ALPHA = 1.0f;
	/// <summary>
	/// The crash scale grows from 0.6 to 0.6 + 0.8 = 1.4 over STEP2_WAIT.
	/// </summary>
	private float   CRASH_DEFAULT_SCALE = 0.6f;
	private float   CRASH_SUB_SCALE     = 0.8f;
	/// <summary>
	/// Screen size in world units, used to size and place the mask quads.
	/// </summary>
	private float   SCREEN_W            = 960;
	private float   SCREEN_H            = 640;
	//! @}


	//==============================================================
	/// @name private 変数
	//-------------------------------------------------------------
	private int		selectMissionNo	= -1;
	/// <summary>
	/// Ball spin angle in degrees, advanced each frame during clear STEP1 and wrapped back below
	/// 360.
	/// </summary>
	private float   rotZ			= 0.0f;
	/// <summary>
	/// Awards currently being shown one dialog at a time; award_index is the next entry to show.
	/// </summary>
	private Tutorial2AwardData[] awards = null;
	private int							award_index			= 0;
	//! @}


	public void	Awake()
	{
	}

	// Use this for initialization
	public void	Start ()
	{
	}

	//! 更新
	public void	Update()
	{
		// Order matters: the fade blocks every mode until it ends. When StartClearAction also sets
		// isComplete, isClearAction wins here until the clear sequence clears that flag and hands
		// over to ProcCompleteAction.
		if ( isFade )
		{
			ProcFade();
		}
		else if ( isNormal ){
			ProcNormal();
		}
		else if ( isClearAction ){
			ProcClearAction();
		}
		else if (isComplete)
		{
			ProcCompleteAction();
		}
	}



	//! 消去
	public void	OnDestroy()
	{
		// Drop the award icon textures loaded by OpenMissionInfo so the materials no longer
		// reference them.
		if (imageAward1!=null)
		{
			imageAward1.renderer.material.mainTexture = null;
		}
		if (imageAward2!=null)
		{
			imageAward2.renderer.material.mainTexture = null;
		}
    }



	/// <summary>
	/// Opens the board view. Each Start method repeats the same reset: mask on and opaque black,
	/// tap prompt and crash hidden, panels rebuilt, tweens stopped. Because of that reset, a mode
	/// can be restarted from any state.
	/// </summary>
	public bool	StartScene( Callback _callback )
	{
		callback			= _callback;

		// Full opaque black, so the START steps can later fade alpha from 1 to 0.
		objectMask.renderer.material.color = Color.black;
		GameStateManager.DeactivateChildren(objectMask,true);
		GameStateManager.DeactivateChildren(objctTouchScreen,false);
		GameStateManager.DeactivateChildren(objectCrash,false);
		objectMask.SetActiveRecursively(true);
		objctTouchScreen.SetActiveRecursively( false );
		objectCrash.SetActiveRecursively( false );

		SetupPanel();

		// Stops tweens left over from a previous run, such as a ball still following its path.
		iTween.Stop();

		action_cnt			= 0;
		actionStep			= STEP.START;
        isNormal			= true;
        isClearAction		= false;
		
		isStart				= false;
		UserData user_data	= GameStateManager.UserData.Value;
		// Only progress 0 gets the intro view; if user data is null, isStart stays false and the
		// normal board is shown.
		if ( user_data != null )
		{
            if ( user_data.tutorial2.progress == 0 )
			{
				isStart				= true;
			}
		}

		// action_cnt is 0 here, so the fade's first-frame branch runs on the next Update.
		isFade				= true;
		fadeStep			= FADE_STEP.START;


		return true;
	}

	/// <summary>
	/// Plays the break animation for mission _no, then shows its awards and saves. _no must be a
	/// valid index into path_Ball and objectPanel.
	/// </summary>
	public bool	StartClearAction( int _no, Callback _callback )
	{
		clear_no			= _no;
		callback			= _callback;
        if (path_Ball[clear_no] != null)
        { 
            // Every node of path_Ball[clear_no] is rewritten to a z 10 units below this object's
            // z, keeping the x/y shape.
            float z_pos = base.gameObject.transform.position.z - 10.0f;
			for ( int i=0; i<path_Ball[clear_no].nodeCount; i++ )
			{
				Vector3 node = path_Ball[clear_no].nodes[i];
				node.z = z_pos;
				path_Ball[clear_no].nodes[i] = node;
			}
        }
		
		objectMask.renderer.material.color = Color.black;
		GameStateManager.DeactivateChildren(objectMask,true);
		GameStateManager.DeactivateChildren(objctTouchScreen,false);
		GameStateManager.DeactivateChildren(objectCrash,false);
		objectMask.SetActiveRecursively(true);
		objctTouchScreen.SetActiveRecursively( false );
		objectCrash.SetActiveRecursively( false );

		SetupPanel();
		// Forces this mission's panel visible, whatever SetupPanel chose from the status bits, so
		// the ball has a panel to break.
		GameStateManager.DeactivateChildren( objectPanel[clear_no],true );
		objectPanel[clear_no].SetActiveRecursively( true );
		iTween.Stop();

		action_cnt			= 0;
		actionStep			= STEP.START;
        isClearAction		= true;
		isNormal			= false;
		isComplete			= false;
		
		UserData user_data	= GameStateManager.UserData.Value;
		if ( user_data != null )
		{
			// If the user data reports all missions done, the clear sequence later hands over to
			// the complete sequence instead of returning to the board.
			isComplete		= user_data.tutorial2.IsComplete();
		}

		isFade				= true;
		fadeStep			= FADE_STEP.START;


		return true;
	}

	/// <summary>
	/// isCleared is reset, so ProcCompleteAction's START step fades the mask out instead of
	/// skipping that fade.
	/// </summary>
	public bool	StartCompleteAction( Callback _callback )
	{
		callback			= _callback;
		
		objectMask.renderer.material.color = Color.black;
		GameStateManager.DeactivateChildren(objectMask,true);
		GameStateManager.DeactivateChildren(objctTouchScreen,false);
		GameStateManager.DeactivateChildren(objectCrash,false);
		objectMask.SetActiveRecursively(true);
		objctTouchScreen.SetActiveRecursively( false );
		objectCrash.SetActiveRecursively( false );

		SetupPanel();

		iTween.Stop();

		action_cnt			= 0;
		actionStep			= STEP.START;
        isClearAction		= false;
		isNormal			= false;
		isComplete			= true;
		isCleared			= false;
		
		isFade				= true;
		fadeStep			= FADE_STEP.START;

		return true;
	}


	private enum FADE_STEP
	{
		NONE,
		START,
		END,
	}

	/*
     * フェードイン・アウト処理
     */
	void	ProcFade()
	{
		// Two black bars start at the top and bottom edges with zero height and grow over
		// FADE_START_WAIT; objectMask then becomes one full-screen quad.
		float	deltaTime	= Time.deltaTime;

		switch( fadeStep )
		{
		case FADE_STEP.START:
			if( action_cnt==0 )
			{
                // First frame: both bars are SCREEN_W wide and 0 high, centred at y = +320 and
                // -320, on this object's layer.
                objectMask.transform.localScale = new Vector3(SCREEN_W, 0.0f, 1);
                objectMask2.transform.localScale = new Vector3(SCREEN_W, 0.0f, 1);
                objectMask.transform.position = new Vector3(0, SCREEN_H / 2, objectMask.transform.position.z);
                objectMask2.transform.position = new Vector3(0, -SCREEN_H / 2, objectMask2.transform.position.z);
                objectMask.layer = gameObject.layer;
                objectMask2.layer = gameObject.layer;
				wait				=  0.0f;
			}
            else{
				wait				+=  deltaTime;
                // Once 0.6 s have passed, objectMask alone covers the screen at the centre and the
                // second bar is hidden.
                if (wait >=  FADE_START_WAIT)
                {
                    objectMask.transform.position = new Vector3(0, 0, objectMask.transform.position.z);
                    objectMask.transform.localScale = new Vector3(SCREEN_W, SCREEN_H, 1);
                    
                    // マスク終了
                    GameStateManager.DeactivateChildren(objectMask2, false);
                    objectMask2.SetActiveRecursively(false);
                    // action_cnt is zeroed so the selected mode's START step sees its first frame
                    // on the next Update.
                    fadeStep = FADE_STEP.END;
                    action_cnt = 0;
                    break;
                }
                else
                {
                    // The height grows linearly; for example, at wait 0.3 s, h = 640 × 0.5 = 320.
                    float h = SCREEN_H * (wait / FADE_START_WAIT);
                    objectMask.transform.localScale = new Vector3(960, h, 1);
                    objectMask2.transform.localScale = new Vector3(960, h, 1);
                }
                
            }
			action_cnt++;
			break;
		case FADE_STEP.END:
			// With isFade cleared, the next Update reaches the mode chosen by the Start method.
			isFade              = false;
			break;
		}
	}
	
	private enum STEP
	{
		NONE,
		START,
		STEP1,
		STEP2,
		STEP3,
		STEP4,
		STEP5,
		STEP6,
		STEP7,
		END,
	}
	
	/*
     * 通常時
     */
	void	ProcNormal()
	{
		// Board mode. START fades the black mask out and then waits in STEP1 (intro prompt) or
		// STEP2 (idle). After that, the panel click handlers and OnClickScreenButton drive
		// everything.
		float	deltaTime	= Time.deltaTime;
		switch( actionStep )
		{
		case STEP.START:
			if( action_cnt==0 )
			{
		        Utility.SetLayerRecursively(objectsBase,gameObject.layer);
				// Intro view: the blinking prompt is hidden and only the start objects are layered
				// in. Otherwise the normal objects are used and the panel buttons stay hidden
				// until the fade finishes.
				if ( isStart )
				{
					GameStateManager.DeactivateChildren(objctTouchScreen2,false);
					objctTouchScreen2.SetActiveRecursively( false );
					Utility.SetLayerRecursively(objectsStart,gameObject.layer);
				}
				else
				{
					GameStateManager.DeactivateChildren(panelButtons.gameObject,false);
					panelButtons.gameObject.SetActiveRecursively( false );
					Utility.SetLayerRecursively(objectsNormal,gameObject.layer);
				}
				wait				=  0.0f;
			}
            else{
				wait				+=  deltaTime;

                // After START_WAIT the mask is removed and the panel buttons enabled. Intro users
                // then wait in STEP1 for a tap; others go straight to idle STEP2.
                if ( wait >=  START_WAIT )
                {
					GameStateManager.DeactivateChildren(objectMask,false);
					GameStateManager.DeactivateChildren(panelButtons.gameObject,true);
					objectMask.SetActiveRecursively(false);
					panelButtons.gameObject.SetActiveRecursively( true );
					actionStep              = (isStart)? STEP.STEP1 : STEP.STEP2;
					action_cnt              = 0;
					break;
                }
                else
				{
					Color	color			= objectMask.renderer.material.color;
					// Alpha falls linearly from 1 to 0; at wait 0.25 s it is (0.5 - 0.25) / 0.5 =
					// 0.5.
					color.a				= (START_WAIT - wait) / START_WAIT;
                    objectMask.renderer.material.color = color;
				}
                
            }
			action_cnt++;
			break;

		case STEP.STEP1:
			if( action_cnt==0 )
			{
				GameStateManager.DeactivateChildren(objctTouchScreen2,true);
				objctTouchScreen2.SetActiveRecursively( true );
				wait				=  0.0f;
			}
            else
            {
                wait				+=  deltaTime;
                // Restarting at action_cnt 0 repeats the 2 s blink cycle until the screen tap
                // moves the step on.
                if ( wait >=  STEP4_WAIT )
                {
                    action_cnt = 0;
                    break;
                }
                else
                {
				    // The prompt is visible for the first half of each cycle (wait below 1 s) and
				    // hidden for the second half.
				    bool	isActive		= (wait < STEP4_WAIT/2.0f);
					GameStateManager.DeactivateChildren(objctTouchScreen2,isActive);
					objctTouchScreen2.SetActiveRecursively( isActive );
                }
            }
			action_cnt++;
			break;

		// These steps only count frames; the board waits here for panel or screen taps.
		case STEP.STEP2:
			action_cnt++;
			break;

		case STEP.STEP3:
			action_cnt++;
			break;

		case STEP.STEP4:
			action_cnt++;
			break;

		case STEP.STEP5:
			action_cnt++;
			break;

		case STEP.END:
			action_cnt++;
			break;
		}
	}

	/*
     * 課題パネルをセットアップ
     */
	void	SetupPanel()
	{
		// Mission i shows its panel only while bit i-1 of tutorial2.status is clear. For example,
		// status 5 (bits 0 and 2) hides panels 1 and 3. With no user data, the panels keep their
		// current state.
		UserData user_data	= GameStateManager.UserData.Value;
		if ( user_data != null )
		{
            int status          = user_data.tutorial2.status;
			for ( int i=1; i<=9; i++ )
			{
				// A set bit marks the mission as done, so its panel is hidden.
				bool	is_active	= ( status & (1<<(i-1)) ) == 0;
				
				GameStateManager.DeactivateChildren(objectPanel[i],is_active);
				objectPanel[i].SetActiveRecursively( is_active );
			}
		}
	}

    /*
     * ミッション選択画面表示
     */
	void	OpenMissionInfo( int _no )
	{
		// Replaces the board with the info card for mission _no and records it in selectMissionNo
		// for OnClickChallengeButton.
		GameStateManager.DeactivateChildren(objectsNormal,false);
		objectsNormal.SetActiveRecursively( false );
		selectMissionNo			= _no;
		objectMask2.transform.localScale	= new Vector3(SCREEN_W,SCREEN_H,1);
        // A 30% black full-screen quad placed 0.1 behind the info objects dims the board.
        objectMask2.renderer.material.color = new Color(0.0f,0.0f,0.0f,0.3f);
        objectMask2.transform.position = objectsInfo.transform.position + new Vector3(0.0f, 0.0f, 0.1f);
        GameStateManager.DeactivateChildren(objectMask2, true);
        objectMask2.SetActiveRecursively(true);


        Tutorial2Data   data                    = Tutorial2DataManager.Get(selectMissionNo);
        // Data entry 10, the same id StartShowCompleteAwards uses, supplies the second award name
        // and icon shown beside the mission's own.
        Tutorial2Data   clear_data              = Tutorial2DataManager.Get(10);
        labelAwardName1.Text                    = data.award_name;
        labelAwardName2.Text                    = clear_data.award_name;
        imageAward1.renderer.material.mainTexture = Resources.Load(data.icon) as Texture;
        imageAward2.renderer.material.mainTexture = Resources.Load(clear_data.icon) as Texture;
		labelMissionName.Text					= data.name;
		labelMissionInfo.Text					= data.description;

		GameStateManager.DeactivateChildren(objectsInfo,true);
		objectsInfo.SetActiveRecursively( true );
		UserData user_data	= GameStateManager.UserData.Value;
		if ( user_data != null )
		{
            int status			= user_data.tutorial2.status;
			// The challenge button appears only while the mission's status bit is clear; for
			// example, mission 3 checks bit 2 (value 4).
			bool	is_active	= ( status & (1<<(selectMissionNo-1)) ) == 0;
			GameStateManager.DeactivateChildren(buttonChallenge.gameObject, is_active);
			buttonChallenge.gameObject.SetActiveRecursively(is_active);
		}

        if (objectsInfo.layer != gameObject.layer)
        {
            Utility.SetLayerRecursively(objectsInfo, gameObject.layer);
        }

        // Runs after the new icons are assigned, so textures from a previously opened card can be
        // released.
        Resources.UnloadUnusedAssets();
    }
	
	/*
     * クリア演出
     */
	void	ProcClearAction()
	{
		// Clear animation: the mask fades out, the ball flies to the panel, the panel breaks, the
		// clear effect plays, a tap prompt blinks, then the awards are shown and saved before
		// returning to the board or moving on to the complete sequence.
		float	deltaTime	= Time.deltaTime;
		switch( actionStep )
		{
		case STEP.START:
			if( action_cnt==0 )
			{
				Utility.SetLayerRecursively(objectsBase,gameObject.layer);
				Utility.SetLayerRecursively(objectsClear,gameObject.layer);
				wait				=  0.0f;
			}
			else {
				wait				+=  deltaTime;
				if ( wait >=  START_WAIT )
				{
					GameStateManager.DeactivateChildren(objectMask,false);
					objectMask.SetActiveRecursively(false);
					actionStep              = STEP.STEP1;
					action_cnt              = 0;
					break;
				}
				else
				{
					Color	color			= objectMask.renderer.material.color;
					color.a				= (START_WAIT - wait) / START_WAIT;
					objectMask.renderer.material.color = color;
				}
			}
			action_cnt++;
			break;

		case STEP.STEP1:
			if( action_cnt==0 )
			{
                rotZ = 0;
				// The ball follows the iTween path named "Path_Ball" plus the mission number,
				// taking exactly STEP1_WAIT, so the step timer and the tween end together.
				iTween.MoveTo(objectBall,iTween.Hash("path", iTweenPath.GetPath("Path_Ball"+clear_no), "time", STEP1_WAIT, "easeType", iTween.EaseType.linear , "movetopath", false, "orienttopath", false));
				wait				=  0.0f;
			}
			else {
				wait				+=  deltaTime;
				if ( wait >=  STEP1_WAIT )
				{
					actionStep              = STEP.STEP2;
					action_cnt              = 0;
					break;
				}
				else
				{
                    // Scale shrinks from 1.0 to 0.2 over the flight; at wait 0.2 s it is (0.4 -
                    // 0.16) / 0.4 = 0.6.
                    float   ss              = (STEP1_WAIT - wait*0.8f) / STEP1_WAIT;
					objectBall.transform.localScale = new Vector3(ss, ss, 1 );
					objectBall.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, rotZ);
                    // Four turns per second. A single subtraction keeps the angle in range as long
                    // as one frame adds less than 360 degrees.
                    rotZ += 360.0f * 4.0f * deltaTime;
                    if (rotZ >= 360.0f)
                    {
                        rotZ -= 360.0f;
                    }
                    objectBall2.transform.localScale = objectBall.transform.localScale;
                    objectBall2.transform.localRotation = objectBall.transform.localRotation;
                    // The second ball trails down-left by 50 units times the current scale, and
                    // sits one unit higher in z.
                    objectBall2.transform.position = objectBall.transform.position + new Vector3(-50.0f * ss, -50.0f * ss, 1);
				}
			}
			action_cnt++;
			break;
			
		case STEP.STEP2:
			if( action_cnt==0 )
			{
				// First frame of the impact: the target panel and the trailing ball vanish, and
				// the crash is placed just behind the ball at scale 0.6.
				GameStateManager.DeactivateChildren(objectPanel[clear_no],false);
				GameStateManager.DeactivateChildren(objectBall2,false);
                objectPanel[clear_no].SetActiveRecursively(false);
				objectBall2.SetActiveRecursively(false);
				objectCrash.transform.position = objectBall.transform.position + new Vector3(0,0,0.1f);
				objectCrash.transform.localScale = new Vector3(CRASH_DEFAULT_SCALE,CRASH_DEFAULT_SCALE,1);
				GameStateManager.DeactivateChildren(objectCrash,true);
				objectCrash.SetActiveRecursively( true );

				// The break effect is parented to this object and moved to its position; it
				// reports back through CallBackPnaelBreak.
				objectPanelBreak            = Instantiate(prefabPanelBreak, objectCrash.transform.position, Quaternion.identity) as T2_PanelBreak;
				if (objectPanelBreak != null)
				{
					objectPanelBreak.gameObject.transform.parent = gameObject.transform;
					objectPanelBreak.gameObject.transform.position = gameObject.transform.position;
					objectPanelBreak.StartAction( objectCrash, CallBackPnaelBreak );
				}
				wait				=  0.0f;
			}
			else{
				wait				+=  deltaTime;
				if ( wait >=  STEP2_WAIT )
				{
					GameStateManager.DeactivateChildren(objectBall,false);
					GameStateManager.DeactivateChildren(objectBall2,false);
					GameStateManager.DeactivateChildren(objectCrash,false);
					objectBall.SetActiveRecursively(false);
					objectBall2.SetActiveRecursively(false);
					objectCrash.SetActiveRecursively(false);

					// Only after the break effect has destroyed itself does the sequence move on.
					// If Instantiate gave null, it moves on right away; otherwise this branch
					// repeats each frame until the callback fires.
					if ( objectPanelBreak == null )
					{
						actionStep              = STEP.STEP3;
						action_cnt              = 0;
						break;
					}
				}
				else
				{
					Color	color			= imageBall.renderer.material.color;
					// The ball alpha fades from 0.3 to 0, and the second ball gets 70% of that
					// value.
					color.a				= (STEP2_WAIT - wait) / STEP2_WAIT * BALL_DEFAULT_ALPHA;
					imageBall.renderer.material.color = color;
                    
                    color.a                 *= 0.7f;
                    imageBall2.renderer.material.color = color;

					// The crash fade starts on the second counted frame; over the step its alpha
					// falls from 1 to 0 and its scale grows from 0.6 to 1.4.
					if ( action_cnt > 1 )
					{
						color			= imageCrash.renderer.material.color;
						color.a				= (STEP2_WAIT - wait) / STEP2_WAIT * CRASH_DEFAULT_ALPHA;
						imageCrash.renderer.material.color = color;
						float			ss	= CRASH_DEFAULT_SCALE + (wait / STEP2_WAIT * CRASH_SUB_SCALE);
						objectCrash.transform.localScale	= new Vector3(ss,ss,1);
					}
				}
			}
			action_cnt++;
			break;
			
		case STEP.STEP3:
			if( action_cnt==0 )
			{
     			// The mask returns as a faint orange tint behind the clear effect.
     			objectMask.renderer.material.color = new Color(1.0f,0.4f,0.0f,0.1f);
				GameStateManager.DeactivateChildren(objectMask,true);
				objectMask.SetActiveRecursively(true);
				
				objectMissionClear            = Instantiate(prefabMissionClear) as T2_MissionClear;
				if (objectMissionClear != null)
				{
					objectMissionClear.gameObject.transform.parent = gameObject.transform;
					objectMissionClear.gameObject.transform.position = gameObject.transform.position + new Vector3(0,0,-50);
					objectMissionClear.StartAction( CallBackMissionClear );
				}
				wait				=  0.0f;
			}
			// This step has no timer; CallBackMissionClear moves it to STEP4.
			action_cnt++;
			break;
			
		case STEP.STEP4:
			if( action_cnt==0 )
			{
				wait				=  0.0f;
				GameStateManager.DeactivateChildren(objctTouchScreen,false);
				objctTouchScreen.SetActiveRecursively( false );
			}
			else {
				wait				+=  deltaTime;
				if ( wait >=  STEP4_WAIT )
				{
					action_cnt				= 0;
					break;
				}
				else
				{
					// Opposite phase to the intro prompt: hidden for the first second and shown
					// for the second, repeating until a tap moves to STEP5.
					bool	isActive		= (wait > STEP4_WAIT/2.0f);
					GameStateManager.DeactivateChildren(objctTouchScreen,isActive);
					objctTouchScreen.SetActiveRecursively( isActive );
				}
			}
			action_cnt++;
			break;
			
		case STEP.STEP5:
			if( action_cnt==0 )
			{
				wait				=  0.0f;
				GameStateManager.DeactivateChildren(objctTouchScreen,false);
				objctTouchScreen.SetActiveRecursively( false );
				// Starts the award dialogs, then parks in STEP6. Setting action_cnt to 0 and
				// breaking skips the increment, so STEP6 sees its first frame next Update.
				StartShowClearAwards();
				actionStep              = STEP.STEP6;
				action_cnt              = 0;
				break;
			}
			else {
				wait				+=  deltaTime;
			}
			action_cnt++;
			break;
			
		// Idle while dialogs run; the save callback in ShowClearAward sets END or hands over to
		// the complete sequence.
		case STEP.STEP6:
			if( action_cnt==0 )
			{
				wait				=  0.0f;
			}
			else
			{
				wait				+=  deltaTime;
			}
			action_cnt++;
			break;
			
		case STEP.END:
			if( action_cnt==0 )
			{
				// Runs only on END's first frame.
				iTween.Stop();
				ChangeNormal();
			}
			action_cnt++;
			break;
		}
	}

	/// <summary>
	/// Leaves clear mode for board mode: removes the clear effect and mask, shows the normal
	/// objects and re-reads the status bits. It has no effect unless isClearAction is set.
	/// </summary>
	void	ChangeNormal()
	{
		if ( isClearAction )
		{
			isNormal			= true;
			isClearAction		= false;
			if ( objectMissionClear != null )
			{
				Destroy( objectMissionClear.gameObject );
				objectMissionClear = null;
			}

			GameStateManager.DeactivateChildren(objectMask,false);
			GameStateManager.DeactivateChildren(objectsClear,false);
			GameStateManager.DeactivateChildren(objectsNormal,true);
			objectMask.SetActiveRecursively(false);
			objectsClear.SetActiveRecursively(false);
			objectsNormal.SetActiveRecursively( true );
			SetupPanel();
			GameStateManager.DeactivateChildren(panelButtons.gameObject,true);
			panelButtons.gameObject.SetActiveRecursively( true );
			Utility.SetLayerRecursively(objectsNormal,gameObject.layer);
		}
	}
	
	/// <summary>
	/// Destroys the break effect and nulls the field, which is the signal clear STEP2 polls.
	/// </summary>
	void	CallBackPnaelBreak( int _result )
	{
		if ( objectPanelBreak != null )
		{
			Destroy( objectPanelBreak.gameObject );
			objectPanelBreak = null;
		}
	}
	
	/// <summary>
	/// The clear effect finished, so start the blinking tap prompt.
	/// </summary>
	void	CallBackMissionClear( int _result )
	{
		actionStep              = STEP.STEP4;
		action_cnt              = 0;
	}


    /*
     * クリア報酬の取得表示
     */
	void	StartShowClearAwards()
	{
		// 受け取れる報酬をチェック
		awards					= Tutorial2AwardsDataManager.GetAwards(clear_no);
		// Awards for the cleared mission number; ShowClearAward reads awards[0], so the list must
		// not be empty.
		award_index				= 0;

		ShowClearAward();
	}
	
    /*
     * クリアアイテムの取得を取得（1個ごと）
     */
	void	ShowClearAward()
	{
		// Shows one award dialog, and its OK handler shows the next until the list runs out.
		// Footballer awards show only the name; item awards add a count and an image markup block.
		string	item_name		= string.Empty;
		string	image_id		= string.Empty;
		// A non-zero footballer id takes precedence over item_id.
		if ( awards[award_index].footballer_id != 0 )
		{
			PcFootballerData	data	= PcFootballerDataManager.Get(awards[award_index].footballer_id);
			if ( data != null )
			{
				item_name		= data.name;
			}
		}
		else
		{
			ItemData		data	= ItemDataManager.Get(awards[award_index].item_id);
			if ( data != null )
			{
				item_name		= data.name;
				if ( data.category_id == ItemCategoryId.FRIEND_POINT )
				{
					// Friend points read like "Name 50pt"; other items read like "Name x3".
					item_name	+= " " + awards[award_index].cnt + "pt";
				}
				else
				{
					item_name	+= " x" + awards[award_index].cnt;
				}

				// Both branches start the markup the same way; the result is CODE_IMAGE_START +
				// image_id + CODE_IMAGE_END appended after the message.
				if ( data.category_id == ItemCategoryId.EMBLEM )
				{
					image_id			= SystemDialog.CODE_IMAGE_START;
				}
				else
				{
					image_id			= SystemDialog.CODE_IMAGE_START;
				}
				image_id					+= data.image_id + SystemDialog.CODE_IMAGE_END;
			}
		}
		
		// If no data was found, the name is empty and no image markup is added.
		string	text	= string.Format(TextDataManager.Change("C_TUTORIAL2_MESSAGE_GET_CLEAR_AWARD"), item_name);
		text			+= image_id;
		
		DialogManager.Instance.CallAppliDialog(text,SystemDialog.AppearanceType.Present,SystemDialog.ButtonType.Ok
		                                      , delegate(Dialog _dialog, int _result)
		                  {
			// Each OK press advances the index, so the dialogs appear one after another in array
			// order.
			award_index++;
			if ( award_index >= awards.Length )
			{
				// 次の段階に進める
				UserData	user_data	= GameStateManager.UserData.Value;
				if ( user_data != null )
				{
					// Marks the mission's effect as shown; clear_no 3 sets bit 2 (value 4). The
					// &31 keeps the shift count within 0..31.
					user_data.tutorial2.effect_status	|= 1 << ((clear_no-1)&31);

					Network.MessageSaveUser	msg_get_challenge = new Network.MessageSaveUser(
						                                            delegate(Network.Message message)
                    {
                        // After a successful save, all-complete users go straight into
                        // ProcCompleteAction's START step with isCleared set. Others finish the
                        // clear animation at END.
                        if (message.IsSuccess)
                        {
                            if (isComplete)
                            {
                                if (objectMissionClear != null)
                                {
                                    Destroy(objectMissionClear.gameObject);
                                    objectMissionClear = null;
                                }
                                actionStep = STEP.START;
                                isCleared = true;
                                isClearAction = false;
                            }
                            else
                            {
                                actionStep = STEP.END;
                            }
                            action_cnt = 0;
                            return true;
                        }
                        return false;

                    }, user_data,
					delegate(Network.Message message, Network.ErrorType error_type, Network.StatusCode status_code)
					{
						// Connection errors resend the same message and report them as handled;
						// any other error returns false.
						if ( error_type == Network.ErrorType.Connect )
						{
							message.Send();
							return true;
						}
						return false;
					});
					msg_get_challenge.Send();
				}
			}
			else
			{
				// まだ残っているので次のを
				ShowClearAward();
			}
			return;
		                  	});
	}

    /*
     * 完了の変化
     */
	void	ProcCompleteAction()
	{
		// All-missions sequence: mask out, complete effect, blinking tap prompt, complete awards,
		// save progress 2, then the completion callback.
		float	deltaTime	= Time.deltaTime;
		switch( actionStep )
		{
		case STEP.START:
			if( action_cnt==0 )
			{
				Utility.SetLayerRecursively(objectsBase,gameObject.layer);
				wait					=  0.0f;
				Debug.Log(objectMask.active);
				// Arriving from the clear sequence, the mask is dropped at once instead of faded.
				if ( isCleared == true )
				{
					GameStateManager.DeactivateChildren(objectMask,false);
					objectMask.SetActiveRecursively(false);
					actionStep              = STEP.STEP1;
					action_cnt              = 0;
					break;
				}
			}
			else {
				wait				+=  deltaTime;
				if ( wait >=  START_WAIT )
				{
					GameStateManager.DeactivateChildren(objectMask,false);
					objectMask.SetActiveRecursively(false);
					actionStep              = STEP.STEP1;
					action_cnt              = 0;
					break;
				}
				else
				{
					Color	color			= objectMask.renderer.material.color;
					color.a				= (START_WAIT - wait) / START_WAIT;
					objectMask.renderer.material.color = color;
				}
			}
			action_cnt++;
			break;
		
		case STEP.STEP1:
			if( action_cnt==0 )
			{
				wait				=  0.0f;
				// CallBackMissionComplete moves this to STEP2 when the effect finishes; until then
				// STEP1 only counts frames.
				objectMissionComplete            = Instantiate(prefabMissionComplete) as T2_MissionComplete;
				if (objectMissionComplete != null)
				{
					objectMissionComplete.gameObject.transform.parent = gameObject.transform;
					objectMissionComplete.gameObject.transform.position = gameObject.transform.position + new Vector3(0,0,-2);
					objectMissionComplete.StartAction( CallBackMissionComplete );
				}
			}
			action_cnt++;
			break;
		
		case STEP.STEP2:
			if( action_cnt==0 )
			{
				wait				=  0.0f;
				Utility.SetLayerRecursively(objctTouchScreen,gameObject.layer);
				GameStateManager.DeactivateChildren(objctTouchScreen,false);
				objctTouchScreen.SetActiveRecursively( false );
			}
			else {
				wait				+=  deltaTime;
				// Blinks with STEP6_WAIT in the same second-half phase as clear STEP4, until
				// OnClickScreenButton moves to STEP3.
				if ( wait >=  STEP6_WAIT )
				{
					action_cnt				= 0;
					break;
				}
				else
				{
					bool	isActive		= (wait > STEP6_WAIT/2.0f);
					GameStateManager.DeactivateChildren(objctTouchScreen,isActive);
					objctTouchScreen.SetActiveRecursively( isActive );
				}
			}
			action_cnt++;
			break;
		
		case STEP.STEP3:
			if( action_cnt==0 )
			{
				wait				=  0.0f;
				GameStateManager.DeactivateChildren(objctTouchScreen,false);
				objctTouchScreen.SetActiveRecursively( false );
				// Starts the award dialogs and parks in STEP4; the save success in
				// ShowCompleteAward sets END.
				StartShowCompleteAwards();
				actionStep              = STEP.STEP4;
				action_cnt              = 0;
				break;
			}
			else {
				wait				+=  deltaTime;
			}
			action_cnt++;
			break;

		case STEP.STEP4:
			if( action_cnt==0 )
			{
				wait				=  0.0f;
			}
			else
			{
				wait				+=  deltaTime;
			}
			action_cnt++;
			break;
			
		case STEP.END:
			if( action_cnt==0 )
			{
				iTween.Stop();
				Debug.Log("END"+(callback!=null));
				// The callback fires once, on END's first frame; the later frames only count.
				if ( callback != null )
				{
					callback(0);
				}
			}
			action_cnt++;
			break;
		}
	}

	/// <summary>
	/// Called by the complete effect; it starts the blinking tap step.
	/// </summary>
	void		CallBackMissionComplete( int _result )
	{
		Debug.Log("CallBackMissionComplete");
		actionStep              = STEP.STEP2;
		action_cnt              = 0;
	}

	/*
     * 全ミッション達成での報酬の取得表示
     */
	void	StartShowCompleteAwards()
	{
		// 受け取れる報酬をチェック
		awards					= Tutorial2AwardsDataManager.GetAwards(10);
		// Entry 10 holds the all-missions rewards and must not be empty.
		award_index				= 0;

		ShowCompleteAward();
	}
	
	/// <summary>
	/// Same one-dialog-per-award chain as ShowClearAward, but with its own message and without the
	/// friend-point format.
	/// </summary>
	void	ShowCompleteAward()
	{
		string	item_name		= string.Empty;
		string	image_id		= string.Empty;
		if ( awards[award_index].footballer_id != 0 )
		{
			PcFootballerData	data	= PcFootballerDataManager.Get(awards[award_index].footballer_id);
			if ( data != null )
			{
				item_name		= data.name;
			}
		}
		else
		{
			ItemData		data	= ItemDataManager.Get(awards[award_index].item_id);
			if ( data != null )
			{
				item_name		= data.name;
				// The count follows with no space, for example "Namex3", for every item category.
				item_name		+= "x" + awards[award_index].cnt;
				if ( data.category_id == ItemCategoryId.EMBLEM )
				{
					image_id			= SystemDialog.CODE_IMAGE_START;
				}
				else
				{
					image_id			= SystemDialog.CODE_IMAGE_START;
				}
				image_id					+= data.image_id + SystemDialog.CODE_IMAGE_END;
			}
		}
		
		string	text	= string.Format(TextDataManager.Change("C_TUTORIAL2_MESSAGE_GET_COMPLETE_AWARD"), item_name);
		text			+= image_id;
		
		DialogManager.Instance.CallAppliDialog(text,SystemDialog.AppearanceType.Present,SystemDialog.ButtonType.Ok
		                                      , delegate(Dialog _dialog, int _result)
		                                      {
			award_index++;
			if ( award_index >= awards.Length )
			{
				// 次に進める
				UserData	user_data	= GameStateManager.UserData.Value;
				if ( user_data != null )
				{
					// Progress 2 is saved once the last dialog is closed.
					user_data.tutorial2.progress	= 2;

					Network.MessageSaveUser	msg_get_challenge = new Network.MessageSaveUser(
						delegate(Network.Message message)
						{
							if ( message.IsSuccess )
							{
								actionStep              = STEP.END;
								action_cnt              = 0;
								return true;
							}
							return false;
						}, user_data,
					delegate(Network.Message message, Network.ErrorType error_type, Network.StatusCode status_code)
					{
						if ( error_type == Network.ErrorType.Connect )
						{
							message.Send();
							return true;
						}
						return false;
					});
					msg_get_challenge.Send();
				}
			}
			else
			{
				// まだ残っているので次のを
				ShowCompleteAward();
			}
			return;
		});
	}
	
    /*
     * スクリーンクリック
     */
	void				OnClickScreenButton()
	{
		// Taps are ignored during the fade, and each mode only reacts while in its waiting blink
		// step.
		if(!isFade)
		{
			if ( isClearAction )
			{
				if(( actionStep == STEP.STEP4 ))
				{
					actionStep              = STEP.STEP5;
					action_cnt              = 0;
				}
			}
			else if ( isComplete )
			{
				if(( actionStep == STEP.STEP2 ))
				{
					actionStep              = STEP.STEP3;
					action_cnt              = 0;
				}
			}
			else if ( isStart )
			{
				if( actionStep == STEP.STEP1 )
				{
					UserData	user_data	= GameStateManager.UserData.Value;
					if ( user_data != null )
					{
						// Progress 1 is saved before the intro is dismissed; the view only
						// switches to the board after the save succeeds.
						user_data.tutorial2.progress	= 1;

						Network.MessageSaveUser	msg_get_challenge = new Network.MessageSaveUser(
							delegate(Network.Message message)
							{
								if ( message.IsSuccess )
								{
									isStart				= false;
									GameStateManager.DeactivateChildren(objectsStart,false);
									objectsStart.SetActiveRecursively( false );
									Utility.SetLayerRecursively(objectsNormal,gameObject.layer);
								
									actionStep              = STEP.STEP2;
									action_cnt              = 0;
									return true;
								}
								return false;
							},user_data,
							delegate(Network.Message message, Network.ErrorType error_type, Network.StatusCode status_code)
							{
								if ( error_type == Network.ErrorType.Connect )
								{
									message.Send();
									return true;
								}
								return false;
							});
						msg_get_challenge.Send();
					}
				}
			}
		}
	}
	

    /*
     * パネルをタップした時の処理
     */
    private void OnClick_Panel1()
    {
        // Each panel handler opens the info card for its own mission number, 1 through 9.
        OpenMissionInfo(1);
    }

    private void OnClick_Panel2()
    {
        OpenMissionInfo(2);
    }

    private void OnClick_Panel3()
    {
        OpenMissionInfo(3);
    }

    private void OnClick_Panel4()
    {
        OpenMissionInfo(4);
    }

    private void OnClick_Panel5()
    {
        OpenMissionInfo(5);
    }

    private void OnClick_Panel6()
    {
        OpenMissionInfo(6);
    }

    private void OnClick_Panel7()
    {
        OpenMissionInfo(7);
    }

    private void OnClick_Panel8()
    {
        OpenMissionInfo(8);
    }

    private void OnClick_Panel9()
    {
        OpenMissionInfo(9);
    }

    /*
     * 閉じるをタップ
     */
    private void OnClick_Close()
    { 
        // The close button only reports back through the callback; the owner decides what to do
        // next.
        if ( callback != null )
        {
            callback( 0 );
        }
        
    }

    private void OnClickChallengeButton()
    {
        // selectMissionNo comes from the last OpenMissionInfo call, so this expects an info card
        // to have been opened.
        GameScene   scene   = JUMP_LIST[selectMissionNo];
        if (GameStateManager.Scene != scene)
        {
            // A ReturnButton in the scene, if one is found, gets to handle leaving; otherwise the
            // menu-bar scene change is used. If the target scene is already current, the overlay
            // just reports completion.
            ReturnButton    button  = FindObjectOfType(typeof(ReturnButton)) as ReturnButton;
            if (button != null)
            {
                button.RetunCheck(scene);
            }
            else
            {
                GameStateManager.GotoSceneFromMenuBar(scene, null);
            }
        }
        else if (callback != null)
        {
            callback(0);
        }
    }


    /// <summary>
    /// Reverses OpenMissionInfo's view change: the backdrop and card are hidden and the board is
    /// shown again.
    /// </summary>
    private void OnClickChallengeBackButton()
    {
        GameStateManager.DeactivateChildren(objectMask2, false);
        GameStateManager.DeactivateChildren(objectsInfo, false);
        GameStateManager.DeactivateChildren(objectsNormal, true);
        objectMask2.SetActiveRecursively(false);
        objectsInfo.SetActiveRecursively(false);
        objectsNormal.SetActiveRecursively(true);
    }

	/// <summary>
	/// Same retry rule as the inline error handlers: resend on connection errors, otherwise report
	/// not handled.
	/// </summary>
	private bool CallBackError(Network.Message _msg, Network.ErrorType _error, Network.StatusCode _status)
	{
		if (_error == Network.ErrorType.Connect)
		{
			_msg.Send();
			return true;
		}
		return false;
	}
}
