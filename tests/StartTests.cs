/*
 * Plays the game's start the way a player would: a user id seeded in PlayerPrefs or none, frames
 * run and login buttons tapped. It then checks the scene reached, the dumped screen and the server
 * calls logged after a recorded log position. StartGame and StartAtTop from GameTest bring the
 * game to Login or to Top. A forced result code on the server gives the maintenance case and a
 * seeded user the black-listed one, and a forced code is set back in finally.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start, driven as the Player drives it: frames and taps.</summary>
public class StartTests : GameTest
{
	[Fact]
	public void AnExistingUserLogsInAndArrivesAtTopWithTheClubFromTheServer()
	{
		int from = Server.Log.Count;
		StartAtTop();
		string screen = Program.Dump();
		Assert.Contains("Top/clubNameView [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"Barcode FC\"]", screen);
		Assert.Contains("[Label \"Lv.5\"]", screen);
		Assert.Contains("moneyValue [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"100\"]", screen);
		string[] apis = Apis(from);
		// get_application_status comes twice before the master data and login calls. Only get_
		// calls and login are kept and the first seven compared, so other calls mixed in among
		// them do not break the order check.
		Assert.Equal(new[] { "get_application_status", "get_application_status", "get_master_versions", "get_masters", "login", "get_user", "get_user_team" },
			apis.Where(a => a.StartsWith("get_") || a == "login").Take(7));
	}

	[Fact]
	public void ANewUserReadsAndAgreesToTheTermsAndGetsAProvisionalClub()
	{
		int from = Server.Log.Count;
		StartGame();
		Assert.Equal("Login", Application.loadedLevelName);
		// The terms text is absent until the policy button is tapped, then shown as list items.
		// Closing it and agreeing runs the new-user path, which calls create_dummy_user and
		// reaches Top within 90 frames.
		Assert.DoesNotContain("第1条", Program.Dump());
		Tap("Login/loginUserPolicyWindow/OnButtonClickUserPolicy");
		Assert.Contains("UserPolicyListItem(Clone)#1/text [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"第1条 ", Program.Dump());
		Tap("Login/loginUserPolicyScrollViewWindow/OnButtonClickClose");
		Tap("Login/loginUserPolicyWindow/OnButtonClickAgreement");
		FrameRunner.RunFrames(90);
		Assert.Equal("Top", Application.loadedLevelName);
		Assert.Contains("create_dummy_user", Apis(from));
		Assert.Contains("[Label \"BFB\"]", Program.Dump());
	}

	[Fact]
	public void ADeviceInAZoneOfARegionLogsInOnItsServerWithNoPicker()
	{
		// The device's time zone alone chooses the region: with this zone, loading Initial and
		// tapping start logs in with no server picker tapped, and Settings ends with locale TW.
		AndroidDevice.TimeZoneId = "Asia/Taipei";
		PlayerPrefs.SetString("UIID", "seed-user-1001");
		Application.LoadLevel("Initial");
		FrameRunner.RunFrames(30);
		Tap("Login/buttonStart");
		FrameRunner.RunFrames(90);
		Assert.Equal("Top", Application.loadedLevelName);
		Assert.Equal("TW", Settings.Instance.Current.LOCALE);
	}

	[Fact]
	public void DuringMaintenanceTheGameSaysSoAndStaysAtLogin()
	{
		// Code 100 on get_application_status is what the network tests map to
		// ErrorType.Maintainance; here it stops the start at Login, and no login call is made.
		Server.ForceResultCode("get_application_status", 100);
		try
		{
			int from = Server.Log.Count;
			StartGame();
			Assert.Equal("Login", Application.loadedLevelName);
			Assert.Contains("ただいまメンテナンス中です。", Program.Dump());
			Assert.DoesNotContain("login", Apis(from));
		}
		finally { Server.ForceResultCode("get_application_status", 0); }
	}

	[Fact]
	public void AClubBannedFromTheGameIsToldSoAtLoginAndStaysThere()
	{
		PlayerPrefs.SetString("UIID", "seed-user-1006");	// the seed's club on the login black list
		StartGame();
		Assert.Equal("Login", Application.loadedLevelName);
		Assert.Contains("[Label \"Black List Login Ng User\"]", Program.Dump());
	}

	[Fact]
	public void TheNightCupAndTheLegendMissionRunningAtTheServersTimeOpenFromTheMenuBar()
	{
		StartAtTop();
		int from = Server.Log.Count;
		Tap("TopMenuListItemNightRepresentationGame");
		FrameRunner.RunFrames(60);
		Assert.Equal("NightRepresentationGame", Application.loadedLevelName);
		// Opening the night cup makes exactly these two calls, in this order, after the recorded
		// position.
		Assert.Equal(new[] { "get_night_cup_info", "get_night_cup_calculated_flags" }, Apis(from));
		Assert.Contains("第1回 ナイトカップ", Program.Dump().Split('\n').Single(l => l.StartsWith("NightRepresentationGame/LabelBar ")));
		// its records: a tab a year, each with the night cups played in it
		Tap("NightRepresentationGame/OnClickRecord");
		FrameRunner.RunFrames(30);
		Tap("NightRepresentationGame/TabButtons[1]");
		Assert.Contains("[Label \"ウィンターナイトカップ\"]", Program.Dump().Split('\n').Single(l => l.StartsWith("NightRepresentationGame/ListGame/itemPrefab(Clone)/labelName ")));
		// a cup's ranking, where a club that is not a friend (the third) is invited; a friend's row has no button
		Tap("NightRepresentationGame/ListGame/itemPrefab(Clone)");
		FrameRunner.RunFrames(10);
		// Row #1 belongs to a friend and has no invite button. Row #3's button sends
		// propose_friendships for user 1003, which is compared on the request part before " -> ".
		Assert.Null(Program.Find("NightRepresentationGame/ListRank/itemPrefab(Clone)#1/buttonPrefab(Clone)"));
		from = Server.Log.Count;
		Tap("NightRepresentationGame/ListRank/itemPrefab(Clone)#3/buttonPrefab(Clone)");
		FrameRunner.RunFrames(5);
		Assert.Equal("propose_friendships {\"user_id\":1003}", Server.Log.Skip(from).Single(l => l.StartsWith("propose")).Split(" -> ")[0]);
		// The confirmation dialog names the invited club, and Steps.TapDialog is given that name
		// to tap through it.
		Steps.TapDialog("Osaka Eleven");
		Tap("NightRepresentationGame/OnClickRecordCloseButton");
		FrameRunner.RunFrames(10);
		Tap("NightRepresentationGame/BackButton");
		// Back returns to Top. Waiting for that scene and then 30 more frames comes before tapping
		// the legend mission item, whose first call must be get_legend_info.
		Steps.RunUntilScene("Top");
		FrameRunner.RunFrames(30);
		from = Server.Log.Count;
		Tap("TopMenuListItemLegendMissionScene");
		FrameRunner.RunFrames(60);
		Assert.Equal("LegendMissionScene", Application.loadedLevelName);
		Assert.Equal("get_legend_info", Apis(from).First());
	}
}
