// Stand-in for Unity's Component, Behaviour and MonoBehaviour, written from the game's calls and
// Unity's documentation. The lifecycle goes by reflection: Awake when the component is added to an
// active object (or when its object becomes active), Start before its first Update, then FixedUpdate,
// Update and OnGUI once each a frame (Host runs the frames). Coroutines run at once up to their first
// yield and resume on null (next frame), WaitForSeconds and WWW (when done); they stop with their
// object. There is no enabled flag on behaviours.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			gameObject.BroadcastMessage(methodName, null, options);
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		private bool awoken;
		internal bool started;

		internal void resetLifecycle()
		{
			awoken = false;
			started = false;
		}

		internal void awake()
		{
			if (awoken) return;
			awoken = true;
			GameObject.call(this, "Awake", null);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			if (c.advance()) Host.coroutines.Add(c);
			return c;
		}

		public void StopAllCoroutines()
		{
			Host.coroutines.RemoveAll(c => c.owner == this);
		}

		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new Host.Invocation(Time.time + time, this, methodName));
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// A running coroutine: what it waits on, and the frame it last ran in.
	/// </summary>
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		private readonly IEnumerator body;
		private object waitingOn;
		private float resumeAt;
		internal int lastFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator body)
		{
			this.owner = owner;
			this.body = body;
		}

		internal bool ready {
			get {
				if (lastFrame == Host.frameCount) return false;
				WWW www = waitingOn as WWW;
				if (www != null) return www.isDone;
				if (waitingOn is WaitForSeconds) return Time.time >= resumeAt;
				return true;
			}
		}

		/// <summary>
		/// Runs the body to its next yield; false once it has ended.
		/// </summary>
		internal bool advance()
		{
			lastFrame = Host.frameCount;
			if (!body.MoveNext()) return false;
			waitingOn = body.Current;
			WaitForSeconds wait = waitingOn as WaitForSeconds;
			if (wait != null) resumeAt = Time.time + wait.seconds;
			return true;
		}
	}
}
