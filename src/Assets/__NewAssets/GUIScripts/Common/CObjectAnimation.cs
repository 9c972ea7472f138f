/*
 * Wraps iTween calls for one PackedSprite: colour fades, alpha loops, path and position moves,
 * rotations and scales. Colour work goes through the cached m_tmpColor, where the per-channel
 * onupdate handlers write their value and colorUpDate pushes the whole colour to the sprite, so
 * tweens on different channels can run at once. Overloads that take a GameObject and a method name
 * hand both to iTween as the completion or update target, which is how callers chain steps by
 * name. Channel and axis choices arrive as bit flags (EUSE_COLOR, EUSE_POSITION) tested with &.
 */
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;

public class CObjectAnimation : MonoBehaviour
{
	public PackedSprite m_animationObj;

	/// <summary>
	/// Working colour shared by the channel tweens. The colour tweens start from these cached
	/// channels rather than from the sprite's live colour, so a colour set elsewhere is not seen
	/// until resetColor or Start re-reads it.
	/// </summary>
	private Color m_tmpColor = Color.black;

	private void Start()
	{
		// Seeds the cache from the sprite, so the first colour tween begins at the sprite's
		// starting colour.
		m_tmpColor = m_animationObj.Color;
	}

	private void Update()
	{
	}

	/// <summary>
	/// Copies only the flagged channels of in_colorValue onto the sprite's current colour. For
	/// example, RED | ALPHA with (0.2, 0.3, 0.4, 0.5) keeps the sprite's green and blue and sets r
	/// to 0.2 and a to 0.5.
	/// </summary>
	public void resetColor(EUSE_COLOR in_eChangeColor, Color in_colorValue)
	{
		// Re-reading the live colour here also brings the cache back in line with changes made
		// outside this component.
		m_tmpColor = m_animationObj.Color;
		if ((in_eChangeColor & EUSE_COLOR.RED) > (EUSE_COLOR)0)
		{
			m_tmpColor.r = in_colorValue.r;
		}
		if ((in_eChangeColor & EUSE_COLOR.GRREN) > (EUSE_COLOR)0)
		{
			m_tmpColor.g = in_colorValue.g;
		}
		if ((in_eChangeColor & EUSE_COLOR.BLUE) > (EUSE_COLOR)0)
		{
			m_tmpColor.b = in_colorValue.b;
		}
		if ((in_eChangeColor & EUSE_COLOR.ALPHA) > (EUSE_COLOR)0)
		{
			m_tmpColor.a = in_colorValue.a;
		}
		m_animationObj.Color = m_tmpColor;
	}

	/// <summary>
	/// Uses the same channel mask as the Color overload but writes one value to every flagged
	/// channel; temp only appears in the log line.
	/// </summary>
	public void resetColor(EUSE_COLOR in_eChangeColor, float in_value, string temp = "")
	{
		Debug.Log("<color=red>resetColor" + in_eChangeColor + ", " + in_value + ", temp : " + temp + "</color>");
		m_tmpColor = m_animationObj.Color;
		if ((in_eChangeColor & EUSE_COLOR.RED) > (EUSE_COLOR)0)
		{
			m_tmpColor.r = in_value;
		}
		if ((in_eChangeColor & EUSE_COLOR.GRREN) > (EUSE_COLOR)0)
		{
			m_tmpColor.g = in_value;
		}
		if ((in_eChangeColor & EUSE_COLOR.BLUE) > (EUSE_COLOR)0)
		{
			m_tmpColor.b = in_value;
		}
		if ((in_eChangeColor & EUSE_COLOR.ALPHA) > (EUSE_COLOR)0)
		{
			m_tmpColor.a = in_value;
		}
		m_animationObj.Color = m_tmpColor;
	}

	/// <summary>
	/// Fades alpha from 0 to 1 through colorChangeValue. That handler writes a fixed mid-grey with
	/// the tweened alpha straight to the sprite and leaves m_tmpColor unchanged.
	/// </summary>
	public void callAlphaAnimationStart(float in_value, float in_speed, float in_delay = 0f)
	{
		iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", 0, "to", 1f, "time", in_speed, "delay", in_delay, "onupdate", "colorChangeValue"));
	}

	private void colorChangeValue(float in_value)
	{
		m_animationObj.Color = new Color(0.5f, 0.5f, 0.5f, in_value);
	}

	/// <summary>
	/// Starts one ValueTo per flagged channel, each from its cached value to 1, all with the same
	/// time and delay. RED | ALPHA therefore runs two tweens side by side.
	/// </summary>
	public void callAlphaAndColorAnimationStart(EUSE_COLOR in_eChangeColor, float in_speed, float in_delay = 0f)
	{
		if ((in_eChangeColor & EUSE_COLOR.RED) > (EUSE_COLOR)0)
		{
			iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", m_tmpColor.r, "to", 1, "time", in_speed, "delay", in_delay, "onupdate", "colorRedChangeValue"));
		}
		if ((in_eChangeColor & EUSE_COLOR.GRREN) > (EUSE_COLOR)0)
		{
			iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", m_tmpColor.g, "to", 1, "time", in_speed, "delay", in_delay, "onupdate", "colorGreenChangeValue"));
		}
		if ((in_eChangeColor & EUSE_COLOR.BLUE) > (EUSE_COLOR)0)
		{
			iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", m_tmpColor.b, "to", 1, "time", in_speed, "delay", in_delay, "onupdate", "colorBlueChangeValue"));
		}
		if ((in_eChangeColor & EUSE_COLOR.ALPHA) > (EUSE_COLOR)0)
		{
			iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", m_tmpColor.a, "to", 1, "time", in_speed, "delay", in_delay, "onupdate", "colorAlphaChangeValue"));
		}
	}

	/// <summary>
	/// Runs the same channel tweens plus a separate timer tween whose only job is the callback. Its
	/// time is in_speed - 0.25, so with speed 1 and delay 0.5, in_onComplete reaches in_targetObj
	/// at 1.25s, a quarter second before the channels reach 1.
	/// </summary>
	public void callAlphaAndColorAnimationStart(GameObject in_targetObj, string in_onComplete, EUSE_COLOR in_eChangeColor, float in_speed, float in_delay = 0f)
	{
		if ((in_eChangeColor & EUSE_COLOR.RED) > (EUSE_COLOR)0)
		{
			iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", m_tmpColor.r, "to", 1, "time", in_speed, "delay", in_delay, "onupdate", "colorRedChangeValue"));
		}
		if ((in_eChangeColor & EUSE_COLOR.GRREN) > (EUSE_COLOR)0)
		{
			iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", m_tmpColor.g, "to", 1, "time", in_speed, "delay", in_delay, "onupdate", "colorGreenChangeValue"));
		}
		if ((in_eChangeColor & EUSE_COLOR.BLUE) > (EUSE_COLOR)0)
		{
			iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", m_tmpColor.b, "to", 1, "time", in_speed, "delay", in_delay, "onupdate", "colorBlueChangeValue"));
		}
		if ((in_eChangeColor & EUSE_COLOR.ALPHA) > (EUSE_COLOR)0)
		{
			iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", m_tmpColor.a, "to", 1, "time", in_speed, "delay", in_delay, "onupdate", "colorAlphaChangeValue"));
		}
		iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", 0, "to", 1, "time", in_speed - 0.25f, "delay", in_delay, "onupdate", "tmpFunction", "oncomplete", in_onComplete, "oncompletetarget", in_targetObj.gameObject));
	}

	/// <summary>
	/// Empty onupdate receiver for the timer tween above.
	/// </summary>
	private void tmpFunction(float in_value)
	{
	}

	/// <summary>
	/// Tweens each flagged channel from its cached value to the matching channel of in_newColor and
	/// ignores unflagged channels. With (0.5, 0.5, 0.5, 0) and ALPHA, only alpha fades to 0.
	/// </summary>
	public void callAlphaAndColorAnimationStart(Color in_newColor, EUSE_COLOR in_eChangeColor, float in_speed, float in_delay = 0f)
	{
		if ((in_eChangeColor & EUSE_COLOR.RED) > (EUSE_COLOR)0)
		{
			iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", m_tmpColor.r, "to", in_newColor.r, "time", in_speed, "delay", in_delay, "onupdate", "colorRedChangeValue"));
		}
		if ((in_eChangeColor & EUSE_COLOR.GRREN) > (EUSE_COLOR)0)
		{
			iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", m_tmpColor.g, "to", in_newColor.g, "time", in_speed, "delay", in_delay, "onupdate", "colorGreenChangeValue"));
		}
		if ((in_eChangeColor & EUSE_COLOR.BLUE) > (EUSE_COLOR)0)
		{
			iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", m_tmpColor.b, "to", in_newColor.b, "time", in_speed, "delay", in_delay, "onupdate", "colorBlueChangeValue"));
		}
		if ((in_eChangeColor & EUSE_COLOR.ALPHA) > (EUSE_COLOR)0)
		{
			iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", m_tmpColor.a, "to", in_newColor.a, "time", in_speed, "delay", in_delay, "onupdate", "colorAlphaChangeValue"));
		}
	}

	/// <summary>
	/// Its timer tween runs the full in_speed, so in_onComplete is sent when the channel tweens
	/// end, not before.
	/// </summary>
	public void callAlphaAndColorAnimationStart(GameObject in_targetObj, string in_onComplete, Color in_newColor, EUSE_COLOR in_eChangeColor, float in_speed, float in_delay = 0f)
	{
		if ((in_eChangeColor & EUSE_COLOR.RED) > (EUSE_COLOR)0)
		{
			iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", m_tmpColor.r, "to", in_newColor.r, "time", in_speed, "delay", in_delay, "onupdate", "colorRedChangeValue"));
		}
		if ((in_eChangeColor & EUSE_COLOR.GRREN) > (EUSE_COLOR)0)
		{
			iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", m_tmpColor.g, "to", in_newColor.g, "time", in_speed, "delay", in_delay, "onupdate", "colorGreenChangeValue"));
		}
		if ((in_eChangeColor & EUSE_COLOR.BLUE) > (EUSE_COLOR)0)
		{
			iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", m_tmpColor.b, "to", in_newColor.b, "time", in_speed, "delay", in_delay, "onupdate", "colorBlueChangeValue"));
		}
		if ((in_eChangeColor & EUSE_COLOR.ALPHA) > (EUSE_COLOR)0)
		{
			iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", m_tmpColor.a, "to", in_newColor.a, "time", in_speed, "delay", in_delay, "onupdate", "colorAlphaChangeValue"));
		}
		iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", 0, "to", 1, "time", in_speed, "delay", in_delay, "oncomplete", in_onComplete, "oncompletetarget", in_targetObj.gameObject));
	}

	/// <summary>
	/// Loops alpha from 0 to 1 with easeOutCirc; with pingPong it fades back down each cycle. It
	/// always starts at 0 rather than the cached alpha and keeps running until iTween.Stop is
	/// called on the sprite's object.
	/// </summary>
	public void callAlphaLoopAnimation(float in_speed, iTween.LoopType in_loopType)
	{
		iTween.ValueTo(m_animationObj.gameObject, iTween.Hash("from", 0, "to", 1, "time", in_speed, "onupdate", "colorAlphaChangeValue", "looptype", in_loopType, "easetype", iTween.EaseType.easeOutCirc));
	}

	/// <summary>
	/// iTween sends onupdate to the tweened object when no onupdatetarget is given, so these
	/// handlers run only when this component sits on m_animationObj's GameObject.
	/// </summary>
	private void colorRedChangeValue(float in_value)
	{
		m_tmpColor.r = in_value;
		colorUpDate();
	}

	private void colorBlueChangeValue(float in_value)
	{
		m_tmpColor.b = in_value;
		colorUpDate();
	}

	private void colorGreenChangeValue(float in_value)
	{
		m_tmpColor.g = in_value;
		colorUpDate();
	}

	private void colorAlphaChangeValue(float in_value)
	{
		m_tmpColor.a = in_value;
		colorUpDate();
	}

	/// <summary>
	/// The single point where the cache reaches the sprite. Pushing the whole colour after each
	/// channel write merges channel tweens that run at the same time.
	/// </summary>
	private void colorUpDate()
	{
		m_animationObj.Color = m_tmpColor;
	}

	/// <summary>
	/// Moves the sprite along the iTweenPath registered under in_pathName at a linear pace, looping
	/// by default, and names in_onComplete on in_targetObj as the completion callback.
	/// </summary>
	public void callITweenPathMoveTo(GameObject in_targetObj, string in_onComplete, string in_pathName, float in_speed, float in_delay, [Optional][DefaultParameterValue(iTween.LoopType.loop)] iTween.LoopType in_loopType, [Optional][DefaultParameterValue(iTween.EaseType.linear)] iTween.EaseType in_eEaseType)
	{
		iTween.MoveTo(m_animationObj.gameObject, iTween.Hash("path", iTweenPath.GetPath(in_pathName), "time", in_speed, "delay", in_delay, "easetype", iTween.EaseType.linear, "looptype", in_loopType, "oncomplete", in_onComplete, "oncompletetarget", in_targetObj));
	}

	/// <summary>
	/// Also passes in_param as oncompleteparams, so the callback method receives that int.
	/// </summary>
	public void callITweenPathMoveTo(GameObject in_targetObj, string in_onComplete, int in_param, string in_pathName, float in_speed, float in_delay, [Optional][DefaultParameterValue(iTween.LoopType.loop)] iTween.LoopType in_loopType, [Optional][DefaultParameterValue(iTween.EaseType.linear)] iTween.EaseType in_eEaseType)
	{
		iTween.MoveTo(m_animationObj.gameObject, iTween.Hash("path", iTweenPath.GetPath(in_pathName), "time", in_speed, "delay", in_delay, "easetype", iTween.EaseType.linear, "looptype", in_loopType, "oncomplete", in_onComplete, "oncompletetarget", in_targetObj, "oncompleteparams", in_param));
	}

	/// <summary>
	/// Path move with no callback.
	/// </summary>
	public void callITweenPathMoveTo(string in_pathName, float in_speed, float in_delay, [Optional][DefaultParameterValue(iTween.LoopType.loop)] iTween.LoopType in_loopType)
	{
		iTween.MoveTo(m_animationObj.gameObject, iTween.Hash("path", iTweenPath.GetPath(in_pathName), "time", in_speed, "delay", in_delay, "easetype", iTween.EaseType.linear, "looptype", in_loopType));
	}

	/// <summary>
	/// Animates a single position axis to in_pos. When several flags are set, X is chosen over Y
	/// and Y over Z, so X | Z moves only along X; NONE returns before any tween starts.
	/// </summary>
	public void callPositionMoveTo(float in_pos, EUSE_POSITION in_ePosition, float in_speed, float in_delay, [Optional][DefaultParameterValue(iTween.LoopType.none)] iTween.LoopType in_eLoopType, [Optional][DefaultParameterValue(iTween.EaseType.linear)] iTween.EaseType in_eEaseType)
	{
		if (in_ePosition == EUSE_POSITION.NONE)
		{
			return;
		}
		Hashtable hashtable = new Hashtable();
		if ((in_ePosition & EUSE_POSITION.X) > (EUSE_POSITION)0)
		{
			hashtable.Add("x", in_pos);
		}
		else if ((in_ePosition & EUSE_POSITION.Y) > (EUSE_POSITION)0)
		{
			hashtable.Add("Y", in_pos);
		}
		else
		{
			// Reached only when neither X nor Y is flagged. If Z is not flagged either, the call
			// logs an error and starts no tween.
			if ((in_ePosition & EUSE_POSITION.Z) <= (EUSE_POSITION)0)
			{
				Debug.LogError("table Only one count does not enter!!");
				return;
			}
			hashtable.Add("z", in_pos);
		}
		if (hashtable.Count != 1)
		{
			Debug.LogError("table Only one count does not enter!!");
			return;
		}
		hashtable.Add("time", in_speed);
		hashtable.Add("delay", in_delay);
		hashtable.Add("looptype", in_eLoopType);
		hashtable.Add("easetype", in_eEaseType);
		iTween.MoveTo(m_animationObj.gameObject, hashtable);
		hashtable.Clear();
		hashtable = null;
	}

	/// <summary>
	/// Single-axis move as above, with in_onCompleteFuncName sent to in_targetObj when it
	/// completes.
	/// </summary>
	public void callPositionMoveTo(GameObject in_targetObj, string in_onCompleteFuncName, float in_pos, EUSE_POSITION in_ePosition, float in_speed, float in_delay, [Optional][DefaultParameterValue(iTween.LoopType.none)] iTween.LoopType in_eLoopType, [Optional][DefaultParameterValue(iTween.EaseType.linear)] iTween.EaseType in_eEaseType)
	{
		if (in_ePosition == EUSE_POSITION.NONE)
		{
			return;
		}
		Hashtable hashtable = new Hashtable();
		if ((in_ePosition & EUSE_POSITION.X) > (EUSE_POSITION)0)
		{
			hashtable.Add("x", in_pos);
		}
		else if ((in_ePosition & EUSE_POSITION.Y) > (EUSE_POSITION)0)
		{
			hashtable.Add("Y", in_pos);
		}
		else
		{
			if ((in_ePosition & EUSE_POSITION.Z) <= (EUSE_POSITION)0)
			{
				Debug.LogError("table Only one count does not enter!!");
				return;
			}
			hashtable.Add("z", in_pos);
		}
		if (hashtable.Count != 1)
		{
			Debug.LogError("table Only one count does not enter!!");
			return;
		}
		hashtable.Add("time", in_speed);
		hashtable.Add("delay", in_delay);
		hashtable.Add("looptype", in_eLoopType);
		hashtable.Add("oncomplete", in_onCompleteFuncName);
		hashtable.Add("oncompletetarget", in_targetObj);
		hashtable.Add("easetype", in_eEaseType);
		iTween.MoveTo(m_animationObj.gameObject, hashtable);
		hashtable.Clear();
		hashtable = null;
	}

	/// <summary>
	/// Every flagged axis takes its own component of in_vecPos. For example, X | Y with (1, 2, 3)
	/// adds an x entry of 1 and a Y entry of 2 and leaves z out.
	/// </summary>
	public void callPositionMoveTo(Vector3 in_vecPos, EUSE_POSITION in_ePosition, float in_speed, float in_delay, [Optional][DefaultParameterValue(iTween.LoopType.none)] iTween.LoopType in_eLoopType, [Optional][DefaultParameterValue(iTween.EaseType.linear)] iTween.EaseType in_eEaseType)
	{
		if (in_ePosition == EUSE_POSITION.NONE)
		{
			return;
		}
		Hashtable hashtable = new Hashtable();
		if ((in_ePosition & EUSE_POSITION.X) > (EUSE_POSITION)0)
		{
			hashtable.Add("x", in_vecPos.x);
		}
		if ((in_ePosition & EUSE_POSITION.Y) > (EUSE_POSITION)0)
		{
			hashtable.Add("Y", in_vecPos.y);
		}
		if ((in_ePosition & EUSE_POSITION.Z) > (EUSE_POSITION)0)
		{
			hashtable.Add("z", in_vecPos.z);
		}
		hashtable.Add("time", in_speed);
		hashtable.Add("delay", in_delay);
		hashtable.Add("looptype", in_eLoopType);
		hashtable.Add("easetype", in_eEaseType);
		iTween.MoveTo(m_animationObj.gameObject, hashtable);
		hashtable.Clear();
		hashtable = null;
	}

	/// <summary>
	/// Multi-axis move as above, with the completion callback sent to in_targetObj.
	/// </summary>
	public void callPositionMoveTo(GameObject in_targetObj, string in_onCompleteFuncName, Vector3 in_vecPos, EUSE_POSITION in_ePosition, float in_speed, float in_delay, [Optional][DefaultParameterValue(iTween.LoopType.none)] iTween.LoopType in_eLoopType, [Optional][DefaultParameterValue(iTween.EaseType.linear)] iTween.EaseType in_eEaseType)
	{
		if (in_ePosition == EUSE_POSITION.NONE)
		{
			return;
		}
		Hashtable hashtable = new Hashtable();
		if ((in_ePosition & EUSE_POSITION.X) > (EUSE_POSITION)0)
		{
			hashtable.Add("x", in_vecPos.x);
		}
		if ((in_ePosition & EUSE_POSITION.Y) > (EUSE_POSITION)0)
		{
			hashtable.Add("Y", in_vecPos.y);
		}
		if ((in_ePosition & EUSE_POSITION.Z) > (EUSE_POSITION)0)
		{
			hashtable.Add("z", in_vecPos.z);
		}
		hashtable.Add("time", in_speed);
		hashtable.Add("delay", in_delay);
		hashtable.Add("looptype", in_eLoopType);
		hashtable.Add("oncomplete", in_onCompleteFuncName);
		hashtable.Add("oncompletetarget", in_targetObj);
		hashtable.Add("easetype", in_eEaseType);
		iTween.MoveTo(m_animationObj.gameObject, hashtable);
		hashtable.Clear();
		hashtable = null;
	}

	/// <summary>
	/// Scales x and y to the same in_minOrMaxSize with easeInCirc; z is not in the hash.
	/// </summary>
	public void callScaleAnimationStart(float in_minOrMaxSize, float in_speed, float in_delay = 0f)
	{
		iTween.ScaleTo(m_animationObj.gameObject, iTween.Hash("x", in_minOrMaxSize, "y", in_minOrMaxSize, "time", in_speed, "delay", in_delay, "easetype", iTween.EaseType.easeInCirc));
	}

	/// <summary>
	/// Also sends scaleCheck to in_targetObj on each update. Its argument is the sprite's x scale
	/// read once at call time, not the live value.
	/// </summary>
	public void callScaleAnimationStart(GameObject in_targetObj, float in_minOrMaxSize, float in_speed, float in_delay = 0f)
	{
		iTween.ScaleTo(m_animationObj.gameObject, iTween.Hash("x", in_minOrMaxSize, "y", in_minOrMaxSize, "time", in_speed, "delay", in_delay, "easetype", iTween.EaseType.easeInCirc, "onupdate", "scaleCheck", "onupdateparams", m_animationObj.transform.localScale.x, "onupdatetarget", in_targetObj));
	}

	/// <summary>
	/// Uniform x and y scale with easing chosen by the caller and a completion callback on
	/// in_targetObj.
	/// </summary>
	public void callScaleAnimationStart(GameObject in_targetObj, string in_onCompleteFuncName, float in_minOrMaxSize, float in_speed, [Optional][DefaultParameterValue(0f)] float in_delay, [Optional][DefaultParameterValue(iTween.EaseType.easeInCirc)] iTween.EaseType in_eEaseType)
	{
		iTween.ScaleTo(m_animationObj.gameObject, iTween.Hash("x", in_minOrMaxSize, "y", in_minOrMaxSize, "time", in_speed, "delay", in_delay, "easetype", in_eEaseType, "oncomplete", in_onCompleteFuncName, "oncompletetarget", in_targetObj));
	}

	/// <summary>
	/// Like the scaleCheck overload, but the caller names the update method; its argument is again
	/// the x scale at call time.
	/// </summary>
	public void callScaleAnimationStartUpdate(GameObject in_targetObj, string in_onUpdateFuncName, float in_minOrMaxSize, float in_speed, float in_delay, [Optional][DefaultParameterValue(iTween.EaseType.easeInCirc)] iTween.EaseType in_eEaseType)
	{
		iTween.ScaleTo(m_animationObj.gameObject, iTween.Hash("x", in_minOrMaxSize, "y", in_minOrMaxSize, "time", in_speed, "delay", in_delay, "easetype", in_eEaseType, "onupdate", in_onUpdateFuncName, "onupdateparams", m_animationObj.transform.localScale.x, "onupdatetarget", in_targetObj));
	}

	/// <summary>
	/// Rotation counterpart of the single-axis move: the same X over Y over Z choice, with in_rot
	/// as the RotateTo target angle.
	/// </summary>
	public void callRotationAnim(float in_rot, EUSE_POSITION in_ePosition, float in_speed, float in_delay, [Optional][DefaultParameterValue(iTween.LoopType.none)] iTween.LoopType in_eLoopType, [Optional][DefaultParameterValue(iTween.EaseType.linear)] iTween.EaseType in_eEaseType)
	{
		if (in_ePosition == EUSE_POSITION.NONE)
		{
			return;
		}
		Hashtable hashtable = new Hashtable();
		if ((in_ePosition & EUSE_POSITION.X) > (EUSE_POSITION)0)
		{
			hashtable.Add("x", in_rot);
		}
		else if ((in_ePosition & EUSE_POSITION.Y) > (EUSE_POSITION)0)
		{
			hashtable.Add("Y", in_rot);
		}
		else
		{
			if ((in_ePosition & EUSE_POSITION.Z) <= (EUSE_POSITION)0)
			{
				Debug.LogError("table Only one count does not enter!!");
				return;
			}
			hashtable.Add("z", in_rot);
		}
		if (hashtable.Count != 1)
		{
			Debug.LogError("table Only one count does not enter!!");
			return;
		}
		hashtable.Add("time", in_speed);
		hashtable.Add("delay", in_delay);
		hashtable.Add("looptype", in_eLoopType);
		hashtable.Add("easetype", in_eEaseType);
		iTween.RotateTo(m_animationObj.gameObject, hashtable);
		hashtable.Clear();
		hashtable = null;
	}

	/// <summary>
	/// Single-axis rotation with a completion callback on in_targetObj.
	/// </summary>
	public void callRotationAnim(GameObject in_targetObj, string in_onCompleteFuncName, float in_rot, EUSE_POSITION in_ePosition, float in_speed, float in_delay, [Optional][DefaultParameterValue(iTween.LoopType.none)] iTween.LoopType in_eLoopType, [Optional][DefaultParameterValue(iTween.EaseType.linear)] iTween.EaseType in_eEaseType)
	{
		if (in_ePosition == EUSE_POSITION.NONE)
		{
			return;
		}
		Hashtable hashtable = new Hashtable();
		if ((in_ePosition & EUSE_POSITION.X) > (EUSE_POSITION)0)
		{
			hashtable.Add("x", in_rot);
		}
		else if ((in_ePosition & EUSE_POSITION.Y) > (EUSE_POSITION)0)
		{
			hashtable.Add("Y", in_rot);
		}
		else
		{
			if ((in_ePosition & EUSE_POSITION.Z) <= (EUSE_POSITION)0)
			{
				Debug.LogError("table Only one count does not enter!!");
				return;
			}
			hashtable.Add("z", in_rot);
		}
		if (hashtable.Count != 1)
		{
			Debug.LogError("table Only one count does not enter!!");
			return;
		}
		hashtable.Add("time", in_speed);
		hashtable.Add("delay", in_delay);
		hashtable.Add("looptype", in_eLoopType);
		hashtable.Add("oncomplete", in_onCompleteFuncName);
		hashtable.Add("oncompletetarget", in_targetObj);
		hashtable.Add("easetype", in_eEaseType);
		iTween.RotateTo(m_animationObj.gameObject, hashtable);
		hashtable.Clear();
		hashtable = null;
	}

	/// <summary>
	/// Multi-axis rotation that takes each flagged component of in_vecRot.
	/// </summary>
	public void callRotationAnim(Vector3 in_vecRot, EUSE_POSITION in_ePosition, float in_speed, float in_delay, [Optional][DefaultParameterValue(iTween.LoopType.none)] iTween.LoopType in_eLoopType, [Optional][DefaultParameterValue(iTween.EaseType.linear)] iTween.EaseType in_eEaseType)
	{
		if (in_ePosition == EUSE_POSITION.NONE)
		{
			return;
		}
		Hashtable hashtable = new Hashtable();
		if ((in_ePosition & EUSE_POSITION.X) > (EUSE_POSITION)0)
		{
			hashtable.Add("x", in_vecRot.x);
		}
		if ((in_ePosition & EUSE_POSITION.Y) > (EUSE_POSITION)0)
		{
			hashtable.Add("Y", in_vecRot.y);
		}
		if ((in_ePosition & EUSE_POSITION.Z) > (EUSE_POSITION)0)
		{
			hashtable.Add("z", in_vecRot.z);
		}
		hashtable.Add("time", in_speed);
		hashtable.Add("delay", in_delay);
		hashtable.Add("looptype", in_eLoopType);
		hashtable.Add("easetype", in_eEaseType);
		iTween.RotateTo(m_animationObj.gameObject, hashtable);
		hashtable.Clear();
		hashtable = null;
	}

	/// <summary>
	/// Multi-axis rotation with the completion callback sent to in_targetObj.
	/// </summary>
	public void callRotationAnim(GameObject in_targetObj, string in_onCompleteFuncName, Vector3 in_vecRot, EUSE_POSITION in_ePosition, float in_speed, float in_delay, [Optional][DefaultParameterValue(iTween.LoopType.none)] iTween.LoopType in_eLoopType, [Optional][DefaultParameterValue(iTween.EaseType.linear)] iTween.EaseType in_eEaseType)
	{
		if (in_ePosition == EUSE_POSITION.NONE)
		{
			return;
		}
		Hashtable hashtable = new Hashtable();
		if ((in_ePosition & EUSE_POSITION.X) > (EUSE_POSITION)0)
		{
			hashtable.Add("x", in_vecRot.x);
		}
		if ((in_ePosition & EUSE_POSITION.Y) > (EUSE_POSITION)0)
		{
			hashtable.Add("Y", in_vecRot.y);
		}
		if ((in_ePosition & EUSE_POSITION.Z) > (EUSE_POSITION)0)
		{
			hashtable.Add("z", in_vecRot.z);
		}
		hashtable.Add("time", in_speed);
		hashtable.Add("delay", in_delay);
		hashtable.Add("looptype", in_eLoopType);
		hashtable.Add("oncomplete", in_onCompleteFuncName);
		hashtable.Add("oncompletetarget", in_targetObj);
		hashtable.Add("easetype", in_eEaseType);
		iTween.RotateTo(m_animationObj.gameObject, hashtable);
		hashtable.Clear();
		hashtable = null;
	}
}
