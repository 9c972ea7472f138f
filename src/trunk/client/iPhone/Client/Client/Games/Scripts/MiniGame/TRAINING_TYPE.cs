/// <summary>
/// 個人トレーニングの種類 (MinigameMain.TrainingType と同じ番号)
/// </summary>
public enum TRAINING_TYPE
{
	TRAINING_TYPE_SHOOTING = 1,		// シュート
}
