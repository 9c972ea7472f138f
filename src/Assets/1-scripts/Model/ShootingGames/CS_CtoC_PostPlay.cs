/*
 * Sets up a post-play cut scene. Start runs defender selection, attacker selection and commentary
 * setup in that order, then shows index 2 of degreesOfSuccess and calls Positioning. Outside debug
 * mode, each side gets a four-slot array: the last passer and the shooter (or their opponents),
 * then two extra picks. Every extra pick on both sides is requested with argument 20, and a random
 * choice is used when a request returns null.
 */
using System.Collections;
using UnityEngine;

public class CS_CtoC_PostPlay : CutScene{

	IEnumerator Start(){
		yield return StartCoroutine (SelectDefenders());
		yield return StartCoroutine (SelectAttackers());
		
		yield return StartCoroutine (SetDialogues());
		
		degreesOfSuccess.label.text = theResult.degreesOfSuccess[2].ToString();
		
		Positioning (false);
	}
	
	IEnumerator SelectDefenders(){
	
	
		if (!isDebug) {
		
			// The initiator's opponent is left out, so the four slots hold the last passer's
			// opponent, the shooter's opponent, A and B.
			existingDefenders = new GameObject[4];
		
		
			
			existingDefenders[0]=lastPasserOpponent;
			existingDefenders[1]=shooterOpponent;
			
		
			// The same argument 20 is passed in all three calls. Each result is checked for null
			// on its own.
			otherDefenderA = SelectDefender(20);
			
			if(otherDefenderA==null){otherDefenderA=SelectRandomDefender();}
			
			existingDefenders[2]=otherDefenderA;
			
			
			otherDefenderB = SelectDefender(20);
			
			if(otherDefenderB==null){otherDefenderB=SelectRandomDefender();}
			
			existingDefenders[3]=otherDefenderB;
			
		
			
			otherDefenderC = SelectDefender(20);
			
			// otherDefenderC is held only in its field, because slots 0 to 3 are already filled.
			if(otherDefenderC==null){otherDefenderC=SelectRandomDefender();}
			
			
			
			
			
		}
		
		yield return true;			
	}
	
	IEnumerator SelectAttackers(){
		
		if (!isDebug) {
			
			// Four slots are used, and the initiator is left out here as well.
			existingAttackers = new GameObject[4];
		
		
			
			existingAttackers[0]=lastPasser;
			existingAttackers[1]=shooter;
			
			otherAttackerA = SelectAttacker(20);
			
			if(otherAttackerA==null){otherAttackerA=SelectRandomAttacker();}
			
			existingAttackers[2]=otherAttackerA;
			
			otherAttackerB = SelectAttacker(20);
			
			
			if(otherAttackerB==null){otherAttackerB=SelectRandomAttacker();}
			existingAttackers[3]=otherAttackerB;
			
			otherAttackerC = SelectAttacker(20);
			
			// otherAttackerC is not stored in existingAttackers.
			if(otherAttackerC==null){otherAttackerC=SelectRandomAttacker();}
			
			
			
		}
		
		yield return true;			
	}
	
	IEnumerator SetDialogues(){
	
		// Slot 0 is not written in this scene. The first line set is slot 2, followed by slots 3,
		// 5, 6, 9 and 10.
		commentaryTexts[2]=TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_1");
		
		commentaryTexts[3]=TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_2");
		
		commentaryTexts[5]=TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_3");
		commentaryTexts[6]=TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_4");
		
		commentaryTexts[9]=TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_5");
		commentaryTexts[10]=TextDataManager.Change("C_GAME_DIALOGUE_POSTPLAY_6");
		yield return true;
	}
}
