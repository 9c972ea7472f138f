using UnityEngine;

/// <summary>
/// ListGeneratorEx 用のスクロールリスト (項目へスナップするメニュー。スナップ時の通知は AddItemSnappedDelegate)
/// </summary>
[AddComponentMenu("GUI/Parts/ScrollListEx")]
public class ScrollListEx : ScrollList
{
}
