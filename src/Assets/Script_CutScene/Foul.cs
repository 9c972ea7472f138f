/*
 * Sets up a foul cut scene: two opponents plus the last passer and shooter are cast, commentary
 * slots 0 and 8 get the foul lines, and the first degree of success is shown before Positioning
 * places everyone.
 */
using UnityEngine;
using System.Collections;

class Foul : CutScene {

	new IEnumerator Start () {
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());
		
		degreesOfSuccess.label.text = theResult.degreesOfSuccess [0].ToString ();
		Positioning (false);
	}

	IEnumerator SelectDefenders () {
		// In debug mode the arrays are left as they are.
		if (isDebug == false) {
			existingDefenders = new GameObject[2];
			existingDefenders[0] = lastPasserOpponent;
			existingDefenders[1] = shooterOpponent;			
		}
		yield return true;
	}
	
	IEnumerator SelectAttackers () {
		if (isDebug == false) {
			existingAttackers = new GameObject[2];
			existingAttackers[0] = lastPasser;
			existingAttackers[1] = shooter;
		}
		yield return true;
	}

	IEnumerator SetDialogues () {
		commentaryTexts[0] = TextDataManager.Change("C_GAME_DIALOGUE_FOUL_1");
		
		commentaryTexts [8] = TextDataManager.Change ("C_GAME_DIALOGUE_FOUL_2");
		
		yield return true;
	}
}
