using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>A test that drives the game as the Player does: frames and taps, from the first scene.</summary>
public abstract class GameTest : EngineTest
{
	/// <summary>
	/// Program.Act answers with a string that starts with "ok" when the tap lands; any other answer
	/// fails the test and shows that text.
	/// </summary>
	protected static void Tap(string path)
	{
		string result = Program.Act(path, "Tap", new object[0]);
		Assert.StartsWith("ok", result);
	}

	/// <summary>From the first scene to the login screen's start button, through the region and server picker of a
	/// first run.</summary>
	protected void StartGame()
	{
		// The first scene takes 30 frames to hand over to Login; fewer fail the scene check below.
		Application.LoadLevel("Initial");
		FrameRunner.RunFrames(30);
		Assert.Equal("Login", Application.loadedLevelName);
		Tap("Login/buttonStart");
		FrameRunner.RunFrames(5);
		// The region list opens only after its choice is tapped, and the picked item exists only
		// two frames later.
		Tap("Login/regionChoice");
		FrameRunner.RunFrames(2);
		Tap("Login/regionChoice/list/itemPrefab(Clone)");
		FrameRunner.RunFrames(2);
		Tap("Login/okButton");
		// The 90 frames cover the login's requests and the move to Top that callers assert.
		FrameRunner.RunFrames(90);
	}

	/// <summary>A user of the seed (by default the existing user, Barcode FC) logged in, at the Top screen.</summary>
	protected void StartAtTop(string uuid = "seed-user-1001")
	{
		// Set before the first scene loads, so the login that follows runs as this user.
		PlayerPrefs.SetString("UIID", uuid);
		StartGame();
		Assert.Equal("Top", Application.loadedLevelName);
		// a campaign is on, and the night cup the club plays in: the game says so at every login
		Steps.CloseCampaignNotice();
		// Not every user plays in the night cup, so this notice is closed only when it is open.
		if (Steps.FindDialog("ナイトカップが開催中") != null) Steps.TapDialog("ナイトカップが開催中");
	}

	/// <summary>Osaka Eleven (seed-user-1003) logged in, its login's notices closed: the bonus (two), the campaign, the
	/// black list (its use limited), the night cup and the cup.</summary>
	protected void StartAtTopAsOsakaEleven()
	{
		StartAtTop("seed-user-1003");
		// TapDialog fails when its dialog is not open yet, so these follow the order in which the
		// login shows its notices.
		foreach (string notice in new[] { "フレンドポイント", "スポーツドリンク" }) Steps.TapDialog(notice);
		Steps.CloseCampaignNotice();
		// This notice closes with its red button; TapDialog defaults to buttonOk.
		Steps.TapDialog("ご利用が制限", "buttonOkRed");
		foreach (string notice in new[] { "ナイトカップが開催中", "川崎カップが開催中" }) Steps.TapDialog(notice);
	}

	/// <summary>What the screen shows of the object at path, or of each of the objects of its name there (NAME#N): their
	/// lines of the dump.</summary>
	protected static string Shown(string path)
	{
		// The path is escaped and must be followed by an optional "#N" and a space. For
		// "Login/okButton", "Login/okButton [..." and "Login/okButton#2 [..." match, while
		// "Login/okButtonX ..." and "Login/okButton/label ..." do not.
		return string.Join("\n", Program.Dump().Split('\n').Where(l => System.Text.RegularExpressions.Regex.IsMatch(l, "^" + System.Text.RegularExpressions.Regex.Escape(path) + "(#\\d+)? ")));
	}

	/// <summary>The finger on a carousel's area (CoverFlow/m_objArea): one item on (a slow swipe to the left).</summary>
	protected static void SwipeCarousel(string area)
	{
		Assert.StartsWith("ok press", Program.Gesture("press", area));
		// Moving 50 to the left over 12 frames is slow enough to count as a one-item swipe.
		Program.Gesture("move", "-50 0");
		FrameRunner.RunFrames(12);
		Program.Gesture("release", "");
		// The carousel needs these frames to settle before its chosen item is read.
		FrameRunner.RunFrames(30);
	}

	/// <summary>The self training screen, from the training screen the menu bar opens.</summary>
	protected static void EnterSelfTraining()
	{
		GameStateManager.GotoSceneFromMenuBar(GameScene.Training);
		FrameRunner.RunFrames(60);
		Tap("Training/OnButtonClickCommonSelfTraining");
		FrameRunner.RunFrames(60);
		Assert.Equal("SelfTraining", Application.loadedLevelName);
	}

	/// <summary>The request of the server's log line of that API, as JSON.</summary>
	protected static JsonNode Request(int from, string api)
	{
		// Single fails unless exactly one request of this API was logged since the given line.
		string line = Server.Log.Skip(from).Single(l => l.StartsWith(api + " "));
		// The request is the text between "api " and " -> ". For "use_item", the JSON starts at
		// index 9.
		return JsonNode.Parse(line.Substring(api.Length + 1, line.IndexOf(" -> ") - api.Length - 1));
	}

	/// <summary>The API names the server has been asked since the given line of its log.</summary>
	protected static string[] Apis(int from) { return Server.Log.Skip(from).Select(l => l.Split(' ')[0]).ToArray(); }
}

/// <summary>What a finger does on the game's common parts (dialogs) and waiting for a scene.</summary>
static class Steps
{
	public static void RunUntilScene(string name)
	{
		// This gives up after 300 frames, so a scene that never loads fails here rather than
		// hanging.
		for (int i = 0; i < 300 && Application.loadedLevelName != name; i++) FrameRunner.Step();
		Assert.Equal(name, Application.loadedLevelName);
	}

	/// <summary>Taps the control that calls the script's method: a button of its scene, or the blank one the stand-in
	/// gives a handler that no control of the scene calls.</summary>
	public static void TapCalling(MonoBehaviour script, string method)
	{
		// Only controls under the script's own object are searched.
		UIButton button = script.GetComponentsInChildren<UIButton>().FirstOrDefault(b => Calls(b, "scriptWithMethodToInvoke", "methodToInvoke", script, method)
			|| b is LabelButton && Calls(b, "originalScriptWithMethodToInvoke", "originalMethodToInvoke", script, method));	// a LabelButton hands its call on
		Assert.True(button != null, "no control calls " + method);
		button.Tap();
		FrameRunner.RunFrames(5);
	}
	static bool Calls(UIButton button, string scriptField, string methodField, MonoBehaviour script, string method)
	{
		const System.Reflection.BindingFlags fields = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
		// Fields named "original..." belong to LabelButton; the others belong to UIButton.
		System.Type type = scriptField.StartsWith("original") ? typeof(LabelButton) : typeof(UIButton);
		return type.GetField(scriptField, fields).GetValue(button) as MonoBehaviour == script && (string)type.GetField(methodField, fields).GetValue(button) == method;
	}

	/// <summary>Closes the running campaign's notice (shown at login after the login bonus) with a touch, once it
	/// waits for one.</summary>
	public static void CloseCampaignNotice()
	{
		// This taps until the notice is gone, at most 30 times with 5 frames each. When no notice
		// is shown, the loop does nothing.
		for (int i = 0; i < 30 && GameObject.Find("prefabCampaign(Clone)") != null; i++)
		{
			Program.Act("prefabCampaign(Clone)/OnClickScreen", "Tap", new object[0]);
			FrameRunner.RunFrames(5);
		}
		Assert.Null(GameObject.Find("prefabCampaign(Clone)"));
	}

	/// <summary>The open dialog whose message holds the text, or null.</summary>
	public static SystemDialog FindDialog(string text)
	{
		// Inactive dialogs are skipped, and so are labels with no text.
		return Object.FindObjectsOfType(typeof(SystemDialog)).Cast<SystemDialog>()
			.FirstOrDefault(d => d.gameObject.activeInHierarchy && d.GetComponentsInChildren<Label>().Any(l => l.Text != null && l.Text.Contains(text)));
	}

	/// <summary>Taps a button (buttonOk, buttonYes, buttonNo...) of the open dialog whose message holds the text.</summary>
	public static void TapDialog(string text, string button = "buttonOk")
	{
		FrameRunner.Step();	// what is shown is there a frame after it is made
		SystemDialog dialog = FindDialog(text);
		// The failure message lists the text of every dialog, active or not, to show what was on
		// screen.
		Assert.True(dialog != null, "no dialog saying " + text + "; open: " + string.Join(" | ", Object.FindObjectsOfType(typeof(SystemDialog)).Cast<SystemDialog>()
			.Select(d => string.Concat(d.GetComponentsInChildren<Label>().Select(l => l.Text)))));
		// The button's name must match a public field of SystemDialog that holds a
		// LabelButtonWrapper.
		var wrapper = (LabelButtonWrapper)typeof(SystemDialog).GetField(button).GetValue(dialog);
		wrapper.Button.Tap();
		FrameRunner.RunFrames(5);
	}
}
