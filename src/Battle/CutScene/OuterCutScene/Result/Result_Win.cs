/*
 * Plays the victory result cut scene: it turns the stadium around, shows both team emblems and the
 * two cut-scene scores, and places the home side's players. Start launches the flag and music
 * coroutines in parallel, then waits for SelectMembers before Positioning. ChangeFlag holds
 * skipping off for 2.5 s, then moves progress to Level2 and starts BGM_WIN. ChangeBGM plays the
 * same track once WaitForGoSign sees resultSceneSkipFlag.
 */
using UnityEngine;
using System.Collections;

public class Result_Win : CutScene
{
	public Label playerTeamScore, opposingTeamScore;

	bool canStart = false;

	IEnumerator Start ()
	{
		StartCoroutine (ChangeFlag ());
		StartCoroutine (ChangeBGM ());
		Sound.StopBgm ();

		// Half a turn around the vertical axis, so the stadium faces the other way for this scene.
		stadium.transform.localRotation = Quaternion.Euler (0f, 180f, 0f);
		
		// In debug runs the emblem lookups are skipped and the emblem textures are left as they
		// are.
		if (!isDebug) {
			UserData data = GameStateManager.UserData.Value;
			EmblemData emblemData = EmblemDataManager.Get (data.emblem_id);
			playerTeamEmblem.renderer.material.mainTexture = emblemData.LoadIcon ();
			emblemData = EmblemDataManager.Get (GameResult.opponentEmblemID);
			opposingTeamEmblem.renderer.material.mainTexture = emblemData.LoadIcon ();
		}

		yield return StartCoroutine (SelectMembers ());
		Positioning (false);

		playerTeamScore.Text = GameResult.playerTeamScoreInCutScenes.ToString ();
		playerTeamScore.renderer.enabled = false;

		opposingTeamScore.Text = GameResult.opposingTeamScoreInCutScenes.ToString ();
	}

	IEnumerator SelectMembers ()
	{
		if (!isDebug) {
			theKeeper = playerTeam.goalKeeper;
			initiator = playerTeam.fieldPlayers [0];
			initiatorOpponent = playerTeam.fieldPlayers [1];
			lastPasser = playerTeam.fieldPlayers [2];
			lastPasserOpponent = playerTeam.fieldPlayers [3];
			shooter = playerTeam.fieldPlayers [4];
			shooterOpponent = playerTeam.fieldPlayers [5];
			otherAttackerA = playerTeam.fieldPlayers [6];
			otherAttackerB = playerTeam.fieldPlayers [7];
			otherAttackerC = playerTeam.fieldPlayers [8];
			otherDefenderA = playerTeam.fieldPlayers [9];
		}
		yield return true;
	}

	IEnumerator ChangeFlag ()
	{
		canNotSkip = true;
		yield return new WaitForSeconds (2.5f);

		// When progress is already Level2 at this point, nothing below runs, so canNotSkip is left
		// true.
		if (progress != Progress.Level2) {
			progress = Progress.Level2;
			yield return new WaitForSeconds (0.05f);
			Sound.PlayBgm (BGM_WIN);
			canNotSkip = false;
		}
	}

	IEnumerator ChangeBGM ()
	{
		yield return StartCoroutine (WaitForGoSign ());
		yield return new WaitForSeconds (0.05f);
		Sound.PlayBgm (BGM_WIN);
	}

	IEnumerator WaitForGoSign ()
	{
		while (!canStart) {

			if (resultSceneSkipFlag) {
				canStart = true;
			}
			yield return null;
		}
		yield return true;
	}
}
