/*
 * Sets up the side-back attack cut scene. Defenders and attackers are chosen and stored in the
 * inherited arrays, commentary is loaded, the success label is fixed at "0" and Positioning runs.
 * Defender A is the side back stored on the result, not a searched player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CS_LtoL_SideBackAttack : CutScene
{
	
	IEnumerator Start ()
	{
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());
		
		degreesOfSuccess.label.text = "0";
		
		Positioning(false);
	}
	
	IEnumerator SelectDefenders()
	{


		if(!isDebug)
		{
			existingDefenders = new GameObject[5];
			existingDefenders[0] = initiatorOpponent;
			existingDefenders[1] = lastPasserOpponent;
			existingDefenders[2] = shooterOpponent;
			
			// Taken as is from theResult; unlike the other slots, it gets no random fallback.
			otherDefenderA = theResult.sideBackInCutInShotScene;
			existingDefenders[3] = otherDefenderA;
			
			otherDefenderB = SelectDefender(13);
			if(otherDefenderB == null) otherDefenderB = SelectRandomDefender();
			existingDefenders[4] = otherDefenderB;
			
			// C is chosen the same way as B, but it is not placed in the five-slot array.
			otherDefenderC = SelectDefender(9);
			if(otherDefenderC == null) otherDefenderC = SelectRandomDefender();
		}
		
		yield return true;

	}
	
	
	IEnumerator SelectAttackers()
	{

		if(!isDebug)
		{
			existingAttackers = new GameObject[5];
			existingAttackers[0] = initiator;
			existingAttackers[1] = lastPasser;
			existingAttackers[2] = shooter;		
			
			// Attackers A, B and C use 1, 0 and 2, each with a random fallback; C stays out of the
			// array.
			otherAttackerA = SelectAttacker(1);
			if(otherAttackerA == null) otherAttackerA = SelectRandomAttacker();
			existingAttackers[3] = otherAttackerA;
			
			otherAttackerB = SelectAttacker(0);
			if(otherAttackerB == null) otherAttackerB = SelectRandomAttacker();
			existingAttackers[4] = otherAttackerB;
			
			otherAttackerC = SelectAttacker(2);
			if(otherAttackerC == null) otherAttackerC = SelectRandomAttacker();
		}
		
		yield return true;

	}
	
	IEnumerator SetDialogues()
	{
	
		
		commentaryTexts[0] = TextDataManager.Change("C_GAME_DIALOGUE_SIDEBACK_ATTACK_1"); 
		
		
		commentaryTexts[2] = TextDataManager.Change("C_GAME_DIALOGUE_SIDEBACK_ATTACK_2"); 
		commentaryTexts[3] = TextDataManager.Change("C_GAME_DIALOGUE_SIDEBACK_ATTACK_3"); 
		
			// Slot 4 defaults to the _L text and is replaced by the _R text when reverseFlag is
			// set.
			commentaryTexts[4] = TextDataManager.Change("C_GAME_DIALOGUE_SIDEBACK_ATTACK_4_L"); 
			if(reverseFlag)commentaryTexts[4] = TextDataManager.Change("C_GAME_DIALOGUE_SIDEBACK_ATTACK_4_R"); 
		
		
		commentaryTexts[5] = TextDataManager.Change("C_GAME_DIALOGUE_SIDEBACK_ATTACK_5"); 
			
		commentaryTexts[6] = TextDataManager.Change("C_GAME_DIALOGUE_SIDEBACK_ATTACK_6"); 
		
		// Slots 1, 7 and 8 are left unset by this scene.
		commentaryTexts[9] = TextDataManager.Change("C_GAME_DIALOGUE_SIDEBACK_ATTACK_7"); 
		commentaryTexts[10] = TextDataManager.Change("C_GAME_DIALOGUE_SIDEBACK_ATTACK_8"); 
		
		yield return true;
	}
}
