// Stand-in for the Unity engine: rendering, audio, physics, animation, GUI and particle types. Nothing is drawn or
// played: they are plain data holders that keep what the game sets on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Texture : Object
	{
		public virtual int width { get; set; } = 2;
		public virtual int height { get; set; } = 2;
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public class Texture2D : Texture
	{
		Color[] m_pixels;
		public Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; m_pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
		public void SetPixels(Color[] colors) { m_pixels = (Color[])colors.Clone(); }
		public Color GetPixel(int x, int y) { return m_pixels[y * width + x]; }
		public void SetPixel(int x, int y, Color c) { m_pixels[y * width + x] = c; }
		public void Apply() { }
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
	}
	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; mainTextureScale = source.mainTextureScale; mainTextureOffset = source.mainTextureOffset; renderQueue = source.renderQueue; name = source.name; }
		public Material() { }
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public Vector2 mainTextureOffset { get; set; }
		public int renderQueue { get; set; } = 2000;
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		public void SetColor(string n, Color c) { m_props[n] = c; if (n == "_Color") color = c; }
		public Color GetColor(string n) { return m_props.TryGetValue(n, out object v) ? (Color)v : n == "_Color" ? color : Color.white; }
		public void SetTexture(string n, Texture t) { m_props[n] = t; if (n == "_MainTex") mainTexture = t; }
		public Texture GetTexture(string n) { return m_props.TryGetValue(n, out object v) ? (Texture)v : n == "_MainTex" ? mainTexture : null; }
		public void SetFloat(string n, float f) { m_props[n] = f; }
		public float GetFloat(string n) { return m_props.TryGetValue(n, out object v) ? (float)v : 0f; }
		public bool HasProperty(string n) { return true; }
	}
	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		public Color[] colors { get; set; } = new Color[0];
		public int subMeshCount { get; set; } = 1;
		public Bounds bounds { get; set; }
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Vector3 lo = vertices[0], hi = vertices[0];
			foreach (Vector3 v in vertices) { lo = new Vector3(Math.Min(lo.x, v.x), Math.Min(lo.y, v.y), Math.Min(lo.z, v.z)); hi = new Vector3(Math.Max(hi.x, v.x), Math.Max(hi.y, v.y), Math.Max(hi.z, v.z)); }
			bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
		}
		public void RecalculateNormals() { }
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			vertices = combine.Where(c => c.mesh != null).SelectMany(c => c.mesh.vertices).ToArray();
			subMeshCount = mergeSubMeshes ? 1 : Math.Max(1, combine.Length);
			RecalculateBounds();
		}
	}
	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
	}
	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}
	public class Renderer : Component
	{
		Material[] m_materials = { new Material() };
		public bool enabled { get; set; } = true;
		public Material material { get { return m_materials.Length > 0 ? m_materials[0] : null; } set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return m_materials; } set { m_materials = value ?? new Material[0]; } }
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
		public Bounds bounds { get { MeshFilter f = GetComponent<MeshFilter>(); return new Bounds(transform.position, f != null ? Vector3.Scale(f.mesh.bounds.size, transform.lossyScale) : transform.lossyScale); } }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		internal override Object CloneShallow()
		{
			var r = (Renderer)base.CloneShallow();
			r.m_materials = m_materials.Select(m => m == null ? null : new Material(m)).ToArray();
			return r;
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
	}
	public class LineRenderer : Renderer
	{
		readonly Dictionary<int, Vector3> m_positions = new Dictionary<int, Vector3>();
		public Color startColor { get; set; }
		public Color endColor { get; set; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
		public void SetVertexCount(int count) { }
	}
	public class TrailRenderer : Renderer { public float time { get; set; } }
	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public float minEnergy { get; set; }
		public float maxEnergy { get; set; }
		public bool enabled { get; set; } = true;
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public class Camera : Behaviour
	{
		static readonly List<Camera> s_all = new List<Camera>();
		public Camera() { s_all.Add(this); }
		public static Camera main { get { return s_all.FirstOrDefault(c => !IsNull(c) && c.gameObject != null && c.gameObject.activeInHierarchy && c.tag == "MainCamera") ?? s_all.FirstOrDefault(c => !IsNull(c) && c.gameObject != null && c.gameObject.activeInHierarchy); } }
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return s_all.Where(c => !IsNull(c) && c.gameObject != null && c.gameObject.activeInHierarchy).ToArray(); } }
		public int cullingMask { get; set; } = -1;
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; }
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		float UnitsPerPixel { get { return orthographicSize * 2f / pixelRect.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Rect r = pixelRect;
			Vector3 local = new Vector3((p.x - r.center.x) * UnitsPerPixel, (p.y - r.center.y) * UnitsPerPixel, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Rect r = pixelRect;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(local.x / UnitsPerPixel + r.center.x, local.y / UnitsPerPixel + r.center.y, local.z);
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.forward); }
	}
	public class Light : Behaviour { public Color color { get; set; } = Color.white; public float intensity { get; set; } = 1f; }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}
	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }
	}
	/// <summary>Nothing is hit: touches come through the Player's click command, not through rays.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public class Motion : Object { }
	public class AnimationClip : Motion
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}
	public class TrackedReference
	{
		public static bool operator ==(TrackedReference x, TrackedReference y) { return ReferenceEquals(x, y); }
		public static bool operator !=(TrackedReference x, TrackedReference y) { return !ReferenceEquals(x, y); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public static implicit operator bool(TrackedReference r) { return !ReferenceEquals(r, null); }
	}
	public sealed class AnimationState : TrackedReference
	{
		internal Animation m_owner;
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public WrapMode wrapMode { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float normalizedTime { get { return clip != null && clip.length > 0 ? time / clip.length : 0f; } set { time = value * (clip != null ? clip.length : 1f); } }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public int layer { get; set; }
	}
	/// <summary>Keeps clips and states; a playing clip runs over the frames for its length (unless it loops).</summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }
		public bool playAutomatically { get; set; } = true;
		public AnimationState this[string name] { get { return m_states.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return m_states.ToList().GetEnumerator(); }
		public void AddClip(AnimationClip c, string name)
		{
			m_states.RemoveAll(s => s.name == name);
			m_states.Add(new AnimationState { m_owner = this, name = name, clip = c, wrapMode = c != null ? c.wrapMode : WrapMode.Default });
		}
		public AnimationClip GetClip(string name) { return this[name]?.clip; }
		public int GetClipCount() { return m_states.Count; }
		AnimationState StateFor(string name)
		{
			AnimationState s = this[name];
			if (s == null) { AddClip(new AnimationClip { name = name }, name); s = this[name]; }
			return s;
		}
		public bool Play() { return clip != null ? Play(clip.name) : m_states.Count > 0 && Play(m_states[0].name); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			foreach (AnimationState o in m_states) o.enabled = false;
			AnimationState s = StateFor(name);
			s.enabled = true; s.time = 0f; s.weight = 1f;
			return true;
		}
		public bool Play(PlayMode mode) { return Play(); }
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name, mode); }
		public AnimationState PlayQueued(string name) { Play(name); return this[name]; }
		public void Stop() { foreach (AnimationState s in m_states) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
		public void Sample() { }
		public bool isPlaying { get { return m_states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		void Update()
		{
			foreach (AnimationState s in m_states.Where(s => s.enabled))
			{
				s.time += Time.deltaTime * s.speed;
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (s.time >= s.length && w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever) s.enabled = false;
			}
		}
	}

	public class AudioClip : Object { public float length { get; set; } = 1f; }
	public class AudioListener : Behaviour { public static float volume { get; set; } = 1f; }
	/// <summary>Plays nothing; keeps the clip and whether it was told to play.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}

	public class GUIStyleState { public Color textColor { get; set; } = Color.black; public Texture2D background { get; set; } }
	public class GUIStyle
	{
		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; normal = other.normal; }
	}
	/// <summary>Immediate-mode GUI: nothing is drawn and no control is ever pressed.</summary>
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static void Label(Rect r, string text) { }
		public static void Label(Rect r, string text, GUIStyle style) { }
		public static void Box(Rect r, string text) { }
		public static bool Button(Rect r, string text) { return false; }
		public static bool Button(Rect r, string text, GUIStyle style) { return false; }
		public static bool Toggle(Rect r, bool value, string text) { return value; }
		public static string TextField(Rect r, string text, int maxLength) { return text; }
		public static string TextField(Rect r, string text) { return text; }
		public static string TextField(Rect r, string text, GUIStyle style) { return text; }
		public static float HorizontalSlider(Rect r, float value, float left, float right) { return value; }
	}
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawSphere(Vector3 c, float r) { }
		public static void DrawWireSphere(Vector3 c, float r) { }
	}
	public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }
}
