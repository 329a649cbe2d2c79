// Stand-in for the Unity engine: Input with touches that the host sets for the next frame (Engine.SetTouches) and a settable mousePosition.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		/// <summary>
		/// Fixes tapCount at 1 and deltaTime at one frame, where Unity measures both for each
		/// touch.
		/// </summary>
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
		static Touch[] cur = new Touch[0];

		public static Vector3 mousePosition;
		public static Touch[] touches { get { return (Touch[])cur.Clone(); } }
		public static int touchCount { get { return cur.Length; } }
		public static Touch GetTouch(int i) { return cur[i]; }

		internal static void BeginFrame()
		{
			cur = next_touches ?? new Touch[0];
			next_touches = null;
		}
		internal static void Clear()
		{
			next_touches = null; cur = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}
}
