/*
 * Fills one search-result row with the club name, level, last-play date, friend count and emblem.
 * When a callback is given it also adds one button whose click reports the row index and data.
 * FM_SearchListGenerator drives it and maps the click to an INVITING request.
 */
using System;
using UnityEngine;

public class FM_SearchPanel : MonoBehaviour {

	public delegate void Callback( int _index, FriendData _data);

	private int index;
	private FriendData friendData;
	
	public Label			labelName;
	public Label			labelLevel;
	public Label			labelTime;

	public Label			labelFriendNumber;

	public LabelButton		buttonBluePrefab;
	public LabelButton		buttonRedPrefab;

	public	Transform		positionButton1;
	public	Transform		positionButton2;

	private LabelButton		button;

	public GameObject		imageEmblem;

	private Callback		callback;

	void Awake()
	{

	}
	
	// Use this for initialization
	void Start() {
		
	}
	
	// Update is called once per frame
	void Update() {
	}

	public void SetData(int _index, FriendData _data, Callback _callback) 
	{
		index = _index;
		friendData = _data;

		if( friendData != null ) 
		{
			UserData userData = friendData.UserData;
			if( userData != null ) 
			{
				labelName.Text	= userData.club_name;
				labelLevel.Text	= string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_LEVEL"), userData.level);
				
				Debug.Log(userData.club_name+" - "+userData.played_at);
				// played_at is shifted by the TIME_DIFFERENCE offset and shown after the last-play
				// caption as year-month-day with a two-digit month and day; if played_at is empty,
				// the label keeps its previous text.
				if( ! string.IsNullOrEmpty( userData.played_at ) ) {
					// 端末の設定で選ばれたタイムゾーンに変換
					DateTime dt = DateTime.Parse(userData.played_at).Add(TimeSpan.Parse(PlayerPrefs.GetString("TIME_DIFFERENCE")));
					// htmlにあわせて
					string _time = string.Format("{0}-{1:D2}-{2:D2}",dt.Year, dt.Month, dt.Day);
					labelTime.Text = TextDataManager.Change("C_FRIEND_LABEL_TIME_LASTPLAY") + _time;
				}
				
				ClubLevelData clubLevelData = ClubLevelDataManager.Get(userData.level);
				int max_friend_cnt = clubLevelData.max_friend_cnt;
				// Pending invitations in both directions count toward the limit; for example 10 +
				// 2 + 3 shows 15 of max_friend_cnt.
				int friend_cnt = userData.friend_count + userData.friend_invited_count + userData.friend_inviting_count;
                labelFriendNumber.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIEND_NUM"), friend_cnt, max_friend_cnt);
                
				if( userData.emblem_id > 0 ) {
					// エンブレム情報差し替え
					EmblemData emblemData = EmblemDataManager.Get(userData.emblem_id);
					this.imageEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
				}

			}
		}
		
		callback = _callback;
		// Without a callback no button is created.
		if( callback == null ) 
		{
			return;
		}
		
		string textButton2 = string.Empty;
		
		// The single button uses the blue prefab with the competition-invite text and sits at
		// positionButton1; its handler is wired through the string OnClickButton.
		button = Instantiate(this.buttonBluePrefab) as LabelButton;
		textButton2 = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_INVITED_COMPETITION");

		if (button != null) 
		{
			button.transform.parent = this.transform;
			button.transform.position = positionButton1.position;
			Utility.SetActiveAndLayerRecursively(button.gameObject, this.gameObject);
			button.Text = textButton2;
			
			button.scriptWithMethodToInvoke = this;
			button.methodToInvoke = "OnClickButton";
		}
	}
	
	public void OnClickButton() 
	{
		Debug.Log("OnClickButton " + (callback != null));
		if( callback != null ) 
		{
			callback( index, friendData );
		}
	}
}
