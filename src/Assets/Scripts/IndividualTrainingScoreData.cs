/// <summary>
/// 個人トレーニングの得点（不正チェックでサーバーへ送る、scoreA・scoreB は別の数え方の得点）
/// </summary>
[JsonSerializable]
public class IndividualTrainingScoreData
{
	public int score;
	public int scoreA;
	public int scoreB;
}
