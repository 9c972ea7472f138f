public enum eLegendDialogButtonType
{
    OK,         // 1つのボタンが配置されたタイプ
    YESNO,      // 2つのボタンが配置されたタイプ
    MAX,
}

public enum eLegendDialogCallBackType
{
    ENTRY,
    RESULT,
    SKILLSLOT,
    MAX
}
