/*
 * Wraps the items offered in a trade and writes them by hand as the JSON request body. Each item
 * becomes one object under user_trade_item_list.
 */
using System.Collections.Generic ;

/// <summary>
/// トレードアイテム送信用のデータ
/// </summary>
[JsonSerializable]
public class TradeItemSendParameter
{
    /// <summary>
    /// 交換希望リスト
    /// </summary>
    private TradeItemData[] user_trade_item_list ;
    /// <summary>
    /// 標準初期化
    /// </summary>
    /// <param name="itemDatas"></param>
    public TradeItemSendParameter( List<TradeItemData> itemDatas )
    {
        // A null or empty list leaves the array null, and ToJsonString then writes an empty list.
        if ( itemDatas == null || itemDatas.Count == 0)
        {
            return;
        }
       
        // データの編集
        int length = itemDatas.Count;
        // Copies the list's references into an array, so the item objects are shared with the
        // caller.
        this.user_trade_item_list = new TradeItemData[length];
        for (int i = 0; i < length; i++)
        {
            this.user_trade_item_list[i] = itemDatas[i];
        }
    }

    /// <summary>
    /// JSON文字列化で出力する（送信用)
    /// </summary>
    /// <returns></returns>
    public string ToJsonString()
    {
        string ApiText = string.Empty;
        ApiText += '{';

        ApiText += '\"';
        ApiText += "user_trade_item_list";
        ApiText += '\"';
        ApiText += ':';
        ApiText += '[';
        for (int i = 0, num = this.user_trade_item_list == null ? 0 : this.user_trade_item_list.Length; i < num; i++)
        {
            // A comma goes only before the second and later items. Example: items (3,2) and (5,1)
            // give
            // {"user_trade_item_list":[{"item_id":3,"item_count":2},{"item_id":5,"item_count":1}]}.
            if (i > 0)
            {
                ApiText += ",";
            }
            ApiText += this.user_trade_item_list[i].ToJsonString();
        }
        ApiText += ']';

        ApiText += '}';

        return ApiText;
    }
}
