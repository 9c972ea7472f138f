/*
 * Polls once per frame until the shared CutScene's progress reaches Level2. It then grows this
 * object over scalingTime from a scale of x 2.96, y 0.47 back to its scene scale, using easeType.
 */
using UnityEngine;
using System.Collections;

public class MovingText_Win : MonoBehaviour
{
	public float scalingTime;
	public iTween.EaseType easeType;
	private CutScene cutScene;
	private bool canStart;

	private void Awake()
	{
		cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
	}

	private IEnumerator Start()
	{
		yield return StartCoroutine(WaitForGoSign());

		iTween.ScaleFrom(gameObject, iTween.Hash("x", 2.96f, "y", 0.47f, "time", scalingTime, "easetype", easeType));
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
