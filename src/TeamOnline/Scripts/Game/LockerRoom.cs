/*
 * Spawns the game object and the opposing team from the league manager's current opponent, then
 * loads the Blank scene once that team exists.
 */
using UnityEngine;

public class LockerRoom : MonoBehaviour {
    public LeagueManager leagueManager;
	public GameObject theGame;
	
	public void GoToLockerRoom()
	{
		Instantiate(theGame, Vector3.zero, Quaternion.identity);
		Team team = OpposingTeamManager.InstantiateOpposingTeam(leagueManager.opponent).GetComponent<Team>();
		
		if(team)
			GameStateManager.LoadLevelAndEffect("Blank");
	}
	
}
