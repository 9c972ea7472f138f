/*
 * Sets up a counter-attack cut scene. Unity runs this Start as a coroutine and waits for each step
 * in turn: choose defenders, choose attackers, load commentary, show one success figure, then call
 * Positioning. Each choice calls SelectDefender or SelectAttacker with a fixed argument. When that
 * returns null, a random pick takes its place.
 */
using System.Collections;
using UnityEngine;

public class CS_CtoC_Counter : CutScene {
	
	IEnumerator Start(){
		yield return StartCoroutine (SelectDefenders());
		yield return StartCoroutine (SelectAttackers());
		
		yield return StartCoroutine (SetDialogues());
		
		// This scene shows index 3 of degreesOfSuccess.
		degreesOfSuccess.label.text = theResult.degreesOfSuccess[3].ToString();
		
		Positioning (false);
			
	}

	IEnumerator SelectDefenders(){
		
		// This scene does not allocate existingDefenders, so the inherited array must already have
		// at least two slots. Slot 0 is written even in debug mode; slot 1 is filled only outside
		// it.
		existingDefenders[0]=shooterOpponent;
		
		if (!isDebug) {
			
			otherDefenderA = SelectDefender(10);
			
			if(otherDefenderA==null){otherDefenderA=SelectRandomDefender();}
			existingDefenders[1]=otherDefenderA;
			
			otherDefenderB = SelectDefender(11);
			if(otherDefenderB==null){otherDefenderB=SelectRandomDefender();}
			
		}
		
		yield return true;			
	}
	
	IEnumerator SelectAttackers(){
		
		existingAttackers[0]=shooter;
		
		if (!isDebug) {
		
			otherAttackerA = SelectAttacker(1);
			
			if(otherAttackerA==null){otherAttackerA=SelectRandomAttacker();}
			existingAttackers[1]=otherAttackerA;
			
			otherAttackerB = SelectAttacker(0);
			if(otherAttackerB==null){otherAttackerB=SelectRandomAttacker();}
		}
		yield return true;			
	}
	
	IEnumerator SetDialogues(){
	
		// Only slots 0, 4, 5, 6 and 9 are filled here, and the other commentary slots keep their
		// current values.
		commentaryTexts[0]=TextDataManager.Change("C_GAME_DIALOGUE_COUNTER_1");
		
		commentaryTexts[5]=TextDataManager.Change("C_GAME_DIALOGUE_COUNTER_2");
		commentaryTexts[6]=TextDataManager.Change("C_GAME_DIALOGUE_COUNTER_3");
		
		
		commentaryTexts[9]=TextDataManager.Change("C_GAME_DIALOGUE_COUNTER_4");
		
		commentaryTexts[4]=TextDataManager.Change("C_GAME_DIALOGUE_COUNTER_5");
		
		yield return true;
	}
}
