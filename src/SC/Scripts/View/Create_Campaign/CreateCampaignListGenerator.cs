/*
 * Fills a list control with one fixed select row followed by one row per campaign record, so row i
 * shows campaign i - 1. The campaign array is fetched from CampaignDataManager on the first count
 * request and cached for later calls. Each campaign row stores its campaign id as drag data, and
 * the select row stores -1.
 */
using UnityEngine;


public class CreateCampaignListGenerator : ListGenerator
{
	CampaignData[] dataList;

	/**************************/
	// public methods.
	/**************************/

	public CreateCampaignListGenerator() : base(false){
	}
	
	/**************************/
	// protected methods.
	/**************************/

	protected override int GetListCount()
	{
        int count = 0;
        if (dataList == null)
        {
            dataList = CampaignDataManager.MakeList();
        }
        if (dataList != null)
        {
            count = dataList.Length;
        }
        // Adds the select row: with three campaigns the list has 4 rows, and with no campaign data
        // it still has 1.
        count += 1;
		return count;
	}
	
	protected override void SetListItem(ref IUIListObject item)
	{
        int index = item.Index;
		if(index == 0)
        {
            item.Text = TextDataManager.Change("C_CAMPAIGN_LABEL_SELECT");
            ((IEZDragDrop)item).Data = -1; 
            GameObject viewOne = item.gameObject.transform.FindChild("ViewOnryOne").gameObject;
            if (viewOne != null)
            {
                Label labelView = viewOne.GetComponent<Label>();
                labelView.textId = null;
            }
        }
		else if(dataList != null)
        {
            // Row 0 is the select row, so campaign rows are shifted by one into the array.
            CampaignData d = dataList[index - 1];
            item.Text = d.name;
            ((IEZDragDrop)item).Data = d.id;

            GameObject viewOne = item.gameObject.transform.FindChild("ViewOnryOne").gameObject;
            if (viewOne != null)
            {
                Label labelView = viewOne.GetComponent<Label>();
                // The label's textId is cleared only for campaigns whose is_multiple_serial is
                // nonzero; other rows keep whatever textId the item already has.
                if (labelView != null && d.is_multiple_serial != 0)
                {
                    labelView.textId = null;
                }
            }
        }
    }
}
