/*
 * Runs a queue of HTTP POST requests one at a time, driven by repeated calls to update. connect
 * appends a WWWParam. update then steps a three-state machine: wait for work, build and start the
 * head request, then poll it until it finishes or 60 seconds pass. The head entry stays in the
 * list while in flight and is removed only after its callback runs, which is why every path reads
 * m_pConnectList[0]. Each body is JSON from createJsonText, and a SHA-256 digest goes out in a
 * header with the session id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

public class NetErrorID
{ 
	public const int SUCCESS = 0x00;	// 正常
	public const int CONNECT = 0x01;	// 接続に失敗
	public const int TIME_OUT = 0x02;	// タイムアウト
}

public class NetManager {
	private NetManager()
	{
		m_pConnectList = new List<WWWParam>();
		m_nState = STATE_REQUEST_WAIT;
		m_pWWW = null;
		m_fTime = 0.0f;
	}

	private static NetManager m_pInstance = null;
	/// <summary>
	/// Lazy singleton; the first call creates the instance.
	/// </summary>
	public static NetManager getInstance() 
	{
		if( m_pInstance == null ) {
			m_pInstance = new NetManager();
		}

		return m_pInstance;
	}
	
	public delegate void NetCallback(int nErrorID, string strText);

	public class KeyValue
	{
		public const int VALUE_TYPE_STRING = 0x00;
		public const int VALUE_TYPE_INT = 0x01;
		
		public string strKey;
		public string strValue;
		/// <summary>
		/// Decides how createJsonText writes the value: VALUE_TYPE_INT inserts strValue unquoted,
		/// and VALUE_TYPE_STRING wraps it in quotes.
		/// </summary>
		public int nValueType;
		
		public KeyValue( string _strKey, string _strValue, int _nValueType = VALUE_TYPE_STRING )
		{
			strKey = _strKey;
			strValue = _strValue;
			nValueType = _nValueType;
		}
	}
	public class WWWParam
	{
		public string strApiName;
		public List<KeyValue> pList;
		public NetCallback callback;
		public WWWParam()
		{
			strApiName = string.Empty;
			pList = new List<KeyValue>();
			callback = null;
		}
	}

	const int STATE_REQUEST_WAIT = 0x00;
	const int STATE_CONNECT = 0x01;
	const int STATE_CONNECT_WAIT = 0x02;
	const float TIME_OUT = 60.0f;
	
	public void connect( WWWParam pWWWParam )
	{
		m_pConnectList.Add( pWWWParam );
	}
	public void update()
	{
		switch( m_nState ) {
		case STATE_REQUEST_WAIT:
			stateRequestWait();
			break;
		case STATE_CONNECT:
			stateConnect();
			break;
		case STATE_CONNECT_WAIT:
			stateConnectWait();
			break;
		}
	}

	private void stateRequestWait()
	{
		if( m_pConnectList.Count > 0 ) {
			m_nState = STATE_CONNECT;
		}
	}
	private void stateConnect()
	{
		// Entries with an empty API name or no key-value pairs are dropped without calling their
		// callback.
		if(m_pConnectList[0].strApiName.Length > 0)
		{
			if(m_pConnectList[0].pList.Count > 0)
			{
				string strJsonText = createJsonText(m_pConnectList[0]);
				byte[] cJsonUtf8 = System.Text.Encoding.UTF8.GetBytes(strJsonText);
				
				string strUrlOrig = "/" + Network.NetworkDefine.URL_API_VER + m_pConnectList[0].strApiName + "?client_type=" + (int)Settings.Instance.CLIENT_TYPE + "&client_version=" + 3522;
				// The hashed text is the path with its query, a space, the exact JSON sent as the
				// body, a space, and the network key; the header carries the hex digest of that
				// text.
				string strHashOrig = strUrlOrig + " " + strJsonText + " " + NetworkManager.Instance.getKeyNetwork();
				byte[] cHashOrigUtf8 = System.Text.Encoding.UTF8.GetBytes(strHashOrig);
				byte[] cHash256 = Utility.CalcSha256(cHashOrigUtf8);
				string strHashString = Utility.BytesToHexString(cHash256);
				
				

				Hashtable ht = new Hashtable();
				ht["X-BFB-RequestHash"] = strHashString;
				ht["X-BFB-SessionId"] = NetworkManager.Instance.SessionId;
				
				string strUrl = Network.NetworkDefine.URL_API_BASE + m_pConnectList[0].strApiName  + "?client_type=" + (int)Settings.Instance.CLIENT_TYPE + "&client_version=" + 3522;
				
				m_pWWW = new WWW(strUrl, cJsonUtf8, ht);
				
				Debug.Log("strHashString = " + strHashString);
				Debug.Log("strJsonText = " + strJsonText);
				Debug.Log("strUrl = " + strUrl);
				
				DialogManager.Instance.AddNetworkAccess();
				// Start time for the 60-second timeout, taken from real time so Time.timeScale
				// does not affect it.
				m_fTime = Time.realtimeSinceStartup;
				m_nState = STATE_CONNECT_WAIT;
			}
			else {
				m_pConnectList.RemoveAt( 0 );
				m_nState = STATE_REQUEST_WAIT;
			}
		}
		else {
			m_pConnectList.RemoveAt( 0 );
			m_nState = STATE_REQUEST_WAIT;
		}
	}
	
	private string createJsonText( WWWParam pWWWParam )
	{
		string strJsonText = string.Empty;
		
		strJsonText += "{";
		
		if( pWWWParam != null ) {
			// Example: the pairs ("id","5",INT) and ("name","a") produce { "id" : 5, "name" : "a"
			// }; a comma follows every pair except the last.
			for( int i = 0; i < pWWWParam.pList.Count; i++ ) {
				strJsonText += " ";
				strJsonText += "\"";
				strJsonText += pWWWParam.pList[i].strKey;
				strJsonText += "\"";
				strJsonText += " ";
				strJsonText += ":";
				strJsonText += " ";
				// A value type other than the two constants writes nothing after the colon.
				switch( pWWWParam.pList[i].nValueType ) {
				case KeyValue.VALUE_TYPE_INT:
					strJsonText += pWWWParam.pList[i].strValue;
					break;
				case KeyValue.VALUE_TYPE_STRING:
					strJsonText += "\"";
					strJsonText += pWWWParam.pList[i].strValue;
					strJsonText += "\"";
					break;
				}
				if( i + 1 < pWWWParam.pList.Count ) {
					strJsonText += ",";
				}
			}
		}
		
		strJsonText += " ";
		strJsonText += "}";
		
		return strJsonText;
	}

	private void stateConnectWait()
	{
		if( m_pWWW != null ) {
			float fNowTime = Time.realtimeSinceStartup;
			float fNetTime = fNowTime - m_fTime;
			if( m_pWWW.isDone ) {
				// An error or an empty body is reported as CONNECT with empty text; only a
				// non-empty body with no error counts as SUCCESS.
				if( !string.IsNullOrEmpty( m_pWWW.error ) || string.IsNullOrEmpty(m_pWWW.text) ) {
					if( m_pConnectList[0].callback != null ) {
						m_pConnectList[0].callback( NetErrorID.CONNECT, string.Empty );
					}
				}
				else {
					if( m_pConnectList[0].callback != null ) {
						m_pConnectList[0].callback( NetErrorID.SUCCESS, m_pWWW.text );
					}
				}
				
				// The entry is removed only after its callback, so a callback that calls connect
				// queues its request behind any entries already waiting.
				m_pConnectList.RemoveAt( 0 );
				m_nState = STATE_REQUEST_WAIT;
				
				m_pWWW.Dispose();
				// Each finished or timed-out request calls SubNetworkAccess once, pairing with the
				// AddNetworkAccess made when it started.
				DialogManager.Instance.SubNetworkAccess();
			}
			else if( fNetTime >= TIME_OUT ) {
				
				if( m_pConnectList[0].callback != null ) {
					m_pConnectList[0].callback( NetErrorID.TIME_OUT, string.Empty );
				}
				
				m_pConnectList.RemoveAt( 0 );
				m_nState =STATE_REQUEST_WAIT;
				
				m_pWWW.Dispose();

				DialogManager.Instance.SubNetworkAccess();
			}
		}
		else {
			
			if( m_pConnectList[0].callback != null ) {
				m_pConnectList[0].callback( NetErrorID.CONNECT, string.Empty );
			}
			
			m_pConnectList.RemoveAt( 0 );
			m_nState = STATE_REQUEST_WAIT;
			DialogManager.Instance.SubNetworkAccess();
		}


	}

	private List<WWWParam> m_pConnectList;
	private int m_nState;
	private WWW m_pWWW;
	private float m_fTime;
}
