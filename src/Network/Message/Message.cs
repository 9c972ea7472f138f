/*
 * Base class for one request/response exchange with the game server. Send asks the subclass's
 * SendContent for a URL and an optional dictionary, turns the dictionary into a UTF-8 JSON body
 * and hands everything to NetworkManager with CallbackNetwork as the reply handler.
 * CallbackNetwork checks the reply in a fixed order: body present, JSON parses, time, gmt_offset,
 * clock gap, result_code and Success status. It then lets the subclass's CallbackNetworkContent
 * read the payload and stores the outcome in IsDone, IsSuccess, StatusCode, ServerTime and
 * ErrorType. If the caller's Callback does not take the result, it shows a shared error dialog
 * whose button goes through the optional error-dialog callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public abstract class Message
    {
        /// <summary>
        /// Returning true tells CallbackNetwork that the caller handled the result. Returning
        /// false, whether the exchange failed or succeeded, falls through to the shared error
        /// dialog.
        /// </summary>
        public delegate bool Callback(Message message);
        /// <summary>
        /// Called when the user dismisses the shared error dialog. Returning true skips the
        /// dialog's default action, such as going back to login.
        /// </summary>
        public delegate bool CallbackErrorDialog(Message message,ErrorType error,StatusCode status);

        /// <summary>
        /// Either callback may be null; CallbackNetwork and CallCallbackErrorDialog check before
        /// invoking them.
        /// </summary>
        private Callback               callbackMessage;
        private CallbackErrorDialog    callbackErrorDialog;
        /// <summary>
        /// SendContent fills url and data during Send, and ClearState resets them. url is also the
        /// key for the manager's debug log entries.
        /// </summary>
        private string                 url;
        private IDictionary            data;

        public Command             Command { get; private set; }   // コマンド
        public bool                IsDone  { get; private set; }   // 処理が終了したかどうか : コールバック終了が立ったらtrue
        public bool                IsSuccess { get; set; }         // 成功したかどうか : trueなら成功
        /// <summary>
        /// Private, so only CallbackNetwork and CallCallbackErrorDialog use it; ClearState resets
        /// it to Non.
        /// </summary>
        private StatusCode         StatusCode { get; set; }        // Httpステータスコード
        public ErrorType           ErrorType { get; private set; } // エラーコード
        public DateTime            ServerTime { get; private set; } // サーバ時間
        /// <summary>
        /// ClearState does not reset this, so it keeps the last gmt_offset received until a later
        /// reply carries a new one.
        /// </summary>
        public TimeSpan            GMTOffset { get; private set; }  // タイムゾーン

        /// <summary>
        /// Write-only, and it replaces the error-dialog callback passed to the constructor.
        /// </summary>
        public CallbackErrorDialog OnErrorDialog     { set { callbackErrorDialog = value; } } // エラーダイアログ出すかどうかとかを自前で判定したい場合

        /// <summary>
        /// マネージャへのショートカット
        /// </summary>
        protected readonly NetworkManager   manager = NetworkManager.Instance;

        /// <summary>
        /// Stores the command and callbacks, then ClearState sets the result properties to their
        /// starting values, so a new message reads as not done and not successful.
        /// </summary>
        protected Message(Command command,Callback callbackMessage,CallbackErrorDialog callbackErrorDialog = null)
        {
            this.Command = command;
            this.callbackMessage = callbackMessage;
            this.callbackErrorDialog = callbackErrorDialog;
            ClearState();
        }

        /// <summary>
        /// 状態をクリアする
        /// </summary>
        public void ClearState()
        {
            IsDone = false;
            IsSuccess = false;
            StatusCode = StatusCode.Non;
            ServerTime = default( DateTime );
            this.ErrorType = ErrorType.Non;
            url = null;
            data = null;
        }

        /// <summary>
        /// サーバへ問い合わせる
        /// </summary>
        public void Send()
        {
            // Clearing first keeps results from an earlier send out of this one, since the same
            // instance can be sent again; url and data start as null for SendContent.
            ClearState();

            // SendContent fills url and, optionally, data by reference. Returning false cancels
            // the send, so neither the manager nor any callback is called.
            if ( !SendContent( ref url,ref data ) ) { return; }
            byte[] body = null;
            string type = null;
            // With no data the request goes out with a null body and a null content type. If
            // serialization returns null, the request is still sent, only without a body.
            if ( data != null ) {
                var text = JsonSerialize( data );
                if ( text == null ) {
                    Debug.LogWarning( "Message#Send fail JSON Serialoze" );
                    DumpLog( data );
                } else {
                    Debug.Log( "Message#Send JSON=["+text+"]" );
                    body = System.Text.Encoding.UTF8.GetBytes( text );
                    type = "application/json";
                }
            }
            // CallbackNetwork is passed as the handler for the reply, so the response is processed
            // on this same instance.
            manager.Send( this,CallbackNetwork,url,body,type );
        }
        /// <summary>
        /// 送信して引数にして取得したいものを設定してください(data)
        /// データ無しにすることもできます
        /// </summary>
        protected abstract bool SendContent(ref string url,ref IDictionary data);
        /// <summary>
        /// Overridable so a subclass can send a body that is not built from the data dictionary;
        /// MessageAcceptTrade does this.
        /// </summary>
        protected virtual string JsonSerialize(System.Object json)
        {
            return MiniJSON.Json.Serialize( json );
        }

        /// <summary>
        /// サーバからの返答後に呼ばれる
        /// </summary>
        protected bool CallbackNetwork(object idnt, bool success, string html)
        {
            Debug.Log( "CallbackNetwork" );
            string text = html;
            // テスト用
            if ( NetworkTest.IsTest ) {
                // In test mode the real response is ignored. Transport success is forced, and the
                // body becomes the canned text at the command's enum index in RESULT_API.
                success = true;
                text = NetworkTest.RESULT_API[ (int)this.Command ];
            }
            // Keeps the transport result from before any content check turns success off. It later
            // separates connection errors from errors the server reported.
            var first_success = success;

            // When an earlier check fails, these keep their defaults, and the defaults are what
            // get stored on the message.
            StatusCode status = StatusCode.Non;
            int resultCode = 0;
            DateTime serverTime = new DateTime();
            IDictionary json = null;

            if ( success ) {
                // An empty body and a body that fails to parse each end here with their own
                // status. Every later check is skipped because success is now false.
                if ( string.IsNullOrEmpty( text ) ) {
                    Debug.LogWarning( "Message#CallbackNetwork nothing html idnt=["+idnt+"]" );
                    status = StatusCode.NothingHtml;
                    success = false;
                } else {
                    // The cast expects the top-level JSON value to be an object;
                    // LastDecodeSuccessful reports whether parsing worked.
                    json = (IDictionary)MiniJSON.Json.Deserialize( text );
                    if ( !MiniJSON.Json.LastDecodeSuccessful() ) {
                        Debug.LogWarning( "Message#CallbackNetwork JSON Fail idnt=["+idnt+"] text=["+text+"]" );
                        status = StatusCode.WrongJson;
                        success = false;
                    }
                }
            }

            // サーバ時間
            if ( success ) {
                string tmp;
                // Every reply needs the time key. Its text must match yyyyMMdd HHmmss exactly
                // under the invariant culture, or the reply fails with WrongServerTime.
                if ( !GetData( json, "time",out tmp ) ) {
                    Debug.LogWarning( "Message#CallbackNetwork not found serverTime idnt=["+idnt+"]" );
                    DumpLog( json );
                    status = StatusCode.NothingServerTime;
                    success = false;
                } else if ( !DateTime.TryParseExact( tmp,"yyyyMMdd HHmmss",System.Globalization.DateTimeFormatInfo.InvariantInfo,System.Globalization.DateTimeStyles.None,out serverTime ) ) {
                    Debug.LogWarning( "Message#CallbackNetwork wrong serverTime idnt=["+idnt+"] value=["+tmp+"]" );
                    status = StatusCode.WrongServerTime;
                    success = false;
                }
            }
            // サーバ側のタイムゾーン
            if ( success ) {
                string gmtString;
                // gmt_offset is optional. If it is absent, GMTOffset and the stored
                // TIME_DIFFERENCE keep their earlier values.
                if ( GetData( json, "gmt_offset", out gmtString ) ) {
                    try {
                        // The value is in seconds, so "32400" gives 9 hours. Any parse failure
                        // lands in the catch and marks WrongServerTime.
                        GMTOffset = TimeSpan.FromSeconds( double.Parse( gmtString ) ); // 秒で返ってくるtime spanに変換する
                        {// GMTオフセットを使って、サーバ時間と端末時間の差を更新（自分のタイムゾーンが変わるとprefを強制的に消してもずれが発生するのでここで処理する）
                            // The stored difference is the device's UTC offset minus the server
                            // offset. With a device at UTC+9 and gmt_offset 0 it is 9:00:00. It is
                            // saved as TimeSpan text so the gap check below can parse it back.
                            var timeDifferenceAtRegistration = System.TimeZone.CurrentTimeZone.GetUtcOffset( DateTime.Now ) - GMTOffset;
                            PlayerPrefs.SetString( "TIME_DIFFERENCE", timeDifferenceAtRegistration.ToString() );
                            PlayerPrefs.Save();
                        }
                    } catch {
                        Debug.LogWarning( "Message#CallbackNetwork wrong gmt_offset idnt=["+idnt+"] value=["+gmtString+"]" );
                        status = StatusCode.WrongServerTime;
                        success = false;
                    }
                }
            }

            // サーバ時間と端末時間の差が上限を超えている場合はエラーにする
            if ( success  && manager.IsSererTimeCheck ) {
                // gap = now - (serverTime + TIME_DIFFERENCE), meaning how far the device clock
                // runs ahead of the server time shifted into the device's zone. Example:
                // serverTime 12:00:00, difference 9:00:00 and now 21:05:00 give a gap of 0:05:00.
                // Only a gap greater than LIMIT_SERVER_TIME_GAP fails, so a device clock behind
                // the server never trips this. The whole check is skipped when the manager's
                // IsSererTimeCheck is off.
                DateTime localTime = DateTime.Now;
                TimeSpan gap = localTime - serverTime.Add( TimeSpan.Parse( PlayerPrefs.GetString( "TIME_DIFFERENCE" ) ) );
                Debug.LogWarning( "gap : " + gap );
                if ( gap > NetworkDefine.LIMIT_SERVER_TIME_GAP ) {
                    Debug.LogWarning( "Message#CallbackNetwork over gap time idnt=["+idnt+"] gap="+gap+" now="+localTime+" serverTime="+serverTime+" StartGap="+manager.GetServerTimeGap);
                    status = StatusCode.ServerTimeOverGapError;
                    success = false;
                }
            }

            // status_code 無かったらエラー
            if ( success ) {
                int tmp;
                // result_code must be present and map to a known StatusCode. If
                // StatusCodeUtil.Change returns Non, the code is unknown and is reported as
                // WrongStatusCode. resultCode keeps the raw number for the error text.
                if ( !GetData( json, "result_code",out tmp ) ) {
                    Debug.LogWarning( "Message#CallbackNetwork not found statusCode idnt=["+idnt+"]" );
                    DumpLog( json );
                    status = StatusCode.NothingStatusCode;
                    success = false;
                } else {
                    resultCode = tmp;
                    status = StatusCodeUtil.Change( tmp );
                    if ( status==StatusCode.Non ) {
                        Debug.LogWarning( "Message#CallbackNetwork wrong statusCode idnt=["+idnt+"] value=["+tmp+"]" );
                        status = StatusCode.WrongStatusCode;
                        success = false;
                    }
                }
            }

            // dataを解析する前にstatusが立っていないかチェック
            // エラー
            if ( success && status != StatusCode.Success ) {
                // A well-formed reply whose status is not Success counts as a failure.
                // first_success stays true, so ErrorType is later chosen from this status rather
                // than set to Connect.
                success = false;
                Debug.LogWarning( "Message#CallbackNetwork req fail statusCode idnt=["+idnt+"] statusCode="+status );
                Debug.LogWarning( "html=["+html+"]" );

                NetworkManager.Instance.AddDebugLog( url, "\n Message#CallbackNetwork req fail statusCode idnt=["+idnt+"] statusCode="+status+"\nhtml=["+html+"]" );
            }

            // メッセージの処理はどっちにしろ絶対に終わった
            IsDone = true;
            // IsDone is set on every reply whatever the outcome. These values are in place before
            // CallbackNetworkContent and the caller's callback run, so both can read them.
            IsSuccess = success;
            StatusCode = status;
            ServerTime = serverTime;

            {// エラーハンドリングするか判定
                bool isHandlingCallback = false;
                try {
                    // CallbackNetworkContent also runs on failures, with success false and json
                    // possibly null, so subclasses can record status flags before bailing out. A
                    // false return, or any exception it throws, turns the whole exchange into a
                    // failure.
                    isHandlingCallback = CallbackNetworkContent( success, json, status );
                } catch ( Exception e ) {
                    Debug.LogWarning( "Message#CallbackNetwork req fail CallbackNetworkContent e=" + e );
                    DumpLog( json );
                    NetworkManager.Instance.AddDebugLog( url, "\n Message#CallbackNetwork req fail CallbackNetworkContent e=" + e );
                }

                // Data解析失敗
                if ( !isHandlingCallback ) {
                    // IsSuccess is updated again so the caller's callback sees the subclass's
                    // verdict and not only the transport and status checks.
                    success = false; // エラー時処理に任せる
                    IsSuccess = success;
                }
            }

            // エラー判定
            ErrorType eType;
            // A failed transport gives Connect. Otherwise MAINTAINANCE gives Maintainance,
            // SESSION_ERROR gives Session, and every other cause gives Etc, including a subclass
            // rejecting a Success reply.
            if ( success ) {
                eType = ErrorType.Non;
            } else {
                if ( !first_success ) {
                    eType = ErrorType.Connect;
                } else {
                    Debug.LogWarning( "Message#CallbackNetwork error idnt=["+idnt+"] statusCode="+status );
                    switch ( status ) {
                        case StatusCode.MAINTAINANCE:
                            eType = ErrorType.Maintainance;
                            break;
                        case StatusCode.SESSION_ERROR:
                            eType = ErrorType.Session;
                            break;
                        default:
                            eType = ErrorType.Etc;
                            break;
                    }
                }
            }
            ErrorType = eType;

            // エラー、非エラー時のコールバックを実行
            if ( callbackMessage != null && callbackMessage( this ) ) {
                // A callback that returns true takes over both success and failure handling, so no
                // dialog is shown; the manager's debug log entry for this url is cleared.
                NetworkManager.Instance.SetDebugLog( url, null );
                return true; // 呼び出し先で処理するってなってる
            }
            if ( success ) {
                // A success with no callback needs nothing further.
                if ( callbackMessage == null ) {
                    return true;
                }
                // A success that the callback declined is shown as a generic Etc error. status is
                // still Success here, so the C_NETWORK_MESSGE_ERROR_ETC text is used with the raw
                // result code.
                ErrorType = ErrorType.Etc;
            }

            // 共通エラー処理
            var dialogType = SystemDialog.AppearanceType.Error;
            var buttons    = SystemDialog.ButtonType.Ok;
            Dialog.Callback callback;
            string message = null;
            string buttonLabel = null;
            // Each case picks a localized text key and what the OK button does. Connect only
            // offers the dismissal to callbackErrorDialog, while Session, Maintainance and every
            // Etc case use ErrorDialogCallbackReturnLogin.
            switch ( ErrorType ) {
                case ErrorType.Connect:
                    message = TextDataManager.Change( "C_NETWORK_MESSGE_ERROR_CONNECT" );
                    callback = ErrorDialogCallbackNormal;
            	    break;
                case ErrorType.Session:
                    message = TextDataManager.Change( "C_NETWORK_MESSGE_ERROR_SESSION" );
                    callback = ErrorDialogCallbackReturnLogin;
                    // Session errors also turn off further network access through DialogManager
                    // before the dialog appears.
                    DialogManager.Instance.ForceDisableNetworkAccess();
                    break;
                case ErrorType.Maintainance:
                    message = TextDataManager.Change( "C_NETWORK_MESSGE_ERROR_MAINTENANCE" );
                    callback = ErrorDialogCallbackReturnLogin;
                    break;
                case ErrorType.Etc:
                    if ( status == StatusCode.REQUEST_TIMEOUT ) {
                        message = TextDataManager.Change( "C_NETWORK_MESSGE_ERROR_REQUEST_TIMEOUT" );
                    } else if ( status == StatusCode.ServerTimeOverGapError ) {
                        message = TextDataManager.Change( "C_NETWORK_MESSGE_FRAME_TIME_ERROR" );
                        callback = ErrorDialogCallbackReturnLogin;
                    } else {
                        // The generic text is formatted with the raw result code, the user id and
                        // the session id. Each of the last two shows "-" when it is not available.
                        var id = "-";
                        var session = "-";
                        if ( GameStateManager.UserData.Value != null ) {
                            id = GameStateManager.UserData.Value.id.ToString();
                        }
                        if ( !string.IsNullOrEmpty( NetworkManager.Instance.SessionId ) ) {
                            session = NetworkManager.Instance.SessionId;
                        }
                        message = string.Format( TextDataManager.Change( "C_NETWORK_MESSGE_ERROR_ETC" ),resultCode,id,session);
                    }
                    // This assignment covers every Etc branch, including the one above that
                    // already set it.
                    callback = ErrorDialogCallbackReturnLogin;
                    break;
                default:
                    throw new Exception("wrong error-type="+ErrorType);
            }
            var instance = DialogManager.Instance.CallSystemDialog( message, dialogType, buttons, callback );
            if ( buttonLabel != null ) {
                instance.SetButtonLabel( SystemDialog.Result.Ok, buttonLabel );
            }

            // Every path that reaches here has requested the dialog and returns true.
            return true;
        }

        /// <summary>
        /// For connection errors the button does nothing beyond offering the dismissal to
        /// callbackErrorDialog.
        /// </summary>
        void ErrorDialogCallbackNormal(Dialog dialog,int result)
        {
            if ( CallCallbackErrorDialog() ) { return; }
        }

        void ErrorDialogCallbackRetry(Dialog dialog,int result)
        {
            if ( CallCallbackErrorDialog() ) { return; }

            // 再送信する
            Debug.Log( "retry send commnd="+Command );
            Send();
        }

        /// <summary>
        /// Unless callbackErrorDialog reports that it handled the dismissal, the game goes back to
        /// the login state.
        /// </summary>
        void ErrorDialogCallbackReturnLogin(Dialog dialog,int result)
        {
            if ( CallCallbackErrorDialog() ) { return; }
                
            GameStateManager.GotoLogin();	
        }

        /// <summary>
        /// Passes the ErrorType and StatusCode stored by CallbackNetwork. With no handler set it
        /// returns false, so the dialog's default action runs.
        /// </summary>
        bool CallCallbackErrorDialog()
        {
            var ret = false;
            if ( callbackErrorDialog != null ) {
                ret = callbackErrorDialog( this, ErrorType, StatusCode );
            }
            return ret;
        }

        /// <summary>
        /// サーバから帰ってきた情報から処理する
        /// </summary>
        protected abstract bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode);

        public override string ToString(){
            return Utility.ToDefaultString( this );
        }

        /// <summary>
        /// 現在時刻を文字列で取得
        /// </summary>
        public string GetTime()
        {
            // Local device time as yyyyMMddHHmmss, unrelated to the server time checks above.
            return System.DateTime.Now.ToString( "yyyyMMddHHmmss" );
        }

        /// <summary>
        /// APIの取得
        /// </summary>
        public string GetUrlWithApi( Command command )
        {
            // Joins the API base URL with the command's path from Command.GetUrl.
            return NetworkDefine.URL_API_BASE + command.GetUrl();
        }

        /// <summary>
        /// パラメータ取得
        /// </summary>
        public string GetUrlWithBaseParam( Command command )
        {
            var url = GetUrlWithApi( command );
            // Produces path?client_type=N&client_version=..., where N is the integer value of the
            // CLIENT_TYPE setting and the version is the fixed number in the format call. Because
            // this adds the '?', subclasses append further parameters starting with '&'.
            return string.Format( "{0}?client_type={1}&client_version={2}", url,(int)Settings.Instance.CLIENT_TYPE, 3522);
        }

        /// <summary>
        /// パラメータ取得
        /// </summary>
        public string GetUrlWithStandardParam( Command command )
        {
            var url = GetUrlWithBaseParam( command );
            // Formatting with "{0}" leaves the URL as it is, so the result equals
            // GetUrlWithBaseParam's.
            return string.Format( "{0}", url );
        }

        /// <summary>
        /// key事の値を取得
        /// </summary>
        public static bool GetData(IDictionary data,object key,out IDictionary ret) { return JsonUtility.GetData( data, key, out ret ); }

        /// <summary>
        /// key事の値を取得
        /// </summary>
        public static bool GetData(IDictionary data,object key,out List<object> ret) { return JsonUtility.GetData( data, key, out ret );}

        /// <summary>
        /// keyがあるか判定
        /// </summary>
        public static bool IsKeyData(IDictionary data,object key) { return JsonUtility.IsKeyData( data, key ); }

        /// <summary>
        /// key事の値を取得
        /// </summary>
        public static bool GetData(IDictionary data,object key,out string ret) { return JsonUtility.GetData( data, key, out ret ); }

        /// <summary>
        /// key事の値を取得
        /// </summary>
        public static bool GetData(IDictionary data,object key,out int ret) { return JsonUtility.GetData( data, key, out ret );}

        /// <summary>
        /// key事の値を取得
        /// </summary>
        public static bool GetData(IDictionary data,object key,out bool ret) { return JsonUtility.GetData( data, key, out ret );}

        /// <summary>
        /// データログ出力
        /// </summary>
        public static void DumpLog(ICollection data) { JsonUtility.DumpLog( data ); }
    }
}
