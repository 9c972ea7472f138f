using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>Self training: a footballer's mini game (lifting or shooting), started from the self-training screen, played out
/// with no touch, its result saved.</summary>
public class MiniGameTests : GameTest
{
	static JsonNode Request(string line) { return JsonNode.Parse(line.Substring(line.IndexOf(' ') + 1, line.IndexOf(" -> ") - line.IndexOf(' ') - 1)); }

	[Fact]
	public void TheLiftingGameOfSelfTrainingPlaysToItsEndAndItsResultIsSavedAndShown()
	{
		StartAtTop();
		GameStateManager.GotoSceneFromMenuBar(GameScene.Training);
		FrameRunner.RunFrames(60);
		Tap("Training/OnButtonClickCommonSelfTraining");
		FrameRunner.RunFrames(60);
		Assert.Equal("SelfTraining", Application.loadedLevelName);
		// the first of the starting eleven is chosen; the lifting game, confirmed
		Assert.Contains("SelfTraining/m_objPlayerNameText [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \" 石田\"]", Program.Dump());
		int from = Server.Log.Count;
		Tap("SelfTraining/OnClickSelectLifting");
		FrameRunner.RunFrames(5);
		Tap("SelfTraining/OnClickConfirmTraining");
		FrameRunner.RunFrames(30);
		Assert.Equal("MiniGame", Application.loadedLevelName);
		Assert.Equal(new[] { "begin_individual_training_transaction", "start_individual_training" }, Apis(from));

		// nobody touches the ball: it falls, the game ends with no score and goes back with its result
		for (int i = 0; i < 3000 && Application.loadedLevelName == "MiniGame"; i++) FrameRunner.Step();
		FrameRunner.RunFrames(30);
		Assert.Equal("SelfTraining", Application.loadedLevelName);
		Assert.Equal("save_individual_training", Apis(from).Last());
		JsonNode save = Request(Server.Log.Last(l => l.StartsWith("save_individual_training ")));
		long keeper = GameStateManager.OwnedFootballerData.Value.Values.Single(f => f.commonData.name == "石田").id;
		Assert.Equal(keeper, (long)save["user_footballer_id"]);
		Assert.Equal(0, (int)save["experience"]);
		Assert.Contains("SelfTraining/labelResultLiftTotal [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"0pt \"]", Program.Dump());
	}

	[Fact]
	public void TheShootingGameOfSelfTrainingPlaysToItsEndAndItsResultIsSaved()
	{
		StartAtTop();
		GameStateManager.GotoSceneFromMenuBar(GameScene.Training);
		FrameRunner.RunFrames(60);
		Tap("Training/OnButtonClickCommonSelfTraining");
		FrameRunner.RunFrames(60);
		int from = Server.Log.Count;
		// shooting (the select button's first use), the player chosen, confirmed
		Tap("SelfTraining/buttonSelect");
		FrameRunner.RunFrames(5);
		Tap("SelfTraining/OnClickSelectPlayer");
		FrameRunner.RunFrames(5);
		Tap("SelfTraining/OnClickConfirmTraining");
		FrameRunner.RunFrames(30);
		Assert.Equal("ShootingMiniGame", Application.loadedLevelName);
		Assert.Equal(new[] { "begin_individual_training_transaction", "start_individual_training" }, Apis(from));

		for (int i = 0; i < 3000 && Application.loadedLevelName == "ShootingMiniGame"; i++) FrameRunner.Step();
		FrameRunner.RunFrames(30);
		Assert.Equal("SelfTraining", Application.loadedLevelName);
		Assert.Equal("save_individual_training", Apis(from).Last());
		JsonNode save = Request(Server.Log.Last(l => l.StartsWith("save_individual_training ")));
		Assert.Equal(1, (int)save["training_type"]);
		Assert.Equal(0, (int)save["experience"]);
	}
}
