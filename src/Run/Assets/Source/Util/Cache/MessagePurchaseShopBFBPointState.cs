using System.Collections;

/// <summary>
/// PurchaseShopItem
/// </summary>
public class MessagePurchaseShopBFBPointState : Network.Message
{
    /// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name='callback'>コールバック</param>
	/// <param name='parameter'> 送信パラメータ </param>
	public MessagePurchaseShopBFBPointState(Network.Message.Callback callback, SendParameter parameter) : base(Network.Command.PurchaseMoney, callback)
	{
		Parameter = parameter;
        // Installs the retry handler for connection errors and timeouts during the purchase
        // report.
        OnErrorDialog = OnCallbackErrorDialog;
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
	/// Make send content. この方法は、サブクラスを再定義する必要はありません
	/// </summary>
	/// <param name="url">URL.</param>
	/// <param name="data">data.</param>
	protected override bool SendContent(ref string url, ref IDictionary data)
	{
		url = GetUrlWithStandardParam(Command);
		// The whole SendParameter is serialized, so the receipt is the only field posted.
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
		// ALREADY_PURCHASED is promoted to success, and IsSuccess is updated to match. A receipt
		// that was already accepted still goes on to read the current "money" balance.
		switch(statusCode)
		{
			case Network.StatusCode.ALREADY_PURCHASED:
				Debug.Log("MessagePurchaseShopBFBPointState result=" + statusCode);
				success = true;
				IsSuccess = success;
				break;

			default:
				break;
		}

		if (!success) {
			return false;
		}
		
		int tmpGamePoint = 0;
		if (!JsonUtility.GetData(data, "money", out tmpGamePoint)) {
			return false;
		}

		Money = tmpGamePoint;
		return true;
	}

    /// <summary>
    /// エラーダイアログコールバック
    /// ダイアログの選択と同時に走る
    /// </summary>
    /// <param name="message">送り先リトライするくん</param>
    /// <param name="error">エラー種類</param>
    /// <param name="status">ステータス情報</param>
    private bool OnCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
    {
        var IsRetry = false;

        // A retry happens on a connection error or REQUEST_TIMEOUT. The same message is resent and
        // true is returned. Other errors return false. No limit on the number of resends appears
        // here.
        IsRetry |= (error == Network.ErrorType.Connect);
        IsRetry |= (status == Network.StatusCode.REQUEST_TIMEOUT);

        //再送信
        if (IsRetry)
        {
            Debug.Log("MessagePurchaseShopBFBPointState retry send");
            message.Send();
            return true;
        }

        return false;
    }

	/// <summary>
	/// 送信パラメータ
	/// </summary>
	[JsonSerializable]
	public struct SendParameter
	{
		public string receipt;
	}
}
