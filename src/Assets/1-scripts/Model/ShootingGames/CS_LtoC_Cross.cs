/*
 * Sets up a cross cut scene. Start chooses defenders, then attackers, then commentary. It shows
 * index 0 of degreesOfSuccess and calls Positioning. For a direct shot, it then swaps where the
 * shooter and the extra attacker C stand, and where their two defenders stand. The attackers
 * chosen here depend on theResult, and the commentary depends on theResult, reverseFlag and
 * shotType.
 */
using System.Collections;
using UnityEngine;

public class CS_LtoC_Cross : CutScene{

	IEnumerator Start(){
		yield return StartCoroutine (SelectDefenders());
		yield return StartCoroutine (SelectAttackers());
		
		yield return StartCoroutine (SetDialogues());

		degreesOfSuccess.label.text = theResult.degreesOfSuccess[0].ToString();
		
		Positioning (false);
		
		// This check runs after Positioning, so the swap changes the positions that Positioning
		// left. For example, if the shooter is at P and otherAttackerC is at Q, the shooter ends
		// at Q and C ends at P. shooterOpponent and otherDefenderC trade places in the same way.
		if(theResult.whichTypeOfShot==FinishPattern.ShotType.DirectShot){
			Vector3 swapPos=shooter.transform.position;
		
			shooter.transform.position=otherAttackerC.transform.position;
			otherAttackerC.transform.position=swapPos;
			
			swapPos=shooterOpponent.transform.position;
			shooterOpponent.transform.position=otherDefenderC.transform.position;
			otherDefenderC.transform.position=swapPos;
			
		}	
	}
	
	
	
	IEnumerator SelectDefenders(){
	
	
		if (!isDebug) {
		
			// The opponents of the initiator, the last passer and the shooter are followed by A
			// (argument 10) and B (argument 13).
			existingDefenders = new GameObject[5];
			existingDefenders[0]=initiatorOpponent;
			existingDefenders[1]=lastPasserOpponent;
			existingDefenders[2]=shooterOpponent;
			
		
			otherDefenderA = SelectDefender(10);
			
			if(otherDefenderA==null){otherDefenderA=SelectRandomDefender();}
			
			existingDefenders[3]=otherDefenderA;
			
			
			otherDefenderB = SelectDefender(13);
			
			if(otherDefenderB==null){otherDefenderB=SelectRandomDefender();}
			
			existingDefenders[4]=otherDefenderB;
			
		
			
			// otherDefenderC (argument 9) is not in the array, but Start uses it in the
			// direct-shot swap.
			otherDefenderC = SelectDefender(9);
			
			if(otherDefenderC==null){otherDefenderC=SelectRandomDefender();}
			
			
			
			
			
		}
		
		yield return true;			
	}
	
	IEnumerator SelectAttackers(){
		
		if (!isDebug) {
			
			// Five slots hold the initiator, the last passer, the shooter, A and B. otherAttackerC
			// is kept outside the array.
			existingAttackers = new GameObject[5];
		
			existingAttackers[0]=initiator;
			existingAttackers[1]=lastPasser;
			existingAttackers[2]=shooter;
			
			otherAttackerA = SelectAttacker(1);
			
			if(otherAttackerA==null){otherAttackerA=SelectRandomAttacker();}
			
			existingAttackers[3]=otherAttackerA;
			
			otherAttackerB = SelectAttacker(0);
			if(otherAttackerB==null){otherAttackerB=SelectRandomAttacker();}
			existingAttackers[4]=otherAttackerB;
			// When theResult already names a striker on the other side, that striker becomes
			// otherAttackerC. Otherwise the code asks SelectAttacker(2), and if either source
			// gives null, a random attacker is used.
			if(theResult.anotherSideStriker==null){
				otherAttackerC = SelectAttacker(2);
			}
			else{
				otherAttackerC = theResult.anotherSideStriker;
			}
			
			if(otherAttackerC==null){otherAttackerC=SelectRandomAttacker();}
			
		}
		
		yield return true;			
	}
	
	IEnumerator SetDialogues(){
	
	
	
		// When the play was intercepted, slot 0 gets the interception line instead of the first
		// cross line.
		if (theResult.isIntercepted) {
		commentaryTexts[0]=TextDataManager.Change("C_GAME_DIALOGUE_INTERCEPTED");
		}else{
			commentaryTexts[0]=TextDataManager.Change("C_GAME_DIALOGUE_CROSS_1");
		}
		
		commentaryTexts[2]=TextDataManager.Change("C_GAME_DIALOGUE_CROSS_2");
		
		// When reverseFlag is set, this overwrites the slot 2 text written just above.
		if (reverseFlag) {
			commentaryTexts[2]=TextDataManager.Change("C_GAME_DIALOGUE_CROSS_3");
		}
		
		
		commentaryTexts[3]=TextDataManager.Change("C_GAME_DIALOGUE_CROSS_9");
		
		// This checks the shotType field, while Start checks theResult.whichTypeOfShot. A direct
		// shot puts keys 10 to 12 into slots 5 to 7; any other shot type puts keys 5, 6 and 8
		// there.
		if(shotType==FinishPattern.ShotType.DirectShot){
			commentaryTexts[5]=TextDataManager.Change("C_GAME_DIALOGUE_CROSS_10");
			commentaryTexts[6]=TextDataManager.Change("C_GAME_DIALOGUE_CROSS_11");
			commentaryTexts[7]=TextDataManager.Change("C_GAME_DIALOGUE_CROSS_12");
		}else{
			commentaryTexts[5]=TextDataManager.Change("C_GAME_DIALOGUE_CROSS_5");
			commentaryTexts[6]=TextDataManager.Change("C_GAME_DIALOGUE_CROSS_6");
			commentaryTexts[7]=TextDataManager.Change("C_GAME_DIALOGUE_CROSS_8");	
		}
		// Slot 9 gets the same key whatever the shot type.
		commentaryTexts[9]=TextDataManager.Change("C_GAME_DIALOGUE_CROSS_7");
		yield return true;
	}
}
