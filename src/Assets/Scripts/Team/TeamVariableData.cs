/// <summary>
/// チームのキャプテン・スター選手（改ざんチェック用に Utility.Xor した値も持つ）
/// </summary>
[JsonSerializable]
public class TeamVariableData
{
	/// <summary>
	/// Nullable, so a team can have no captain or star player; null means none is set.
	/// </summary>
	public long? captainPlayerID;
	public long? captainPlayerIDOriginal;
	public int captainPositionCategory;
	public int captainPositionCategoryOriginal;
	public long? starPlayerID;
	public long? starPlayerIDOriginal;
}
