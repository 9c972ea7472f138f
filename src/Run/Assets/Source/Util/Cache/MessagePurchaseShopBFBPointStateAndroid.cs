/*
 * Sends an Android purchase record for verification and reads back the user's money. Unlike the
 * shop messages that serialize their parameter struct whole, it fills the request body field by
 * field from SendParameter. It also installs its own error-dialog handler, which clears the saved
 * purchase fields on a verification error and resends the message on a connection error or a
 * timeout.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// PurchaseShopItem
/// </summary>
public class MessagePurchaseShopBFBPointStateAndroid : Network.Message
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name='callback'>コールバック</param>
    /// <param name='parameter'> 送信パラメータ </param>
    public MessagePurchaseShopBFBPointStateAndroid(Network.Message.Callback callback, SendParameter parameter) : base(Network.Command.PurchaseMoneyAndroid, callback)
    {
        Parameter = parameter;
        // The handler is attached in the constructor, so it is in place before the first Send.
        OnErrorDialog = OnCallbackErrorDialog;
    }

    /// <summary>
    /// 送信パラメータ
    /// </summary>
    public SendParameter Parameter { get; private set; }
    /// <summary>
    /// お金の保有数
    /// </summary>
    public int Money { get; private set; }

    /// <summary>
    /// Make send content. この方法は、サブクラスを再定義する必要はありません
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="_data">data.</param>
    protected override bool SendContent(ref string url, ref IDictionary _data)
    {
        url = GetUrlWithStandardParam(Command);
        // Each of the eight purchase fields goes in under its own key, so the server receives
        // separate values rather than one serialized object.
        _data = new Dictionary<string, object>();
        _data.Add("signature", Parameter.signature);
        _data.Add("package_name", Parameter.package_name);
        _data.Add("order_id", Parameter.order_id);
        _data.Add("product_id", Parameter.product_id);
        _data.Add("developer_payload", Parameter.developer_payload);
        _data.Add("purchase_time", Parameter.purchase_time);
        _data.Add("purchase_state", Parameter.purchase_state);
        _data.Add("purchase_token", Parameter.purchase_token);
        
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
        switch (statusCode)
        {
            // ALREADY_PURCHASED is treated as success, so a repeated verification of the same
            // purchase still reads money from the response.
            case Network.StatusCode.ALREADY_PURCHASED:
                Debug.Log("MessagePurchaseShopBFBPointState result=" + statusCode);
                success = true;
                IsSuccess = success;
                break;

            default:
                break;
        }

        if (!success)
        {
            return false;
        }

        // On success the response must include money. If that key is missing, the method returns
        // false and Money keeps its earlier value.
        int tmpGamePoint = 0;
        if (!JsonUtility.GetData(data, "money", out tmpGamePoint))
        {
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
        // On a verification error the stored copies of the purchase fields are set to null and the
        // save data is written, so that record is not kept for another attempt.
        if (status == Network.StatusCode.ANDROID_VERIFICATION_ERROR)
        {
            SaveDataManager.Data.shop_signature = null;
            SaveDataManager.Data.shop_package_name = null;
            SaveDataManager.Data.shop_order_id = null;
            SaveDataManager.Data.shop_product_id = null;
            SaveDataManager.Data.shop_developer_payload = null;
            SaveDataManager.Data.shop_purchase_time = null;
            SaveDataManager.Data.shop_purchase_state = null;
            SaveDataManager.Data.shop_purchase_token = null;
            SaveDataManager.Save();
        }

        var IsRetry = false;

        // A connection error or a timeout resends the same message and returns true. Any other
        // error, including a verification error, returns false.
        IsRetry |= error == Network.ErrorType.Connect;
        IsRetry |= status == Network.StatusCode.REQUEST_TIMEOUT;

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
    public struct SendParameter
    {
        /// <summary>
        /// All fields are strings, purchase_time and purchase_state included, and they are passed
        /// into the body unchanged.
        /// </summary>
        public string signature;
        public string package_name;
        public string order_id;
        public string product_id;
        public string developer_payload;
        public string purchase_time;
        public string purchase_state;
        public string purchase_token;
    }
}
