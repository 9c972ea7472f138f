/*
 * Request that accepts a trade offer. The trade id and up to three of the user's footballer ids go
 * in the URL query, and item data, if any, goes in the JSON body through a JsonSerialize override.
 * On success the user data after the trade is stored in MyData.
 */
using System.Collections.Generic;
using System.Collections;

namespace Network {
/// <summary>
/// 指定した交換の希望を受理する(受け取る)
/// </summary>
public class MessageAcceptTrade : Network.Message {
    /// <summary>
    /// Always three slots; an id of 0 marks an empty slot, which is not sent.
    /// </summary>
    public long[] footBallerList;
    private TradeItemSendParameter itemParameter; // アイテム送信用パラメータ

    public MessageAcceptTrade( Callback callback, int _trade_id, List<long> _userFootBallerList, List<TradeItemData> itemDatas)
        : base( Network.Command.AcceptTrade, callback ) {
        this.trade_id = _trade_id;
        // Pads or cuts the input to three entries: [11, 22] becomes [11, 22, 0], and a fourth
        // entry would be dropped.
        footBallerList = new long[3];
        // 設定されていない場合は0を送信
        for ( var i = 0; i < footBallerList.Length; i++ ) {
            footBallerList[ i ] = i < _userFootBallerList.Count ? _userFootBallerList[ i ] : 0;
        }

        // With no items, itemParameter stays null and JsonSerialize returns an empty string.
        if ( itemDatas != null && itemDatas.Count > 0 ) {
            itemParameter = new TradeItemSendParameter( itemDatas );
        }
    }
    
    // レスポンスのパラメータ保持 status_Codeはエラーによる分岐用(booleanの代わり)
    public StatusCode   status_Code         { get; private set; }
    public int          trade_id            { get; private set; }   // 受け取った交換希望のID
    public UserData     MyData              { get; private set; }   // 交換された後のユーザーデータを保持する
    
    /// <summary>
    /// 送信して引数にして取得したいものを設定してください
    /// </summary>
    protected override bool SendContent( ref string url,ref IDictionary data ) {
        url = GetUrlWithStandardParam( Command );
        
        data = new Dictionary<string,object>();
        data.Add( "trade_id", trade_id );
        // サーバから渡された交換IDを渡す ※提案側が交換の希望された選手IDを取得し設定する
        if ( footBallerList != null ) {
            for ( var i = 0; i < footBallerList.Length; i++ ) {
                if ( footBallerList[ i ] == 0 ) { continue; } // 未設定(0)の場合は送らない
                data.Add( "user_footballer_id" + ( i + 1 ), footBallerList[ i ] );
            }
        }
        // Every data entry is appended to the URL as &key=value, so slots [11, 0, 33] add
        // user_footballer_id1=11 and user_footballer_id3=33 after trade_id. The dictionary is
        // still returned, but the override below ignores it when building the body.
        foreach ( var key in data.Keys ) {
            url += string.Format( "&{0}={1}", key, data[ key ] );
        }

        return true;
    }
    protected override string JsonSerialize(object json)
    {
        // An empty string is not null, so Message.Send still sends an empty body with the JSON
        // content type.
        if ( itemParameter == null ) {
            return string.Empty;
        } else {
            return itemParameter.ToJsonString();
        }
    }
    
    /// <summary>
    /// サーバからの返答後の処理です
    /// </summary>
	protected override bool CallbackNetworkContent( bool success, IDictionary data, Network.StatusCode statusCode ) {
        // Recorded before the success check so callers can branch on the status of a failed trade.
        status_Code = statusCode;
        if ( !success ) { return false; }
        UserData userData;
        if ( !JsonHelper.FromJson<UserData>( data, out userData, "user" ) ) { return false; }
        MyData = userData;
        return true;
    }
}
}
