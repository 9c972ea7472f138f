/// <summary>
/// 支払い.
/// </summary>
public static class IPayment
{
	/// <summary>
	/// ガチャの支払い方法（ガチャ履歴の payment_type）.
	/// </summary>
	public enum Type
	{
		PAYMENT_TYPE_BFB			= 1,	// BFBポイント
		PAYMENT_TYPE_NORMAL			= 2,	// クラブマネー
		PAYMENT_TYPE_PARTS			= 3,	// フレンドポイント
		PAYMENT_TYPE_GOLD_TICKET	= 4,	// ゴールドチケット
	}
}
