/*
 * Holds this text in place until the shared CutScene's progress reaches Level2, polling once per
 * frame from the coroutine Start. Over alphaTime it then slides in from startPos to its placed
 * position and fades up from transparent.
 */
using UnityEngine;
using System.Collections;

public class MovingText_Draw : MonoBehaviour
{
	public float alphaTime;
	public iTween.EaseType easeType;
	public Vector3 startPos = Vector3.zero;
	private CutScene cutScene;
	private bool canStart;

	private void Awake()
	{
		cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
	}

	private IEnumerator Start()
	{
		yield return StartCoroutine(WaitForGoSign());
		
		iTween.MoveFrom(gameObject, iTween.Hash("position", startPos, "time", alphaTime, "easetype", easeType));
		iTween.FadeFrom(gameObject, iTween.Hash("alpha", 0, "time", alphaTime, "easetype", easeType));
	}

	private void Update()
	{
	}

	private IEnumerator WaitForGoSign()
	{
		while (canStart == false)
		{
			if (cutScene.progress == CutScene.Progress.Level2)
			{
				canStart = true;
			}
			yield return null;
		}
		yield return true;
	}
}
