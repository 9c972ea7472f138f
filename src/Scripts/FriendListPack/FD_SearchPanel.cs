/*
 * Shows one friend-search result: club name, level, last play date, friend count against the
 * level's cap, and emblem. SetData also decides what the row offers. A user still in the initial
 * state gets an invite button, others not yet greeted get a greeting button, and the rest get a
 * greeted label. OnClickButton reports the stored index, record and chosen SHORTCUT_TYPE through
 * the Callback.
 */
using UnityEngine;

public class FD_SearchPanel : MonoBehaviour
{
	//public Label labelName
	public Label labelName = null;
	
	//public Label labelLevel
	public Label labelLevel = null;

	//public Label labelTime
	public Label labelTime = null;

	//public Label labelFriendNumber
	public Label labelFriendNumber = null;
	
	//public Label labelGreeted
	public Label labelGreeted = null;
	
	//public LabelButton buttonInviting
	public LabelButton buttonInviting = null;
	
	//public LabelButton buttonGreeting
	public LabelButton buttonGreeting = null;
	
	//private int index
	private int index = 0;
	
	//private FriendData friendData
	private FriendData friendData = null;

	public GameObject imageEmblem;

	/// <summary>
	/// Action reported by OnClickButton, set in SetData to INVITING or GREETING.
	/// </summary>
	FD_FriendView.SHORTCUT_TYPE stype1;


	//private Callback callback
	private Callback callback = null;
	
	public delegate void Callback(int _index, FriendData _data, FD_FriendView.SHORTCUT_TYPE stype);
	
	// Use this for initialization
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	//void Update()
	void Update()
	{
	}
	
	/// <summary>
	/// Clears the emblem and label textures and materials; the two buttons are not touched.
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
		labelDelete( labelLevel );
		labelDelete( labelTime );
		labelDelete( labelFriendNumber );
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
	
	public void SetData(int _index, FriendData _data, Callback _callback)
	{
		index = _index;
		
		friendData = _data;
		if(friendData != null)
		{
			UserData user = friendData.UserData;
			if(user != null)
			{
				labelName.Text = user.club_name;
				labelLevel.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_LEVEL"), user.level);

				Debug.Log(user.club_name+ " - "+ user.played_at);
				if(!string.IsNullOrEmpty(user.played_at))
				{
					// Needs TIME_DIFFERENCE in PlayerPrefs as TimeSpan text. The shifted date
					// prints with two-digit month and day, so month 4 day 9 shows as 04-09, after
					// the localized last-play prefix.
					System.DateTime d_date = System.DateTime.Parse (user.played_at).Add(System.TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
					string fmt1 = string.Format("{0}-{1:D2}-{2:D2}", d_date.Year, d_date.Month, d_date.Day);
					labelTime.Text = TextDataManager.Change("C_FRIEND_LABEL_TIME_LASTPLAY")+fmt1;
				}

				int max_friend_num = ClubLevelDataManager.Get(user.level).max_friend_cnt;
				// Pending invitations in both directions count toward the cap. For example, 10
				// friends, 2 invited and 1 inviting show 13 against max_friend_cnt for the user's
				// level.
				int current_friend_num = user.friend_count + user.friend_invited_count + user.friend_inviting_count;

				labelFriendNumber.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIEND_NUM"),current_friend_num, max_friend_num);


				//クラブエンブレム設定
				if( user.emblem_id > 0){
					EmblemData em_data = EmblemDataManager.Get(user.emblem_id);
					imageEmblem.renderer.material.mainTexture = em_data.LoadIcon();
				}

				//Invited
				if(friendData.FriendState == FriendData.STATE.STATUS_INITIAL)
				{
					Destroy(buttonGreeting.gameObject);
					stype1 = FD_FriendView.SHORTCUT_TYPE.INVITING;
				}
				else
				{
					Destroy(buttonInviting.gameObject);

					if( !GameStateManager.UserData.Value.IsGreeting ( friendData.UserData.id ) ){
						stype1 = FD_FriendView.SHORTCUT_TYPE.GREETING;
					}else{
						Destroy(buttonGreeting.gameObject);
						labelGreeted.Text = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
					}
				}
			}
		}
		
		// Unity defers Destroy to the end of the frame, so both button references are still usable
		// here even if one was just destroyed.
		buttonInviting.scriptWithMethodToInvoke = this;
		buttonGreeting.scriptWithMethodToInvoke = this;
		
		callback = _callback;
		if(callback == null)
		{
			return;
		}
	}
	
	//public void OnClickButton()
	public void OnClickButton()
	{
		Debug.Log("OnClickButton "+(callback != null));
		if(callback != null)
		{
			callback(index, friendData, stype1);
		}
	}
	
}
