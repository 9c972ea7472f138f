/// <summary>
/// フレンドの活動履歴（挨拶・メッセージ）
/// </summary>
[JsonSerializableAttribute]
public class ActivityData
{
	public readonly int id;
	public readonly int from_user_id;				// 送ってきたユーザー
	public readonly string from_user_club_name;
	public readonly int from_user_emblem_id;
	public readonly int from_user_level;
	/// <summary>
	/// The sender's win, loss and draw counts, sent with the rest of the sender's profile.
	/// </summary>
	public readonly int from_user_win;
	public readonly int from_user_lose;
	public readonly int from_user_draw;
	public readonly int message_type;				// 0:挨拶コメントID 1:テキストID それ以外:文
	public readonly string message_id;
	public readonly string message;
	/// <summary>
	/// Kept as an unparsed string.
	/// </summary>
	public readonly string created_at;
}
