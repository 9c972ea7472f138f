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
		/// <summary>
		/// Always makes a new shader with the given name, while Unity's Shader.Find returns null
		/// when no shader has that name.
		/// </summary>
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
		/// <summary>
		/// Out-of-range coordinates here throw or read another row, while Unity clamps or repeats
		/// them according to the texture's wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return m_pixels[y * width + x]; }
		public void SetPixel(int x, int y, Color c) { m_pixels[y * width + x] = c; }
		public void Apply() { }
		/// <summary>
		/// Decodes nothing here. The pixels and size stay as they were and any non-empty array
		/// gives true, while Unity decodes PNG or JPG data, resizes the texture and returns false
		/// on data it cannot read.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
	}
	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; }
		/// <summary>
		/// Values stored through SetColor, SetTexture or SetFloat under other names are not copied
		/// here, while Unity's copy constructor copies every property.
		/// </summary>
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
		/// <summary>
		/// Gives true for any name here, while Unity answers from the material's shader.
		/// </summary>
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
			// Only the vertices are joined here, in list order and without any matrix. Triangles,
			// uv and colours keep their old values and useMatrices is ignored, while Unity joins
			// all the mesh data and, when useMatrices is true, moves each part by its matrix.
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
		/// <summary>
		/// Here mesh and sharedMesh are the same object, so an edit through either reaches
		/// everything that shares it. Unity's MeshFilter.mesh instead hands out a copy of the
		/// shared mesh on first use.
		/// </summary>
		public Mesh mesh { get; set; } = new Mesh();
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}
	public class Renderer : Component
	{
		Material[] m_materials = { new Material() };
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Returns the same object as sharedMaterial here, while Unity's Renderer.material clones
		/// the shared material on first access so that edits stay on this renderer.
		/// </summary>
		public Material material { get { return m_materials.Length > 0 ? m_materials[0] : null; } set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return m_materials; } set { m_materials = value ?? new Material[0]; } }
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
		/// <summary>
		/// Centres the box on the object's position and ignores its rotation and the mesh's own
		/// centre, while Unity transforms the mesh's bounds.
		/// </summary>
		public Bounds bounds { get { MeshFilter f = GetComponent<MeshFilter>(); return new Bounds(transform.position, f != null ? Vector3.Scale(f.mesh.bounds.size, transform.lossyScale) : transform.lossyScale); } }
		/// <summary>
		/// Is just enabled and active here, while Unity's isVisible is true only when some camera
		/// renders the object.
		/// </summary>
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
		/// <summary>
		/// Unity returns null when no camera is tagged MainCamera, while this stub falls back to
		/// the first active camera with any tag.
		/// </summary>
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
		// The view: orthographic (orthographicSize world units over half the pixel height) or perspective (fieldOfView
		// over the pixel height), from the camera's position along its forward; a screen point's z is the distance
		// along the forward, as Unity has it. WorldToScreenPoint, ScreenToWorldPoint and ScreenPointToRay agree.
		float UnitsPerPixel(float depth) { return (orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f)) * 2f / pixelRect.height; }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Rect r = pixelRect; float u = UnitsPerPixel(p.z);
			return transform.position + transform.rotation * new Vector3((p.x - r.center.x) * u, (p.y - r.center.y) * u, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Rect r = pixelRect;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float u = UnitsPerPixel(local.z);
			return new Vector3(local.x / u + r.center.x, local.y / u + r.center.y, local.z);
		}
		/// <summary>From the near plane through the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}
	}
	public class Light : Behaviour { public Color color { get; set; } = Color.white; public float intensity { get; set; } = 1f; }

	/// <summary>A collider is its box in its object's space (a sphere's: the cube around it); rays hit it (Physics).</summary>
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		public Bounds bounds
		{
			get
			{
				Vector3 lo = Vector3.one * float.MaxValue, hi = -lo;
				for (int i = 0; i < 8; i++)
				{
					Vector3 c = transform.TransformPoint(LocalCenter + Vector3.Scale(LocalSize * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
					lo = new Vector3(Math.Min(lo.x, c.x), Math.Min(lo.y, c.y), Math.Min(lo.z, c.z));
					hi = new Vector3(Math.Max(hi.x, c.x), Math.Max(hi.y, c.y), Math.Max(hi.z, c.z));
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}
		/// <summary>Where the ray enters the box (its distance), if it does within the distance; a ray that starts inside
		/// does not hit it, as in Unity.</summary>
		internal bool Raycast(Ray ray, float maxDistance, out float distance)
		{
			distance = 0f;
			Vector3 o = transform.InverseTransformPoint(ray.origin) - LocalCenter, d = transform.InverseTransformPoint(ray.origin + ray.direction) - LocalCenter - o;
			float near = 0f, far = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				float half = Math.Abs(LocalSize[i]) * 0.5f;
				if (Math.Abs(d[i]) < 1e-9f) { if (Math.Abs(o[i]) > half) return false; continue; }
				float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return false;
			}
			distance = near;
			return near > 0f;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return Vector3.one * (radius * 2f); } }
	}
	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }
	}
	/// <summary>Rays against the colliders of the active objects: the nearest one whose layer is in the mask is hit
	/// (triggers too, as Unity's default has it).</summary>
	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);	// all but "Ignore Raycast"
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy || (layerMask & 1 << go.layer) == 0) continue;
				foreach (Collider c in go.GetComponents(typeof(Collider)))
					if (c.enabled && c.Raycast(ray, Math.Min(distance, best), out float d) && d < best)
					{
						best = d;
						hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
					}
			}
			return hitInfo.collider != null;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(new Ray(origin, direction), out hitInfo, distance, DefaultRaycastLayers); }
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
		/// <summary>
		/// The mode is ignored and every state is stopped. A missing name gets a new one-second
		/// clip and the call always returns true, while Unity returns false when no clip has that
		/// name.
		/// </summary>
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
		/// <summary>
		/// Plays the clip at once here, while Unity starts a queued clip only after the current
		/// ones end.
		/// </summary>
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
