/*
 * Destroys its object at start by team, half and reverse flag. Unreversed, it keeps the object in
 * exactly the cases where GameObjectSuicide_2ndAndNonRev destroys it, and isRevrese switches to
 * that script's own rule.
 */
using UnityEngine;

public class GameObjectSuicide_complicateSwitchCam : MonoBehaviour {
	public bool isRevrese;

	void  Start() {
		CutScene cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
		
		if (isRevrese == false) {
			if (cutScene.team == cutScene.opposingTeam) {
				if (cutScene.is2ndHalf == cutScene.theResult.reverseFlag) {
					Destroy(gameObject);
				}
			} else {
				if (cutScene.is2ndHalf != cutScene.theResult.reverseFlag) {
					Destroy(gameObject);
				}
			}
		} else {
			if (cutScene.team == cutScene.opposingTeam) {
				if (cutScene.is2ndHalf != cutScene.theResult.reverseFlag) {
					Destroy(gameObject);
				}
			} else {
				if (cutScene.is2ndHalf == cutScene.theResult.reverseFlag) {
					Destroy(gameObject);
				}
			}
		}
	}
}
