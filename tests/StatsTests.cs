/*
 * Drives the club record screen and the cup screen with simulated taps and frame steps, and checks
 * their labels against the seed data and the requests recorded in Server.Log. Before each action a
 * test notes the log's count and inspects only the entries after it, so requests from login or
 * earlier steps cannot satisfy an assertion. Two tests enter the record screen through EnterStats,
 * which starts at Top and taps its team info handler, while the cup test arrives through the menu
 * bar.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The club's record (Top's team info): club details, league record and history, legend titles.</summary>
public class StatsTests : GameTest
{
	StatsScene EnterStats()
	{
		// The Top scene must be loaded first, because the tap is sent to the TopScene object found
		// in it.
		StartAtTop();
		Steps.TapCalling((TopScene)Object.FindObjectOfType(typeof(TopScene)), "OnClickTeamInfo");
		Steps.RunUntilScene("Stats");
		// The extra frames let the loaded scene fill its labels before the StatsScene object is
		// looked up and its fields are read.
		FrameRunner.RunFrames(10);
		return (StatsScene)Object.FindObjectOfType(typeof(StatsScene));
	}

	[Fact]
	public void TheClubAndItsLeagueRecordAreShownAndAnOpponentsProfileComesFromTheServer()
	{
		int from = Server.Log.Count;
		StatsScene scene = EnterStats();
		// Last is used because more than one request starting with get_user_cup may be sent while
		// the screen loads; only the last of them is checked for the club's own id.
		Assert.StartsWith("get_user_cup_helper_footballer {\"user_id\":\"1001\"}", Server.Log.Skip(from).Last(l => l.StartsWith("get_user_cup")));
		Assert.Equal("小林", scene.pDispatchName.Text);	// the club's footballer sent to help friends in cups
		Assert.Equal("Barcode FC", scene.clubNameView.Text);
		Assert.Equal("：川崎", scene.hometownValue.Text);
		// The three counts are compared in the order wins, losses, draws.
		Assert.Equal(new[] { "2", "1", "1" }, new[] { scene.leagueRecordView.valueWinCount.Text, scene.leagueRecordView.valueLoseCount.Text, scene.leagueRecordView.valueDrawCount.Text });

		Steps.TapCalling(scene, "OnClickLeagueTab");
		Assert.True(scene.pPanelManager.activeSelf);
		var match = (ST_RecordHistoryPanel)Object.FindObjectOfType(typeof(ST_RecordHistoryPanel));
		Assert.Equal("Kawasaki Rovers", match.valueOpponentTeam.Text);
		Assert.Equal("2", match.valuePoint_My.Text);
		// The mark is moved so that First below sees the request caused by tapping the history row
		// and nothing sent before it.
		from = Server.Log.Count;
		((UIListItem)match.GetComponent(typeof(UIListItem))).Tap();
		FrameRunner.RunFrames(5);
		Assert.StartsWith("get_user {\"user_id\":\"1002\"}", Server.Log.Skip(from).First());
		var profile = (FD_UserDetailedInfoView)Object.FindObjectOfType(typeof(FD_UserDetailedInfoView));
		Assert.Equal("Kawasaki Rovers", profile.nameView.Text);
		Steps.TapCalling(profile, "OnClickCloseButton");
		// Closing the profile must hide it and leave the history list in view.
		Assert.False(profile.gameObject.activeInHierarchy);
		Assert.True(scene.leagueRecordHistoryView.historyList.gameObject.activeInHierarchy);

		Steps.TapCalling(scene, "OnClickSlotDetail");
		// The expected dialog text is built from the live count of owned footballers, so it still
		// matches when the seed data changes; with 25 footballers it would read "Stat Slot Detail
		// 25 40".
		Steps.TapDialog("Stat Slot Detail " + GameStateManager.OwnedFootballerData.Value.Count + " 40");
		Steps.TapCalling(scene, "OnButtonClickEmblemChange");
		Steps.RunUntilScene("Item");
	}

	[Fact]
	public void TheCupScreenOpensItsNewsAndShowsThePastCupsByYearTheirPhasesAndRankingsWhereAClubIsInvited()
	{
		StartAtTop();
		GameStateManager.GotoSceneFromMenuBar(GameScene.Cup, null);
		Steps.RunUntilScene("RepresentationGame");
		FrameRunner.RunFrames(30);
		var scene = (RepresentationGameScene)Object.FindObjectOfType(typeof(RepresentationGameScene));
		// the update history, the cup's schedule and its awards, each in the web view until it is closed
		foreach (var (news, url) in new[] { ("OnClickHistory", "/update_history$"), ("OnClickSchedule", "/cup_news_schedules/1\\?offset="), ("OnClickAward", "/cup_news_awards/1\\?offset=") })
		{
			Steps.TapCalling(scene, news);
			Assert.True(scene.newsView.IsOpen());
			// Assert.Matches reads the pattern as a regular expression, so "?" is escaped and "$"
			// ties the update history address to its end.
			Assert.Matches(url, scene.newsView.webView.url);
			Steps.TapCalling(scene.newsView, "OnClickBackButton");
			Assert.False(scene.newsView.IsOpen());
		}

		int from = Server.Log.Count;
		Steps.TapCalling(scene, "OnClickRecord");
		// Single fails if the record tap sends no request or more than one.
		Assert.Equal("get_user_cup_results", Apis(from).Single());
		// a tab a year, the latest first: this year's cup, then last year's; no third
		Assert.Equal(new[] { "2024", "2023" }, new[] { scene.TabButtons[0].Text, scene.TabButtons[1].Text });
		// Only two years have results, so the third tab button is switched off rather than left
		// empty.
		Assert.False(scene.TabButtons[2].gameObject.activeSelf);
		Tap("RepresentationGame/TabButtons[1]");
		Assert.Contains("2023", scene.ListGame.GetComponentsInChildren<CupMatchPanel>().Single().labelStartTime.Text);
		Assert.Equal("第3回 関東カップ", scene.ListGame.GetComponentsInChildren<CupMatchPanel>().Single().labelName.Text);	// its final phase's name
		Tap("RepresentationGame/TabButtons[0]");
		((UIListItem)scene.ListGame.GetComponentsInChildren<CupMatchPanel>().Single().GetComponent(typeof(UIListItem))).Tap();
		FrameRunner.RunFrames(5);
		// Single requires the chosen cup to show exactly one phase.
		CupGameStatePanel phase = scene.ListGameStatus.GetComponentsInChildren<CupGameStatePanel>().Single();
		Assert.Equal("Cup Rank 1", phase.labelRank.Text);
		Assert.Equal("Cup Record5 2 1 0", phase.labelRecord.Text);	// won 2, lost 1, drew 0

		from = Server.Log.Count;
		Tap("RepresentationGame/ListGameStatus/itemPrefab(Clone)/buttonPrefab(Clone)");	// the phase's button
		FrameRunner.RunFrames(5);
		// The ranking is fetched only when the phase's button is tapped, and it is asked for by
		// the phase's schedule id.
		Assert.StartsWith("get_cup_rank_users {\"cup_schedule_id\":\"1\"}", Server.Log.Skip(from).First());
		CupRecordPanel[] ranking = scene.ListRank.GetComponentsInChildren<CupRecordPanel>();
		Assert.Equal(new[] { "Kawasaki Rovers", "Barcode FC", "Osaka Eleven" }, ranking.Select(p => p.labelName.Text));
		// a club of the ranking that is not a friend yet is invited from its row; a friend's row has no button
		Assert.Null(Program.Find("RepresentationGame/ListRank/itemPrefab(Clone)#1/buttonPrefab(Clone)"));
		from = Server.Log.Count;
		Tap("RepresentationGame/ListRank/itemPrefab(Clone)#3/buttonPrefab(Clone)");
		FrameRunner.RunFrames(5);
		// Single picks the one propose request among whatever else the tap sends.
		Assert.StartsWith("propose_friendships {\"user_id\":1003}", Server.Log.Skip(from).Single(l => l.StartsWith("propose")));
		Steps.TapDialog("Osaka Eleven");
	}

	[Fact]
	public void ALegendTitleIsChosenAndBecomesTheClubsNickname()
	{
		StatsScene scene = EnterStats();
		// The list is taken once; after the title tap its children are the title items read below.
		ScrollList list = scene.m_legendHistory.historyList;
		Assert.Equal("ルーキー", scene.m_nickNameLabel.Text);

		// Marking the log here proves that opening the title list sends exactly one request.
		int from = Server.Log.Count;
		Steps.TapCalling(scene, "OnClickLegendTitle");
		Assert.Equal("get_user_nicknames", Apis(from).Single());
		var titles = list.GetComponentsInChildren<CLegendTitleListItem>();
		Assert.Equal(new[] { "ルーキー", "レジェンドハンター", "ストライカー" }, titles.Select(t => t.m_title.textId));
		// DONE marks the title in use and CHECK each title that can still be chosen.
		Assert.Equal(new[] { ECheckBoxState.DONE, ECheckBoxState.CHECK, ECheckBoxState.CHECK }, titles.Select(t => t.m_checkBoxCtrl.ECheckState));	// the club's
		Tap("Stats/m_legendHistory/historyList/itemPrefab(Clone)#3");
		// Tapping the third row moves DONE to it and puts the old title back to CHECK, so only one
		// title is marked at a time.
		Assert.Equal(new[] { ECheckBoxState.CHECK, ECheckBoxState.CHECK, ECheckBoxState.DONE }, titles.Select(t => t.m_checkBoxCtrl.ECheckState));

		from = Server.Log.Count;
		Steps.TapCalling(scene, "OnClickLegendButtonOK");
		// The choice is saved first and the user read again afterwards, which is how the new
		// nickname reaches the label.
		Assert.Equal(new[] { "save_user_nicknames", "get_user" }, Apis(from));
		Assert.StartsWith("save_user_nicknames {\"id\":2}", Server.Log.Skip(from).First());
		Assert.Equal("ストライカー", scene.m_nickNameLabel.Text);
		// After OK the title selection panel is closed.
		Assert.False(scene.m_LegendSelectTitle.activeSelf);
	}
}
