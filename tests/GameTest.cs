using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A test that drives the game as the Player does: frames and taps, from the first scene.</summary>
public abstract class GameTest : EngineTest
{
	protected static void Tap(string path)
	{
		string result = Program.Act(path, "Tap", new object[0]);
		Assert.StartsWith("ok", result);
	}

	/// <summary>From the first scene to the login screen's start button, through the region and server picker of a first run.</summary>
	protected void StartGame()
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

	/// <summary>The seed's existing user (Barcode FC) logged in, at the Top screen.</summary>
	protected void StartAtTop()
	{
		PlayerPrefs.SetString("UIID", "seed-user-1001");
		StartGame();
		Assert.Equal("Top", Application.loadedLevelName);
	}

	/// <summary>The API names the server has been asked since the given line of its log.</summary>
	protected static string[] Apis(int from) { return Server.Log.Skip(from).Select(l => l.Split(' ')[0]).ToArray(); }
}
