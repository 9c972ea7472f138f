/*
 * Sets up a short-pass cut scene. Start fills the extra defender and attacker slots, then the
 * commentary lines, then resets the success label to "0" and positions the players, in that order.
 * Each extra slot calls SelectDefender or SelectAttacker with a fixed number and falls back to a
 * random pick when the call returns null. Both existing arrays hold five entries: the three main
 * roles plus the first two extras. The third extra of each side is assigned but not stored. In
 * debug mode the slots are left as they are.
 */
using System.Collections;
using PlayerAvatar;
using UnityEngine;


public class LtoL_ShortPass : CutScene {
  private IEnumerator Start() {
    yield return StartCoroutine(SelectDefenders());
    yield return StartCoroutine(SelectAttackers());
    yield return StartCoroutine(SetDialogues());
    
    degreesOfSuccess.label.text = "0";
    
    Positioning(false);
  }

  private IEnumerator SelectDefenders() {
    if (!isDebug) {
      existingDefenders = new GameObject[5];
      existingDefenders[0] = initiatorOpponent;
      existingDefenders[1] = lastPasserOpponent;
      existingDefenders[2] = shooterOpponent;

      otherDefenderA = SelectDefender(10);

      if (null == otherDefenderA) {
          otherDefenderA = SelectRandomDefender();
      }

      existingDefenders[3] = otherDefenderA;

      otherDefenderB = SelectDefender(13);

      if (null == otherDefenderB) {
          otherDefenderB = SelectRandomDefender();
      }

      existingDefenders[4] = otherDefenderB;

      otherDefenderC = SelectDefender(9);
      
      if (null == otherDefenderC) {
          otherDefenderC = SelectRandomDefender();
      }
    }

    yield return true;
  }

  private IEnumerator SelectAttackers() {
    if (!isDebug) {
      existingAttackers = new GameObject[5];
      existingAttackers[0] = initiator;
      existingAttackers[1] = lastPasser;
      existingAttackers[2] = shooter;

      otherAttackerA = SelectAttacker(1);

      if (null == otherAttackerA) {
          otherAttackerA = SelectRandomAttacker();
      }

      existingAttackers[3] = otherAttackerA;

      otherAttackerB = SelectAttacker(0);
      
      if (null == otherAttackerB) {
        otherAttackerB = SelectRandomAttacker();
      }
      
      existingAttackers[4] = otherAttackerB;
      
      otherAttackerC = SelectAttacker(2);

      if (null == otherAttackerC) {
          otherAttackerC = SelectRandomAttacker();
      }
    }

    yield return true;
  }

  /// <summary>
  /// Stores a localized line in each commentary slot, indexed by its Face value, through
  /// TextDataManager.Change. The third other defender gets a separate key outside the numbered
  /// sequence.
  /// </summary>
  private IEnumerator SetDialogues() {
    commentaryTexts[(int) Face.INITIATOR] = TextDataManager.Change("C_GAME_DIALOGUE_SHORTPASS_1");
    commentaryTexts[(int) Face.LAST_PASSER] = TextDataManager.Change("C_GAME_DIALOGUE_SHORTPASS_2");
    commentaryTexts[(int) Face.LAST_PASSER_OPPONENT] = TextDataManager.Change("C_GAME_DIALOGUE_SHORTPASS_3");
    commentaryTexts[(int) Face.SHOOTER] = TextDataManager.Change("C_GAME_DIALOGUE_SHORTPASS_4");
    commentaryTexts[(int) Face.SHOOTER_OPPONENT] = TextDataManager.Change("C_GAME_DIALOGUE_SHORTPASS_5");
    commentaryTexts[(int) Face.OTHER_ATTACKER_A] = TextDataManager.Change("C_GAME_DIALOGUE_SHORTPASS_6");
    commentaryTexts[(int) Face.OTHER_DEFENDER_A] = TextDataManager.Change("C_GAME_DIALOGUE_SHORTPASS_7");
    commentaryTexts[(int) Face.OTHER_DEFENDER_B] = TextDataManager.Change("C_GAME_DIALOGUE_SHORTPASS_8");
    commentaryTexts[(int) Face.OTHER_DEFENDER_C] = TextDataManager.Change("C_GAME_DIALOGUE_FAULED");

    yield return true;
  }
}
