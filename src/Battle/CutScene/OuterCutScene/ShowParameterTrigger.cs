/*
 * Trigger volume for a cut scene that reacts when a player's collider enters it. OnTriggerEnter
 * filters by the scene's result and shot type, each of which can be ignored, matched or excluded,
 * and does nothing once a skip button is pushed. A passing event starts three independent
 * coroutines: commentary text, a player stat pop-up, and a degree-of-success counter. Each
 * coroutine acts only if its own bool is set and waits its own delay first.
 */
using UnityEngine;
using System.Collections;

public class ShowParameterTrigger : Triggers
{
	
	public Color gizmoColor;

	public bool ignoreLevelOfSuccess;
	public bool reverseTheFlag;
	public FinishPattern.Result levelOfSuccess;

	public bool ignoreShotType;
	public bool excludeSelectedShotType;
	public FinishPattern.ShotType shotType;

	public bool commentary;
	public CutScene.Commentary selectCommentary;
	public float commentaryWait;

	public bool showParameter;
	public parameterType parameter;
	public float parameterWait;
	public float duration = 1.5f;

	public bool changeDegreesOfSuccess = false;
	public FinishPattern.AttackingProcess process;

	CutScene cutScene;

	public GameObject playerParameterPrefab;
	public GameObject opponentParameterPrefab;

	void Awake ()
	{
		cutScene = FindObjectOfType (typeof(CutScene)) as CutScene;
	}

	/// <summary>
	/// True only when the object has a box or sphere collider and also a Rigidbody.
	/// </summary>
	bool CheckColliderAndRigidBody (GameObject target)
	{
		BoxCollider col = target.GetComponent<BoxCollider> ();
		SphereCollider scol = target.GetComponent<SphereCollider> ();
		Rigidbody rigidbody = target.GetComponent<Rigidbody> ();
		if ((col == null && scol == null) || rigidbody == null) {
			return false;
		}
		return true;
	}

	IEnumerator OnTriggerEnter (Collider target)
	{
		GameObject targetObject = target.gameObject;
		// Any pushed skip button turns every effect of this trigger off.
		if (SceneSkipButton.pushed) {
			yield break;
		}
		// With reverseTheFlag set, the test is inverted. For example, with levelOfSuccess set to
		// Goaled, the trigger fires only when the scene is not a goal. The shot-type filter works
		// the same way through excludeSelectedShotType.
		if (!ignoreLevelOfSuccess) {
			if (!reverseTheFlag) {
				if (cutScene.levelOfSuccess != levelOfSuccess) {
					yield break;
				}
			} else {
				if (cutScene.levelOfSuccess == levelOfSuccess) {
					yield break;
				}
			}
		}
		if (!ignoreShotType) {
			if (!excludeSelectedShotType) {
				if (cutScene.shotType != shotType) {
					yield break;
				}
			} else {
				if (cutScene.shotType == shotType) {
					yield break;
				}
			}
		}
		if (SceneSkipButton.pushed) {
			yield break;
		}

		if (targetObject != null) {
			StartCoroutine (ShowCommentary (targetObject));
		}
		if (targetObject != null) {
			StartCoroutine (ShowParameter (targetObject));
		}
		if (targetObject != null) {
			StartCoroutine (UpdateDegreesOfSuccess (targetObject));
		}

		yield return true;
	}

	void OnDrawGizmos ()
	{
		// The gizmo uses the BoxCollider's size, so the drawing needs that component on the
		// object.
		Vector3 worldCubeScale = gameObject.GetComponent<BoxCollider> ().size;
		Gizmos.color = gizmoColor;
		Gizmos.DrawCube (transform.position, worldCubeScale);
	}

	IEnumerator ShowCommentary (GameObject player)
	{
		if (commentary) {
			yield return new WaitForSeconds (commentaryWait);

			Player playerParam = player.GetComponent<FieldPlayer> ();
			if (!playerParam) {
				playerParam = player.GetComponent<GoalKeeper> ();
			}

			// The commentary line is the scene's commentaryTexts entry at the enum's integer
			// value.
			cutScene.commentary.Text = cutScene.commentaryTexts [(int)selectCommentary];
		}
		yield return true;
	}

	IEnumerator ShowParameter (GameObject player)
	{
		int uniformNumber = 0;

		if (showParameter) {
			yield return new WaitForSeconds (parameterWait);

			FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer> ();
			GoalKeeper goalKeeper = player.GetComponent<GoalKeeper> ();
		
			bool isPlayerTeam = false;

			if (fieldPlayer) {
				// Field players show positionID + 2 and the keeper shows 1, so positionID 0 shows
				// as 2.
				uniformNumber = fieldPlayer.positionID + 2;
				if (fieldPlayer.hisTeam == cutScene.theResult.playerTeam) {
					isPlayerTeam = true;
				} else {
					isPlayerTeam = false;
				}
			} else if (goalKeeper) {
				uniformNumber = 1;
				if (goalKeeper.hisTeam == cutScene.theResult.playerTeam) {
					isPlayerTeam = true;
				} else {
					isPlayerTeam = false;
				}
			}

			GameObject guiCamera = GameObject.Find ("GUICamera");
			GameObject sceneCamera = GameObject.Find ("CutSceneCamera");

			Vector3 pos = player.transform.position + Vector3.up * 2.0f;
			pos = sceneCamera.camera.WorldToScreenPoint (pos);
			// The pop-up goes at a fixed screen spot, 25% of the width for the player's team or
			// 85.42% for the opponent, at 62.5% of the height. The GUI camera turns that spot into
			// a world point at depth 510.
			if (isPlayerTeam) {
				pos = new Vector3 (Screen.width * 0.25f, Screen.height * 0.625f, 510f);
			} else {
				pos = new Vector3 (Screen.width * 0.8542f, Screen.height * 0.625f, 510f);
			}
			pos = guiCamera.camera.ScreenToWorldPoint (pos);
			pos.z = 510f;

			GameObject showParam;
			if (isPlayerTeam) {
				showParam = Instantiate (playerParameterPrefab, pos, Quaternion.identity) as GameObject;
			} else {
				showParam = Instantiate (opponentParameterPrefab, pos, Quaternion.identity) as GameObject;
			}
			ShowingParameter labelController = showParam.GetComponent<ShowingParameter> ();
			// The uniform-number label is hidden even though its text is filled in below.
			labelController.uniformNumber.enabled = false;
			
			Label paramTypeLabel = labelController.paramType;
			Label paramLabel = labelController.param;
			Label playerName = labelController.playerName;

			string paramTypeText = string.Empty;
			string paramText = string.Empty;

			// Each value is base stat plus bonus, for example ShotPower 60 plus ShotBonus 5 gives
			// "65". Jump and Saving are filled only for keepers. For Toughness and Defense, a
			// keeper uses Defense plus gkCoachSysBonus. A stat that does not apply leaves the
			// value text empty.
			switch (parameter) {
			case parameterType.Kick:
				if (fieldPlayer) {
					paramText = (fieldPlayer.ShotPower + fieldPlayer.ShotBonus).ToString ();
				}
				paramTypeText = cutScene.paramTypeLabels [0];
				break;

			case parameterType.Header:
				if (fieldPlayer) {
					paramText = (fieldPlayer.Header + fieldPlayer.HeaderBonus).ToString ();
				}
				paramTypeText = cutScene.paramTypeLabels [1];
				break;

			case parameterType.Speed:
				if (fieldPlayer) {
					paramText = (fieldPlayer.Speed + fieldPlayer.SpeedBonus).ToString ();
				}
				paramTypeText = cutScene.paramTypeLabels [2];
				break;

			case parameterType.Toughness:
				if (fieldPlayer) {
					paramText = (fieldPlayer.Toughness + fieldPlayer.ToughnessBonus).ToString ();
				} else {
					paramText = (goalKeeper.Defense + goalKeeper.gkCoachSysBonus).ToString ();
				}
				paramTypeText = cutScene.paramTypeLabels [3];
				break;

			case parameterType.Agility:
				if (fieldPlayer) {
					paramText = (fieldPlayer.Agility + fieldPlayer.AgilityBonus).ToString ();
				}
				paramTypeText = cutScene.paramTypeLabels [4];
				break;

			case parameterType.Assist:
				if (fieldPlayer) {
					paramText = (fieldPlayer.Assist + fieldPlayer.AssistBonus).ToString ();
				}
				paramTypeText = cutScene.paramTypeLabels [5];
				break;

			case parameterType.Control:
				if (fieldPlayer) {
					paramText = (fieldPlayer.Control + fieldPlayer.ControlBonus).ToString ();
				}
				paramTypeText = cutScene.paramTypeLabels [6];
				break;

			case parameterType.Defense:
				if (fieldPlayer) {
					paramText = (fieldPlayer.Defense + fieldPlayer.DefenseBonus).ToString ();
				} else {
					paramText = (goalKeeper.Defense + goalKeeper.gkCoachSysBonus).ToString ();
				}
				paramTypeText = cutScene.paramTypeLabels [7];
				break;

			case parameterType.Jump:
				if (goalKeeper) {
					paramText = (goalKeeper.Jump + goalKeeper.gkCoachSysBonus).ToString ();
					paramTypeText = cutScene.paramTypeLabels [8];
				}
				break;

			case parameterType.Saving:
				if (goalKeeper) {
					paramText = (goalKeeper.Saving + goalKeeper.gkCoachSysBonus).ToString ();
					paramTypeText = cutScene.paramTypeLabels [9];
				}
				break;

			}
			// A short pause after instantiating the pop-up, then the line is drawn and the labels
			// are filled.
			yield return new WaitForSeconds (0.05f);
			labelController.DrawLine (player, duration);
			paramLabel.text = paramText;
			paramTypeLabel.text = paramTypeText;
			labelController.uniformNumber.text = uniformNumber.ToString ();
			labelController.playerName.text = player.name;
		}

		yield return true;
	}

	IEnumerator UpdateDegreesOfSuccess (GameObject player)
	{
		if (changeDegreesOfSuccess) {

			// The counter starts from the previous stage's value, or from 0 for the first stage,
			// and then receives the current stage's value. For example, process 2 starts at
			// degreesOfSuccess[1] and passes degreesOfSuccess[2] to UpdateTheNumber.
			if ((int)process - 1 < 0) {
				cutScene.degreesOfSuccess.number = 0;
			} else {
				cutScene.degreesOfSuccess.number = cutScene.theResult.degreesOfSuccess [(int)process - 1];
			}

			cutScene.degreesOfSuccess.UpdateTheNumber (cutScene.theResult.degreesOfSuccess [(int)process]);
		}

		yield return true;
	}
}
