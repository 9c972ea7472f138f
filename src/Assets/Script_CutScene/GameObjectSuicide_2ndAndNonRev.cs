/*
 * Destroys its object at start unless the half fits the reverse flag: for the opposing team it
 * survives when is2ndHalf equals reverseFlag, otherwise when they differ.
 */
using UnityEngine;

public class GameObjectSuicide_2ndAndNonRev : MonoBehaviour {
	public bool secondAndNonRevToLive;

	void Start () {
		CutScene cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;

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
