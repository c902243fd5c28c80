// Stand-in for Unity's Input, written from Unity's documentation. There is no device: Host feeds the
// mouse, the touches and the typed text, and each frame works out which buttons went down or up.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly bool[] held = new bool[3];
		internal static readonly bool[] heldLastFrame = new bool[3];
		internal static Touch[] touches = new Touch[0];

		public static Vector3 mousePosition { get; internal set; }
		public static string inputString { get; internal set; } = string.Empty;
		public static int touchCount { get { return touches.Length; } }

		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return held[button] && !heldLastFrame[button]; }
		public static bool GetMouseButtonUp(int button) { return !held[button] && heldLastFrame[button]; }
		public static Touch GetTouch(int index) { return touches[index]; }
	}
}
