
/// <summary>
/// NetManager経由のAPIのresult_code(サーバーと同じ番号)
/// </summary>
public enum ResultCode
{
	REQUEST_RESULT_CODE_SUCCESS							= 0,	// 成功
	REQUEST_RESULT_CODE_FAILED							= 1,	// 失敗
	REQUEST_RESULT_CODE_SKIP							= 302,	// 同じパスワード(保存不要)
	REQUEST_RESULT_CODE_NEW_USER_ERROR					= 303,	// 新規クラブ登録直後のため保存不可
	REQUEST_TISET_CHECK_TARGET_TERMINAL_BLACK_LIST		= 317,	// チェック対象端末ブラックリスト
}
