/*
 * Drives a pull lever for the skill slot. OnDrag tweens the lever button and bar up, hides the two
 * looping hint animations and plays the roulette start effect. When that tween ends,
 * CompleteHandler(false) tweens everything back down and starts the FixedUpdate counter. When the
 * return tween ends, CompleteHandler(true) starts the roulette, and once the counter reaches
 * m_finishCounter the roulette is stopped and the lever can be pulled again.
 */
using UnityEngine;

public class CLever : MonoBehaviour
{

    public Camera m_guiCamera;
    public LabelButton m_LeverButton;
    public GameObject m_BarObj;
	public SkillSlotCamera m_skillSlot;
	public CObjectAnimation m_arrowDown;
	public CObjectAnimation m_stringTextureHiku;
	public CMainSlotGUI m_mainSlotGUI;
	
	public iTween.EaseType m_easeType = iTween.EaseType.easeInOutCubic;		// イージングの種類
	/// <summary>
	/// Number of FixedUpdate ticks from the start of the return tween to stopRoulette; 150 at
	/// Unity's default 0.02 s fixed step is 3 seconds.
	/// </summary>
	public int m_finishCounter = 150;
	public float m_fLeverSpeed = 0.5f;

	private float m_defaultPosY = 198.0f;
	/// <summary>
	/// Copied into each tween's completion parameters when that tween is built, so it picks which
	/// branch of CompleteHandler runs.
	/// </summary>
	private bool m_isAnimationEnd = false;

	private int m_counter = 0;
	private bool m_start = false;
	private bool m_isLeverMoving = false;

    void Start()
    {
        m_defaultPosY = m_LeverButton.transform.position.y;

		m_arrowDown.callAlphaLoopAnimation(1.0f, iTween.LoopType.loop);
		m_stringTextureHiku.callAlphaLoopAnimation(1.0f, iTween.LoopType.loop);
    }

	void Update()
	{
	}

	void FixedUpdate()
	{
		if(m_start)
		{
			m_counter++;
			if(m_counter >= m_finishCounter)
			{
				Debug.Log("<color=red>stopRoulette</color>");
				m_skillSlot.stopRoulette();
				m_counter = 0;
				m_start = false;
			}
		}
	}

    // レバー動作完了
    public void CompleteHandler( bool in_isAnimationEnd )
    {
        Debug.Log("CompleteHandler");
		if(!in_isAnimationEnd)
		{
			// Set before the return tween's hash is built so that its completion calls back with
			// true.
			m_isAnimationEnd = true;
			
			// バーを下に
			iTween.MoveTo(m_LeverButton.gameObject, iTween.Hash(
				"y", m_defaultPosY,
				"time", m_fLeverSpeed,
				"oncomplete", "CompleteHandler",
				"oncompletetarget", gameObject,
				"onCompleteparams", m_isAnimationEnd,
				"easetype", m_easeType
				));

			// バーを下に
			iTween.MoveTo(m_BarObj, iTween.Hash(
				"x", -39,
				"y", -26,
				"time", m_fLeverSpeed,
				"easetype", m_easeType
				));
			
			// バーを縮める
			iTween.ScaleTo(m_BarObj, iTween.Hash(
				"y", 1.0f,
				"time", m_fLeverSpeed,
				"easetype", m_easeType
				));

			m_start = true;
			m_isLeverMoving = false;
		}
		else
		{
			Debug.Log("<color=yellow>animationEnd</color>");
			m_skillSlot.startRoulette();
		}
    }

	public void OnDrag()
	{
	    // Blocks a second pull while the up tween runs or while the counter is still going.
	    if (m_start || m_isLeverMoving) return;
	    m_isLeverMoving = true;
        
		Debug.Log("Drag");
		m_isAnimationEnd = false;
		
		// バーを上に
		iTween.MoveTo(m_LeverButton.gameObject, iTween.Hash(
			"y", 50,
			"time", m_fLeverSpeed,
			"oncomplete", "CompleteHandler",
			"oncompletetarget", gameObject,
			"onCompleteparams", m_isAnimationEnd,
			"easetype", m_easeType
			));

		// バーを上に
		iTween.MoveTo(m_BarObj, iTween.Hash(
			"x", -45,
			"y", -60,
			"time", m_fLeverSpeed,
			"easetype", m_easeType
			));
		
		// バーを伸ばす
		iTween.ScaleTo(m_BarObj, iTween.Hash(
			"y", 0.58f,
			"time", m_fLeverSpeed,
			"easetype", m_easeType
			));

		m_arrowDown.gameObject.SetActive(false);
		m_stringTextureHiku.gameObject.SetActive(false);

		m_mainSlotGUI.callRouletteStartEffect();
	}
}
