/// <summary>
/// キーパーのコーチボーナス（不正チェックでサーバーへ送る）
/// </summary>
[JsonSerializable]
public class FootballerBonusData
{
	public long user_footballer_id;
	public int footballer_id;
	public int footballer_type;
	public int level;
	public int gk_coach_sys_bonus;
	public int gk_coach_sys_bonus_original;
}
