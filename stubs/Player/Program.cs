// The start, standing in for Unity's player on the phone: starts the game-server stand-in on this machine, points the
// game's settings at it (GAME_SERVER_URL), loads the first scene ("Initial") and runs frames. It reads one command a
// line for what a person does on the phone:
//   click PATH        tap the button at PATH (a GameObject name or path, as GameObject.Find takes it; NAME#N in a
//                     path: the N-th of the objects of that name under one parent, as dump lists them)
//   type PATH TEXT    enter TEXT into the text field at PATH
//   press PATH        put a finger down on the object at PATH, where it is drawn (see UnityEngine.Finger)
//   move PATH         move the finger onto the object at PATH (a drag); move DX DY: by a screen offset (a swipe)
//   release           lift the finger
//   touch PATH        press and release on the object at PATH
//   frames N          run N frames
//   dump              the active objects with their texts and button states (the renderer's stand-in)
//   log               what the game sent the server since the last log (the server's log: API, request -> answer)
//   quit
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	static int Main(string[] args)
	{
		string data = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "bfb-player");
		var server = GameServer.Server.Start();
		try
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
			Assembly.Load("Game");
			FrameRunner.Setup(data);
			Console.WriteLine("server " + server.Url + ", data " + data);
			if (Engine.SceneScript("Initial") == null) Console.WriteLine("scene Initial has no script");
			Application.LoadLevel("Initial");
			FrameRunner.RunFrames(1);
			string line;
			int logged = 0;
			while ((line = Console.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				switch (words[0])
				{
					case "quit": return 0;
					case "frames": FrameRunner.RunFrames(words.Length > 1 ? int.Parse(words[1]) : 1); break;
					case "dump": Console.Write(Dump()); break;
					case "log": foreach (string l in server.Log.Skip(logged)) { Console.WriteLine(l); logged++; } break;
					case "click": Console.WriteLine(Act(line.Trim().Substring(words[0].Length).Trim(), "Tap", new object[0])); break;	// a name may hold spaces
					case "type": Console.WriteLine(Act(words.Length > 1 ? words[1] : "", "Type", new object[] { words.Length > 2 ? words[2] : "" })); break;
					case "press": case "move": case "release": case "touch": Console.WriteLine(Gesture(words[0], line.Trim().Substring(words[0].Length).Trim())); break;
					default: Console.WriteLine("commands (PATH: names from dump, NAME#N the N-th of a name): click PATH, type PATH TEXT, press PATH, move PATH, move DX DY, release, touch PATH, frames N, dump, log, quit"); break;
				}
			}
		}
		finally { server.Stop(); }
		return 0;
	}

	/// <summary>Finds the object and the control on it that answers to a finger (Tap) or a keyboard (Type).</summary>
	public static string Act(string path, string action, object[] args)
	{
		GameObject go = Find(path);
		if (go == null) return "no active object " + path;
		foreach (Component c in go.GetComponents(typeof(Component)))
		{
			MethodInfo m = c.GetType().GetMethod(action, args.Select(a => a.GetType()).ToArray());
			if (m == null) continue;
			string done = "ok " + action.ToLowerInvariant() + " " + PathOf(go.transform);
			m.Invoke(c, args);
			FrameRunner.Step();
			return done;
		}
		return "nothing to " + action.ToLowerInvariant() + " on " + path;
	}

	/// <summary>The finger: down on an object (press, touch), onto an object or by a screen offset (move), lifted
	/// (release, and touch after a frame); a frame runs after each change, in which the game sees it.</summary>
	public static string Gesture(string verb, string target)
	{
		Vector2 at = Finger.position;
		string[] offset = target.Split(' ');
		var number = System.Globalization.CultureInfo.InvariantCulture;
		if (verb == "move" && offset.Length == 2 && float.TryParse(offset[0], number, out float dx) && float.TryParse(offset[1], number, out float dy)) at += new Vector2(dx, dy);
		else if (verb != "release")
		{
			GameObject go = Find(target);
			if (go == null) return "no active object " + target;
			Vector2? point = Finger.ScreenPointOf(go);
			if (point == null) return target + " is not on the screen";
			at = point.Value;
			target = PathOf(go.transform);
		}
		if (verb == "move") Finger.Move(at); else if (verb == "release") Finger.Release(); else Finger.Press(at);
		FrameRunner.Step();
		if (verb == "touch") { Finger.Release(); FrameRunner.Step(); }
		return "ok " + verb + (verb == "release" ? "" : " " + target) + " at " + at;
	}

	public static string Dump()
	{
		var sb = new System.Text.StringBuilder();
		sb.AppendLine("scene " + Application.loadedLevelName);
		foreach (GameObject go in FrameRunner.AllObjects.Where(g => g.activeInHierarchy))
		{
			sb.Append(PathOf(go.transform));
			foreach (Component c in go.GetComponents(typeof(Component)))
			{
				if (c is Transform) continue;
				sb.Append(" [" + c.GetType().Name);
				foreach (string n in new[] { "Text", "text" })
				{
					PropertyInfo p = c.GetType().GetProperty(n, BindingFlags.Public | BindingFlags.Instance, null, typeof(string), Type.EmptyTypes, null);
					string v = p != null && p.CanRead ? p.GetValue(c) as string : null;
					if (!string.IsNullOrEmpty(v)) { sb.Append(" \"" + v.Replace("\n", "\\n") + "\""); break; }
				}
				MemberInfo enabled = c.GetType().GetMember("controlIsEnabled").FirstOrDefault();
				object e = enabled is PropertyInfo ep ? ep.GetValue(c) : enabled is FieldInfo ef ? ef.GetValue(c) : null;
				if (e is bool b && !b) sb.Append(" disabled");
				sb.Append("]");
			}
			sb.AppendLine();
		}
		return sb.ToString();
	}

	/// <summary>The active object at path, as GameObject.Find takes it; a name of the path may be NAME#N, the N-th
	/// (from 1) of the active objects of that name under one parent, as dump lists them.</summary>
	public static GameObject Find(string path)
	{
		if (!path.Contains('#')) return GameObject.Find(path);
		string[] want = path.Trim('/').Split('/');
		return FrameRunner.AllObjects.Where(g => g.activeInHierarchy).FirstOrDefault(g =>
		{
			string[] have = PathOf(g.transform).Split('/');
			return have.Length >= want.Length && (!path.StartsWith("/") || have.Length == want.Length)
				&& want.Select((w, i) => have[have.Length - want.Length + i] is string h && (h == w || h == w + "#1")).All(b => b);
		});
	}

	/// <summary>The object's path as dump lists it: a name shared by active objects under one parent gets #N.</summary>
	public static string PathOf(Transform t)
	{
		var same = (t.parent == null ? FrameRunner.AllObjects.Where(g => g.transform.parent == null) : t.parent.Cast<Transform>().Select(c => c.gameObject))
			.Where(g => g.activeInHierarchy && g.name == t.name).ToList();
		string name = same.Count > 1 && same.Contains(t.gameObject) ? t.name + "#" + (same.IndexOf(t.gameObject) + 1) : t.name;
		return t.parent == null ? name : PathOf(t.parent) + "/" + name;
	}
}
