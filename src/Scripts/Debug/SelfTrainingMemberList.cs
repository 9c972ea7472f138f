/*
 * Builds a scrolling list of players grouped under header labels by cloning prefabs into a
 * UIScrollList. Each Add method instantiates one prefab and appends it, so items appear in the
 * order the methods are called. ResetAll empties the list through ClearList(true).
 */
using UnityEngine;

public class SelfTrainingMemberList : MonoBehaviour
{
	public UIScrollList list;

	public GameObject listItem;

	public GameObject startingLineupsLabel;

	public GameObject subLabel;

	public GameObject reserveLabel;



	//------------------------------------------------------------------------------

	public void AddPlayer ( int _index, long _id, OwnedFootballerData _data )
	{

		GameObject go = (GameObject) Instantiate ( listItem, Vector3.zero, Quaternion.identity );

		MemberListItem member = go.GetComponent <MemberListItem> ();
		// A prefab without a MemberListItem is still added to the list, just without player data.
		if ( member != null ) {
			// The scene is searched again for every added row. Unity returns null when no
			// SelfTrainingScene exists, and that null is passed on to the row.
			SelfTrainingScene selfTrainer = (SelfTrainingScene)FindObjectOfType(typeof(SelfTrainingScene));
			member.SetParam ( _index, _id, _data,selfTrainer );
		}

		list.AddItem ( go );

	}

	//------------------------------------------------------------------------------

	public void AddStartingLineupsLabel ()
	{
		GameObject go = (GameObject) Instantiate ( startingLineupsLabel, Vector3.zero, Quaternion.identity );
		list.AddItem ( go );
	}

	//------------------------------------------------------------------------------

	public void AddSubLabel ()
	{
		GameObject go = (GameObject) Instantiate ( subLabel, Vector3.zero, Quaternion.identity );
		list.AddItem ( go );
	}

	//------------------------------------------------------------------------------

	public void AddReservesLabel ()
	{
		GameObject go = (GameObject) Instantiate ( reserveLabel, Vector3.zero, Quaternion.identity );
		list.AddItem ( go );
	}

	//------------------------------------------------------------------------------

	public void ResetAll ()
	{
		list.ClearList ( true );
	}
}
