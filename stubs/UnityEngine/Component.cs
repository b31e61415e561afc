// Part of the Unity engine stand-in: Component, Behaviour, MonoBehaviour (life-cycle by reflection, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Life-cycle methods are found by reflection and called from Host.Frame; only Awake, Start,
	/// Update and LateUpdate are looked for, so OnEnable, OnDisable, OnDestroy and FixedUpdate are
	/// never called here, while Unity calls them.
	/// </summary>
	public class Component : Object
	{
		[NonSerialized] internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		/// <summary>
		/// Setting enabled only changes the flag; unlike Unity, it calls no OnEnable or OnDisable.
		/// </summary>
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		internal bool ActiveAndEnabled { get { return m_enabled && !m_destroyed && m_gameObject.activeInHierarchy && m_gameObject.InScene; } }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object current;     // what the routine last yielded
		internal int yieldFrame;
		internal double resumeAt;    // for WaitForSeconds
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		sealed class LifeCycle { public MethodInfo awake, start, update, lateUpdate; }
		static readonly Dictionary<Type, LifeCycle> cache = new Dictionary<Type, LifeCycle>();

		[NonSerialized] internal bool m_awoken, m_started;
		[NonSerialized] LifeCycle m_life;

		LifeCycle Life
		{
			get
			{
				if (m_life != null) return m_life;
				Type t = GetType();
				lock (cache)
				{
					if (!cache.TryGetValue(t, out m_life))
						cache[t] = m_life = new LifeCycle { awake = Find(t, "Awake"), start = Find(t, "Start"), update = Find(t, "Update"), lateUpdate = Find(t, "LateUpdate") };
				}
				return m_life;
			}
		}

		static MethodInfo Find(Type t, string name)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) return m;
			}
			return null;
		}

		internal bool HasUpdate { get { return Life.update != null; } }
		internal bool HasLateUpdate { get { return Life.lateUpdate != null; } }

		// Calls a life-cycle method; an exception is printed as Unity's console would and the game goes on.
		object Call(MethodInfo m)
		{
			if (m == null) return null;
			try { return m.Invoke(this, null); }
			catch (TargetInvocationException e) { Host.LogException(e.InnerException ?? e); }
			catch (Exception e) { Host.LogException(e); }
			return null;
		}

		internal void TryAwake()
		{
			if (m_awoken || m_destroyed || !m_gameObject.activeInHierarchy || !m_gameObject.InScene) return;
			m_awoken = true;
			Call(Life.awake);
		}
		internal void DoStart()
		{
			m_started = true;
			if (Call(Life.start) is IEnumerator routine) StartCoroutine(routine);
		}
		internal void DoUpdate() { Call(Life.update); }
		internal void DoLateUpdate() { Call(Life.lateUpdate); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			if (!m_gameObject.activeInHierarchy || !m_gameObject.InScene)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, routine = routine };
			Host.coroutines.Add(co);
			Host.Step(co);
			return co;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this) routine.done = true;
		}

		// stops the coroutine that runs this very enumerator (a fresh one that was never started stops nothing)
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in Host.coroutines)
				if (co.owner == this && ReferenceEquals(co.routine, routine)) co.done = true;
		}

		public static void print(object message) { Debug.Log(message); }
	}
}
