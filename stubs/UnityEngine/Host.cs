// The host's side of the engine stand-in. This is not Unity's API: it does what the Unity player does
// around the game's scripts. It resets the scene, time, prefs and folders, runs the player loop one
// frame at a time, feeds the mouse, touches and typed text, and lets the host read the GUI controls
// recorded in the last frame and the last URL the game opened. A script's exception is not caught.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace UnityEngine
{
	public static class Host
	{
		internal sealed class Invocation
		{
			internal readonly float at;
			internal readonly MonoBehaviour target;
			internal readonly string methodName;

			internal Invocation(float at, MonoBehaviour target, string methodName)
			{
				this.at = at;
				this.target = target;
				this.methodName = methodName;
			}
		}

		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static int frameCount;
		private static readonly Stopwatch clock = Stopwatch.StartNew();
		private static double lastFrameTime;

		/// <summary>The GUI controls recorded in the last frame.</summary>
		public static List<GUIControl> controls { get; private set; } = new List<GUIControl>();

		public static string lastOpenedURL { get { return Application.lastOpenedURL; } }

		/// <summary>
		/// Empties the scene and starts time, input, prefs and the GUI afresh, with the given folders, a
		/// 1024x768 landscape screen on a reachable network.
		/// </summary>
		public static void reset(string persistentDataPath, string dataPath)
		{
			foreach (GameObject go in GameObject.all.ToArray()) {
				Object.Destroy(go);
			}
			coroutines.Clear();
			invokes.Clear();
			frameCount = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
			lastFrameTime = clock.Elapsed.TotalSeconds;
			Directory.CreateDirectory(persistentDataPath);
			Application.persistentDataPath = persistentDataPath;
			Application.dataPath = dataPath;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.lastOpenedURL = null;
			SystemInfo.operatingSystem = RuntimeInformation.OSDescription;
			PlayerPrefs.forget();
			Screen.SetResolution(1024, 768, false);
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			Array.Clear(Input.held, 0, 3);
			Array.Clear(Input.heldLastFrame, 0, 3);
			Input.touches = new Touch[0];
			Input.inputString = string.Empty;
			Input.mousePosition = Vector3.zero;
			GUI.skin = null;
			GUI.focusedControl = -1;
			controls = new List<GUIControl>();
		}

		public static void setPlatform(RuntimePlatform platform)
		{
			Application.platform = platform;
		}

		public static void setOperatingSystem(string operatingSystem)
		{
			SystemInfo.operatingSystem = operatingSystem;
		}

		/// <summary>Moves the mouse (screen pixels, y from the bottom) and holds or releases a button.</summary>
		public static void setMouse(Vector3 position, int button, bool held)
		{
			Input.mousePosition = position;
			Input.held[button] = held;
		}

		public static void setTouches(params Touch[] touches)
		{
			Input.touches = touches;
		}

		/// <summary>Text typed during the next frame.</summary>
		public static void typeText(string text)
		{
			Input.inputString = text;
		}

		/// <summary>
		/// One pass of the player loop: Start for new behaviours, then FixedUpdate, Update, coroutines,
		/// due Invokes and OnGUI.
		/// </summary>
		public static void runFrame()
		{
			frameCount++;
			double now = clock.Elapsed.TotalSeconds;
			Time.deltaTime = (float)(now - lastFrameTime) * Time.timeScale;
			Time.time += Time.deltaTime;
			lastFrameTime = now;

			bool startedAny = true;
			while (startedAny) {
				startedAny = false;
				foreach (MonoBehaviour mb in liveBehaviours()) {
					if (mb.started) continue;
					mb.started = true;
					startedAny = true;
					GameObject.call(mb, "Start", null);
				}
			}
			callAll("FixedUpdate");
			callAll("Update");
			foreach (Coroutine c in coroutines.ToArray()) {
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) {
					coroutines.Remove(c);
				} else if (c.ready && !c.advance()) {
					coroutines.Remove(c);
				}
			}
			foreach (Invocation i in invokes.ToArray()) {
				if (i.at > Time.time) continue;
				invokes.Remove(i);
				if (i.target) GameObject.call(i.target, i.methodName, null);
			}
			GUI.frameControls = new List<GUIControl>();
			callAll("OnGUI");
			controls = GUI.frameControls;
			Input.inputString = string.Empty;
			Array.Copy(Input.held, Input.heldLastFrame, 3);
		}

		/// <summary>Runs frames until the condition holds or the seconds have passed; true if it held.</summary>
		public static bool runUntil(Func<bool> condition, float seconds)
		{
			Stopwatch waited = Stopwatch.StartNew();
			while (!condition()) {
				if (waited.Elapsed.TotalSeconds > seconds) return false;
				runFrame();
				Thread.Sleep(2);
			}
			return true;
		}

		public static void runFor(float seconds)
		{
			runUntil(() => false, seconds);
		}

		private static List<MonoBehaviour> liveBehaviours()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.all.ToArray()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null) live.Add(mb);
				}
			}
			return live;
		}

		private static void callAll(string methodName)
		{
			foreach (MonoBehaviour mb in liveBehaviours()) {
				if (mb.started && mb.gameObject.activeInHierarchy) GameObject.call(mb, methodName, null);
			}
		}
	}
}
