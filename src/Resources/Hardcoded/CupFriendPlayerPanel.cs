/*
 * Shows one friend's cup entry: club, footballer, latest cup phase result, league rank, rarity and
 * total. SetData takes a CupHelper and fills every label. It picks the footballer source by type
 * and, when a schedule id and a cup result exist, the furthest phase the user reached. Info clicks
 * go back through the list's callback with result 1, while the greeting path opens the scene's
 * greeting view.
 */
using UnityEngine;

public class CupFriendPlayerPanel : MonoBehaviour
{
	public delegate void Callback( int _index,OwnedFootballerData _data, int _result);

	int index;

	public	Label		labelUserName;
	public	Label		labelPlayerName;
	public	Label		labelPlayerYear;
	public	Label		labelRecord;
	public	Label		labelLeagueRank;
	public	Label		labelRank;
	public	Label		labelLevel;
	public	Label		labelTotal;
	public	Label		valueTotal;
	public	Label		labelGreeted;
	public	GameObject	imgEmblem;
	public	GameObject	imgPosition;
	public	LabelButton	buttonGreeting;
	
	
	public CupHelper		helper;
	public UserData		user;
	private int schedule_id;
	RepresentationGameScene		scene;
	private Callback callback = null;

	public	LabelButton	infoButton;

	void Awake()
	{

		infoButton.scriptWithMethodToInvoke = this;

	}

	// Use this for initialization
	void Start ()
	{
		if( buttonGreeting != null) 
		{
			buttonGreeting.scriptWithMethodToInvoke = this;
		}
		scene = FindObjectOfType( typeof( RepresentationGameScene ) ) as RepresentationGameScene;
	}

	void Update () 
	{
	
	}

	/// <summary>
	/// Does nothing for null data. The footballerName local is reused as a scratch string for the
	/// rank, record and league rank labels.
	/// </summary>
	public void SetData( int _index, CupHelper _data,int _schedule_id,Callback _callback)
	{
		if(_data != null)
		{
			index			= _index;
			helper			= _data;
			schedule_id		= _schedule_id;
			callback		= _callback;

			user			= helper.user;
			
			FootballerPositionType pos = FootballerPositionType.MF;
			string footballerName = string.Empty;
			
			// Barcode footballers carry their own name, position and year; other types are looked
			// up in the PcFootballerData table by footballer_id.
			if(helper.footballer_type == OwnedFootballerType.Barcode)
			{
				footballerName = helper.footballer.name;
				pos = helper.footballer.position_id;
				labelPlayerYear.Text = helper.footballer.playing_year;
			}
			else
			{
				PcFootballerData commonData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(helper.footballer_id);
				footballerName = commonData.name;
				pos = commonData.position_id;
				labelPlayerYear.Text = commonData.playing_year;
			}
			
			labelPlayerName.Text	= footballerName;
			labelUserName.Text		= user.club_name;
			labelLevel.Text 		= "Level:" + user.level;
			
			

			if( schedule_id != 0 && helper.cup_result != null )
			{
				footballerName= string.Empty;
				HometownData hometown_data	= DataBase.ManagerBase<HometownDataManager, HometownData>.Get( user.hometown_id );
				AreaData area_data			= DataBase.ManagerBase<AreaDataManager, AreaData>.Get( hometown_data.area_id );
				BlockData block_data		= DataBase.ManagerBase<BlockDataManager, BlockData>.Get( area_data.block_id );


				// Scans phases from 3 down to 0 and stops at the first with a non-zero group
				// number, so the latest phase entered is shown. For group_number {5,2,0,0}, the
				// loop skips 3 and 2 and shows the area name with ranking[1].
				for(int i = 3 ; i >= 0 ;i--)
				{
					footballerName= string.Empty;
					if(helper.cup_result.group_number[i] != 0)
					{
						switch(i)
						{
						case 0:
							footballerName	 = hometown_data.name;
							break;
						case 1:
							footballerName	 = area_data.name;
							break;
						case 2:
							footballerName	 = block_data.name;
							break;
						case 3:
							footballerName	 = TextDataManager.Change("C_CUP_NAME_PHASE_FINAL");
							break;

						}
					


						// A default win replaces the rank text. Otherwise a ranking of 0 shows the
						// out-of-rank text and any other value is formatted as a rank.
						if( helper.cup_result.passed[i] == CupResultInfo.PASSED.WIN_BY_DEFAULT)
						{
							footballerName	+= " " + TextDataManager.Change("C_CUP_WIN_BY_DEFAULT");
						}
						else
						{
							if( helper.cup_result.ranking[i] != 0 )
							{
								
								footballerName	+= " " + string.Format(TextDataManager.Change("C_CUP_VALUE_RANK"), helper.cup_result.ranking[i]);
							}
							else
							{
								footballerName	+= " " + TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
							}
						}
						labelRank.Text	= footballerName;

						footballerName	= string.Empty;

						int win_cnt			= helper.cup_result.win_cnt[i];
						int lose_cnt		= helper.cup_result.lose_cnt[i];
						int draw_cnt		= helper.cup_result.draw_cnt[i];
						int score_diff_cnt	= helper.cup_result.score_diff[i];
						// The record text takes the win, lose, draw and score difference counts of
						// the same phase, in that order.
						footballerName		= string.Format( TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_RECORD2"), win_cnt, lose_cnt, draw_cnt, score_diff_cnt);

						labelRecord.Text = footballerName;
						break;




					}
				}
			}


			footballerName = string.Empty;
			footballerName	= DataBase.ManagerBase<HometownDataManager, HometownData>.Get( user.hometown_id).name + " ";
			
			// A rank_skip of 1 leaves only the hometown name and spaces. Otherwise a positive
			// league_ranking is formatted, and 0 or less shows the out-of-rank text.
			if(helper.rank_skip == 1)
			{
				footballerName	+= " ";
			}
			else
			{
				if( helper.league_ranking > 0 )
				{
					footballerName	+= string.Format(TextDataManager.Change("C_CUP_VALUE_RANK"), helper.league_ranking );
				}
				else
				{
					footballerName	+= TextDataManager.Change("C_CUP_VALUE_RANK_OUT");
				}
			}
			labelLeagueRank.Text	= footballerName;

			labelTotal.Text			= string.Format(TextDataManager.Change( "C_CUP_LABEL_FRIEND_RARYTY"), _data.user_footballer.commonData.rarity_id );
			valueTotal.Text			= helper.user_footballer.GetTotal().ToString();
			imgPosition.renderer.material.mainTexture	= Resources.Load(PlayerPositionIcon.GetIconPath((int)pos, true), typeof(Texture2D)) as Texture2D;


			EmblemData emblem		= DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get( user.emblem_id );
			imgEmblem.renderer.material.mainTexture = emblem.LoadIcon();

			// The greeting button's object is destroyed each time data is set.
			Destroy( buttonGreeting.gameObject );
		}
	}

	public void OnClickButton()
	{
		if( scene != null)
		{
			// Needs SetData to have run first, since user is read for its id.
			scene.OpenGreetingView(user.id);
		}
	}



	public void OnClickInfoButton()
	{
		Debug.Log("OnClickInfoButton");
		
		if( callback != null )
		{
			// Result 1 marks an info request, the same code CupPlayerListPanel uses.
			callback( index, helper.user_footballer, 1 );
		}

	}


	public void SetupGreetingButton()
	{
		if( buttonGreeting != null)
		{
			string	greeted	= string.Empty;
			
			// An already greeted user loses the button and gets the greeted text; otherwise the
			// label is cleared.
			if( GameStateManager.UserData.Value.IsGreeting( user.id ) )
			{
				Destroy( buttonGreeting.gameObject );
				buttonGreeting	= null;
				greeted		= TextDataManager.Change( "C_FRIEND_LABEL_GREETED" );
			}
			
			labelGreeted.Text = greeted;
		}
	}
}
