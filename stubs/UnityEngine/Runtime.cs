// Stand-in for the Unity engine: Time (driven by the frame runner), Application (scene loading, paths), Screen,
// SystemInfo, Input (the Player's finger), PlayerPrefs (kept in a file), Debug, yield instructions and the attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Returns the same frame-driven clock as Time.time, so real elapsed time never moves it,
		/// unlike Unity, where it is real time since startup.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
		/// <summary>
		/// Never reset when a scene loads in this stub, unlike Unity, where it counts from the
		/// latest level load.
		/// </summary>
		public static float timeSinceLevelLoad { get { return time; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		internal static void Reset() { time = 0; deltaTime = 0; frameCount = 0; }
		/// <summary>
		/// time adds the raw dt, so timeScale changes deltaTime but not time, whereas Unity's
		/// Time.time also follows timeScale.
		/// </summary>
		internal static void Advance(float dt) { deltaTime = dt * timeScale; time += dt; frameCount++; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		/// <summary>
		/// Fixed here, as are isEditor and isPlaying, whatever machine runs the stub; Unity reports
		/// the real platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-persistent");
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static string loadedLevelName { get { return Engine.s_loadedLevel; } }
		/// <summary>
		/// A fixed string, not the build's version as in Unity.
		/// </summary>
		public static string version { get { return "1.0.0"; } }
		/// <summary>
		/// A fixed string, where Unity gives a SystemLanguage enum value taken from the device.
		/// </summary>
		public static string systemLanguage { get { return "Japanese"; } }
		/// <summary>The URLs the game asked to open (the stand-in has no browser).</summary>
		public static readonly List<string> OpenedUrls = new List<string>();
		/// <summary>
		/// Only records the URL; nothing is opened.
		/// </summary>
		public static void OpenURL(string url) { OpenedUrls.Add(url); }
		/// <summary>
		/// Does nothing, unlike Unity, which ends the player.
		/// </summary>
		public static void Quit() { }
		public static void LoadLevel(string name) { Engine.RequestScene(name, false, null); }
		public static void LoadLevelAdditive(string name) { Engine.RequestScene(name, true, null); }
		public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); Engine.RequestScene(name, false, op); return op; }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { var op = new AsyncOperation(); Engine.RequestScene(name, true, op); return op; }
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here with fixed defaults, while Unity's width and height are read-only and
		/// report the real window.
		/// </summary>
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
		public static int sleepTimeout { get; set; }
		/// <summary>
		/// A fixed value, not the display's.
		/// </summary>
		public static float dpi { get { return 326f; } }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>
	/// Model, memory, graphics and processor values are fixed or made from the machine name, not
	/// read from the device as Unity does.
	/// </summary>
	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string deviceUniqueIdentifier { get { return Environment.MachineName + "-device"; } }
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string graphicsDeviceName { get { return "none"; } }
		public static string graphicsDeviceVendor { get { return "none"; } }
		public static string processorType { get { return "cpu"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int systemMemorySize { get { return 2048; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
		public int fingerId { get; set; }
	}
	public enum KeyCode { None = 0, Backspace = 8, Escape = 27, Space = 32, A = 97, D = 100, K = 107, S = 115, U = 117 }

	/// <summary>The stand-in's touch screen: one finger, which the Player puts down, moves and lifts between frames
	/// (Finger). The game sees it as the mouse's left button ("Fire1") and as one touch; a press or a lift is seen during
	/// the frame that follows it only, as in Unity.</summary>
	public static class Input
	{
		static bool Now(int frame) { return frame == Time.frameCount; }
		public static int touchCount { get { return Finger.s_down || Now(Finger.s_upFrame) ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			if (index >= touchCount) throw new ArgumentOutOfRangeException(nameof(index));
			TouchPhase phase = Now(Finger.s_downFrame) ? TouchPhase.Began : Now(Finger.s_upFrame) ? TouchPhase.Ended : Now(Finger.s_movedFrame) ? TouchPhase.Moved : TouchPhase.Stationary;
			return new Touch { phase = phase, position = Finger.s_position, fingerId = 0 };
		}
		public static Vector3 mousePosition { get { return Finger.s_position; } }
		public static bool GetMouseButton(int b) { return b == 0 && Finger.s_down; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && Finger.s_down && Now(Finger.s_downFrame); }
		public static bool GetMouseButtonUp(int b) { return b == 0 && !Finger.s_down && Now(Finger.s_upFrame); }
		/// <summary>
		/// Only "Fire1" answers, and only through the finger, whereas Unity maps any button name
		/// set up in its input settings.
		/// </summary>
		public static bool GetButton(string n) { return n == "Fire1" && Finger.s_down; }
		/// <summary>
		/// Every keyboard query returns false whatever key is asked.
		/// </summary>
		public static bool GetKey(KeyCode k) { return false; }
		public static bool GetKeyDown(KeyCode k) { return false; }
		public static bool GetKeyUp(KeyCode k) { return false; }
		public static bool GetKey(string k) { return false; }
		public static bool GetKeyDown(string k) { return false; }
		public static bool GetKeyUp(string k) { return false; }
	}

	/// <summary>What the Player's finger does on the screen: it goes down at a screen point, moves and is lifted; Input
	/// tells the game during the next frame. An object is touched where it is drawn: the screen point of its collider's
	/// (else its renderer's, else its own) centre, through the camera that draws its layer (the one drawn last), if it is
	/// on the screen.</summary>
	public static class Finger
	{
		internal static bool s_down;
		internal static Vector2 s_position;
		internal static int s_downFrame = -1, s_movedFrame = -1, s_upFrame = -1;
		public static Vector2 position { get { return s_position; } }
		public static void Press(Vector2 p) { s_down = true; s_position = p; s_downFrame = Time.frameCount + 1; }
		public static void Move(Vector2 p) { s_position = p; s_movedFrame = Time.frameCount + 1; }
		public static void Release() { s_down = false; s_upFrame = Time.frameCount + 1; }
		internal static void Reset() { s_down = false; s_position = Vector2.zero; s_downFrame = s_movedFrame = s_upFrame = -1; }

		/// <summary>The screen point where the object is drawn, or null if no camera shows it.</summary>
		public static Vector2? ScreenPointOf(GameObject go)
		{
			Collider c = (Collider)go.FindComponent(typeof(Collider));
			Renderer r = (Renderer)go.FindComponent(typeof(Renderer));
			Vector3 p = c != null ? c.bounds.center : r != null ? r.bounds.center : go.transform.position;
			Camera camera = CameraOf(go);
			if (camera == null) return null;
			Vector3 s = camera.WorldToScreenPoint(p);
			return (camera.orthographic || s.z > 0f) && camera.pixelRect.Contains(s) ? (Vector2?)s : null;	// a perspective shows what is in front
		}
		/// <summary>The camera that draws the object: of those that draw its layer, the one drawn last.</summary>
		internal static Camera CameraOf(GameObject go)
		{
			return Camera.allCameras.Where(k => k.enabled && (k.cullingMask & 1 << go.layer) != 0).OrderByDescending(k => k.depth).FirstOrDefault();
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values = new Dictionary<string, string>();
		/// <summary>
		/// Prefs live in a text file of escaped key-tab-value lines, not in Unity's platform store.
		/// </summary>
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		internal static void Reload()
		{
			s_values = new Dictionary<string, string>();
			// no saved prefs: the app's first start after it is installed, which the phone's side marks (FIRST_LOGIN, that
			// the login screen reads and clears)
			if (!File.Exists(FilePath)) { s_values["FIRST_LOGIN"] = "1"; return; }
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int i = line.IndexOf('\t');
				if (i > 0) s_values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
			}
		}
		public static bool HasKey(string key) { return s_values.ContainsKey(key); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return s_values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return s_values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return s_values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue; }
		public static void SetString(string key, string value) { s_values[key] = value ?? ""; }
		public static void SetInt(string key, int value) { s_values[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { s_values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		public static void DeleteKey(string key) { s_values.Remove(key); }
		public static void DeleteAll() { s_values.Clear(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, s_values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }
	public static class Debug
	{
		/// <summary>Where the engine's log goes (stderr unless the Player or a test says otherwise).</summary>
		public static Action<LogType, string> Sink = (t, m) => { if (t != LogType.Log) Console.Error.WriteLine("[Unity " + t + "] " + m); };
		public static void Log(object message) { Sink?.Invoke(LogType.Log, message?.ToString()); }
		public static void LogWarning(object message) { Sink?.Invoke(LogType.Warning, message?.ToString()); }
		public static void LogError(object message) { Sink?.Invoke(LogType.Error, message?.ToString()); }
		public static void LogException(Exception e) { Sink?.Invoke(LogType.Exception, e.ToString()); }
		/// <summary>
		/// DrawLine and Break do nothing in this stub.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void Break() { }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds; internal float m_until;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal Engine.Routine m_routine; }
	public abstract class CustomYieldInstruction : System.Collections.IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Jumps straight from 0 to 1, with no values in between as Unity can give.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type a, Type b) { m_Type0 = a; m_Type1 = b; }
		public RequireComponent(Type a, Type b, Type c) { m_Type0 = a; m_Type1 = b; m_Type2 = c; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string t) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string t) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }

	[Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSave = 52, HideAndDontSave = 61 }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }
	public struct Scene
	{
		public string name { get; internal set; }
		/// <summary>
		/// Always true in this stub.
		/// </summary>
		public bool isLoaded { get { return true; } }
	}
	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Application.loadedLevelName }; }
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { if (mode == LoadSceneMode.Additive) Application.LoadLevelAdditive(sceneName); else Application.LoadLevel(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Application.LoadLevelAsync(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return mode == LoadSceneMode.Additive ? Application.LoadLevelAdditiveAsync(sceneName) : Application.LoadLevelAsync(sceneName); }
	}
}
