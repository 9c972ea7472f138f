/*
 * Builds a scrolling list of reserve players by cloning prefabs into a UIScrollList in call order.
 * Besides player rows, it can add a reserve header and a no-footballer placeholder. ResetAll
 * clears it with ClearList(true).
 */
using UnityEngine;


public class SelfTrainingReserveList : MonoBehaviour
{
	public UIScrollList list;

	public GameObject listItem;
	public GameObject reserveLabel;
	public GameObject noFootballerLabel;

	//------------------------------------------------------------------------------

	public void AddPlayer ( int _index, long _id, OwnedFootballerData _data )
	{
		GameObject go = (GameObject) Instantiate ( listItem, Vector3.zero, Quaternion.identity );
		
		MemberListItem member = go.GetComponent <MemberListItem> ();
		// Items whose prefab lacks a MemberListItem are appended without being configured.
		if ( member != null ) {
			// Each player row looks the scene up itself, whereas the header receives it from the
			// caller.
			SelfTrainingScene selfTrainer = (SelfTrainingScene)FindObjectOfType(typeof(SelfTrainingScene));
			member.SetParam ( _index, _id, _data,selfTrainer );
		}

		list.AddItem ( go );

	}

	//------------------------------------------------------------------------------
	public void AddReservesLabel (SelfTrainingScene selfTrainingScene)
	{
		GameObject go = (GameObject) Instantiate ( reserveLabel, Vector3.zero, Quaternion.identity );
		// The header prefab must carry a SelfTrainingReserveMemberControl, which is given the
		// scene before the item joins the list.
		SelfTrainingReserveMemberControl temp = go.GetComponent <SelfTrainingReserveMemberControl> ();
		temp.SetTrainingScene(selfTrainingScene);
		list.AddItem ( go );
	}

	//------------------------------------------------------------------------------

	public void AddNoFootballerLabel ()
	{
		GameObject go = (GameObject) Instantiate ( noFootballerLabel, Vector3.zero, Quaternion.identity );
		list.AddItem ( go );
	}
	
	//------------------------------------------------------------------------------
	
	public void ResetAll ()
	{
		list.ClearList ( true );
	}
}
