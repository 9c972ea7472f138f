// Stand-in for iTween (the tweening library): MoveTo/MoveFrom, ScaleTo/ScaleFrom/ScaleBy, RotateTo/RotateAdd,
// ColorTo/FadeTo/FadeFrom and ValueTo add an iTween component to the target that changes it over the frames, with
// Time.deltaTime, as iTween does: arguments in a Hash (keys in any case), "time" or "speed", "delay", "easetype",
// "looptype", "islocal", "path" (a Catmull-Rom curve through the points, as iTween draws it), and the "onstart",
// "onupdate", "oncomplete" callbacks, sent by method name to their "...target" (default: the tweened object) with
// their "...params" (ValueTo sends the current value to "onupdate"). A new tween of the same kind on an object
// replaces the one running there. Stop and Pause act on running tweens, Resume on paused ones of a kind.
// "orienttopath" and "looktarget" turn nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each call adds one iTween component, but the start and end values are read only in Begin, once
/// "delay" has run out, and Begin is also where a running tween of the same kind is removed. Update
/// then applies the eased percentage every frame until Complete either loops or destroys the
/// component. Unlike iTween, ValueTo here tweens floats only; a Vector3, Color or Rect "from" or
/// "to" counts as 0. "ignoretimescale" is never read, so tweens always follow the scaled
/// Time.deltaTime.
/// </summary>
public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these eleven names exist here. An "easetype" string that iTween knows but this list
	/// lacks, such as "spring" or "easeInCubic", makes Enum.Parse in Get throw, where iTween
	/// accepts it.
	/// </summary>
	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInOutCubic,
		easeInQuint,
		easeOutExpo,
		easeInOutExpo,
		easeInCirc,
		easeOutCirc,
		linear,
		easeOutElastic
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	// 種類: "move" "scale" "rotate" "rotateadd" "scaleby" "color" "value"
	string m_kind;
	Hashtable m_args;
	float m_time, m_delay, m_running;
	EaseType m_ease;
	LoopType m_loop;
	bool m_started, m_reverse, m_local;
	Vector3 m_from, m_to;
	Vector3[] m_path;
	float m_valueFrom, m_valueTo;
	readonly List<Material> m_materials = new List<Material>();
	readonly List<Color> m_colorsFrom = new List<Color>();
	readonly List<Color> m_colorsTo = new List<Color>();

	/// <summary>
	/// With an odd number of arguments, the last one is dropped silently here; iTween instead logs
	/// an error and returns null.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	// iTween は最初の tween のもたつきを避けるために使う; ここでは準備するものが無い
	public static void Init(GameObject target)
	{
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, "move", args);
	}

	public static void MoveFrom(GameObject target, Hashtable args)
	{
		args = Clean(args);
		bool local = Get(args, "islocal", false);
		Vector3 current = local ? target.transform.localPosition : target.transform.position;
		Vector3 from = Target(args, "position", current);
		if (local)
			target.transform.localPosition = from;
		else
			target.transform.position = from;
		args.Remove("x");
		args.Remove("y");
		args.Remove("z");
		args["position"] = current;
		Launch(target, "move", args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, "scale", args);
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		args = Clean(args);
		Vector3 current = target.transform.localScale;
		target.transform.localScale = Target(args, "scale", current);
		args.Remove("x");
		args.Remove("y");
		args.Remove("z");
		args["scale"] = current;
		Launch(target, "scale", args);
	}

	public static void ScaleBy(GameObject target, Hashtable args)
	{
		Launch(target, "scaleby", args);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, "rotate", args);
	}

	public static void RotateAdd(GameObject target, Hashtable args)
	{
		Launch(target, "rotateadd", args);
	}

	public static void ColorTo(GameObject target, Color color, float time)
	{
		Launch(target, "color", Hash("color", color, "time", time));
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		Launch(target, "color", args);
	}

	public static void FadeFrom(GameObject target, Hashtable args)
	{
		args = Clean(args);
		float alpha = Get(args, "alpha", 0f);
		var originals = new Dictionary<Material, float>();
		foreach (Material m in Materials(target))
		{
			Color c = m.color;
			originals[m] = c.a;
			c.a = alpha;
			m.color = c;
		}
		iTween tween = Launch(target, "color", args);
		tween.m_args["fadeback"] = originals;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, "value", args);
	}

	public static void Stop()
	{
		foreach (iTween tween in FindObjectsOfType(typeof(iTween)))
			tween.Dispose();
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.Dispose();
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.enabled = false;
	}

	// type: "scale" などの種類 (その種類で始まる tween が動き出す)
	public static void Resume(GameObject target, string type)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			if (tween.m_kind.StartsWith(type.ToLowerInvariant()))
				tween.enabled = true;
	}

	static iTween Launch(GameObject target, string kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_kind = kind;
		tween.m_args = Clean(args);
		tween.m_delay = Get(tween.m_args, "delay", 0f);
		tween.m_ease = Get(tween.m_args, "easetype", EaseType.easeOutExpo);
		tween.m_loop = Get(tween.m_args, "looptype", LoopType.none);
		tween.m_local = Get(tween.m_args, "islocal", false);
		return tween;
	}

	// キーを小文字に、数値を float にそろえる (コールバックの引数はそのまま)
	static Hashtable Clean(Hashtable args)
	{
		Hashtable clean = new Hashtable(args.Count);
		foreach (DictionaryEntry e in args)
		{
			string key = e.Key.ToString().ToLowerInvariant();
			object v = e.Value;
			if (!key.EndsWith("params") && (v is int || v is double || v is long))
				v = Convert.ToSingle(v);
			clean[key] = v;
		}
		return clean;
	}

	static T Get<T>(Hashtable args, string key, T fallback)
	{
		object v = args[key];
		if (v is T)
			return (T)v;
		if (v is string && typeof(T).IsEnum)
			return (T)Enum.Parse(typeof(T), (string)v, true);
		return fallback;
	}

	// "key" (Vector3 か Transform) と "x" "y" "z" から目標を作る
	static Vector3 Target(Hashtable args, string key, Vector3 current)
	{
		Vector3 v = current;
		if (args[key] is Vector3)
			v = (Vector3)args[key];
		else if (args[key] is Transform)
			v = key == "scale" ? ((Transform)args[key]).localScale : key == "rotation" ? ((Transform)args[key]).eulerAngles : ((Transform)args[key]).position;
		v.x = Get(args, "x", v.x);
		v.y = Get(args, "y", v.y);
		v.z = Get(args, "z", v.z);
		return v;
	}

	static List<Material> Materials(GameObject target)
	{
		var list = new List<Material>();
		foreach (Renderer r in target.GetComponentsInChildren<Renderer>(true))
			if (r.material != null)
				list.Add(r.material);
		return list;
	}

	void Update()
	{
		if (!m_started)
		{
			if (m_delay > 0f)
			{
				m_delay -= Time.deltaTime;
				return;
			}
			Begin();
		}
		m_running += Time.deltaTime;
		float percentage = m_time > 0f ? Mathf.Clamp01(m_running / m_time) : 1f;
		Apply(m_reverse ? 1f - percentage : percentage);
		Send("onupdate", m_kind == "value" ? (object)Value(m_reverse ? 1f - percentage : percentage) : m_args["onupdateparams"]);
		if (percentage >= 1f)
			Complete();
	}

	void Begin()
	{
		m_started = true;
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.m_started && other.m_kind == m_kind && m_kind != "value")
				other.Dispose();

		Transform t = transform;
		switch (m_kind)
		{
			case "move":
				m_from = m_local ? t.localPosition : t.position;
				if (m_args.ContainsKey("path"))
				{
					var points = new List<Vector3>();
					if (Get(m_args, "movetopath", true))
						points.Add(m_from);
					if (m_args["path"] is Vector3[])
						points.AddRange((Vector3[])m_args["path"]);
					if (points.Count == 0)
						points.Add(m_from);
					m_path = points.ToArray();
				}
				else
				{
					m_to = Target(m_args, "position", m_from);
				}
				break;
			case "scale":
				m_from = t.localScale;
				m_to = Target(m_args, "scale", m_from);
				break;
			case "scaleby":
				m_from = t.localScale;
				m_to = Vector3.Scale(m_from, Target(m_args, "amount", Vector3.one));
				break;
			case "rotate":
				// iTween と同じく、近い方へ回る
				m_from = m_local ? t.localEulerAngles : t.eulerAngles;
				m_to = Target(m_args, "rotation", m_from);
				for (int i = 0; i < 3; i++)
					m_to[i] = m_from[i] + (((m_to[i] - m_from[i]) % 360f + 540f) % 360f - 180f);
				break;
			case "rotateadd":
				m_from = t.localEulerAngles;
				m_to = m_from + Target(m_args, "amount", Vector3.zero);
				break;
			// Only the materials of Renderers on the object and its children are tinted, and only
			// "color" and "alpha" are read. iTween's "r", "g", "b", "a", "amount" and
			// "includechildren" keys have no effect here.
			case "color":
				var fadeBack = m_args["fadeback"] as Dictionary<Material, float>;
				foreach (Material m in Materials(gameObject))
				{
					Color to = m_args["color"] is Color ? (Color)m_args["color"] : m.color;
					if (fadeBack != null)
						to.a = fadeBack.ContainsKey(m) ? fadeBack[m] : to.a;
					else if (m_args.ContainsKey("alpha"))
						to.a = Get(m_args, "alpha", to.a);
					m_materials.Add(m);
					m_colorsFrom.Add(m.color);
					m_colorsTo.Add(to);
				}
				break;
			case "value":
				m_valueFrom = Get(m_args, "from", 0f);
				m_valueTo = Get(m_args, "to", 0f);
				break;
		}

		m_time = Get(m_args, "time", 1f);
		if (m_args.ContainsKey("speed"))
			m_time = Length() / Mathf.Max(Get(m_args, "speed", 1f), 0.0001f);
		Send("onstart", m_args["onstartparams"]);
	}

	// "speed" 指定の時の移動距離
	float Length()
	{
		if (m_path == null)
			return Vector3.Distance(m_from, m_to);
		float length = 0f;
		Vector3 prev = PathPoint(0f);
		int steps = m_path.Length * 20;
		for (int i = 1; i <= steps; i++)
		{
			Vector3 p = PathPoint((float)i / steps);
			length += Vector3.Distance(prev, p);
			prev = p;
		}
		return length;
	}

	void Apply(float percentage)
	{
		float e = Ease(m_ease, percentage);
		Transform t = transform;
		switch (m_kind)
		{
			case "move":
				Vector3 p = m_path != null ? PathPoint(e) : m_from + (m_to - m_from) * e;
				if (m_local)
					t.localPosition = p;
				else
					t.position = p;
				break;
			case "scale":
			case "scaleby":
				t.localScale = m_from + (m_to - m_from) * e;
				break;
			case "rotate":
				if (m_local)
					t.localEulerAngles = m_from + (m_to - m_from) * e;
				else
					t.eulerAngles = m_from + (m_to - m_from) * e;
				break;
			case "rotateadd":
				t.localEulerAngles = m_from + (m_to - m_from) * e;
				break;
			case "color":
				for (int i = 0; i < m_materials.Count; i++)
					m_materials[i].color = m_colorsFrom[i] + (m_colorsTo[i] - m_colorsFrom[i]) * e;
				break;
		}
	}

	float Value(float percentage)
	{
		return m_valueFrom + (m_valueTo - m_valueFrom) * Ease(m_ease, percentage);
	}

	// iTween と同じく、端に制御点を足した Catmull-Rom 曲線
	Vector3 PathPoint(float t)
	{
		if (m_path.Length == 1)
			return m_path[0];
		var pts = new Vector3[m_path.Length + 2];
		Array.Copy(m_path, 0, pts, 1, m_path.Length);
		pts[0] = pts[1] + (pts[1] - pts[2]);
		pts[pts.Length - 1] = pts[pts.Length - 2] + (pts[pts.Length - 2] - pts[pts.Length - 3]);
		int sections = pts.Length - 3;
		int cur = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
		float u = t * sections - cur;
		Vector3 a = pts[cur], b = pts[cur + 1], c = pts[cur + 2], d = pts[cur + 3];
		return .5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	void Complete()
	{
		Send("oncomplete", m_args["oncompleteparams"]);
		if (this == null || !enabled)
			return;
		switch (m_loop)
		{
			case LoopType.none:
				Dispose();
				break;
			case LoopType.loop:
				m_running = 0f;
				break;
			case LoopType.pingPong:
				m_reverse = !m_reverse;
				m_running = 0f;
				break;
		}
	}

	void Send(string callback, object param)
	{
		string method = m_args[callback] as string;
		if (string.IsNullOrEmpty(method))
			return;
		GameObject target = m_args[callback + "target"] as GameObject ?? gameObject;
		if (target == null)
			return;
		if (param != null)
			target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
		else
			target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		enabled = false;
		Destroy(this);
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.linear:
				return t;
			case EaseType.easeInQuad:
				return t * t;
			case EaseType.easeOutQuad:
				return -t * (t - 2f);
			case EaseType.easeInOutQuad:
				return t < .5f ? 2f * t * t : -2f * t * t + 4f * t - 1f;
			case EaseType.easeInOutCubic:
				return t < .5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
			case EaseType.easeInQuint:
				return t * t * t * t * t;
			case EaseType.easeOutExpo:
				return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo:
				if (t <= 0f || t >= 1f)
					return t;
				return t < .5f ? .5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - .5f * Mathf.Pow(2f, -20f * t + 10f);
			case EaseType.easeInCirc:
				return 1f - Mathf.Sqrt(1f - t * t);
			case EaseType.easeOutCirc:
				return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
			case EaseType.easeOutElastic:
				if (t <= 0f || t >= 1f)
					return t;
				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - .075f) * (2f * Mathf.PI) / .3f) + 1f;
		}
		return t;
	}
}
