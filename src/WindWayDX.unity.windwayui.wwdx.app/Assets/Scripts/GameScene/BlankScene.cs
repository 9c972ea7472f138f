/*
 * On awake, frees unreferenced assets, asks the game state manager to load the "Team" level, and
 * sets up the camera; the other messages only log or do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BlankScene : MonoBehaviour
{
	public void Awake()
	{
		Debug.Log("BlankScene#Awake");
		Resources.UnloadUnusedAssets();
		GameStateManager.LoadLevelAndEffect("Team");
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
}
