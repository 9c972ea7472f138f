/*
 * Holds night-cup schedule IDs for the current, previous and next cup, the current and previous
 * results, and two league rankings. The result objects are created with the instance. Clear resets
 * them in place rather than replacing them, so they stay the same objects.
 */
using UnityEngine;
using Network;


public class NightCupInfo
{
    /// <summary>
    /// Values are not contiguous (0, 1, 2, 5, 7), so an int cast to this enum must use exactly
    /// these numbers to land on a named member.
    /// </summary>
    public enum NIGHT_CUP_RAGIST_STATE : int
    {
        NOT_RAGIST = 0,          // エントリー権なし
        NOT_SIGNUP = 1,          // エントリー権あり参加登録していない
        SIGNUP = 2,              // エントリー権あり参加登録している
        SIGNUP_NON_ENTRY = 5,    // 戦績権利無し参加している
        SIGNUP_ENTRY = 7,        // 戦績権利有り参加している
    }

    public int current_night_cup_schedule_id = 0;                                    // 現在「能登リーグ」を特定する id
    public int previous_night_cup_schedule_id = 0;                                   // 前期「能登リーグ」を特定する id
    public int next_night_cup_schedule_id = 0;                                       // 翌期「能登リーグ」を特定する id

    public NightCupResultInfo current_night_cup_result = new NightCupResultInfo();          // 現在「能登リーグ」の Result データ
    public NightCupResultInfo previous_night_cup_result = new NightCupResultInfo();         // 前期「能登リーグ」の Result データ

    public int league_ranking_in_hometown;                       // 地元での能登リーグの順位
    public int league_ranking;                                   // リーグの順位
	
    public NightCupInfo()
    {
    }

    public void Clear()
    {
		current_night_cup_schedule_id= 0;
		previous_night_cup_schedule_id= 0;
		next_night_cup_schedule_id= 0;

		current_night_cup_result.Clear();
		previous_night_cup_result.Clear();

		league_ranking_in_hometown = 0;
		league_ranking = 0;
	}
	
}
