using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start, driven as the Player drives it: frames and taps.</summary>
public class StartTests : EngineTest
{
	static void Tap(string path)
	{
		string result = Program.Act(path, "Tap", new object[0]);
		Assert.StartsWith("ok", result);
	}

	/// <summary>From the first scene to the login screen's start button, through the region and server picker of a first run.</summary>
	void StartGame()
	{
		Application.LoadLevel("Initial");
		FrameRunner.RunFrames(30);
		Assert.Equal("Login", Application.loadedLevelName);
		Tap("Login/buttonStart");
		FrameRunner.RunFrames(5);
		Tap("Login/regionChoice");
		FrameRunner.RunFrames(2);
		Tap("Login/regionChoice/list/itemPrefab(Clone)");
		FrameRunner.RunFrames(2);
		Tap("Login/okButton");
		FrameRunner.RunFrames(90);
	}

	string[] Apis(int from) { return Server.Log.Skip(from).Select(l => l.Split(' ')[0]).ToArray(); }

	[Fact]
	public void AnExistingUserLogsInAndArrivesAtTopWithTheClubFromTheServer()
	{
		PlayerPrefs.SetString("UIID", "seed-user-1001");
		int from = Server.Log.Count;
		StartGame();
		Assert.Equal("Top", Application.loadedLevelName);
		string screen = Program.Dump();
		Assert.Contains("Top/clubNameView [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"Barcode FC\"]", screen);
		Assert.Contains("[Label \"Lv.5\"]", screen);
		Assert.Contains("moneyValue [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"100\"]", screen);
		string[] apis = Apis(from);
		Assert.Equal(new[] { "get_application_status", "get_application_status", "get_master_versions", "get_masters", "login", "get_user", "get_user_team" },
			apis.Where(a => a.StartsWith("get_") || a == "login").Take(7));
	}

	[Fact]
	public void ANewUserAgreesToTheTermsAndGetsAProvisionalClub()
	{
		int from = Server.Log.Count;
		StartGame();
		Assert.Equal("Login", Application.loadedLevelName);
		Tap("Login/loginUserPolicyWindow/OnButtonClickAgreement");
		FrameRunner.RunFrames(90);
		Assert.Equal("Top", Application.loadedLevelName);
		Assert.Contains("create_dummy_user", Apis(from));
		Assert.Contains("[Label \"BFB\"]", Program.Dump());
	}

	[Fact]
	public void DuringMaintenanceTheGameSaysSoAndStaysAtLogin()
	{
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
	public void AMenuBarEntryLoadsItsScene()
	{
		PlayerPrefs.SetString("UIID", "seed-user-1001");
		StartGame();
		// the menu bar's entries, as its prefab (not in the repository) holds them: one a menu-bar scene, with a mask
		var menu = (GameMenuBar)Object.FindObjectOfType(typeof(GameMenuBar));
		for (int i = 0; i < 19; i++)
		{
			var item = new GameObject("TopMenuListItem" + (GameScene)i);
			item.AddComponent<UIListItem>();
			new GameObject("Mask").transform.parent = item.transform;
			menu.menuList.AddItem(item);
		}
		FrameRunner.RunFrames(30);
		Tap(Program.PathOf(menu.menuList.transform) + "/TopMenuListItemLeague");
		FrameRunner.RunFrames(60);
		Assert.Equal("League", Application.loadedLevelName);
	}
}
