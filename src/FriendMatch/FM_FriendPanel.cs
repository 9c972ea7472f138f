/*
 * Fills one friend-list row from a FriendData with the club name, level, last-play date, friend
 * count and emblem, and adds state icons and shortcut buttons when a callback is supplied. A list
 * generator calls SetData once per row. Clicks on the spawned buttons come back through
 * OnClickButton or OnClickButton2, which pass the row index, the data and the shortcut type stored
 * for that button to the callback. Friends whose last login was under 24 hours ago get a new icon
 * and a bar that Update pulses from the scene's shared flashTimer. SetupGreetingButton is a later
 * pass that removes the greeting button once the local user has greeted this friend.
 */
using System;
using UnityEngine;

public class FM_FriendPanel : MonoBehaviour {

	/// <summary>
	/// Receives the row index, the friend and the shortcut that the pressed button stands for.
	/// </summary>
	public delegate void Callback( int _index, FriendData _data, FM_FriendView.SHORTCUT_TYPE stype);

	private int index;
	private FriendData friendData;
	
	public Label			labelName;
	public Label			labelLevel;
	public Label            labelLastPlay;
	public Label			labelTime;

	public Label			labelFriendNumber;

    
    public GameObject prefabBarFlash;
    private GameObject objectBarFlash;

	public Label			labelGreeted;

	public GameObject		imageEmblem;
	
    public LabelButton      buttonBluePrefab;
    public LabelButton      buttonRedPrefab;

    public GameObject iconInvited;
    public GameObject iconInviting;
    public GameObject iconNew;

	public Transform positionButton1;
	public Transform positionButton2;
	
	private LabelButton		button;
	private LabelButton		button2;
	private Callback		callback;

	/// <summary>
	/// Shortcut types reported by the first and second button; SetData sets them, and the click
	/// handlers and SetupGreetingButton read them.
	/// </summary>
	private FM_FriendView.SHORTCUT_TYPE		stype1;
	private FM_FriendView.SHORTCUT_TYPE		stype2;

    private FriendMatchScene scene;
	
	
	void Awake()
	{
        // Looked up once; Update reads its flashTimer, and with no FriendMatchScene present the
        // bar is never pulsed.
        scene = FindObjectOfType(typeof(FriendMatchScene)) as FriendMatchScene;
    }
	
	void Start() {
		
	}
	
	// Update is called once per frame
	void Update() {
        if (objectBarFlash != null && scene != null)
        {
            Color color = objectBarFlash.renderer.material.color;
            // Alpha swings between -0.2 and 0.2; for example flashTimer 0.1 gives t 0.5, sin about
            // 0.479 and alpha about 0.096. Every panel reads the same timer, so all bars pulse in
            // step.
            float t = scene.flashTimer * 5.0f;
            color.a = (float)Math.Sin(t) * 0.2f;
            objectBarFlash.renderer.material.color = color;
        }
    }

	public void SetData(int _index, FriendData _data, Callback _callback) 
	{
		index = _index;
		friendData = _data;

        // Stays false when there is no data or no LastLogin, so no new icon or flash bar is made.
        bool is24hAfter = false;
        
		if( friendData != null ) 
		{
			UserData userData = friendData.UserData;
			if( userData != null ) 
			{
				labelName.Text	= userData.club_name;
                labelLevel.Text = "Lv." + userData.level;
                
                // Cleared first so the time label stays empty when played_at is missing.
                labelTime.Text = string.Empty;
                Debug.Log(userData.club_name + " - " + userData.played_at);
				if( ! string.IsNullOrEmpty( userData.played_at ) ) 
				{
                    // played_at is shifted by the offset stored in PlayerPrefs under
                    // TIME_DIFFERENCE, then shown as year-month-day with a two-digit month and
                    // day, so month 3 becomes 03.
                    labelLastPlay.Text = TextDataManager.Change("C_FRIEND_LABEL_TIME_LASTPLAY");
                    // 端末の設定で選ばれたタイムゾーンに変換
                    DateTime dt = DateTime.Parse(userData.played_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
					// htmlにあわせて
					string _time = string.Format("{0}-{1:D2}-{2:D2}",dt.Year, dt.Month, dt.Day);
                    labelTime.Text = _time;
				}
				ClubLevelData clubLevelData = ClubLevelDataManager.Get(userData.level);
                int max_friend_cnt = clubLevelData.max_friend_cnt;
				// Invitations in both directions count toward the limit along with friends; for
				// example 10 friends, 2 invited and 3 inviting show as 15 against the
				// max_friend_cnt for the user's level.
				int friend_cnt = userData.friend_count + userData.friend_invited_count + userData.friend_inviting_count;
                labelFriendNumber.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIEND_NUM"), friend_cnt, max_friend_cnt);

				// Only positive ids replace the texture; otherwise the emblem image keeps the
				// texture it already has.
				if( userData.emblem_id > 0 ) 
				{
					// エンブレム情報差し替え
					EmblemData emblemData = EmblemDataManager.Get(userData.emblem_id);
					this.imageEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
				}
			}
            if( ! string.IsNullOrEmpty( friendData.LastLogin ) )
            {
            // The same TIME_DIFFERENCE offset is applied to LastLogin before it is compared with
            // the local clock; a gap of 5 hours sets is24hAfter, and a gap of 30 hours does not.
            System.TimeSpan timeSpan = System.DateTime.Now - DateTime.Parse(friendData.LastLogin).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
            is24hAfter = timeSpan.TotalHours < 24;
			Debug.Log(timeSpan.TotalHours);
            }
		}
		
		callback = _callback;
		// Without a callback the row is display-only, so no buttons or icons are created and the
		// greeted label is left alone.
		if( callback == null ) 
		{
			return;
		}

        
		GameObject icon = null;
		string textButton1 = string.Empty;
		string textButton2 = string.Empty;
		string textGreeted = string.Empty;
		
        // Every row that has a callback gets this second button, labelled for a competition invite
        // and reporting INVITED_COMPETITION.
        button2 = Instantiate(this.buttonBluePrefab) as LabelButton;
        textButton2 = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_INVITED_COMPETITION");
        stype2 = FM_FriendView.SHORTCUT_TYPE.INVITED_COMPETITION;

        if (friendData == null)
        {
        }
        else if (friendData.FriendState == FriendData.STATE.STATUS_INITIAL)
        {
            

        } else 
        if (friendData.FriendState == FriendData.STATE.STATUS_INVITED) 
        {
            icon = Instantiate(iconInvited) as GameObject;
			
		} else 
        if (friendData.FriendState == FriendData.STATE.STATUS_INVITING) 
        {
            icon = Instantiate(iconInviting) as GameObject;

        } else 
        if (friendData.FriendState == FriendData.STATE.STATUS_FRIEND) 
        {
            // Only recent friends get the new icon and the flash bar; the bar is parented to the
            // panel and offset by -1.5 on z from it.
            if (is24hAfter) 
            {
                icon = Instantiate(iconNew) as GameObject;

                objectBarFlash = Instantiate(this.prefabBarFlash) as GameObject;
                objectBarFlash.transform.parent = base.gameObject.transform;
                objectBarFlash.transform.position = this.gameObject.transform.position + new Vector3(0.0f, 0.0f, -1.5f);
            }
		}



		
		// Buttons are parented and moved to the marker transforms. methodToInvoke names the
		// handler as a string, so renaming OnClickButton or OnClickButton2 would break the wiring.
		if (this.button != null) 
		{
            this.button.transform.parent = this.transform;
            this.button.transform.position = positionButton1.position;
            Utility.SetActiveAndLayerRecursively(this.button.gameObject, this.gameObject);
			this.button.Text = textButton1;
			
			this.button.scriptWithMethodToInvoke = this;
			this.button.methodToInvoke = "OnClickButton";
		}
		
		if (this.button2 != null) 
		{
            this.button2.transform.parent = this.transform;
            this.button2.transform.position = positionButton2.position;
            Utility.SetActiveAndLayerRecursively(this.button2.gameObject, this.gameObject);
			this.button2.Text = textButton2;
			
			this.button2.scriptWithMethodToInvoke = this;
			this.button2.methodToInvoke = "OnClickButton2";
		}
		
		if (icon != null) 
		{
			icon.transform.parent = this.gameObject.transform;
            // The icon sits 32 units above the emblem and 0.1 lower on z.
            icon.transform.position = imageEmblem.transform.position + new Vector3(0.0f, 32.0f, -0.1f);
            Utility.SetActiveAndLayerRecursively(icon.gameObject, this.gameObject);
		}
		
		// textGreeted is still empty at this point, so any greeted text is cleared;
		// SetupGreetingButton sets it later.
		labelGreeted.Text = textGreeted;
    }
	
	public void OnClickButton() 
	{
		Debug.Log("OnClickButton " + (callback != null));
		if( callback != null ) 
		{
			callback( index, friendData, stype1 );
		}
	}
	
	public void OnClickButton2() 
	{
		Debug.Log("OnClickButton " + (callback != null));
		if( callback != null ) 
		{
			callback( index, friendData, stype2 );
		}
	}

	/// <summary>
	/// Needs SetData to have run with data whose UserData is set. If the local user has already
	/// greeted this friend, it destroys the button reporting GREETING, checking the first button
	/// before the second. It then nulls that field so later checks skip it and shows the greeted
	/// label; otherwise it clears that label.
	/// </summary>
	public void SetupGreetingButton()
	{
		if(friendData != null){
			string textGreeted = string.Empty;
			if( GameStateManager.UserData.Value.IsGreeting(friendData.UserData.id)){
				if(stype1 == FM_FriendView.SHORTCUT_TYPE.GREETING){
					if (button != null) 
					{
						Destroy(button.gameObject);
						button = null;
					}
				}else if(stype2 == FM_FriendView.SHORTCUT_TYPE.GREETING){
					if (button2 != null) 
					{
						Destroy(button2.gameObject);
						button2 = null;
					}
				}
				textGreeted = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
			}
			labelGreeted.Text = textGreeted;
		}

	}
}
