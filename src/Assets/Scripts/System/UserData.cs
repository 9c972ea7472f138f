/*
 * Holds the user's profile, points, uniform items, tutorial state and social lists as serialized
 * fields, plus non-serialized derived data. AfterSetup looks up clubLevelData for the current
 * level and rebuilds the field and keeper uniform appearance from their item sets.
 * SetUniformItemSet and SetUniformItemSets trigger the same rebuild after changing items. Friend
 * and greeting checks parse comma-separated id lists, and help flags are stored as bits of one
 * int.
 */
using UnityEngine;
using System;

[JsonSerializable]
public class UserData : System.ICloneable, IDataAfterSetup
{
	public   int    id                          ;
	public   string invitation_id               ;
	public   string facebook_id                 ;
	public   string twitter_id                  ;
	public   string club_name = string.Empty;
	public   int    level                       ;
	public   long   supporter_cnt               ;
	public   int    level_supporter_cnt         ;
	public   int    max_footballer_cnt          ;
	public   int    emblem_id                   ;
	public   int    hometown_id                 ;
	public   int    league_id                   ;
	public   int    club_phrases_id1            ;
	public   int    club_phrases_id2            ;
	public   int    club_phrases_id3            ;
	public   long   game_point                  ;
	public   int    money                       ;
	public   int    money_android               ;

	public int    invitation_point            ;
	public int    greeting_point              ;
	public int    tactical_training_id        ;
	public int    training_point              ;
	public int    max_training_point          ;
	public int    seconds_to_recover_training_point  ;
	public int    match_point                 ;
	public int    max_match_point             ;
	public int    seconds_to_recover_match_point     ;
	public int    legend_point                ;
	public int    max_legend_point            ;
	public int    seconds_to_recover_legend_point     ;
	public UniformItemSet field_uniform_items = new UniformItemSet();
	public UniformItemSet keeper_uniform_items = new UniformItemSet();
	public int    friend_count                ;
	public int    friend_inviting_count       ;
	public int    friend_invited_count        ;
	public int    invitation_count            ;
	public int    was_invited                 ;
	public int    user_box_cnt                ;
	public TutorialState  tutorial                    ;
	/// <summary>
	/// Created up front so that CopyFrom can merge into it instead of replacing it.
	/// </summary>
	public Tutorial2State tutorial2 = new Tutorial2State();
	public string greeted_list;
	public string friend_list;
	public string inviting_list;
	public string invited_list;
	public int    help                        ;
	public int    notified_cup_schedule_id    ;
	public string played_at                   ;
	public string device_token                ;
	public int use_agreement;
	public string nickname = string.Empty;
	public System.Nullable<int> user_nickname_id;

	public int extra_slot_count;
	
	[JsonNonSerialized]
	public ClubLevelData clubLevelData;
	
	/// <summary>
	/// Derived from field_uniform_items by UpdateWorkUniform and not serialized; the keeper uniform
	/// below works the same way from keeper_uniform_items.
	/// </summary>
	[JsonNonSerialized]
	public UniformAvatarInfomation field_uniform = new UniformAvatarInfomation(PlayerAvatarType.FieldPlayer);
	
	[JsonNonSerialized]
	public UniformAvatarInfomation keeper_uniform = new UniformAvatarInfomation(PlayerAvatarType.GoalKeeper);
	
	/// <summary>
	/// Android clients read and write money_android, and all other client types use money.
	/// </summary>
	public int Money
	{
		get
		{
			if(Settings.Instance.CLIENT_TYPE == Settings.DEVICE_TYPE.ANDROID)
			{
				return money_android;
			}
			else
			{
				return money;
			}
		}
		set
		{
			if(Settings.Instance.CLIENT_TYPE == Settings.DEVICE_TYPE.ANDROID)
			{
				money_android = value;
			}
			else
			{
				money = value;
			}
		}
	}

	public void AfterSetup()
	{
		AfterSetup(true);
	}

	/// <summary>
	/// Call again after level changes so clubLevelData matches the level. This also refreshes the
	/// work uniforms.
	/// </summary>
	public void AfterSetup(bool isUpdateMaxFootballer)
	{
		clubLevelData = ClubLevelDataManager.Get(level);
		
		UpdateWorkUniform();
	}
	
	public void UpdateWorkUniform()
	{
		// Passed by ref, so SetupUniform may replace the field_uniform and keeper_uniform objects
		// themselves.
		field_uniform_items.SetupUniform(ref field_uniform);
		keeper_uniform_items.SetupUniform(ref keeper_uniform);
	}

	//----------------メソッド----------------//

	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}

	public object Clone()
	{
		UserData clone = new UserData();
		clone.CopyFrom( this );

		return clone;
	}

	public void CopyFrom( UserData src )
	{
		id                        = src.id                        ;
		invitation_id             = src.invitation_id             ;
		facebook_id               = src.facebook_id               ;
		twitter_id                = src.twitter_id                ;
		club_name                 = src.club_name                 ;
		level                     = src.level                     ;
		supporter_cnt             = src.supporter_cnt             ;
		level_supporter_cnt       = src.level_supporter_cnt       ;
		max_footballer_cnt        = src.max_footballer_cnt        ;
		emblem_id                 = src.emblem_id                 ;
		hometown_id               = src.hometown_id               ;
		league_id                 = src.league_id                 ;
		club_phrases_id1          = src.club_phrases_id1          ;
		club_phrases_id2          = src.club_phrases_id2          ;
		club_phrases_id3          = src.club_phrases_id3          ;
		game_point                = src.game_point                ;
		money                     = src.money                     ;
		invitation_point          = src.invitation_point          ;
		greeting_point            = src.greeting_point            ;
		tactical_training_id      = src.tactical_training_id      ;
		training_point            = src.training_point            ;
		max_training_point        = src.max_training_point        ;
		seconds_to_recover_training_point = src.seconds_to_recover_training_point ;
		match_point               = src.match_point               ;
		max_match_point           = src.max_match_point           ;
		seconds_to_recover_match_point    = src.seconds_to_recover_match_point    ;
		legend_point              = src.legend_point              ;
		max_legend_point          = src.max_legend_point          ;
		seconds_to_recover_legend_point    = src.seconds_to_recover_legend_point    ;
		// Item sets and uniforms are cloned, so the copy never shares them with src. tutorial is
		// assigned directly, while tutorial2 is merged through its own CopyFrom, which also
		// records newly cleared missions in this object's clear_status. clubLevelData is shared by
		// reference.
		field_uniform_items        = (UniformItemSet) src.field_uniform_items.Clone()    ;
		keeper_uniform_items      = (UniformItemSet) src.keeper_uniform_items.Clone()    ;
		friend_count              = src.friend_count              ;
		friend_inviting_count     = src.friend_inviting_count     ;
		friend_invited_count      = src.friend_invited_count      ;
		invitation_count          = src.invitation_count          ;
		was_invited               = src.was_invited               ;
		user_box_cnt              = src.user_box_cnt              ;
		extra_slot_count		= src.extra_slot_count;

		tutorial = src.tutorial;
		this.tutorial2.CopyFrom(src.tutorial2) ;
		help                      = src.help                      ;
		greeted_list              = src.greeted_list              ;
		friend_list               = src.friend_list               ;
		inviting_list             = src.inviting_list             ;
		invited_list              = src.invited_list              ;
		notified_cup_schedule_id  = src.notified_cup_schedule_id  ;
		played_at                 = src.played_at                 ;
		device_token              = src.device_token              ;
		clubLevelData = src.clubLevelData;
		field_uniform = (UniformAvatarInfomation) src.field_uniform.Clone();
		keeper_uniform = (UniformAvatarInfomation) src.keeper_uniform.Clone();
	}
	
	public string CreateClubPhrase()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		// Concatenates the three phrase texts with no separator. A null result from any Get would
		// throw when .phrase is read.
		sb.Append(ClubPhraseDataManager.Get(this.club_phrases_id1).phrase);
		sb.Append(ClubPhraseDataManager.Get(this.club_phrases_id2).phrase);
		sb.Append(ClubPhraseDataManager.Get(this.club_phrases_id3).phrase);
		return sb.ToString();
	}

	/// --------------------------------
	/// チュートリアル関連（FromServer）
	/// --------------------------------------
	
	// チュートリアルのヘルプON/OFF判定
	public bool IsHelp( HelpFlag flag )
	{
		// Example: a flag with value 3 gives mask 8, so this tests bit 3 of help.
		int on = 1 << (int)flag;
		return (this.help &  on) != 0;
	}
	
	// チュートリアルのヘルプフラグをON/OFF
	public void SetHelp(  HelpFlag flag, bool on )
	{
		int val = 1 << (int)flag;
		
		if( on ){
			this.help |= val;
		}
		else{
			// Clears only this flag's bit by using the inverted mask, leaving the other flags
			// unchanged.
			this.help &= ~val;
		}
		
		return;
	}

	public bool CheckUniformUseItem(int item)
	{
		if (field_uniform_items.CheckUse(item))
		{
			return true;
		}
		
		if (keeper_uniform_items.CheckUse(item))
		{
			return true;
		}
		
		return false;
	}
	
	public void SetUniformItem(int item)
	{
		// Works on copies: both item sets are copied out, changed by the item's SetUniformItem,
		// and then written back, which also rebuilds the uniforms.
		UniformItemSet[] itemsets = GetUniformItemSets();
		ItemData data = ItemDataManager.Get(item);
		data.SetUniformItem(ref itemsets);
		SetUniformItemSets(itemsets);
	}
	
	public UniformItemSet GetUniformItemSet(PlayerAvatarType type)
	{
		// Returns a copy, so callers can change it without touching this user's sets. Any type
		// other than FieldPlayer or GoalKeeper throws.
		UniformItemSet itemset = new UniformItemSet();
		switch(type)
		{
		case PlayerAvatarType.FieldPlayer:
			itemset.CopyFrom(field_uniform_items);
			break;
		case PlayerAvatarType.GoalKeeper:
			itemset.CopyFrom(keeper_uniform_items);
			break;
			
		default:
			throw new System.Exception("wrong type=" + type);
		}
		return itemset;
	}
	
	public void SetUniformItemSet(PlayerAvatarType type, UniformItemSet itemset)
	{
		switch(type)
		{
		case PlayerAvatarType.FieldPlayer:
			// Copies into the existing set rather than keeping the caller's object, so later
			// changes by the caller do not leak in.
			field_uniform_items.CopyFrom(itemset);
			break;
		case PlayerAvatarType.GoalKeeper:
			keeper_uniform_items.CopyFrom(itemset);
			break;
			
		default:
			throw new System.Exception("wrong type=" + type);
		}
		UpdateWorkUniform();
	}
	
	public UniformItemSet[] GetUniformItemSets()
	{
		UniformItemSet[] ret = new UniformItemSet[2];
		// Uses the enum value as the array index, so the two results land in slots 0 and 1 only
		// when FieldPlayer is 0.
		for(PlayerAvatarType i = PlayerAvatarType.FieldPlayer ; (int)i < 2 ; ++i)
		{
			ret[(int)i] = GetUniformItemSet(i);
		}
		return ret;
	}
	
	public void SetUniformItemSets(UniformItemSet[] itemsets)
	{
		for(PlayerAvatarType i = PlayerAvatarType.FieldPlayer ; (int)i < 2 ; ++i)
		{
			// Each call rebuilds both work uniforms, so passing both sets triggers the rebuild
			// twice.
			SetUniformItemSet(i, itemsets[(int)i]);
		}
	}

	//--------------------------
	// ユニフォーム取り出し
	//--------------------------
	public UniformAvatarInfomation GetUniform(PlayerAvatarType type)
	{
		// Returns a copy of the derived uniform; this user's stored uniform is left untouched.
		UniformAvatarInfomation uniform = new UniformAvatarInfomation();
		switch(type)
		{
		case PlayerAvatarType.FieldPlayer:
			uniform.CopyFrom(field_uniform);
			break;
		case PlayerAvatarType.GoalKeeper:
			uniform.CopyFrom(keeper_uniform);
			break;
			
		default:
			throw new System.Exception("wrong type=" + type);
		}
		return uniform;
	}
	
	public UniformAvatarInfomation[] GetUniforms()
	{
		UniformAvatarInfomation[] ret = new UniformAvatarInfomation[2];
		for(PlayerAvatarType i = PlayerAvatarType.FieldPlayer ; (int)i < 2 ; ++i)
		{
			ret[(int)i] = GetUniform(i);
		}
		return ret;
	}
	
	public UserData SetTest()
	{
		// Fills in fixed sample values, then runs AfterSetup, so clubLevelData is looked up for
		// level 1.
		club_name = "TEST";
		level = 1;
		emblem_id = 1;
		hometown_id = 1;
		league_id = 1;
		club_phrases_id1 = 1;
		club_phrases_id2 = 16;
		club_phrases_id3 = 31;
		tactical_training_id = 2;
		training_point = 100;
		max_training_point = 100;
		seconds_to_recover_training_point = 0;

		AfterSetup();

		return this;
	}

	/// <summary>
	/// 挨拶済みか
	/// </summary>
	/// <param name="_user_id"></param>
	/// <returns>True:挨拶済み</returns>
	public bool IsGreeting(int _user_id)
	{
		// greeted_list holds comma-separated ids such as "12,34". A piece that fails to parse is
		// logged as a warning and skipped, so one bad entry does not abort the search.
		if (!string.IsNullOrEmpty(greeted_list))
		{
			var greets = greeted_list.Split(',');
			if(greets != null)
			{
				foreach(var fi in greets)
				{
					try
					{
						if(_user_id == int.Parse(fi))
						{
							return true ;
						}
					}
					catch(Exception _e)
					{
						Debug.LogWarning(_e.ToString()) ;
					}
				}
			}
		}
		
		return false ;
	}
	
	/// <summary>
	/// 挨拶済みに設定
	/// </summary>
	/// <param name="_user_id"></param>
	public void SetGreeting(int _user_id)
	{
	}


	/// <summary>
	/// An id counts as a friend if it appears in friend_list, inviting_list or invited_list,
	/// checked in that order with the same parsing and skipping as IsGreeting.
	/// </summary>
	public bool IsFriend(int _user_id)
	{
		if (!string.IsNullOrEmpty(friend_list))
		{
			var friends = friend_list.Split(',');
			if(friends != null)
			{
				foreach(var fi in friends)
				{
					try
					{
						if(_user_id == int.Parse(fi))
						{
							return true ;
						}
					}
					catch(Exception _e)
					{
						Debug.LogWarning(_e.ToString()) ;
					}
				}
			}
		}
		
		if (!string.IsNullOrEmpty(inviting_list))
		{
			var friends = inviting_list.Split(',');
			if(friends != null)
			{
				foreach(var fi in friends)
				{
					try
					{
						if(_user_id == int.Parse(fi))
						{
							return true ;
						}
					}
					catch(Exception _e)
					{
						Debug.LogWarning(_e.ToString()) ;
					}
				}
			}
		}
		
		if (!string.IsNullOrEmpty(invited_list))
		{
			var friends = invited_list.Split(',');
			if(friends != null)
			{
				foreach(var fi in friends)
				{
					try
					{
						if(_user_id == int.Parse(fi))
						{
							return true ;
						}
					}
					catch(Exception _e)
					{
						Debug.LogWarning(_e.ToString()) ;
					}
				}
			}
		}
		
		return false ;
	}

	public void UpdateDeviceToken()
	{
		string token = PushNotificationPlugin.GetDeviceToken() ;
		
		// Keeps the previous device_token when the plugin returns null or an empty string.
		if(string.IsNullOrEmpty(token) == false)
		{
			device_token = token;
		}
	}
}
