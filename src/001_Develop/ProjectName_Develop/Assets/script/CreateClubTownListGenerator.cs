/*
 * Feeds a Choice list with the hometowns of one area. SetArea fetches that area's towns and
 * rebuilds the list, which always starts with a placeholder row whose data is 0.
 */
using UnityEngine;

public class CreateClubTownListGenerator : ListGenerator
{
    int area = 0;
    HometownData[] dataList = new HometownData[0];

    public CreateClubTownListGenerator() : base(false)
    { }

    public void SetArea(int area)
    {
        this.area = area;
        dataList = HometownDataManager.MakeList(area);

        SetupList();
    }

    override protected int GetListCount()
    {
        return dataList.Length + 1;
    }
    
    override protected void SetListItem(ref IUIListObject item)
    {
        int index = item.Index;

        if(index == 0)
        {
            item.Text = TextDataManager.Change("C_CREATECLUB_LISTITEM_SELECT_HOMETOWN");
            item.Data = (int)0;
        }
        else
        {
            // Row 0 is the placeholder, so every later row is shifted by one; for example, row 3
            // maps to dataList[2].
            HometownData data = dataList[index - 1];
            item.Text = data.name;
            item.Data = data.id;
        }
    }
}
