/*
 * Sets up the cut-in shot cut scene in the same order as the other cut scenes: rosters, then
 * dialogue, then the success label and Positioning. Side back A and defender B come straight from
 * the stored result rather than from a search. The success label is fixed at "0".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CS_LtoC_CutInShot : CutScene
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
			
			// A and B are copied from theResult with no null fallback, so a null there stays null
			// in the array.
			otherDefenderA = theResult.sideBackInCutInShotScene;
			existingDefenders[3] = otherDefenderA;
			
			otherDefenderB = theResult.defenderBinCutScene;
			existingDefenders[4] = otherDefenderB;
			
			// C uses the result's defender if one is set. Otherwise it uses SelectDefender with 10
			// or 11, chosen by reverseFlag. C is kept only in otherDefenderC, not in the five-slot
			// array.
			if(theResult.defenderCinCutScene != null)otherDefenderC = theResult.defenderCinCutScene;
			else if(!reverseFlag)otherDefenderC = SelectDefender(10);
			else otherDefenderC = SelectDefender(11);
			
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
			
			otherAttackerA = SelectAttacker(1);
			if(otherAttackerA == null) otherAttackerA = SelectRandomAttacker();
			existingAttackers[3] = otherAttackerA;
			
			otherAttackerB = SelectAttacker(0);
			if(otherAttackerB == null) otherAttackerB = SelectRandomAttacker();
			existingAttackers[4] = otherAttackerB;
			
			// Like defender C, attacker C is held only in its field. The array holds the
			// initiator, last passer, shooter, A and B.
			otherAttackerC = SelectAttacker(2);
			if(otherAttackerC == null) otherAttackerC = SelectRandomAttacker();
		}
		
		yield return true;

	}
	
	IEnumerator SetDialogues()
	{
	
		// Slot 0 takes the _L or _R text according to reverseFlag. Slots 1, 7 and 8 are not set
		// here.
		if(!reverseFlag) commentaryTexts[0] = TextDataManager.Change("C_GAME_DIALOGUE_CUTIN_SHOT_1_L"); 
		else commentaryTexts[0] = TextDataManager.Change("C_GAME_DIALOGUE_CUTIN_SHOT_1_R"); 
		
		
		commentaryTexts[2] = TextDataManager.Change("C_GAME_DIALOGUE_CUTIN_SHOT_2");
		commentaryTexts[3] = TextDataManager.Change("C_GAME_DIALOGUE_CUTIN_SHOT_3"); 
		commentaryTexts[4] = TextDataManager.Change("C_GAME_DIALOGUE_CUTIN_SHOT_4"); 
		commentaryTexts[5] = TextDataManager.Change("C_GAME_DIALOGUE_CUTIN_SHOT_5"); 
		commentaryTexts[6] = TextDataManager.Change("C_GAME_DIALOGUE_CUTIN_SHOT_6"); 
		
		commentaryTexts[9] = TextDataManager.Change("C_GAME_DIALOGUE_CUTIN_SHOT_7"); 
		commentaryTexts[10] = TextDataManager.Change("C_GAME_DIALOGUE_CUTIN_SHOT_8"); 
		
		yield return true;
	}
	
}
