/*
 * Request that withdraws the trade with the given id. It passes trade_id in the URL query with no
 * body and records only the returned status.
 */
using System.Collections.Generic;
using System.Collections;

namespace Network {
/// <summary>
///　指定した交換を取り下げる
/// </summary>
public class MessageCancelTrade : Network.Message {
    public MessageCancelTrade( Callback callback, int _trade_id )
        : base( Network.Command.CancelTrade, callback ) {
        this.trade_id = _trade_id;
    }
    
    // レスポンスのパラメータ保持 status_Codeはエラーによる分岐用(booleanの代わり)
    public StatusCode   status_Code     { get; private set; }
    public int          trade_id        { get; private set; }       // 取下げた交換のID
    
    /// <summary>
    /// 送信して引数にして取得したいものを設定してください
    /// </summary>
    protected override bool SendContent( ref string url,ref IDictionary data ) {
        url = GetUrlWithStandardParam( Command );
        // The base-param URL already holds its '?', so trade_id is appended with '&'.
        url += string.Format( "&trade_id={0}", trade_id );
        return true;
    }
    
    /// <summary>
    /// サーバからの返答後の処理です
    /// </summary>
	protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
        // Stored before the success check so callers can see why a failed withdrawal failed.
        status_Code = statusCode;
        if ( !success ) { return false; }
        return true;
    }
}
}
