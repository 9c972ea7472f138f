using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>Self training: a footballer's mini game (lifting or shooting), started from the self-training screen, played
/// with a finger on the ball, its result saved.</summary>
public class MiniGameTests : GameTest
{
	/// <summary>
	/// Takes the JSON between the first space and " -&gt; " in a log line. For "save_x {\"a\":1}
	/// -&gt; {...}" that is {"a":1}. A line without " -&gt; " makes the length negative and
	/// Substring throws.
	/// </summary>
	static JsonNode Request(string line) { return JsonNode.Parse(line.Substring(line.IndexOf(' ') + 1, line.IndexOf(" -> ") - line.IndexOf(' ') - 1)); }

	const string Ball = "m_objBallPrefub(Clone)";

	[Fact]
	public void TheLiftingGameScoresEachTimeTheBallIsTouchedAndItsResultIsSavedAndShown()
	{
		StartAtTop();
		EnterSelfTraining();
		// the first of the starting eleven is chosen; the lifting game, confirmed
		Assert.Contains("SelfTraining/m_objPlayerNameText [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \" 石田\"]", Program.Dump());
		int from = Server.Log.Count;
		Tap("SelfTraining/OnClickSelectLifting");
		FrameRunner.RunFrames(5);
		Tap("SelfTraining/OnClickConfirmTraining");
		FrameRunner.RunFrames(30);
		Assert.Equal("MiniGame", Application.loadedLevelName);
		Assert.Equal(new[] { "begin_individual_training_transaction", "start_individual_training" }, Apis(from));

		// the ball is touched five times as it comes down to the foot (a point each, the score's digits past 4); then it is
		// let fall, the game ends and goes back with its result
		for (int n = 0; n < 5; n++)
		{
			// Steps while the ball is still low, so the wait lasts until it has risen above -120.
			// Each wait is capped at 300 frames.
			for (int i = 0; i < 300 && GameObject.Find(Ball) is GameObject ball && ball.transform.position.y < -120; i++) FrameRunner.Step();	// up
			// Then steps until it is low again, at the foot, where the touch lands.
			for (int i = 0; i < 300 && !(GameObject.Find(Ball) is GameObject ball && ball.transform.position.y < -120); i++) FrameRunner.Step();	// down
			Assert.StartsWith("ok touch " + Ball, Program.Gesture("touch", Ball));
		}
		// With no more touches the ball falls and the game goes back to self training. The wait is
		// capped at 3000 frames.
		for (int i = 0; i < 3000 && Application.loadedLevelName == "MiniGame"; i++) FrameRunner.Step();
		FrameRunner.RunFrames(30);
		Assert.Equal("SelfTraining", Application.loadedLevelName);
		Assert.Equal("save_individual_training", Apis(from).Last());
		JsonNode save = Request(Server.Log.Last(l => l.StartsWith("save_individual_training ")));
		// Single requires exactly one owned footballer with that name.
		long keeper = GameStateManager.OwnedFootballerData.Value.Values.Single(f => f.commonData.name == "石田").id;
		Assert.Equal(keeper, (long)save["user_footballer_id"]);
		Assert.True((int)save["experience"] > 0);
		// Five touches, five points.
		Assert.Contains("SelfTraining/labelResultLiftTotal [MeshRenderer] [MeshFilter] [SystemFontRendererAutoBind] [Label \"5pt \"]", Program.Dump());
	}

	[Fact]
	public void TheShootingGameShootsTheBallTouchedInFrontOfTheTargetAndItsResultIsSaved()
	{
		StartAtTop();
		EnterSelfTraining();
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

		// the ball is touched as it passes in front of the target: it is shot
		var game = (ShootingMinigameMain)UnityEngine.Object.FindObjectOfType(typeof(ShootingMinigameMain));
		// A missing object gives null, so the pattern below fails and stepping goes on.
		Vector2? Shown(GameObject go) { return go == null ? null : Finger.ScreenPointOf(go); }
		// Waits until the ball is within 20 screen units of the target, for up to 600 frames.
		for (int i = 0; i < 600 && !(Shown(GameObject.Find(Ball)) is Vector2 b && Shown(game.m_objTarget) is Vector2 t && (b - t).magnitude < 20); i++) FrameRunner.Step();
		Assert.StartsWith("ok touch " + Ball, Program.Gesture("touch", Ball));
		FrameRunner.RunFrames(3);
		// Three frames after the touch, the ball is already past 750 in depth.
		Assert.True(GameObject.Find(Ball).transform.position.z > 750);	// on its way to the goal

		for (int i = 0; i < 3000 && Application.loadedLevelName == "ShootingMiniGame"; i++) FrameRunner.Step();
		FrameRunner.RunFrames(30);
		Assert.Equal("SelfTraining", Application.loadedLevelName);
		Assert.Equal("save_individual_training", Apis(from).Last());
		JsonNode save = Request(Server.Log.Last(l => l.StartsWith("save_individual_training ")));
		// The shooting game saves with training type 1.
		Assert.Equal(1, (int)save["training_type"]);
		Assert.True((int)save["experience"] > 0);
	}
}
