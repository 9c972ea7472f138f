/*
 * A camera trigger that switches to separate failure paths when the result is a failed shot. It
 * can also require or exclude one shot type before acting. Its Start swaps the failure paths in
 * and then runs the base Start. Its trigger coroutine repeats the base one, with an extra
 * shot-type check after the level check.
 */
using UnityEngine;
using System.Collections;

public class CameraTrigger_ChangeCameraPathToFailed : CameraTrigger {
	
	/// <summary>
	/// Paths used when the shot failed; an empty one leaves the matching normal path in place.
	/// </summary>
	public	string	cameraPath_shotFailed_A;
	public	string	cameraPath_shotFailed_B;
	
	public	bool		ignoreShotType;
	public	bool		excludeSelectedShotType;
	public	FinishPattern.ShotType		shotType;
	
	/// <summary>
	/// The substitution happens before base.Start, so the reverse-scene swap of A and B also
	/// applies to the failure paths. Awake has already copied the original A into an empty B.
	/// </summary>
	void Start()
	{
		if (cutScene.theResult.LevelOfSuccess == FinishPattern.Result.ShotFailed) 
		{
			if(cameraPath_shotFailed_A != string.Empty)cameraPathA = cameraPath_shotFailed_A;
			if(cameraPath_shotFailed_B != string.Empty)cameraPathB = cameraPath_shotFailed_B;
		}
		
		base.Start ();
	}
	
		/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name='target'>
	/// Target.
	/// </param>
	new IEnumerator OnTriggerEnter(Collider target)
	{
		GameObject	targetObject = target.gameObject;
		
		if(SceneSkipButton.pushed) yield break;
		
		cutSceneCamera = cutScene.SceneCamera.GetComponent<CutSceneCamera>() as CutSceneCamera;
		
		if(! ignoreLevelOfSuccess )
		{
			if( !reverseTheFlag )
			{
				if( cutScene.levelOfSuccess != levelOfSuccess )
				{
					yield break;
				}
			}
			else
			{
				if( cutScene.levelOfSuccess == levelOfSuccess )
				{
					yield break;
				}
			}
		}
		
		// Unless ignoreShotType is set, the scene's shotType must equal shotType, or must differ
		// from it when excludeSelectedShotType is set.
		if(! ignoreShotType )
		{
			if( !excludeSelectedShotType )
			{
				if( cutScene.shotType != shotType )
				{
					yield break;
				}
			}
			else
			{
				if( cutScene.shotType == shotType )
				{
					yield break;
				}
			}
		}
		
		if(useFlag)yield return StartCoroutine(WaitForGoSign());
		
		if(waitTime > 0)yield return new WaitForSeconds(waitTime);
		
		if(SceneSkipButton.pushed) yield break;
		
		// Same A/B selection as the base: the player team in the first half, or the other team in
		// the second half, uses A.
		if(cutScene.team == cutScene.theResult.playerTeam)
		{	
		
			if(cutScene.is2ndHalf == false)
			{
				pathName = cameraPathA;
				cameraTarget = cameraTargetA;
			}
			else
			{
				pathName = cameraPathB;
				cameraTarget = cameraTargetB;
			}
		}
		else
		{
		
			if(cutScene.is2ndHalf == false)
			{
				pathName = cameraPathB;
				cameraTarget = cameraTargetB;
			}
			else
			{
				pathName = cameraPathA;
				cameraTarget = cameraTargetA;
			}
		}
		
		if(pathName != string.Empty)
		{
			if(!SceneSkipButton.pushed && cutScene != null && cutScene.SceneCamera != null)
			{
				iTween.MoveTo(cutScene.SceneCamera, iTween.Hash(
					"path", iTweenPath.GetPath(pathName),
					"speed", speed,
					"easeType", easeType,
					"movetopath", moveToPath,
					"orienttopath", orientToPath
				));
			}
		}		
		
		if(lookAtBall)
		{
			cutSceneCamera.lookAtBall = true;
			cutSceneCamera.lookAtShooter = false;
			cutSceneCamera.lookAtTarget = false;
		}
		else
		{
			cutSceneCamera.lookAtBall = false;
			
			if(lookAtShooter )
			{
				cutSceneCamera.lookAtShooter = true;
				cutSceneCamera.lookAtTarget = false;
			}
			else
			{
				cutSceneCamera.lookAtShooter = false;
				
				if( lookAtTarget && cameraTarget != null)
				{
					cutSceneCamera.lookAtTarget = true;
					cutSceneCamera.target = cameraTarget;
				}
				else
				{
					cutSceneCamera.lookAtTarget = false;
				
					if( rotationOn )
					{
						if(cutScene.reverseFlag)	//	if it is Cut Scene between R & L sides
						{	
							rotateTo.y = -rotateTo.y;
						}
						
						if(!SceneSkipButton.pushed && cutScene != null && cutScene.SceneCamera != null)
						{
							iTween.RotateTo(cutScene.SceneCamera, iTween.Hash("rotation", rotateTo, "time", rotationTime, "easeType", rotationEaseType));
						}
					}
				}
			}	
		}
		
		yield return true;
	}
	
}
