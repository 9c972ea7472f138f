/*
 * Animates the score display after a goal: both team emblems and both score objects follow named
 * iTweenPath paths, then a flash plays and they are pushed forward. Start launches the four moves
 * and three coroutines that run side by side. If the cut scene's resultSceneSkipFlag is raised,
 * StopMoving fades out, pauses the tweens and snaps each object to its path's last node. Emblems
 * come from the CutScene found in Awake; score objects are looked up by name.
 */
using System.Collections;
using UnityEngine;

public class ShowingScore : MonoBehaviour
{
	CutScene cutScene;
	public float playerScoreMovingTime;
	public iTween.EaseType easeTypePlayerScore;
	public float opponentScoreMovingTime;
    public iTween.EaseType easeTypeOpponentScore;
    public float playerEmblemMovingTime;
    public iTween.EaseType easeTypePlayerEmblem;
    public float opponentEmblemMovingTime;
    public iTween.EaseType easeTypeOpponentEmblem;
	public ScreenFadeInOut flashScreen;
	
	GameObject playerTeamScore;
	GameObject opponentScore;
	
	Vector3[] nodes;
	Vector3 pos;
	
	bool canStart;
	
	void Awake()
	{
		// Any exception during these lookups is swallowed.
		try
		{
			playerTeamScore = GameObject.Find("PlayerTeamScore");
			opponentScore = GameObject.Find("OpposingTeamScore");
			cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
		}
		catch
		{
			;
		}
	}
	
	void Start()
	{
		try
		{
			// Each move takes its own time and ease type from the inspector fields. An exception
			// in one call skips the calls after it inside this try block.
			iTween.MoveTo(cutScene.playerTeamEmblem,iTween.Hash("path", iTweenPath.GetPath("Player Emblem"),"time",playerEmblemMovingTime,"easetype",easeTypePlayerEmblem,"movetopath",false));
			iTween.MoveTo(cutScene.opposingTeamEmblem,iTween.Hash("path", iTweenPath.GetPath("Opponent Emblem"),"time",opponentEmblemMovingTime,"easetype",easeTypeOpponentEmblem,"movetopath",false));
			iTween.MoveTo(playerTeamScore,iTween.Hash("path", iTweenPath.GetPath("Player Score"),"time",playerScoreMovingTime,"easetype",easeTypePlayerScore,"movetopath",false));
			iTween.MoveTo(opponentScore,iTween.Hash("path", iTweenPath.GetPath("Opponent Score"),"time",opponentScoreMovingTime,"easetype",easeTypeOpponentScore,"movetopath",false));
		}
		catch
		{
			;
		}

		StartCoroutine(Flash());
		StartCoroutine(StopMoving());
		StartCoroutine(ShowPlayerTeamScore());
	}

    IEnumerator ShowPlayerTeamScore()
    {
        // The player score's mesh is made visible 0.1 s before its move ends; with a 2 s move it
        // appears at 1.9 s.
        yield return new WaitForSeconds(playerScoreMovingTime - 0.1f);
        playerTeamScore.GetComponent<MeshRenderer>().enabled = true;
        yield return true;
    }

	IEnumerator Flash()
	{
		// ゴール後flash
		yield return new WaitForSeconds(playerScoreMovingTime + flashScreen.fadeInTime);
		if ( ! cutScene.resultSceneSkipFlag ) {
			flashScreen.FadeOut();
		}
		
		// 前に進む
		yield return new WaitForSeconds(0.5f);
		// Half a second later, every object is placed 101 units further along z than its path's
		// end.
		MoveForward();
	}
	
	IEnumerator StopMoving()
	{
		// Continues only once WaitForGoSign sees the skip flag; without a skip, this coroutine
		// keeps waiting.
		yield return StartCoroutine(WaitForGoSign());
		
		Debug.Log("Skip");
		flashScreen.FadeOut();
        iTween.Pause(cutScene.playerTeamEmblem);
        nodes = iTweenPath.GetPath("Player Emblem");
        // The last node of each path is the resting place. After Pause stops the path tween, a
        // 0.01 s MoveTo jumps the object there.
        pos = nodes[nodes.Length - 1];
        iTween.MoveTo(cutScene.playerTeamEmblem,pos,0.01f);
        iTween.Pause(cutScene.opposingTeamEmblem);
        nodes = iTweenPath.GetPath("Opponent Emblem");
        pos = nodes[nodes.Length - 1];
		iTween.MoveTo(cutScene.opposingTeamEmblem,pos,0.01f);
		iTween.Pause(playerTeamScore);
        nodes = iTweenPath.GetPath("Player Score");
        pos = nodes[nodes.Length - 1];
		iTween.MoveTo(playerTeamScore,pos,0.01f);
		iTween.Pause(opponentScore);
        nodes = iTweenPath.GetPath("Opponent Score");
        pos = nodes[nodes.Length - 1];
        iTween.MoveTo(opponentScore,pos,0.01f);
	}
	
	IEnumerator WaitForGoSign()
	{
		// Polls the flag once per frame; canStart is set only here and then stays true.
		while ( ! canStart ) {
			if ( cutScene.resultSceneSkipFlag ) {
				canStart = true;
			}
			yield return null;
		}
		yield return true;
	}
	
	public void MoveForward()
    {
        nodes = iTweenPath.GetPath("Player Emblem");
        pos = nodes[nodes.Length - 1];
        pos = pos + new Vector3(0,0,101);
        iTween.MoveTo(cutScene.playerTeamEmblem, pos, 0.01f);
        nodes = iTweenPath.GetPath("Opponent Emblem");
        pos = nodes[nodes.Length - 1];
        pos = pos + new Vector3(0,0,101);
		iTween.MoveTo(cutScene.opposingTeamEmblem, pos, 0.01f);
        nodes = iTweenPath.GetPath("Player Score");
        pos = nodes[nodes.Length - 1];
        pos = pos + new Vector3(0,0,101);
		iTween.MoveTo(playerTeamScore, pos, 0.01f);
        nodes = iTweenPath.GetPath("Opponent Score");
        pos = nodes[nodes.Length - 1];
        pos = pos + new Vector3(0,0,101);
        iTween.MoveTo(opponentScore, pos, 0.01f);
    }
}
