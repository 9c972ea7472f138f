namespace NativeDialogModes {
    /// <summary>
    /// WEBVIEW_DIALOG_MODE is the first member and has the value 0, so a default eModes value
    /// selects the WebView dialog.
    /// </summary>
    public enum eModes
    {
        /// <summary>
        /// 通常のWebViewダイアログモード
        /// </summary>
        WEBVIEW_DIALOG_MODE,

        /// <summary>
        /// FacebookApp間での共有ダイアログ
        /// </summary>
        FAST_APP_SWITCH_SHARE_DIALOG,
    }
}
