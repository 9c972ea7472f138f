/*
 * Per-phase cup results held in parallel four-slot arrays, indexed by phase number minus one.
 * Clear reallocates every array and marks every phase LOSE. Convert rebuilds from a server
 * ResCupResultInfo and fills slots the server omits with 0 or false.
 */
using UnityEngine;
using System;
using Network;


/// <summary>
/// 杯戦の成績（配列は杯戦のフェーズ毎、フェーズ番号-1が添字）
/// </summary>
public class CupResultInfo
{
    public enum PASSED : int
    {
        LOSE = 1,
        WIN = 2,
        WIN_BY_DEFAULT = 3,
    }

    /// <summary>
    /// Every array has this length. Phases 1 to 4 map to indices 0 to 3, and any other phase number
    /// throws in GetGroupNumber.
    /// </summary>
    private const int PHASE_NUM = 4;    // CupPhase の数

    public int cup_number;
    public int[] group_number;
    public int[] ranking;
    public PASSED[] passed;
    public int[] win_cnt;
    public int[] lose_cnt;
    public int[] draw_cnt;
    public bool[] result_viewed;        // 見たかどうか
    public int[] score_diff;            // 得失点差

    public CupResultInfo()
    {
        Clear();
    }

    public void Clear()
    {
        cup_number = 0;
        group_number = new int[PHASE_NUM];
        ranking = new int[PHASE_NUM];
        passed = new PASSED[PHASE_NUM];
        win_cnt = new int[PHASE_NUM];
        lose_cnt = new int[PHASE_NUM];
        draw_cnt = new int[PHASE_NUM];
        result_viewed = new bool[PHASE_NUM];
        score_diff = new int[PHASE_NUM];
        for (int i = 0; i < PHASE_NUM; i++)
        {
            // New arrays hold 0, which is not a named PASSED member, so LOSE is set explicitly.
            passed[i] = PASSED.LOSE;
        }
    }

    public bool Convert(ResCupResultInfo _info)
    {
        // Cleared first, so a null input leaves a fully reset object and returns false.
        Clear();
        if (_info == null)
        {
            return false;
        }

        // A missing schedule id becomes 0.
        this.cup_number = _info.cup_schedule_id.GetValueOrDefault();
        for (int i = 0; i < PHASE_NUM; i++)
        {
            this.group_number[i] = this.ConvertInt(_info.group_no, i);
            this.ranking[i] = this.ConvertInt(_info.ranking, i);
            // A short array gives (PASSED)0 for the missing phases. passed [2] yields WIN for
            // phase 1 and 0 for phases 2 to 4.
            this.passed[i] = (PASSED)this.ConvertInt(_info.passed, i);
            this.win_cnt[i] = this.ConvertInt(_info.win, i);
            this.lose_cnt[i] = this.ConvertInt(_info.lose, i);
            this.draw_cnt[i] = this.ConvertInt(_info.draw, i);
            this.result_viewed[i] = _info.result_viewed != null && i < _info.result_viewed.Length && _info.result_viewed[i];
            this.score_diff[i] = this.ConvertInt(_info.goal_diff, i);
        }
        return true;
    }

    public int GetGroupNumber(int _cup_number, int _phase_number)
    {
        // A different cup number returns 0 instead of this cup's group.
        if (this.cup_number != _cup_number)
        {
            return 0;
        }
        return this.group_number[_phase_number - 1];
    }

    private int ConvertInt(int[] _data, int _index)
    {
        // A null or too-short array reads as 0 for that phase.
        if (_data != null && _index < _data.Length)
        {
            return _data[_index];
        }
        return 0;
    }
}
