/*
 * Lists the servers of one region. SetRegion stores the region and rebuilds the list, GetListCount
 * returns its server count, and each row shows the server's game name, or its key when the name is
 * empty, with the server setting as the row's data.
 */
using System;

/// <summary>
/// サーバーを作成している時のサーバー選択.
/// </summary>
public class CreateServerListGenerator : ListGenerator
{
    /// <summary>
    /// リージョンのデータ.
    /// </summary>
    private Settings.LOCALE_SETTING regionData = null;

    /// <summary>
    /// 作成.
    /// </summary>
    public CreateServerListGenerator()
        : base(false)
    {
    }

    /// <summary>
    /// リージョンのデータを設定.
    /// </summary>
    /// <param name="regionData">設定するリージョン.</param>
    public void SetRegion(Settings.LOCALE_SETTING regionData)
    {
        this.regionData = regionData;
        SetupList();
    }

    /// <summary>
    /// リストの数を設定.
    /// </summary>
    /// <returns>サーバーの数.</returns>
    protected override int GetListCount()
    {
        try
        {
            // With no region set, the list is empty.
            if (regionData != null)
            {
                return regionData.SERVERS.Count;
            }
            return 0;
        }
        catch(Exception ex)
        {
            // Any exception while counting is logged, and the list shows no rows.
            UnityEngine.Debug.LogError("[CreateServerListGenerator]GetListCount occur exception: " + ex);
            return 0;
        }
    }

    /// <summary>
    /// リストにデータを設定.
    /// </summary>
    /// <param name="item">リスト.</param>
    protected override void SetListItem(ref IUIListObject item)
    {
        // サーバーの名前が入っている
        int index = item.Index;
        string key = "";

        // KeyとValue方式なので、Listへの変換が必要
        int count = 0;
        // The servers are keyed, so the index-th key is found by walking the keys. For example,
        // index 2 stops on the third key.
        foreach (string url in regionData.SERVERS.Keys)
        {
            if (count == index)
            {
                key = url;
                break;
            }
            count++;
        }

        // サーバーの名前が設定されていれば、表示する
        if (regionData.SERVERS[key].GAME_SERVER_NAME != null && 0 < regionData.SERVERS[key].GAME_SERVER_NAME.Length)
        {
            item.Text = regionData.SERVERS[key].GAME_SERVER_NAME;
        }
        else
        {
            item.Text = key;
        }

        // 設定をデータとして渡す
        item.Data = regionData.SERVERS[key];
    }
}
