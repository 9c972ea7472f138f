/*
 * Rearranges players for the left-to-centre cross cut scene by shot type. For a direct shot, it
 * swaps the positions of Shooter with Other Attacker C, and of ShooterOpponent with Other Defender
 * C, finding each by object name. For any other shot type, positions are left as they are.
 */
using UnityEngine;

public class ChangeRole_LtoC_Cross : MonoBehaviour 
{
	private	enum	Type_LtoC_Cross
	{
		LtoC_Cross_nearKick,
		LtoC_Cross_farHead
	}
	
	private	Type_LtoC_Cross	type_LtoC_Cross;

	void Start () 
	{
		CutScene	cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
	
		if(cutScene.theResult.whichTypeOfShot == FinishPattern.ShotType.DirectShot)
			type_LtoC_Cross	= Type_LtoC_Cross.LtoC_Cross_nearKick;
		
		else
			type_LtoC_Cross	= Type_LtoC_Cross.LtoC_Cross_farHead;

		
		GameObject	gameObject;
		
		
		// temp1 keeps the shooter's position so the swap loses neither value. It is then reused
		// for the defender swap.
		Vector3	temp1 = GameObject.Find("Shooter").transform.position;
		
		switch(type_LtoC_Cross)
		{		
		
			case Type_LtoC_Cross.LtoC_Cross_nearKick:
			
				GameObject.Find("Shooter").transform.position = GameObject.Find("Other Attacker C").transform.position;
				GameObject.Find("Other Attacker C").transform.position = temp1;
				
				
				temp1 = GameObject.Find("ShooterOpponent").transform.position;
				GameObject.Find("ShooterOpponent").transform.position = GameObject.Find("Other Defender C").transform.position;
				GameObject.Find("Other Defender C").transform.position = temp1;
			
				break;
			
			case Type_LtoC_Cross.LtoC_Cross_farHead:
				
				break;
			
			default:
				break;
		
		}
	}
}
