/*
 * Switches a position icon between a normal and a drag renderer, and applies one of four position
 * materials to both renderers.
 */
using UnityEngine;

public class PlayerPositionIcon : MonoBehaviour {

	public Renderer normalIcon;
	public Renderer dragIcon;
	public bool     isDrag = false;

	public Material MaterialGK;
	public Material MaterialDF;
	public Material MaterialMF;
	public Material MaterialFW;

	/// <summary>
	/// Stores the drag state and shows the matching renderer right away.
	/// </summary>
	public void SetDrag(bool _drag) {
	    isDrag  = _drag;
		Show ();
	}

	public void Show()
	{
		// Exactly one of the two renderers is enabled after this call.
		normalIcon.enabled = !isDrag;
		dragIcon.enabled   = isDrag;
	}

	public void Hide() {
		normalIcon.enabled = false;
		dragIcon.enabled   = false;
	}
	
	public void SetIcon(int _position) {
		// Codes are 1 FW, 2 MF, 3 DF and 4 GK; any other code keeps the current materials but
		// still shows the icon.
		switch (_position) {
			case 3:	// DF
				normalIcon.material = MaterialDF;
				dragIcon.material   = MaterialDF;
				break;
			case 2:	// MF
				normalIcon.material = MaterialMF;
				dragIcon.material   = MaterialMF;
		        break;
			case 1:	// FW
				normalIcon.material = MaterialFW;
				dragIcon.material   = MaterialFW;
				break;
			case 4:	// GK
				normalIcon.material = MaterialGK;
				dragIcon.material   = MaterialGK;
				break;
		}
        Show();
	}

	static public string GetIconPath(int _position, bool _drag) {
		// Uses the same codes as SetIcon and returns null for any other code.
		string iconPath = null;
		switch (_position) {
			case 3:	// DF
				if (!_drag) {
					iconPath = "GUI/Position/uiTeamPositionDefense";
				} else {
					iconPath = "GUI/Position/uiTeamPositionDefenseDrag";
				}
				break;
			case 2:	// MF
				if (!_drag) {
					iconPath = "GUI/Position/uiTeamFieldMidfielder";
				} else {
			        iconPath = "GUI/Position/uiTeamFieldMidfielderdDrag";
				}
				break;
			case 1:	// FW
				if (!_drag) {
					iconPath = "GUI/Position/uiTeamForward";
				} else {
					iconPath = "GUI/Position/uiTeamForwardDrag";
				}
				break;
			case 4:	// GK
				if (!_drag) {
					iconPath = "GUI/Position/GKButton";
				} else {
				    iconPath = "GUI/Position/uiTeamGoalKeeperDrag";
				}
				break;
		}
		return iconPath;
	}
}
