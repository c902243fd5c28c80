// Stand-in for Unity's Time, written from Unity's documentation. It follows the real clock: Host
// measures each frame's real length and scales it by timeScale. There is no fixed timestep:
// FixedUpdate runs once a frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float timeSinceLevelLoad { get { return time; } }
	}
}
