/*
 * Feeds an array of nickname records to the base list generator: SetList stores the array and
 * rebuilds the list, the item count comes from the array (0 when it is null), and each list item
 * is bound to the record at its own index through its CLegendTitleListItem.
 */
using System;
using UnityEngine;

/// <summary>
/// 勇者の履歴追加クラス
/// </summary>
public class LegendTitleLIstGenerator : ListGenerator
{
    /// <summary>
    /// ニックネーム一覧
    /// </summary>
    Network.CNickNameData[] phaseList;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LegendTitleLIstGenerator()
        : base(false)
    {

    }

    public void SetList(Network.CNickNameData[] _list)
    {
        Debug.Log("<color=lime> Call Category Set Method : LegendTitleLIstGenerator</color>");
        phaseList = _list;
        SetupList();
    }

    protected override int GetListCount()
    {
        if (phaseList != null)
        {
            return phaseList.Length;
        }
        return 0;
    }

    protected override void SetListItem(ref IUIListObject _item)
    {
        int index = _item.Index;
        Network.CNickNameData phase = phaseList[index];

        UIListItem item = (UIListItem)_item;
        CLegendTitleListItem legendItemScript = item.gameObject.GetComponent<CLegendTitleListItem>();

        if (legendItemScript != null)
        {
            legendItemScript.setupView(phase);
        }
    }
}
