/*
 * Shows one footballer as a row in a trade list and reports clicks on it to its owner. SetData
 * fills the labels, adds rarity stars, loads the position icon, picks a status text, and stores
 * the row index, data and callback. Update runs every frame and shows the check button that
 * matches currentCheckType, and one of the two info buttons based on the bonus points. Each click
 * handler sends index, data and a result code to the stored callback, which stays null until
 * SetData has run with non-null data.
 */
using UnityEngine;

public class TradePlayerListPanel : MonoBehaviour
{
	private int index;
	public OwnedFootballerData data;

	public Label nameLabel;
	public Label yearLabel;
	public Label lebelLabel;
	public Label powerLabel;
	public Label signUpLabel;
	public GameObject positionIcon;

	public GameObject starPrefab;

	public LabelButton infoButton;
	public LabelButton infoButton2;

	/// <summary>
	/// _result is 1 from OnClickInfoButton and 0 from every check-box handler.
	/// </summary>
	public delegate void Callback( int _index, OwnedFootballerData _data, int _result);
	private Callback callback;

	public Transform infoPos;
	public Transform salePos;
	public GameObject staMemIconPrefab;

	public LabelButton checkButtonCheck;
	public LabelButton checkButtonDone;
	public LabelButton checkButtonDisble;

	/// <summary>
	/// Update reads this every frame, so changing it here is enough to change which check button is
	/// visible.
	/// </summary>
	public CHECK_TYPE currentCheckType = CHECK_TYPE.NON;
	public enum CHECK_TYPE
	{
		NON = 0,
		CHECK,
		DONE,
		DISBLE,

		/// <summary>
		/// NONE has the same value 0 as NON, so both hide all three check buttons in
		/// ChengeCheckBox.
		/// </summary>
		NONE = NON,
	};

	void Awake()
	{
		// Points every button's handler lookup at this component so that its click methods run
		// here.
		checkButtonCheck.scriptWithMethodToInvoke = this;
		checkButtonDone.scriptWithMethodToInvoke = this;
		checkButtonDisble.scriptWithMethodToInvoke = this;
		infoButton.scriptWithMethodToInvoke = this;
		infoButton2.scriptWithMethodToInvoke = this;
	}

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// The check buttons are reapplied before the null check, so they update even before
		// SetData has run.
		ChengeCheckBox( currentCheckType);
		if ( data != null)
		{
			// A positive bonus_point shows infoButton2 in place of infoButton; zero or less shows
			// infoButton.
			if ( data.bonus_point > 0)
			{
				GameStateManager.DeactivateChildren( infoButton2.gameObject, true);
				GameStateManager.DeactivateChildren( infoButton.gameObject, false);

				infoButton2.gameObject.SetActiveRecursively( true);
				infoButton.gameObject.SetActiveRecursively( false);
			}
			else
			{
				GameStateManager.DeactivateChildren( infoButton2.gameObject, false);
				GameStateManager.DeactivateChildren( infoButton.gameObject, true);

				infoButton2.gameObject.SetActiveRecursively( false);
				infoButton.gameObject.SetActiveRecursively( true);
			}
		}
	}

	private bool IsStartingMember( long _id)
	{
		// Returns true when the id is the goalkeeper or is found by Array.IndexOf in fieldPlayers.
		TeamData teamData = GameStateManager.TeamData.Value;

		if ( teamData.goalKeeper == _id)
			return true;

		if ( System.Array.IndexOf( teamData.fieldPlayers, _id) >= 0)
			return true;

		return false;
	}

	private bool IsSubMember( long _id)
	{
		TeamData teamData = GameStateManager.TeamData.Value;

		// A null subPlayers array counts as not a substitute.
		if ( teamData.subPlayers != null && System.Array.IndexOf( teamData.subPlayers, _id) >= 0)
			return true;

		return false;
	}

	private bool IsReserveMember( long _id)
	{
		TeamData teamData = GameStateManager.TeamData.Value;

		// A null reserves array counts as not a reserve.
		if ( teamData.reserves != null && System.Array.IndexOf( teamData.reserves, _id) >= 0)
			return true;

		return false;
	}

	public void SetData( int _index, OwnedFootballerData _data, Callback _callback)
	{
		// Null data returns at once, so the earlier index, data and callback stay in place.
		if ( _data == null)
			return;

		index = _index;
		data = _data;

		nameLabel.Text = data.commonData.name;
		yearLabel.Text = data.commonData.playing_year;
		lebelLabel.Text = "Lv." + data.level;
		lebelLabel.UpdateView();
		powerLabel.Text = string.Empty + _data.GetTotal();

		RarityData rarityData = DataBase.ManagerBase<RarityDataManager, RarityData>.Get( data.commonData.rarity_id);
		// Adds one star per unit of the rarity id. For id 3, stars go at x offsets -310, -286 and
		// -262 from the panel, at y -15 and z -1.
		for ( int i = 0, max = rarityData.id; i < max; ++i)
		{
			GameObject o = (GameObject)Instantiate( starPrefab);
			o.transform.parent = transform;
			o.transform.position = transform.position + new Vector3( -310 + i * 24, -15, -1);
			o.layer = gameObject.layer;
		}

		positionIcon.renderer.material.mainTexture = ( Resources.Load( PlayerPositionIcon.GetIconPath(( int)_data.commonData.position_id, true), typeof( Texture2D)) as Texture2D);

		// A positive sale state takes the first match among starting, cup, trade,
		// present-not-allowed and legend. If none of these match, the label keeps its earlier text
		// id.
		int saleState = _data.commonData.Present_sale_state;
		if ( saleState > 0)
		{
			if ( _data.commonData.IsState( FootballerInfoType.NORMAL_STAMEN))
			{
				signUpLabel.textId = "C_PRESENT_STATE_START_MEMBER";
			}
			else if ( _data.commonData.IsState( FootballerInfoType.CUP_PLAYER))
			{
				signUpLabel.textId = "C_PRESENT_STATE_CUP_MEMBER";
			}
			else if ( _data.commonData.IsState( FootballerInfoType.TRADE))
			{
				signUpLabel.textId = "C_PRESENT_STATE_TRADE";
			}
			else if( _data.commonData.IsState(FootballerInfoType.PRESENT_NG))
			{
				signUpLabel.textId = "NX_PRESENT_LABEL_SEND_NG";
			}
			else if( _data.commonData.IsState(FootballerInfoType.LEGEND_PLAYER))
			{
				signUpLabel.textId = "C_PRESENT_STATE_LEGEND_MEMBER";
			}
		}
		else if ( IsSubMember( _data.id))
		{
			// Only this branch passes its key through TextDataManager.Change before assigning it.
			signUpLabel.textId = TextDataManager.Change("C_PRESENT_BUTTON_BENCH");
		}
		else if ( IsReserveMember( data.id))
		{
			// Reserves start with the CHECK button showing, so they can be ticked.
			currentCheckType = CHECK_TYPE.CHECK;
		}

		callback = _callback;
	}

	public void Hide()
	{
		GameStateManager.DeactivateChildren( this.gameObject, false);
		this.gameObject.SetActiveRecursively( false);
	}

	public void OnClickInfoButton()
	{
		Debug.Log("OnClickInfoButton");
		if ( callback != null)
			callback( index, data, 1);
	}

	public void onClickCheckBox()
	{
		// In the NON state a click does nothing and the callback is not called.
		if( currentCheckType == CHECK_TYPE.CHECK)
		{
			onClickCheck();
		}
		else if( currentCheckType == CHECK_TYPE.DISBLE)
		{
			onClickDisable();
		}
		else if( currentCheckType == CHECK_TYPE.DONE)
		{
			onClickDone();
		}
	}

	public void onClickCheck()
	{
		Debug.Log("onClickCheck");
		// Moves to DONE before the callback runs, so the callback already sees the new state. The
		// next Update then shows the done button.
		currentCheckType = CHECK_TYPE.DONE;
		if ( callback != null)
			callback( index, data, 0);
	}

	public void onClickDisable()
	{
		// Calls the callback without changing state, so the disabled button stays shown.
		Debug.Log("onClickDisable");
		if ( callback != null)
			callback( index, data, 0);
	}

	public void onClickDone()
	{
		Debug.Log("onClickDone");
		// Moves back to CHECK, so pressing check and then done returns the row to where it
		// started.
		currentCheckType = CHECK_TYPE.CHECK;
		if ( callback != null)
			callback( index, data, 0);
	}

	public void ChengeCheckBox( CHECK_TYPE type)
	{
		// Exactly one of the three buttons ends up active. Any value other than CHECK, DONE or
		// DISBLE hides all three.
		if( type == CHECK_TYPE.CHECK)
		{
			GameStateManager.DeactivateChildren( checkButtonCheck.gameObject, true);
			GameStateManager.DeactivateChildren( checkButtonDone.gameObject, false);
			GameStateManager.DeactivateChildren( checkButtonDisble.gameObject, false);

			checkButtonCheck.gameObject.SetActiveRecursively( true);
			checkButtonDone.gameObject.SetActiveRecursively( false);
			checkButtonDisble.gameObject.SetActiveRecursively( false);
		}
		else if ( type == CHECK_TYPE.DONE)
		{
			GameStateManager.DeactivateChildren( checkButtonCheck.gameObject, false);
			GameStateManager.DeactivateChildren( checkButtonDone.gameObject, true);
			GameStateManager.DeactivateChildren( checkButtonDisble.gameObject, false);

			checkButtonCheck.gameObject.SetActiveRecursively( false);
			checkButtonDone.gameObject.SetActiveRecursively( true);
			checkButtonDisble.gameObject.SetActiveRecursively( false);
		}
		else if ( type ==  CHECK_TYPE.DISBLE)
		{
			GameStateManager.DeactivateChildren( checkButtonCheck.gameObject, false);
			GameStateManager.DeactivateChildren( checkButtonDone.gameObject, false);
			GameStateManager.DeactivateChildren( checkButtonDisble.gameObject, true);

			checkButtonCheck.gameObject.SetActiveRecursively( false);
			checkButtonDone.gameObject.SetActiveRecursively( false);
			checkButtonDisble.gameObject.SetActiveRecursively( true);
		}
		else
		{
			GameStateManager.DeactivateChildren( checkButtonCheck.gameObject, false);
			GameStateManager.DeactivateChildren( checkButtonDone.gameObject, false);
			GameStateManager.DeactivateChildren( checkButtonDisble.gameObject, false);

			checkButtonCheck.gameObject.SetActiveRecursively( false);
			checkButtonDone.gameObject.SetActiveRecursively( false);
			checkButtonDisble.gameObject.SetActiveRecursively( false);
		}
	}
}
