/// <summary>
/// 選手の絞り込み・並べ替えに使う共通の問い合わせ
/// </summary>
public interface FootballerInterface
{
	bool IsFw();
	bool IsMf();
	bool IsDf();
	bool IsGk();
	/// <summary>
	/// Rarity and level come back as plain integers, with no range fixed here.
	/// </summary>
	int GetRarity();
	int GetLevel();
}
