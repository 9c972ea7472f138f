/*
 * Plays the new-club tutorial and the tutorial 2 mission board, answering each tutorial dialog
 * after checking its text. The first test runs from the policy agreement through the gacha, the
 * training, a training match with one substitution and on to club creation. It then reads the
 * tutorial steps saved to the server. The second test logs in as a seeded user and opens the
 * mission board through to a mission's screen.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>The beginner tutorial of a new club and the missions of tutorial 2.</summary>
public class TutorialTests : GameTest
{

	const string DialogOk = "DialogManager(Clone)/prefabDialog(Clone)/buttonOk/prefab(Clone)";

	/// <summary>
	/// The empty string when no dialog line is in the dump, so a missing dialog fails Next's check.
	/// </summary>
	static string Message { get { return Program.Dump().Split('\n').FirstOrDefault(l => l.StartsWith("DialogManager(Clone)/prefabDialog(Clone)/listMessage")) ?? ""; } }

	/// <summary>The tutorial's dialog saying text, answered with OK.</summary>
	static void Next(string text)
	{
		// The wait lets the dialog appear before its text is read; the wait after OK lets it
		// close.
		FrameRunner.RunFrames(10);
		Assert.Contains(text, Message);
		Tap(DialogOk);
		FrameRunner.RunFrames(10);
	}

	[Fact]
	public void ANewClubIsLedThroughTheGachaTheTrainingAndItsMatchToCreatingTheClub()
	{
		StartGame();
		Tap("Login/loginUserPolicyWindow/OnButtonClickAgreement");
		FrameRunner.RunFrames(120);
		Assert.Equal("Top", Application.loadedLevelName);
		int from = Server.Log.Count;
		Next("Tutorial Start Tutorial");
		Next("Tutorial Selectmenu Gacha");
		Assert.Contains("prefabPushIcon(Clone)", Program.Dump());	// the gacha's entry is pointed at
		Tap("TopMenuListItemGacha");
		Steps.RunUntilScene("Gacha");
		// the premium gacha's first draw, free
		Next("Tutorial Pushbutton Premiumgacha");
		Tap("Gacha/mCategoryItems[4]/mBanner(Clone)");
		Next("Tutorial Pushbutton Gacha");
		Tap("Gacha/Button_Start");
		FrameRunner.RunFrames(30);
		// The play_gacha request must be a free draw from gacha group 3 without a ticket.
		Assert.Contains("\"gacha_group_id\":3,\"is_my_ticket\":0,\"cost\":0", Request(from, "play_gacha").ToJsonString());
		Tap("Gacha/mGachaponPanel/mPlayerGetScenePrefab(Clone)/skipButton");
		Tap("Gacha/mGachaponPanel/mPlayerGetScenePrefab(Clone)/screenButton");
		Next("Tutorial End Gacha");
		// the team training, twice to its target, then its match
		Next("Tutorial Selectmenu Training");
		Tap("TopMenuListItemTraining");
		Steps.RunUntilScene("Training");
		// Seeded before the two trainings so that two taps reach the target.
		UnityEngine.Random.seed = 1;
		Next("Tutorial Help Training1");
		Tap("Training/StartTrainingButton");
		Next("Tutorial Help Training2");
		Tap("Training/StartTrainingButton");
		Next("Tutorial Pushbutton Trainingmatch");
		Tap("Training/StartGameButton");
		MatchTests.RunUntil(MatchTests.LockerRoomReady);
		FrameRunner.RunFrames(60);
		// in the locker room the second of the bench is brought on
		Next("Tutorial Change Benchmenber");
		Team team = ((TeamManager)Object.FindObjectOfType(typeof(TeamManager))).playerTeam;
		// Drags the second bench player onto the sixth field player.
		Assert.StartsWith("ok press", Program.Gesture("press", team.subPlayers[1].name));
		Assert.StartsWith("ok move", Program.Gesture("move", team.fieldPlayers[5].name));
		Assert.StartsWith("ok release", Program.Gesture("release", ""));
		FrameRunner.RunFrames(10);
		Tap("memberChangeWindowPrefab(Clone)/OnClickOKButton");
		Next("Tutorial End Memberchange");
		for (int half = 0; half < 2; half++)
		{
			MatchTests.RunUntil(MatchTests.LockerRoomReady);
			// The halftime dialog appears only before the second half starts.
			if (half == 1) Next("Tutorial Match Halftime");
			Tap("Team/Game Start Button");
			MatchTests.RunUntil(() => Application.loadedLevelName != "Team");
			MatchTests.RunUntil(() => Application.loadedLevelName == (half == 0 ? "Team" : "Training"), c => { });
		}
		FrameRunner.RunFrames(60);
		Next("Tutorial Mastered Formation");
		// the barcode's part is skipped (SKIP_BARCODE_TUTORIAL), on to creating the club
		Next("Tutorial End Training");
		Next("Tutorial End Tutorial");
		Next("Tutorial Next Createclub");
		Steps.RunUntilScene("CreateClub");
		Assert.Contains("save_training_match", Apis(from));
		// Each save_user body starts after the ten characters of "save_user " and ends before " ->
		// ".
		var saved = Server.Log.Skip(from).Where(l => l.StartsWith("save_user ")).Select(l => (int)JsonNode.Parse(l.Substring(10, l.IndexOf(" -> ") - 10))["tutorial"]);
		// Distinct keeps the first occurrence in order, so the saved steps must rise in this order
		// with repeats collapsed.
		Assert.Equal(new[] { 1000, 3000, 3100, 3110, 3120, 3500, 3600, 3700, 8000 }, saved.Distinct());
	}

	[Fact]
	public void TheMissionBoardOpensAfterLoginAndLeadsToAMissionsScreen()
	{
		// the seed's club whose owner has not started the missions
		PlayerPrefs.SetString("UIID", "seed-user-1002");
		StartGame();
		Steps.CloseCampaignNotice();
		FrameRunner.RunFrames(60);
		Assert.NotNull(GameObject.Find("Tutorial2Manager(Clone)/objectsStart"));

		int from = Server.Log.Count;
		Tap("Tutorial2Manager(Clone)/OnClickScreenButton");
		FrameRunner.RunFrames(60);
		// The first save_user after the tap must record mission progress 1.
		Assert.Contains("\"tutorial2\":{\"progress\":1,", Server.Log.Skip(from).First(l => l.StartsWith("save_user ")));
		Assert.Null(GameObject.Find("Tutorial2Manager(Clone)/objectsStart"));

		Tap("Tutorial2Manager(Clone)/OnClick_Panel4");
		FrameRunner.RunFrames(30);
		// Tapping the fourth panel fills the details with mission 4's name, info and first reward.
		Assert.Contains("[Label \"課題4\"]", Shown("Tutorial2Manager(Clone)/labelMissionName"));
		Assert.Contains("[Label \"課題4をクリアしよう\"]", Shown("Tutorial2Manager(Clone)/labelMissionInfo"));
		Assert.Contains("[Label \"報酬4\"]", Shown("Tutorial2Manager(Clone)/labelAwardName1"));
		Tap("Tutorial2Manager(Clone)/buttonChallenge");
		FrameRunner.RunFrames(60);
		Assert.Equal("SelfTraining", Application.loadedLevelName);
	}
}
