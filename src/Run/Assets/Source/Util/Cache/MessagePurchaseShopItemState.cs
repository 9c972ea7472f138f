using System.Collections;

/// <summary>
/// PurchaseShopItem
/// </summary>
public class MessagePurchaseShopItemState : Network.Message
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name='callback'>コールバック</param>
	/// <param name='parameter'> 送信パラメータ </param>
	public MessagePurchaseShopItemState(Network.Message.Callback callback, 
		SendParameter parameter) : base(Network.Command.PurchaseShopItem, callback)
	{
		Parameter = parameter;
	}

	/// <summary>
	/// 送信パラメータ
	/// </summary>
	public SendParameter Parameter{ get; private set; }
	/// <summary>
	/// お金の保有数
	/// </summary>
	public int Money{ get; private set; }
	/// <summary>
	/// ゲームポイントの保有数
	/// </summary>
	public long GamePoint{ get; private set; }
	/// <summary>
	/// 着せ替えポイントの保有数
	/// </summary>
	public int InvitePoint{ get; private set; }

	/// <summary>
	/// Make send content. この方法は、サブクラスを再定義する必要はありません
	/// </summary>
	/// <param name="url">URL.</param>
	/// <param name="data">data.</param>
	protected override bool SendContent(ref string url, ref IDictionary data)
	{
		url = GetUrlWithStandardParam(Command);
		// The struct is serialized whole, so shop_item_id, count and payment_method are posted
		// under their field names.
		data = JsonHelper.ToJson(Parameter);
		return true;
	}
	
	/// <summary>
	/// Callback receiving content. この方法は、サブクラスを再定義する必要はありません.
	/// </summary>
	/// <returns>The network content.</returns>
	/// <param name="success">If set to <c>true</c> success.</param>
	/// <param name="data">data</param>
	protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode)
	{
		if (!success) {
			return false;
		}
		
		// All three balances are required. They are assigned only after every key parses, so a
		// partial response leaves Money, GamePoint and InvitePoint all unchanged.
		int tmpGamePoint = 0;
		long bfbPoint = 0;
		int invitePoint = 0;

		//お金の取得
		if (!JsonUtility.GetData(data, "money", out tmpGamePoint)) {
			return false;
		}

		//フットボールポイントの取得
		if (!JsonUtility.GetData(data, "game_point", out bfbPoint)) {
			return false;
		}
		
		//着せかえポイントの取得
		if (!JsonUtility.GetData(data, "invitation_point", out invitePoint)) {
			return false;
		}

		Money = tmpGamePoint;
		GamePoint = bfbPoint;
		InvitePoint = invitePoint;
		return true;
	}
	
	/// <summary>
	/// 送信パラメータ
	/// </summary>
	[JsonSerializable]
	public struct SendParameter
	{
		/// <summary>
		/// 商品ID
		/// </summary>
		public int shop_item_id;
		/// <summary>
		/// 購入個数
		/// </summary>
		public int count;
		/// <summary>
		/// 支払い方法（1：ゲームポイント、3：着せ替えポイント）
		/// </summary>
		public int payment_method;
	}
}
