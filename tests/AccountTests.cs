using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The title screen's account jobs: creating the club, taking a club over, the news and the options.</summary>
public class AccountTests : GameTest
{

	const string DialogOk = "DialogManager(Clone)/prefabDialog(Clone)/buttonOk/prefab(Clone)";

	[Fact]
	public void AtTheEndOfTheTutorialTheClubIsCreatedInTheTownChosenAndTheUniformAndEmblemSwipedToAndTheTutorialFinishes()
	{
		// the seed's provisional club "BFB" whose owner has played the tutorial up to creating the club
		PlayerPrefs.SetString("UIID", "seed-user-1005");
		StartGame();
		Tap(DialogOk);
		// Frames are run between the taps so that the second dialog exists when it is tapped.
		FrameRunner.RunFrames(5);
		Tap(DialogOk);
		FrameRunner.RunFrames(60);
		Assert.Equal("CreateClub", Application.loadedLevelName);

		Tap("CreateClub/areaChoice");
		Tap("CreateClub/areaChoice/list/itemPrefab(Clone)#2");	// the first entry asks to select one
		Tap("CreateClub/townChoice");
		Tap("CreateClub/OnButtonClickPanelNameDecide");	// no town yet: no name made from it either
		Assert.Contains("[Label \"Createclub Error Nothing Clubname\"]", Program.Dump());
		Tap("DialogManager(Clone)/prefabDialog(Clone)/buttonOkRed/prefab(Clone)");
		Tap("CreateClub/townChoice/list/itemPrefab(Clone)#3");
		Assert.Matches("\\[TextField \"[^\"]*横浜[^\"]*\"\\]", Shown("CreateClub/nameInputField"));	// a name made from the town
		Assert.Equal("ok type CreateClub/nameInputField", Program.Act("CreateClub/nameInputField", "Type", new object[] { "Yokohama" }));
		Tap("CreateClub/OnButtonClickPanelNameDecide");
		// the uniforms, swiped from the first to the next
		Assert.StartsWith("ok press CreateClub/uniformviewList/objArea", Program.Gesture("press", "CreateClub/uniformviewList/objArea"));
		// A leftward drag of 250 between press and release moves the list on by one entry, so the
		// sign-up should carry the second uniform's items.
		Assert.StartsWith("ok move", Program.Gesture("move", "-250 0"));
		Assert.StartsWith("ok release", Program.Gesture("release", ""));
		Tap("CreateClub/OnButtonClickPanelUniformDecide");
		FrameRunner.RunFrames(2);
		// the emblems, likewise: the second
		Assert.StartsWith("ok press", Program.Gesture("press", "CreateClub/emblemCoverFlowList/m_objArea"));
		Assert.StartsWith("ok move", Program.Gesture("move", "-250 0"));
		Assert.StartsWith("ok release", Program.Gesture("release", ""));
		Tap("CreateClub/OnButtonClickPanelEmblemDecide");
		Assert.Contains("[Label \"Createclub Club Name Yokohama\"]", Program.Dump());
		// Later lookups skip everything logged before this mark, so only requests sent from the
		// confirm onward are searched.
		int from = Server.Log.Count;
		Tap("CreateClub/OnButtonClickPanelConfirmDecide");
		Tap("DialogManager(Clone)/prefabDialog(Clone)/buttonYes/prefab(Clone)");
		FrameRunner.RunFrames(30);

		string signUp = Server.Log.Skip(from).First(l => l.StartsWith("sign_up "));
		Assert.Contains("\"club_name\":\"Yokohama\"", signUp);
		// The emblem id follows from the second emblem swiped to. Both ids sit in one string, so
		// their order in the request is pinned too.
		Assert.Contains("\"emblem_id\":2,\"hometown_id\":39", signUp);
		Assert.Contains("\"field_uniform_items\":{\"shirt_item_id\":11,\"pants_item_id\":12,\"socks_item_id\":13", signUp);
		Assert.Contains("\"uuid\":\"seed-user-1005\"", signUp);
		// The test takes tutorial -1 in the save_user request as the finished tutorial.
		Assert.Contains("\"tutorial\":-1", Server.Log.Skip(from).First(l => l.StartsWith("save_user ")));
		FrameRunner.RunFrames(120);	// the finish picture plays, then waits for a touch
		Tap("prefabImageScreenFinish(Clone)/maskHit");
		FrameRunner.RunFrames(60);
		Assert.Equal("Top", Application.loadedLevelName);
		Assert.Contains("[Label \"Yokohama\"]", Shown("Top/clubNameView"));
	}

	[Fact]
	public void ANewDeviceTakesOverAClubWithItsInvitationIdAndPassword()
	{
		// the first launch on the new device fetches the master data (the takeover button needs its settings), then
		// stops at the terms of a new user
		StartGame();
		Assert.Contains("Login/loginUserPolicyWindow/OnButtonClickAgreement", Program.Dump());
		// Restart keeps the saved data, so this second launch already has the master data and can
		// show the takeover button.
		Restart();
		Application.LoadLevel("Initial");
		FrameRunner.RunFrames(30);
		Assert.NotNull(GameObject.Find("Login/objDeviceChangeButton"));
		Tap("Login/objDeviceChangeButton/OnButtonClickDeviceChange");
		Tap("Login/regionChoice");
		Tap("Login/regionChoice/list/itemPrefab(Clone)");
		Tap("Login/okButton");
		Assert.Equal("ok type Login/loginDeviceChangeView/inputField", Program.Act("Login/loginDeviceChangeView/inputField", "Type", new object[] { "INV1004" }));
		Program.Act("Login/loginDeviceChangeView/inputField2", "Type", new object[] { "Takeover2024" });
		int from = Server.Log.Count;
		Tap("Login/loginDeviceChangeView/OnButtonClickOK");
		FrameRunner.RunFrames(10);

		string change = Server.Log.Skip(from).First(l => l.StartsWith("change_user_terminal "));
		Assert.Contains("\"invitation_id\":\"INV1004\"", change);
		// The password is sent as a 64-digit hex digest, not as typed. Changing the salt or the
		// hashing changes this value.
		Assert.Contains("\"password\":\"1a0f2e144694276e6d8412463265960ffb69d0f939fec17671e7274984c4162b\"", change);	// with the game's salt
		Assert.Contains("-> {\"result_code\":0", change);
		// Only the dialog text up to its first newline is matched.
		Assert.Contains("[Label \"機種変更が完了しました。\\n", Program.Dump());
		Tap("DialogManager(Clone)/prefabDialog(Clone)/buttonOkRed/prefab(Clone)");
		FrameRunner.RunFrames(5);
		// GameObject.Find skips inactive objects, so this holds whether the view was hidden or
		// destroyed.
		Assert.Null(GameObject.Find("Login/loginDeviceChangeView"));

		// this device now plays the club taken over
		Tap("Login/buttonStart");
		FrameRunner.RunFrames(90);
		Assert.Equal("Top", Application.loadedLevelName);
		Assert.Contains("[Label \"Sendai Stars\"]", Shown("Top/clubNameView"));
	}

	[Fact]
	public void TheTitleScreenShowsTheNewsAndOpensTheOptions()
	{
		// a later launch: the game has been played on this device
		StartAtTop();
		// Reaching Top first leaves a save behind, so this launch is a later one.
		Restart();
		Application.LoadLevel("Initial");
		FrameRunner.RunFrames(30);
		Tap("Login/OnButtonClickNews");
		var news = (NewsView)Object.FindObjectOfType(typeof(NewsView));
		Assert.True(news.IsOpen());
		// The news opens the server's news page in a web view, and Back hides that view again.
		Assert.Equal(Server.Url + "news", news.webView.url);
		Assert.True(news.webView.visibility);
		Tap("Login/newsView/OnClickBackButton");
		Assert.False(news.IsOpen());
		Assert.False(news.webView.visibility);

		Tap("Login/OnButtonClickOption");
		FrameRunner.RunFrames(30);
		Assert.Equal("Option", Application.loadedLevelName);
		Tap("Option/OnButtonClickServerInfo");
		Assert.Contains("[Label \"中国大陆\"]", Shown("Option/serverInfoView/RegionLabel"));
		Tap("Option/serverInfoView/OnClickCancelButton");
		Tap("Option/OnButtonClickBack_Option");
		FrameRunner.RunFrames(30);
		Assert.Equal("Login", Application.loadedLevelName);
	}
}
