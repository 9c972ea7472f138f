/*
 * Builds a queue of report entries for player level gains, club level gains, formation unlocks,
 * league changes and hometown or stadium upgrades, then shows them one by one as system dialogs.
 * LevelUpReportData factory methods turn ids and levels into localized message text and optional
 * list rows. LevelUpReportList collects the entries, often by comparing old and new player or user
 * snapshots. StartReport creates a temporary GameObject with a LevelUpReport component, first
 * shows an image screen when a ClubLevelUp entry is present, then CallbackDialogLevelup walks the
 * list by index, re-entered as each dialog's close callback. After the last entry it runs the
 * caller's callback and destroys its own GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 昇格報告表示のデータ
/// </summary>
public class LevelUpReportData
{
	/// <summary>
	/// Selects the dialog appearance and which rows LevelUpReport builds; hometown and stadium
	/// reports also use ClubLevelUp.
	/// </summary>
	public ReportType type;
	public string message;
	/// <summary>
	/// May be null; only footballer and league reports fill it.
	/// </summary>
	public List<ListItemParam> itemParams;

	public enum ReportType
	{
		FootballerLevelUp,
		ClubLevelUp,
		FormationGet,
		LeagueUp,
	};

	// ダイアログ表示項目に使用するパラメータ
	public class ListItemParam
	{
		public string name; // 選手名
		public string playingYear; // 選手の入団年
		public int oldLevel;
		public int newLevel;
		public int maxLevel;
		public int itemId;
		public int itemCount;

		/// <summary>
		/// Footballer row; itemId and itemCount stay 0.
		/// </summary>
		public ListItemParam(string name, string playingYear, int oldLevel, int newLevel, int maxLevel)
		{
			this.name = name;
			this.playingYear = playingYear;
			this.oldLevel = oldLevel;
			this.newLevel = newLevel;
			this.maxLevel = maxLevel;
		}

		/// <summary>
		/// League award row; name and playingYear stay null and the levels stay 0.
		/// </summary>
		public ListItemParam(int itemId, int itemCount)
		{
			this.itemId = itemId;
			this.itemCount = itemCount;
		}
	}


	/// <summary>
	/// itemParams defaults to null, and the dialog code checks for null before building rows.
	/// </summary>
	public LevelUpReportData (ReportType type, string message, List<ListItemParam> itemParams = null)
	{
		this.type = type;
		this.message = message;
		this.itemParams = itemParams;
	}

	public override string ToString ()
	{
		return Utility.ToDefaultString(this);
	}

	public static LevelUpReportData CreateFootballerLevelUp (List<ListItemParam> itemParams)
	{
		string message = TextDataManager.Change("C_LEVELUP_MESSAGE_LEVELUP_PLAYER");
		return new LevelUpReportData( ReportType.FootballerLevelUp, message, itemParams );
	}

	/// <summary>
	/// Wraps one player in a one-element list so that single and batched level-ups produce the same
	/// kind of report.
	/// </summary>
	public static LevelUpReportData CreateFootballerLevelUp (string name, string playingYear, int oldLevel, int newLevel, int maxLevel)
	{
		List<ListItemParam> itemParams = new List<ListItemParam>();
		ListItemParam itemParam = new ListItemParam(name, playingYear, oldLevel, newLevel, maxLevel);
		itemParams.Add(itemParam);

		return CreateFootballerLevelUp(itemParams);
	}

	public static LevelUpReportData CreateClubLevelUp (int oldLevel, int newLevel, int _extra_footballer_count)
	{
		// newLevel is format argument {0} and oldLevel is {1}, the same order used by each line
		// appended below.
		string message = string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_LEVELUP_CLUB"), newLevel, oldLevel);

		// Both level rows are looked up so that a line is appended only for each cap that differs;
		// e.g. if max_training_point goes from 30 to 35 one line is added, and if it is unchanged
		// nothing is added.
		ClubLevelData oldLevelData = DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.Get(oldLevel);
		ClubLevelData newLevelData = DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.Get(newLevel);

		if( newLevelData.max_training_point != oldLevelData.max_training_point )
		{
			message += '\n' + string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_CLUB_PARAMUP_TRAINING_COST"), newLevelData.max_training_point, oldLevelData.max_training_point);
		}
		if( newLevelData.max_match_point != oldLevelData.max_match_point )
		{
			message += '\n' + string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_CLUB_PARAMUP_MATCH_COST"), newLevelData.max_match_point, oldLevelData.max_match_point);
		}
		if( newLevelData.max_legend_point != oldLevelData.max_legend_point )
		{
			message += '\n' + string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_CLUB_PARAMUP_LEGEND_COST"), newLevelData.max_legend_point, oldLevelData.max_legend_point);
		}
		if( newLevelData.max_footballer_cnt != oldLevelData.max_footballer_cnt )
		{
			// The extra slot count is added to both sides, so the shown difference equals the
			// table difference.
			message += '\n' + string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_CLUB_PARAMUP_FOOTBALLER"), newLevelData.max_footballer_cnt + _extra_footballer_count, oldLevelData.max_footballer_cnt + _extra_footballer_count);
		}

		return new LevelUpReportData( ReportType.ClubLevelUp, message, null );
	}

	public static LevelUpReportData CreateFormationGet (int formation)
	{
		FormationData formationData = FormationDataManager.	Get(formation);

		string message;
		// During the tutorial a separate text key is used for the same message.
		if (TutorialManager.IsExec())
		{
			message = string.Format(TextDataManager.Change("C_TUTORIAL_MESSAGE_MASTERED_FORMATION"), formationData.name);
		}
		else
		{
			message = string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_MASTERED_FORMATION"), formationData.name);
		}

		return new LevelUpReportData( ReportType.FormationGet, message, null );
	}

	public static LevelUpReportData CreateLeagueUp(int oldLeague, int newLeague)
	{

		LeagueData oldLeagueData = LeagueDataManager.	Get(oldLeague);
		LeagueData newLeagueData = LeagueDataManager.	Get(newLeague);

		string message = string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_RANKUP_LEAGUE"), newLeagueData.name, oldLeagueData.name);

		// 旧リーグIDで報酬一覧を取得する
		LeagueAwardData[] awards = LeagueAwardDataManager.MakeList( oldLeagueData.award_id );
		// One row per award entry; with no awards the list is empty but not null, and the report
		// is still created.
		List<ListItemParam> itemList = new List<ListItemParam>();
		foreach( LeagueAwardData award in awards )
		{
			ListItemParam itemParam = new ListItemParam( award.item_id, award.cnt );
			itemList.Add( itemParam );
		}

		return new LevelUpReportData( ReportType.LeagueUp, message, itemList );
	}

	/// <summary>
	/// Unlike CreateLeagueUp, this reads the new league's awards and returns null when there are
	/// none, so callers must check the result before adding it.
	/// </summary>
	public static LevelUpReportData CreateLeaguePreview(int oldLeague, int newLeague)
	{
		LeagueData oldLeagueData = LeagueDataManager.	Get(oldLeague);
		LeagueData newLeagueData = LeagueDataManager.	Get(newLeague);

		string message = string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_PREVIEW_LEAGUE"), newLeagueData.name, oldLeagueData.name);
		
		
		// 新リーグIDで報酬一覧を取得する
		LeagueAwardData[] awards = LeagueAwardDataManager.MakeList( newLeagueData.award_id );	
		
		List<ListItemParam> itemList = new List<ListItemParam>();
		foreach( LeagueAwardData award in awards )
		{
			ListItemParam itemParam = new ListItemParam( award.item_id, award.cnt );
			itemList.Add( itemParam );
		}

		if( itemList.Count <= 0)
		{
			return null;
		}

		return new LevelUpReportData( ReportType.LeagueUp, message, itemList );
	}

	public static LevelUpReportData CreateHomeTownLevelUp(int newLevel)
	{
		string message = null;
		switch ( newLevel )
		{
			case 2:
			case 3:
			case 4:
				// The key is built by suffixing the level, e.g. newLevel 3 gives a key ending in
				// "_3".
				message = string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_LEVELUP_HOMETOWN_" + newLevel));
				break;
			default:
				break;
		}
		// Levels outside 2 to 4, or an empty text lookup, give no report.
		if( string.IsNullOrEmpty(message) ) return null;

		return new LevelUpReportData(ReportType.ClubLevelUp, message, null);
	}
	
	/// <summary>
	/// Same scheme as CreateHomeTownLevelUp, but for stadium ids 2 to 5.
	/// </summary>
	public static LevelUpReportData CreateStadiumLevelUp(int newID)
	{
		string message = null;
		switch ( newID )
		{
		case 2:
		case 3:
		case 4:
		case 5:
			message = string.Format(TextDataManager.Change("C_LEVELUP_MESSAGE_LEVELUP_STADIUM_" + newID));
			break;
		default:
			break;
		}
		if( string.IsNullOrEmpty(message) ) return null;
		
		// Using ClubLevelUp makes IsExistLvUpTeam count this entry, so the image screen is shown
		// first.
		return new LevelUpReportData(ReportType.ClubLevelUp, message, null);
	}
}

/// <summary>
/// 昇格報告表示のデータリスト
/// </summary>
public class LevelUpReportList
{
	/// <summary>
	/// Entries are shown in insertion order; null entries are allowed and are skipped when shown.
	/// </summary>
	private List<LevelUpReportData>		list = new List<LevelUpReportData>();

	public LevelUpReportList()
	{
	}

	// 個別のレポートを追加
	public void Add( LevelUpReportData data )
	{
		list.Add(data);
	}

	public int Count
	{
		get {return list.Count;}
	}

	public LevelUpReportData this[int index]
	{
		get {return list[index];}
		// Allows replacing an entry, including with null, which the reporter skips.
		set {list[index] = value;}
	}

	/// <summary>
	/// 昇格報告を開始する
	/// </summary>
	public void StartReport( LevelUpReport.Callback callback = null )
	{
		// The list itself is passed to the reporter, so entries added afterward and before the
		// index reaches them are still shown.
		LevelUpReport.StartReport(this, callback);
	}

	/// <summary>
	/// 旧い選手データと新しい選手データを比較して、選手の昇格報告リストを作成する
	/// </summary>
	public void AutoAddFootballerLevelUp( Dictionary<long, OwnedFootballerData> oldOwnedFootballerData, Dictionary<long, OwnedFootballerData> newOwnedFootballerData )
	{
		// All players that leveled up go into one report, so a single dialog lists them all.
		List<LevelUpReportData.ListItemParam> itemParams = new List<LevelUpReportData.ListItemParam>();
		// IDのキーで旧い選手データを探し、レベルが上がっていれば報告リストに登録する
		foreach( OwnedFootballerData newValues in newOwnedFootballerData.Values )
		{
			// レベルの数値判定で誤判定しない様に存在フラグチェック
			if( !oldOwnedFootballerData.ContainsKey( newValues.id ) ) continue;

			OwnedFootballerData oldValues = oldOwnedFootballerData[newValues.id];
			// Players only in the old snapshot are never visited because the loop runs over the
			// new one.
			if( oldValues.level < newValues.level )
			{
				LevelUpReportData.ListItemParam itemParam = new LevelUpReportData.ListItemParam(newValues.commonData.name, newValues.commonData.playing_year, oldValues.level, newValues.level, newValues.levelMax);
				itemParams.Add(itemParam);
			}
		}
		// 報告リストが一件以上ある場合
		if( 0 < itemParams.Count )
		{
			LevelUpReportData reportData = LevelUpReportData.CreateFootballerLevelUp( itemParams );
			Add (reportData);
		}
	}

	/// <summary>
	/// 旧いチーム状態と新しいチーム状態を比較して、チームの昇格報告リストを作成する
	/// </summary>
	public void AutoAddClubLevelUp( UserData oldUserData, UserData newUserData )
	{
		// チームレベルの比較
		if( oldUserData.level < newUserData.level )
		{
			// The extra slot count comes from the new user data.
			LevelUpReportData reportData = LevelUpReportData.CreateClubLevelUp( oldUserData.level, newUserData.level, newUserData.extra_slot_count );
			Add (reportData);
		}
	}

	/// <summary>
	/// 旧いチーム状態と新しいチーム状態を比較して、リーグの昇格報告リストを作成する
	/// </summary>
	public void AutoAddLeagueUp( UserData oldUserData, UserData newUserData )
	{
		// リーグの比較
		if( oldUserData.league_id != newUserData.league_id )
		{
			// Any change of league id produces a report, listing the old league's awards.
			LevelUpReportData reportData = LevelUpReportData.CreateLeagueUp( oldUserData.league_id, newUserData.league_id );
			Add( reportData );
		}
	}


	public void AutoAddHomeTownStadiumLevelUp(UserData oldUserData, UserData newUserData)
	{
		// Compares the club level rows of both levels; a changed background_id or stadium_id each
		// adds a report when its factory returns non-null.
		var oldClubLevel = DataBase.ManagerBase< ClubLevelDataManager, ClubLevelData >.Get(oldUserData.level);
		var newClubLevel = DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.Get(newUserData.level);

		if ( oldClubLevel.background_id != newClubLevel.background_id )
		{
			// ホームタウン・レベルアップ
			var reportData = LevelUpReportData.CreateHomeTownLevelUp(newClubLevel.background_id);
			if( reportData != null )
			{
				Add(reportData);
			}
		}
		
		if ( oldClubLevel.stadium_id != newClubLevel.stadium_id )
		{
			var reportData = LevelUpReportData.CreateStadiumLevelUp(newClubLevel.stadium_id);
			if( reportData != null )
			{
				Add(reportData);
			}
		}
	}

	/*
	 * @brief	昇格報告にチームレベルアップが1つでも含まれているか
	 * @retval	true		含まれている
	 * @retval	false		含まれていない
	 */
	public bool IsExistLvUpTeam()
	{
		// Null entries are skipped; the search stops at the first ClubLevelUp, which also covers
		// hometown and stadium reports.
		bool isExistLevelUpTeam = false;
		for( int index=0; index < list.Count; index++ )
		{
			LevelUpReportData data = list[index];
			if( data ==null)	continue;
			if( data.type == LevelUpReportData.ReportType.ClubLevelUp )
			{
				isExistLevelUpTeam = true;
				break;
			}
		}
		return isExistLevelUpTeam;
	}
}



/// <summary>
/// One-shot component driving a single report run; it owns the list position and the caller's
/// callback until it destroys itself.
/// </summary>
public class LevelUpReport : MonoBehaviour
{
	public delegate void Callback();

	/// <summary>
	/// Index of the next entry to show; it is advanced before that entry is displayed.
	/// </summary>
	private int								index;
	private LevelUpReportList				list;
	private Callback						callback;

	public SocialManager				sm;
	
	/// <summary>
	/// Starts the level up report.
	/// </summary>
	/// <param name="list">List.</param>
	public static void StartReport( LevelUpReportList list, Callback callback=null )
	{
		// The reporter's GameObject lives until CallbackDialogLevelup destroys it after the last
		// entry.
		GameObject obj = new GameObject();
		obj.name = "LevelUpReport";
		LevelUpReport reporter = obj.AddComponent< LevelUpReport >();

		reporter.index = 0;
		reporter.list = list;
		reporter.callback = callback;

		// Without a club entry the jingle plays only when there is at least one entry, and the
		// dialog chain starts at once; an empty list goes straight to the callback and
		// destruction.
		if(!list.IsExistLvUpTeam()){
			if( 0 < list.Count )	Sound.PlayJingle("08_levelup");
			reporter.CallbackDialogLevelup(null, 0);
		}else{
			GameStateManager gameStateManager = GameStateManager.GetInstance();
			// With a club entry the image screen runs first; its completion handler destroys the
			// screen and only then starts the dialogs.
			ImageScreenForLevelUp imageScreen = Instantiate(gameStateManager.prefabImageScreenLevelUp) as ImageScreenForLevelUp;
			imageScreen.SetReporter(reporter);
			imageScreen.SetStart((instance) => {
				// 画像スクリーンを破棄してダイアログ表示へ進む
				Destroy( instance.gameObject );
				
				// Unity's null comparison is true once the reporter has been destroyed, so the
				// dialogs are not started in that case.
				if( reporter!=null )
				{
					Sound.PlayJingle("08_levelup");
					reporter.CallbackDialogLevelup(null, 0);
				}
			});
		}
	}

	/// <summary>
	/// Shows the next non-null entry as a dialog whose close callback is this same method, so each
	/// OK press advances one entry; the dialog and result arguments are ignored. Once index reaches
	/// Count, the caller's callback runs and the GameObject is destroyed.
	/// </summary>
	private void CallbackDialogLevelup (Dialog dialog, int result)
	{
		do
		{
			if ( index < list.Count )
			{
				LevelUpReportData data = list[index++];
				// continue in a do-while jumps to the loop condition, so a null entry moves on to
				// the next one; if it was the last entry, control falls through to the finish.
				if ( data == null ){Debug.LogWarning( "LevelUpReport skip null"); continue;}
				
				SystemDialog.AppearanceType appearanceType;
				
				string facebookMessageTxt = string.Empty;
				// Chooses the appearance and posts to Facebook for club and formation entries; an
				// unknown type throws before any dialog is opened.
				switch ( data.type )
				{
				default:
					throw new System.Exception("wrong report type=" + data.type);
				case LevelUpReportData.ReportType.FootballerLevelUp:
					appearanceType = SystemDialog.AppearanceType.FootballerLevelUp;
					break;
				case LevelUpReportData.ReportType.ClubLevelUp:
					appearanceType = SystemDialog.AppearanceType.ClubLevelUp;
					facebookMessageTxt = TextDataManager.Change("C_FACEBOOK_MESSAGE_TEAM_LEVEL_UP");
					// Posts only when logged in and the constant switch equals 1.
					if (FacebookHelper.IsFacebookLogin() && GameConstantDataManager.GetConstantData("ENABLE_TEAM_LEVEL_UP_FACEBOOK_SWITCH").intValue == 1)
					{
						FacebookHelper.FacebookPostMessage(facebookMessageTxt, string.Empty, string.Empty, string.Empty);
						Debug.Log("Send Message To Facebook" + facebookMessageTxt);
					}
					break;
				case LevelUpReportData.ReportType.FormationGet:
					appearanceType = SystemDialog.AppearanceType.FormationGet;
					facebookMessageTxt = TextDataManager.Change("C_FACEBOOK_MESSAGE_NEW_FORMATION_GET");
					if (FacebookHelper.IsFacebookLogin() && GameConstantDataManager.GetConstantData("ENABLE_NEW_FORMATION_GET_FACEBOOK_SWITCH").intValue == 1)
					{
						FacebookHelper.FacebookPostMessage(facebookMessageTxt, string.Empty, string.Empty, string.Empty);
						Debug.Log("Send Message To Facebook" + facebookMessageTxt);
					}
					break;
				case LevelUpReportData.ReportType.LeagueUp:
					appearanceType = SystemDialog.AppearanceType.LeagueUp;
					break;
				}
				
				
				// The dialog is created first, and rows are then added to its listInfo scroll
				// list.
				SystemDialog dialog2 = DialogManager.Instance.CallAppliDialog(data.message, appearanceType, SystemDialog.ButtonType.Ok, CallbackDialogLevelup) as SystemDialog;
				ScrollList sl = dialog2.listInfo;
				
				switch ( data.type )
				{
				default:
					throw new System.Exception("wrong report type=" + data.type);
				case LevelUpReportData.ReportType.ClubLevelUp:
				case LevelUpReportData.ReportType.FormationGet:
					break;
				case LevelUpReportData.ReportType.FootballerLevelUp:
					LevelUpReportListItem pfb = dialog2.prefabLevelUpListItemForFootballer;
					List<LevelUpReportData.ListItemParam> itemParams = data.itemParams;
					int newLevelTmp = 0;
					int maxLevelTmp = 0;
					bool maxFlag = false;
					if( itemParams != null )
					{
						for( int i=0; i < itemParams.Count; i++ )
						{
							LevelUpReportData.ListItemParam itemParam = itemParams[i];
							LevelUpReportListItem item = sl.CreateItem( pfb.gameObject ) as LevelUpReportListItem;
							item.viewName.Text = itemParam.name;
							item.viewYear.text = itemParam.playingYear;
							item.viewOldLevel.Text = itemParam.oldLevel.ToString();
							item.viewNewLevel.Text = itemParam.newLevel.ToString();
							
							maxLevelTmp = itemParam.maxLevel;
							newLevelTmp = itemParam.newLevel;
							// maxFlag is set if any row reached its max, e.g. newLevel 40 with
							// maxLevel 40; one post is made per dialog however many players maxed
							// out.
							if( itemParam.maxLevel <= itemParam.newLevel )
							{
								maxFlag = true;
							}
						}
						if( maxFlag )
						{
							facebookMessageTxt = TextDataManager.Change("C_FACEBOOK_MESSAGE_PLAYER_LEVEL_UP");
							if (FacebookHelper.IsFacebookLogin() && GameConstantDataManager.GetConstantData("ENABLE_PLAYER_LEVEL_UP_FACEBOOK_SWITCH").intValue == 1)
							{
								FacebookHelper.FacebookPostMessage(facebookMessageTxt, string.Empty, string.Empty, string.Empty);
								Debug.Log("Send Message To Facebook" + facebookMessageTxt + "...." + maxLevelTmp );
							}
						}
					}
					break;
				case LevelUpReportData.ReportType.LeagueUp:
					LevelUpReportListItem plf = dialog2.prefabLevelUpListItemForLeagueAward;
					
					List<LevelUpReportData.ListItemParam> itemParams2 = data.itemParams;
					if( itemParams2 != null )
					{
						
						ResourceLoaderCache.Instance.getCacheData( AssetBundleData.Type.ITEM.GetLabel() );
						
						for( int i=0; i < itemParams2.Count; i++ )
						{
							LevelUpReportData.ListItemParam itemParam = itemParams2[i];
							LevelUpReportListItem item = sl.CreateItem( plf.gameObject ) as LevelUpReportListItem;
							
							ItemData itemData = ItemDataManager.Get( itemParam.itemId );
							
							// Each row's icon texture is loaded from the item's data.
							item.viewIcon.renderer.material.mainTexture = itemData.LoadIcon();
							// フレンドポイントは専用の表記にする
							if( itemData.category_id == ItemCategoryId.FRIEND_POINT) 
							{
								// アイテム名（フレンドポイント）×枚数
								item.viewLabel.Text = string.Format( TextDataManager.Change("C_LEVELUP_LABEL_LEAGUE_AWARD_FRIENDPOINT"),itemData.name , itemParam.itemCount );
							} else {
								// アイテム名×枚数
								item.viewLabel.Text = string.Format( TextDataManager.Change("C_LEVELUP_LABEL_LEAGUE_AWARD_ITEM"),itemData.name , itemParam.itemCount );
							}
						}
					}
					break;
				}
				// Returns after one dialog; the run continues when that dialog calls this method
				// again on close.
				return;
			}
		}
		while ( index < list.Count );
		
		// Reached only when no entries remain.
		if( callback != null )
		{
			callback();
		}

		// 実質用済みなので廃棄
		Destroy (this.gameObject);
	}
}

/// <summary>
/// Footballer rows use the name, year and level labels; league award rows use the icon and
/// viewLabel.
/// </summary>
public class LevelUpReportListItem : UIListItem
{
	public Label viewName;
	public Label viewYear;
	public Label viewOldLevel;
	public Label viewLevelSpace;
	public Label viewNewLevel;
	public GameObject viewIcon;
	public Label viewLabel;
}
