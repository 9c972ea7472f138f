/*
 * Cup state received from the server: current, previous and next schedule ids, registration
 * states, results and league rankings. Schedule ids of 0 or less are treated as absent.
 */
using UnityEngine;
using Network;


/// <summary>
/// 杯戦の状態（MessageGetCupInfo で受け取る）
/// </summary>
public class CupInfo
{
    public int current_cup_schedule_id = 0;                 // 現在の杯戦を特定する id
    public int previous_cup_schedule_id = 0;                // 前回の杯戦を特定する id
    public int next_cup_schedule_id = 0;                    // 次回の杯戦を特定する id

    public int current_cup_schedule_registration_state = 0; // 現在の杯戦の登録状態 (CupRegistationState)
    public int next_cup_schedule_registration_state = 0;    // 次回の杯戦の登録状態 (CupRegistationState)

    public CupResultInfo current_cup_result = new CupResultInfo();     // 現在の杯戦の成績
    public CupResultInfo previous_cup_result = new CupResultInfo();    // 前回の杯戦の成績

    public int league_ranking_in_hometown;                  // 地元での順位
    public int league_ranking;                              // 全国での順位

    public CupInfo()
    {
    }

    /// <summary>
    /// 次回の杯戦は予選無しで登録済みか
    /// </summary>
    public bool IsNextRagistStateNonEntry()
    {
        // True only for SUCCESS_NPC (2). Every other state, including 0, gives false.
        return next_cup_schedule_registration_state == (int)CupRegistationState.SUCCESS_NPC;
    }

    /// <summary>
    /// デッキを登録する杯戦（次回、無ければ現在）のスケジュール
    /// </summary>
    public CupScheduleData getRagistationCup()
    {
        // The next schedule wins when positive. Next 0 and current 12 give 12. If both are 0, the
        // method returns null without a lookup.
        int scheduleId = (next_cup_schedule_id > 0) ? next_cup_schedule_id : current_cup_schedule_id;
        if (scheduleId <= 0)
        {
            return null;
        }
        return CupScheduleDataManager.Get(scheduleId);
    }
}
