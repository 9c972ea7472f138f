/*
 * Plays the reveal effect of a result slot. On start it hides the skill text, green frame and
 * touch prompt and sets the mask to half-transparent white. callOnMaskActive then shows them and
 * starts chained fades through CObjectAnimation. Tweens call back into this object by method name,
 * which is how callNextObj, callNextObj0 to callNextObj2 and yellowLampFinish are reached.
 */
using UnityEngine;

public class CResultSlotGUI : MonoBehaviour
{
	public GameObject m_maskObj;

	public CObjectAnimation m_skillStringObj;

	public CObjectAnimation m_greenFrameObj;

	public CObjectAnimation m_preseTouchStringObj;

	public CObjectAnimation m_yellowLampObj;

	public CObjectAnimation[] m_greenLampGroupObj;

	public CAnimationSpeed m_cSkillString;

	public CAnimationSpeed m_cPreseTouchString;

	public CAnimationSpeed m_cYellowLamp;

	public CAnimationSpeed[] m_cGreenLampGroup;

	public string m_nickName = string.Empty;

	public bool IsActive = true;

	private void Start()
	{
		m_skillStringObj.gameObject.SetActive(false);
		m_greenFrameObj.gameObject.SetActive(false);
		m_preseTouchStringObj.gameObject.SetActive(false);
		m_maskObj.renderer.material.color = new Color(1f, 1f, 1f, 0.5f);
	}

	private void Update()
	{
		// Releasing K runs the same reveal sequence that outside callers start with
		// callOnMaskActive.
		if (Input.GetKeyUp(KeyCode.K))
		{
			callOnMaskActive();
		}
	}

	public void setNicName(string in_nickName)
	{
		m_nickName = in_nickName;
	}

	public void callOnMaskActive()
	{
		m_maskObj.SetActive(true);
		m_skillStringObj.gameObject.SetActive(true);
		m_greenFrameObj.gameObject.SetActive(true);
		m_preseTouchStringObj.gameObject.SetActive(true);
		// The callback tween lasts speed minus 0.25 seconds. With speed 1 and delay 0.5,
		// callNextObj fires at 1.25s and starts the touch prompt's looping blink.
		m_skillStringObj.callAlphaAndColorAnimationStart(base.gameObject, "callNextObj", EUSE_COLOR.ALPHA, 1f, 0.5f);
		m_yellowLampObj.callAlphaAndColorAnimationStart(EUSE_COLOR.ALPHA, 1f, 0.5f);
		m_yellowLampObj.callITweenPathMoveTo(base.gameObject, "yellowLampFinish", "YellowLampMove", 1f, 0.5f);
		m_greenFrameObj.callAlphaLoopAnimation(0.75f, iTween.LoopType.pingPong);
		// Lamp b starts fading in after b seconds, and "callNextObj" + b selects callNextObj0, 1
		// or 2 when it completes, so the array needs at least three entries.
		for (sbyte b = 0; b < 3; b = (sbyte)(b + 1))
		{
			m_greenLampGroupObj[b].callAlphaAndColorAnimationStart(base.gameObject, "callNextObj" + b, EUSE_COLOR.ALPHA, 1f, b);
		}
	}

	/// <summary>
	/// Sets the lamp's alpha to 0 and stops every iTween on its object, which ends the path move,
	/// then clears IsActive.
	/// </summary>
	private void yellowLampFinish()
	{
		m_yellowLampObj.resetColor(EUSE_COLOR.ALPHA, 0f);
		iTween.Stop(m_yellowLampObj.gameObject);
		IsActive = false;
	}

	private void callNextObj()
	{
		m_preseTouchStringObj.callAlphaLoopAnimation(0.75f, iTween.LoopType.pingPong);
	}

	private void callNextObj0()
	{
		// Only the alpha flag is set, so only the 0 alpha of this grey target is used and the lamp
		// fades back out over one second.
		m_greenLampGroupObj[0].callAlphaAndColorAnimationStart(new Color(0.5f, 0.5f, 0.5f, 0f), EUSE_COLOR.ALPHA, 1f);
	}

	private void callNextObj1()
	{
		m_greenLampGroupObj[1].callAlphaAndColorAnimationStart(new Color(0.5f, 0.5f, 0.5f, 0f), EUSE_COLOR.ALPHA, 1f);
	}

	private void callNextObj2()
	{
		m_greenLampGroupObj[2].callAlphaAndColorAnimationStart(new Color(0.5f, 0.5f, 0.5f, 0f), EUSE_COLOR.ALPHA, 1f);
	}
}
