using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>The legend mission (menu bar's legend entry): the legend's screen, its match, the helpers and the footballer
/// dispatched to friends, the skill slot of a cleared mission, the legend's appearance at Top.</summary>
public class LegendTests : GameTest
{

	static LegendMissionScene EnterLegend()
	{
		// Needs the Top screen's menu bar, so callers log in first.
		Tap("TopMenuListItemLegendMissionScene");
		FrameRunner.RunFrames(60);
		Assert.Equal("LegendMissionScene", Application.loadedLevelName);
		return (LegendMissionScene)Object.FindObjectOfType(typeof(LegendMissionScene));
	}

	[Fact]
	public void TheLegendScreenShowsTheLegendThenTheMissionsConditionsAndItsStamps()
	{
		StartAtTop();
		int from = Server.Log.Count;
		LegendMissionScene scene = EnterLegend();
		// On entering, exactly these three requests are sent, in this order.
		Assert.Equal(new[] { "get_legend_info", "get_legend_helpers", "get_legend_user_team" }, Apis(from));
		Assert.Contains("[Label \"井上に挑戦！\"]", Shown("LegendMissionScene/pLegendAdvent"));
		// Only the start of the label is checked, because the remaining time depends on when the
		// test runs.
		Assert.Contains("[Label \"終了まで", Shown("LegendMissionScene/pBarEndSpan"));

		// the mission: its four conditions, two wins asked (two stamp boxes), one won (one stamp)
		Tap("LegendMissionScene/NextButton");
		Assert.Contains("[Label \"ミッション 1/1\"]", Shown("LegendMissionScene/pStageNum"));
		Assert.Equal(new[] { "試合に勝つ", "1点以上取る", "失点を1点以内に抑える", "2点差以上で勝つ" }, scene.pMissionName.Select(l => l.Text));
		// Five stamp boxes exist; the two active ones are the two wins the mission asks for.
		Assert.Equal(new[] { true, true, false, false, false }, scene.pStampBox.Select(b => b.activeSelf));
		Assert.Equal(new[] { true, false, false, false, false }, scene.pStamp.Select(s => s.activeSelf));
	}

	[Fact]
	public void ALegendMatchWithAFriendsHelperOnTheBenchIsPlayedSavedAndItsResultShownOnTheLegendScreen()
	{
		StartAtTop();
		EnterLegend();
		// the mission, then the match card and its start button: the locker room, the friend's helper on the bench
		Tap("LegendMissionScene/NextButton");
		Tap("LegendMissionScene/NextButton");
		Assert.Contains("[Label \"レジェンドミッション\"]", Shown("LegendMissionScene/LabelOpponentCulbName"));
		// A fixed seed makes the match play out the same way on every run.
		UnityEngine.Random.seed = 1;
		// Taken before the start button, so the match transaction's first request is in the log.
		int from = Server.Log.Count;
		Tap("LegendMissionScene/pLegendMatch/startButton");
		MatchTests.RunUntil(MatchTests.LockerRoomReady);
		var game = (TheGame)Object.FindObjectOfType(typeof(TheGame));
		Assert.Equal(TheGame.MatchType.LegendMission, game.matchType);
		Assert.Equal("Kawasaki Rovers", game.legend_helpers.Single().user.club_name);
		GameObject helper = GameObject.Find("Player Team").GetComponent<Team>().subPlayers[0];
		Assert.NotNull(helper.transform.Find("effectFriendPlayerPrefab(Clone)"));

		// Each half starts from the locker room. After the first half the game returns to Team,
		// and after the second it returns to the legend's screen.
		for (int half = 0; half < 2; half++)
		{
			MatchTests.RunUntil(MatchTests.LockerRoomReady);
			Tap("Team/Game Start Button");
			MatchTests.RunUntil(() => Application.loadedLevelName != "Team");
			MatchTests.RunUntil(() => Application.loadedLevelName == (half == 0 ? "Team" : "LegendMissionScene"), c => { });
		}
		// The legend match's requests come in exactly this order.
		Assert.Equal(new[] { "begin_legend_match_transaction", "start_legend_match", "save_legend_match" }, Apis(from).Where(a => a.Contains("legend_match")));
		JsonNode save = Request(from, "save_legend_match");
		Assert.Equal(1, (int)save["legend_schedule_id"]);
		// The saved scores must be those the game itself reports.
		Assert.Equal(GameResult.playerTeamScore, (int)save["user_score"]);
		Assert.Equal(GameResult.opposingTeamScore, (int)save["opponent_score"]);

		// the result over the legend screen; closed, the screen asks for the legend's state again
		FrameRunner.RunFrames(10);
		var result = (GameResultScreen)Object.FindObjectOfType(typeof(GameResultScreen));
		Assert.Equal(GameResult.playerTeamScore.ToString(), result.playerTeamScore.text);
		Assert.Equal(GameResult.opposingTeamScore.ToString(), result.opponentScore.text);
		var scene = (LegendMissionScene)Object.FindObjectOfType(typeof(LegendMissionScene));
		Assert.True(scene.isOpenResult);
		from = Server.Log.Count;
		// The path is built from the button's transform.
		Tap(Program.PathOf(result.closeButton.transform));
		FrameRunner.RunFrames(30);
		Assert.False(scene.isOpenResult);
		// Closing the result first asks the server for the legend's state.
		Assert.Equal("get_legend_info", Apis(from).First());
	}

	[Fact]
	public void TheHelpersChosenByHandAndTheFootballerDispatchedToFriendsAreSaved()
	{
		StartAtTop();
		EnterLegend();
		Tap("LegendMissionScene/OnClickFriendTab");
		Steps.RunUntilScene("LegendMissionFriendSelect");
		FrameRunner.RunFrames(10);
		var select = (LegendMissionFriendSelectScene)Object.FindObjectOfType(typeof(LegendMissionFriendSelectScene));

		// by hand: the friend chosen, its helper shown, the choice confirmed
		Steps.TapCalling(select, "onClickManual");
		select.friendList.GetComponentsInChildren<CupFriendPanel>().Single(p => p.labelName.Text == "Kawasaki Rovers").button2.Tap();
		FrameRunner.RunFrames(5);
		// Taken before the choice is confirmed, so the helper's fetch must be the only request.
		int from = Server.Log.Count;
		Steps.TapCalling(select, "onClickPlayerDeci");
		Assert.Equal("get_user_legend_helper_footballer", Apis(from).Single());
		Assert.Equal("小林", select.ListSelectFriend.GetComponentsInChildren<CupFriendPlayerPanel>().Single().labelPlayerName.Text);
		// The second tap confirms the helper shown after the first tap.
		Steps.TapCalling(select, "onClickPlayerDeci");
		Steps.TapDialog(TextDataManager.Change("C_CUP_FRIEND_SELECT_FOOTBALLER_CONFIRM_POPUP"), "buttonYes");
		// Single holds only if the setting was saved once since the confirmation began.
		JsonNode setting = Request(from, "save_user_legend_helper_setting");
		Assert.Equal(1, (int)setting["manual_mode"]);
		Assert.Equal(1002, (int)setting["legend_helper_user_id_1"]);
		// No second friend was chosen, so its slot is saved as 0.
		Assert.Equal(0, (int)setting["legend_helper_user_id_2"]);
		Steps.TapDialog(TextDataManager.Change("C_CUP_FRIEND_SELECT_SAVE_POPUP"));

		// the dispatch tab: another of the club's footballers dispatched
		Tap("LegendMissionFriendSelect/pDispatchTab");
		FrameRunner.RunFrames(10);
		CupPlayerListPanel nakajima = select.playerList.GetComponentsInChildren<CupPlayerListPanel>().Single(p => p.nameLabel.Text == "中島");
		nakajima.ButtonBlue.Tap();
		FrameRunner.RunFrames(5);
		from = Server.Log.Count;
		Steps.TapCalling(select, "onClickDisPatchPlayerDeci");
		Steps.TapDialog(string.Format(TextDataManager.Change("C_CUP_DISPATCH_SELECT_POPUP"), "中島"), "buttonYes");
		Assert.Equal(nakajima.data.id, (long)Request(from, "save_user_legend_helper_footballer")["legend_helper_user_footballer_id"]);
		// read back on coming to the tab again
		Steps.TapDialog(TextDataManager.Change("C_CUP_DISPATCH_SAVE_POPUP"));
		// Leaving for the legend screen and coming back makes the tab read the dispatch again.
		Tap("LegendMissionFriendSelect/ClickTopTab");
		FrameRunner.RunFrames(60);
		Tap("LegendMissionScene/OnClickFriendTab");
		Steps.RunUntilScene("LegendMissionFriendSelect");
		FrameRunner.RunFrames(10);
		Tap("LegendMissionFriendSelect/pDispatchTab");
		FrameRunner.RunFrames(10);
		Assert.Equal(string.Format(TextDataManager.Change("C_CUP_DISPATCH_SELECT_FOOTBALLER"), "中島"), ((LegendMissionFriendSelectScene)Object.FindObjectOfType(typeof(LegendMissionFriendSelectScene))).dispatchTitleLabel.Text);
	}

	[Fact]
	public void TheSkillSlotOfAClearedMissionIsPulledStopsOnTheSkillTheServerDrewAndGoesBackToTheLegendWithItsNickname()
	{
		// the seed's club that has cleared the mission, its slot not drawn yet
		StartAtTopAsOsakaEleven();
		EnterLegend();
		// This user's login leaves the legend screen offering the slot straight away.
		Assert.Contains("[Label \"スキルスロットに挑戦しましょう！\"]", Shown("LegendDialog(Clone)/m_mainTextLabel"));
		int from = Server.Log.Count;
		Tap("LegendDialog(Clone)/m_buttonOk");
		Steps.RunUntilScene("SkillSlotCamera");
		FrameRunner.RunFrames(10);
		// The draw is asked for as soon as the slot scene opens, before the lever is touched.
		Assert.Equal(1, (int)Request(from, "play_skill_slot")["legend_circle_id"]);
		// the slot's panels show the circle's three skills round
		Assert.Equal(new[] { "スーパーシュート", "高速ドリブル", "鉄壁ディフェンス", "スーパーシュート", "高速ドリブル" },
			Enumerable.Range(0, 5).Select(i => GameObject.Find("SkillSlotCamera/m_slotPanelList[" + i + "]/SkillSlotPanel" + i).GetComponent<Label>().Text));

		// the lever pulled down: the roulette turns and stops with the drawn skill (the first) in the window's middle
		Assert.StartsWith("ok press", Program.Gesture("press", "SkillSlotCamera/SlotGUI/Lever/m_LeverButton"));
		// A downward move of 100 pulls the lever; a press and release alone are not checked as a
		// pull.
		Assert.StartsWith("ok move", Program.Gesture("move", "0 -100"));
		Assert.StartsWith("ok release", Program.Gesture("release", ""));
		// The roulette needs these frames to stop turning.
		FrameRunner.RunFrames(150);
		var slot = (SkillSlotCamera)Object.FindObjectOfType(typeof(SkillSlotCamera));
		// The middle panel is the one whose screen position is the camera's centre; Single fails
		// when no panel, or more than one, is there.
		SlotPanel middle = slot.m_slotPanelList.Single(p => p.ScrrenPosY == slot.m_slotCamera.pixelRect.center.y);
		Assert.Equal("スーパーシュート", middle.GetComponentInChildren<Label>().Text);
		// a tap on the screen: the nickname won, then back to the legend's screen
		Tap("SkillSlotCamera/SlotGUI/m_screenMask");
		FrameRunner.RunFrames(5);
		Assert.Contains("[Label \"二つ名「ストライカー」を手に入れました！\"]", Shown("LegendDialog(Clone)/m_mainTextLabel"));
		Tap("LegendDialog(Clone)/m_buttonOk");
		Steps.RunUntilScene("LegendMissionScene");
	}

	[Fact]
	public void TheLegendAppearingAtTopClosesWhenTappedAndItsStartIsSavedAsSeen()
	{
		// the seed's club that has not seen the legend's start: the legend appears over Top
		StartAtTop("seed-user-1004");
		// The legend appears only after these frames at Top.
		FrameRunner.RunFrames(300);
		Assert.Contains("[Label \"井上が現れた！\"]", Shown("m_appearanceLegendPrefab(Clone)/m_legendPlayerLabel"));
		Tap("m_appearanceLegendPrefab(Clone)/DestroyObj");
		FrameRunner.RunFrames(5);
		Assert.Null(Object.FindObjectOfType(typeof(CLegendAppearanceScene)));

		// the mission's start, seen: saved, then the night cup's notice
		Assert.Contains("[Label \"井上のレジェンドミッションが始まりました！\"]", Shown("LegendDialog(Clone)/m_mainTextLabel"));
		int from = Server.Log.Count;
		Tap("LegendDialog(Clone)/m_buttonOk");
		FrameRunner.RunFrames(10);
		// Only the first two requests after OK are checked; later ones may follow.
		Assert.Equal(new[] { "save_legend_entry_viewed", "get_legend_info" }, Apis(from).Take(2));
		// The night cup's notice is left open here.
		Assert.NotNull(Steps.FindDialog("ナイトカップが開催中"));
	}
}
