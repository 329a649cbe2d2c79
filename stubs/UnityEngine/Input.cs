// Stand-in for the Unity engine: Input with touches, mouse and keys that the host sets for the next frame (see Engine.SetTouches/SetMouse/SetKey).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase) : this()
		{
			this.fingerId = fingerId; this.position = position; this.deltaPosition = deltaPosition; this.phase = phase;
			tapCount = 1; deltaTime = Engine.FrameTime;
		}
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static Touch[] next_touches;
		internal static bool next_mouse, mouse, last_mouse;
		internal static HashSet<KeyCode> next_keys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>(), last_keys = new HashSet<KeyCode>();
		static Touch[] cur = new Touch[0];

		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static bool multiTouchEnabled = true;
		public static Touch[] touches { get { return (Touch[])cur.Clone(); } }
		public static int touchCount { get { return cur.Length; } }
		public static Touch GetTouch(int i) { return cur[i]; }
		public static bool GetMouseButton(int b) { return b == 0 && mouse; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && mouse && !last_mouse; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && !mouse && last_mouse; }
		public static bool GetKey(KeyCode k) { return keys.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return keys.Contains(k) && !last_keys.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return !keys.Contains(k) && last_keys.Contains(k); }
		public static float GetAxis(string axis) { return 0f; }
		public static bool anyKeyDown { get { return keys.Count > last_keys.Count || GetMouseButtonDown(0) || cur.Length > 0; } }

		internal static void BeginFrame()
		{
			cur = next_touches ?? new Touch[0];
			next_touches = null;
			last_mouse = mouse; mouse = next_mouse;
			last_keys = keys; keys = new HashSet<KeyCode>(next_keys);
		}
		internal static void Clear()
		{
			next_touches = null; cur = new Touch[0];
			next_mouse = mouse = last_mouse = false;
			next_keys.Clear(); keys.Clear(); last_keys.Clear();
			mousePosition = acceleration = Vector3.zero;
		}
	}
}
