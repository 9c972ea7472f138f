/*
 * Drives the result cut scene for a draw. Start, which Unity runs as a coroutine, starts
 * ChangeFlag and ChangeBGM in parallel, stops the music and turns the stadium 180 degrees about Y.
 * Unless isDebug is set, it loads both teams' emblem icons; it then casts and positions the
 * players and fills the scores, hiding the player team's label. BGM_DRAW starts 2.5 s in, when
 * ChangeFlag moves progress to Level2, or 0.05 s after resultSceneSkipFlag is set.
 */
using System.Collections;
using UnityEngine;


public class Result_Draw : CutScene
{
	public Label playerTeamScore;
	public Label opposingTeamScore;
	private bool canStart;

	private IEnumerator Start()
	{
		StartCoroutine(ChangeFlag());
		StartCoroutine(ChangeBGM());
		Sound.StopBgm();
		stadium.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);

		if (isDebug == false)
		{
			UserData ud = GameStateManager.UserData.Value;
			EmblemData thisEmblem = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(ud.emblem_id);
			playerTeamEmblem.renderer.material.mainTexture = thisEmblem.LoadIcon();
			thisEmblem = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(GameResult.opponentEmblemID);
			opposingTeamEmblem.renderer.material.mainTexture = thisEmblem.LoadIcon();
		}

		yield return StartCoroutine(SelectMembers());

		Positioning(false);
		playerTeamScore.Text = GameResult.playerTeamScoreInCutScenes.ToString();
		playerTeamScore.renderer.enabled = false;
		opposingTeamScore.Text = GameResult.opposingTeamScoreInCutScenes.ToString();
	}

	private IEnumerator SelectMembers()
	{
		if (isDebug == false)
		{
			// Roles come from fixed roster slots, so the opposing team needs at least eight field
			// players and the player team ten.
			lastPasserOpponent = opposingTeam.fieldPlayers[0];
			lastPasser = opposingTeam.fieldPlayers[1];
			initiator = opposingTeam.fieldPlayers[5];
			initiatorOpponent = opposingTeam.fieldPlayers[6];
			shooterOpponent = opposingTeam.fieldPlayers[7];

			otherAttackerB = playerTeam.fieldPlayers[5];
			otherAttackerC = playerTeam.fieldPlayers[6];
			otherDefenderA = playerTeam.fieldPlayers[7];
			otherAttackerA = playerTeam.fieldPlayers[8];
			shooter = playerTeam.fieldPlayers[9];
			theKeeper = playerTeam.goalKeeper;
		}
		yield return true;
	}

	private IEnumerator ChangeFlag()
	{
		// canNotSkip stays set for the first 2.5 s. The later switch to Level2 also releases any
		// MovingText object polling progress.
		canNotSkip = true;
		yield return new WaitForSeconds(2.5f);

		if (progress != CutScene.Progress.Level2)
		{
			progress = CutScene.Progress.Level2;
			yield return new WaitForSeconds(0.05f);
			Sound.PlayBgm(BGM_DRAW);
			canNotSkip = false;
		}
	}

	private IEnumerator ChangeBGM()
	{
		yield return StartCoroutine(WaitForGoSign());
		yield return new WaitForSeconds(0.05f);
		Sound.PlayBgm(BGM_DRAW);
	}

	private IEnumerator WaitForGoSign()
	{
		while (canStart == false)
		{
			if (resultSceneSkipFlag)
			{
				canStart = true;
			}
			yield return null;
		}
		yield return true;
	}
}
