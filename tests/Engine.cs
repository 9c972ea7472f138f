using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Every test starts the engine afresh, as the Player does.</summary>
public abstract class EngineTest
{
	/// <summary>One game-server stand-in for all tests; the game's settings point at it, as the Player's do.</summary>
	protected static readonly GameServer.Server Server;
	/// <summary>
	/// This runs once per process. Tests run one at a time because this server and the game's
	/// statics are shared; the URL is set before any test starts the game.
	/// </summary>
	static EngineTest()
	{
		Server = GameServer.Server.Start();
		System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
	}

	protected readonly string dir;
	protected EngineTest()
	{
		// The folder is per process and per class, and it is emptied for every test so that no
		// saves carry over.
		dir = Path.Combine(Path.GetTempPath(), "bfb-tests-" + System.Environment.ProcessId, GetType().Name);
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
		Server.Reset();
		Restart();
	}
	/// <summary>The app is started again on the same device: the engine anew, the saved data kept and read afresh
	/// (the test process, and so the game's statics, lives on).</summary>
	protected void Restart()
	{
		FrameRunner.Setup(dir);
		AndroidDevice.TimeZoneId = "UTC";	// a device in a zone of no region, whatever this machine's
		// Statics outlive Restart, so the cached SaveDataManager is cleared to make the next use
		// read the saved data again.
		typeof(SaveDataManager).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
	}
}

public class EngineTests : EngineTest
{
	[Fact]
	public void SoundManagerComesFromItsPrefabAndOutlivesASceneChange()
	{
		Sound sound = Sound.GetInstance();
		Assert.NotNull(sound);
		Assert.Same(sound, Sound.GetInstance());
		Application.LoadLevel("Nowhere");
		FrameRunner.RunFrames(2);
		// Unity's bool conversion is false for a destroyed object.
		Assert.True(sound);
		Assert.Same(sound, Object.FindObjectOfType(typeof(Sound)));
	}

	[Fact]
	public void EffectEmitterDestroysItselfWhenItsTimeIsUp()
	{
		var go = new GameObject("effect");
		go.AddComponent<EffectEmitter>().duration = 0.5f;
		FrameRunner.RunFrames(10);
		Assert.True(go);
		FrameRunner.RunFrames(10);
		Assert.False(go);
	}
}
