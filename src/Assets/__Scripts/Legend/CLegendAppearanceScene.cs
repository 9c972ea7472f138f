/*
 * Plays the legend player's appearance as a chain of animations, each finishing by calling the
 * next method by name on this object. The order is starteEngineRotation, fadeOpen,
 * startFirstRotation, startRotation, engine2Rotation, windowOpen, scaleingStringTexture, then
 * nextMissionString and finally scaleEnd. Because the chain calls methods by name, those methods
 * must stay public and keep their names. createLegendPlayerModel must run before the chain reaches
 * startRotation, which reads the stored schedule data. DestroyObj does nothing until scaleEnd has
 * marked the effect finished; then it hands index 0 and the current schedule to the caller's
 * callback and destroys the scene.
 */
using UnityEngine;

//###############################################################
/// <summary>
/// レジェンドプレイヤー登場シーンのクラス
/// </summary>
//###############################################################
public class CLegendAppearanceScene : MonoBehaviour {

	public	CObjectAnimation	m_legendStringText;
	public	CObjectAnimation	m_missionStringText;

	public	CObjectAnimation	m_windowBellow;
	public	CObjectAnimation	m_windowTop;

	public	CObjectAnimation	m_engine1;
	public	CObjectAnimation	m_engine2Left;
	public	CObjectAnimation	m_engine2Right;
	
	public	Light	m_modelLight;

	public	GameObject	m_windowClose;
	public	GameObject	m_windowOpen;
	public	GameObject	m_windowMissionMessage;
	
	public	PackedSprite	m_bg;
	public	GameObject		m_windowBorder;
	public	GameObject		m_playerAvatorParent;

	public	GameObject		m_2dCaptianPrafab;
	private GameObject		m_2dCaptianObject;

	public	Label	m_legendPlayerLabel;

	public	PlayerAvatar.AvatarController	m_legendPlayer;

	/// <summary>
	/// Makes the mission text start only once, although nextMissionString is entered repeatedly
	/// while the legend text scales.
	/// </summary>
	private	bool	m_isCheck = false;

	//  CLegendAppearanceSceneの呼び出し元コールバック
	public	_callBack	m_callBack = null;

	public	GameObject		m_MaskUpObj;
	public	GameObject		m_MaskDownObj;

	LegendScheduleData	m_legendScheduleData;

	public delegate void	_callBack( int in_index, LegendScheduleData	in_scheduleData );

	//	終わったか
	private	bool				m_isEffectEnd	= false;	
	//###############################################################
	/// <summary>
	/// Awake this instance.
	/// 初期化
	/// </summary>
	//###############################################################
	void	Awake() {

	}

	// Use this for initialization
	void Start () {
	
	}

	//###############################################################
	/// <summary>
	/// Changes the light active.
	/// ライト切り替え
	/// </summary>
	/// <param name="in_isActive">If set to <c>true</c> in_is active.</param>
	//###############################################################
	public	void	changeLightActive( bool	in_isActive ) {
		m_modelLight.gameObject.SetActive( in_isActive );
	}
	
	// Update is called once per frame
	void Update () {
		// Pressing D starts the whole sequence with no callback.
		if( Input.GetKeyUp( KeyCode.D ) ) {
			starteEngineRotation();
		}
	}

	//###############################################################
	/// <summary>
	/// Createlegends the player model.
	/// プレイヤーモデルを設定
	/// </summary>
	/// <param name="m_legendScheduleData">M legend schedule data.</param>
	//###############################################################
	public	void	createLegendPlayerModel( LegendScheduleData	in_legendScheduleData ) {
		// Only stores the data; the avatar or 2D captain is created later in startRotation.
		m_legendScheduleData	= in_legendScheduleData;
	}


	/// <summary>
	/// Replaces any earlier callback, null by default. Both masks take 0.8 s, but only the upper
	/// one's completion calls fadeOpen.
	/// </summary>
	public void	starteEngineRotation( _callBack	in_callBack = null ) {
		m_callBack	= in_callBack;

		iTween.MoveTo( m_MaskUpObj, iTween.Hash( "y", 160.0f, "time", 0.8f, "easetype", iTween.EaseType.linear, "oncomplete", "fadeOpen", "oncompletetarget", base.gameObject ) );
		iTween.MoveTo( m_MaskDownObj, iTween.Hash( "y", -160.0f, "time", 0.8f, "easetype", iTween.EaseType.linear ) );	
	}
	
	//###############################################################
	/// <summary>
	/// マスク移動アニメーションが終了した後のコールバック
	/// </summary>
	//###############################################################
	public	void	fadeOpen() {
		// Turns on the scene parts hidden behind the masks, then slides the masks fully out to
		// ±480 after a 0.6 s delay.
		m_bg.gameObject.SetActive( true );

		m_windowBorder.SetActive( true );
		m_windowTop.gameObject.SetActive( true );
		m_windowBellow.gameObject.SetActive( true );
		m_legendPlayer.gameObject.SetActive( true );
		m_playerAvatorParent.SetActive( true );

		iTween.MoveTo( m_MaskUpObj, iTween.Hash( "y", 480.0f, "time", 0.8f, "delay", 0.6f, "easetype", iTween.EaseType.linear, "oncomplete", "startFirstRotation", "oncompletetarget", base.gameObject ) );
		iTween.MoveTo( m_MaskDownObj, iTween.Hash( "y", -480.0f, "time", 0.8f, "delay", 0.6f, "easetype", iTween.EaseType.linear ) );
	
	}
	
	public	void	startFirstRotation() {
		// The top window's arrival calls startRotation; the bottom window's move has no follow-up.
		m_windowTop.callPositionMoveTo( base.gameObject, "startRotation", 160.0f, EUSE_POSITION.POS_Y, 0.0f, 0.0f, iTween.LoopType.none, iTween.EaseType.linear );
		m_windowBellow.callPositionMoveTo( -158.0f, EUSE_POSITION.POS_Y, 0.0f, 0.0f, iTween.LoopType.none, iTween.EaseType.linear );
	}
	
	
	public	void	startRotation() {
		// 提督
		if( m_legendScheduleData.manager_flg == 0 ) {
			
			UserData	user = GameStateManager.UserData.Value;
			
			PcFootballerData	captin = PcFootballerDataManager.Get( m_legendScheduleData.captain_id );
			
			if( captin != null && user != null ) {
				var	uniform = ( captin.position_id == FootballerPositionType.GK )
					? m_legendScheduleData.keeper_uniform
						: m_legendScheduleData.field_uniform;

				m_legendPlayer.Infomation.SetInfomation( captin.person );	// ユーザ個人情報を設定
				m_legendPlayer.Infomation.SetInfomation( uniform );

				m_legendPlayer.Generate();
				m_legendPlayer.PlayAnimation( PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer );
				m_legendPlayerLabel.Text	= string.Format( LegendTextDataManager.Change( "LEGEND_MISSION_START_NAME" ), captin.name );
			}
		}
		// 監督
		else {
			
			m_2dCaptianObject	= Instantiate( m_2dCaptianPrafab ) as GameObject;
			
			if( m_2dCaptianObject == null ) {
				Debug.LogError( "Create Miss 2d Captain" );
			}
		
			//親を設定、ポジションを修正
			m_2dCaptianObject.transform.parent		= transform;
			// Fixed local placement, scale and GUI-Dialog layer for the 2D captain under this
			// object.
			m_2dCaptianObject.transform.localPosition	= new Vector3( -21.0f, -20.0f, -145.0f );
			m_2dCaptianObject.transform.localScale		= new Vector3( 430.0f, 600.0f, 1.0f );
				
			//レイヤーを変更
			m_2dCaptianObject.layer		= LayerMask.NameToLayer( "GUI-Dialog" );

			m_legendPlayerLabel.Text	= string.Format( LegendTextDataManager.Change( "LEGEND_MISSION_START_NAME" ), m_legendScheduleData.manager_name );
		}

		// Engine 1 turns to 120 degrees on z over 0.8 s, then engine2Rotation runs.
		m_engine1.callRotationAnim( base.gameObject, "engine2Rotation", 120.0f, EUSE_POSITION.POS_Z, 0.8f, 0.0f, iTween.LoopType.none, iTween.EaseType.linear );
	}
	
	public	void	engine2Rotation() {
		// Swaps the closed-window graphic for the open one before the side engines turn.
		m_windowClose.SetActive( false );
		m_windowOpen.SetActive( true );
		
		m_engine2Left.callRotationAnim( base.gameObject, "windowOpen", -180.0f, EUSE_POSITION.POS_Z, 0.8f, 0.0f, iTween.LoopType.none, iTween.EaseType.linear );
		m_engine2Right.callRotationAnim( 180.0f, EUSE_POSITION.POS_Z, 0.8f, 0.0f, iTween.LoopType.none, iTween.EaseType.linear );
	}
	
	public	void	engine2RotationReverse() {
		// Turns both side engines back to 0 and still chains into windowOpen.
		m_engine2Left.callRotationAnim( base.gameObject, "windowOpen", 0.0f, EUSE_POSITION.POS_Z, 0.8f, 0.0f, iTween.LoopType.none, iTween.EaseType.linear );
		m_engine2Right.callRotationAnim( 0.0f, EUSE_POSITION.POS_Z, 0.8f, 0.0f, iTween.LoopType.none, iTween.EaseType.linear );
	}
	
	public	void	windowOpen() {
		// The windows slide apart to 700 and -480 over 1 s; the top one's completion starts the
		// legend text scaling.
		m_windowTop.callPositionMoveTo( base.gameObject, "scaleingStringTexture", 700.0f, EUSE_POSITION.POS_Y, 1.0f, 0.0f, iTween.LoopType.none, iTween.EaseType.linear );
		m_windowBellow.callPositionMoveTo( -480.0f, EUSE_POSITION.POS_Y, 1.0f, 0.0f, iTween.LoopType.none, iTween.EaseType.linear );
	}
	
	public	void	scaleingStringTexture() {
		m_legendStringText.gameObject.SetActive( true );
		m_legendStringText.callScaleAnimationStartUpdate( base.gameObject, "nextMissionString", 1.25f, 2.0f, 0, iTween.EaseType.easeOutElastic );
	}
	
	public	void	nextMissionString( float	in_value	) {
		//  0.2ぐらい手前で切らないと、finishEventまで座標があわない！
		if( m_legendStringText.gameObject.transform.lossyScale.x <= 1.5f && !m_isCheck ) {
			Debug.Log("<color=lime>" + m_legendStringText.gameObject.transform.lossyScale.ToString() + "</color>");
			m_isCheck = true;
			
			m_missionStringText.gameObject.SetActive( true );
			// The mission text's scale completion calls scaleEnd, which unlocks DestroyObj.
			m_missionStringText.callScaleAnimationStart( base.gameObject, "scaleEnd", 1.25f, 2.0f, 0, iTween.EaseType.easeOutElastic );
			
			m_windowMissionMessage.SetActive( true );
		}
	}
	
	public	void	scaleEnd() {
		m_isEffectEnd	= true;

		Debug.Log("animation End");
	}

	//################################################################################
	// SendMessageMeteodは冒頭にpublicをつけないといけない。
	/// <summary>
	//// <newpara>戻り値なし。</newpara>
	//// <list type="bullet">
	//// <item>引数  : なし。</item>
	//// <item>戻り値: なし</item>
	//// </list>
	/// </summary>
	public	void	DestroyObj() {
		// The callback's schedule is looked up again from the current LegendInfo's
		// legend_schedule_id, not taken from m_legendScheduleData.
		if(	m_isEffectEnd == true ) {
			//	呼び出し元へNO.0を渡す（ 今後複数選手からの選択肢を追加する際は、この値を渡してやる ）
			if( m_callBack != null ) {
				LegendInfo	legendInfo	= GameStateManager.LegendInfo.Value;
				if( legendInfo == null ) {
					Debug.LogError( "Null Legend Info" );
				}
				LegendScheduleData	scheduleData	= LegendScheduleDataManager.GetData( legendInfo.legend_schedule_id );
				m_callBack( 0, scheduleData );
			}

			//===============================================
			//	自身を削除
			Destroy( this.gameObject );
		}
	}

}
