// Part of the Unity engine stand-in: the frame loop that a host program drives (Host), with Time, Application and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
	/// <summary>
	/// Host.Frame runs Start, Update, coroutines and LateUpdate, then destroys and level loads;
	/// there is no FixedUpdate, physics or rendering step as in Unity's player loop.
	/// </summary>
	public static class Host
	{
		public static float deltaTime = 1f / 30f;
		public static string LastURL;
		public static string PrefsFile; // where PlayerPrefs last between runs; null: in memory only

		internal static readonly List<GameObject> objects = new List<GameObject>();          // live objects in creation order (scene and prefab)
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // in creation order
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		internal static string pendingLoad;
		internal static int frameCount;
		internal static double time;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void RegisterResource(string path, Object asset)
		{
			resources[path] = asset;
			if (asset is GameObject go) MakePrefab(go);
		}

		public static void MakePrefab(GameObject go)
		{
			if (go.transform.parent != null) go.transform.parent = null;
			go.m_prefabRoot = true;
			StopInactive();
		}

		public static IEnumerable<GameObject> SceneObjects
		{
			get
			{
				var list = new List<GameObject>();
				foreach (GameObject go in objects)
					if (!go.m_destroyed && go.InScene) list.Add(go);
				return list;
			}
		}

		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' is not registered");
			foreach (GameObject go in objects.ToArray())
				if (!go.m_destroyed && go.transform.m_parent == null && go.InScene && !go.m_dontDestroy) DestroyNow(go);
			Compact();
			Application.loadedLevelName = name;
			build();
		}

		public static void Frame()
		{
			frameCount++;
			time += deltaTime;
			Input.BeginFrame();

			// Start: once, before the first Update, for active and enabled behaviours
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.m_destroyed) continue;
				if (!mb.m_awoken) mb.TryAwake();
				if (!mb.m_started && mb.m_awoken && mb.ActiveAndEnabled) mb.DoStart();
			}
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.m_started && mb.HasUpdate && mb.ActiveAndEnabled) mb.DoUpdate();

			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				MonoBehaviour owner = co.owner;
				if (owner.m_destroyed || !owner.gameObject.activeInHierarchy || !owner.gameObject.InScene) { co.done = true; continue; }
				if (Ready(co)) Step(co);
			}

			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.m_started && mb.HasLateUpdate && mb.ActiveAndEnabled) mb.DoLateUpdate();

			ProcessDestroys();

			if (pendingLoad != null)
			{
				string level = pendingLoad;
				pendingLoad = null;
				if (!scenes.ContainsKey(level))
					Debug.LogError("Level '" + level + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				else
				{
					try { LoadScene(level); }
					catch (Exception e) { LogException(e); }
				}
			}
			coroutines.RemoveAll(c => c.done);
			Input.EndFrame();
		}

		public static void Run(float seconds)
		{
			double end = time + seconds - 1e-6;
			while (time < end) Frame();
		}

		public static void PressKey(KeyCode key) { Input.pendingKeys.Add(key); }
		public static void SetTouches(params Touch[] touches) { Input.pendingTouches = touches ?? new Touch[0]; }

		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components) c.m_destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			foreach (Coroutine co in coroutines) co.done = true;
			coroutines.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			resources.Clear();
			pendingLoad = null;
			PlayerPrefs.Load();
			time = 0;
			frameCount = 0;
			deltaTime = 1f / 30f;
			Input.Clear();
			LastURL = null;
			AudioListener.volume = 1f;
			Application.loadedLevelName = "";
		}

		// ---- internals ----

		static bool Ready(Coroutine co)
		{
			object cur = co.current;
			if (cur is WaitForSeconds) return time >= co.resumeAt - 1e-6;
			if (cur is WWW www) return www.isDone;
			if (cur is Coroutine other) return other.done;
			return frameCount > co.yieldFrame;
		}

		// runs a coroutine to its next yield
		internal static void Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e)
			{
				co.done = true;
				LogException(e);
				return;
			}
			object cur = co.routine.Current;
			co.yieldFrame = frameCount;
			if (cur is WaitForSeconds w) co.resumeAt = time + w.seconds;
			else if (cur is IEnumerator nested && !co.done) cur = co.owner.StartCoroutine(nested);
			co.current = cur;
		}

		// after an object's activeInHierarchy changed: wake what became active, stop the coroutines of what became inactive
		internal static void ActivationChanged(GameObject go)
		{
			if (go.activeInHierarchy) Wake(go);
			else StopInactive();
		}
		static void Wake(GameObject go)
		{
			if (!go.m_activeSelf) return;
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour mb) mb.TryAwake();
			foreach (Transform t in go.transform.m_children.ToArray()) Wake(t.gameObject);
		}
		static void StopInactive()
		{
			foreach (Coroutine co in coroutines)
				if (!co.done && (co.owner.m_destroyed || !co.owner.gameObject.activeInHierarchy || !co.owner.gameObject.InScene)) co.done = true;
		}

		static void ProcessDestroys()
		{
			if (destroyQueue.Count == 0) return;
			Object[] queue = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object o in queue) DestroyNow(o);
			Compact();
		}

		internal static void DestroyNow(Object o)
		{
			if (o.m_destroyed) return;
			if (o is GameObject go) DestroyNow(go);
			else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (o is Component c)
			{
				c.gameObject.m_components.RemoveAll(x => ReferenceEquals(x, c));
				c.m_destroyed = true;
			}
			else o.m_destroyed = true;
		}

		static void DestroyNow(GameObject go)
		{
			Transform t = go.transform;
			if (t.m_parent != null) { t.m_parent.m_children.RemoveAll(x => ReferenceEquals(x, t)); t.m_parent = null; }
			MarkDestroyed(go);
		}
		static void MarkDestroyed(GameObject go)
		{
			go.m_destroyed = true;
			foreach (Component c in go.m_components) c.m_destroyed = true;
			foreach (Transform child in go.transform.m_children) MarkDestroyed(child.gameObject);
		}

		internal static void Compact()
		{
			objects.RemoveAll(o => o.m_destroyed);
			behaviours.RemoveAll(b => b.m_destroyed);
			foreach (Coroutine co in coroutines)
				if (co.owner.m_destroyed) co.done = true;
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary>
		/// Prints the exception type, message and throwing method to the console, without the full
		/// stack trace Unity logs.
		/// </summary>
		internal static void LogException(Exception e)
		{
			string where = "";
			var trace = new StackTrace(e, false);
			var m = trace.FrameCount > 0 ? trace.GetFrame(0).GetMethod() : null;
			if (m != null)
			{
				Type t = m.DeclaringType;
				string method = m.Name;
				if (t != null && t.Name.StartsWith("<") && t.DeclaringType != null)
				{   // a coroutine's compiler-made class: name the iterator method instead
					method = t.Name.Substring(1, Math.Max(0, t.Name.IndexOf('>') - 1));
					t = t.DeclaringType;
				}
				where = " (at " + (t != null ? t.FullName + "." : "") + method + ")";
			}
			Console.WriteLine(e.GetType().Name + ": " + e.Message + where);
		}
	}

	/// <summary>
	/// Time moves only by Host.deltaTime per Host.Frame, a fixed step of 1/30 s unless the host
	/// changes it, not by the real clock as in Unity.
	/// </summary>
	public static class Time
	{
		public static float deltaTime { get { return Host.deltaTime; } }
		public static float time { get { return (float)Host.time; } }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		// the level is loaded at the end of the frame
		public static void LoadLevel(string name) { Host.pendingLoad = name; }
		/// <summary>
		/// Nothing is opened: the URL is printed and kept in Host.LastURL, where Unity would hand
		/// it to the system.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
			Host.LastURL = url;
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			return Host.resources.TryGetValue(path, out Object o) && o != null ? o : null;
		}
	}
}
