/*
 * Sets up the goal cut scene: it settles who the shooter is and casts the attacking side around
 * them. It then takes the keeper from the team that team refers to, runs Positioning and writes
 * both cut-scene scores to the labels.
 */
using UnityEngine;
using System.Collections;

public class Goal : CutScene {
	public Label playerTeamScore;
	public Label opposingTeamScore;
	public Label shootPlayerName;

	new IEnumerator Start () {
		// Later checks override earlier ones: a PK shooter is replaced by the second free kicker
		// if that kicker shot, and both give way to the last passer when the CutInShot skill was
		// used.
		if (shooter_PK != null) {
			shooter = shooter_PK;
		}
		
		if (secondFreeKickersShot == true) {
			shooter = secondFreeKicker;
		}
		
		if (theResult.lastPasserUsedSkill == Player.SkillID.CutInShot) {
			shooter = lastPasser;
		}
		
		yield return StartCoroutine (SelectMembers ());
		
		if (isDebug == false) {
			// theKeeper is taken from opposingTeam when team is that team, else from playerTeam.
			if (team == opposingTeam) {
				theKeeper = opposingTeam.goalKeeper;
			} else {
				theKeeper = playerTeam.goalKeeper;
			}
		}
		
		Positioning (false);
		playerTeamScore.Text = GameResult.playerTeamScoreInCutScenes.ToString();
		opposingTeamScore.Text = GameResult.opposingTeamScoreInCutScenes.ToString();
	}
	
	IEnumerator SelectDefenders () {
		if (isDebug == false) {
			existingDefenders = new GameObject[5];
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
		}
		yield return true;
	}
	
	/// <summary>
	/// Fills six attacker slots with the shooter first; the name label reads shooter.name, so
	/// shooter must be set here.
	/// </summary>
	IEnumerator SelectMembers () {
		if (isDebug == false) {
			existingAttackers = new GameObject[6];
			existingAttackers[0] = shooter;
			shootPlayerName.text = string.Format("{0}", shooter.name);
			// The last passer and initiator fill slots 1 and 2 only when present and not the
			// shooter; otherwise SelectAttacker picks one, with SelectRandomAttacker used when it
			// returns null.
			if (lastPasser != null && lastPasser != shooter) {
				otherAttackerA = lastPasser;
			} else {
				otherAttackerA = SelectAttacker(3);
				if (otherAttackerA == null)
					otherAttackerA = SelectRandomAttacker ();
			}
			existingAttackers[1] = otherAttackerA;
			if (initiator != null && initiator != shooter) {
				otherAttackerB = initiator;
			} else {
				otherAttackerB = SelectAttacker(20);
				if (otherAttackerB == null)
					otherAttackerB = SelectRandomAttacker ();
			}
			existingAttackers[2] = otherAttackerB;
			otherAttackerC = SelectAttacker(20);
			if (otherAttackerC == null)
				otherAttackerC = SelectRandomAttacker ();
			existingAttackers[3] = otherAttackerC;
			otherDefenderA = SelectAttacker(13);
			if (otherDefenderA == null)
				otherDefenderA = SelectRandomAttacker ();
			existingAttackers[4] = otherDefenderA;
			otherDefenderB = SelectAttacker(13);
			if (otherDefenderB == null)
				otherDefenderB = SelectRandomAttacker ();
			existingAttackers[5] = otherDefenderB;
			otherDefenderC = SelectAttacker(13);
			if (otherDefenderC == null)
				otherDefenderC = SelectRandomAttacker ();
		}
		yield return true;
	}
}
