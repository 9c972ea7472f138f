/*
 * When a collider enters, waits waitTime, then ends the cut scene once. It fades to black, runs
 * any free-kick follow-up that the CutScene carries as a component, and then branches on the
 * result to the goal run, a penalty kick or the next scene.
 */
using UnityEngine;
using System.Collections;

public class EndTrigger : MonoBehaviour {
	public float waitTime;
	private CutScene cutScene;

	public Color gizmoColor;

	void Awake () {
		cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
	}

	IEnumerator OnTriggerEnter (Collider target) {
		if (waitTime > 0) {
			yield return new WaitForSeconds (waitTime);
		}
		
		// This static flag is shared with the skip button, so only the first trigger or skip goes
		// on; later entries do nothing.
		if (SceneSkipButton.pushed == false) {
			SceneSkipButton.pushed = true;
			cutScene.blackScreen.FadeOut ();
			// The extra 0.15 seconds lets the fade finish before the next step.
			yield return new WaitForSeconds (cutScene.blackScreen.fadeOutTime + 0.15f);
			
			if (cutScene.GetComponent<FoulNearPenaltyArea> () != null) {
				yield return StartCoroutine (cutScene.ShortRangeFK ());
			}
			if (cutScene.GetComponent<Foul> () != null) {
				yield return StartCoroutine (cutScene.LongRangeFK ());
			}
			
			if (cutScene.levelOfSuccess == FinishPattern.Result.Goaled) {
				if(CutScene.isGoalScene == false) {
					yield return StartCoroutine(cutScene.RunningAfterGoal());
				} else {
					yield return StartCoroutine(cutScene.GoToNextScene());
				}
			} else if (cutScene.levelOfSuccess == FinishPattern.Result.Fauled) {
				if(CutScene.isGoalScene == false) {
					yield return StartCoroutine(cutScene.StartPK());
				} else {
					yield return StartCoroutine(cutScene.GoToNextScene());
				}
			} else {
				yield return StartCoroutine(cutScene.GoToNextScene());
			}
		}
	}

	void OnDrawGizmos() {
		Vector3 size = gameObject.GetComponent<BoxCollider> ().size;
		
		Gizmos.color = gizmoColor;
		Gizmos.DrawCube (transform.position, size);
	}
}
