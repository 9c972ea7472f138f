/// <summary>
/// キーパーの能力値（不正チェックでサーバーへ送る）
/// </summary>
[JsonSerializable]
public class FootballerData
{
	public long user_footballer_id;
	public int footballer_id;
	public int footballer_type;
	public int level;
	public int jump;
	public int saving;
	public int defense;
	public int toughness;
	public int stamina;
	public int currectUsedPoint;	// 割り振った能力値
	public int calculatePoint;		// 割り振れる能力値
}
