/*
 * Sets up a cut scene built on CutScene in three steps that Start runs one after another: choose
 * defenders, choose attackers, then load commentary strings. Each step yields once, so Start waits
 * for it before moving on. After that, the success label is reset and Positioning runs. Role
 * fields and the existing-player arrays are filled only when isDebug is false.
 */
using System;
using System.Collections;
using UnityEngine;

public class CtoL_PostPlay : CutScene
{

    // Use this for initialization
    private IEnumerator Start()
    {
        // Each StartCoroutine is awaited to its end, and each step yields once, so Positioning
        // runs a few frames after Start begins.
        yield return base.StartCoroutine(this.SelectDefenders());
        yield return base.StartCoroutine(this.SelectAttackers());
        yield return base.StartCoroutine(this.SetDialogues());
        this.degreesOfSuccess.label.text = "0";
        this.Positioning(false);
        yield break;
    }

    private IEnumerator SelectDefenders()
    {
        if (!isDebug)
        {
            // Index order is fixed: the three opponent roles, then the post-play opponent taken
            // from theResult, then the two picked defenders.
            this.existingDefenders = new GameObject[6];
            this.existingDefenders[0] = this.initiatorOpponent;
            this.existingDefenders[1] = this.lastPasserOpponent;
            this.existingDefenders[2] = this.shooterOpponent;
            this.otherDefenderA = this.theResult.anotherPostPlayerOpponent;
            this.existingDefenders[3] = this.otherDefenderA;
            // When SelectDefender returns null, the slot is filled with a random defender, so no
            // slot is left null by this path.
            this.otherDefenderB = this.SelectDefender(13);
            if ((UnityEngine.Object)this.otherDefenderB == (UnityEngine.Object)null)
            {
                this.otherDefenderB = this.SelectRandomDefender();
            }
            this.existingDefenders[4] = this.otherDefenderB;
            this.otherDefenderC = this.SelectDefender(9);
            if ((UnityEngine.Object)this.otherDefenderC == (UnityEngine.Object)null)
            {
                this.otherDefenderC = this.SelectRandomDefender();
            }
            this.existingDefenders[5] = this.otherDefenderC;
            this.otherAttackerC = this.SelectDefender(9);
            if ((UnityEngine.Object)this.otherAttackerC == (UnityEngine.Object)null)
            {
                this.otherAttackerC = this.SelectRandomDefender();
            }
        }
        yield return true;
    }
    private IEnumerator SelectAttackers()
    {
        if (!isDebug)
        {
            // Holds the three known attacker roles plus the two picked here. otherAttackerC is
            // filled in SelectDefenders and is not part of this array.
            this.existingAttackers = new GameObject[5];
            this.existingAttackers[0] = this.initiator;
            this.existingAttackers[1] = this.lastPasser;
            this.existingAttackers[2] = this.shooter;
            this.otherAttackerA = this.SelectAttacker(1);
            if ((UnityEngine.Object)this.otherAttackerA == (UnityEngine.Object)null)
            {
                this.otherAttackerA = this.SelectRandomAttacker();
            }
            this.existingAttackers[3] = this.otherAttackerA;
            this.otherAttackerB = this.SelectAttacker(0);
            if ((UnityEngine.Object)this.otherAttackerB == (UnityEngine.Object)null)
            {
                this.otherAttackerB = this.SelectRandomAttacker();
            }
            this.existingAttackers[4] = this.otherAttackerB;
        }
        yield return true;
    }
    private IEnumerator SetDialogues()
    {
        // The indices are not contiguous: keys 1 to 7 fill slots 0 to 6, keys 8 and 9 go to slots
        // 9 and 10, and the foul text goes to slot 8. Slot 7 is not written, and commentaryTexts
        // must hold at least 11 entries or these writes throw.
        this.commentaryTexts[0] = TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_LR_1");
        this.commentaryTexts[1] = TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_LR_2");
        this.commentaryTexts[2] = TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_LR_3");
        this.commentaryTexts[3] = TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_LR_4");
        this.commentaryTexts[4] = TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_LR_5");
        this.commentaryTexts[5] = TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_LR_6");
        this.commentaryTexts[6] = TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_LR_7");
        this.commentaryTexts[9] = TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_LR_8");
        this.commentaryTexts[10] = TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_LR_9");
        this.commentaryTexts[8] = TextDataManager.Change("C_GAME_DIALOGUE_FAULED");
        yield return true;
    }
}
