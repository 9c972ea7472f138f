/*
 * Scales a full-screen overlay to the display and tweens its colour to fade the scene in or out.
 * Start can hold the fade-in until the cut scene reaches a given progress stage, then waits an
 * optional delay.
 */
using UnityEngine;
using System.Collections;

public class ScreenFadeInOut : MonoBehaviour
{

	public CutScene cutScene;

	public bool useFlag;

	public CutScene.Progress whenStart;
	bool canStart = false;

	public float waitTime;

	public float fadeInTime = 1.0f;
	public float fadeOutTime = 1.0f;

	public Color fadeInColor = new Color (0.0f, 0.0f, 0.0f, 0.0f);
	public Color fadeOutColor = new Color (0.0f, 0.0f, 0.0f, 0.0f);

	void Awake ()
	{
		// Each axis ratio is clamped to at least 1, and the smaller one is taken and then
		// multiplied by 1.5. For example, 1920×1080 gives 2 and 1.6875, so the scale is 2.53,
		// while 800×600 gives 1.5.
		float openingXScale = Screen.width / 960f;
		if (openingXScale < 1f) {
			openingXScale = 1f;
		}
		float openingYScale = Screen.height / 640f;
		if (openingYScale < 1f) {
			openingYScale = 1f;
		}
		float openingMinScale = openingXScale;
		if (openingMinScale > openingYScale) {
			openingMinScale = openingYScale;
		}
		openingMinScale *= 1.5f;
		
		Vector3 scale = this.gameObject.transform.localScale;
		scale.x *= openingMinScale;
		scale.y *= openingMinScale;
		scale.z *= 1.0f;
		this.gameObject.transform.localScale = scale;

		// The reference set in the Inspector is replaced here by whichever CutScene is found in
		// the scene.
		cutScene = FindObjectOfType (typeof(CutScene)) as CutScene;
	}

	IEnumerator Start ()
	{
		if (useFlag) {
			yield return StartCoroutine (WaitForGoSign ());
			canStart = false;
		}
		if (waitTime > 0f) {
			yield return new WaitForSeconds (waitTime);
		}

		FadeIn ();
	}

	void Update ()
	{
	
	}

	public void FadeIn ()
	{
		iTween.ColorTo (gameObject, fadeInColor, fadeInTime);
	}
	
	public void FadeOut ()
	{
		iTween.ColorTo (gameObject, fadeOutColor, fadeOutTime);
	}

	IEnumerator WaitForGoSign ()
	{
		while (!canStart) {

			if (cutScene.progress == whenStart) {
				canStart = true;
			}
			yield return null;
		}
		yield return true;
	}
}
