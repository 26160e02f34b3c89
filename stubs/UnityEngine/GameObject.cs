// Stands in for UnityEngine.GameObject: components, tag, SetActive cascading to children (Lifecycle runs
// Awake/OnEnable/OnDisable), Find, FindGameObjectsWithTag, SendMessage by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> m_components = new List<Component>();
		[NonSerialized] internal Transform m_transform;
		[NonSerialized] internal bool m_activeSelf = true;
		[NonSerialized] internal bool m_isAsset;
		[NonSerialized] internal bool m_dontDestroy;
		[NonSerialized] string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, Engine.s_assetDepth > 0) { }

		internal GameObject(string name, bool isAsset)
		{
			this.name = name;
			m_isAsset = isAsset;
			// Every object starts with a RectTransform here; in Unity a new GameObject gets a
			// plain Transform.
			m_transform = new RectTransform();
			Attach(m_transform);
			if (!m_isAsset) Engine.s_objects.Add(this);
		}

		public Transform transform { get { return m_transform; } }

		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for any
		/// other value.
		/// </summary>
		public int layer { get; set; }

		public string tag
		{
			get { return m_tag; }
			set { m_tag = value ?? "Untagged"; }
		}

		/// <summary>
		/// Plain string comparison that accepts any tag, whereas Unity reports an error for a tag
		/// that is not defined in the project.
		/// </summary>
		public bool CompareTag(string tag) { return m_tag == tag; }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value || m_destroyed) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			bool now = activeInHierarchy;
			if (m_isAsset || was == now) return;
			if (now) Lifecycle.Activated(this);
			else Lifecycle.Deactivated(this);
		}

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return Lifecycle.AddComponent(this, componentType);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)FindInChildren(m_transform, typeof(T), includeInactive);
		}

		static Component FindInChildren(Transform t, Type type, bool includeInactive)
		{
			GameObject go = t.m_gameObject;
			if (!includeInactive && !go.activeInHierarchy) return null;
			Component c = go.GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in t.m_children)
			{
				c = FindInChildren(child, type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}

		/// <summary>Depth first, this object first; the host reads the screen with it.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			CollectInChildren(m_transform, found, includeInactive);
			return found.ToArray();
		}

		static void CollectInChildren<T>(Transform t, List<T> into, bool includeInactive)
		{
			GameObject go = t.m_gameObject;
			if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy)) return;
			foreach (Component c in go.m_components)
				if (!c.m_destroyed && c is T) into.Add((T)(object)c);
			foreach (Transform child in t.m_children) CollectInChildren(child, into, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				if (!t.m_gameObject.activeInHierarchy) continue;
				Component c = t.m_gameObject.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		public void SendMessage(string methodName)
		{
			Lifecycle.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Lifecycle.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Lifecycle.SendMessage(this, methodName, value, true, options);
		}

		/// <summary>An active scene object by name, or by path "a/b/c" from a root object.</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') >= 0)
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in Engine.s_objects)
				{
					if (go.m_destroyed || go.m_transform.m_parent != null || go.name != rootName || !go.activeInHierarchy) continue;
					if (slash < 0) return go;
					Transform t = go.m_transform.Find(path.Substring(slash + 1));
					if (t != null && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.s_objects)
				if (!go.m_destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array here, unlike Unity, which throws a
			// UnityException.
			var found = new List<GameObject>();
			foreach (GameObject go in Engine.s_objects)
				if (!go.m_destroyed && go.m_tag == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
