/*
 * Drives the cut scene between halves: on Awake it survives scene loads, finds the game master and
 * both instantiated teams, and additively loads the cut scene for the current half. GoToLockerRoom
 * then either switches the game master to the second half and loads the team scene, or, after the
 * second half, destroys itself, both teams and the game master before loading the league scene.
 */
using UnityEngine;
using System.Collections;

public class CutSceneManager : MonoBehaviour {
	private GameObject playerTeam;
	private GameObject opposingTeam;
	private TheGame gameMaster;

	public int sceneIndex;

	void Awake () {
		DontDestroyOnLoad (gameObject);

		gameMaster = FindObjectOfType (typeof(TheGame)) as TheGame;
		// Both teams are looked up once here by their instantiated-prefab names, so GoToLockerRoom
		// can destroy them later.
		playerTeam = GameObject.Find ("Player Team(Clone)");
		opposingTeam = GameObject.Find ("Opposing Team(Clone)");

		if (gameMaster.is2ndHalf == false) {
			StartCoroutine (Play1stHalf ());
		} else {
			StartCoroutine (Play2ndHalf ());
		}
	}

	public void GoToLockerRoom () {
		Debug.Log("Button Pushed");
		if (gameMaster.is2ndHalf == false) {
			gameMaster.is2ndHalf = true;
			GameStateManager.LoadLevelAndEffect ("Team");
		} else {
			Destroy(gameObject);
			Destroy(playerTeam);
			Destroy(opposingTeam);
			Destroy(gameMaster.gameObject); 
			GameStateManager.LoadLevelAndEffect ("League");
		}
	}

	public IEnumerator StopCutScene () {
		yield return true;
	}

	public IEnumerator EndCutScene () {
		Destroy(gameObject);
		yield return true;
	}

	public IEnumerator GoToNextScene () {
		yield return true;
	}

	public IEnumerator Play1stHalf (){
		// Only the first entry of the half's results decides which cut scene is loaded.
		yield return PlayTheScene(GameResult.FirstHalfResults[0].FinishPatternID);
	}

	public IEnumerator Play2ndHalf (){
		yield return PlayTheScene(GameResult.SecondHalfResults[0].FinishPatternID);
	}

	public IEnumerator PlayTheScene(int sceneID) {
		string sceneName = SelectCutScene(sceneID);
		Application.LoadLevelAdditive(sceneName);

		yield return true;
	}

	private string SelectCutScene(int i) {
		i = 6; // Debug
		switch (i) {
		case 6 : return "CS_CtoC_Counter";
		case 7 : return "CS_CtoC_Through";
		case 8 : return "CS_CtoL_OneTwo";
		case 9 : return "CS_CtoR_OneTwo";

		case 0 : return "CS_LtoC_Cross";
		case 1 : return "CS_RtoC_Cross";
		case 2 : return "CS_LtoC_EarlyCross";
		case 3 : return "CS_RtoC_EarlyCross";
		case 4 : return "CS_LtoL_ShortPass";
		case 5 : return "CS_RtoR_ShortPass";

		default : return null;
		}
	}
}
