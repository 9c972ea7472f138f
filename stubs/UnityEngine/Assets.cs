// Stand-in for the Unity engine: Resources (text files shipped beside the game are real TextAssets; prefabs and art
// are blank placeholders), AssetBundle (placeholders), TextAsset and WWW (real HTTP through HttpClient, file reads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Loads text files under the data folder's Resources as TextAssets and meets any other asset
	/// request, where Unity would give null, with a blank placeholder (an object carrying a script
	/// found by name, or empty art); WWW sends a real GET or POST or reads a file, and counts as
	/// done only after its task ends and a later frame starts.
	/// </summary>
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes); } }
		public byte[] bytes { get { return m_bytes; } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly string[] s_textExtensions = { ".txt", ".json", ".csv", ".bytes", ".xml" };
		internal static void Reset() { s_cache.Clear(); }

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type;
			if (!s_cache.TryGetValue(key, out Object o)) s_cache[key] = o = Placeholder(Path.Combine(Application.dataPath, "Resources", path), path, type);
			return o;
		}
		/// <summary>
		/// Done at once here, whereas Unity's unloading finishes over later frames; UnloadAsset
		/// below does nothing.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }
		public static void UnloadAsset(Object o) { }

		/// <summary>A TextAsset where a text file stands, else a blank asset of the asked type: art is a blank
		/// placeholder, a prefab is an object named after the path's last part with the script of that name.</summary>
		internal static Object Placeholder(string file, string path, Type type)
		{
			if (type == null || type == typeof(TextAsset) || type == typeof(Object))
			{
				string found = s_textExtensions.Select(e => file + e).FirstOrDefault(File.Exists);
				if (found != null) { var t = new TextAsset(File.ReadAllBytes(found)); t.name = Path.GetFileNameWithoutExtension(found); return t; }
				if (type == typeof(TextAsset)) return null;
			}
			string name = path.Split('/').Last();
			Type script = PrefabScript(path);
			if (type == null || type == typeof(Object)) type = script == null && LooksLikeArt(path) ? typeof(Texture2D) : typeof(GameObject);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = Engine.CreateWithPlaceholders(name, script, true);
				if (script == null) SceneContent.Add(go.transform, 1, 0, path);
				return type == typeof(GameObject) ? (Object)go : go.GetComponent(type) ?? go.AddComponent(type);
			}
			if (type.IsAbstract) type = typeof(Texture2D);
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
		/// <summary>The script of a prefab: the MonoBehaviour named after the path's last part (spaces left out), else
		/// the one that names this path in a constant of its own (a manager that loads its own prefab).</summary>
		static Type PrefabScript(string path)
		{
			string name = path.Split('/').Last().Replace(" ", "");
			Type t = Engine.FindType(name, typeof(MonoBehaviour));
			if (t != null) return t;
			const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
			return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
				.Where(x => typeof(MonoBehaviour).IsAssignableFrom(x) && !x.IsAbstract)
				.FirstOrDefault(x => x.GetFields(flags).Any(f => f.FieldType == typeof(string) && (f.IsLiteral || f.IsInitOnly) && path.Equals(ConstantValue(f))));
		}
		static object ConstantValue(System.Reflection.FieldInfo f)
		{
			try { return f.IsLiteral ? f.GetRawConstantValue() : f.GetValue(null); }
			catch (Exception) { return null; }
		}
		static bool LooksLikeArt(string path)
		{
			string p = path.ToLowerInvariant();
			return new[] { "tex", "icon", "image", "img", "sprite", "emblem", "uniform", "face", "bg", "png", "jpg", "material", "se/", "bgm" }.Any(p.Contains)
				|| System.Text.RegularExpressions.Regex.IsMatch(path.Split('/').Last(), "^ui[A-Z]");	// the game's UI images: uiRepresentationGameRankMedalGold
		}
	}

	public class AssetBundle : Object
	{
		public Object mainAsset { get { return null; } }
		public Object Load(string name) { return Load(name, null); }
		public Object Load(string name, Type type) { return Resources.Placeholder(Path.Combine(Application.streamingAssetsPath, name), name, type); }
		public Object LoadAsset(string name) { return Load(name); }
		public Object LoadAsset(string name, Type type) { return Load(name, type); }
		public T LoadAsset<T>(string name) where T : Object { return Load(name, typeof(T)) as T; }
		/// <summary>
		/// Always true here, unlike Unity, which answers true only for names the bundle holds; its
		/// loads give placeholders, not bundle content.
		/// </summary>
		public bool Contains(string name) { return true; }
		public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
		public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle(); }
		public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? new AssetBundle() : null; }
	}

	/// <summary>Real HTTP (GET, or POST with a body) and file:// reads; done between two frames.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();
		readonly Task m_task;
		readonly int m_frame = Time.frameCount;	// as in Unity, what is asked in a frame is there in a later one
		byte[] m_bytes = new byte[0];
		string m_error;
		public string url { get; private set; }

		public WWW(string url) : this(url, null, (IDictionary<string, string>)null) { }
		public WWW(string url, byte[] postData) : this(url, postData, (IDictionary<string, string>)null) { }
		public WWW(string url, byte[] postData, Hashtable headers)
			: this(url, postData, headers?.Cast<DictionaryEntry>().ToDictionary(e => e.Key.ToString(), e => e.Value?.ToString())) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, (IDictionary<string, string>)headers) { }
		WWW(string url, byte[] postData, IDictionary<string, string> headers)
		{
			this.url = url;
			m_task = Run(url, postData, headers);
			lock (Engine.s_pendingIO) Engine.s_pendingIO.Add(() => m_task.IsCompleted);
		}
		async Task Run(string url, byte[] postData, IDictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file://")) { m_bytes = File.ReadAllBytes(new Uri(url).LocalPath); return; }
				var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (var h in headers)
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
						{
							req.Content.Headers.Remove(h.Key);
							req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
				using (HttpResponseMessage res = await s_client.SendAsync(req).ConfigureAwait(false))
				{
					m_bytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!res.IsSuccessStatusCode) m_error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e) { m_error = e.InnerException?.Message ?? e.Message; }
		}
		public bool isDone { get { return m_task.IsCompleted && Time.frameCount > m_frame; } }
		/// <summary>
		/// Only 0 or 1 here, where Unity reports the fraction received so far.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_error : null; } }
		public byte[] bytes { get { return isDone ? m_bytes : new byte[0]; } }
		public string text { get { return isDone ? System.Text.Encoding.UTF8.GetString(m_bytes) : ""; } }
		public AssetBundle assetBundle { get { return isDone && m_error == null ? new AssetBundle() : null; } }
		/// <summary>
		/// A new blank 2×2 texture whatever arrived, unlike Unity, which decodes the downloaded
		/// image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(2, 2); } }
		public void Dispose() { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}
}
