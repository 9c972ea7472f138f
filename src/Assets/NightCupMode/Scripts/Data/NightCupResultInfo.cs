/*
 * Holds one user's night-cup result, filled from a response object by Convert. Every missing
 * nullable value becomes 0 or false through ConvertInt and ConvertBool.
 */
using UnityEngine;
using System;
using Network;


public class NightCupResultInfo
{
    public enum PASSED : int
    {
        LOSE = 1,
        WIN = 2,
        WIN_BY_DEFAULT = 3,
    }

    public int cup_number;
    public int user_id;
    public int region_id;
    public int block_id;
    public int area_id;
    public int hometown_id;
    public int level;
    public int group_number;
    public int win_point;
    public int ranking;
    public PASSED passed;
    public int win_cnt;
    public int lose_cnt;
    public int draw_cnt;
    public bool result_viewed;          // 見たかどうか

    public int score_diff;    	        // 得失点差
	
    public NightCupResultInfo()
    {
        Clear();
    }

    /// <summary>
    /// Resets most fields and sets passed to LOSE; block_id and score_diff keep their values.
    /// </summary>
    public void Clear()
    {
        cup_number = 0;
        user_id = 0;
        region_id = 0;
        area_id = 0;
        hometown_id = 0;
        level = 0;
        group_number = 0;
        win_point = 0;
        ranking = 0;
        passed = PASSED.LOSE;
        win_cnt = 0;
        lose_cnt = 0;
        draw_cnt = 0;
        result_viewed = false;
    }

    /// <summary>
    /// When _info is null, returns false and clears everything Clear resets. region_id, block_id,
    /// area_id and hometown_id are not set here. A missing passed value becomes 0, which the cast
    /// stores even though no PASSED member has that value.
    /// </summary>
    public bool Convert(ResNightCupResultInfo _info)
    {
        if (_info == null)
        {
            Clear();
            return false;
        }

        this.cup_number = this.ConvertInt( _info.night_cup_schedule_id );
        this.user_id = this.ConvertInt( _info.user_id );
        this.level = this.ConvertInt( _info.level );
        this.group_number = this.ConvertInt( _info.group_no );
        this.win_point = this.ConvertInt( _info.point );
        this.ranking = this.ConvertInt( _info.ranking );
        this.passed = ( PASSED )this.ConvertInt( _info.passed );
        this.win_cnt = this.ConvertInt( _info.win );
        this.lose_cnt = this.ConvertInt( _info.lose );
        this.draw_cnt = this.ConvertInt( _info.draw );
        this.result_viewed = this.ConvertBool( _info.result_viewed );
        this.score_diff = this.ConvertInt( _info.goal_diff );
        return true;
    }

    /// <summary>
    /// Returns group_number only when the stored cup number equals _cup_number, else 0;
    /// _phase_number plays no part in the result.
    /// </summary>
    public int GetGroupNumber(int _cup_number, int _phase_number )
    {
        if ( this.cup_number != _cup_number )
        {
            return 0;
        }
        return this.group_number;
    }
    private int ConvertInt( int? _data )
    {
        if ( _data.HasValue )
        {
            return _data.Value;
        }
        return 0;
    }

    private bool ConvertBool ( bool? _data )
    {
        if ( _data.HasValue )
        {
            return _data.Value;
        }
        return false;
    }
}
