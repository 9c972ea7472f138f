/*
 * Shows one friend's club summary in a cup friend list and tracks whether that friend is picked.
 * SetData fills the labels from FriendData and its UserData. When a callback is given, it also
 * points both buttons at OnClickButton2. Update then redraws the buttons every frame from
 * currentState, forcing NON for invited or inviting friends. OnClickButton2 flips between SELECT
 * and NO_SELECT and reports the panel's index, data and shortcut type through the callback. Clone
 * copies the selection state and number from another panel.
 */
using UnityEngine;
using System;
using System.Text;

public class CupFriendPanel : MonoBehaviour
{
	/// <summary>
	/// Receives the panel's list index, its friend data and the shortcut type tied to the clicked
	/// button.
	/// </summary>
	public delegate void Callback( int _index, FriendData _data, FM_FriendView.SHORTCUT_TYPE stype );


	/// <summary>
	/// List position stored by SetData and handed back in every callback, so the owner can tell
	/// panels apart.
	/// </summary>
	int index;

	public FriendData friendData;
	
	public Label	labelName;
	public Label	labelLevel;
	public Label	labelLastPlay;
	public Label	labelTime;
	public Label	labelFriendNumber;
	public Label	labelGreeted;

	public GameObject		imageEmblem;
	public Transform		positionButton1;
	public Transform		positionButton2;


	public LabelButton		button;
	public LabelButton		button2;

	/// <summary>
	/// SELECT shows button2 with the enable text; NO_SELECT shows button and the number selector
	/// with the invalid text; NON hides all three.
	/// </summary>
	public enum STATE
	{
		SELECT,
		NO_SELECT,
		NON,
	}




	CupFriendPanel.Callback		callback;

	FM_FriendView.SHORTCUT_TYPE	stype1;
	FM_FriendView.SHORTCUT_TYPE	stype2;
	
	FriendMatchScene	scene;

	/// <summary>
	/// Starts as SELECT and is changed by OnClickButton2, by Update for invited or inviting
	/// friends, and by Clone.
	/// </summary>
	public CupFriendPanel.STATE currentState = STATE.SELECT;


	public GameObject numselectorButton;
	public Label numstr;

	public int currentNumber;

	void Awake()
	{
		scene = FindObjectOfType( typeof( FriendMatchScene ) )as FriendMatchScene;

		// The number selector is hidden from the inspector and switched off at start; Update turns
		// it on only in the NO_SELECT state.
		numselectorButton.hideFlags = HideFlags.HideInInspector;

		GameStateManager.DeactivateChildren(numselectorButton,false);
		numselectorButton.SetActiveRecursively(false);
	}

	public void OnDestroy()
	{
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Runs only when button2 is wired, and friendData must be set by then, because it is read
		// before any null check.
		if( button2 != null )
		{

			// Invited or inviting friends are forced to NON on every frame, and OnClickButton2
			// leaves NON unchanged.
			if(friendData.FriendState == FriendData.STATE.STATUS_INVITED || friendData.FriendState == FriendData.STATE.STATUS_INVITING)
			{
				currentState = STATE.NON;
			}

			// For each object in every branch, the GameStateManager call and SetActiveRecursively
			// are made with the same on/off value.
			if( currentState == STATE.NO_SELECT )
			{
				GameStateManager.DeactivateChildren(numselectorButton.gameObject,true);

				//ボタンアクティベートしない
				GameStateManager.DeactivateChildren(button2.gameObject,false);
				//クリックボタンだけアクティベート
				GameStateManager.DeactivateChildren(button.gameObject,true);

				numselectorButton.gameObject.SetActiveRecursively(true);
				button2.gameObject.SetActiveRecursively(false);
				button.gameObject.SetActiveRecursively(true);

				// Text is rewritten every frame, replacing whatever SetData assigned to the
				// buttons.
				button2.Text = TextDataManager.Change( "C_CUP_FRIEND_SELECT_INVALID_BUTTON" );
				button.Text = TextDataManager.Change( "C_CUP_FRIEND_SELECT_INVALID_BUTTON" );
			}
			else if ( currentState == STATE.SELECT )
			{
				GameStateManager.DeactivateChildren(numselectorButton.gameObject,false);

				GameStateManager.DeactivateChildren(button2.gameObject,true);
				GameStateManager.DeactivateChildren(button.gameObject,false);

				numselectorButton.gameObject.SetActiveRecursively(false);
				button2.gameObject.SetActiveRecursively(true);
				button.gameObject.SetActiveRecursively(false);

				button2.Text = TextDataManager.Change( "C_CUP_FRIEND_SELECT_ENABLE_BUTTON" );
				button.Text = TextDataManager.Change( "C_CUP_FRIEND_SELECT_ENABLE_BUTTON" );
			}
			else
			{
				GameStateManager.DeactivateChildren(numselectorButton.gameObject,false);

				//ボタンアクティベートしない
				GameStateManager.DeactivateChildren(button2.gameObject,false);
				GameStateManager.DeactivateChildren(button.gameObject,false);
				
				numselectorButton.gameObject.SetActiveRecursively(false);
				button2.gameObject.SetActiveRecursively(false);
				button.gameObject.SetActiveRecursively(false);
			}
		}

	}
	/// <summary>
	/// Turns the number selector off, stores index and data, and fills the labels. It wires the
	/// buttons only when a callback is given.
	/// </summary>
	public void SetData(   int _index,
	                       FriendData _data,

	                       CupFriendPanel.Callback _callback )
	{
		GameStateManager.DeactivateChildren(numselectorButton,false);
		numselectorButton.SetActiveRecursively(false);

		index = _index;
		friendData = _data;


		bool	invited_now = false;

		if (friendData != null)
		{
			UserData user = friendData.UserData;
			if (user != null)
			{
				labelName.Text		= user.club_name;
				labelLevel.Text		= "Lv." + user.level;
				labelTime.Text		= string.Empty;
				
				
				Debug.Log( user.club_name + " - " + user.played_at );
				
				if( string.IsNullOrEmpty(user.played_at) == false)
				{
					
					labelLastPlay.Text	= TextDataManager.Change("C_FRIEND_LABEL_TIME_LASTPLAY");
					
					// Server time plus the offset string saved under TIME_DIFFERENCE is shown as
					// year, two-digit month and two-digit day, so month 3 prints as 03. Parsing
					// throws if either string is malformed.
					DateTime times	= DateTime.Parse(user.played_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
					string tmp_str		= string.Format("{0}-{1:D2}-{2:D2}", times.Year, times.Month, times.Day );
					
					labelTime.Text	= tmp_str;
				}
				
				ClubLevelData club_level_data	= DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.Get( user.level );
				int max_friend_cnt				= club_level_data.max_friend_cnt;
				// Invited and inviting friends count toward the total. For example, 10 friends, 2
				// invited and 1 inviting show 13 against the club level's max_friend_cnt.
				int total_friend_cnt			= user.friend_count + user.friend_invited_count + user.friend_inviting_count;							
				labelFriendNumber.Text			= string.Format( TextDataManager.Change("C_FRIEND_LABEL_FRIEND_NUM"), total_friend_cnt, max_friend_cnt );
				
				
				// With an emblem_id of 0 or less, the emblem texture is left as it was.
				if( user.emblem_id > 0 )
				{
					EmblemData		emblem_data = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(user.emblem_id);
					imageEmblem.renderer.material.mainTexture = emblem_data.LoadIcon();
				}
				
			}
			
			
			if (!string.IsNullOrEmpty(friendData.LastLogin))
			{
				TimeSpan	tmp			= DateTime.Now - DateTime.Parse (friendData.LastLogin).Add(TimeSpan.Parse (PlayerPrefs.GetString ("TIME_DIFFERENCE")));
				invited_now				= tmp.TotalHours < 24;

				Debug.Log (tmp.TotalHours);
			}
		}

		callback = _callback;
		
		// Without a callback the buttons are not wired, stype2 is not set and labelGreeted keeps
		// its previous text.
		if( callback == null)
		{
			return;
		}
		
		GameObject	icon_obj		= null;

		string		label1			= string.Empty;
		string		label2			= string.Empty;
		string		label_greeted	= string.Empty;
		
		
		stype2 = FM_FriendView.SHORTCUT_TYPE.INVITED_COMPETITION;
		
		if (friendData == null)
		{
		}
		else if (friendData.FriendState == FriendData.STATE.STATUS_INITIAL)
		{
		}
		else if( friendData.FriendState == FriendData.STATE.STATUS_INVITED )
		{
		}
		else if( friendData.FriendState == FriendData.STATE.STATUS_INVITING )
		{
		}
		else if (friendData.FriendState == FriendData.STATE.STATUS_FRIEND)
		{
		}
		
		
		if( button != null )
		{
			button.Text					= label1;
			button.scriptWithMethodToInvoke	= this;
			// Both buttons route to OnClickButton2, so either one toggles the selection.
			button.methodToInvoke			= "OnClickButton2";
		}
		
		if( button2 != null )
		{
			button2.Text					= label2;
			button2.scriptWithMethodToInvoke	= this;
			button2.methodToInvoke			= "OnClickButton2";
		}
		

		if( icon_obj != null )
		{
			icon_obj.transform.parent			= gameObject.transform;
			icon_obj.transform.position			= imageEmblem.transform.position + new UnityEngine.Vector3( 0,32,-0.1f );
			
			Utility.SetActiveAndLayerRecursively( icon_obj.gameObject , gameObject );
		}
		
		labelGreeted.Text		= label_greeted;
	}


	public void OnClickButton()
	{
		Debug.Log("OnClickButton " + (callback!=null));
		
		
		if( callback != null )
		{
			callback( index, friendData,stype1 );
		}

	}

	public void OnClickButton2()
	{
		Debug.Log("OnClickButton " + (callback!=null));
		
		if ( currentState == STATE.NO_SELECT )
		{
			currentState = STATE.SELECT;
		}
		else if ( currentState == STATE.SELECT )
		{
			currentState = STATE.NO_SELECT;
		}
		
		if( callback != null )
		{
			callback( index, friendData, stype2 );
		}
		
	}


	/// <summary>
	/// Copies only the selection state, the number and its label text; index, friendData and
	/// callback stay this panel's own.
	/// </summary>
	public void Clone(CupFriendPanel _cup)
	{

		currentState	= _cup.currentState;
		currentNumber	= _cup.currentNumber;
		numstr.Text		= _cup.numstr.Text;
	}

}
