/*
 * Shows one cup phase row from a CupState. For some rows it also adds a button that opens that
 * phase's ranking list in the scene.
 */
using UnityEngine;

public class CupGameStatePanel : MonoBehaviour
{
	public Label	labelName;
	public Label	labelRank;
	public Label	labelRecord;
	public Label	labelRecord2;

	public GameObject objectLine;
	public GameObject buttonPos;

	public LabelButton	buttonPrefab;
	LabelButton button;

	CupState	state;
	RepresentationGameScene	scene;

	void Awake()
	{
	
	}

	// Use this for initialization
	void Start ()
	{
		scene = FindObjectOfType (typeof(RepresentationGameScene)) as RepresentationGameScene;

	}

	void Update()
	{

	}

	public void SetData(CupState _data,bool _hideLine)
	{

		if(_hideLine)
		{
			Destroy(objectLine);
			objectLine = null;
		}

		if( _data != null)
		{
			state				= _data;

			labelName.Text		= state.name;
			// Rank codes are -2 for not entered, -1 for a default win and 0 for out of rank; any
			// other value is formatted as a rank.
			if( state.rank == -2 )
			{
				labelRank.Text	= TextDataManager.Change( "C_CUP_VALUE_NOT_ENTRY" );
			}
			else if( state.rank == -1 )
			{
				labelRank.Text	= TextDataManager.Change( "C_CUP_WIN_BY_DEFAULT" );
			}
			else if( state.rank == 0 )
			{
				labelRank.Text	= TextDataManager.Change( "C_CUP_VALUE_RANK_OUT" );
			}
			else
			{
				labelRank.Text	= string.Format( TextDataManager.Change( "C_CUP_VALUE_RANK" ),state.rank );
			}

			labelRecord.Text	= state.state;
			labelRecord2.Text	= state.state2;

			if(state.rank != -1)
			{
				// Ranks of 0 or more get a button, -2 gets one only when phase is 4, and -1 never
				// does.
				if(state.rank >= 0 || state.phase == 4)
				{
					button			= Instantiate( buttonPrefab ) as LabelButton;
					if( button != null )
					{
						// Pointing the button at this panel routes its click to OnClickButton,
						// which shows the ranking list for state.id.
						button.scriptWithMethodToInvoke	= this;
						button.gameObject.transform.parent = gameObject.transform;
						button.gameObject.transform.position = buttonPos.transform.position;
					}
				}
			}

		}
	}

	public void OnClickButton()
	{
		Debug.Log("OnClickButton");
		
		if( scene != null )
		{
			scene.ShowGameRankList( state.id );
		}
		
	}


}
