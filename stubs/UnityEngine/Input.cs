// Part of the Unity engine stand-in: Input, fed one frame at a time by the host (Host.PressKey, Host.SetTouches); KeyCode, Touch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Touches given with Host.SetTouches last one frame only, with whatever phase the host set,
	/// whereas Unity reports a touch every frame while the finger stays down.
	/// </summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		internal static Touch[] pendingTouches = new Touch[0];
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static Touch[] touches = new Touch[0];

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= touches.Length) throw new ArgumentException("Index out of bounds.");
			return touches[index];
		}

		// a key pressed for one frame: down and held in that frame, up in the next
		internal static void BeginFrame()
		{
			up.Clear();
			up.UnionWith(held);
			held.Clear();
			down.Clear();
			down.UnionWith(pendingKeys);
			held.UnionWith(pendingKeys);
			up.ExceptWith(held);
			pendingKeys.Clear();
			touches = pendingTouches;
			pendingTouches = new Touch[0];
		}
		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			touches = new Touch[0];
		}
		internal static void Clear()
		{
			pendingKeys.Clear();
			pendingTouches = new Touch[0];
			down.Clear(); held.Clear(); up.Clear();
			touches = new Touch[0];
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Menu = 319
	}
}
