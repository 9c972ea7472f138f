/*
 * Runs one configurable slice of a cut scene when a collider enters this trigger volume.
 * OnTriggerEnter checks the entry against the shared CutScene found in Awake: its success level,
 * its shot type and the skills recorded in theResult. It can then wait until CutScene.progress
 * reaches whenStart, and it can write a new progress value, which releases other objects waiting
 * on it. Entries that pass get independent coroutines for a sound, iTween movement and rotation,
 * an animation, commentary, a stat label and a success-count update.
 */
using UnityEngine;
using System.Collections;


public class MoveTrigger : Triggers
{
	public Color gizmoColor;
	public bool playSE = false;
	public float seWait = 0.0f;
	public CutScene.SE se;
	public string pathName;
	string animationName = null;
	public bool animationPlay;
	public bool useReverseAnimation = false;
	public PlayerAvatar.AnimationId animationID;
	public PlayerAvatar.AnimationId revAnimationID;
	public float revAnimWait = 0.0f;
	public float crossFadeTime;
	public float duration = 1.5f;
	public float speed;
	public iTween.EaseType easeType;
	public bool moveToPath = false;
	public bool orientToPath = true;
	public bool ignoreLevelOfSuccess;
	public bool reverseTheFlag;
	public FinishPattern.Result levelOfSuccess;
	public bool ignoreShotType;
	public bool excludeSelectedShotType;
	public FinishPattern.ShotType shotType;
	public bool userSkillFlag = false;
	public Player.SkillID skillFlag;
	public bool reverseSkillFlag = false;
	public bool commentary = false;
	public CutScene.Commentary selectCommentary;
	public float commentaryWait;
	public bool showParameter = false;
	public parameterType parameter;
	public float parameterWait;
	public bool changeDegreesOfSuccess = false;
	public FinishPattern.AttackingProcess process;

	private CutScene cutScene;
	public bool useFlag;
	public CutScene.Progress whenStart;
	public bool changeFlag;
	public CutScene.Progress changeTo;

	private bool canStart;
	public float waitTime;
	public bool rotationOn;
	public Vector3 rotateTo;
	public float rotationTime;
	public iTween.EaseType rotationEaseType;
	public iTween.LoopType loop = iTween.LoopType.none;
	public GameObject playerParameterPrefab;
	public GameObject opponentParameterPrefab;
	public bool skipIfTriggered;
	private bool isTriggered = false;

// Use this for initialization
	private void Awake()
	{
		// Every filter and effect reads this CutScene, so one must exist before the first entry
		// arrives.
		cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
	}

	/// <summary>
	/// True only when the target has a Rigidbody plus a BoxCollider or SphereCollider, and the path
	/// move and rotation are gated on it. Example: a Rigidbody with only a CapsuleCollider gives
	/// false, so that object is not moved but still animates and gets labels.
	/// </summary>
	private bool CheckColliderAndRigidBody(GameObject target)
	{
		BoxCollider boxCol = target.GetComponent<BoxCollider>();
		SphereCollider sphereCol = target.GetComponent<SphereCollider>();
		Rigidbody rigid = target.GetComponent<Rigidbody>();
		if ((boxCol == null && sphereCol == null) || rigid == null ) {
			return false;
		}
		return true;
	}


	/// <summary>
	/// Unity runs this as a coroutine because it returns IEnumerator. Each failed filter ends it
	/// with yield break, in this order: the one-shot guard, the skip button, success level, shot
	/// type, then skills.
	/// </summary>
	private IEnumerator OnTriggerEnter(Collider target)
	{
		// isTriggered is set before any other filter, so with skipIfTriggered the first entry uses
		// up the trigger even if a later check rejects it.
		if (skipIfTriggered && isTriggered) {
			yield break;
		}
		isTriggered = true;
		GameObject targetObject = target.gameObject;
			if (SceneSkipButton.pushed) {
				yield break;
			}
			
			if (pathName == "Keeper Fails" || pathName == "Keeper Start") {
				Debug.LogError(name);
				Debug.LogError(cutScene.levelOfSuccess + " " + levelOfSuccess);
			}
			
		// By default the entry passes only when the cut scene's level equals levelOfSuccess.
		// reverseTheFlag makes it pass only when the two differ.
		if (ignoreLevelOfSuccess == false) {
			if (reverseTheFlag == false) {
				if (cutScene.levelOfSuccess != levelOfSuccess) {
				yield break;
			}
			} else {
				if (cutScene.levelOfSuccess == levelOfSuccess) yield break;
			}
		}
		
			// Shot type follows the same pattern, with excludeSelectedShotType as the inversion.
			if (ignoreShotType == false) {
				if (excludeSelectedShotType == false) {
					if (cutScene.shotType != shotType) yield break;
				} else {
					if (cutScene.shotType == shotType) yield break;
				}
			}
			
			if (userSkillFlag) {
				if (CheckSkillFlag() == false) yield break;
			}

		// Polls until progress equals whenStart. canStart is a field shared by all entries, so it
		// is cleared afterwards; otherwise the next entry would skip its wait.
		if (useFlag)
		{
			yield return StartCoroutine(WaitForGoSign());
			canStart = false;
		}

		if (waitTime > 0)
		{
			yield return new WaitForSeconds(waitTime);
		}

		// Writing progress releases other triggers whose whenStart equals changeTo, and any
		// MovingText object polling for Level2.
		if (changeFlag)
		{
			canStart = false;
			cutScene.progress = changeTo;
		}

		// Checked again because the skip button may have been pressed during the waits above.
		if (SceneSkipButton.pushed) {
				yield break;
			}

	    if (playSE) StartCoroutine(PlaySE(se, seWait));

		// The path is looked up by name in iTweenPath and paced by speed rather than time. An
		// empty pathName skips the move.
		if (pathName != string.Empty && !SceneSkipButton.pushed && targetObject != null && CheckColliderAndRigidBody(targetObject)) {
			iTween.MoveTo(targetObject, iTween.Hash("path", iTweenPath.GetPath(pathName), "speed", speed, "easetype", easeType, "movetopath", moveToPath, "orienttopath", orientToPath));
		}
		
		if (rotationOn && !SceneSkipButton.pushed && targetObject != null && CheckColliderAndRigidBody(targetObject)) {
			// A mirrored scene negates the Y amount, so a configured (0, 90, 0) turn is added as
			// (0, -90, 0).
			if (cutScene.reverseFlag) rotateTo.y = -rotateTo.y;
			iTween.RotateAdd(targetObject, iTween.Hash("amount", rotateTo, "time", rotationTime, "easetype", rotationEaseType, "looptype", loop));
		}
		
		if (animationPlay && !SceneSkipButton.pushed && targetObject != null) {
			StartCoroutine(PlayAnimation(targetObject));
		}
		
		// These three coroutines each check their own enable flag inside. They start for every
		// passing entry and return at once when disabled.
		if (targetObject != null) {
			StartCoroutine(ShowCommentary(targetObject));
		}
		
		if (targetObject != null) {
			StartCoroutine(ShowParameter(targetObject));
		}
		
		if (targetObject != null) {
			StartCoroutine(UpdateDegreesOfSuccess(targetObject));
		}
		
		yield return true;
	}

	private IEnumerator WaitForGoSign()
	{
		while (canStart == false)
		{
			if (cutScene.progress == whenStart)
			{
				canStart = true;
			}
			yield return null;
		}
		yield return true;
	}

	/// <summary>
	/// Editor gizmo that fills the trigger's box with gizmoColor. It draws the BoxCollider size at
	/// the object's position and ignores the collider's center, rotation and scale.
	/// </summary>
	private void OnDrawGizmos()
	{
		Vector3 boxSize = gameObject.GetComponent<BoxCollider>().size;
		Gizmos.color = gizmoColor;
		Gizmos.DrawCube(transform.position, boxSize);
	}

	/// <summary>
	/// In a mirrored scene with useReverseAnimation, it waits revAnimWait and switches to
	/// revAnimationID. The null test follows that wait because the target may be destroyed
	/// meanwhile. An AvatarController under the target takes the cross-fade; without one, the
	/// legacy Animation plays the clip named by the ID's label.
	/// </summary>
	private IEnumerator PlayAnimation(GameObject target)
	{
		if (cutScene.reverseFlag && useReverseAnimation) {
			if (revAnimWait > 0) {
				yield return new WaitForSeconds(revAnimWait);
			}
			animationID = revAnimationID;
		}
		if (target == null) yield break;
		PlayerAvatar.AvatarController controller = target.GetComponentInChildren<PlayerAvatar.AvatarController>();
		if ( controller == null ) {
			animationName = animationID.GetLabel();
			target.animation.CrossFade(animationName, crossFadeTime);	
		} else {
			controller.CrossFadeAnimation( animationID, crossFadeTime );	
		}
		yield return true;
	}

	/// <summary>
	/// commentaryTexts is indexed by the integer value of selectCommentary, so that array must
	/// follow the enum's order.
	/// </summary>
	private IEnumerator ShowCommentary(GameObject player)
	{
		if (commentary)
		{
			yield return new WaitForSeconds(commentaryWait);
			Player playerParam = player.GetComponent<FieldPlayer>();
			if (!playerParam)
			{
				playerParam = player.GetComponent<GoalKeeper>();
			}
			cutScene.commentary.Text = cutScene.commentaryTexts[(int)selectCommentary];
		}
		yield return true;
	}

	/// <summary>
	/// Spawns one stat label, at most once per trigger, because showParameter is cleared at the
	/// end. The player's team decides which prefab is used and which side of the screen it appears
	/// on. The value shown is the chosen stat plus its bonus.
	/// </summary>
	private IEnumerator ShowParameter(GameObject player)
	{
		int uniformNumber = 0;
		if (showParameter)
		{
			yield return new WaitForSeconds(parameterWait);
			FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();
			GoalKeeper goalKeeper = player.GetComponent<GoalKeeper>();
			bool isPlayerTeam = false;

			Vector3 pos;

			if (fieldPlayer)
			{
				// Field players show positionID + 2, so positionID 0 gives 2, and keepers show 1.
				// An object with neither component keeps 0 and is treated as the opponent.
				uniformNumber = fieldPlayer.positionID + 2;
				if (fieldPlayer.hisTeam == cutScene.theResult.playerTeam)
				{
					isPlayerTeam = true;
				}
				else
				{
					isPlayerTeam = false;
				}
			}
			else if (goalKeeper)
			{
				uniformNumber = 1;
				if (goalKeeper.hisTeam == cutScene.theResult.playerTeam)
				{
					isPlayerTeam = true;
				}
				else
				{
					isPlayerTeam = false;
				}
			}

			GameObject guiCamera = GameObject.Find("GUICamera");
			GameObject sceneCamera = GameObject.Find("CutSceneCamera");
			pos = player.transform.position + Vector3.up*2.0f;
			pos = sceneCamera.camera.WorldToScreenPoint(pos);

			// The screen anchors are fixed: the player team sits at 25% of the width and the
			// opponent at 85.42%, both at 62.5% of the height. On a 1920x1080 screen that is (480,
			// 675) versus about (1640, 675).
			if (isPlayerTeam)
			{
				pos = new Vector3(Screen.width*0.25f, Screen.height*0.625f, 510);
			}
			else
			{
				pos = new Vector3(Screen.width*0.8542f, Screen.height*0.625f, 510);
			}
			pos = guiCamera.camera.ScreenToWorldPoint(pos);
			pos.z = 510;

			GameObject showParam;
			if (isPlayerTeam)
			{
				showParam = Instantiate(playerParameterPrefab, pos, Quaternion.identity) as GameObject;
			}
			else
			{
				showParam = Instantiate(opponentParameterPrefab, pos, Quaternion.identity) as GameObject;
			}
			ShowingParameter labelController = showParam.GetComponent<ShowingParameter>();

			labelController.uniformNumber.enabled = false;

			Label paramTypeLabel = labelController.paramType;
			Label paramLabel = labelController.param;
			Label playerName = labelController.playerName;
			string paramTypeText = string.Empty;
			string paramText = string.Empty;
			// Type labels are indexed by the enum value. Keepers show Defense + gkCoachSysBonus
			// for Toughness and Defense, and their own stat for Jump and Saving. Other stats leave
			// a keeper's value empty, and Jump or Saving leave both texts empty for a field
			// player.
			switch (parameter)
			{
			case parameterType.Kick:
				if (fieldPlayer)
				{
					paramText = (fieldPlayer.ShotPower + fieldPlayer.ShotBonus).ToString();
				}
				paramTypeText = cutScene.paramTypeLabels[(int)parameterType.Kick];
				break;

			case parameterType.Header:
				if (fieldPlayer)
				{
					paramText = (fieldPlayer.Header + fieldPlayer.HeaderBonus).ToString();
				}
				paramTypeText = cutScene.paramTypeLabels[(int)parameterType.Header];
				break;

			case parameterType.Speed:
				if (fieldPlayer)
				{
					paramText = (fieldPlayer.Speed + fieldPlayer.SpeedBonus).ToString();
				}
				paramTypeText = cutScene.paramTypeLabels[(int)parameterType.Speed];
				break;

			case parameterType.Toughness:
				if (fieldPlayer)
				{
					paramText = (fieldPlayer.Toughness + fieldPlayer.ToughnessBonus).ToString();
				}
				else
				{
					paramText = (goalKeeper.Defense+goalKeeper.gkCoachSysBonus).ToString();
				}
				paramTypeText = cutScene.paramTypeLabels[(int)parameterType.Toughness];
				break;

			case parameterType.Agility:
				if (fieldPlayer)
				{
					paramText = (fieldPlayer.Agility + fieldPlayer.AgilityBonus).ToString();
				}
				paramTypeText = cutScene.paramTypeLabels[(int)parameterType.Agility];
				break;

			case parameterType.Assist:
				if (fieldPlayer)
				{
					paramText = (fieldPlayer.Assist + fieldPlayer.AssistBonus).ToString();
				}
				paramTypeText = cutScene.paramTypeLabels[(int)parameterType.Assist];
				break;

			case parameterType.Control:
				if (fieldPlayer)
				{
					paramText = (fieldPlayer.Control + fieldPlayer.ControlBonus).ToString();
				}
				paramTypeText = cutScene.paramTypeLabels[(int)parameterType.Control];
				break;

			case parameterType.Defense:
				if (fieldPlayer)
				{
					paramText = (fieldPlayer.Defense + fieldPlayer.DefenseBonus).ToString();
				} else {
					paramText = (goalKeeper.Defense+goalKeeper.gkCoachSysBonus).ToString();
				}
				paramTypeText = cutScene.paramTypeLabels[(int)parameterType.Defense];
				break;

			case parameterType.Jump:
				if (goalKeeper)
				{
					paramText = (goalKeeper.Jump + goalKeeper.gkCoachSysBonus).ToString();
					paramTypeText = cutScene.paramTypeLabels[(int)parameterType.Jump];
				}
				break;

			case parameterType.Saving:
				if (goalKeeper)
				{
					paramText = (goalKeeper.Saving + goalKeeper.gkCoachSysBonus).ToString();
					paramTypeText = cutScene.paramTypeLabels[(int)parameterType.Saving];
				}
				break;
			}

			yield return new WaitForSeconds(0.05f);

			labelController.DrawLine(player, duration);
			paramLabel.text = paramText;
			paramTypeLabel.text = paramTypeText;
			labelController.uniformNumber.text = uniformNumber.ToString();	
			labelController.playerName.text = player.name;

			showParameter = false;
		}
		yield return true;
	}

	/// <summary>
	/// Steps the shared success counter for this stage. The display is first set to the previous
	/// stage's entry, or 0 when process is 0, and then UpdateTheNumber receives this stage's entry.
	/// Example: a process value of 2 sets number to degreesOfSuccess[1], then updates it to
	/// degreesOfSuccess[2].
	/// </summary>
	private IEnumerator UpdateDegreesOfSuccess(GameObject player)
	{
		if (changeDegreesOfSuccess)
		{
			if (((int)process - 1) < 0)
			{
				cutScene.degreesOfSuccess.number = 0;
			}
			else
			{
				cutScene.degreesOfSuccess.number = cutScene.theResult.degreesOfSuccess[((int)process - 1)];
			}

			cutScene.degreesOfSuccess.UpdateTheNumber(cutScene.theResult.degreesOfSuccess[(int)process]);
		}
		yield return true;
	}

	/// <summary>
	/// Picks a sound file name from se, waits the given delay, then plays it. The waitTime
	/// parameter hides the field of the same name, so this delay is seWait, not the trigger's
	/// waitTime.
	/// </summary>
	private IEnumerator PlaySE( CutScene.SE se, float waitTime )
	{
		string seFileName = string.Empty;
		string cheeringCrowd = string.Empty;
		string booingCrowd = string.Empty;

		switch (se)
		{
		case CutScene.SE.BALL_TOUCH:
			seFileName = CutScene.SE_BALL_TOUCH;
			break;

		case CutScene.SE.BALL_KICK:
			seFileName = CutScene.SE_BALL_KICK;
			break;

		// The goal reaction depends on venue and cutScene.team. At home with cutScene.team equal
		// to the player team, or away with it different, the result is cheeringCrowd; the other
		// two combinations give booingCrowd.
		case CutScene.SE.BOOING_OR_CHEERING_FOR_GOAL:
			if (cutScene.isBigStadium)
			{
				cheeringCrowd = "38_goal_L";
				booingCrowd = "34_clap_L";
			}
			else
			{
				cheeringCrowd = "37_goal_S";
				booingCrowd = "33_clap_S";
			}

			if (cutScene.isHomeGame)
			{
				if (cutScene.team == cutScene.playerTeam)
				{
					Debug.Log("Home Game " + cutScene.playerTeam + "'s Goal");
					seFileName = cheeringCrowd;
				}
				else
				{
					Debug.Log("Home Game " + cutScene.opposingTeam + "'s Goal");
					seFileName = booingCrowd;
				}
			}
			else
			{
				if (cutScene.team == cutScene.playerTeam)
				{
					Debug.Log("Away Game " + cutScene.playerTeam + "'s Goal");
					seFileName = booingCrowd;
				}
				else
				{
					Debug.Log("Away Game " + cutScene.opposingTeam + "'s Goal");
					seFileName = cheeringCrowd;
				}
			}
			break;

		// For a save the mapping flips. At home with cutScene.team equal to the player team, or
		// away with it different, the result is booingCrowd; otherwise it is cheeringCrowd.
		case CutScene.SE.BOOING_OR_CHEERING_FOR_SAVING:
			if (cutScene.isBigStadium)
			{
				cheeringCrowd = "34_clap_L";
				booingCrowd = "39_kansei_sippai_L";
			}
			else
			{
				cheeringCrowd = "33_clap_S";
				booingCrowd = "20_kansei_sippai";
			}

			if (cutScene.isHomeGame)
			{
				if (cutScene.team == cutScene.playerTeam)
				{
					Debug.Log("Home Game " + cutScene.opposingTeam + " Saving");
					seFileName = booingCrowd;
				}
				else
				{
					Debug.Log("Home Game " + cutScene.playerTeam + " Saving");
					seFileName = cheeringCrowd;
				}
			}
			else
			{
				if (cutScene.team == cutScene.playerTeam)
				{
					Debug.Log("Home Game " + cutScene.opposingTeam + " Saving");
					seFileName = cheeringCrowd;
				}
				else
				{
					Debug.Log("Home Game " + cutScene.playerTeam + " Saving");
					seFileName = booingCrowd;
				}
			}
			break;

		case CutScene.SE.CHEERING_FOR_PROMOTION:
			if (cutScene.isBigStadium)
			{
				cheeringCrowd = "38_goal_L";
			}
			else
			{
				cheeringCrowd = "37_goal_S";
			}

			seFileName = cheeringCrowd;
			break;
		}

		yield return new WaitForSeconds(waitTime);
		Sound.PlaySe(seFileName);
		yield return true;
	}

	/// <summary>
	/// Returns whether skillFlag matches any of the nine skill slots recorded in theResult,
	/// inverted by reverseSkillFlag. Example: skillFlag equal to shooterSecondSkill gives true, or
	/// false when reversed; matching no slot gives false, or true when reversed.
	/// </summary>
	private bool CheckSkillFlag()
	{
		FinishPattern finishTable = cutScene.theResult;
		if (skillFlag == finishTable.initiaterUsedSkill ||
		    skillFlag == finishTable.initiaterOpponentSkill ||
		    skillFlag == finishTable.lastPasserUsedSkill ||
		    skillFlag == finishTable.lastPasserSecondSkill ||
		    skillFlag == finishTable.lastPasserOponentSkill ||
		    skillFlag == finishTable.shooterUsedSkill ||
		    skillFlag == finishTable.shooterSecondSkill ||
			skillFlag == finishTable.shooterThirdSkill ||
		    skillFlag == finishTable.shooterOpponentSkill) {
			if (reverseSkillFlag == false) return true;
			return false;
		}
		if (reverseSkillFlag == false) return false;
		return true;
	}
}
