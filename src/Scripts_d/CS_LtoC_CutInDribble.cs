/*
 * Sets up the cut-in dribble cut scene. Start runs defender selection, attacker selection and
 * dialogue setup as awaited coroutines, then shows a success figure and calls Positioning. The
 * selection steps fill the existingDefenders and existingAttackers arrays and the other-player
 * fields that the CutScene base class shares. When isDebug is set, those steps leave the arrays
 * and fields as they are.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CS_LtoC_CutInDribble : CutScene
{
	
	IEnumerator Start ()
	{
		// Each step is awaited, so the dialogue and the success label are set only after both
		// rosters exist.
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());
		
		// This scene shows index 3 of the result's degreesOfSuccess array.
		degreesOfSuccess.label.text = theResult.degreesOfSuccess[3].ToString();		
		
		Positioning(false);
	}
	
	IEnumerator SelectDefenders()
	{


		if(!isDebug)
		{
			// There are six defender slots: the opponents of the initiator, the shooter and the
			// last passer, then B, A and C. When SelectDefender returns null, the slot is filled
			// by SelectRandomDefender instead.
			existingDefenders = new GameObject[6];
			existingDefenders[0] = initiatorOpponent;
			existingDefenders[1] = shooterOpponent;
			existingDefenders[2] = lastPasserOpponent;
			
			otherDefenderB = SelectDefender(13);
			if(otherDefenderB == null) otherDefenderB = SelectRandomDefender();
			existingDefenders[3] = otherDefenderB;
			
			otherDefenderA = SelectDefender(13);
			if(otherDefenderA == null) otherDefenderA = SelectRandomDefender();
			existingDefenders[4] = otherDefenderA;
			
			otherDefenderC = SelectDefender(9);
			if(otherDefenderC == null) otherDefenderC = SelectRandomDefender();
			existingDefenders[5] = otherDefenderC;
		}
		
		yield return true;

	}
	
	
	IEnumerator SelectAttackers()
	{


		if(!isDebug)
		{
			// Only four attacker slots are used here. The initiator is not placed in them, and
			// attacker C takes the last slot.
			existingAttackers = new GameObject[4];
			existingAttackers[0] = lastPasser;
			existingAttackers[1] = shooter;		
			
			otherAttackerA = SelectAttacker(3);
			if(otherAttackerA == null) otherAttackerA = SelectRandomAttacker();
			existingAttackers[2] = otherAttackerA;
			
			otherAttackerC = SelectAttacker(0);
			if(otherAttackerC == null) otherAttackerC = SelectRandomAttacker();
			existingAttackers[3] = otherAttackerC;
		}
		
		yield return true;

	}
	
	IEnumerator SetDialogues()
	{
	
		// Slot 0 depends on the result's reverseFlag. Slots 1, 2, 4, 7 and 8 are not written by
		// this scene.
		if(theResult.reverseFlag)
			commentaryTexts[0] = TextDataManager.Change("C_GAME_DIALOGUE_CUTINDRIBBLE_1"); 
		else
			commentaryTexts[0] = TextDataManager.Change("C_GAME_DIALOGUE_CUTINDRIBBLE_2"); 
		
		
		commentaryTexts[3] = TextDataManager.Change("C_GAME_DIALOGUE_CUTINDRIBBLE_3"); 
		commentaryTexts[5] = TextDataManager.Change("C_GAME_DIALOGUE_CUTINDRIBBLE_4"); 
		commentaryTexts[6] = TextDataManager.Change("C_GAME_DIALOGUE_CUTINDRIBBLE_5"); 
		
		commentaryTexts[9] = TextDataManager.Change("C_GAME_DIALOGUE_CUTINDRIBBLE_6"); 
		commentaryTexts[10] = TextDataManager.Change("C_GAME_DIALOGUE_CUTINDRIBBLE_7"); 
		
		
		
		yield return true;
	}
	
}
