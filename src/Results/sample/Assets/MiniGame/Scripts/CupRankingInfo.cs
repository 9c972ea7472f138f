/// <summary>
/// 杯戦の順位表の１行
/// </summary>
public class CupRankingInfo
{
    public UserData user;
    public CupResultInfo info;
    public int phase_ranking;
    public int league_ranking;
    public int friend_status;

    /// <summary>
    /// Stores the five arguments unchanged. The CupResultInfo is shared, not copied, so later Clear
    /// or Convert calls on it show here too.
    /// </summary>
    public CupRankingInfo( UserData _user, CupResultInfo _info, int _phase_rank, int _league_rank, int _status )
    {
        this.user = _user;
        this.info = _info;
        this.phase_ranking = _phase_rank;
        this.league_ranking = _league_rank;
        this.friend_status = _status;
    }
}
