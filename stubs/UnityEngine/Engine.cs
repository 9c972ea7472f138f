// Stand-in for the Unity engine: the player loop. Keeps the live objects, runs the life cycle by reflection
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines, Invoke, end-of-frame destruction,
// scene loading (a scene is its root script: the MonoBehaviour named NAME or NAME + "Scene"), Instantiate and the
// blank placeholders that stand in for the scenes' and prefabs' serialized references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>What the Player and the tests call to run the engine.</summary>
	public static class FrameRunner
	{
		public const float FrameTime = 1f / 30f;
		/// <summary>Resets the engine: no objects, time 0, PlayerPrefs and persistent data under the given folder.</summary>
		public static void Setup(string persistentDataPath)
		{
			Engine.Reset();
			Application.persistentDataPath = persistentDataPath;
			System.IO.Directory.CreateDirectory(persistentDataPath);
			PlayerPrefs.Reload();
			Finger.Reset();
		}
		public static void Step() { Engine.Frame(); }
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }
		public static IEnumerable<GameObject> AllObjects { get { return Engine.LiveObjects(); } }
		public static int FrameCount { get { return Time.frameCount; } }
	}

	public static class Engine
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<(Object obj, float time)> s_toDestroy = new List<(Object, float)>();
		static string s_pendingScene; static bool s_pendingAdditive; static AsyncOperation s_pendingOp;
		internal static readonly List<Func<bool>> s_pendingIO = new List<Func<bool>>();
		internal static string s_loadedLevel = "";
		static float s_fixedTime;

		internal static void Reset()
		{
			// as when the app quits: what is enabled is disabled first (a script lets go of the events it took)
			foreach (GameObject go in s_objects.ToList()) foreach (Component c in go.m_components.ToList()) Sleep(c);
			foreach (GameObject go in s_objects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components) c.m_destroyed = true;
			}
			s_objects.Clear(); s_toDestroy.Clear(); s_pendingScene = null; s_pendingOp = null; s_pendingIO.Clear();
			Time.Reset(); s_fixedTime = 0f; s_loadedLevel = ""; Resources.Reset(); AndroidDevice.TimeZoneId = null;
		}
		internal static void Register(GameObject go) { s_objects.Add(go); }
		internal static IEnumerable<GameObject> LiveObjects() { return s_objects.Where(o => !o.m_destroyed).ToList(); }

		// ---- the frame ----
		internal static void Frame()
		{
			WaitForIO();
			Time.Advance(FrameRunner.FrameTime);
			foreach (MonoBehaviour b in Behaviours()) if (!b.m_started && b.isActiveAndEnabled) { b.m_started = true; InvokeByName(b, "Start", null, true); }	// Start may be a coroutine
			for (; s_fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f; s_fixedTime += Time.fixedDeltaTime)	// the physics steps the frame's time holds
				foreach (MonoBehaviour b in Behaviours()) if (b.m_started && b.isActiveAndEnabled) Call(b, "FixedUpdate");
			foreach (MonoBehaviour b in Behaviours()) if (b.m_started && b.isActiveAndEnabled) Call(b, "Update");
			foreach (MonoBehaviour b in Behaviours()) RunInvokes(b);
			foreach (MonoBehaviour b in Behaviours()) StepRoutines(b, false);
			foreach (MonoBehaviour b in Behaviours()) if (b.m_started && b.isActiveAndEnabled) Call(b, "LateUpdate");
			foreach (MonoBehaviour b in Behaviours()) StepRoutines(b, true);
			ProcessDestroy();
			if (s_pendingScene != null) LoadPendingScene();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return s_objects.Where(o => !o.m_destroyed && o.activeInHierarchy)
				.SelectMany(o => o.m_components.OfType<MonoBehaviour>()).Where(b => !b.m_destroyed).ToList();
		}

		static void WaitForIO()
		{
			// What is in flight on the network or the disk is let finish between two frames (30 s at most), so that a run
			// does not depend on how busy the machine is.
			var until = DateTime.UtcNow.AddSeconds(30);
			lock (s_pendingIO)
			{
				while (s_pendingIO.Count > 0 && DateTime.UtcNow < until)
				{
					s_pendingIO.RemoveAll(done => done());
					if (s_pendingIO.Count > 0) System.Threading.Thread.Sleep(1);
				}
				s_pendingIO.Clear();
			}
		}

		// ---- life cycle ----
		internal static Component AddComponent(GameObject go, Type type, bool runLifeCycle)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && go.FindComponent(t) == null) AddComponent(go, t, runLifeCycle);
			if (type == typeof(Transform)) return go.transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.m_components.Add(c);
			SerializedDefaults(c);
			if (runLifeCycle && go.activeInHierarchy) Wake(c);
			return c;
		}

		internal static void WakeTree(GameObject go)
		{
			foreach (Transform t in go.transform.SelfAndDescendants().ToList())
				foreach (Component c in t.m_gameObject.m_components.ToList()) if (t.m_gameObject.activeInHierarchy) Wake(c);
		}
		internal static void Wake(Component c)
		{
			if (c.m_destroyed) return;
			if (!c.m_awoken) { c.m_awoken = true; if (c is MonoBehaviour) Call(c, "Awake"); }
			if (c is Behaviour b && b.enabled && !c.m_enabledCalled && !c.m_destroyed && c.m_gameObject.activeInHierarchy)
			{
				c.m_enabledCalled = true;
				if (c is MonoBehaviour) Call(c, "OnEnable");
			}
		}
		static void Sleep(Component c)
		{
			if (!c.m_enabledCalled) return;
			c.m_enabledCalled = false;
			if (c is MonoBehaviour mb) { Call(c, "OnDisable"); mb.m_routines.Clear(); }
		}

		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			foreach (Transform t in go.transform.SelfAndDescendants().ToList())
			{
				if (now && !t.m_gameObject.activeInHierarchy) continue;
				foreach (Component c in t.m_gameObject.m_components.ToList())
					if (now) Wake(c); else Sleep(c);
			}
		}
		internal static void EnabledChanged(Behaviour b)
		{
			if (b.m_gameObject == null || !b.m_gameObject.activeInHierarchy) return;
			if (b.enabled) Wake(b); else Sleep(b);
		}

		static readonly ConditionalWeakTable<Type, Dictionary<string, MethodInfo>> s_methods = new ConditionalWeakTable<Type, Dictionary<string, MethodInfo>>();
		static MethodInfo Method(Type type, string name, int argc)
		{
			var cache = s_methods.GetOrCreateValue(type);
			string key = name + "/" + argc;
			lock (cache)
			{
				if (cache.TryGetValue(key, out MethodInfo m)) return m;
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == argc)
						?? (argc == 0 ? null : t.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0));
				cache[key] = m;
				return m;
			}
		}
		static void Call(Component c, string name) { CallByName(c, name, null); }

		/// <summary>Calls the method of that name (with the value if it takes one); the result is returned.</summary>
		internal static object CallByName(object target, string name, object value)
		{
			MethodInfo m = Method(target.GetType(), name, value == null ? 0 : 1) ?? Method(target.GetType(), name, 1);
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { ReportException(e.InnerException); return null; }
		}
		internal static bool InvokeByName(object target, string name, object value, bool startRoutine)
		{
			MethodInfo m = Method(target.GetType(), name, value == null ? 0 : 1) ?? Method(target.GetType(), name, 1);
			if (m == null) return false;
			object r = CallByName(target, name, value);
			if (startRoutine && r is IEnumerator e && target is MonoBehaviour mb) StartRoutine(mb, e, name);
			return true;
		}

		/// <summary>An exception in a script is logged and the frame goes on, as in Unity.</summary>
		public static Action<Exception> OnException = e => Console.Error.WriteLine("[Unity] exception: " + e);
		internal static void ReportException(Exception e) { OnException?.Invoke(e); }

		// ---- Invoke ----
		internal class Invocation
		{
			public readonly string Method; public float At; public readonly float Rate;
			public Invocation(string m, float at, float rate) { Method = m; At = at; Rate = rate; }
		}
		static void RunInvokes(MonoBehaviour b)
		{
			foreach (Invocation i in b.m_invokes.ToList())
			{
				if (Time.time < i.At || b.m_destroyed || !b.m_invokes.Contains(i)) continue;
				if (i.Rate < 0f) b.m_invokes.Remove(i); else i.At += Math.Max(i.Rate, FrameRunner.FrameTime);
				CallByName(b, i.Method, null);
			}
		}

		// ---- coroutines ----
		internal class Routine
		{
			public readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
			public IEnumerator Root; public string MethodName; public Coroutine Handle;
			public object Waiting; public bool Done;
		}
		internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator e, string methodName = null)
		{
			var r = new Routine { Root = e, MethodName = methodName, Handle = new Coroutine() };
			r.Handle.m_routine = r;
			r.Stack.Push(e);
			if (!b.isActiveAndEnabled && !(b.m_gameObject != null && b.m_gameObject.activeInHierarchy))
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				r.Done = true;
				return r.Handle;
			}
			b.m_routines.Add(r);
			Advance(b, r);
			return r.Handle;
		}
		internal static void StopRoutines(MonoBehaviour b, Func<Routine, bool> which)
		{
			foreach (Routine r in b.m_routines.Where(which).ToList()) { r.Done = true; b.m_routines.Remove(r); }
		}
		static bool Ready(object w, bool endOfFrame)
		{
			switch (w)
			{
				case null: return !endOfFrame;
				case WaitForEndOfFrame _: return endOfFrame;
				case WaitForSeconds s: return !endOfFrame && Time.time >= s.m_until;
				case Coroutine c: return c.m_routine == null || c.m_routine.Done;
				case CustomYieldInstruction y: return !y.keepWaiting;
				case AsyncOperation op: return op.isDone;
				case WWW www: return www.isDone;
				default: return !endOfFrame;
			}
		}
		static void StepRoutines(MonoBehaviour b, bool endOfFrame)
		{
			foreach (Routine r in b.m_routines.ToList())
			{
				if (r.Done || b.m_destroyed || !b.m_routines.Contains(r)) continue;
				if (!Ready(r.Waiting, endOfFrame)) continue;
				Advance(b, r);
			}
		}
		static void Advance(MonoBehaviour b, Routine r)
		{
			while (r.Stack.Count > 0)
			{
				IEnumerator top = r.Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { ReportException(e); more = false; r.Stack.Clear(); break; }
				if (r.Done) return;
				if (!more) { r.Stack.Pop(); r.Waiting = null; continue; }
				object y = top.Current;
				if (y is WaitForSeconds s) s.m_until = Time.time + s.m_seconds;
				if (y is IEnumerator nested) { r.Stack.Push(nested); continue; }
				r.Waiting = y;
				if (y is Coroutine c && (c.m_routine == null || c.m_routine.Done)) continue;
				return;
			}
			r.Done = true;
			b.m_routines.Remove(r);
		}

		// ---- destruction ----
		internal static void ScheduleDestroy(Object obj, float t) { s_toDestroy.Add((obj, Time.time + t)); }
		static void ProcessDestroy()
		{
			foreach (var d in s_toDestroy.ToList())
			{
				if (d.time > Time.time + 1e-4f) continue;
				s_toDestroy.Remove(d);
				DestroyNow(d.obj);
			}
		}
		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is Transform tr) obj = tr.m_gameObject;
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToList())
				{
					foreach (Component c in t.m_gameObject.m_components.ToList()) DestroyComponent(c);
					t.m_gameObject.m_destroyed = true;
				}
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				s_objects.RemoveAll(o => o.m_destroyed);
			}
			else if (obj is Component comp) { DestroyComponent(comp); comp.m_gameObject.m_components.Remove(comp); }
			else obj.m_destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c.m_destroyed) return;
			Sleep(c);
			if (c.m_awoken && c is MonoBehaviour) Call(c, "OnDestroy");
			if (c is MonoBehaviour mb) { mb.m_routines.Clear(); mb.m_invokes.Clear(); }
			c.m_destroyed = true;
		}

		// ---- scenes ----
		internal static void RequestScene(string name, bool additive, AsyncOperation op)
		{
			s_pendingScene = name; s_pendingAdditive = additive; s_pendingOp = op;
		}
		static void LoadPendingScene()
		{
			string name = s_pendingScene; bool additive = s_pendingAdditive; AsyncOperation op = s_pendingOp;
			s_pendingScene = null; s_pendingOp = null;
			if (!additive)
			{
				foreach (GameObject go in s_objects.Where(o => !o.m_destroyed && o.transform.m_parent == null && !o.m_dontDestroy).ToList())
					DestroyNow(go);
				s_loadedLevel = name;
			}
			Type root = SceneScript(name);
			if (root == null) Debug.LogWarning("scene " + name + " has no script");
			else CreateWithPlaceholders(name, root, false);
			foreach (MonoBehaviour b in Behaviours()) CallByName(b, "OnLevelWasLoaded", 0);	// Unity's message after a scene loads
			if (op != null) op.m_done = true;
		}
		/// <summary>The loaded scene's root object (named after the scene, carrying its root script), or null.</summary>
		internal static GameObject SceneRoot()
		{
			return s_objects.FirstOrDefault(o => !o.m_destroyed && !o.m_isAsset && o.transform.m_parent == null && o.name == s_loadedLevel);
		}
		/// <summary>Scenes whose root script carries none of the names below (the scene files are not in the repository).</summary>
		static readonly Dictionary<string, string> s_sceneScripts = new Dictionary<string, string> { { "FriendMatchList", "FriendMatchScene" } };
		/// <summary>The root script of scene NAME: NAME + "Scene", NAME + "Manager", NAME, a cut scene's "CS_" + NAME,
		/// NAME + "Main" (letter case aside), or null.</summary>
		public static Type SceneScript(string name)
		{
			if (s_sceneScripts.TryGetValue(name, out string script)) name = script;
			foreach (string n in new[] { name + "Scene", name + "Manager", name, "CS_" + name, name + "Main" })
			{
				Type t = FindType(n, typeof(MonoBehaviour), true);
				if (t != null) return t;
			}
			return null;
		}

		internal static Type FindType(string name, Type baseType = null, bool ignoreCase = false)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic) continue;
				Type t;
				try { t = a.GetType(name, false, ignoreCase); } catch { t = null; }
				if (t != null && !t.IsAbstract && (baseType == null || baseType.IsAssignableFrom(t))) return t;
			}
			return null;
		}

		// ---- placeholders for serialized references ----
		internal static GameObject CreateWithPlaceholders(string name, Type script, bool asset)
		{
			var go = new GameObject(name, asset) { m_placeholder = true };	// of a scene's or prefab's object only its own script is known
			if (script != null)
			{
				AddComponent(go, script, false);
				FillPlaceholders(go, 1, null);
			}
			if (!asset) WakeTree(go);
			return go;
		}
		const int PlaceholderDepth = 4;	// a scene script, its windows, their controls, the controls' parts (a label, a list)
		const int PrefabDepth = 3;	// prefabs in prefabs
		static void FillPlaceholders(GameObject go, int depth, Component owner, int prefabs = 0)
		{
			foreach (Component c in go.m_components.ToList()) if (!(c is Transform)) FillPlaceholders(c, depth, owner, prefabs);
		}
		/// <summary>Fills a placeholder script's serialized references as its scene would have: blank objects (to a
		/// small depth), and the wiring of a control to the script that refers to it (see SceneWiring).</summary>
		internal static void FillPlaceholders(Component c, int depth, Component owner, int prefabs = 0)
		{
			GameObject go = c.m_gameObject;
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				Type ft = f.FieldType;
				if (SceneWiring.Wire(c, f, owner, go.name) || NominalSize(c, f) || depth > PlaceholderDepth || FilledWhenEmpty(c.GetType(), f)) continue;
				if (ft.IsArray && ft.GetArrayRank() == 1 && f.GetValue(c) is Array array)
				{
					// a scene's list of objects has a few entries (if the script did not size it); each is filled
					if (array.Length == 0 && IsPlaceholderType(ft.GetElementType()))
						f.SetValue(c, array = Array.CreateInstance(ft.GetElementType(), NominalArrayLength));
					for (int i = 0; i < array.Length; i++)
						if (array.GetValue(i) == null) array.SetValue(Placeholder(go, f.Name + "[" + i + "]", ft.GetElementType(), c, depth, prefabs), i);
				}
				else if (f.GetValue(c) == null) f.SetValue(c, Placeholder(go, f.Name, ft, c, depth, prefabs, Instantiated(c.GetType(), f)));
			}
			SceneContent.Add(c, depth, prefabs);
			if (depth <= PlaceholderDepth) SceneWiring.AddHandlerControls(c);
		}
		static readonly Type[] s_art = { typeof(Texture), typeof(Material), typeof(Mesh), typeof(Shader), typeof(AudioClip), typeof(Motion) };
		const int NominalArrayLength = 4;
		static bool IsPlaceholderType(Type ft)
		{
			if (ft.IsAbstract && ft != typeof(Component) || ft.IsInterface || ft.ContainsGenericParameters) return false;
			return IsArt(ft) || ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft);
		}
		static bool IsArt(Type ft) { return s_art.Any(a => a.IsAssignableFrom(ft)); }
		/// <summary>A blank object standing for what a placeholder's field refers to (null: not an object type). What its
		/// script instantiates is a prefab; a GameObject one carries the game's script named after it (resultScreen:
		/// GameResultScreen), as a prefab is made for its script.</summary>
		internal static object Placeholder(GameObject go, string name, Type ft, Component c, int depth, int prefabs, bool instantiated = false)
		{
			if (ft.IsAbstract && typeof(MonoBehaviour).IsAssignableFrom(ft)) ft = SceneWiring.Concrete(ft, name, c) ?? ft;	// the scene's object had a subclass
			if (!IsPlaceholderType(ft)) return null;
			// a part of a scene (or a prefab made in it) that refers to a script of the kind that holds it, or of the
			// scene's root script, means that one
			if (typeof(MonoBehaviour).IsAssignableFrom(ft))
			{
				for (Transform t = go.transform.m_parent; t != null; t = t.m_parent)
					if (t.m_gameObject.FindComponent(ft) is Component holder) return holder;
				if (SceneRoot()?.FindComponent(ft) is Component sceneScript) return sceneScript;
			}
			if (IsArt(ft))
			{
				// missing art is a blank asset
				var asset = (Object)Activator.CreateInstance(ft == typeof(Texture) ? typeof(Texture2D) : ft, true);
				asset.name = name;
				return asset;
			}
			bool prefab = instantiated || name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
			var child = new GameObject(name, go.m_isAsset || prefab) { m_placeholder = true, m_placeholderFor = c.GetType() };
			if (!prefab) child.transform.SetParent(go.transform, false);	// a prefab's parts are in its tree; another prefab is not
			Component comp = null;
			if (ft != typeof(GameObject) && ft != typeof(Transform) && ft != typeof(Component)) comp = AddComponent(child, ft, false);
			else if (instantiated && SceneWiring.NamedAfter(name) is Type script) AddComponent(child, script, false);
			// a prefab is an asset of its own (referring to no scene object), filled from its top, a few prefabs deep
			if (prefab) FillPlaceholders(child, prefabs < PrefabDepth ? 1 : depth + 1, null, prefabs + 1);
			else FillPlaceholders(child, depth + 1, c, prefabs);
			if (comp != null && !prefab && ClosedInScene(ft)) child.m_activeSelf = false;
			return ft == typeof(GameObject) ? (object)child : ft == typeof(Transform) || ft == typeof(Component) ? child.transform : comp;
		}
		/// <summary>What is placed in a scene has a size: a placeholder's width, height or size (a number its script
		/// leaves at 0 for the scene to set) is given a nominal one. True for every number field (no object to make).</summary>
		static bool NominalSize(Component c, FieldInfo f)
		{
			if (f.FieldType != typeof(int) && f.FieldType != typeof(float)) return false;
			if (!System.Text.RegularExpressions.Regex.IsMatch(f.Name, "(^|[a-z_])(width|height|size|Width|Height|Size)($|[A-Z_])")) return true;
			if (Convert.ToDouble(f.GetValue(c)) == 0) f.SetValue(c, Convert.ChangeType(NominalSizeValue, f.FieldType));
			return true;
		}
		const int NominalSizeValue = 32;
		/// <summary>A placeholder stands for a scene object or prefab whose components are not known: a script that
		/// asks it for a script component it lacks, named like the object's place, gets one, made as a placeholder, since
		/// the scene's object had what its scripts ask of it. An abstract type gives its subclass named like the place
		/// (see SceneWiring.NamedLike).</summary>
		internal static Component PlaceholderComponent(GameObject go, Type type)
		{
			if (!typeof(MonoBehaviour).IsAssignableFrom(type) || type == typeof(MonoBehaviour) || type.Namespace == "UnityEngine") return null;
			// asked for another kind of what it carries (a Foul of a CutScene, a GoalKeeper of a FieldPlayer: both Players), it is
			// not of that kind
			if (go.m_components.Any(c => KindsOf(c.GetType()).Any(k => type.IsSubclassOf(k)))) return null;
			type = AskedByItsScript(go) && !type.IsAbstract ? type : SceneWiring.NamedLike(type, go);
			if (type == null) return null;
			Component c = AddComponent(go, type, false);
			FillPlaceholders(c, 1, null);
			if (!go.m_isAsset) WakeTree(go);
			return c;
		}
		// the game's classes a script derives from
		static IEnumerable<Type> KindsOf(Type t)
		{
			for (t = t.BaseType; t != null && t != typeof(MonoBehaviour) && t.Assembly != typeof(Engine).Assembly; t = t.BaseType) yield return t;
		}
		/// <summary>A field its script both tests for null and fills itself (in any of its methods: "if (playerTeam == null)
		/// playerTeam = ...", CutScene's shooter_PK) is the script's own state, set as it runs: its scene left it empty.</summary>
		static bool FilledWhenEmpty(Type type, FieldInfo f)
		{
			if (!s_filledWhenEmpty.TryGetValue(type, out HashSet<FieldInfo> set))
			{
				var tested = new HashSet<FieldInfo>(); var stored = new HashSet<FieldInfo>();
				foreach (List<(OpCode op, object arg)> code in ScriptCode(type))
					for (int i = 1; i + 1 < code.Count; i++)
					{
						if (!(code[i].arg is FieldInfo fi)) continue;
						if (code[i].op == OpCodes.Ldfld && IsNullTest(code, i + 1)) tested.Add(fi);
						if (code[i].op == OpCodes.Stfld && code[i - 1].op != OpCodes.Ldnull) stored.Add(fi);
					}
				tested.IntersectWith(stored);
				s_filledWhenEmpty[type] = set = tested;
			}
			return set.Contains(f);
		}
		/// <summary>A window its script opens and closes itself (sets its own object active in a method, as an
		/// OpendWindow does) was placed closed, inactive, in its scene, unless the script closes it itself as it wakes
		/// (in Awake, Start or OnEnable, or a method of its own that these call).</summary>
		static bool ClosedInScene(Type type)
		{
			if (s_closedInScene.TryGetValue(type, out bool closed)) return closed;
			var methods = new List<MethodBase>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) methods.AddRange(t.GetMethods(All | BindingFlags.DeclaredOnly));
			var waking = methods.Where(m => m.Name == "Awake" || m.Name == "Start" || m.Name == "OnEnable").ToList();
			waking.AddRange(waking.SelectMany(m => ReadIL(m)).Select(i => i.arg as MethodBase).Where(m => m != null && m.DeclaringType.IsAssignableFrom(type)).ToList());
			closed = methods.Except(waking).Any(m => SetsOwnActive(m, OpCodes.Ldc_I4_1)) && !waking.Any(m => SetsOwnActive(m, OpCodes.Ldc_I4_0));
			return s_closedInScene[type] = closed;
		}
		static readonly Dictionary<Type, bool> s_closedInScene = new Dictionary<Type, bool>();
		// "gameObject.SetActive(value)" or "gameObject.SetActiveRecursively(value)" on the script's own object
		static bool SetsOwnActive(MethodBase m, OpCode value)
		{
			List<(OpCode op, object arg)> code = ReadIL(m);
			for (int i = 3; i < code.Count; i++)
				if (code[i].arg is MethodInfo set && set.DeclaringType == typeof(GameObject) && (set.Name == "SetActive" || set.Name == "SetActiveRecursively")
					&& code[i - 1].op == value && code[i - 2].arg is MethodInfo get && get.Name == "get_gameObject" && code[i - 3].op == OpCodes.Ldarg_0)
					return true;
			return false;
		}
		/// <summary>A field its script passes to Instantiate (in any of its methods: "Instantiate(resultScreen, pos, rot)").</summary>
		static bool Instantiated(Type type, FieldInfo f)
		{
			if (!s_instantiated.TryGetValue(type, out HashSet<FieldInfo> set))
			{
				s_instantiated[type] = set = new HashSet<FieldInfo>();
				foreach (List<(OpCode op, object arg)> code in ScriptCode(type))
					for (int i = 0; i < code.Count; i++)
					{
						if (code[i].op != OpCodes.Ldfld || !(code[i].arg is FieldInfo fi)) continue;
						// the next call (past the position and rotation's values) is Instantiate
						int j = i + 1;
						while (j < code.Count && (code[j].op != OpCodes.Call && code[j].op != OpCodes.Callvirt || code[j].arg is MethodInfo v && v.DeclaringType.IsValueType)) j++;
						if (j < code.Count && code[j].arg is MethodInfo call && call.Name == "Instantiate" && call.DeclaringType == typeof(Object)) set.Add(fi);
					}
			}
			return set.Contains(f);
		}
		/// <summary>The strings a script's code stores in fields, with the field (a handler it sets on a control it makes:
		/// methodToInvoke = "OnClickButton").</summary>
		internal static IEnumerable<(FieldInfo field, string value)> StoredStrings(Type type)
		{
			return ScriptCode(type).SelectMany(code => code.Zip(code.Skip(1), (a, b) => (field: b.op == OpCodes.Stfld ? b.arg as FieldInfo : null, value: a.arg as string)))
				.Where(p => p.field != null && p.value != null);
		}
		/// <summary>The code of every method of a script and of the game's scripts it derives from, with its coroutines
		/// and lambdas; read once a type.</summary>
		static List<List<(OpCode op, object arg)>> ScriptCode(Type type)
		{
			if (s_scriptCode.TryGetValue(type, out List<List<(OpCode op, object arg)>> code)) return code;
			code = new List<List<(OpCode op, object arg)>>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (Type x in new[] { t }.Concat(t.GetNestedTypes(BindingFlags.NonPublic)))
					foreach (MethodBase m in x.GetMethods(All | BindingFlags.Static | BindingFlags.DeclaredOnly)) code.Add(ReadIL(m));
			return s_scriptCode[type] = code;
		}
		static readonly Dictionary<Type, List<List<(OpCode op, object arg)>>> s_scriptCode = new Dictionary<Type, List<List<(OpCode op, object arg)>>>();
		static readonly Dictionary<Type, HashSet<FieldInfo>> s_instantiated = new Dictionary<Type, HashSet<FieldInfo>>();
		static readonly Dictionary<Type, HashSet<FieldInfo>> s_filledWhenEmpty = new Dictionary<Type, HashSet<FieldInfo>>();
		static bool IsNullTest(List<(OpCode op, object arg)> code, int i)
		{
			if (code[i].op == OpCodes.Ldnull && i + 1 < code.Count) i++;
			return code[i].op == OpCodes.Call && code[i].arg is MethodInfo m && m.DeclaringType == typeof(Object) && (m.Name == "op_Equality" || m.Name == "op_Inequality" || m.Name == "op_Implicit");
		}
		static readonly Dictionary<short, OpCode> s_opCodes = typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static)
			.Select(x => (OpCode)x.GetValue(null)).ToDictionary(o => o.Value);
		/// <summary>The instructions of a method, with field and method operands resolved (others null).</summary>
		static List<(OpCode op, object arg)> ReadIL(MethodBase m)
		{
			var list = new List<(OpCode, object)>();
			byte[] il = m.GetMethodBody()?.GetILAsByteArray();
			for (int p = 0; il != null && p < il.Length;)
			{
				short v = il[p++];
				if (v == 0xFE) v = (short)(0xFE00 | il[p++]);
				if (!s_opCodes.TryGetValue(v, out OpCode op)) break;
				int size = op.OperandType == OperandType.InlineNone ? 0 : op.OperandType == OperandType.ShortInlineBrTarget || op.OperandType == OperandType.ShortInlineI
					|| op.OperandType == OperandType.ShortInlineVar ? 1 : op.OperandType == OperandType.InlineVar ? 2 : op.OperandType == OperandType.InlineI8
					|| op.OperandType == OperandType.InlineR ? 8 : op.OperandType == OperandType.InlineSwitch ? 4 + 4 * BitConverter.ToInt32(il, p) : 4;
				object arg = null;
				if (op.OperandType == OperandType.InlineField || op.OperandType == OperandType.InlineMethod)
					try { arg = m.Module.ResolveMember(BitConverter.ToInt32(il, p)); } catch (Exception) { }
				else if (op.OperandType == OperandType.InlineString) arg = m.Module.ResolveString(BitConverter.ToInt32(il, p));
				list.Add((op, arg));
				p += size;
			}
			return list;
		}
		/// <summary>True if the game's code asking go for a component is a script on go itself or the script whose field
		/// go fills (or a clone of it): the object was made for that script, with the parts it asks for (a NumberRenderer's
		/// Label, a star prefab's PackedSprite), while another script may ask an object what kind it is.</summary>
		static bool AskedByItsScript(GameObject go)
		{
			foreach (System.Diagnostics.StackFrame frame in new System.Diagnostics.StackTrace().GetFrames())
			{
				Type t = frame.GetMethod()?.DeclaringType;
				if (t == null || t.Assembly == typeof(Engine).Assembly) continue;
				while (t.IsDefined(typeof(CompilerGeneratedAttribute), false) && t.DeclaringType != null) t = t.DeclaringType;	// coroutines, lambdas
				return go.m_components.Any(c => !(c is Transform) && t.IsInstanceOfType(c)) || go.m_placeholderFor != null && t.IsAssignableFrom(go.m_placeholderFor);
			}
			return false;
		}
		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
						yield return f;
		}
		/// <summary>Unity's serializer leaves no public string, array or list null.</summary>
		static void SerializedDefaults(Component c)
		{
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				if (f.GetValue(c) != null) continue;
				Type ft = f.FieldType;
				if (ft == typeof(string)) f.SetValue(c, "");
				else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
				else f.SetValue(c, SerializedValue(ft));
			}
		}
		/// <summary>Nor a field (or an array's entry) of a [Serializable] class of the game's: a new one, else null.</summary>
		internal static object SerializedValue(Type ft)
		{
			return ft.IsClass && !ft.IsAbstract && ft != typeof(object) && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false)
				&& ft.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(ft) : null;
		}

		// ---- Instantiate ----
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.m_gameObject;
			if (srcGo == null)
			{
				Object copy = original.CloneShallow();
				copy.ResetId(); copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(srcGo, null, map);
			clone.name = srcGo.name + "(Clone)";
			foreach (Object o in map.Values.ToList()) if (o is Component c && !(c is Transform)) Remap(c, map);
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			foreach (Transform t in clone.transform.SelfAndDescendants().ToList())
				if (t.m_gameObject.activeInHierarchy)
					foreach (Component c in t.m_gameObject.m_components.ToList()) Wake(c);
			return map[original];
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			go.m_activeSelf = src.m_activeSelf; go.m_placeholder = src.m_placeholder; go.m_placeholderFor = src.m_placeholderFor;
			map[src] = go; map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (parent != null) { go.transform.m_parent = parent; parent.m_children.Add(go.transform); }
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				var copy = (Component)c.CloneShallow();
				copy.ResetId();
				copy.m_gameObject = go; copy.m_awoken = false; copy.m_started = false; copy.m_enabledCalled = false;
				if (copy is MonoBehaviour mb)
				{
					typeof(MonoBehaviour).GetField("m_routines", All).SetValue(mb, new List<Routine>());
					typeof(MonoBehaviour).GetField("m_invokes", All).SetValue(mb, new List<Invocation>());
				}
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_children) CloneTree(child.m_gameObject, go.transform, map);
			return go;
		}
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || f.DeclaringType.Assembly == typeof(Engine).Assembly && f.DeclaringType.Namespace == "UnityEngine" && f.Name.StartsWith("m_")) continue;
					object v = f.GetValue(c);
					if (v is Object o) { if (map.TryGetValue(o, out Object n)) f.SetValue(c, n); }
					else if (v is Array a && !(v is string))
					{
						var copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++) if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object n)) copy.SetValue(n, i);
						f.SetValue(c, copy);
					}
					else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						var copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object n) ? n : e);
						f.SetValue(c, copy);
					}
				}
		}
	}
}
