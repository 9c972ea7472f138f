/*
 * Manager of TradeItemContentData records, built on ManagerBase under the name
 * "trade_item_contents".
 */
using DataBase;

/// <summary>
/// トレードに出せるアイテムを管理するクラス
/// </summary>
public class TradeItemContentDataManager : ManagerBase<TradeItemContentDataManager, TradeItemContentData>
{
	public TradeItemContentDataManager() : base("trade_item_contents", 1) { }
}
