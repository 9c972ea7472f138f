/*
 * Footballer created from a barcode and received from the server, adding ownership and sale fields
 * to the shared data. After JsonHelper fills the fields, AfterSetup copies the received appearance
 * into the inherited person field used by avatar code.
 */
using System;
using System.Runtime.Serialization;

/// <summary>
/// バーコードから生まれた選手（サーバーから受け取る）
/// </summary>
[Serializable]
[JsonSerializable]
public class BarcodeFootballerData : CommonFootballerData
{
	public readonly int id;
	public readonly int user_id;
	public readonly string code;						// バーコード
	public readonly int can_gift;
	public readonly int sell_price;
	public readonly PersonAvatarInfomation appearance;	// 見た目

	private BarcodeFootballerData()
	{
	}

	protected BarcodeFootballerData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		base.AfterSetup();
		this.person = this.appearance;
	}
}
