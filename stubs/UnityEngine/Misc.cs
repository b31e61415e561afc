// Part of the Unity engine stand-in: Debug, PlayerPrefs, SystemInfo and the state-only components (rendering, camera, physics, audio).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Console.WriteLine("Error: " + (message == null ? "Null" : message.ToString())); }
		public static void LogException(Exception exception) { Host.LogException(exception); }
	}

	// kept in memory; when the host names a file (Host.PrefsFile), read from it at each start and written to it at each change
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; Save(); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static void SetFloat(string key, float value) { prefs[key] = value; Save(); }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }

		// one "int VALUE KEY" or "float VALUE KEY" a line
		public static void Save()
		{
			if (Host.PrefsFile == null) return;
			var lines = new List<string>();
			foreach (var p in prefs)
				lines.Add((p.Value is float ? "float " : "int ") + ((IFormattable)p.Value).ToString(null, CultureInfo.InvariantCulture) + " " + p.Key);
			File.WriteAllLines(Host.PrefsFile, lines);
		}

		internal static void Load()
		{
			prefs.Clear();
			if (Host.PrefsFile == null || !File.Exists(Host.PrefsFile)) return;
			foreach (string line in File.ReadAllLines(Host.PrefsFile))
			{
				string[] parts = line.Split(' ', 3);
				if (parts[0] == "float") prefs[parts[2]] = float.Parse(parts[1], CultureInfo.InvariantCulture);
				else prefs[parts[2]] = int.Parse(parts[1], CultureInfo.InvariantCulture);
			}
		}
	}

	// read from this machine
	public static class SystemInfo
	{
		public static string deviceModel { get { return Environment.MachineName + " (" + RuntimeInformation.OSArchitecture + ")"; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		/// <summary>
		/// These are fixed values here, unlike Unity, which reports the actual graphics device's
		/// name and memory size.
		/// </summary>
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static string processorType { get { return RuntimeInformation.ProcessArchitecture + " (" + Environment.ProcessorCount + " processors)"; } }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; }
	}

	public class Sprite : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_materials = new Material[0];
		public Material[] materials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}
		/// <summary>
		/// The getter hands back the shared first material itself, unlike Unity, where reading
		/// material gives this renderer its own copy so that changes to it don't reach other
		/// renderers.
		/// </summary>
		public Material material
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		// Unity 4's name for farClipPlane
		public float far { get { return farClipPlane; } set { farClipPlane = value; } }

		// the enabled Camera on an active object tagged "MainCamera"
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.objects)
				{
					if (go.m_destroyed || go.tag != "MainCamera" || !go.activeInHierarchy || !go.InScene) continue;
					foreach (Camera c in go.GetComponents<Camera>())
						if (c.enabled) return c;
				}
				return null;
			}
		}
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	// no simulation: forces and torques are only summed up
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		public Vector3 force;
		public Vector3 torque;
		public void AddForce(Vector3 f) { force += f; }
		public void AddTorque(Vector3 t) { torque += t; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	// no sound: only the state
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float pitch = 1f;
		bool m_playing;
		public bool isPlaying { get { return m_playing; } }
		public void Play() { m_playing = true; }
		public void Stop() { m_playing = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public static class StaticBatchingUtility
	{
		/// <summary>
		/// This does nothing in the stub, while Unity combines the meshes of the static objects
		/// under the root for batching.
		/// </summary>
		public static void Combine(GameObject staticBatchRoot) { }
	}
}
