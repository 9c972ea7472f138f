/*
 * Sets up a dribble cut scene with the same step order as the other scenes: defenders, attackers,
 * commentary, then index 3 of degreesOfSuccess and Positioning. Outside debug mode, a new
 * five-slot defender array and a new four-slot attacker array are filled. First come the opponents
 * and players already assigned, then extra picks. An extra pick falls back to a random choice when
 * SelectDefender or SelectAttacker returns null.
 */
using System.Collections;
using UnityEngine;

public class CS_CtoC_Dribble : CutScene{

	IEnumerator Start(){
		yield return StartCoroutine (SelectDefenders());
		yield return StartCoroutine (SelectAttackers());
		
		yield return StartCoroutine (SetDialogues());
		
		degreesOfSuccess.label.text = theResult.degreesOfSuccess[3].ToString();
		
		Positioning (false);
	}
	
	IEnumerator SelectDefenders(){
	
	
		if (!isDebug) {
		
			// The order is initiator's opponent, last passer's opponent, shooter's opponent, then
			// otherDefenderA and otherDefenderB.
			existingDefenders = new GameObject[5];
		
			existingDefenders[0]=initiatorOpponent;
			existingDefenders[1]=lastPasserOpponent;
			existingDefenders[2]=shooterOpponent;
			
		
			otherDefenderA = SelectDefender(9);
			
			if(otherDefenderA==null){otherDefenderA=SelectRandomDefender();}
			
			existingDefenders[3]=otherDefenderA;
			
			
			
			otherDefenderB = SelectDefender(13);
			
			if(otherDefenderB==null){otherDefenderB=SelectRandomDefender();}
			
			existingDefenders[4]=otherDefenderB;
			
		
			
			// otherDefenderC gets the same fallback but is kept only in its own field, because all
			// five array slots are already taken.
			otherDefenderC = SelectDefender(13);
			
			if(otherDefenderC==null){otherDefenderC=SelectRandomDefender();}
			
			
			
			
			
		}
		
		yield return true;			
	}
	
	IEnumerator SelectAttackers(){
		
		if (!isDebug) {
			
			// The last passer and the shooter fill slots 0 and 1, and the picks A and B fill slots
			// 2 and 3.
			existingAttackers = new GameObject[4];
		
			existingAttackers[0]=lastPasser;
			existingAttackers[1]=shooter;
			
			otherAttackerA = SelectAttacker(3);
			
			if(otherAttackerA==null){otherAttackerA=SelectRandomAttacker();}
			
			existingAttackers[2]=otherAttackerA;
			
			// Argument 3 is passed again for B. Each call's null result is replaced on its own.
			otherAttackerB = SelectAttacker(3);
			
			
			if(otherAttackerB==null){otherAttackerB=SelectRandomAttacker();}
			existingAttackers[3]=otherAttackerB;
			
			// otherAttackerC is kept only in its field, because the four-slot array is full.
			otherAttackerC = SelectAttacker(0);
			if(otherAttackerC==null){otherAttackerC=SelectRandomAttacker();}
			
			
			
		}
		
		yield return true;			
	}
	
	IEnumerator SetDialogues(){
	
		// These are the same text keys and slots as in the cut-in dribble scene: 0, 3, 5, 6, 9 and
		// 10.
		commentaryTexts[0]=TextDataManager.Change("C_GAME_DIALOGUE_DRIBBLE_1");
		
		commentaryTexts[3]=TextDataManager.Change("C_GAME_DIALOGUE_DRIBBLE_2");
		
		commentaryTexts[5]=TextDataManager.Change("C_GAME_DIALOGUE_DRIBBLE_3");
		commentaryTexts[6]=TextDataManager.Change("C_GAME_DIALOGUE_DRIBBLE_4");
		
		commentaryTexts[9]=TextDataManager.Change("C_GAME_DIALOGUE_DRIBBLE_5");
		commentaryTexts[10]=TextDataManager.Change("C_GAME_DIALOGUE_DRIBBLE_6");
		yield return true;
	}
}
