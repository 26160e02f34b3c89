// Stand-in for Unity's Input (keys, mouse button 0 and touches) with Touch, TouchPhase and KeyCode,
// fed by the host. What the host feeds between frames shows from the next frame on: a key press is
// down for one frame; a tap is a touch that Begins on one frame and Ends on the next, a drag one that
// Moves on the frames between, seen also as mouse button 0 going down and up (Unity simulates the mouse
// from touches). Input.NextFrame() runs at the start of each frame, before any Update (hooked to
// Engine.BeforeFrame on first use).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly List<KeyCode> s_PendingKeys = new List<KeyCode>();
		static readonly Queue<Touch> s_PendingTouches = new Queue<Touch>();
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static readonly List<Touch> s_Touches = new List<Touch>();

		static Input()
		{
			Engine.BeforeFrame += NextFrame;
		}

		public static int touchCount
		{
			get { return s_Touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return s_Touches[index];
		}

		public static bool GetKey(KeyCode key)
		{
			return s_Keys.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_Touches.Count > 0 && s_Touches[0].phase == TouchPhase.Began;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_Touches.Count > 0 && s_Touches[0].phase == TouchPhase.Ended;
		}

		/// <summary>Host: the key is held for the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			s_PendingKeys.Add(key);
		}

		/// <summary>Host: a touch at a screen point (pixels, origin bottom left): Began on the next frame, Ended on the one after.</summary>
		public static void Tap(Vector2 position)
		{
			Drag(position, position, 0);
		}

		/// <summary>Host: a touch that Begins at `from`, Moves on each of the `moves` frames after in even steps to `to`,
		/// and Ends there on the frame after them.</summary>
		public static void Drag(Vector2 from, Vector2 to, int moves)
		{
			s_PendingTouches.Enqueue(new Touch { fingerId = 0, position = from, phase = TouchPhase.Began });
			for (int i = 1; i <= moves; i++)
				s_PendingTouches.Enqueue(new Touch { fingerId = 0, position = from + (to - from) * (i / (float)moves), phase = TouchPhase.Moved });
			s_PendingTouches.Enqueue(new Touch { fingerId = 0, position = to, phase = TouchPhase.Ended });
		}

		/// <summary>At the start of each frame, before Update: what was fed since the last frame becomes current.</summary>
		static void NextFrame()
		{
			s_Keys.Clear();
			foreach (var key in s_PendingKeys)
				s_Keys.Add(key);
			s_PendingKeys.Clear();

			s_Touches.Clear();
			if (s_PendingTouches.Count > 0)
				s_Touches.Add(s_PendingTouches.Dequeue());
		}

		/// <summary>Engine/tests: forget all input.</summary>
		public static void Reset()
		{
			s_PendingKeys.Clear();
			s_PendingTouches.Clear();
			s_Keys.Clear();
			s_Touches.Clear();
		}
	}
}
