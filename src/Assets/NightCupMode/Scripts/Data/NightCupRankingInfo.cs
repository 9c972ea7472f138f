/// <summary>
/// Groups one ranking row: a user, that user's night-cup result, phase and league rankings, and a
/// friend status, all set by the constructor.
/// </summary>
public class NightCupRankingInfo
{
    public UserData user;
    public NightCupResultInfo info;
    public int phase_ranking;
    public int league_ranking;
    public int friend_status;
	
    public NightCupRankingInfo( UserData _user, NightCupResultInfo _info, int _phase_rank, int _league_rank, int _status )
    {
        this.user = _user;
        this.info = _info;
        this.phase_ranking = _phase_rank;
        this.league_ranking = _league_rank;
        this.friend_status = _status;
    }
	
}
