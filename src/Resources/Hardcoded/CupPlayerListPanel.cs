/*
 * One owned footballer row with info and dispatch/select buttons. SetData fills the labels, stars
 * and position icon. Each frame, Update shows one of the two info buttons depending on bonus
 * points, and the red or blue button depending on currentType. Clicks flip currentType and report
 * through the callback, with result 1 for info and 0 for a dispatch or select toggle.
 */
using UnityEngine;

public class CupPlayerListPanel : MonoBehaviour
{
	public delegate void Callback( int _index,OwnedFootballerData _data, int _result);

	/// <summary>
	/// DISPATCH shows the red button, SELECT the blue one and NON neither.
	/// </summary>
	public enum TYPE 
	{
		NON,
		DISPATCH,
		SELECT,
	}


	int index;
	public OwnedFootballerData	data;

	public Label		nameLabel;
	public Label		lebelLabel;
	public Label		powerLabel;
	public Label		signUpLabel;
	public Label		yearLabel;
	public GameObject	positionIcon;
	public GameObject	starPrefab;

	public LabelButton	infoButton;
	public LabelButton	infoButton2;

	Callback	callback;

	public Transform infoPos;
	public Transform salePos;

	public GameObject staMemIconPrefab;

	public LabelButton ButtonRed;
	public LabelButton ButtonBlue;

	public TYPE currentType = TYPE.SELECT;


	/// <summary>
	/// All four buttons must be assigned, since each is wired here without a null check.
	/// </summary>
	void Awake()
	{
		infoButton.scriptWithMethodToInvoke		= this;
		infoButton2.scriptWithMethodToInvoke	= this;
		ButtonRed.scriptWithMethodToInvoke	= this;
		ButtonBlue.scriptWithMethodToInvoke	= this;
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void Update () 
	{

		if( data != null )
		{

			// Rows with bonus points show infoButton2 in place of infoButton.
			if( data.bonus_point > 0 )
			{
				GameStateManager.DeactivateChildren(infoButton2.gameObject,true);				
				GameStateManager.DeactivateChildren(infoButton.gameObject,false);
			
				infoButton2.gameObject.SetActiveRecursively(true);
				infoButton.gameObject.SetActiveRecursively(false);
			}
			else
			{
				GameStateManager.DeactivateChildren(infoButton2.gameObject,false);				
				GameStateManager.DeactivateChildren(infoButton.gameObject,true);
				
				infoButton2.gameObject.SetActiveRecursively(false);
				infoButton.gameObject.SetActiveRecursively(true);
			}

			SetUpButton();

		}

	}

	public void SetUpButton()
	{
		if( currentType == TYPE.DISPATCH )
		{
				GameStateManager.DeactivateChildren(ButtonRed.gameObject,true);				
				GameStateManager.DeactivateChildren(ButtonBlue.gameObject,false);
				
				ButtonRed.gameObject.SetActiveRecursively(true);
				ButtonBlue.gameObject.SetActiveRecursively(false);
		}
		else if(currentType == TYPE.SELECT)
		{
				GameStateManager.DeactivateChildren(ButtonRed.gameObject,false);				
				GameStateManager.DeactivateChildren(ButtonBlue.gameObject,true);
				
				ButtonRed.gameObject.SetActiveRecursively(false);
				ButtonBlue.gameObject.SetActiveRecursively(true);
		}
		else
		{
				GameStateManager.DeactivateChildren(ButtonRed.gameObject,false);				
				GameStateManager.DeactivateChildren(ButtonBlue.gameObject,false);
				
				ButtonRed.gameObject.SetActiveRecursively(false);
				ButtonBlue.gameObject.SetActiveRecursively(false);
		}
	}

	public void SetData( int _index, OwnedFootballerData _data, Callback _callback )
	{
		if(_data != null)
		{
			index			= _index;
			data			= _data;

			nameLabel.Text		= data.commonData.name;
			yearLabel.Text		= data.commonData.playing_year;
			lebelLabel.Text		= "Lv." + data.level;
			lebelLabel.UpdateView();
			powerLabel.Text		= string.Empty + _data.GetTotal();
			
			RarityData rarity	= DataBase.ManagerBase<RarityDataManager, RarityData>.Get( data.commonData.rarity_id );
			// Places one star per rarity id, 24 units apart from an x offset of -310, so rarity 3
			// puts stars at -310, -286 and -262.
			for(int i=0,j=rarity.id;i<j;i++)
			{
				GameObject star = Instantiate(starPrefab) as GameObject;
				star.transform.parent	= this.transform;
				star.transform.position	= this.transform.position + new Vector3(-310.0f + i * 24.0f,-15.0f,-1.0f);
				// Stars take the panel's layer so they render along with it.
				star.layer = base.gameObject.layer;
			}
			
			positionIcon.renderer.material.mainTexture	= Resources.Load(PlayerPositionIcon.GetIconPath((int)_data.commonData.position_id, true) , typeof(Texture2D)) as Texture2D;
			
			callback			= _callback;
		}
	}

	/// <summary>
	/// Turns the whole row off, so Update no longer runs while the object is inactive.
	/// </summary>
	public void Hide()
	{
		GameStateManager.DeactivateChildren(gameObject,false);	
		gameObject.SetActiveRecursively(false);	
	}

	public void OnClickInfoButton()
	{
		Debug.Log("OnClickInfoButton");
		
		if( callback != null )
		{
			callback( index, data, 1 );
		}

	}

	/// <summary>
	/// Clicking dispatch sets SELECT, so the blue button shows on the next frame; onClickSelect
	/// does the reverse.
	/// </summary>
	public void onClickDisPatch()
	{
		currentType = TYPE.SELECT;
		if( callback != null )
		{
			callback( index, data, 0 );
		}
	}
	
	public void onClickSelect()
	{
		currentType = TYPE.DISPATCH;
		if( callback != null )
		{
			callback( index, data, 0 );
		}
	}


}
