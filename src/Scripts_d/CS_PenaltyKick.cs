/*
 * Sets up the penalty kick cut scene. The PK shooter replaces shooter and the PK result becomes
 * levelOfSuccess. Two commentary lines are set, and degreesOfSuccess index 4 is shown before
 * Positioning. No extra players are selected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CS_PenaltyKick : CutScene
{
	
	IEnumerator Start ()
	{
		shooter = shooter_PK;
		
		levelOfSuccess = theResult.result_PK;
		yield return StartCoroutine(SetDialogues());
		
		degreesOfSuccess.label.text = theResult.degreesOfSuccess[4].ToString();		
		
		Positioning(false);
		
		yield return true;
	}
	
	IEnumerator SetDialogues()
	{
	
		commentaryTexts[0] = TextDataManager.Change("C_GAME_DIALOGUE_PK_1"); 
		commentaryTexts[9] = TextDataManager.Change("C_GAME_DIALOGUE_PK_2"); 
		
		yield return true;
	}
	
}
