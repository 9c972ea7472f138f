/*
 * Shows one of three child objects to match a check-box state and, when clicked, moves the state
 * on and reports the box's index to a registered callback. Setting ECheckState, or Start, redraws
 * the box through defaultCheckBoxState. onClickCheckBox runs changeBoxState before the callback,
 * so the callback already sees the new state. The index it passes comes from the first character
 * of the GameObject's name.
 */
using UnityEngine;

public class CheckBoxController : MonoBehaviour {

	/// <summary>
	/// Order matters: element 0 is shown for CHECK, 1 for DISABLE and 2 for DONE, so the array
	/// needs at least three entries.
	/// </summary>
	public GameObject[] m_checkBoxList; // unCheck / CanNotCheck / Check

	public ECheckBoxState m_eCheckState;

	public delegate void _CallBack(int in_index); // in_index は suport の種類(唯一)
	public _CallBack m_callBack = null;

	#region --- Property ---
	public ECheckBoxState ECheckState {
		set {
			m_eCheckState = value;
			defaultCheckBoxState();
		}
		get {
			return m_eCheckState;
		}
	}
	#endregion// proterty

	// Use this for initialization
	void Start () {
		defaultCheckBoxState();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void setCallBack(_CallBack in_callBack) {
		m_callBack = in_callBack;
	}

	public void onClickCheckBox() {
		changeBoxState();
		if (m_callBack != null) {
			// The name must start with a digit: a name like "3Support" gives index 3, while a
			// non-digit first character makes int.Parse throw.
			m_callBack(  int.Parse(this.gameObject.name.Substring(0,1)) );
			Debug.Log("<color=lime>Click CheckBox Index = " + int.Parse(this.gameObject.name.Substring(0,1))+"</color>");
		}

	}
	
	public void defaultCheckBoxState() {
		// Each known state leaves exactly one of the three objects active; an unknown value only
		// logs an error and leaves the objects as they are.
		switch( m_eCheckState ) {
			// unCheck
			case(ECheckBoxState.CHECK):
				m_checkBoxList[0].SetActive(true);
				m_checkBoxList[1].SetActive(false);
				m_checkBoxList[2].SetActive(false);
				break;
				// checkNot
			case(ECheckBoxState.DISABLE):
				m_checkBoxList[0].SetActive(false);
				m_checkBoxList[1].SetActive(true);
				m_checkBoxList[2].SetActive(false);
				break;
			case(ECheckBoxState.DONE):
				m_checkBoxList[0].SetActive(false);
				m_checkBoxList[1].SetActive(false);
				m_checkBoxList[2].SetActive(true);
				break;
			default:
				Debug.LogError("m_eCheckState Out = MAX Or ???");
				break;
		}
	}

	private void changeBoxState() {
		// Only CHECK changes, moving to DONE; DISABLE and DONE keep their value, so clicking a
		// DONE box again leaves it DONE.
		switch( m_eCheckState ) {
				// unCheck
		case(ECheckBoxState.CHECK):
			m_eCheckState = ECheckBoxState.DONE;

			m_checkBoxList[0].SetActive(false);
			m_checkBoxList[1].SetActive(false);
			m_checkBoxList[2].SetActive(true);
			break;
			// checkNot
		case(ECheckBoxState.DISABLE):
			m_eCheckState = ECheckBoxState.DISABLE;

			m_checkBoxList[0].SetActive(false);
			m_checkBoxList[1].SetActive(true);
			m_checkBoxList[2].SetActive(false);
			break;
			// check
		case(ECheckBoxState.DONE):
			m_eCheckState = ECheckBoxState.DONE;

			m_checkBoxList[0].SetActive(false);
			m_checkBoxList[1].SetActive(false);
			m_checkBoxList[2].SetActive(true);
			break;
		default:
			Debug.LogError("m_eCheckState Out = MAX Or ???");
			break;
		}
	}

	// get set ------------------
	public ECheckBoxState getCheckState() {
		return m_eCheckState;
	}

}
