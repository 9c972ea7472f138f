/*
 * Copies a player object's name into the Label on the same GameObject.
 */
using UnityEngine;

public class PlayerNameLabel : MonoBehaviour {

	private Label nameLabel;
	public string playerName;

	public void UpdatePlayerName(GameObject player){
		nameLabel = GetComponent<Label> ();
		nameLabel.Text = player.name;	
	}
}
