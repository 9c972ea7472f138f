/*
 * Shows in this object's Label the PlayerInformationText.textData entry chosen by index.
 */
using UnityEngine;

public class PlayerParameterTextLabel : MonoBehaviour {

	private Label label;
	public  PlayerInformationText.labelIndex index;

	public void ShowTheLabel (GameObject player){
		label = GetComponent<Label> ();
		label.Text = PlayerInformationText.textData [(int)index];
	}
}
