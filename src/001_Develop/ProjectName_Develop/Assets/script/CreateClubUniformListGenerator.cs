/*
 * Lists every uniform set as "Uniform Set <id>" with the id as item data. The array is refreshed
 * in GetListCount, so SetListItem relies on that call having come first.
 */
using UnityEngine;

public class CreateClubUniformListGenerator : ListGenerator
{
    UniformSetData[] dataList = new UniformSetData[0];

    public CreateClubUniformListGenerator() : base(false)
    {}

    // リストの要素数
    override protected int GetListCount()
    {
        dataList = UniformSetDataManager.AllDataToArray;
        return dataList.Length;
    }

    // リスト作成
    override protected void SetListItem(ref IUIListObject item)
    {    
        int index = item.Index;
        
        UniformSetData data = dataList[index];
        item.Text = "Uniform Set " + data.id;
        item.Data = data.id;
    }
}
