/*
 * Prepares the early cross cut scene. Awaited coroutines pick three extra defenders and three
 * extra attackers, fill the inherited roster arrays and load the commentary. After that the label
 * shows degreesOfSuccess index 2 and Positioning runs. The commentary depends on reverseFlag and
 * on the shot type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CS_LtoC_EarlyCross : CutScene
{
	
	IEnumerator Start ()
	{
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());
		
		degreesOfSuccess.label.text = theResult.degreesOfSuccess[2].ToString();		
		
		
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
			
			// Defender A uses 10, B uses 13 and C uses 9. Each null result is replaced by a random
			// defender, and C is left out of the array.
			otherDefenderA = SelectDefender(10);
			if(otherDefenderA == null) otherDefenderA = SelectRandomDefender();
			existingDefenders[3] = otherDefenderA;
			
			otherDefenderB = SelectDefender(13);
			if(otherDefenderB == null) otherDefenderB = SelectRandomDefender();
			existingDefenders[4] = otherDefenderB;
			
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
			
			// Attacker selection matches the cut-in shot scene: arguments 1, 0 and 2, with C kept
			// only in its field.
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
	
			// Slot 0 is written first and then overwritten when reverseFlag is set, which has the
			// same effect as an if/else.
			commentaryTexts[0] = TextDataManager.Change("C_GAME_DIALOGUE_EARLYCROSS_1"); 
			
			if(reverseFlag)commentaryTexts[0] = TextDataManager.Change("C_GAME_DIALOGUE_EARLYCROSS_2"); 
		
		
		commentaryTexts[3] = TextDataManager.Change("C_GAME_DIALOGUE_EARLYCROSS_3"); 
		commentaryTexts[4] = TextDataManager.Change("C_GAME_DIALOGUE_EARLYCROSS_4"); 
		commentaryTexts[5] = TextDataManager.Change("C_GAME_DIALOGUE_EARLYCROSS_5"); 
		// A direct shot uses text 9 for slot 6; any other shot type uses text 6. Slot 7 is
		// assigned last, after slot 9.
		if(shotType == FinishPattern.ShotType.DirectShot)
			commentaryTexts[6] = TextDataManager.Change("C_GAME_DIALOGUE_EARLYCROSS_9"); 
		else
			commentaryTexts[6] = TextDataManager.Change("C_GAME_DIALOGUE_EARLYCROSS_6"); 
		
		commentaryTexts[9] = TextDataManager.Change("C_GAME_DIALOGUE_EARLYCROSS_7"); 
		commentaryTexts[7] = TextDataManager.Change("C_GAME_DIALOGUE_EARLYCROSS_8"); 
		
		yield return true;
	}
}
