/*
 * Plays the right-to-centre cross as three timed stages. After 1.5 seconds it runs InitiateAttack,
 * then ReceiveLastPass and Shoot, each preceded by a 0.5-second pause. Each stage is awaited
 * before the next pause begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CS_RtoC_Cross : CutScene
{
	IEnumerator Start ()
	{
		yield return new WaitForSeconds(1.5f);
		yield return StartCoroutine(InitiateAttack());
		
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(ReceiveLastPass());
		
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(Shoot());

	}
	
	IEnumerator InitiateAttack()
	{
		yield return true;
		
	}
	
	IEnumerator ReceiveLastPass()
	{
		yield return true;
	}
	
	IEnumerator Shoot()
	{
		yield return true;
	}
}
