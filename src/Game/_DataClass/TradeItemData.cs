/// <summary>
/// 所持アイテム情報
/// </summary>
[JsonSerializable]
public class TradeItemData
{
    /// <summary>
    /// アイテムの種類
    /// </summary>
	public int item_id;
    /// <summary>
    /// アイテムの数
    /// </summary>
    public int item_count;

    /// <summary>
    /// 標準初期化
    /// </summary>
    public TradeItemData()
	{
    }

    /// <summary>
    /// JSON文字列化で出力する（送信用)
    /// </summary>
    /// <returns></returns>
    public string ToJsonString()
    {
        // Builds the JSON by hand. Example: item_id 3 and item_count 2 give
        // {"item_id":3,"item_count":2}.
        string ApiText = string.Empty;
        ApiText += '{';

        ApiText += '\"';
		ApiText += "item_id";
        ApiText += '\"';
        ApiText += ':';
		ApiText += this.item_id;
        ApiText += ',';

        ApiText += '\"';
		ApiText += "item_count";
        ApiText += '\"';
        ApiText += ':';
		ApiText += this.item_count;

        ApiText += '}';

        return ApiText;
    }
}
