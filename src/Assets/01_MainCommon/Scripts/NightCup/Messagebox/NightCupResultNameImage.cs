/*
 * Subclass whose title hooks are all empty, so it adds no titles to the cup result name.
 */
using UnityEngine;


public class NightCupResultNameImage : CupResultNameImage {
	override protected void _AddTitleForCupResult() {
	}

	override protected void _AddTitleForCupPhase( int _phase_id ) {
	}
	
	override protected void _AddTitleForCupTurnUnit() {
	}
	
	override protected void _AddTitleForCupTurnValue( int _cup_number ) {
	}
	
	override protected void _AddTitleForCupTurnOrder() {
	}
}
