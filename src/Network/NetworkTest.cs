
namespace Network
{
    /// <summary>
    /// 通信のテスト設定(サーバ無しで固定の返答を使う)
    /// </summary>
    public static class NetworkTest
    {
        /// <summary>
        /// テスト中かどうか
        /// </summary>
        public static bool IsTest = false;

        /// <summary>
        /// コマンド事のテスト用返答
        /// </summary>
        public static readonly string[] RESULT_API = new string[ (int)Command.Kind ];
    }
}
