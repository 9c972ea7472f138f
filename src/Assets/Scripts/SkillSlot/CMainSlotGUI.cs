/*
 * Runs a slot intro screen and its effects. Start picks a schedule record from the legend info and
 * builds either a 3D captain avatar or a 2D captain object, with a name label.
 * callRouletteStartEffect starts the red effects, lamps and blue effect, starts the first of four
 * blue group path tweens, and sets m_isStartFlg so Update can start the other groups in turn.
 * effectCount, the callback named in those tweens, stops a group after enough calls.
 * CompleteHandlerMainFinish hides the effects, turns on the screen mask's input and stops the
 * football blink.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Delay and speed pair handed to each animation call; serializable so each pair can be set in the
/// inspector.
/// </summary>
[System.Serializable]
public class CAnimationSpeed
{
	public float m_delay;
	public float m_speed;
}

public class CMainSlotGUI : MonoBehaviour {

	// --------------------------------------------
	public CObjectAnimation m_cBlueEffectObj;
	public CObjectAnimation m_cBlueFrameObj;
	public CObjectAnimation m_cBlueLampObj;
	public CObjectAnimation m_cGreenLampObj;
	public CObjectAnimation m_cRedLampLeftObj;
	public CObjectAnimation m_cRedLampRightObj;

	// --------------------------------------------
	public CObjectAnimation m_cRedEffect1Obj;
	public CObjectAnimation m_cRedEffect1_WhiteObj;
	public CObjectAnimation m_cRedEffect2Obj;
	
	/// <summary>
	/// Indexed 0 to 3 throughout, like m_fBlueEffectGroup, so both need at least four entries.
	/// </summary>
	public CObjectAnimation[] m_cBlueEffectGroup;

	public SlotFade m_fade;

	public CResultSlotGUI m_cResultSlotGUI;

	// speed & delay
	public CAnimationSpeed[] m_fBlueEffectGroup;
	//-------------------------------------------
	public CAnimationSpeed m_fBlueEffect;
	public CAnimationSpeed m_fBlueEffectScale;
	public CAnimationSpeed m_fBlueFrame;

	public CAnimationSpeed m_fRedEffect1;
	public CAnimationSpeed m_fRedEffectWhite1;
	public CAnimationSpeed m_fRedEffect2;

	public CAnimationSpeed m_fRedLampLeft;
	public CAnimationSpeed m_fRedLampRight;
	public CAnimationSpeed m_cGreenLamp;
	public CAnimationSpeed m_cBlueLamp;
	// -------------------------------------------

	public Label m_captainLabel = null;
    public PlayerAvatar.AvatarController avatar_Award = null;

    // 2Dキャプテンプレハブ
    public GameObject m_2dCaptianPrafab = null;

    // 2Dキャプテンオブジェクト
    private GameObject m_2dCaptianObject = null;

    // スクリーンマスク
    public GameObject m_screenMask = null;
	// --------------------------------------------
	private bool[] m_isblueEffectGroupOn;
	private int[] m_blueEffectGroupCount;

	/// <summary>
	/// Frames between starting one blue group and the next; m_count is an sbyte, so it can only
	/// compare against values up to 127.
	/// </summary>
	public int m_maxCount = 10;

	private sbyte m_count = 0;
	private sbyte m_index = 0;

	/// <summary>
	/// Set only by callRouletteStartEffect; until then Update does nothing.
	/// </summary>
	private bool m_isStartFlg = false;
	/// <summary>
	/// Makes scaleCheck start the fade only once.
	/// </summary>
	private bool m_isFadeStart = false;
    public Animation footballAnimation;
	// --------------------------------------------


	void OnDestroy()
	{
		Debug.Log("<color=lime> SkillSlotMainGUI Destory </color>");
		m_isblueEffectGroupOn = null;
		m_blueEffectGroupCount = null;
	}
	
	void Awake()
	{
        GameStateManager.SetUseFullScreen(true);
		// 画面の調整
		CameraUtility.setupCamera();
	}

	// Use this for initialization
	void Start ()
	{
		m_isblueEffectGroupOn = new bool[4];
		m_blueEffectGroupCount = new int[4];

		for(sbyte i=0; i<4 ; i++)
		{
			m_isblueEffectGroupOn[i] = false;
			m_blueEffectGroupCount[i] = 0;
		}

        // Mask input stays off until CompleteHandlerMainFinish turns it back on.
        m_screenMask.GetComponent<LabelButton>().enabled = false;
        m_screenMask.GetComponent<BoxCollider>().enabled = false;

        LegendInfo legendInfo = GameStateManager.LegendInfo.Value;
        LegendScheduleData scheduleData = null;

        // The previous schedule wins if any of its circle results has sloat_flag 1; the loop reads
        // keys 1 through Count.
        if(legendInfo.previous_legend_schedule_id != 0 &&
            legendInfo.previous_legend_circle_result != null)
        {
            // 前回の対象スケジュールを選択
            // 報酬なし対応
            for (int i = 1; i < legendInfo.previous_legend_circle_result.Count + 1; ++i)
            {
                if (legendInfo.previous_legend_circle_result[i].sloat_flag == 1)
                {
                    scheduleData = LegendScheduleDataManager.GetData(legendInfo.previous_legend_schedule_id);
                    break;
                }
            }
        }
        
        // 前回の対象データがない場合は現在のスケジュールデータを参照
        if(scheduleData == null &&
			legendInfo.legend_schedule_id != 0)
        {
            // LegendInfoから現在のスケジュールデータを生成
            scheduleData = LegendScheduleDataManager.GetData(legendInfo.legend_schedule_id);
        }

        createAvator( scheduleData );
	}
	// Update is called once per frame
	void Update ()
	{
		if(m_isStartFlg)
		{	
			if(m_count == 0)
			{
				// The flag keeps a group's looping tween from being restarted when m_index wraps
				// back to it.
				if(!m_isblueEffectGroupOn[m_index])
				{
					m_cBlueEffectGroup[m_index].callITweenPathMoveTo(
						gameObject, 
						"effectCount", m_index,
						"BlueEffectGroupPath", 
						m_fBlueEffectGroup[m_index].m_speed,
						m_fBlueEffectGroup[m_index].m_delay,
						iTween.LoopType.loop, 
						iTween.EaseType.linear 
						);
				
					m_isblueEffectGroupOn[m_index] = true;
				}
			}

			m_count++;

			// With m_maxCount 10, the start call leaves m_count at 1. Nine Updates bring it to 10,
			// which resets it to 0 and moves to index 1, and the tenth Update starts group 1.
			// Later groups start 10 frames apart.
			if(m_count >= m_maxCount)
			{
				m_count = 0;
				m_index++;
				if (m_index >= 4) m_index = 0;
			}
		}
	}


	// -------------------------
	public void callRouletteStartEffect()
	{
		// Names CompleteHandler on this object as the callback, passing gameObject as its target.
		m_cRedEffect1Obj.callAlphaAndColorAnimationStart(
			gameObject, "CompleteHandler",
			EUSE_COLOR.ALPHA,
			m_fRedEffect1.m_speed,
			m_fRedEffect1.m_delay
			);
		
		m_cRedEffect2Obj.callAlphaAnimationStart(
				1.0f,
				m_fRedEffect2.m_speed,
				m_fRedEffect2.m_delay
				);

		m_cRedLampLeftObj.callAlphaAnimationStart(
				1.0f,
				m_fRedLampLeft.m_speed,
				m_fRedLampLeft.m_delay
				);

		m_cRedLampRightObj.callAlphaAnimationStart(
				1.0f,
				m_fRedLampRight.m_speed,
				m_fRedLampRight.m_delay
				);

		m_cGreenLampObj.callAlphaAnimationStart(
				1.0f,
				m_cGreenLamp.m_speed,
				m_cGreenLamp.m_delay
				);

		m_cBlueLampObj.callAlphaAnimationStart(
				1.0f,
				m_cBlueLamp.m_speed,
				m_cBlueLamp.m_delay
				);

		// ----------------------
		m_cBlueFrameObj.callAlphaAndColorAnimationStart(
				EUSE_COLOR.ALPHA,
				m_fBlueFrame.m_speed,
				m_fBlueFrame.m_delay
				);

		// ----------------------
		m_cBlueEffectObj.callAlphaAndColorAnimationStart(
				EUSE_COLOR.ALPHA,
				m_fBlueEffect.m_speed,
				m_fBlueEffect.m_delay
				);

		m_cBlueEffectObj.callScaleAnimationStart(
				gameObject,
				8.0f,
				m_fBlueEffectScale.m_speed,
				m_fBlueEffectScale.m_delay
				);
		// ---------------------

		m_isStartFlg = true;

		// Counting from 1 here makes the first gap match the trace at m_maxCount; group 0 starts
		// at once rather than in Update.
		m_count++;
		m_cBlueEffectGroup[m_index].callITweenPathMoveTo(
			gameObject, 
			"effectCount", m_index,
			"BlueEffectGroupPath", 
			m_fBlueEffectGroup[m_index].m_speed,
			m_fBlueEffectGroup[m_index].m_delay,
			iTween.LoopType.loop, 
			iTween.EaseType.linear 
			);

		m_isblueEffectGroupOn[m_index] = true;

        StartCoroutine("BlinkFootball");
	}

	// アニメーション完了 -----------------------------
	private void CompleteHandler()
	{
		Debug.Log("<color=lime>" + gameObject.name + "</color>");
		
		// Fades red effect 1 toward a half grey with zero alpha while the white overlay fades in.
		m_cRedEffect1Obj.callAlphaAndColorAnimationStart(
			new Color(0.5f, 0.5f, 0.5f, 0.0f),
			EUSE_COLOR.ALPHA,
			m_fRedEffect1.m_speed,
			m_fRedEffect1.m_delay
			);

		m_cRedEffect1_WhiteObj.callAlphaAndColorAnimationStart(
			Color.white,
			EUSE_COLOR.ALPHA,
			m_fRedEffectWhite1.m_speed,
			m_fRedEffectWhite1.m_delay
			);
	}
	/// <summary>
	/// Public end step: clears lamp and effect alpha, resets the fade material and hides the blue
	/// effect and all four groups.
	/// </summary>
	public void CompleteHandlerMainFinish()
	{
		m_cResultSlotGUI.callOnMaskActive();
		
		m_cBlueLampObj.resetColor(EUSE_COLOR.ALPHA, 0.0f, string.Empty);
		m_cGreenLampObj.resetColor(EUSE_COLOR.ALPHA, 0.0f, string.Empty);
		m_cRedLampLeftObj.resetColor(EUSE_COLOR.ALPHA, 0.0f, string.Empty);
		m_cRedLampRightObj.resetColor(EUSE_COLOR.ALPHA, 0.0f, string.Empty);

		iTween.Stop(m_cBlueEffectObj.gameObject);
		m_cBlueEffectObj.resetColor(EUSE_COLOR.ALPHA, 0.0f, string.Empty);
		m_fade.materialReset();
	
		m_cBlueEffectObj.gameObject.SetActive(false);

		for(sbyte i=0; i<4 ; i++)
		{
			m_cBlueEffectGroup[i].gameObject.SetActive(false);
		}

        m_screenMask.GetComponent<LabelButton>().enabled = true;
        m_screenMask.GetComponent<BoxCollider>().enabled = true;

        StopCoroutine("BlinkFootball");
        // BlinkFootball keeps raising the speed, so it is put back to 1 and the clip rewound;
        // Sample applies the frame at time 0 before Stop.
        footballAnimation["Blink"].speed = 1.0f;
        footballAnimation["Blink"].time = 0.0f;
        footballAnimation.Sample();
        footballAnimation.Stop();
	}
	// ------------------------------------------------

	private void scaleCheck(float in_value)
	{
		// The scale animation targets 8.0, so the fade starts partway at 3.5 and clears and stops
		// all four blue groups.
		if(m_cBlueEffectObj.transform.localScale.x >= 3.5f)
		{
			if(!m_isFadeStart)
			{
				m_isFadeStart = true;

				m_fade.callFadeStart(gameObject);

				for(sbyte i=0; i<4 ; i++)
				{
					m_cBlueEffectGroup[i].resetColor(EUSE_COLOR.ALPHA, 0.0f, string.Empty);
					iTween.Stop(m_cBlueEffectGroup[i].gameObject);
				}
			}
		}
	}
	
	private void effectCount(int in_index)
	{
		// Each call below 8 adds one; so the ninth call stops that group's tween and sets its
		// alpha to 0.
		if(m_blueEffectGroupCount[in_index] >= 8)
		{
			iTween.Stop(m_cBlueEffectGroup[in_index].gameObject);
			m_cBlueEffectGroup[in_index].resetColor(EUSE_COLOR.ALPHA, 0.0f, string.Empty);
		}
		else
		{
			m_blueEffectGroupCount[in_index]++;
		}
	}

	// キャプテンアバターの生成
    private void createAvator( LegendScheduleData in_scheduleData )
    {
        // No schedule means no label text and no avatar.
        if(in_scheduleData == null)
        {
            Debug.LogWarning( "Non Schedule Data" );
            return;
        }
    
		// manager_flg 0 builds the 3D footballer avatar from captain_id; any other value builds
		// the 2D captain from the prefab.
		if( in_scheduleData.manager_flg == 0 )
		{
	        // Charama 取得.
	        PcFootballerData charaParam = PcFootballerDataManager.Get(in_scheduleData.captain_id);
	
	        // 選手タイプに応じてユニフォームを変更します
	        UniformAvatarInfomation uniformInfom
	            = (charaParam.position_id == FootballerPositionType.GK) ? 
	            in_scheduleData.keeper_uniform : in_scheduleData.field_uniform;

	        m_captainLabel.Text = string.Format(LegendTextDataManager.Change("C_LEGEND_SKILLSLOT_NAME"), charaParam.name);

	        avatar_Award.Infomation.SetInfomation(charaParam.person);
	        avatar_Award.Infomation.SetInfomation(uniformInfom);
	        avatar_Award.Generate();

	        avatar_Award.PlayAnimation(PlayerAvatar.AnimationId.C_Select);
		}
		else
		{
            // 2Dキャプテン生成
            m_2dCaptianObject = Instantiate(m_2dCaptianPrafab) as GameObject;

            if (m_2dCaptianObject == null)
            {
                Debug.LogError("Create Miss 2d Captain");
            }

            // The label uses the same text key as the 3D path, filled with manager_name.
            m_captainLabel.Text = string.Format(LegendTextDataManager.Change("C_LEGEND_SKILLSLOT_NAME"), in_scheduleData.manager_name);
            m_2dCaptianObject.transform.parent = this.transform;
            // Local offsets under this transform; the y works out to -10.
            m_2dCaptianObject.transform.localPosition = new Vector3(-419.0f, -157.0f + 147.0f, -130.0f);
            m_2dCaptianObject.transform.localScale = new Vector3(278.0f, 388.0f, 1.0f);
            // Places the 2D captain on the layer named GUI-Standard.
            m_2dCaptianObject.layer = LayerMask.NameToLayer("GUI-Standard");

		}
	}
    

    /// <summary>
    /// Plays Blink, then after each wait of fixedDeltaTime raises its speed by 0.2 times
    /// fixedDeltaTime, capped at 20. With fixedDeltaTime 0.02 that adds 0.004 per step, so going
    /// from 1 to 20 takes 4750 steps. The loop runs until CompleteHandlerMainFinish stops the
    /// coroutine.
    /// </summary>
    private IEnumerator BlinkFootball()
    {
        footballAnimation.Play("Blink");
        while (Application.isPlaying)
        {
            yield return new WaitForSeconds(Time.fixedDeltaTime);
            footballAnimation["Blink"].speed = Mathf.Min(footballAnimation["Blink"].speed + 0.2f * Time.fixedDeltaTime, 20.0f);
        } 
    }
}
