/// <summary>
/// 助っ人選手リザルト情報
/// </summary>
[JsonSerializableAttribute]
public class HelperFootballerResultData
{
	/// <summary>
	/// 助っ人としてセットしたユーザID
	/// </summary>
	public int from_user_id;
	/// <summary>
	/// 助っ人選手の種類
	/// </summary>
	public OwnedFootballerType footballer_type;
	/// <summary>
	/// 助っ人選手ID
	/// </summary>
	public int footballer_id;
	/// <summary>
	/// 助っ人によって与えられた点数
	/// </summary>
	public int score;
	public HelperFootballerResultData() { }
	/// <summary>
	/// Stores the values as given, with no range check on the ids or on score.
	/// </summary>
	public HelperFootballerResultData( int from_user_id, OwnedFootballerType footballer_type, int footballer_id, int score ) {
		this.from_user_id = from_user_id;
		this.footballer_type = footballer_type;
		this.footballer_id = footballer_id;
		this.score = score;
	}
	override public string ToString() {
		return Utility.ToDefaultString(this);
	}
}
