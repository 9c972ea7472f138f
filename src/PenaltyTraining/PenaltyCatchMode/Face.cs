/// <summary>
/// カットシーンで解説テキスト(CutScene.commentaryTexts)を出す人物の並び
/// </summary>
public enum Face
{
	INITIATOR,				// ボールを持っていたやつ
	LAST_PASSER,			// 最後にボールを受け取ってたやつ
	LAST_PASSER_OPPONENT,	// 相手。最後にボールを受け取ってたやつ
	SHOOTER,				// 最後にシュートしてたやつ
	SHOOTER_OPPONENT,		// 相手。最後にシュートしてたやつ
	OTHER_ATTACKER_A,
	OTHER_DEFENDER_A,
	OTHER_DEFENDER_B,
	OTHER_DEFENDER_C,		// CutScene.Commentary.Fauled と同じ位置
}
