using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The beginner tutorial of a new club and the missions of tutorial 2.</summary>
public class TutorialTests : GameTest
{
	/// <summary>What the screen shows of the object at path (its lines of the dump).</summary>
	static string Shown(string path) { return string.Join("\n", Program.Dump().Split('\n').Where(l => l.StartsWith(path + " "))); }

	const string DialogOk = "DialogManager(Clone)/prefabDialog(Clone)/buttonOk/prefab(Clone)";

	static string Message { get { return Program.Dump().Split('\n').FirstOrDefault(l => l.StartsWith("DialogManager(Clone)/prefabDialog(Clone)/listMessage")) ?? ""; } }

	[Fact]
	public void ANewClubIsLedFromTheTopScreenToTheGacha()
	{
		StartGame();
		Tap("Login/loginUserPolicyWindow/OnButtonClickAgreement");
		FrameRunner.RunFrames(90);
		Assert.Equal("Top", Application.loadedLevelName);
		FrameRunner.RunFrames(30);

		Assert.Contains("Tutorial Start Tutorial", Message);
		int from = Server.Log.Count;
		Tap(DialogOk);
		FrameRunner.RunFrames(10);
		Assert.Contains("\"tutorial\":1000,", Server.Log.Skip(from).First(l => l.StartsWith("save_user ")));
		Assert.Contains("Tutorial Selectmenu Gacha", Message);
		Tap(DialogOk);
		FrameRunner.RunFrames(10);
		Assert.Contains("prefabPushIcon(Clone)", Program.Dump());	// the gacha's entry is pointed at
		Tap("TopMenuListItemGacha");
		FrameRunner.RunFrames(60);
		Assert.Equal("Gacha", Application.loadedLevelName);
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
		Assert.Contains("\"tutorial2\":{\"progress\":1,", Server.Log.Skip(from).First(l => l.StartsWith("save_user ")));
		Assert.Null(GameObject.Find("Tutorial2Manager(Clone)/objectsStart"));

		Tap("Tutorial2Manager(Clone)/OnClick_Panel4");
		FrameRunner.RunFrames(30);
		Assert.Contains("[Label \"課題4\"]", Shown("Tutorial2Manager(Clone)/labelMissionName"));
		Assert.Contains("[Label \"課題4をクリアしよう\"]", Shown("Tutorial2Manager(Clone)/labelMissionInfo"));
		Assert.Contains("[Label \"報酬4\"]", Shown("Tutorial2Manager(Clone)/labelAwardName1"));
		Tap("Tutorial2Manager(Clone)/buttonChallenge");
		FrameRunner.RunFrames(60);
		Assert.Equal("SelfTraining", Application.loadedLevelName);
	}
}
