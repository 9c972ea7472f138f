/*
 * Builds an opponent as a new GameObject named "Opposing Team" carrying a Team component, filled
 * from user, NPC or legend club data. No players are created here. Each factory sets userOrNPC to
 * match its source.
 */
using UnityEngine;
//using TheGame;

/// <summary>
/// 相手チーム管理
/// オブジェクトを持つ
/// </summary>
public class OpposingTeamManager : MonoBehaviour {
    public TheGame.MatchType matchType;

    public static GameObject InstantiateOpposingTeam(OpponentData oppData)
    {
        GameObject opposingTeam = new GameObject("Opposing Team");
        Team teamInfo = opposingTeam.AddComponent<Team>();
        teamInfo.teamName = oppData.user.club_name;
        teamInfo.teamSource = oppData;
        teamInfo.userOrNPC = OpponentType.UserTeam;
        teamInfo.emblermID = oppData.user.emblem_id;
        // Unlike the NPC and legend factories, no formation id is set here. Captain and star come
        // from the opponent's user_team.
        teamInfo.captainPlayerID = oppData.user_team.captain_user_footballer_id;
        teamInfo.starPlayerID = oppData.user_team.star_player_user_footballer_id;
       
        return opposingTeam;
    }

    public static GameObject InstantiateNPCTeam(NpcClubData npcData, int formation_id)
    {
        GameObject opposingTeam = new GameObject("Opposing Team");
        Team teamInfo = opposingTeam.AddComponent<Team>();
        teamInfo.teamName = npcData.name;
        teamInfo.npcTeamSource = npcData;
        teamInfo.userOrNPC = OpponentType.NpcTeam;
        teamInfo.emblermID = npcData.emblem_id;
        teamInfo.SelectedFormationID = formation_id;

        // NPC teams get no captain and no star player.
        teamInfo.captainPlayerID = null;
        teamInfo.starPlayerID = null;

        return opposingTeam;
    }

    public static GameObject InstantiateLegendTeam(LegendClubData legendData, int formation_id)
    {
        GameObject opposingTeam = new GameObject("Opposing Team");
        Team teamInfo = opposingTeam.AddComponent<Team>();
        teamInfo.teamName = legendData.name;
        teamInfo.legendSource = legendData;
        teamInfo.userOrNPC = OpponentType.LegendTeam;
        teamInfo.emblermID = legendData.emblem_id;
        teamInfo.SelectedFormationID = formation_id;
        // The captain comes from the legend schedule named in the current
        // GameStateManager.LegendInfo, and the same id is also used as the star player.
        LegendInfo legendInfo = GameStateManager.LegendInfo.Value;
        LegendScheduleData legendScheduleData = LegendScheduleDataManager.GetData(legendInfo.legend_schedule_id);
        long captain_id = legendScheduleData.captain_id;
        teamInfo.captainPlayerID = captain_id;
        teamInfo.starPlayerID = captain_id;

        return opposingTeam;
    }

    public static Team SetOpposingPlayers(Team team)
    {
        return team;
    }
}
