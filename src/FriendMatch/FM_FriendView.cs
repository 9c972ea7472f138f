/*
 * Shows one friend's card with the club name, level, a win/lose/draw record summed over all
 * series, the last login text and the emblem, plus a shortcut button when a callback is given.
 * SetUserData fills everything in one pass. Clicks return through OnClickButton or OnClickButton2,
 * which hand the index, the data and the stored shortcut type to the callback. SHORTCUT_TYPE is
 * also the shared set of values that the panels and list generators use to say which action a
 * button requests.
 */
using UnityEngine;

public class FM_FriendView : MonoBehaviour {
	
	/// <summary>
	/// The action a shortcut button requests; panel, generator and view callbacks pass it along
	/// unchanged.
	/// </summary>
	public enum SHORTCUT_TYPE
	{
		NONE,
		GREETING,
		FRIEND_CANCEL,
		INVITING,
		INVITING_CANCEL,
		INVITED_ACCEPT,
		INVITED_CANCEL,
		INVITED_COMPETITION,
		VISIT
	}
	
	public delegate void Callback( int _index, FriendData _data, SHORTCUT_TYPE stype);
	
	private int index;
	private FriendData friendData;
	public  Label			nameView;
	public  Label	    recordView;
	public  Label		levelView;
	public  Label		timeView;
	
	public  GameObject		emblemView;

	public	LabelButton	buttonBlue;
	public	LabelButton	buttonRed;


	public	GameObject	invitingLavel;
	public	GameObject	invitedLavel;
	
	private Callback callback;

	private SHORTCUT_TYPE	stype1;
	private SHORTCUT_TYPE	stype2;

	/// <summary>
	/// Cap for each displayed count, so that no figure exceeds three digits.
	/// </summary>
	private readonly int MAX_VALUE = 999;

	// Use this for initialization
	void Awake() {
	
	}
	
	void Start() {

	}

	// Update is called once per frame
	void Update() {
	
	}

	public void SetUserData(int _index, FriendData _data, Callback _callback) 
	{
		index = _index;
		friendData = _data;

		if( friendData != null ) 
		{
			UserData userData = friendData.UserData;
			if( userData != null ) 
			{
				nameView.Text	= userData.club_name;
				levelView.Text	= string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_LEVEL"), userData.level);

				// 戦績数
				// 全シリーズの勝敗をカウント
				int sum = 0;
				int win = 0;
				int lose = 0;
				int draw = 0;
				// Each LeagueMatchState in MacthState is one series; its values are copied into an
				// array and their counts summed. A null dictionary leaves every count at zero.
				if(friendData.MacthState != null){
					LeagueMatchState[] _states = new System.Collections.Generic.List<LeagueMatchState>(friendData.MacthState.Values).ToArray();
					for(int i=0; i<_states.Length; ++i){
						win += _states[i].win_cnt;
						lose += _states[i].lose_cnt;
						draw += _states[i].draw_cnt;
					}
				}
				// Each count is capped on its own; for example 1200 wins display as 999.
				if( win > MAX_VALUE) win = MAX_VALUE;
				if( lose > MAX_VALUE ) lose = MAX_VALUE;
				if( draw > MAX_VALUE ) draw = MAX_VALUE;
				
				sum = win + lose + draw;
				if( MAX_VALUE < sum ) sum = MAX_VALUE;
				
				recordView.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_RECORD"), win, lose, draw);

				timeView.Text	= string.Empty;
                // LastLogin is shown as the raw string, without the time-zone offset that the
                // panels apply.
                if (friendData.LastLogin != null)
                {
                    timeView.Text = friendData.LastLogin;
                }
				
				if( userData.emblem_id > 0 ) 
				{
					// エンブレム情報差し替え
					EmblemData emblemData = EmblemDataManager.Get(userData.emblem_id);
					this.emblemView.renderer.material.mainTexture = emblemData.LoadIcon();
				}
			}
		}
		
		callback = _callback;
		// With no callback the card is display-only and no button is created.
		if( callback == null ) 
		{
			return;
		}
		
		LabelButton button = null;
		LabelButton button2 = null;
		GameObject icon = null;
		string textButton1 = string.Empty;
		string textButton2 = string.Empty;

		button2 = Instantiate(this.buttonBlue) as LabelButton;
		textButton2 = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_INVITED_COMPETITION");
		stype2 = SHORTCUT_TYPE.INVITED_COMPETITION;

		if (button != null) 
		{
			button.transform.parent = this.gameObject.transform;
			button.transform.localPosition = new Vector3(79,0,-1.0f);
			Utility.SetActiveAndLayerRecursively(button.gameObject, this.gameObject);
			button.Text = textButton1;
			
			button.scriptWithMethodToInvoke = this;
			button.methodToInvoke = "OnClickButton";
		}
		
		if (button2 != null) 
		{
			button2.transform.parent = this.gameObject.transform;
			// The second button sits right of the first slot at x 79 with a 20-unit gap, so a
			// 60-wide button lands at x 159.
			button2.transform.localPosition = new Vector3(79 + button2.width + 20,0,-1.0f);
			Utility.SetActiveAndLayerRecursively(button2.gameObject, this.gameObject);
			button2.Text = textButton2;
			
			button2.scriptWithMethodToInvoke = this;
			button2.methodToInvoke = "OnClickButton2";
		}
		
		if (icon != null) 
		{
			icon.transform.parent = this.emblemView.transform;
			icon.transform.localPosition = new Vector3(0,0.6f,1.0f);
			Utility.SetActiveAndLayerRecursively(icon.gameObject, this.gameObject);
		}
	}
	
	/// <summary>
	/// Invoked by name through methodToInvoke and reports stype1; OnClickButton2 reports stype2.
	/// </summary>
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

}
