/*
 * Lists every locale setting except the one keyed "default" as a region row, showing its
 * LOCALE_NAME and carrying the setting as the row's data.
 */
using System.Collections.Generic;

/// <summary>
/// サーバーを作成している時のエリア選択.
/// </summary>
public class CreateRegionListGenerator : ListGenerator
{
    /// <summary>
    /// リスト.
    /// </summary>
    private List<Settings.LOCALE_SETTING> regionList = null;

    /// <summary>
    /// 作成.
    /// </summary>
    public CreateRegionListGenerator() : base(false)
    {
    }


    /// <summary>
    /// リスト数.
    /// </summary>
    /// <returns>リストの数を返す.</returns>
    protected override int GetListCount()
    {
        // One entry is subtracted for the "default" setting. For example, 4 settings give 3 rows.
        return Settings.Instance.All.Count - 1;
    }

    /// <summary>
    /// リストにデータを設定.
    /// </summary>
    /// <param name="item">リスト.</param>
    protected override void SetListItem(ref IUIListObject item)
    {
        // The region list is built on the first row, in the key order of the settings, and reused
        // for every later row.
        if (regionList == null)
        {
            regionList = new List<Settings.LOCALE_SETTING>();
            foreach (string key in Settings.Instance.All.Keys)
            {
                if ("default".CompareTo(key) != 0)
                {
                    regionList.Add(Settings.Instance.All[key]);
                }
            }
        }

        // リストの設定
        int index = item.Index;

        // The row index maps straight into the filtered list, because the list keeps the settings'
        // order.
        item.Text = regionList[index].LOCALE_NAME;

        // 設定をデータとして渡す
        item.Data = regionList[index];
    }
}
