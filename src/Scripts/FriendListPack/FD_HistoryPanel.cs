/*
 * Shows one activity-history row from an ActivityData record: the sender's club name, a local date
 * and time, a message resolved by message_type, and the sender's emblem. SetData fills the labels.
 * SetupGreetingButton then keeps the greeting and skip buttons, or destroys them and shows a
 * greeted label if the current user has already greeted the sender. Both button handlers pass the
 * stored row index and record to the Callback with the matching SHORTCUT_TYPE. OnDestroy detaches
 * textures and materials from the emblem and labels.
 */
using UnityEngine;

public class FD_HistoryPanel : MonoBehaviour
{
	//private int index
	private int index;

	//private ActivityData friendData
	private ActivityData friendData;

	//public Label labelName
	public Label labelName = null;
	
	//public Label labelDay
	public Label labelDay = null;
	
	//public Label labelTime
	public Label labelTime = null;
	
	//public Label labelMessage
	public Label labelMessage = null;
	
	//public LabelButton buttonGreeting
	public LabelButton buttonGreeting = null;
	
	//public LabelButton buttonGreetingSkip
	public LabelButton buttonGreetingSkip = null;
	
	//public Label labelGreeted
	public Label labelGreeted = null;
	
	//private Callback callback
	private Callback callback = null;
	
	//public delegate void Callback(int _index, ActivityData _data, FD_FriendView.SHORTCUT_TYPE stype);
	public delegate void Callback(int _index, ActivityData _data, FD_FriendView.SHORTCUT_TYPE stype);

	public GameObject imageEmblem;

	// Use this for initialization
	void Awake()
	{
	}
	
	//void Start()
	void Start()
	{
	}
	
	//void Update()
	void Update()
	{
	}
	
	/// <summary>
	/// Clears the emblem's texture and material, then does the same for each label through
	/// labelDelete; the two buttons are left as they are.
	/// </summary>
	void OnDestroy()
	{
		if (imageEmblem != null && imageEmblem.renderer != null)
		{
			if(imageEmblem.renderer.material != null)
			{
				imageEmblem.renderer.material.mainTexture = null;
			}
			imageEmblem.renderer.material = null;
		}
		labelDelete( labelName );
		labelDelete( labelDay );
		labelDelete( labelTime );
		labelDelete( labelMessage );
		labelDelete( labelGreeted );
	}
	
	void labelDelete( Label in_label )
	{
		if(in_label != null && in_label.renderer != null && in_label.renderer.material != null)
		{
			if(in_label.renderer.material.mainTexture != null)
			{
				in_label.renderer.material.mainTexture = null;
			}
			in_label.renderer.material = null;
		}
	}
	
	public void SetData(int _index, ActivityData _data, Callback _callback)
	{
		// Points both buttons at this component so their click handlers run here.
		buttonGreeting.scriptWithMethodToInvoke = this;
		buttonGreetingSkip.scriptWithMethodToInvoke = this;
		
		friendData = _data;
		
		if(friendData != null)
		{
			index = _index;
			
			labelName.Text = friendData.from_user_club_name;
			labelDay.Text = string.Empty;
			labelTime.Text = string.Empty;
			if(friendData.created_at != null)
			{
				// created_at is parsed and shifted by the TimeSpan stored under the PlayerPrefs
				// key TIME_DIFFERENCE. That key must hold text TimeSpan.Parse accepts, or the call
				// throws; for example, 09:00:00 adds nine hours.
				System.DateTime d_date = System.DateTime.Parse (friendData.created_at).Add(System.TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
				
				// D2 pads to two digits, so month 3 and second 7 print as 03 and 07, while the
				// year prints unpadded.
				string fmt1 = "{0}-{1,0:D2}-{2,0:D2}";
				string fmt2 = "{0,0:D2}:{1,0:D2}:{2,0:D2}";
				labelDay.Text = string.Format(fmt1,d_date.Year, d_date.Month, d_date.Day);
				labelTime.Text = string.Format(fmt2,d_date.Hour, d_date.Minute, d_date.Second);
			}
			
			// The skip button's caption is always greeting comment 1, whatever the record holds.
			buttonGreetingSkip.Text = GreetingCommentDataManager.Get(1).comment;
			
			labelMessage.Text = string.Empty;
			// message_type 0 looks message_id up as a greeting comment, 1 treats it as a text key,
			// and any other value shows the raw message; a null id or message leaves the label
			// empty.
			if(friendData.message_type == 0)//COMMENT
			{
				if(friendData.message_id != null)
				{
					labelMessage.Text = GreetingCommentDataManager.Get(friendData.message_id).comment;
				}
			}
			else if(friendData.message_type == 1)//TEXT_ID
			{
				if(friendData.message_id != null)
				{
					labelMessage.Text = TextDataManager.Change(friendData.message_id);
				}
			}
			else
			{
				if(friendData.message != null)
				{
					labelMessage.Text = friendData.message;
				}
			}
			if( friendData.from_user_emblem_id > 0){
				EmblemData em_data = EmblemDataManager.Get(friendData.from_user_emblem_id);
				imageEmblem.renderer.material.mainTexture = em_data.LoadIcon();
			}
		}
		
		// Runs after friendData is set because it needs the sender id. callback is stored
		// afterwards, so the click handlers do nothing until SetData has finished.
		SetupGreetingButton();
		
		callback = _callback;
	}
	
	void ClickGreetingButton()
	{
		Debug.Log("ClickGreetingButton");
		if(callback != null)
		{
			callback( index, friendData, FD_FriendView.SHORTCUT_TYPE.GREETING);
		}
	}
	
	void ClickGreetingSkipButton()
	{
		Debug.Log("ClickGreetingSkipButton");
		if(callback != null)
		{
			callback( index, friendData, FD_FriendView.SHORTCUT_TYPE.GREETING_SKIP);
		}
	}
		
	public void SetupGreetingButton()
	{
		if(buttonGreeting != null && friendData != null )
		{
			string greetingStr = string.Empty;
			// An existing greeting to this sender destroys both buttons and nulls their fields.
			// Otherwise labelGreeted gets empty text. Nothing happens when buttonGreeting or
			// friendData is null.
			if( GameStateManager.UserData.Value.IsGreeting(friendData.from_user_id))
			{
				Destroy(buttonGreeting.gameObject);
				buttonGreeting = null;
				
				Destroy(buttonGreetingSkip.gameObject);
				buttonGreetingSkip = null;
				
				greetingStr = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
			}
			labelGreeted.Text = greetingStr;
		}
	}
}
