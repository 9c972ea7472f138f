/*
 * Sets up the close-range free-kick cut scene. Start fills the defender and attacker roles and the
 * commentary lines in that order, shows the stage-4 degree of success, calls Positioning, and then
 * places a second kicker taken from the result. Any role that SelectDefender or SelectAttacker
 * leaves null falls back to a random pick.
 */
using UnityEngine;
using System.Collections;

class ShortRange_FreeKick : CutScene
{
	public GameObject secondKicker;
	public Transform startPosSecondKicker;

	public enum WhichSide
	{
		NearSide,
		FarSide
	}

	public WhichSide side;

	IEnumerator Start ()
	{
		// The second kicker comes from the result object and is shown, moved onto the shooter
		// layer, placed at its start transform, and given a shadow after Positioning.
		secondKicker = theResult.secondFreeKicker;

		yield return StartCoroutine (SelectDefenders ());

		yield return StartCoroutine (SelectAttackers ());

		yield return StartCoroutine (SetDialogues ());

		degreesOfSuccess.label.text = theResult.degreesOfSuccess [4].ToString ();

		Positioning (false);

		secondKicker.GetComponent<FieldPlayer> ().ShowOrHide (true);
		secondKicker.GetComponent<FieldPlayer> ().ChangeLayerTo (secondKicker.transform, "(Cut Scene) Shooter");
		secondKicker.transform.position = startPosSecondKicker.position;
		secondKicker.transform.rotation = Quaternion.identity;

		PlaneShadow.setCaster (secondKicker, "Underbody");

	}

	IEnumerator SelectDefenders ()
	{
		if (!isDebug) {
			// Slots 0 to 2 hold the opponents already chosen, and slots 3 to 6 hold the four picks
			// that follow. otherAttackerC is picked the same way but is not put in the array.
			existingDefenders = new GameObject[7];
			existingDefenders [0] = initiatorOpponent;
			existingDefenders [1] = lastPasserOpponent;
			existingDefenders [2] = shooterOpponent;

			otherDefenderA = SelectDefender (20);
			if (otherDefenderA == null) {
				otherDefenderA = SelectRandomDefender ();
			}
			existingDefenders [3] = otherDefenderA;

			otherDefenderB = SelectDefender (20);
			if (otherDefenderB == null) {
				otherDefenderB = SelectRandomDefender ();
			}
			existingDefenders [4] = otherDefenderB;

			otherDefenderC = SelectDefender (20);
			if (otherDefenderC == null) {
				otherDefenderC = SelectRandomDefender ();
			}
			existingDefenders [5] = otherDefenderC;

			otherAttackerB = SelectDefender (20);
			if (otherAttackerB == null) {
				otherAttackerB = SelectRandomDefender ();
			}
			existingDefenders [6] = otherAttackerB;

			otherAttackerC = SelectDefender (20);
			if (otherAttackerC == null) {
				otherAttackerC = SelectRandomDefender ();
			}
		}

		yield return true;
	}

	IEnumerator SelectAttackers ()
	{
		if (!isDebug) {
			existingAttackers = new GameObject[3];
			existingAttackers [0] = initiator;
			existingAttackers [1] = lastPasser;
			existingAttackers [2] = shooter;

			// Attackers keep the three players already in the move, plus one extra pick.
			otherAttackerA = SelectAttacker (20);
			if (otherAttackerA == null) {
				otherAttackerA = SelectRandomAttacker ();
			}
		}

		yield return true;
	}

	IEnumerator SetDialogues ()
	{
		// Only slots 0, 2, 3, 6, 9 and 10 are filled; the other commentary slots keep whatever
		// they held before.
		commentaryTexts [0] = TextDataManager.Change ("C_GAME_DIALOGUE_SHORTRANGE_FK_1");
		commentaryTexts [2] = TextDataManager.Change ("C_GAME_DIALOGUE_SHORTRANGE_FK_2");
		commentaryTexts [3] = TextDataManager.Change ("C_GAME_DIALOGUE_SHORTRANGE_FK_3");
		commentaryTexts [6] = TextDataManager.Change ("C_GAME_DIALOGUE_SHORTRANGE_FK_4");
		commentaryTexts [10] = TextDataManager.Change ("C_GAME_DIALOGUE_SHORTRANGE_FK_5");
		commentaryTexts [9] = TextDataManager.Change ("C_GAME_DIALOGUE_SHORTRANGE_FK_6");

		yield return true;
	}
}
