// Part of the Unity engine stand-in: GameObject (components, activation, tags, scene look-ups).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Tags are plain strings with no check: setting or searching for a tag that is not defined
	/// works here, while Unity throws.
	/// </summary>
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> m_components = new List<Component>();
		[NonSerialized] internal bool m_activeSelf = true;
		[NonSerialized] internal bool m_dontDestroy;
		[NonSerialized] internal bool m_prefabRoot;
		readonly Transform m_transform;

		public string tag = "Untagged";
		public bool isStatic;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Host.objects.Add(this);
			m_transform = new Transform();
			Attach(m_transform, false);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.gameObject.m_activeSelf) return false;
				return true;
			}
		}
		// Unity 4's shortcut
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		// false for the objects of a prefab (see Host.MakePrefab)
		internal bool InScene { get { return !m_transform.root.gameObject.m_prefabRoot; } }

		public void SetActive(bool value)
		{
			// Unlike Unity, activation changes call no OnEnable or OnDisable.
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (was != activeInHierarchy) Host.ActivationChanged(this);
		}

		internal void Attach(Component c, bool awake)
		{
			c.m_gameObject = this;
			m_components.Add(c);
			if (c is MonoBehaviour mb)
			{
				Host.behaviours.Add(mb);
				if (awake) mb.TryAwake();
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return null;
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c, true);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
				if (c is T t) return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in m_components)
				if (c is T t) list.Add(t);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			foreach (Component c in go.m_components)
				if (c is T t) list.Add(t);
			foreach (Transform child in go.m_transform.m_children)
				if (includeInactive || child.gameObject.m_activeSelf) Collect(child.gameObject, includeInactive, list);
		}

		// an active scene object of that name
		public static GameObject Find(string name)
		{
			// Only an exact name matches; unlike Unity, a name with '/' is not read as a path down
			// the hierarchy.
			foreach (GameObject go in Host.objects)
				if (!go.m_destroyed && go.name == name && go.activeInHierarchy && go.InScene) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in Host.objects)
				if (!go.m_destroyed && go.tag == tag && go.activeInHierarchy && go.InScene) list.Add(go);
			return list.ToArray();
		}
	}
}
