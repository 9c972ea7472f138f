/*
 * Holds the network settings used by every message. The API base URL is a redirect URL when one
 * has been set, else the configured game server URL, and the version path is derived from that
 * base each time it is read. The timeout starts at 30 seconds and SetupTimeOutValue can replace it
 * from the game-constant master, which must already be loaded.
 */
using System;

namespace Network
{
    /// <summary>
    /// 通信の定義
    /// </summary>
    public static class NetworkDefine
    {
        /// <summary>
        /// タイムアウト(秒)の初期値
        /// </summary>
        const float DEFAULT_TIME_OUT = 30.0f;

        // リダイレクト先のサーバURL
        static string redirectUrl = null;

        /// <summary>
        /// APIのベースURL(リダイレクトされていればリダイレクト先)
        /// </summary>
        public static string URL_API_BASE
        {
            // An empty string counts as no redirect, so passing null or "" to SetSeverURL returns
            // to the Settings URL.
            get { return string.IsNullOrEmpty( redirectUrl ) ? Settings.Instance.Current.GAME_SERVER_URL : redirectUrl; }
        }

        /// <summary>
        /// APIのバージョン部分のパス(ベースURLのホスト以降)
        /// </summary>
        public static string URL_API_VER
        {
            // Recomputed on every read from the current base: a base whose path is /api/v2/ yields
            // api/v2/. The Uri constructor throws if the base is not a valid absolute URI.
            get { return new Uri( URL_API_BASE ).AbsolutePath.TrimStart( '/' ); }
        }

        /// <summary>
        /// 通信のタイムアウト(秒)
        /// </summary>
        public static float TIME_OUT { get; private set; }

        /// <summary>
        /// サーバ時間と端末時間の差の上限
        /// </summary>
        public static readonly TimeSpan LIMIT_SERVER_TIME_GAP = TimeSpan.FromMinutes( 30 );

        /// <summary>
        /// 前フレームからの時間の巻き戻りの上限
        /// </summary>
        public static readonly TimeSpan LIMIT_PREV_FRAME_TIME_GAP = TimeSpan.FromSeconds( 1 );

        /// <summary>
        /// Runs before the first use of the class, so TIME_OUT is 30 even if SetupTimeOutValue is
        /// never called.
        /// </summary>
        static NetworkDefine()
        {
            TIME_OUT = DEFAULT_TIME_OUT;
        }

        /// <summary>
        /// サーバURLを設定する(ゲーム変更のリダイレクト)
        /// </summary>
        public static void SetSeverURL( string url )
        {
            // This takes effect on the next read of URL_API_BASE or URL_API_VER, since neither
            // caches its value.
            redirectUrl = url;
        }

        /// <summary>
        /// マスターからタイムアウトを設定し直す
        /// </summary>
        public static void SetupTimeOutValue()
        {
            // Resetting first means that when NETWORK_TIME_OUT_SEC is absent, the default comes
            // back instead of a value from an earlier master load.
            TIME_OUT = DEFAULT_TIME_OUT;
            if ( DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId( "NETWORK_TIME_OUT_SEC" ) ) {
                // The constant is an int, so the timeout is always whole seconds; a value of 60
                // gives 60.0.
                TIME_OUT = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get( "NETWORK_TIME_OUT_SEC" ).intValue;
            }
        }
    }
}
