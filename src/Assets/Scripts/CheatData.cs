/// <summary>
/// 不正の疑いをサーバーに報告する時の詳細（MessageLogCheat の msg に JSON で入れる）.
/// </summary>
public class CheatData
{
	public IndividualTrainingScoreData individualTrainingScoreData;	// 個人トレーニングの得点
}
