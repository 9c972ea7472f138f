// Stand-in for the Unity engine (UnityEngine.GameObject): components ([RequireComponent] honoured), activation,
// Find by name or path, tags, layers, SendMessage/BroadcastMessage and the legacy shortcuts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_dontDestroy;
		internal bool m_isAsset;
		internal bool m_placeholder;	// a blank stand-in for a part of a scene or prefab (see Engine.PlaceholderComponent)
		internal Type m_placeholderFor;	// the script whose field the placeholder fills
		Transform m_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_isAsset = asset;
			tag = "Untagged";
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!asset) Engine.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; }
		/// <summary>
		/// Any integer is accepted here, where Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return !m_isAsset;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool before = activeInHierarchy;
			m_activeSelf = value;
			Engine.ActivationChanged(this, before);
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in m_transform.SelfAndDescendants()) t.m_gameObject.SetActive(state);
		}

		public Component AddComponent(Type type) { return Engine.AddComponent(this, type, true); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

		public Component GetComponent(Type type)
		{
			Component found = FindComponent(type);
			return found == null && m_placeholder && !m_destroyed ? Engine.PlaceholderComponent(this, type) : found;
		}
		internal Component FindComponent(Type type) { return m_components.FirstOrDefault(c => !IsNull(c) && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			Component found = m_components.FirstOrDefault(c => !IsNull(c) && HasTypeName(c.GetType(), type));
			if (found != null || !m_placeholder || m_destroyed) return found;
			if (type == "Renderer") return renderer;
			Type script = Engine.FindType(type, typeof(MonoBehaviour));
			return script == null ? null : Engine.PlaceholderComponent(this, script);
		}
		public Component[] GetComponents(Type type) { return m_components.Where(c => !IsNull(c) && type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		// the object itself comes first: a placeholder gives what GetComponent gives
		public Component GetComponentInChildren(Type type, bool includeInactive) { return GetComponentsInChildren(type, includeInactive).FirstOrDefault() ?? (m_placeholder && (includeInactive || activeInHierarchy) ? GetComponent(type) : null); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return m_transform.SelfAndDescendants()
				.Where(t => includeInactive || t.m_gameObject.activeInHierarchy || t.m_gameObject.m_isAsset)
				.SelectMany(t => t.m_gameObject.GetComponents(type)).ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren(typeof(T), false).Cast<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		/// <summary>
		/// Objects in the chain are searched even when inactive, where Unity's one-argument form
		/// finds only components on active objects.
		/// </summary>
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				Component c = t.m_gameObject.FindComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		static bool HasTypeName(Type t, string name)
		{
			for (; t != null; t = t.BaseType) if (t.Name == name) return true;
			return false;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour && !IsNull(c)) received |= Engine.InvokeByName(c, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		/// <summary>
		/// The options argument is ignored and every object is sent DontRequireReceiver, so no
		/// error is logged when nothing receives the message, unlike Unity with RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			foreach (Transform t in m_transform.SelfAndDescendants().ToArray())
				if (t.m_gameObject.activeInHierarchy) t.m_gameObject.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}
		/// <summary>
		/// As with BroadcastMessage, the options argument is ignored, so a missing receiver logs
		/// nothing here, where Unity logs an error under RequireReceiver.
		/// </summary>
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
				t.m_gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// A tag that is not defined simply compares unequal here, where Unity logs an error for
		/// it.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		/// <summary>A blank placeholder stands for something drawn: asked for its renderer, it has one.</summary>
		public Renderer renderer { get { return GetComponent<Renderer>() ?? (m_placeholder && !m_destroyed ? PlaceholderRenderer() : null); } }
		// a scene's or prefab's object drawn with art that is not here: its material shows a blank texture
		Renderer PlaceholderRenderer() { var r = AddComponent<MeshRenderer>(); r.material.mainTexture = new Texture2D(); return r; }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string path = name.TrimStart('/');
			string[] parts = path.Split('/');
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				if (parts.Length == 1 && !name.StartsWith("/")) return go;
				Transform t = go.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.m_parent;
					ok = t != null && t.name == parts[i];
				}
				if (ok && (!name.StartsWith("/") || t.m_parent == null)) return go;
			}
			// the scene's root object stands for its object named after the root script ("Team Manager": TeamManager)
			GameObject root = Engine.SceneRoot();
			// Unity returns null when no object matches; this stub can instead return the scene
			// root.
			if (parts.Length == 1 && root != null && root.m_components.Any(c => c.GetType().Name == name.Replace(" ", ""))) return root;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives an empty array here, where Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.LiveObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}

		public override string name { get { return base.name; } set { base.name = value; } }
	}
}
