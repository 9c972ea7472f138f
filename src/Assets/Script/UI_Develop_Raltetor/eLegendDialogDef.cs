/// <summary>
/// MAX is the count of button types (2) and is not a real type.
/// </summary>
public enum eLegendDialogButtonType
{
    OK,         // 1つのボタンが配置されたタイプ
    YESNO,      // 2つのボタンが配置されたタイプ
    MAX,
}

/// <summary>
/// NONE is -1 so that ENTRY starts at 0. MAX is the count of real types (3).
/// </summary>
public enum eLegendDialogCallBackType
{
    NONE = -1,
    ENTRY,
    RESULT,
    SKILLSLOT,
    MAX
}

// レジェンドの周回結果 (LegendInfo.legend_circle_result) のキー
public enum eLegendType
{
    /// <summary>
    /// The value 1 is the key used in legend_circle_result, not an index from 0.
    /// </summary>
    MEDIUM = 1,
}

// 表示確認フラグ (GameDefine.LEGEND_VIEW_*)
public enum eLegendFlg
{
    /// <summary>
    /// OFF takes its value from GameDefine.LEGEND_VIEW_NOSHOW, so that constant must stay a
    /// compile-time integer constant.
    /// </summary>
    OFF = GameDefine.LEGEND_VIEW_NOSHOW,    // まだ
}
