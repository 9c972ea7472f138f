/// <summary>
/// リーグの戦闘結果
/// シーズン毎に一度生成され，それが対戦毎に更新されます
/// </summary>
[JsonSerializableAttribute]
public class LeagueMatchState
{
	/// <summary>
	/// どのリーグのデータか
	/// </summary>
	public readonly int league_id;
	/// <summary>
	/// 対戦で勝った回数
	/// </summary>
	public int win_cnt;
	/// <summary>
	/// 対戦で負けた回数
	/// </summary>
	public int lose_cnt;
	/// <summary>
	/// 引き分けた回数
	/// </summary>
	public int draw_cnt;

	private LeagueMatchState() { }

	/// <summary>
	/// league_id is readonly, so it is set once here; all counters start at zero.
	/// </summary>
	public LeagueMatchState( int idnt ) {
		league_id = idnt;
		win_cnt = 0;
		lose_cnt = 0;
		draw_cnt = 0;
	}

	override public string ToString() {
		return Utility.ToDefaultString(this);
	}
}
