// Part of the EZ GUI stand-in: how the scenes' EZ GUI controls were wired to their scripts. The scenes and prefabs
// are not in the repository; the Unity stand-in makes blank placeholders for the objects a script refers to and asks
// here what the scene had set on them (the names the scripts use are all there is to go by):
// - a control (a component with a script reference and "methodToInvoke..." method names, as EZ GUI's controls and the
//   game's own have) that a script refers to calls that script: its handler named like the control (buttonStart ->
//   OnButtonClickStart, okButton -> OnButtonClickOkFor..., regionChoice -> OnChoicePanelNameRegion; handlers are named
//   On..., on... or Click...), else a method of its own named like it (skipButton -> SkipAction), else its only one;
// - a button handler of a placeholder script that none of its controls calls (a button of the scene that no field
//   refers to, e.g. a window's "agree" button) gets a blank button of its own, named after the method, in each
//   object of the script named as its buttons (objDeviceChangeButton) or else on the script's object;
// - a script asked of a placeholder (see Engine.PlaceholderComponent) is given to it if it is named like the object's
//   place (prefabDialog: SystemDialog); an abstract one is its subclass named most like it
//   (regionChoice/list and ListGenerator -> CreateRegionListGenerator).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

internal static class SceneWiring
{
	const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

	// Unity's own messages (parameterless, named On...): not handlers of a control.
	static readonly HashSet<string> s_unityMessages = new HashSet<string> {
		"OnEnable", "OnDisable", "OnDestroy", "OnApplicationQuit", "OnApplicationPause", "OnApplicationFocus",
		"OnLevelWasLoaded", "OnBecameVisible", "OnBecameInvisible", "OnGUI", "OnDrawGizmos", "OnDrawGizmosSelected",
		"OnValidate", "OnPreRender", "OnPostRender", "OnRenderObject", "OnWillRenderObject", "OnPreCull", "OnMouseDown",
		"OnMouseUp", "OnMouseUpAsButton", "OnMouseEnter", "OnMouseExit", "OnMouseOver", "OnMouseDrag",
		"OnTransformParentChanged", "OnTransformChildrenChanged", "OnAnimatorMove" };

	/// <summary>Sets field f of control c (on the placeholder named place, made for a field of owner, if any) as the
	/// scene did: the script reference is the owner, an empty method name the owner's handler for it (a prefab's control
	/// has none: it is set by the script that makes it). False: not such a field.</summary>
	internal static bool Wire(Component c, FieldInfo f, Component owner, string place)
	{
		if (!IsControl(c.GetType())) return false;
		if (f.FieldType == typeof(MonoBehaviour))
		{
			if (f.GetValue(c) == null && owner is MonoBehaviour) f.SetValue(c, owner);
			return true;
		}
		if (IsMethodName(f))
		{
			if (string.IsNullOrEmpty((string)f.GetValue(c)) && owner is MonoBehaviour) f.SetValue(c, Handler(owner.GetType(), place, c.GetType()) ?? string.Empty);
			return true;
		}
		return false;
	}

	/// <summary>Gives a placeholder script a button for each of its button handlers that none of its controls calls (EZ GUI
	/// calls a handler whatever its visibility; a list's select handler, guessed from names, is no button's). A control of
	/// EZ GUI's kind has none; a script of the game's own that calls back another (PlayerStatusSetup) has its buttons.</summary>
	internal static void AddHandlerControls(Component script)
	{
		Type type = script.GetType();
		if (!(script is MonoBehaviour) || type.Assembly == typeof(SceneWiring).Assembly || IsControl(type) && type.BaseType != typeof(MonoBehaviour)) return;
		var called = new HashSet<string>();
		foreach (Component c in script.gameObject.GetComponentsInChildren(typeof(MonoBehaviour), true))
			if (c != null && IsControl(c.GetType()) && !IsList(c.GetType()) && Fields(c.GetType()).Any(f => f.FieldType == typeof(MonoBehaviour) && f.GetValue(c) == (object)script))
				foreach (FieldInfo f in Fields(c.GetType()).Where(IsMethodName)) called.Add((string)f.GetValue(c));
		// nor one that a control prefab of the script calls, or that the script sets on a control it makes
		foreach (Component p in Fields(type).Select(f => f.GetValue(script)).OfType<Component>().Where(p => p.gameObject.m_isAsset && IsControl(p.GetType())))
			foreach (FieldInfo f in Fields(p.GetType()).Where(IsMethodName)) called.Add((string)f.GetValue(p));
		called.UnionWith(Engine.StoredStrings(type).Where(p => IsMethodName(p.field)).Select(p => p.value));
		foreach (MethodInfo m in Handlers(type).Where(m => IsButtonHandler(m.Name) && !called.Contains(m.Name)))
			foreach (Transform parent in ButtonGroups(script, m.Name).DefaultIfEmpty(script.transform))
			{
				var go = new GameObject(m.Name, script.gameObject.m_isAsset) { m_placeholder = true };
				go.transform.SetParent(parent, false);
				var button = (UIButton)Engine.AddComponent(go, typeof(UIButton), false);
				button.scriptWithMethodToInvoke = (MonoBehaviour)script;
				button.methodToInvoke = m.Name;
			}
	}
	/// <summary>The objects of the script named as buttons of the handler, which the script shows, hides or destroys with
	/// them: their names' words (past m, obj, button) end with the handler's own (past On, Button, Click), or are all words
	/// of its handlers (OnButtonClickDeviceChange: objDeviceChangeButton; onCLickOk: mButtonOkCancel, mButtonOkCancelSale;
	/// not m_objBuyButtonConf for OnClickBuy, nor buttonInvitationGlay, the grey one, for OnButtonClickInvitation).</summary>
	static IEnumerable<Transform> ButtonGroups(Component script, string handler)
	{
		List<string> own = OwnWords(handler);
		var handlers = new HashSet<string>(Handlers(script.GetType()).SelectMany(m => OwnWords(m.Name)));
		return Fields(script.GetType()).Where(f => f.FieldType == typeof(GameObject) && own.Count > 0 && WordList(f.Name).Contains("button"))
			.Select(f => new { Field = f, Words = WordList(f.Name).Where(w => w != "m" && w != "obj" && w != "button").ToList() })
			.Where(g => g.Words.Skip(g.Words.Count - own.Count).SequenceEqual(own) || own.All(g.Words.Contains) && g.Words.All(handlers.Contains))
			.Select(g => (g.Field.GetValue(script) as GameObject)?.transform).Where(t => t != null && t.IsChildOf(script.transform));
	}
	static List<string> OwnWords(string handler)
	{
		return WordList(Regex.Replace(handler, "^(?i:on)?(?i:button)?(?i:click)?", "")).Where(w => w != "button").ToList();
	}

	/// <summary>The script asked of a placeholder if its name fits the object's place (a word of it is in the path of
	/// the object); for an abstract script, the one subclass whose own words fit it best. Else null.</summary>
	internal static Type NamedLike(Type type, GameObject go)
	{
		var place = new HashSet<string>();
		for (Transform t = go.transform; t != null; t = t.parent) place.UnionWith(Words(t.name));
		place.ExceptWith(s_commonWords);
		if (!type.IsAbstract && !type.ContainsGenericParameters) return Words(type.Name).Overlaps(place) ? type : null;
		place.ExceptWith(Words(type.Name));
		var scored = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
			.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
			.Where(x => type.IsAssignableFrom(x) && !x.IsAbstract && !x.ContainsGenericParameters)
			.Select(x => new { Type = x, Score = Words(x.Name).Count(place.Contains) })
			.Where(x => x.Score > 0).OrderByDescending(x => x.Score).ToList();
		return scored.Count == 1 || scored.Count > 1 && scored[0].Score > scored[1].Score ? scored[0].Type : null;
	}
	/// <summary>The script of the scene's object that a field of an abstract script type refers to: the subclass the
	/// field is named after (mItemTabPanelItem: ItemTabPanelItem); else one whose own words (past those it shares with
	/// the abstract type) hold the words its owner has past its base (ItemTabPanelItem's: ...Item, PresentTabPanelChildPlayer's:
	/// ...Player...), best the one named like the owner's place (in a present prefab: PresentTabPanelChildItem), of the
	/// owner's family (ItemTabPanelChildItem) and like the field (mItemTabPanelChildDetail: ...Detail). Null: none fits.</summary>
	internal static Type Concrete(Type type, string field, Component owner)
	{
		List<Type> subclasses = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
			.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
			.Where(x => type.IsAssignableFrom(x) && !x.IsAbstract && !x.ContainsGenericParameters).ToList();
		Type named = subclasses.Where(x => field.IndexOf(x.Name, StringComparison.OrdinalIgnoreCase) >= 0).OrderByDescending(x => x.Name.Length).FirstOrDefault();
		if (named != null) return named;
		var place = new HashSet<string>();
		for (Transform t = owner.transform; t != null; t = t.parent) place.UnionWith(Words(t.name));
		place.ExceptWith(s_commonWords);
		place.ExceptWith(Words(type.Name));
		HashSet<string> fieldWords = Words(field);
		fieldWords.ExceptWith(Words(type.Name));
		List<string> tail = null, family = null;	// the owner's own words past its base's, and the ones they share
		for (Type t = owner.GetType(); t.BaseType != null && tail == null; t = t.BaseType)
		{
			List<string> own = WordList(t.Name);
			int common = LeadingWordsInCommon(own, WordList(t.BaseType.Name));
			if (common > 0 && common < own.Count) { tail = own.Skip(common).ToList(); family = own.Take(common).ToList(); }
		}
		List<string> typeWords = WordList(type.Name);
		var scored = subclasses.Select(x => new { Type = x, Words = WordList(x.Name) })
			.Where(x => tail == null || !tail.Except(x.Words.Skip(LeadingWordsInCommon(x.Words, typeWords))).Any())
			.Select(x => new { x.Type, Score = 4 * x.Words.Distinct().Count(place.Contains)
				+ 2 * (family != null && LeadingWordsInCommon(x.Words, family) == family.Count ? 1 : 0) + x.Words.Distinct().Count(fieldWords.Contains) })
			.OrderByDescending(x => x.Score).ToList();
		return scored.Count == 1 || scored.Count > 1 && scored[0].Score > scored[1].Score ? scored[0].Type : null;
	}
	/// <summary>The game's script named after a prefab's field: the one with fewest words of those holding all the
	/// field's (resultScreen: GameResultScreen). Null: none, or no one such.</summary>
	internal static Type NamedAfter(string field)
	{
		HashSet<string> words = Words(field);
		words.ExceptWith(s_commonWords);
		if (words.Count == 0) return null;
		var named = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a != typeof(SceneWiring).Assembly && a != typeof(MonoBehaviour).Assembly)
			.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
			.Where(x => typeof(MonoBehaviour).IsAssignableFrom(x) && !x.IsAbstract && !x.ContainsGenericParameters && words.IsSubsetOf(Words(x.Name)))
			.GroupBy(x => Words(x.Name).Count).OrderBy(g => g.Key).FirstOrDefault();
		return named != null && named.Count() == 1 ? named.First() : null;
	}
	// words of object names that say nothing of what the object is
	static readonly HashSet<string> s_commonWords = new HashSet<string> { "clone", "prefab", "obj", "object", "game", "manager", "scene", "ui" };

	// ---- names ----
	static string Handler(Type owner, string place, Type control)
	{
		var stem = Words(place);
		for (Type t = control; t != null && t != typeof(MonoBehaviour); t = t.BaseType) stem.ExceptWith(Words(t.Name));
		List<MethodInfo> handlers = Handlers(owner).ToList();
		var named = handlers.Where(m => stem.Count > 0 && stem.IsSubsetOf(Words(m.Name)))
			.OrderBy(m => EndsWith(m.Name, stem) ? 0 : 1).ThenBy(m => m.Name.Length).ToList();
		if (named.Count > 0) return named[0].Name;
		// else a method of the script's own named like the control (skipButton: SkipAction)
		for (Type t = owner; t != null && t != typeof(MonoBehaviour) && stem.Count > 0; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(Members).OrderBy(x => x.Name.Length))
				if (m.GetParameters().Length == 0 && m.ReturnType == typeof(void) && !m.IsSpecialName && !m.IsGenericMethodDefinition
					&& !s_unityMessages.Contains(m.Name) && !s_lifeCycle.Contains(m.Name) && stem.IsSubsetOf(Words(m.Name)))
					return m.Name;
		// else the one handler with all of the control's words but one (buttonOkRed: OnButtonClickOk)
		var nearly = handlers.Where(m => stem.Count > 1 && Words(m.Name).Count(stem.Contains) == stem.Count - 1).ToList();
		if (nearly.Count == 1) return nearly[0].Name;
		return handlers.Count == 1 ? handlers[0].Name : null;
	}
	static readonly HashSet<string> s_lifeCycle = new HashSet<string> { "Awake", "Start", "Update", "LateUpdate", "FixedUpdate", "Reset" };
	static bool EndsWith(string name, HashSet<string> stem)
	{
		List<string> w = WordList(name);
		return w.Skip(Math.Max(0, w.Count - stem.Count)).All(stem.Contains);
	}
	static IEnumerable<MethodInfo> Handlers(Type type)
	{
		var seen = new HashSet<string>();
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(Members))
				if ((HandlerName(m.Name, "On") || HandlerName(m.Name, "on") || HandlerName(m.Name, "Click"))
					&& m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition && !s_unityMessages.Contains(m.Name) && seen.Add(m.Name))
					yield return m;
	}
	// a handler's name: On..., on... (onClick_GachaStart) or Click... (ClickHistoryTab), then a capital
	static bool HandlerName(string name, string prefix)
	{
		return name.Length > prefix.Length && name.StartsWith(prefix, StringComparison.Ordinal) && char.IsUpper(name[prefix.Length]);
	}
	static bool IsButtonHandler(string name)
	{
		return name.StartsWith("OnButton", StringComparison.OrdinalIgnoreCase) || name.StartsWith("OnClick", StringComparison.OrdinalIgnoreCase) || name.StartsWith("Click", StringComparison.Ordinal) || name.EndsWith("Button", StringComparison.Ordinal);
	}
	static bool IsControl(Type type) { return Fields(type).Any(IsMethodName); }
	static bool IsList(Type type) { return type.Name.EndsWith("List", StringComparison.Ordinal); }
	internal static bool IsMethodName(FieldInfo f) { return f.FieldType == typeof(string) && f.Name.StartsWith("methodToInvoke", StringComparison.Ordinal); }
	static IEnumerable<FieldInfo> Fields(Type type)
	{
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(Members)) yield return f;
	}
	static HashSet<string> Words(string name) { return new HashSet<string>(WordList(name)); }
	static int LeadingWordsInCommon(List<string> a, List<string> b) { return Enumerable.Range(0, Math.Min(a.Count, b.Count)).TakeWhile(i => a[i] == b[i]).Count(); }
	static List<string> WordList(string name)
	{
		return Regex.Matches(name ?? "", "[A-Z]+(?![a-z])|[A-Z]?[a-z]+|[0-9]+").Cast<Match>().Select(m => m.Value.ToLowerInvariant()).ToList();
	}
}
