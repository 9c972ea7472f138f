/*
 * Fills a detail view for one ActivityData record: sender club name, level and win/lose/draw
 * record through localized format strings, the created_at text, a message chosen by message_type,
 * and the sender's emblem. A null record leaves every label as it was.
 */
using UnityEngine;

public class FD_HistoryView : MonoBehaviour
{
	//private ActivityData friendData
	private ActivityData friendData = null;
	
	//public Label nameView
	public Label nameView = null;
	
	//public Label recordView
	public Label recordView = null;
	
	//public Label levelView
	public Label levelView = null;

	//public Label timeView
	public Label timeView = null;

	//public Label messageView
	public Label messageView = null;

	public GameObject emblemView = null;
	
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
	
	public void SetUserData(int _index, ActivityData _data)
	{
		friendData = _data;
		
		if(friendData != null)
		{
			nameView.Text = friendData.from_user_club_name;
			levelView.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_LEVEL"), friendData.from_user_level);
			
			int win = friendData.from_user_win;
			int lose = friendData.from_user_lose;
			int draw = friendData.from_user_draw;
			// The RECORD format receives wins, losses and draws as arguments 0, 1 and 2, in that
			// order.
			recordView.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_RECORD"), win, lose, draw);

			timeView.Text = string.Empty;
			if(friendData.created_at != null)
			{
				// Unlike FD_HistoryPanel, created_at is shown as received, with no parsing and no
				// TIME_DIFFERENCE offset.
				timeView.Text = friendData.created_at;
			}

			messageView.Text = string.Empty;
			// Same rule as the history row: 0 is a greeting comment id, 1 a text key, anything
			// else the raw message.
			if(friendData.message_type == 0)//COMMENT
			{
				if(friendData.message_id != null)
				{
					messageView.Text = GreetingCommentDataManager.Get(friendData.message_id).comment;
				}
			}
			else if(friendData.message_type == 1)//TEXT_ID
			{
				if(friendData.message_id != null)
				{
					messageView.Text = TextDataManager.Change(friendData.message_id);
				}
			}
			else
			{
				if(friendData.message != null)
				{
					messageView.Text = friendData.message;
				}
			}
			
			// Only positive emblem ids load an icon; otherwise the emblem keeps its current
			// texture.
			if( friendData.from_user_emblem_id > 0){
				EmblemData em_data = EmblemDataManager.Get(friendData.from_user_emblem_id);
				emblemView.renderer.material.mainTexture = em_data.LoadIcon();
			}
			
		}
	}
}
