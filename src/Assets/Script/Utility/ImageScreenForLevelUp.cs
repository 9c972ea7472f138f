/*
 * Plays a three-cut level-up animation as a frame-driven state machine, then waits for a tap and
 * reports back. SetStart stores a callback and resets step to 0; Update adds the frame time to
 * timer and calls UpdateView. There a switch on step moves objects, fades a mask and advances
 * step, usually zeroing timer when a phase ends. Cut 1 scrolls two backgrounds behind a spinning
 * ball, cut 2 grows the ball while another image moves diagonally, and cut 3 slides in a
 * background, pulses an image's scale and scatters six stars before darkening the screen. At step
 * 50 OnClickImage moves to step 51, which hides everything and calls the callback.
 */
using UnityEngine;

public class ImageScreenForLevelUp : MonoBehaviour {

	public delegate void Callback( ImageScreenForLevelUp instance );

	public GameObject imageBall;
	public GameObject imageMask;
	public GameObject imageTouch;
	public LabelButton screenButton;

	public GameObject cut1_root;
	public GameObject cut1_imageBackT1;
	public GameObject cut1_imageBackT2;

	public GameObject cut2_root;
	public GameObject cut2_imageBack;
	public GameObject cut2_Players;
	public GameObject cut2_imageGK;

	public GameObject cut3_root;
	public GameObject cut3_imageBackT;
	public GameObject cut3_imageLevelUpT;
	public GameObject cut3_imageStarL1;
	public GameObject cut3_imageStarL2;
	public GameObject cut3_imageStarL3;
	public GameObject cut3_imageStarR1;
	public GameObject cut3_imageStarR2;
	public GameObject cut3_imageStarR3;

	/// <summary>
	/// Called at step 51 with this instance; may be null, in which case the animation just ends.
	/// </summary>
	private Callback		callback;
	/// <summary>
	/// Phase of the animation: 0 sets up, 10–11 cut 1, 20–22 cut 2, 30–37 cut 3, 50 waits for a tap
	/// and 51 ends; any other value does nothing.
	/// </summary>
	private int				step;
	/// <summary>
	/// Seconds since the current phase began, advanced in Update before UpdateView reads it.
	/// </summary>
	private float			timer;

	private LevelUpReport	reporter;

	private static readonly float		BALL_W = 442.0f;
	private static readonly float		BALL_H = 443.0f;
	/// <summary>
	/// Star objects and their per-second velocities; indices 0–2 hold the left stars and 3–5 the
	/// right ones, an order that step 35 relies on.
	/// </summary>
	private GameObject[]	aoStars = new GameObject[ 6 ];
	private Vector3[]		avecStar = new Vector3[ 6 ];

	private static readonly float		WAIT_TOUCH_BLINK = 1.0f;
	private static readonly float		CUT1_DISP_TIME = 1.5f;
	private static readonly float		CUT1_SCROLL_SPEED = 1200.0f;
	private static readonly float		CUT1_BALL_SIZE = 232.0f;
	private static readonly float		CUT1_BALL_ROT_SPEED = -1800.0f;
	private static readonly float		CUT1_BALL_OX = 200.0f;
	private static readonly float		CUT1_FADEOUT_TIME = 0.3f;
	private static readonly float		CUT2_DISP_TIME = 0.5f;
	private static readonly float		CUT2_BALL_INIT_SIZE = 48;
	private static readonly float		CUT2_BALL_INIT_X = 64;
	private static readonly float		CUT2_BALL_INIT_Y = -64;
	private static readonly float		CUT2_BALL_SCL_SPEED = 1.5f;
	private static readonly float		CUT2_BALL_ROT_SPEED = -72.0f;
	private static readonly float		CUT2_GL_INIT_X = -480;
	private static readonly float		CUT2_GL_INIT_Y = -270;
	private static readonly float		CUT2_GL_ADD_X = 504;
	private static readonly float		CUT2_GL_ADD_Y = 336;
	private static readonly float		CUT2_FADEOUT_TIME = 0.5f;
	private static readonly float		CUT3_BG_INIT_X = 320.0f;
	private static readonly float		CUT3_BG_SPEED = -1024.0f;
	private static readonly float		CUT3_LEVELUP_SCL_SPEED = 6.0f;
	private static readonly float		CUT3_LEVELUP_SCL_INIT = 0.5f;
	private static readonly float		CUT3_LEVELUP_SCL_MAX = 1.6f;
	private static readonly float		CUT3_STAR_INIT_LX_MIN = -320.0f;
	private static readonly float		CUT3_STAR_INIT_LX_MAX = -256.0f;
	private static readonly float		CUT3_STAR_INIT_RX_MIN = 256.0f;
	private static readonly float		CUT3_STAR_INIT_RX_MAX = 320.0f;
	private static readonly float		CUT3_STAR_INIT_Y_MIN = -80.0f;
	private static readonly float		CUT3_STAR_INIT_Y_MAX = -48.0f;
	private static readonly float		CUT3_STAR_ADD_X_MIN = 64.0f;
	private static readonly float		CUT3_STAR_ADD_X_MAX = 192.0f;
	private static readonly float		CUT3_STAR_ADD_Y_MIN = -128.0f;
	private static readonly float		CUT3_STAR_ADD_Y_MAX = -160.0f;
	private static readonly float		CUT3_STAR_ADD_ADD_Y = -2.0f;
	private static readonly float		CUT3_STAR_DISP_TIME = 0.3f;
	private static readonly float		CUT3_FADEOUT_TIME = 0.2f;

	// 画面の幅
	private readonly float				SCREEN_W = 960.0f;

	// Use this for initialization
	public void Awake()
	{
		// Starts hidden so nothing shows before SetStart.
		GameStateManager.DeactivateChildren( gameObject, false );
		gameObject.SetActiveRecursively( false );

		aoStars[ 0 ] = cut3_imageStarL1;
		aoStars[ 1 ] = cut3_imageStarL2;
		aoStars[ 2 ] = cut3_imageStarL3;
		aoStars[ 3 ] = cut3_imageStarR1;
		aoStars[ 4 ] = cut3_imageStarR2;
		aoStars[ 5 ] = cut3_imageStarR3;
	}

	// Update is called once per frame
	public void Update()
	{
		float delta = Time.deltaTime;
		timer += delta;

		UpdateView();
	}

	void UpdateView()
	{
		float delta = Time.deltaTime;

		switch ( step )
		{
		// Deactivates the whole hierarchy, then turns back on only the root, the button and the
		// three cut roots, so every image stays hidden until its phase enables it.
		case 0:		timer = 0.0f;

					GameStateManager.DeactivateChildren( gameObject, false );
					this.gameObject.SetActiveRecursively( false );
					this.gameObject.active = true;

					GameStateManager.DeactivateChildren( screenButton.gameObject, true );
					screenButton.gameObject.SetActiveRecursively( true );

					cut1_root.SetActive( true );
					cut2_root.SetActive( true );
					cut3_root.SetActive( true );

					step = 10;
					break;
		case 10:	// "かめんに ボールが はいってきた"
					// The time check comes first, so the frame that ends cut 1 still draws it, and
					// step 11 keeps scrolling during the fade.
					if ( timer > CUT1_DISP_TIME )
					{
						timer = 0.0f;
						step ++;
					}

					GameStateManager.DeactivateChildren( imageMask, false );
					imageMask.SetActiveRecursively( false );

					GameStateManager.DeactivateChildren( cut1_imageBackT1, true );
					GameStateManager.DeactivateChildren( cut1_imageBackT2, true );
					cut1_imageBackT1.SetActiveRecursively( true );
					cut1_imageBackT2.SetActiveRecursively( true );

					// Scale is target over base size: 232/442 ≈ 0.525 wide and 232/443 ≈ 0.524
					// high. The ball is put back at (200, 0) with this scale on every frame of
					// this phase, so it only spins in place.
					float rateX = CUT1_BALL_SIZE / BALL_W;
					float rateY = CUT1_BALL_SIZE / BALL_H;

					GameStateManager.DeactivateChildren( imageBall, true );
					imageBall.SetActiveRecursively( true );
					Vector3 vecB = imageBall.transform.localPosition;
					imageBall.transform.localPosition = new Vector3( CUT1_BALL_OX, 0.0f, vecB.z );
					imageBall.transform.localScale = new Vector3( rateX, rateY, 1.0f );

					UpdateCut1();

					break;

		case 11:	// "かめんに ボールが はいってきた"
					// "せんしゅが アップしたとき" へ フェードアウトで移行
					{
						float range = CUT1_FADEOUT_TIME;
						// Mask alpha follows timer/0.3 while its colour stays: at 0.15 s it is
						// 0.5, and once it reaches 1 it is clamped and cut 2 starts.
						float a = timer / range;
						if ( a >= 1.0f )
						{
							a = 1.0f;
							step = 20;
							timer = 0;
						}
						Color c = imageMask.renderer.material.color;
						GameStateManager.DeactivateChildren( imageMask, true );
						imageMask.SetActiveRecursively( true );
						imageMask.renderer.material.color = new Color( c.r, c.g, c.b, a );
					}
					UpdateCut1();
					break;
		case 20:	// "かめんに ボールが はいってきた" OFF
					// "せんしゅが アップしたとき" ON
					GameStateManager.DeactivateChildren( imageMask, false );
					imageMask.SetActiveRecursively( false );

					GameStateManager.DeactivateChildren( cut1_imageBackT1, false );
					GameStateManager.DeactivateChildren( cut1_imageBackT2, false );
					cut1_imageBackT1.SetActiveRecursively( false );
					cut1_imageBackT2.SetActiveRecursively( false );

					GameStateManager.DeactivateChildren( cut2_imageBack, true );
					GameStateManager.DeactivateChildren( cut2_Players, true );
					cut2_imageBack.SetActiveRecursively( true );
					cut2_Players.SetActiveRecursively( true );

					GameStateManager.DeactivateChildren( imageBall, true );
					imageBall.SetActiveRecursively( true );
					vecB = imageBall.transform.localPosition;
					imageBall.transform.localPosition = new Vector3( CUT2_BALL_INIT_X, CUT2_BALL_INIT_Y, vecB.z );
					// Clears the rotation left by cut 1 and shrinks the ball to 48/442 ≈ 0.109 so
					// it can grow from there.
					imageBall.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
					rateX = CUT2_BALL_INIT_SIZE / BALL_W;
					rateY = CUT2_BALL_INIT_SIZE / BALL_H;
					imageBall.transform.localScale = new Vector3( rateX, rateY, 1.0f );
					vecB = cut2_imageGK.transform.localPosition;
					cut2_imageGK.transform.localPosition = new Vector3( CUT2_GL_INIT_X, CUT2_GL_INIT_Y, vecB.z );

					UpdateCut2();

					timer = 0.0f;
					step ++;
					break;
		case 21:	// "せんしゅが アップしたとき" "アドバンテージカード"
					// Over 0.5 s here and 0.5 s of fade the ball scale grows by about 1.5, to near
					// 1.6.
					if ( timer > CUT2_DISP_TIME )
					{
						step ++;
						timer = 0.0f;
					}
					UpdateCut2();
					break;

		case 22:	// 次の画面へフェードアウト
					{
						float range = CUT2_FADEOUT_TIME;
						float a = timer / range;
						if ( a >= 1.0f )
						{
							a = 1.0f;
							step = 30;
							timer = 0;
						}
						Color c = imageMask.renderer.material.color;
						GameStateManager.DeactivateChildren( imageMask, true );
						imageMask.SetActiveRecursively( true );
						imageMask.renderer.material.color = new Color( c.r, c.g, c.b, a );
					}

					UpdateCut2();
					break;
		case 30:	// "アドバンテージカード" OFF
					{
						Vector3 vecTmp = imageMask.transform.localPosition;
						// The mask stays shown at z 1 while the cut 3 background scrolls in; step
						// 31 sets it to z -4 and hides it when the scroll stops.
						imageMask.transform.localPosition = new Vector3( vecTmp.x, vecTmp.y, 1.0f );
					}

					GameStateManager.DeactivateChildren( imageBall, false );
					GameStateManager.DeactivateChildren( cut2_imageBack, false );
					GameStateManager.DeactivateChildren( cut2_Players, false );
					imageBall.SetActiveRecursively( false );
					cut2_imageBack.SetActiveRecursively( false );
					cut2_Players.SetActiveRecursively( false );

					// "レベルアップしゃしん" ON
					GameStateManager.DeactivateChildren( cut3_imageBackT, true );
					cut3_imageBackT.SetActiveRecursively( true );
					Vector3 vecC = cut3_imageBackT.transform.localPosition;
					cut3_imageBackT.transform.localPosition = new Vector3( CUT3_BG_INIT_X, vecC.y, vecC.z );
					step ++;
					break;
		case 31:	// "レベルアップしゃしん" スクロール
					Vector3 vecT;
					vecT = cut3_imageBackT.transform.localPosition;
					float x3 = vecT.x;
					// From x 320 at −1024 per second the background reaches 0 in about 0.31 s,
					// where it is clamped and the phase ends.
					x3 += CUT3_BG_SPEED * delta;
					if ( x3 <= 0.0f )
					{
						x3 = 0.0f;

						vecT = imageMask.transform.localPosition;
						imageMask.transform.localPosition = new Vector3( vecT.x, vecT.y, -4.0f );
						GameStateManager.DeactivateChildren( imageMask, false );
						imageMask.SetActiveRecursively( false );
						step ++;
					}
					cut3_imageBackT.transform.localPosition = new Vector3( x3, vecT.y, vecT.z );
					break;
		case 32:	// "レベルアップ" スケール小
					{
						float scl = CUT3_LEVELUP_SCL_INIT;
						GameStateManager.DeactivateChildren( cut3_imageLevelUpT, true );
						cut3_imageLevelUpT.SetActiveRecursively( true );
						cut3_imageLevelUpT.transform.localScale = new Vector3( scl, scl, 1.0f );
					}
					step ++;
					break;
		case 33:	// "レベルアップ" スケール小 -> 大
					{
						float scl = cut3_imageLevelUpT.transform.localScale.x;
						// The size is tested before it grows, so it can pass 1.6 for one frame
						// before being clamped; from 0.5 at 6 per second this takes about 0.18 s,
						// and step 34 brings it back to 1 in about 0.1 s.
						if ( scl >= CUT3_LEVELUP_SCL_MAX )
						{
							scl = CUT3_LEVELUP_SCL_MAX;
							step ++;
							timer = 0.0f;
						}
						else
						{
							scl += CUT3_LEVELUP_SCL_SPEED * delta;
						}
						cut3_imageLevelUpT.transform.localScale = new Vector3( scl, scl, 1.0f );
					}
					break;
		case 34:	// "レベルアップ" スケール大 -> 
					{
						float scl = cut3_imageLevelUpT.transform.localScale.x;
						if ( scl <= 1.0f )
						{
							scl = 1.0f;
							step ++;
							timer = 0.0f;
						}
						else
						{
							scl -= CUT3_LEVELUP_SCL_SPEED * delta;
						}
						cut3_imageLevelUpT.transform.localScale = new Vector3( scl, scl, 1.0f );
					}
					break;
		case 35:	// ☆☆"★" ON☆☆
					for ( int i = 0; i < aoStars.Length; i ++ )
					{
						GameObject obj = aoStars[ i ];
						GameStateManager.DeactivateChildren( obj, true );
						obj.SetActiveRecursively( true );
						Vector3 vecTmp = obj.transform.localPosition;
						float x, y;
						// Left stars start between x −320 and −256 and move left at 64 to 192 per
						// second; right stars mirror this. All start between y −80 and −48 and
						// fall at 128 to 160 per second.
						if ( i < 3 )
						{
							x = Random.Range( CUT3_STAR_INIT_LX_MIN, CUT3_STAR_INIT_LX_MAX );
							avecStar[ i ] = new Vector3( Random.Range( -CUT3_STAR_ADD_X_MIN, -CUT3_STAR_ADD_X_MAX ), Random.Range( CUT3_STAR_ADD_Y_MIN, CUT3_STAR_ADD_Y_MAX ), 0.0f );
						}
						else
						{
							x = Random.Range( CUT3_STAR_INIT_RX_MIN, CUT3_STAR_INIT_RX_MAX );
							avecStar[ i ] = new Vector3( Random.Range( CUT3_STAR_ADD_X_MIN, CUT3_STAR_ADD_X_MAX ), Random.Range( CUT3_STAR_ADD_Y_MIN, CUT3_STAR_ADD_Y_MAX ), 0.0f );
						}
						y = Random.Range( CUT3_STAR_INIT_Y_MIN, CUT3_STAR_INIT_Y_MAX );
						obj.transform.localPosition = new Vector3( x, y, vecTmp.z );
					}
					step ++;
					timer = 0.0f;
					break;

		case 36:	// ☆☆"★" スクロール☆☆
					if ( timer > CUT3_STAR_DISP_TIME )
					{
						step ++;
						timer = 0.0f;
					}
					for ( int i = 0; i < aoStars.Length; i ++ )
					{
						GameObject obj = aoStars[ i ];
						Vector3 vecTmp = obj.transform.localPosition;
						float x, y;
						x = vecTmp.x + avecStar[ i ].x * delta;
						y = vecTmp.y + avecStar[ i ].y * delta;
						obj.transform.localPosition = new Vector3( x, y, vecTmp.z );
						// The fall speed grows by 2 per second on every frame, so the star curve
						// depends on the frame rate.
						avecStar[ i ].y += CUT3_STAR_ADD_ADD_Y;
					}
					break;
		case 37:	// ☆☆"★" OFF☆ -> 背景が暗くなる☆
					{
						float range = CUT3_FADEOUT_TIME;
						// Alpha ramps to 0.7 over 0.2 s, so at 0.1 s it is 0.35; the stars are
						// hidden on every frame of this phase.
						float a = ( timer / range ) * 0.7f;
						if ( a >= 0.7f )
						{
							a = 0.7f;
							step = 50;
							timer = 0;
						}

						foreach ( GameObject go in aoStars )
						{
							GameStateManager.DeactivateChildren( go, false );
							go.SetActiveRecursively( false );
						}

						Color c = imageMask.renderer.material.color;
						GameStateManager.DeactivateChildren( imageMask, true );
						imageMask.SetActiveRecursively( true );
						imageMask.renderer.material.color = new Color( c.r, c.g, c.b, a );
					}
					break;
		case 50:	// "タッチ" ON
					GameStateManager.DeactivateChildren( imageTouch.gameObject, true );
					imageTouch.gameObject.SetActiveRecursively( true );
					// The prompt blinks with one-second halves: shown for timer 0–1, hidden for
					// 1–2, shown again for 2–3.
					imageTouch.gameObject.renderer.enabled = ( ((int)(timer/WAIT_TOUCH_BLINK))%2 == 0 );
					break;
		case 51:	
					// 終了
					GameStateManager.DeactivateChildren( gameObject, false );
					gameObject.SetActiveRecursively( false );
					// コールバック呼び出し
					if ( callback != null )
					{
						callback( this );
					}
					break;
		}
	}

	void UpdateCut1()
	{
		float delta = Time.deltaTime;
		Vector3 vecT;
		// imageBackT1
		vecT = cut1_imageBackT1.transform.localPosition;
		float x1 = vecT.x - CUT1_SCROLL_SPEED * delta;
		if ( x1 < -SCREEN_W )
		{
			// A strip past −960 jumps 1920 to the right, so −970 becomes 950 and the two strips
			// keep cycling.
			x1 += SCREEN_W * 2.0f;
		}
		cut1_imageBackT1.transform.localPosition = new Vector3( x1, vecT.y, vecT.z );
		// imageBackT2
		vecT = cut1_imageBackT2.transform.localPosition;
		float x2 = vecT.x - CUT1_SCROLL_SPEED * delta;
		if ( x2 < -SCREEN_W )
		{
			x2 += SCREEN_W * 2.0f;
		}
		cut1_imageBackT2.transform.localPosition = new Vector3( x2, vecT.y, vecT.z );

		// ボール回転
		float rot = CUT1_BALL_ROT_SPEED * delta;
		imageBall.transform.Rotate( 0.0f, 0.0f, rot );
	}

	void UpdateCut2()
	{
		float delta = Time.deltaTime;
		Vector3 vecS = imageBall.transform.localScale;
		float scale = vecS.x;
		scale += CUT2_BALL_SCL_SPEED * delta;
		// Both axes take the x scale plus 1.5 per second; cut2_imageGK moves by (504, 336) per
		// second from (−480, −270).
		imageBall.transform.localScale = new Vector3( scale, scale, vecS.z );

		float rot = CUT2_BALL_ROT_SPEED * delta;
		imageBall.transform.Rotate( 0.0f, 0.0f, rot );

		Vector3 vecP = cut2_imageGK.transform.localPosition;
		float x = vecP.x + CUT2_GL_ADD_X * delta;
		float y = vecP.y + CUT2_GL_ADD_Y * delta;
		cut2_imageGK.transform.localPosition = new Vector3( x, y, vecP.z );
	}

	public void SetStart( Callback callback )	
	{	
		// UpdateView runs at once so step 0's setup, including zeroing timer, happens in this call
		// rather than on the next frame.
		this.callback = callback;
		step = 0;
		UpdateView();
	}

	private void OnClickImage()
	{
		// Taps count only while the touch prompt shows; step 51 then ends the animation on the
		// next frame.
		if ( step != 50 )
		{
			return;
		}
		Sound.PlaySe( LabelButton.DEFAULT_SE_CLICK );
		step ++;
		timer = 0;
	}

	public LevelUpReport GetReporter()
	{
		return reporter;
	}

	public void SetReporter( LevelUpReport in_reporter )
	{
		reporter = in_reporter;
	}
}
