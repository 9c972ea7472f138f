/*
 * Fills a scroll list with formation names and applies the formation the list snaps to.
 * AddFormation makes a row from itemPrefab, labelled from FormationDataManager with a 1-based id,
 * and looks up the "Player Team" Team. SelectFormation is registered in Start as the snap
 * callback. It maps the snapped row index through the team's formationIdList and sets both
 * formation IDs. It then assigns roles, moves the players, and saves only if the ID changed.
 */
using System;

using UnityEngine;
using DataBase;
	
public class FormationMenu : MonoBehaviour {
	
	public UIScrollList formation;
	
	public TeamManager teamManager;
	
	public GameObject itemPrefab;
	
	public Team playerTeam;
	
	// Use this for initialization
	void Start () 
	{
		//Callback to execute when something is selected
		formation.AddItemSnappedDelegate(SelectFormation);
	}
	
	public void SelectFormation(IUIObject obj)
	{
		//ScrollListの中で、選択したアイテムのindexを参照し、陣形のmModeを決定する
		int index = formation.SnappedItem.Index;
		
		// Row order must match formationIdList, since the row index is used directly as the list
		// index.
		int moveFormationIndex =teamManager.nowShowing.formationIdList[index];
		int nowFormationIndex = teamManager.nowShowing.SelectedFormationID;
		
		teamManager.nowShowing.SelectedFormationID = moveFormationIndex;
		teamManager.nowShowing.originalFormationID = moveFormationIndex;
		teamManager.nowShowing.DefineTheRole(moveFormationIndex);
		teamManager.MoveToThePosition();
		
		// The comparison uses the ID read before the update, so re-snapping the same formation
		// repositions the players without saving.
		if(moveFormationIndex != nowFormationIndex)
		{
			Debug.Log("Formation Change");
			playerTeam.SaveUserTeamData();
		}
	}
	
	
	public void AddFormation(int index)
    {
		playerTeam = GameObject.Find("Player Team").GetComponent<Team>();
		
		GameObject line = (GameObject)GameObject.Instantiate(itemPrefab, Vector3.zero, Quaternion.identity);
		LabelListItem labelListItem = line.GetComponent<LabelListItem>();

		// The row index is 0-based, while FormationDataManager is looked up with index+1.
		labelListItem.TextBuf = FormationDataManager.Get(index+1).name;
		formation.AddItem(line);
    }
	
	public void ScrollTo(int index)
	{
		formation.ScrollToItem(index,0.1f);
	}
}
