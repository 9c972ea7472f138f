/// <summary>
/// カップ戦のフェイズ (cup_schedules.phase_number)
/// </summary>
public enum CupPhase
{
	HOMETOWN = 1,	// 予選 (ホームタウン)
	AREA = 2,		// エリア
	BLOCK = 3,		// ブロック
	FINAL = 4,		// 本選
}
