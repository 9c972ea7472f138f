/*
 * Drives the cut-scene camera from trigger volumes. When a collider enters, the trigger checks the
 * scene's result and an optional progress signal, then picks path A or B and target A or B from
 * the team and the half. It starts an iTween move along the named path and sets what the
 * CutSceneCamera looks at, or where it rotates to. Awake finds the scene and fills empty B
 * settings from A. Start mirrors the camera and swaps A and B for reversed scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraTrigger : MonoBehaviour 
{
	public Color gizmoColor;
	
	/// <summary>
	/// Holds the path chosen for the current trigger pass; an empty string means no move is
	/// started.
	/// </summary>
	protected string	pathName;
	
	public string	cameraPathA;
	public string	cameraPathB;
	
	public float				waitTime;
	public float				speed;
	public iTween.EaseType	easeType;
	
	public bool		moveToPath;
	public bool		orientToPath = true;
	public bool	ignoreLevelOfSuccess;
	/// <summary>
	/// Inverts the levelOfSuccess check, so the trigger acts only when the scene's level differs
	/// from the set one.
	/// </summary>
	public bool	reverseTheFlag;
	
	public FinishPattern.Result	levelOfSuccess;
	
	protected CutScene	cutScene;
	
	protected CutSceneCamera	cutSceneCamera;
	
	public bool	useFlag;
	public CutScene.Progress	whenStart;
	
	/// <summary>
	/// Latch set by WaitForGoSign. It is never reset, so later waits return at once.
	/// </summary>
	protected bool	canStart;

	public	bool	lookAtBall;
	public	bool	lookAtShooter;
	public	bool	lookAtTarget;
	
	protected	Transform		cameraTarget;
	
	public	Transform	cameraTargetA;
	public	Transform	cameraTargetB;
	
	public	bool		rotationOn;
	public	Vector3		rotateTo;
	public float			rotationTime;
	
	public iTween.EaseType	rotationEaseType;
	
	/// <summary>
	/// Awakes the <see cref="CameraTrigger"/> component.
	/// </summary>
	protected void Awake()
	{
		cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;

		// An empty B path or a missing B target reuses A, so both team and half choices name the
		// same path when only A is set.
		if(cameraPathB == string.Empty)cameraPathB = cameraPathA;
		if(cameraTargetB == null)cameraTargetB = cameraTargetA;
	}
	
	/// <summary>
	/// Starts the <see cref="CameraTrigger"/> component.
	/// </summary>
	protected void Start()
	{
		if(cutScene.theResult.reverseFlag)	//	if it is Cut Scene between R & L sides
		{	
			// For reversed scenes, mirrors the camera's yaw (30 degrees becomes -30) and swaps the
			// A and B paths and targets.
			Vector3 eular = cutScene.SceneCamera.transform.rotation.eulerAngles;
			eular.y = -eular.y;
				
			Quaternion quat = Quaternion.Euler(eular);
			
			cutScene.SceneCamera.transform.rotation = quat;
			
			string	temp2 = cameraPathA;
			cameraPathA = cameraPathB;
			cameraPathB = temp2;
			
			Transform	temp3 = cameraTargetA;
			cameraTargetA = cameraTargetB;
			cameraTargetB = temp3;
		}
	}
	
	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name='target'>
	/// Target.
	/// </param>
	protected IEnumerator OnTriggerEnter(Collider target)
	{
		GameObject	targetObject = target.gameObject;
		
		if(SceneSkipButton.pushed) yield break;
		
		cutSceneCamera = cutScene.SceneCamera.GetComponent<CutSceneCamera>() as CutSceneCamera;
		
		// Unless ignoreLevelOfSuccess is set, the scene's levelOfSuccess must equal the set one,
		// or must differ from it when reverseTheFlag is set. Otherwise the coroutine ends without
		// touching the camera.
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
		
		if(useFlag)yield return StartCoroutine(WaitForGoSign());
		
		if(waitTime > 0)yield return new WaitForSeconds(waitTime);
		
		// The skip check is repeated because the wait for the go sign or for waitTime may span a
		// skip press.
		if(SceneSkipButton.pushed) yield break;
		
		// The player team in the first half, or the other team in the second half, uses A; the
		// other two combinations use B.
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
		
		// The look-at modes are exclusive, in priority order ball, shooter, target. Rotation is
		// tried only when none of them applies, including when lookAtTarget is set but no target
		// was chosen.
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
							// Negates the y rotation for reversed scenes, matching the yaw
							// mirroring in Start.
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
	
	/// <summary>
	/// Polls cutScene.progress once per frame until it equals whenStart.
	/// </summary>
	protected IEnumerator WaitForGoSign()
	{
		while(!canStart)
		{
			if( cutScene.progress == whenStart)
			{
				canStart = true;
			}
			
			yield return null;
		}
		
		yield return true;
	
	}
	
	/// <summary>
	/// Calls DestroyAll on every ShowingParameter object found in the scene.
	/// </summary>
	protected	IEnumerator DestroyParameterLabels()
	{
		ShowingParameter[] paramLabels = FindObjectsOfType(typeof(ShowingParameter)) as ShowingParameter[];
		
		foreach (ShowingParameter param in paramLabels)
        {
			param.DestroyAll();
		}
		
		yield return true;
	
	}

	/// <summary>
	/// Raises the draw gizmos event.
	/// </summary>
	protected void OnDrawGizmos()
	{
		// Draws the volume at the object's position using the BoxCollider's size, without the
		// object's rotation or scale.
		Vector3	temp = this.gameObject.GetComponent<BoxCollider>().size;
		
		Gizmos.color = gizmoColor;
		Gizmos.DrawCube(this.transform.position, temp);
	}
}
