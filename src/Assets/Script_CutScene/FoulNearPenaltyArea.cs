/*
 * Sets up a foul near the penalty area: five defenders and four attackers are cast, and commentary
 * slots 0 and 8 get their lines. The first degree of success is shown, and Positioning runs only
 * after all three selection coroutines have finished.
 */
using UnityEngine;
using System.Collections;

class FoulNearPenaltyArea : CutScene {

	new IEnumerator Start () {
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());
		
		degreesOfSuccess.label.text = theResult.degreesOfSuccess [0].ToString ();
		Positioning (false);
	}

	IEnumerator SelectDefenders () {
		if (isDebug == false) {
			existingDefenders = new GameObject[5];
			existingDefenders [0] = initiatorOpponent;
			existingDefenders [1] = lastPasserOpponent;
			existingDefenders [2] = shooterOpponent;
			// Each extra defender comes from SelectDefender, falling back to SelectRandomDefender
			// when it returns null.
			otherDefenderA = SelectDefender (9);
			if (otherDefenderA == null)
				otherDefenderA = SelectRandomDefender ();
			existingDefenders [3] = otherDefenderA;
			otherDefenderB = SelectDefender (13);
			if (otherDefenderB == null)
				otherDefenderB = SelectRandomDefender ();
			existingDefenders [4] = otherDefenderB;
			// otherDefenderC is kept only in its field; the array holds five.
			otherDefenderC = SelectDefender (13);
			if (otherDefenderC == null)
				otherDefenderC = SelectRandomDefender ();
		}
		yield return true;
	}
	
	IEnumerator SelectAttackers () {
		if (isDebug == false) {
			existingAttackers = new GameObject[4];
			existingAttackers[0] = lastPasser;
			existingAttackers[1] = shooter;
			// Attackers use the same fallback through SelectRandomAttacker; otherAttackerC
			// likewise stays out of the array.
			otherAttackerA = SelectAttacker(3);
			if (otherAttackerA == null)
				otherAttackerA = SelectRandomAttacker ();
			existingAttackers[2] = otherAttackerA;
			otherAttackerB = SelectAttacker(3);
			if (otherAttackerB == null)
				otherAttackerB = SelectRandomAttacker ();
			existingAttackers[3] = otherAttackerB;
			otherAttackerC = SelectAttacker(0);
			if (otherAttackerC == null)
				otherAttackerC = SelectRandomAttacker ();
		}
		yield return true;
	}

	IEnumerator SetDialogues () {
		commentaryTexts[0] = TextDataManager.Change("C_GAME_DIALOGUE_FOUL_NEAR_1");
		
		commentaryTexts [8] = TextDataManager.Change ("C_GAME_DIALOGUE_FOUL_NEAR_2");
		
		yield return true;
	}
}
