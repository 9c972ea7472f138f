/// <summary>
/// ログインしてもらう認証情報
/// </summary>
[JsonSerializableAttribute]
public class LoginData
{
	/// <summary>
	/// セッションID
	/// </summary>
	public readonly string session_id;
	/// <summary>
	/// ユーザID
	/// </summary>
	public readonly int user_id;

	/// <summary>
	/// Sets nothing, so session_id stays null and user_id stays 0 unless filled in some other way.
	/// </summary>
	public LoginData() { }

	override public string ToString() {
		return Utility.ToDefaultString(this);
	}
}
