/*
 * Sets up the right corner kick cut scene by awaiting defender selection, attacker selection and
 * dialogue, then showing degreesOfSuccess index 2 and calling Positioning. Each extra defender and
 * attacker is requested with the same argument, 20. A null result falls back to a random pick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CS_R_CornerKick : CutScene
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
			
			otherDefenderA = SelectDefender(20);
			if(otherDefenderA == null) otherDefenderA = SelectRandomDefender();
			existingDefenders[3] = otherDefenderA;
			
			otherDefenderB = SelectDefender(20);
			if(otherDefenderB == null) otherDefenderB = SelectRandomDefender();
			existingDefenders[4] = otherDefenderB;
			
			// Defender C is chosen but kept only in otherDefenderC, outside the array.
			otherDefenderC = SelectDefender(20);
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
			
			otherAttackerA = SelectAttacker(20);
			if(otherAttackerA == null) otherAttackerA = SelectRandomAttacker();
			existingAttackers[3] = otherAttackerA;
			
			otherAttackerB = SelectAttacker(20);
			if(otherAttackerB == null) otherAttackerB = SelectRandomAttacker();
			existingAttackers[4] = otherAttackerB;
			
			// Attacker C is likewise held only in its field.
			otherAttackerC = SelectAttacker(20);
			if(otherAttackerC == null) otherAttackerC = SelectRandomAttacker();
		}
		
		yield return true;

	}
	
	IEnumerator SetDialogues()
	{
		
		// Commentary starts at slot 3, whose text depends on reverseFlag. Slots 0, 1, 2, 4, 7 and
		// 8 are left unset.
		if(!reverseFlag)commentaryTexts[3] = TextDataManager.Change("C_GAME_DIALOGUE_CORNER_1"); 
		else commentaryTexts[3] = TextDataManager.Change("C_GAME_DIALOGUE_CORNER_2"); 
		
		commentaryTexts[5] = TextDataManager.Change("C_GAME_DIALOGUE_CORNER_3"); 
			
		commentaryTexts[6] = TextDataManager.Change("C_GAME_DIALOGUE_CORNER_4"); 
		
		commentaryTexts[9] = TextDataManager.Change("C_GAME_DIALOGUE_CORNER_5"); 
		commentaryTexts[10] = TextDataManager.Change("C_GAME_DIALOGUE_CORNER_6"); 
		
		yield return true;
	}
}
