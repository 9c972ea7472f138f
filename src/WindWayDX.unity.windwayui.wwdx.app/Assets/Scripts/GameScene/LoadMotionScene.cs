/*
 * On awake, loads avatar motion, starts the cut scene for the first first-half result's finish
 * pattern, and sets up the camera; PlayTheScene calls SetDeviceSleep(false) before loading
 * "LoadMotion".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMotionScene : MonoBehaviour
{
	public void Awake()
	{
		Debug.Log("LoadMotionScene#Awake");

		PlayerAvatar.AvatarController.LoadMotion2();
		StartCoroutine(CutScene.PlayTheScene(GameResult.FirstHalfResults[0].FinishPatternID));
		CameraUtility.setupCamera();
	}

	public void OnDestroy()
	{
		Debug.Log ("OnDestroy");
	}
	
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
	}
	
	public static IEnumerator PlayTheScene()
	{
		MemoryUtility.SetDeviceSleep(false);
		Application.LoadLevel("LoadMotion");
		yield return true;
	}
}
