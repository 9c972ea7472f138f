/*
 * Handles the two skip buttons of a cut scene, skipping either this scene or all of them. Each
 * press is refused while the cut scene's canNotSkip is set or after any earlier press. An accepted
 * press logs a tutorial analytics event, disables the UIButton and starts a coroutine. That
 * coroutine fades out to black before handing control to the cut scene. The static pushed flag is
 * shared by every instance, and other scripts read it to stop their own effects.
 */
using UnityEngine;
using System.Collections;
using Analytics;

public class SceneSkipButton : MonoBehaviour
{
	public CutScene cutScene;
	/// <summary>
	/// Static, so one press blocks both buttons and is visible to triggers; Awake clears it for
	/// each new scene.
	/// </summary>
	public static bool pushed = false;

	void Awake ()
	{
		pushed = false;
	}

	public void ButtonPushed ()
	{
		if (!pushed) {
			if (!cutScene.canNotSkip) {
				Debug.Log ("Skip Button Pushed");

				// Analytics are only logged during this tutorial step, with separate events for
				// the first and second half.
				if (GameStateManager.UserData.Value.tutorial == TutorialState.TRAINING_MATCH_PUSH_BUTTON_START) {
					TheGame theGame = FindObjectOfType (typeof(TheGame)) as TheGame;
					if (!theGame.is2ndHalf) {
						Flurry.Instance.LogEvent (FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_SKIP_1);
					} else {
						Flurry.Instance.LogEvent (FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_SKIP_2);
					}
				}

				pushed = true;
				// Disabling the button as well as setting pushed prevents a second press from
				// starting another coroutine.
				gameObject.GetComponent<UIButton> ().enabled = false;

				StartCoroutine (SkipThisScene ());
			}
		}
	}

	public void SkipAll ()
	{
		if (!pushed) {
			if (!cutScene.canNotSkip) {
				Debug.Log ("All Skip Button Pushed");

				if (GameStateManager.UserData.Value.tutorial == TutorialState.TRAINING_MATCH_PUSH_BUTTON_START) {
					TheGame theGame = FindObjectOfType (typeof(TheGame)) as TheGame;
					if (!theGame.is2ndHalf) {
						Flurry.Instance.LogEvent (FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_ALL_SKIP_1);
					} else {
						Flurry.Instance.LogEvent (FirstLoginEvent.EVENT_NAME, FlurryEvent.PARAMETER_KEY, FirstLoginEvent.TRAINING_ALL_SKIP_2);
					}
				}

				pushed = true;
				gameObject.GetComponent<UIButton> ().enabled = false;

				StartCoroutine (SkipAllScenes ());
			}
		}
	}

	/// <summary>
	/// Waits for the fade plus 0.15 s (for example 1.15 s with a 1 s fade), runs any free-kick
	/// replay whose component is attached, then picks where to resume.
	/// </summary>
	IEnumerator SkipThisScene ()
	{
		cutScene.blackScreen.FadeOut ();
		yield return new WaitForSeconds (cutScene.blackScreen.fadeOutTime + 0.15f);

		if (cutScene.GetComponent<FoulNearPenaltyArea> () != null) {
			yield return StartCoroutine (cutScene.ShortRangeFK ());
		}

		if (cutScene.GetComponent<Foul> () != null) {
			yield return StartCoroutine (cutScene.LongRangeFK ());
		}

		// A goal or a foul outside a goal scene goes to the celebration or the penalty kick, and
		// every other case goes straight to GoToNextScene.
		if (cutScene.levelOfSuccess == FinishPattern.Result.Goaled) {

			if (!CutScene.isGoalScene) {
				yield return StartCoroutine (cutScene.RunningAfterGoal ());
				yield break;
			} else {
				yield return StartCoroutine (cutScene.GoToNextScene ());
				yield break;
			}

		} else if (cutScene.levelOfSuccess == FinishPattern.Result.Fauled) {

			if (!CutScene.isGoalScene) {
				yield return StartCoroutine (cutScene.StartPK ());
				yield break;
			} else {
				yield return StartCoroutine (cutScene.GoToNextScene ());
				yield break;
			}

		} else {
			yield return StartCoroutine (cutScene.GoToNextScene ());
			yield break;
		}
	}

	IEnumerator SkipAllScenes ()
	{
		cutScene.blackScreen.FadeOut ();
		yield return new WaitForSeconds (cutScene.blackScreen.fadeOutTime + 0.15f);

		yield return StartCoroutine (cutScene.SkipAllScenes ());
	}

	IEnumerator EndResultScene ()
	{
		// Only result scenes remove the ShowingScore object.
		if (cutScene.isResultScene) {
			ShowingScore scoreObject = (FindObjectOfType (typeof(ShowingScore))) as ShowingScore;
			Destroy (scoreObject.gameObject);
			scoreObject = null;
		}
		yield return true;
	}
}
