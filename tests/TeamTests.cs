/*
 * Drives the Team scene and the screens around it (the player list, the cup's friend and dispatch
 * choice, self training and the locker room) by taps, drags and frame steps. The tests check what
 * the scene dump shows, the fields of TeamManager and Team, and the requests taken from Server.Log
 * after a mark. OpenTeam is the shared way in: it opens the scene from the menu bar or through a
 * given tap, then steps frames until a TeamManager exists and its loading screen is gone. Tests
 * that open Team for the first time tap Ok on the first-visit help before anything else. Saves are
 * checked on the request body that Request parses for one api.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>The Team scene outside a match (line-up and formation), reached from the menu bar, and the player list.</summary>
public class TeamTests : GameTest
{
	/// <summary>
	/// The manager is looked up again on every read, so it is null until the Team scene has loaded
	/// and OpenTeam's loop can poll it.
	/// </summary>
	static TeamManager Manager { get { return (TeamManager)UnityEngine.Object.FindObjectOfType(typeof(TeamManager)); } }

	/// <summary>The Team scene from the menu bar (or as the given tap opens it), its team loaded (its loading screen gone).</summary>
	static TeamManager OpenTeam(string tap = null)
	{
		// With no tap given, the scene is reached from the menu bar; otherwise the tapped path,
		// such as the cup screen's sign-up button, opens it.
		if (tap == null) GameStateManager.GotoSceneFromMenuBar(GameScene.Team);
		else Tap(tap);
		// Stepping stops once a manager exists and its loadingScreen field is null, or after 1000
		// steps, so a scene that never finishes loading fails the assertions below instead of
		// hanging the test.
		for (int i = 0; i < 1000 && !(Manager != null && Manager.loadingScreen == null); i++) FrameRunner.Step();
		FrameRunner.RunFrames(5);
		Assert.Equal("Team", Application.loadedLevelName);
		Assert.True(Manager.loadingScreen == null);
		return Manager;
	}

	/// <summary>
	/// The OK button of whichever dialog is open, used to dismiss the first-visit help and the save
	/// confirmation.
	/// </summary>
	const string Ok = "DialogManager(Clone)/prefabDialog(Clone)/buttonOk/prefab(Clone)";
	/// <summary>The coach button of the line-up list's first footballer: the keeper.</summary>
	internal const string KeepersCoachButton = "Team/startingLinups/list/listItem(Clone)/OnClickCoachSystemButton";

	[Fact]
	public void AFormationPickedInTheTeamSceneIsSavedOnReturnAndTheGameGoesBack()
	{
		StartAtTop();
		TeamManager manager = OpenTeam();
		Assert.Contains("[Label \"中村\"]", Program.Dump());
		// the first visit's help, once
		Assert.Contains(TextDataManager.Change("C_TUTORIAL_TEAM_MESSAGE_FIRST_HELP"), Program.Dump());
		int from = Server.Log.Count;
		// Dismissing the first-visit help must send save_user and nothing else.
		Tap(Ok);
		FrameRunner.RunFrames(5);
		Assert.Equal(new[] { "save_user" }, Apis(from));
		Tap("Team/OnClickFormationTab");
		// the formation list: the one in use (4-4-2) changes nothing, the second entry (4-3-3) is taken
		const string Formations = "Team/formaitionList/list/listItem(Clone)";
		Assert.Contains(Formations + "#2/label [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"4-3-3\"]", Program.Dump());
		// Tapping the formation already in use keeps 4-4-2 and leaves isUpdated false, so
		// returning would have nothing new to save.
		Tap(Formations + "#1/button");
		Assert.Equal("4-4-2", FormationDataManager.Get(manager.playerTeam.SelectedFormationID).name);
		Assert.False(manager.isUpdated);
		Tap(Formations + "#2/button");
		FrameRunner.RunFrames(2);
		// The id is kept so the saved request can be compared with it after the scene is left.
		int after = manager.playerTeam.SelectedFormationID;
		Assert.Equal("4-3-3", FormationDataManager.Get(after).name);
		Assert.True(manager.isUpdated);

		from = Server.Log.Count;
		Tap("Team/Return Button");
		FrameRunner.RunFrames(10);
		// Request parses the body of the save_user_team request sent after the mark.
		JsonNode sent = Request(from, "save_user_team");
		Assert.Equal(after, (int)sent["formation_id"]);
		Assert.Contains(TextDataManager.Change("C_TEAM_MESSAGE_CONFIRM_SAVED"), Program.Dump());
		Tap(Ok);
		FrameRunner.RunFrames(30);
		// Only after the saved message is confirmed does the game return to Top, which is why the
		// OK tap and thirty frames come before this check.
		Assert.Equal("Top", Application.loadedLevelName);
	}

	[Fact]
	public void AFootballerOfThePlayerListIsSoldAfterAConfirmationAndTheTeamIsReadAgain()
	{
		StartAtTop();
		int from = Server.Log.Count;
		GameStateManager.GotoSceneFromMenuBar(GameScene.PlayerList);
		FrameRunner.RunFrames(60);
		Assert.Equal("PlayerList", Application.loadedLevelName);
		// Opening the player list sends only get_gifts.
		Assert.Equal(new[] { "get_gifts" }, Apis(from));
		// the first footballer of the list, its sale window, its price asked to be confirmed
		Assert.Contains("PlayerList/playerList/itemPrefab(Clone)#1/nameLabel [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"井上\"]", Program.Dump());
		Tap("PlayerList/playerList/itemPrefab(Clone)/OnClickSaleButton");
		FrameRunner.RunFrames(5);
		Assert.Contains("saleViewPrefab(Clone)/theName [PlayerNameLabel] [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"井上\"]", Program.Dump());
		// Single fails unless exactly one owned footballer has this name, so the price and id read
		// from it belong to the one being sold.
		OwnedFootballerData sold = GameStateManager.OwnedFootballerData.Value.Values.Single(f => f.commonData.name == "井上");
		Tap("saleViewPrefab(Clone)/saleButton/OnClickSaleButton");
		FrameRunner.RunFrames(5);
		// The confirmation text is the game's own format filled with the sell price and the name,
		// so it follows the seed data's price.
		Assert.Contains(string.Format(TextDataManager.Change("C_PLAYERLIST_MESSAGE_CONFIRM_SELL_WITH_NAME"), sold.pcData.sell_price, "井上"), Program.Dump());
		from = Server.Log.Count;
		Tap("DialogManager(Clone)/prefabDialog(Clone)/buttonYes/prefab(Clone)");
		FrameRunner.RunFrames(10);

		Assert.Equal(new[] { "sell_item", "get_user_team" }, Apis(from));
		// Server.Log[from] is the first entry after the mark, so sell_item must come before the
		// team is read again.
		Assert.StartsWith("sell_item {\"target_type\":\"pc_footballer\",\"target_id\":" + sold.footballer_id + "}", Server.Log[from]);
		Assert.Contains(TextDataManager.Change("C_PLAYERLIST_MESSAGE_SUCESS_SELL"), Program.Dump());
	}

	[Fact]
	public void TheCupDeckIsRegisteredFromTheTeamSceneOpenedByTheCupScreen()
	{
		StartAtTop();
		GameStateManager.GotoSceneFromMenuBar(GameScene.Cup);
		FrameRunner.RunFrames(90);
		TeamManager manager = OpenTeam("RepresentationGame/TeamSignUpButton");
		// Opened from the cup screen, the manager is in sign-up mode.
		Assert.True(manager.teamSignUp);
		// In sign-up mode the scout button's label shows the cup deck sign-up text.
		Assert.Equal(TextDataManager.Change("C_CUP_DECK_SIGN_UP"), ((ScoutButton)UnityEngine.Object.FindObjectOfType(typeof(ScoutButton))).ScountButtonLabel.Text);

		int from = Server.Log.Count;
		Tap("Team/ScoutButton");
		FrameRunner.RunFrames(10);
		JsonNode sent = Request(from, "save_user_team");
		// The cup number is sent as a string and must be the one of cup schedule 1.
		Assert.Equal(CupScheduleDataManager.Get(1).cup_number.ToString(), (string)sent["cup_number"]);
		Assert.True(GameStateManager.IsCupDeckSignUp());
	}
	/// <summary>The names on the reserve list, in its order.</summary>
	static string[] Reserves()
	{
		// Multiline lets ^ and $ match each line of the dump; the index is optional because the
		// first list item carries no "#n"; group 2 is the label text, so a line ending in [Label
		// "石田"] yields 石田.
		return System.Text.RegularExpressions.Regex.Matches(Program.Dump(), "^Team/reserveMemberList/list/listItem\\(Clone\\)(#\\d+)?/nameLabel .*\\[Label \"(.+)\"\\]$",
			System.Text.RegularExpressions.RegexOptions.Multiline).Select(m => m.Groups[2].Value).ToArray();
	}

	[Fact]
	public void TheReserveListIsPagedSortedAndFilteredByItsHeadingsButtons()
	{
		// the seed's club with twenty-one reserves, twenty a page
		StartAtTopAsOsakaEleven();
		OpenTeam();
		Tap("Team/OnClickReserveMemberTab");
		FrameRunner.RunFrames(30);
		// Twenty-one reserves at twenty a page leave twenty on the first page.
		Assert.Equal(20, Reserves().Length);
		const string Heading = "Team/reserveMemberList/list/reserveLabel(Clone)/";
		// Next is tapped twice to show that the last page stays put, Prev returns to the first
		// page, and sort and filter then act on that page.
		foreach (string button in new[] { "NextReservePage", "NextReservePage", "PrevReservePage", "SortReserveMemberList", "FilterReserveMemberList" })
		{
			Tap(Heading + button);
			FrameRunner.RunFrames(30);
			// The check runs after each Next tap, so the second tap must leave the one-name second
			// page unchanged.
			if (button == "NextReservePage") Assert.Equal(new[] { "石田" }, Reserves());	// the second page, the last: it stays
		}
		// back on the first page, the rarest last, then the forwards only
		Assert.Equal(new[] { "吉田", "松本", "小林", "加藤" }, Reserves());
	}

	[Fact]
	public void AClubWithNoDeckForTheRunningCupIsToldItIsNotSignedUp()
	{
		// This seed's club first sees a legend over Top, so the long wait and the DestroyObj tap
		// clear it before the menu is used.
		StartAtTop("seed-user-1004");	// its legend appears over Top first
		FrameRunner.RunFrames(300);
		Tap("m_appearanceLegendPrefab(Clone)/DestroyObj");
		Tap("TopMenuListItemRepresentationGame");
		FrameRunner.RunFrames(90);
		// A club with no deck for the running cup gets the not-signed-up button instead of the
		// sign-up one.
		Assert.Null(GameObject.Find("RepresentationGame/TeamSignUpButton"));
		Tap("RepresentationGame/TeamNotSignUpButton");
		Steps.TapDialog(TextDataManager.Change("C_CUP_RAGISTRATION_UP_POP_UP_MESSAGE"));
		Assert.False(GameStateManager.IsCupDeckSignUp());
	}
	[Fact]
	public void TheCupScreensHelperFriendAndTheClubsDispatchedFootballerAreChosenAndSaved()
	{
		StartAtTop();
		Tap("TopMenuListItemRepresentationGame");
		FrameRunner.RunFrames(90);
		// the friends whose footballers help in cup matches: Kawasaki Rovers chosen, its helper shown, the choice saved
		Tap("RepresentationGame/ClickFriendSelectTab");
		Steps.RunUntilScene("RepresentationFriendSelect");
		FrameRunner.RunFrames(30);
		var friend = (CupFriendPanel)UnityEngine.Object.FindObjectOfType(typeof(CupFriendPanel));
		Assert.Equal("Kawasaki Rovers", friend.labelName.Text);
		// Program.PathOf turns the friend panel's second button into a path that Tap can use.
		Tap(Program.PathOf(friend.button2.transform));
		// One mark covers both the helper fetch after the decide button and the setting saved
		// after the two dialogs.
		int from = Server.Log.Count;
		Tap("RepresentationFriendSelect/FriendSelectDeciButton");
		FrameRunner.RunFrames(10);
		Assert.Equal("1002", (string)Request(from, "get_user_cup_helper_footballer")["user_id"]);
		Assert.Equal("小林", ((CupFriendPlayerPanel)UnityEngine.Object.FindObjectOfType(typeof(CupFriendPlayerPanel))).labelPlayerName.Text);
		Tap("RepresentationFriendSelect/RentalDeciButton");
		Steps.TapDialog(TextDataManager.Change("C_CUP_FRIEND_SELECT_FOOTBALLER_CONFIRM_POPUP"), "buttonYes");
		Steps.TapDialog(TextDataManager.Change("C_CUP_FRIEND_SELECT_SAVE_POPUP"));
		JsonNode setting = Request(from, "save_user_cup_helper_setting");
		// The saved setting has manual mode on, the chosen friend in the first helper slot and 0
		// in the second.
		Assert.Equal(new[] { 1, 1002, 0 }, new[] { (int)setting["manual_mode"], (int)setting["cup_helper_user_id_1"], (int)setting["cup_helper_user_id_2"] });

		// back at the cup screen, the club's own footballer sent to help its friends: 小林 until 井上 is chosen
		RepresentationFriendSelectScene EnterDispatch()
		{
			// Each call leaves the friend select screen for the cup screen and comes back through
			// the dispatch tab, so the title is read from a freshly opened screen.
			Tap("RepresentationFriendSelect/ClickTopTab");
			Steps.RunUntilScene("RepresentationGame");
			FrameRunner.RunFrames(30);
			Tap("RepresentationGame/ClickDispatchTab");
			Steps.RunUntilScene("RepresentationFriendSelect");
			FrameRunner.RunFrames(30);
			return (RepresentationFriendSelectScene)UnityEngine.Object.FindObjectOfType(typeof(RepresentationFriendSelectScene));
		}
		var scene = EnterDispatch();
		Assert.Equal(string.Format(TextDataManager.Change("C_CUP_DISPATCH_SELECT_FOOTBALLER"), "小林"), scene.dispatchTitleLabel.Text);
		CupPlayerListPanel chosen = scene.playerList.GetComponentsInChildren<CupPlayerListPanel>().First();
		Assert.Equal("井上", chosen.nameLabel.Text);
		Steps.TapCalling(chosen, "onClickSelect");
		from = Server.Log.Count;
		Tap("RepresentationFriendSelect/DispatchDeciButton");
		Steps.TapDialog(string.Format(TextDataManager.Change("C_CUP_DISPATCH_SELECT_POPUP"), "井上"), "buttonYes");
		Steps.TapDialog(TextDataManager.Change("C_CUP_DISPATCH_SAVE_POPUP"));
		// The request must name the id of the footballer picked from the list.
		Assert.Equal(chosen.data.id, (long)Request(from, "save_user_cup_helper_footballer")["cup_helper_user_footballer_id"]);
		// Entering again shows the saved choice, proving it was stored and not just kept on
		// screen.
		Assert.Equal(string.Format(TextDataManager.Change("C_CUP_DISPATCH_SELECT_FOOTBALLER"), "井上"), EnterDispatch().dispatchTitleLabel.Text);	// read back
	}
	[Fact]
	public void AFootballersBonusPointsAreSpentInItsStatusSetupFromItsDetailWindowAndSavedOrCancelled()
	{
		StartAtTop();
		EnterSelfTraining();
		// a footballer of the eleven with two bonus points: its detail window shows each parameter (kick 23, heading 24)
		OwnedFootballerData player = GameStateManager.OwnedFootballerData.Value.Values.Single(f => f.commonData.name == "中村");
		Assert.Equal(2, player.bonus_point);
		// The second line-up item's info button opens the detail window for 中村.
		Tap("SelfTraining/startingMemberList/list/listItem(Clone)#2/infoButtonB");
		var window = (PlayerInformationWindow)UnityEngine.Object.FindObjectOfType(typeof(PlayerInformationWindow));
		Assert.Equal(new[] { "中村", "23", "24" }, new Component[] { window.theName, window.FieldPlayerParameters[0], window.FieldPlayerParameters[2] }.Select(l => l.GetComponent<Label>().Text));
		const string Setup = "playerStatussSetupPrefab(Clone)";
		// points given and cancelled: the setup closes, nothing is sent
		int from = Server.Log.Count;
		Tap("allocateButton");
		Tap(Setup + "/OnButtonClickSpeedUp");
		Tap(Setup + "/OnButtonClickPlayerStatusSetupCancel");
		// Cancelling removes the setup object but leaves the detail window open.
		Assert.Null(GameObject.Find(Setup));
		Assert.True(window.gameObject.activeInHierarchy);
		Assert.DoesNotContain("assign_bonus_points", Apis(from));

		// given again: no more than the two points, sent on OK, and the setup closes
		Tap("allocateButton");
		// Three kick taps are made with two points, so the request below can show that the third
		// was refused.
		for (int i = 0; i < 3; i++) Tap(Setup + "/OnButtonClickKickUp");	// the third: no point left
		Tap(Setup + "/OnButtonClickPlayerStatusSetupOk");
		FrameRunner.RunFrames(10);
		JsonNode sent = Request(from, "assign_bonus_points");
		Assert.Equal(player.id, (long)sent["user_footballer_id"]);
		Assert.Equal(2, (int)sent["kick"]);
		// The speed point given before the cancel is not carried over: speed is sent as 0.
		Assert.Equal(0, (int)sent["speed"]);
		Assert.Null(GameObject.Find(Setup));
	}
	[Fact]
	public void TheHelpButtonGivesTheTeamHelpAgainOnRequest()
	{
		StartAtTop();
		OpenTeam();
		string help = TextDataManager.Change("C_TUTORIAL_TEAM_MESSAGE_FIRST_HELP");
		// This first help dialog is the one whose dismissal saves it as seen.
		Steps.TapDialog(help);	// the first visit's, which is saved as seen
		int from = Server.Log.Count;
		Tap("Team/scoreBoard/helpButton");
		Steps.TapDialog(help);
		// Opening the help again from its button must not save the seen state a second time.
		Assert.DoesNotContain("save_user", Apis(from));
	}
	[Fact]
	public void ASubstituteMadeASuperSubByItsCoachButtonIsKeptForTheNextMatch()
	{
		StartAtTop();
		TeamManager manager = OpenTeam();
		Tap(Ok);
		FrameRunner.RunFrames(5);
		// the line-up list's twelfth entry, the first substitute (吉田), and its coach button
		const string Sub = "Team/startingLinups/list/listItem(Clone)#12";
		// NumberInTheClub serves as the footballer's id for the Team's lookups and for the stored
		// preference.
		long sub = Program.Find(Sub).GetComponent<PlayerListItem>().NumberInTheClub;
		Assert.Contains(Sub + "/nameLabel [PlayerNameLabel] [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"吉田\"]", Program.Dump());
		Assert.True(manager.playerTeam.IsSubFootballer(sub));
		Tap(Sub + "/OnClickCoachSystemButton");
		Assert.True(manager.playerTeam.isSuperSubList(sub));
		// The super sub is kept in PlayerPrefs under SUPERSUBPLAYER_0 as the id's text, which is
		// how it outlasts this scene.
		Assert.Equal(sub.ToString(), PlayerPrefs.GetString("SUPERSUBPLAYER_0"));
		Tap(Sub + "/OnClickCoachSystemButton");
		Assert.False(manager.playerTeam.isSuperSubList(sub));
		// A second tap on the same coach button turns the choice off and stores an empty string.
		Assert.Equal("", PlayerPrefs.GetString("SUPERSUBPLAYER_0"));
	}

	[Fact]
	public void TheKeepersCoachButtonTakesOffItsCaptainsBandAndTheTeamIsSavedWithoutACaptain()
	{
		StartAtTop();
		Team team = OpenTeam().playerTeam;
		Tap(Ok);
		FrameRunner.RunFrames(5);
		// the seed's captain is the keeper, the band on its arm
		long keeper = team.goalKeeper.GetComponent<Player>().NumberInTheClub;
		// The star player is captured so the save can be shown to keep it while the captain is
		// removed.
		long? star = team.starPlayerID;
		Assert.Equal(keeper, team.captainPlayerID);
		// The band object hangs under the keeper's object, which is named after the footballer.
		Assert.Equal("石田/OwnCaptainBand", Program.PathOf(GameObject.Find("OwnCaptainBand").transform));
		Tap(KeepersCoachButton);
		Assert.Null(team.captainPlayerID);
		Assert.Null(GameObject.Find("OwnCaptainBand"));

		int from = Server.Log.Count;
		Tap("Team/Return Button");
		FrameRunner.RunFrames(10);
		JsonNode sent = Request(from, "save_user_team");
		// The JsonNode indexer returns null for a missing key, so this passes when the captain
		// field is left out of the request.
		Assert.Null(sent["captain_user_footballer_id"]);	// left out
		Assert.Equal(star, (long)sent["star_player_user_footballer_id"]);

		// the next launch reads the team back without a captain
		Restart();
		Application.LoadLevel("Initial");
		FrameRunner.RunFrames(30);
		Tap("Login/buttonStart");
		FrameRunner.RunFrames(120);
		Assert.Equal("Top", Application.loadedLevelName);
		Assert.Null(GameStateManager.TeamData.Value.captain_user_footballer_id);
	}

	[Fact]
	public void AStartingFootballerDraggedOntoASubstituteSwapsWithItAfterAConfirmationAndIsSaved()
	{
		StartAtTop();
		TeamManager manager = OpenTeam();
		Tap(Ok);
		FrameRunner.RunFrames(60);
		// the tenth of the eleven, dragged onto the first of the bench
		Team team = manager.playerTeam;
		// Starters and substitutes are read by position: the tenth field player and the first of
		// the bench.
		GameObject starter = team.fieldPlayers[9], sub = team.subPlayers[0];
		long starterId = starter.GetComponent<Player>().NumberInTheClub, subId = sub.GetComponent<Player>().NumberInTheClub;
		// A drag is made of press, move and release gestures, each answered with an "ok" line
		// naming what it touched.
		Assert.StartsWith("ok press " + starter.name, Program.Gesture("press", starter.name));
		Assert.StartsWith("ok move " + sub.name, Program.Gesture("move", sub.name));
		Assert.StartsWith("ok release", Program.Gesture("release", ""));
		Tap("memberChangeWindowPrefab(Clone)/OnClickOKButton");
		FrameRunner.RunFrames(10);
		// After OK the substitute's object takes the starter's slot in fieldPlayers.
		Assert.Same(sub, team.fieldPlayers[9]);

		int from = Server.Log.Count;
		Tap("Team/Return Button");
		FrameRunner.RunFrames(10);
		JsonNode sent = Request(from, "save_user_team");
		// The save's slot keys follow the positions: the tenth field slot now holds the substitute
		// and the first bench slot the starter.
		Assert.Equal(subId, (long)sent["user_footballer_id10"]);
		Assert.Equal(starterId, (long)sent["user_footballer_id_bench1"]);
	}

	[Fact]
	public void AfterTheOpponentIsScoutedADragInTheLockerRoomSwapsOwnFootballersOnly()
	{
		StartAtTop();
		Tap("TopMenuListItemLeague");
		FrameRunner.RunFrames(30);
		Tap("League/startButton");
		MatchTests.RunUntil(MatchTests.LockerRoomReady);
		FrameRunner.RunFrames(60);	// the eleven walked to their places
		// the opponent scouted and hidden again, then 加藤 of the eleven dragged onto 吉田 of the bench
		Tap("Team/ScoutButton");
		FrameRunner.RunFrames(30);
		Tap("Team/ScoutButton");
		FrameRunner.RunFrames(30);
		Team team = Manager.playerTeam;
		// Footballer objects are named after the footballers, so GameObject.Find can reach them by
		// name.
		GameObject kato = GameObject.Find("加藤"), yoshida = GameObject.Find("吉田");
		Assert.StartsWith("ok press 加藤", Program.Gesture("press", "加藤"));
		Assert.StartsWith("ok move 吉田", Program.Gesture("move", "吉田"));
		Assert.StartsWith("ok release", Program.Gesture("release", ""));
		string window = Program.Dump();
		Assert.Contains("memberChangeWindowPrefab(Clone)/name_A [PlayerNameLabel] [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"吉田\"]", window);
		Assert.Contains("memberChangeWindowPrefab(Clone)/name_B [PlayerNameLabel] [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"加藤\"]", window);
		Tap("memberChangeWindowPrefab(Clone)/OnClickOKButton");
		FrameRunner.RunFrames(10);
		Assert.Contains(yoshida, team.fieldPlayers);
		Assert.Contains(kato, team.subPlayers);
		// Each remaining substitute still belongs to the club's own team, so the swap did not
		// bring in an opponent's footballer.
		Assert.All(team.subPlayers.Where(p => p != null), p => Assert.Same(team, p.GetComponent<Player>().hisTeam));
	}
}
