/*
 * Fills a list control with cutscene names; SetCutSceneList stores the given array and then calls
 * SetupList so the rows are rebuilt from it.
 */
using UnityEngine;


public class CutSceneListGenerator : ListGenerator
{
	string[] cutsceneList;
	string defaultName;

	/**************************/
	// public methods.
	/**************************/

	public CutSceneListGenerator() : base(false){
	}
    
    public void SetCutSceneList(string[] cutcenes)
    {
        cutsceneList = cutcenes;
        SetupList();
    }
	
	/**************************/
	// protected methods.
	/**************************/

	protected override int GetListCount()
	{
		// With no array set the list has two rows, each showing defaultName instead of an indexed
		// name.
		if (cutsceneList == null) return 2;
		return cutsceneList.Length;
	}
	
	protected override void SetListItem(ref IUIListObject item)
	{
		int index = item.Index;
		item.Text = cutsceneList==null ? defaultName : cutsceneList[index];
	}
}
