/// <summary>
/// エンブレムの入手条件 (emblems.condition_id)
/// </summary>
public enum EmblemConditionId
{
	Initial = 1,	// 初期値有効 (クラブ作成時に選べる)
}
