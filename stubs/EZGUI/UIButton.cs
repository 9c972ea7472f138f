// Stand-in for EZ GUI's UIButton: a button with its text, its control state and what a tap does. Tap() is what a
// finger does (the Player's "click"): unless the control is switched off, it calls the value-changed delegate, then
// the method named methodToInvoke on scriptWithMethodToInvoke. A control its scene set to answer a drag instead (a
// lever) does that when the finger, put down on it (where the camera that draws it shows it), moves. Nothing is drawn.
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]	// as EZ GUI's controls, it is touched through a collider
[RequireComponent(typeof(MeshRenderer))]	// and, a sprite, has the renderer that would draw it
public class UIButton : AutoSpriteBase, IUIObject
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED
	}

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = string.Empty;
	public bool invokeOnDrag;

	protected CONTROL_STATE m_ctrlState;
	bool m_controlIsEnabled = true;
	string m_text = string.Empty;
	Action<IUIObject> m_changeDelegate;

	public object Data { get; set; }

	public virtual string Text
	{
		get { return m_text; }
		set { m_text = value; }
	}

	public bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set
		{
			m_controlIsEnabled = value;
			SetControlState(value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED);
		}
	}

	public virtual void SetControlState(CONTROL_STATE s)
	{
		m_ctrlState = s;
	}

	public void SetValueChangedDelegate(Action<IUIObject> del)
	{
		m_changeDelegate = del;
	}

	public virtual void Tap()
	{
		if (!invokeOnDrag)
			InvokeMethod();
	}

	void InvokeMethod()
	{
		if (!m_controlIsEnabled || !enabled || !gameObject.activeInHierarchy)
			return;
		if (m_changeDelegate != null)
			m_changeDelegate(this);
		EZInvoke.Call(scriptWithMethodToInvoke, methodToInvoke);
	}

	bool m_pressed;
	void LateUpdate()
	{
		if (!invokeOnDrag)
			return;
		if (Input.GetMouseButtonDown(0))
		{
			Camera camera = Finger.CameraOf(gameObject);
			m_pressed = camera != null && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) && hit.collider.gameObject == gameObject;
		}
		else if (m_pressed && Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
		{
			m_pressed = false;
			InvokeMethod();
		}
		else if (!Input.GetMouseButton(0))
			m_pressed = false;
	}
}
