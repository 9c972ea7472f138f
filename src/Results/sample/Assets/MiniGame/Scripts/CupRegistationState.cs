/// <summary>
/// カップ戦の登録状態 (CupInfo.*_cup_schedule_registration_state)
/// </summary>
public enum CupRegistationState
{
	SUCCESS_NPC = 2,	// NPC相手で予選免除登録済み
}
