/*
 * Drives the training screen through taps, swipes and frame runs, then checks the labels in the
 * dump, the user's training points, and the calls in the server log. Each test starts at the top
 * screen, opens the training scene from the menu bar and fixes the random seed before training so
 * the gains repeat. Sent parameters are read back out of the log and compared with the meter
 * labels. Leaving the screen or swiping the list away is what sends the training state, so the
 * tests check the log after those steps.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>The training screen: team (tactical) training, and self training with its mini game.</summary>
public class TrainingTests : GameTest
{
	/// <summary>A menu-bar scene, run until it has loaded.</summary>
	static void Goto(GameScene scene)
	{
		// Going there from the menu bar is the way into the scene here; the sixty frames let it
		// load before anything is checked.
		GameStateManager.GotoSceneFromMenuBar(scene);
		FrameRunner.RunFrames(60);
	}

	/// <summary>
	/// Hides the inherited member of this name; Single throws if no dump line or more than one line
	/// starts with the path and a space.
	/// </summary>
	new static string Shown(string path) { return Program.Dump().Split('\n').Single(l => l.StartsWith(path + " ")); }

	[Fact]
	public void ATeamTrainingSpendsTrainingPointsFillsTheMeterAndIsSavedOnLeaving()
	{
		StartAtTop();
		Goto(GameScene.Training);
		Assert.Equal("Training", Application.loadedLevelName);
		Assert.Contains("[Label \"4-4-2の基本\"]", Shown("Training/teamLabelFormation"));
		Assert.Contains("[Label \"0%\"]", Shown("Training/teamMeterProgress/prefabLabel(Clone)"));
		int points = GameStateManager.UserData.Value.training_point;
		// Fixing the seed makes the training's gain repeat from run to run.
		UnityEngine.Random.seed = 1;

		Tap("Training/StartTrainingButton");
		FrameRunner.RunFrames(5);
		// One training costs exactly the first training's point price.
		Assert.Equal(points - TacticalTrainingDataManager.Get(1).training_point, GameStateManager.UserData.Value.training_point);
		// Read before leaving, since the screen and its labels are gone after the scene change.
		string meter = Shown("Training/teamMeterProgress/prefabLabel(Clone)");
		Assert.DoesNotContain("[Label \"0%\"]", meter);

		// the result is sent as the screen is left
		int from = Server.Log.Count;
		GameStateManager.GotoSceneFromMenuBar(GameScene.Top);
		FrameRunner.RunFrames(30);
		Assert.Equal("Top", Application.loadedLevelName);
		Assert.Equal(new[] { "begin_tactical_training_transaction", "save_tactical_training_state" }, Apis(from));
		string line = Server.Log[from + 1];
		// The request body lies between the first space and " -> ", as in
		// "save_tactical_training_state {...} -> ...".
		JsonNode sent = JsonNode.Parse(line.Substring(line.IndexOf(' ') + 1, line.IndexOf(" -> ") - line.IndexOf(' ') - 1));
		Assert.Equal(1, (int)sent["tactical_training_id"]);
		// Integer percent of the target: a count of 30 against a target of 200 gives 30*100/200 =
		// 15, shown as "15%".
		Assert.Contains("[Label \"" + (int)sent["supporter_cnt"] * 100 / TacticalTrainingDataManager.Get(1).target_point + "%\"]", meter);
	}

	/// <summary>A finger on the training list's shown entry, swiped by the offset and lifted.</summary>
	static void Swipe(string entry, string by)
	{
		// The entry is picked by its index suffix after '#'; the offset is a pixel move such as
		// "-200 0".
		Assert.StartsWith("ok press", Program.Gesture("press", "Training/teamListMenu/itemPrefab(Clone)#" + entry));
		Assert.StartsWith("ok move", Program.Gesture("move", by));
		Assert.StartsWith("ok release", Program.Gesture("release", ""));
		FrameRunner.RunFrames(10);
	}

	[Fact]
	public void TheSecondTrainingIsSwipedToTrainedAndSavedAsTheListSnapsBackAndItsMeterIsKept()
	{
		StartAtTop();
		Goto(GameScene.Training);
		// A hundred pixels to the left is short of a page, so the first training stays shown.
		Swipe("1", "-100 0");	// too short: the list snaps back to the training shown
		Assert.Contains("[Label \"4-4-2の基本\"]", Shown("Training/teamLabelFormation"));
		Swipe("1", "-200 0");
		Assert.Contains("[Label \"4-3-3の基本\"]", Shown("Training/teamLabelFormation"));
		UnityEngine.Random.seed = 1;
		Tap("Training/StartTrainingButton");
		FrameRunner.RunFrames(5);

		int from = Server.Log.Count;
		// Swiping back right is what saves the second training, not a scene change.
		Swipe("2", "200 0");
		Assert.Contains("[Label \"4-4-2の基本\"]", Shown("Training/teamLabelFormation"));
		JsonNode sent = Request(from, "save_tactical_training_state");
		Assert.Equal(2, (int)sent["tactical_training_id"]);
		Swipe("1", "-200 0");
		// With the second training shown again, its meter label must match the saved count.
		Assert.Contains("[Label \"" + (int)sent["supporter_cnt"] + "%\"]", Shown("Training/teamMeterProgress/prefabLabel(Clone)"));
	}

	[Fact]
	public void ATrainingMatchIsPlayedAgainstTheTrainingsNpcClubSavedAndItsResultShown()
	{
		StartAtTop();
		Goto(GameScene.Training);
		// trained to 100 %: saved at once, the meter kept, and the match button shown
		UnityEngine.Random.seed = 1;
		int from = Server.Log.Count;
		// At most ten taps, stopping as soon as the match button's collider turns on.
		for (int i = 0; i < 10 && !GameObject.Find("Training/StartGameButton").collider.enabled; i++)
		{
			Tap("Training/StartTrainingButton");
			FrameRunner.RunFrames(10);
		}
		Assert.Contains("save_tactical_training_state", Apis(from));
		Assert.Contains("[Label \"99%\"]", Shown("Training/teamMeterProgress/prefabLabel(Clone)"));
		from = Server.Log.Count;
		Tap("Training/StartGameButton");
		FrameRunner.RunFrames(5);
		Assert.Contains(TextDataManager.Change("C_TRAINING_TEAM_MESSAGE_START_GAME"), Program.Dump());
		Tap("DialogManager(Clone)/prefabDialog(Clone)/buttonOk/prefab(Clone)");
		UnityEngine.Random.seed = 1;
		MatchTests.RunUntil(MatchTests.LockerRoomReady);
		var game = (TheGame)UnityEngine.Object.FindObjectOfType(typeof(TheGame));
		Assert.Equal(TheGame.MatchType.TrainingMatch, game.matchType);
		// The first half returns to the locker room (Team); the second ends back in Training.
		for (int half = 0; half < 2; half++)
		{
			MatchTests.RunUntil(MatchTests.LockerRoomReady);
			Tap("Team/Game Start Button");
			MatchTests.RunUntil(() => Application.loadedLevelName != "Team");
			MatchTests.RunUntil(() => Application.loadedLevelName == (half == 0 ? "Team" : "Training"), c => { });
		}
		FrameRunner.RunFrames(30);

		Assert.Equal("Training", Application.loadedLevelName);
		// Only the training-match calls are kept, and they must come in this order.
		Assert.Equal(new[] { "begin_training_match_transaction", "start_training_match", "save_training_match" },
			Apis(from).Where(a => a.Contains("training_match")));
		// the result screen: both clubs and the score
		string shown = Program.Dump();
		Assert.Contains("prefabResultScreen(Clone)/playerTeamName [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"Barcode FC\"]", shown);
		Assert.Contains("prefabResultScreen(Clone)/playerTeamScore [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"" + GameResult.playerTeamScore + "\"]", shown);
		Assert.Contains("prefabResultScreen(Clone)/opponentScore [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"" + GameResult.opposingTeamScore + "\"]", shown);
		Tap("prefabResultScreen(Clone)/closeButton");
		FrameRunner.RunFrames(10);
		// The trailing space matches only the result screen's own root line, not its children.
		Assert.DoesNotContain("prefabResultScreen(Clone) ", Program.Dump());
		Assert.Contains("[Label \"4-4-2の基本\"]", Shown("Training/teamLabelFormation"));
	}
}
