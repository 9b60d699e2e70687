// Stand-in of the engine's input: the host sets the mouse and the held keys before each frame.
// Touches and acceleration exist as on a desktop player: none, and zero.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None, Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, RightShift }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public int tapCount;
	}

	public static class Input
	{
		static bool bButton, bButtonPrev;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		// the host's part: the mouse in screen pixels (origin lower left) and the keys held
		public static void SetMouse(Vector3 position, bool button) { mousePosition = position; bButton = button; }
		public static void SetKeys(IEnumerable<KeyCode> held) { keys.Clear(); foreach (KeyCode k in held) keys.Add(k); }
		internal static void EndFrame() { bButtonPrev = bButton; }

		public static Vector3 mousePosition;
		public static bool GetMouseButton(int button) { return button == 0 && bButton; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && bButton && !bButtonPrev; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }

		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static Vector3 acceleration { get { return Vector3.zero; } }
	}
}
