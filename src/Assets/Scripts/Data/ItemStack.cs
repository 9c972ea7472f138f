/// <summary>
/// アイテムスタック
/// </summary>
[JsonSerializableAttribute]
public class ItemStack
{
	/// <summary>
	/// アイテムの種類ID
	/// </summary>
	public readonly int item_id;
	/// <summary>
	/// 数
	/// </summary>
	public int cnt;

	private ItemStack() { }
	/// <summary>
	/// スタックに一つ追加
	/// </summary>
	/// <param name="itemId"></param>
	public ItemStack( int itemId ) {
		// A stack built from an item id alone starts at a count of 1.
		this.item_id = itemId;
		this.cnt = 1;
	}
	/// <summary>
	/// スタックに指定された分追加
	/// </summary>
	/// <param name="itemId"></param>
	/// <param name="count"></param>
	public ItemStack( int itemId, int count ) {
		// Stores count as given; zero or negative values are not rejected.
		this.item_id = itemId;
		this.cnt = count;
	}
}
