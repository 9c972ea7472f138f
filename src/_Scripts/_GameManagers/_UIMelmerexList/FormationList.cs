/*
 * Fills a UIScrollList with one item per formation, built from the listItem prefab, plus an
 * optional header built from topLabel. ResetAll empties the list. Items are bound to the scene's
 * TeamManager when the prefab has a FormationListItem.
 */
using UnityEngine;

public class FormationList : MonoBehaviour {

    public UIScrollList list;

    public GameObject listItem;

    public GameObject topLabel;

    public Team playerTeam;
        
    public void AddFormation( int formationId )
    {
        GameObject tmp_item = Instantiate( listItem, new Vector3(0,0,0), Quaternion.identity ) as GameObject;
        FormationListItem itemManager = tmp_item.gameObject.GetComponent( typeof(FormationListItem) ) as FormationListItem;
		if (itemManager != null)
		{
	        TeamManager teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;
	        itemManager.SetParam(formationId, teamManager);
		}

        // The item is added even when no FormationListItem was found on it.
        list.AddItem(tmp_item);
    }

    public void AddTopLabel()
    {
        GameObject tmp_item = Instantiate( topLabel, new Vector3(0,0,0), Quaternion.identity ) as GameObject;
        list.AddItem(tmp_item);
    }

    public void ResetAll()
    {
        this.list.ClearList(true);
    }
}
