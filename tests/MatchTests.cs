using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>A match started from its mode's screen and played through its cut scenes, as the Player plays it.</summary>
public class MatchTests : GameTest
{
	/// <summary>The locker room of the match has loaded its teams (its loading screen is gone).</summary>
	internal static bool LockerRoomReady()
	{
		// The Team scene's manager; while it is null the locker room has not loaded yet.
		var manager = (TeamManager)UnityEngine.Object.FindObjectOfType(typeof(TeamManager));
		// Ready only once the manager is there, its loading screen has been cleared and a start
		// button exists to tap.
		return manager != null && manager.loadingScreen == null && UnityEngine.Object.FindObjectOfType(typeof(GameStartButton)) != null;
	}

	/// <summary>A cup screen's two pages past its first: my page (rankings, helpers), then the match card.</summary>
	static void ToMatchCard(string scene)
	{
		// Two taps: my page first, then the match card. Thirty frames after each let the page load
		// before the next tap.
		for (int i = 0; i < 2; i++)
		{
			Tap(scene + "/NextButton");
			FrameRunner.RunFrames(30);
		}
	}

	/// <summary>From Top, the menu bar's cup, its match card's start: the locker room.</summary>
	void ToCupLockerRoom()
	{
		StartAtTop();
		Tap("TopMenuListItemRepresentationGame");
		// The cup screen gets 90 frames to load before its pages are turned.
		FrameRunner.RunFrames(90);
		ToMatchCard("RepresentationGame");
		Tap("RepresentationGame/panelManager/Panel5/OnClickMatchStart");
		RunUntil(LockerRoomReady);
	}

	/// <summary>Runs frames until done; a cut scene is handed to onCutScene as it loads, then skipped as soon as it may
	/// be, as a player who skips every scene does.</summary>
	internal static void RunUntil(Func<bool> done, Action<CutScene> onCutScene = null)
	{
		CutScene seen = null;
		// Bounded at 3000 frames, with no assertion of its own: a wait that runs out shows up in
		// the caller's next assert. If done is already true, no frame is run.
		for (int i = 0; i < 3000 && !done(); i++)
		{
			FrameRunner.Step();
			var cutScene = (CutScene)UnityEngine.Object.FindObjectOfType(typeof(CutScene));
			// Without a handler, cut scenes are neither reported nor skipped, so they play out in
			// full.
			if (cutScene == null || onCutScene == null) continue;
			// Each scene is reported once, when it is first found; the same object on later frames
			// is not reported again.
			if (cutScene != seen) onCutScene(seen = cutScene);
			// A skip is tapped only while no skip is pending and the scene allows one. Scenes
			// marked canNotSkip play through.
			if (!SceneSkipButton.pushed && !cutScene.canNotSkip) Tap(Program.PathOf(cutScene.transform) + "/SkipButton");
		}
	}

	/// <summary>Both halves, each from the locker room's start button through its cut scenes, until the match is back at
	/// its mode's scene.</summary>
	static void PlayBothHalves(string backTo)
	{
		// After the first half the game comes back to the locker room; after the second it goes to
		// backTo.
		for (int half = 0; half < 2; half++)
		{
			RunUntil(LockerRoomReady);
			Tap("Team/Game Start Button");
			// Waits first to leave "Team". Otherwise the next wait in the first half would end at
			// once, since the level is still "Team".
			RunUntil(() => Application.loadedLevelName != "Team");
			// The empty handler is passed only so that cut scenes are skipped.
			RunUntil(() => Application.loadedLevelName == (half == 0 ? "Team" : backTo), c => { });
		}
	}

	[Fact]
	public void ALeagueMatchFromTheLeagueScreenPlaysThroughItsCutScenesAndSavesTheirScore()
	{
		StartAtTop();
		Tap("TopMenuListItemLeague");
		FrameRunner.RunFrames(30);
		Assert.Equal("League", Application.loadedLevelName);
		// Seeded after the league screen has loaded, so the match's random draws are fixed; the
		// check that some goal is scored relies on this seed.
		UnityEngine.Random.seed = 1;
		// Apis(from) and Request(from, ...) look only at requests logged after this point.
		int from = Server.Log.Count;

		// the league screen's start button: the opponent's team, the match, the locker room
		Tap("League/startButton");
		int goals = 0, against = 0;
		// Each goal counts once, because RunUntil reports each cut scene only once. The goal's
		// team decides the side.
		Action<CutScene> countGoals = cutScene => { if (cutScene is Goal) { if (cutScene.team == cutScene.playerTeam) goals++; else against++; } };
		// Found once, right after the start tap, and read in both halves.
		var game = (TheGame)UnityEngine.Object.FindObjectOfType(typeof(TheGame));
		for (int half = 0; half < 2; half++)
		{
			RunUntil(LockerRoomReady);
			Assert.Equal("Team", Application.loadedLevelName);
			// Not second half in the first locker room; second half in the one at half time.
			Assert.Equal(half == 1, game.is2ndHalf);
			Tap("Team/Game Start Button");
			// the half's five attacks as cut scenes (and their goals, free kicks...), then the locker room or the end
			RunUntil(() => Application.loadedLevelName != "Team");
			// countGoals also switches on the skipping of cut scenes.
			RunUntil(() => Application.loadedLevelName == (half == 0 ? "Team" : "League"), countGoals);
		}

		Assert.Equal("League", Application.loadedLevelName);
		// the match's result screen, over the league screen until it is closed
		var result = (GameResultScreen)UnityEngine.Object.FindObjectOfType(typeof(GameResultScreen));
		// The result screen's labels must match the goals counted from the cut scenes.
		Assert.Equal(goals.ToString(), result.playerTeamScore.text);
		Assert.Equal(against.ToString(), result.opponentScore.text);
		Assert.Equal(TextDataManager.Change("C_LEAGUE_LABEL_NEXTGAME"), result.closeButton.Text);
		var league = (LeagueManager)UnityEngine.Object.FindObjectOfType(typeof(LeagueManager));
		Assert.True(league.resultScreenIsOpen);
		Tap(Program.PathOf(result.closeButton.transform));
		FrameRunner.RunFrames(10);
		Assert.False(league.resultScreenIsOpen);
		// Exactly these three league requests, in this order: transaction, start, save.
		Assert.Equal(new[] { "begin_league_match_transaction", "start_league_match", "save_league_match" },
			Apis(from).Where(a => a.Contains("league_match")));
		JsonNode save = Request(from, "save_league_match");
		// Guards against a 0-0 draw, where the score checks below would pass with nothing counted.
		Assert.True(goals + against > 0);	// (with this seed)
		Assert.Equal(goals, GameResult.playerTeamScore);
		Assert.Equal(against, GameResult.opposingTeamScore);
		Assert.Equal(goals, (int)save["user_score"]);
		Assert.Equal(against, (int)save["opponent_score"]);
	}

	[Fact]
	public void ACupDeckOverTheCupsCostLimitIsRefusedAtTheStartButtonAndStartsWithinIt()
	{
		ToCupLockerRoom();
		var game = (TheGame)UnityEngine.Object.FindObjectOfType(typeof(TheGame));
		var start = (GameStartButton)UnityEngine.Object.FindObjectOfType(typeof(GameStartButton));
		// Recomputes nowCost from the current deck before it is read.
		start.deckLimit.Update();
		int cost = start.deckLimit.nowCost;	// the rarities of the deck's eleven
		Assert.True(cost > 0);

		CupScheduleData cup = CupScheduleDataManager.Get(1);
		// The cup's limit is changed through reflection and put back in the finally block, so
		// later tests see the value they started with.
		var deckCost = typeof(CupScheduleData).GetField("deck_cost");
		int limit = cup.deck_cost;
		int from = Server.Log.Count;
		try
		{
			// A limit one below the deck's cost must refuse the start.
			deckCost.SetValue(cup, cost - 1);
			Tap("Team/Game Start Button");
			// A refused start leaves isStarting false.
			Assert.False(game.isStarting);
			// a warning says why
			Assert.Contains("[Label \"" + string.Format(TextDataManager.Change("C_DECK_LIMIT_MESSAGE_COST"), cost - 1) + "\"]", Program.Dump());

			// A limit equal to the cost is accepted: only a cost above the limit is refused.
			deckCost.SetValue(cup, cost);
			Tap("Team/Game Start Button");
			Assert.True(game.isStarting);
			// Five frames let the start requests reach the log.
			FrameRunner.RunFrames(5);
			Assert.Equal(new[] { "begin_cup_match_transaction", "start_cup_match" }, Apis(from).Where(a => a.Contains("cup_match")));
		}
		finally { deckCost.SetValue(cup, limit); }
	}

	[Fact]
	public void ANightCupMatchFromTheNightCupsMatchCardIsPlayedSavedAndItsResultShownBackOnTheNightCupScreen()
	{
		StartAtTop();
		Tap("Top/OnClickNightCup");
		Steps.RunUntilScene("NightRepresentationGame");
		FrameRunner.RunFrames(60);
		// my page (the night cup's ranking), then the match card with the opponent
		ToMatchCard("NightRepresentationGame");
		var scene = (NightRepresentationGameScene)UnityEngine.Object.FindObjectOfType(typeof(NightRepresentationGameScene));
		Assert.Equal("Osaka Eleven", scene.LabelOpponentCulbName.Text);
		// Seeded before the match starts, so both halves draw the same random values on every run.
		UnityEngine.Random.seed = 1;
		int from = Server.Log.Count;
		Tap("NightRepresentationGame/panelManager/Panel5/OnClickMatchStart");
		var game = (TheGame)UnityEngine.Object.FindObjectOfType(typeof(TheGame));
		Assert.Equal(TheGame.MatchType.NightRepresentationGame, game.matchType);
		PlayBothHalves("NightRepresentationGame");
		// (the game has no message for start_night_cup_match: the match starts on its transaction, as a friend match does)
		Assert.Equal(new[] { "begin_night_cup_match_transaction", "save_night_cup_match" }, Apis(from).Where(a => a.Contains("night_cup_match")));
		JsonNode save = Request(from, "save_night_cup_match");
		Assert.Equal(GameResult.playerTeamScore, (int)save["user_score"]);
		Assert.Equal(GameResult.opposingTeamScore, (int)save["opponent_score"]);

		// the result over the night cup screen; closed, the screen asks for the night cup's state again
		var result = (GameResultScreen)UnityEngine.Object.FindObjectOfType(typeof(GameResultScreen));
		Assert.Equal("Osaka Eleven", result.opponentName.Text);
		Assert.Equal(GameResult.playerTeamScore.ToString(), result.playerTeamScore.text);
		Assert.Equal(GameResult.opposingTeamScore.ToString(), result.opponentScore.text);
		// From here only the requests made by closing the result are checked.
		from = Server.Log.Count;
		Tap(Program.PathOf(result.closeButton.transform));
		FrameRunner.RunFrames(10);
		// A destroyed Unity object converts to false, so this checks that the result screen is
		// gone.
		Assert.False(result);
		Assert.Equal("get_night_cup_info", Apis(from).First());
		Assert.Equal("NightRepresentationGame", Application.loadedLevelName);
	}

	[Fact]
	public void AFriendMatchStartsFromAFriendsMatchCardWithTheFriendsTeamAndIsPlayedAndSaved()
	{
		StartAtTop();
		GameStateManager.GotoSceneFromMenuBar(GameScene.FriendMatchList);
		// Waits at most 60 frames for the list scene to load.
		for (int i = 0; i < 60 && Application.loadedLevelName != "FriendMatchList"; i++) FrameRunner.Step();
		FrameRunner.RunFrames(10);

		// the match card of the friend list's second entry, Kawasaki Rovers
		const string Second = "FriendMatchList/friendList/itemPrefab(Clone)#2";
		Assert.Contains(Second + "/labelName [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"Kawasaki Rovers\"]", Program.Dump());
		Tap(Second + "/buttonBluePrefab(Clone)");
		FrameRunner.RunFrames(5);
		var card = (FM_CompetitionView)UnityEngine.Object.FindObjectOfType(typeof(FM_CompetitionView));
		Assert.Equal("Kawasaki Rovers", card.opponentNameLabel.Text);
		int from = Server.Log.Count;
		Tap("friendCompetiionViewPrefab(Clone)/startButton");
		// Seeded after the tap but before the locker room loads, so the match itself is fixed.
		UnityEngine.Random.seed = 1;
		RunUntil(LockerRoomReady);
		Assert.Equal("Team", Application.loadedLevelName);
		// Exact list: between the card's start and the locker room only the friend's team and
		// footballers are fetched. The transaction comes later, at kick-off.
		Assert.Equal(new[] { "get_user_team", "get_barcode_footballers" }, Apis(from));
		// The team fetched is the friend's, by that friend's user id.
		Assert.Equal("1002", (string)Request(from, "get_user_team")["user_id"]);
		var game = (TheGame)UnityEngine.Object.FindObjectOfType(typeof(TheGame));
		Assert.Equal(TheGame.MatchType.FriendlyMatch, game.matchType);

		PlayBothHalves("FriendMatchList");
		Assert.Equal("FriendMatchList", Application.loadedLevelName);
		Assert.Equal(new[] { "begin_friend_match_transaction", "save_friend_match" },
			Apis(from).Where(a => a.Contains("friend_match")));
		JsonNode save = Request(from, "save_friend_match");
		Assert.Equal(GameResult.playerTeamScore, (int)save["user_score"]);
		Assert.Equal(GameResult.opposingTeamScore, (int)save["opponent_score"]);
	}

	[Fact]
	public void TheCupScreenShowsTheCupThenTheNextOpponentAndItsStartButtonOpensTheLockerRoom()
	{
		StartAtTop();
		// Taken before the scene change, so the cup screen's loading requests are included.
		int from = Server.Log.Count;
		GameStateManager.GotoSceneFromMenuBar(GameScene.Cup);
		FrameRunner.RunFrames(90);
		Assert.Equal("RepresentationGame", Application.loadedLevelName);
		Assert.Equal(new[] { "get_cup_info", "get_user_team", "get_cup_calculated_flags" }, Apis(from));
		Assert.Contains("[Label \"カップ戦開催中\"]", Program.Dump());

		// my page (rankings, helpers), then the match card with the opponent
		ToMatchCard("RepresentationGame");
		// Skip(3) passes over the three requests made while the screen loaded.
		Assert.Equal(new[] { "get_cup_rank_users", "get_cup_helpers", "get_cup_match_opponent" }, Apis(from).Skip(3));
		string card = Program.Dump();
		Assert.Contains("RepresentationGame/LabelCupName [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"第1回 川崎カップ\"]", card);
		Assert.Contains("RepresentationGame/LabelOpponentCulbName [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"Osaka Eleven\"]", card);

		Tap("RepresentationGame/panelManager/Panel5/OnClickMatchStart");
		RunUntil(LockerRoomReady);
		Assert.Equal("Team", Application.loadedLevelName);
		var game = (TheGame)UnityEngine.Object.FindObjectOfType(typeof(TheGame));
		Assert.Equal(TheGame.MatchType.RepresentationGame, game.matchType);
		Assert.Equal(1, game.cup_schedule_id);
		// The opponent is a user's team, not an NPC one.
		Assert.Equal(OpponentType.UserTeam, GameObject.Find("Opposing Team").GetComponent<Team>().userOrNPC);
	}

	[Fact]
	public void ACupHelpersDetailOpensFromItsLockerRoomEntryAndItsAffiliationShowsTheOwnersClub()
	{
		ToCupLockerRoom();
		FrameRunner.RunFrames(30);
		// the bench's helper (a friend's footballer) shows its friend button: the detail, with the club it is from
		var helper = UnityEngine.Object.FindObjectsOfType(typeof(PlayerListItem)).Cast<PlayerListItem>().Single(i => i.friendButton.activeSelf);
		Tap(Program.PathOf(helper.friendButton.transform));
		var window = (PlayerInformationWindow)UnityEngine.Object.FindObjectOfType(typeof(PlayerInformationWindow));
		Assert.Equal("Kawasaki Rovers", window.affiliationName.Text);
		Tap(Program.PathOf(window.affiliationButton.transform));
		var profile = (FD_UserDetailedInfoView)UnityEngine.Object.FindObjectOfType(typeof(FD_UserDetailedInfoView));
		Assert.Equal("Kawasaki Rovers", profile.nameView.Text);
		Assert.Equal("Lv.6", profile.levelView.Text);
	}

	[Fact]
	public void TheKeepersCoachButtonTakesOffTheCaptainsBandForTheMatchOnlyAndAtHalfTimeGivesItBack()
	{
		StartAtTop();
		Tap("TopMenuListItemLeague");
		FrameRunner.RunFrames(30);
		int from = Server.Log.Count;
		Tap("League/startButton");
		RunUntil(LockerRoomReady);
		FrameRunner.RunFrames(30);
		var game = (TheGame)UnityEngine.Object.FindObjectOfType(typeof(TheGame));
		Team team = ((TeamManager)UnityEngine.Object.FindObjectOfType(typeof(TeamManager))).playerTeam;
		long keeper = team.goalKeeper.GetComponent<Player>().NumberInTheClub;
		long? star = team.starPlayerID;
		// Before any change, the keeper wears the band.
		Assert.Equal(keeper, team.captainPlayerID);
		// before the kick-off: the band comes off the keeper for this match; the club's team keeps its captain
		Tap(TeamTests.KeepersCoachButton);
		Assert.Null(team.captainPlayerID);
		// Only the match's team loses its captain; the club's saved team data keeps the keeper.
		Assert.Equal(keeper, GameStateManager.TeamData.Value.captain_user_footballer_id);

		Tap("Team/Game Start Button");
		RunUntil(() => Application.loadedLevelName != "Team");
		// Runs to the locker room at half time, skipping the first half's cut scenes.
		RunUntil(LockerRoomReady, c => { });
		FrameRunner.RunFrames(30);
		Assert.True(game.is2ndHalf);
		// At half time no captain's band is shown.
		Assert.Null(GameObject.Find("OwnCaptainBand"));
		// at half time the button hands out the band alone: back on the keeper, the star as it was
		Tap(TeamTests.KeepersCoachButton);
		Assert.Equal(keeper, team.captainPlayerID);
		Assert.Equal(star, team.starPlayerID);
		// The band is put back under the keeper's own object.
		Assert.Equal("石田/OwnCaptainBand", Program.PathOf(GameObject.Find("OwnCaptainBand").transform));
		// Neither change is ever sent to be saved.
		Assert.DoesNotContain("save_user_team", Apis(from));
	}

	[Fact]
	public void ASportsDrinkFromTheCupScreensItemButtonRestoresTheSpentMatchPointsAndTheMatchStarts()
	{
		// the seed's club whose match points are spent, with two sports drinks
		StartAtTopAsOsakaEleven();
		Tap("Top/buttonGotoCup");
		FrameRunner.RunFrames(90);
		ToMatchCard("RepresentationGame");
		var cup = (RepresentationGameScene)UnityEngine.Object.FindObjectOfType(typeof(RepresentationGameScene));
		// Zero match points, so the can't-play label is shown.
		Assert.Equal("0000", cup.labelCurrentGameCost.Text);
		Assert.True(cup.labelCantPlayMatch.gameObject.activeInHierarchy);
		Tap("RepresentationGame/panelManager/Panel5/OnClickMatchStart");
		Steps.TapDialog(TextDataManager.Change("C_COST_MESSAGE_LACK_MATCH_POINT"), "buttonOkRed");

		// the item button: the inventory at the sports drink, used; its "to the match" button back to the cup
		Tap("RepresentationGame/ItemButton");
		Steps.TapDialog(TextDataManager.Change("C_CUP_MESSAGE_CONFIRM_USE_ITEM"), "buttonYes");
		Steps.RunUntilScene("Item");
		FrameRunner.RunFrames(10);
		var detail = (ItemTabPanelChildItemDetail)UnityEngine.Object.FindObjectOfType(typeof(ItemTabPanelChildItemDetail));
		Assert.Equal("スポーツドリンク", detail.mItemName.Text);
		int from = Server.Log.Count;
		Steps.TapCalling(detail, "onCLickOk");
		// The first request after the drink's OK is its use_item.
		Assert.StartsWith("use_item {\"item_id\":121}", Server.Log[from]);
		Steps.TapDialog("Item Used Ok スポーツドリンク");
		// The drink restores the match points to five.
		Assert.Equal(5, GameStateManager.UserData.Value.match_point);
		Tap("Item/mItemTabPanelItem/mItemTabPanelChildActivator/mItemTabPanelChildItemResult/mButtonPlay");
		Steps.RunUntilScene("RepresentationGame");
		FrameRunner.RunFrames(60);
		ToMatchCard("RepresentationGame");
		// Found again: the cup scene has been reloaded, so the earlier reference belongs to the
		// unloaded scene.
		cup = (RepresentationGameScene)UnityEngine.Object.FindObjectOfType(typeof(RepresentationGameScene));
		Assert.Equal("0005", cup.labelCurrentGameCost.Text);

		from = Server.Log.Count;
		Tap("RepresentationGame/panelManager/Panel5/OnClickMatchStart");
		RunUntil(LockerRoomReady);
		Tap("Team/Game Start Button");
		FrameRunner.RunFrames(5);
		Assert.Equal(new[] { "begin_cup_match_transaction", "start_cup_match" }, Apis(from).Where(a => a.Contains("cup_match")));
	}
}
