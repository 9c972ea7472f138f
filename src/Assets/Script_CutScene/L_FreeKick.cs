/*
 * Sets up the free kick cut scene: six defenders and four attackers are cast, and commentary slots
 * 0, 6 and 9 get free-kick lines. The fifth degree of success is shown, and Positioning runs once
 * the selection coroutines are done.
 */
using UnityEngine;
using System.Collections;

public class L_FreeKick : CutScene {

	new IEnumerator Start () {
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());
		
		degreesOfSuccess.label.text = theResult.degreesOfSuccess [4].ToString ();
		Positioning (false);
	}
	
	/// <summary>
	/// The opponents of the initiator, last passer and shooter come first; the other defenders come
	/// from SelectDefender, with a random fallback.
	/// </summary>
	IEnumerator SelectDefenders () {
		if (isDebug == false) {
			existingDefenders = new GameObject[6];
			existingDefenders[0] = initiatorOpponent;
			existingDefenders[1] = lastPasserOpponent;
			existingDefenders[2] = shooterOpponent;
			otherDefenderA = SelectDefender(20);
			if (otherDefenderA == null)
				otherDefenderA = SelectRandomDefender ();
			existingDefenders[3] = otherDefenderA;
			otherDefenderB = SelectDefender(20);
			if (otherDefenderB == null)
				otherDefenderB = SelectRandomDefender ();
			existingDefenders[4] = otherDefenderB;
			otherDefenderC = SelectDefender(20);
			if (otherDefenderC == null)
				otherDefenderC = SelectRandomDefender ();
			existingDefenders[5] = otherDefenderC;
			otherAttackerB = SelectDefender(20);
			if (otherAttackerB == null)
				otherAttackerB = SelectRandomDefender ();
		}
		yield return true;
	}
	
	/// <summary>
	/// Unlike the foul scenes, this one casts the initiator too, so the attacker array starts with
	/// the initiator, last passer and shooter.
	/// </summary>
	IEnumerator SelectAttackers () {
		if (isDebug == false) {
			existingAttackers = new GameObject[4];
			existingAttackers[0] = initiator;
			existingAttackers[1] = lastPasser;
			existingAttackers[2] = shooter;
			otherAttackerA = SelectAttacker(20);
			if (otherAttackerA == null)
				otherAttackerA = SelectRandomAttacker ();
			existingAttackers[3] = otherAttackerA;
			// otherAttackerC is kept only in its field, outside the array.
			otherAttackerC = SelectAttacker(20);
			if (otherAttackerC == null)
				otherAttackerC = SelectRandomAttacker ();
		}
		yield return true;
	}

	IEnumerator SetDialogues () {
		commentaryTexts[0] = TextDataManager.Change("C_GAME_DIALOGUE_FREEKICK_1");
		
		commentaryTexts[6] = TextDataManager.Change("C_GAME_DIALOGUE_FREEKICK_2");
		
		commentaryTexts[9] = TextDataManager.Change("C_GAME_DIALOGUE_FREEKICK_3");
		
		yield return true;
	}
}
