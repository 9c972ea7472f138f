/*
 * Asks the server for the status of pending Google purchases. The constructor copies the given
 * purchases into m_pGooglePurchaseList and routes error dialogs to a handler that only logs.
 * SendContent posts one entry per purchase, keyed by the last segment of its product id, with the
 * developer payload as the value. CallbackNetworkContent reads "status_list" into
 * m_pPurchaseStatusList as pairs of product id and status code.
 */
using System;
using System.Collections.Generic;

[JsonSerializable]
public class JsonPurchaseStatus
{
	public string	product_id;
	public int		status;
}

public class MessageGetPurchaseStatusAndroid : Network.Message
{
	public List<GooglePurchase>							m_pGooglePurchaseList;		// 送信する配列.
	public List<MessageGetPurchaseStatusAndroid.PurchaseStatus>		m_pPurchaseStatusList;		// 受理した配列.

	public class PurchaseStatus
	{
		public string	m_strProductID;
		public int		m_nStatus;
		public PurchaseStatus(string strProductID, int nStatus)
		{
			m_strProductID = strProductID;
			m_nStatus = nStatus;
		}
	}
	
	public MessageGetPurchaseStatusAndroid(Callback callback, List<GooglePurchase> pGooglePurchaseList)
		: base(Network.Command.GetPurchaseStatusAndroid, callback)
	{
		OnErrorDialog = OnCallbackErrorDialog;
		
		m_pGooglePurchaseList = new List<GooglePurchase>();
		// The items are copied into a new list, so later changes to the caller's list do not
		// change what is sent; a null list throws here.
		for(int i=0; i<pGooglePurchaseList.Count; i++)
		{
			m_pGooglePurchaseList.Add(pGooglePurchaseList[i]);
		}
	}
	
	/// <summary>
	/// Returns the text after the last '.'. For example, "a.b.coins" gives "coins", and an id with
	/// no dot is returned whole.
	/// </summary>
	private string getProductIDParts(string strProductID)
	{
		char[] PRODUCT_ID_PARTS_KEY = {'.'};
		string[] ProductIDParts = strProductID.Split(PRODUCT_ID_PARTS_KEY);
		string strKey = ProductIDParts[ProductIDParts.Length-1];
		return strKey;
	}
	
	//--------------------------------------------------.
	// ネットワークに送る内容.
	protected override bool SendContent (ref string url, ref System.Collections.IDictionary _data)
	{
		Debug.Log( "bfbandroiddebug : MessageGetPurchaseStatusAndroid::SendContent()" );
		
		url = GetUrlWithStandardParam(this.Command);
		_data = new Dictionary<string, object>();
		for(int i=0; i<m_pGooglePurchaseList.Count; i++)
		{
			Debug.Log( "bfbandroiddebug : payload : " + i );
			// IDictionary.Add throws on a duplicate key, so two purchases whose ids end in the
			// same segment cannot be sent together.
			_data.Add(getProductIDParts(m_pGooglePurchaseList[i].productId), m_pGooglePurchaseList[i].developerPayload);
		}
		return true;
	}
	
	//--------------------------------------------------.
	// メッセージの受信の受け取り.
	protected override bool CallbackNetworkContent(bool success,
	                                               System.Collections.IDictionary data,
	                                               Network.StatusCode statusCode)
	{
		Debug.Log( "bfbandroiddebug : MessageGetPurchaseStatusAndroid::CallbackNetworkContent()" );
		
		// The list is created before any check, so a reply without "status_list" still leaves an
		// empty list and not null.
		m_pPurchaseStatusList = new List<MessageGetPurchaseStatusAndroid.PurchaseStatus>();
		
		List<object> dataDic;
		if (! GetData(data, "status_list", out dataDic))
		{
			Debug.Log( "bfbandroiddebug : MessageGetPurchaseStatusAndroid::CallbackNetworkContent() not found status_list" );
			return false;
		}
		
		Debug.Log( "bfbandroiddebug : json analysis start." );
		foreach(var obj in dataDic)
		{
			System.Collections.IDictionary iData = obj as System.Collections.IDictionary;
			JsonPurchaseStatus jsonPurchaseStatus;
			// An element that is not a dictionary or does not parse is skipped, so the result can
			// have fewer entries than the reply.
			if ((iData != null) && JsonHelper.FromJson(iData, out jsonPurchaseStatus)) 
			{
				m_pPurchaseStatusList.Add(new MessageGetPurchaseStatusAndroid.PurchaseStatus(jsonPurchaseStatus.product_id, jsonPurchaseStatus.status));
			}
		}
		Debug.Log( "bfbandroiddebug : json analysis end." );

		return true;
	}
	
	//--------------------------------------------------.
	// ネットワーク通信エラーダイアログの表示.
	bool OnCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
	{
		Debug.Log( "bfbandroiddebug : MessageGetPurchaseStatusAndroid::OnCallbackErrorDialog()" );
		// Returns true for every error, after logging it.
		return true;
	}
}
