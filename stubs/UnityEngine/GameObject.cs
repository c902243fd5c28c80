// Stand-in for Unity's GameObject, written from the game's calls and Unity's documentation. There is
// one scene, which holds every new GameObject, and there are no layers. Messages go by reflection to
// each component's method of that name, public or private; inactive objects get none. AddComponent
// gives null public strings and arrays the empty values that Unity's inspector would have serialized.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps every new object in a static list that Find and FindWithTag scan. AddComponent and
	/// SetActive(true) wake behaviours only while the object is active in the hierarchy, and
	/// message targets come from a reflection lookup cached per type and name.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		private static readonly Dictionary<string, List<MethodInfo>> methodCache = new Dictionary<string, List<MethodInfo>>();

		internal readonly List<Component> components = new List<Component>();
		private bool active = true;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			all.Add(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			if (value) awakeTree();
		}

		internal void awakeTree()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) mb.awake();
			}
			foreach (Transform child in transform) {
				child.gameObject.awakeTree();
			}
		}

		internal void destroyTree()
		{
			foreach (Transform child in transform) {
				child.gameObject.destroyTree();
			}
			transform.setParentLocal(null);
			foreach (Component c in components) {
				c.destroyed = true;
			}
			destroyed = true;
			all.Remove(this);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) {
				if (c is T) return (T)c;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			foreach (FieldInfo f in componentType.GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (f.GetValue(c) != null) continue;
				if (f.FieldType == typeof(string)) f.SetValue(c, string.Empty);
				if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			}
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy) mb.awake();
			return c;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray()) {
				received |= call(c, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			// Passes DontRequireReceiver whatever options says, so nothing is logged when no
			// component receives the message, whereas Unity logs an error under RequireReceiver.
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in transform) {
				child.gameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>
		/// Calls the component's method of that name, if it has one: with the value when it takes one,
		/// without it when it takes none.
		/// </summary>
		internal static bool call(Component c, string methodName, object value)
		{
			if (c.destroyed) return false;
			string key = c.GetType().FullName + "." + methodName;
			List<MethodInfo> methods;
			if (!methodCache.TryGetValue(key, out methods)) {
				methods = new List<MethodInfo>();
				for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == methodName && m.GetParameters().Length <= 1) methods.Add(m);
					}
				}
				methodCache[key] = methods;
			}
			MethodInfo chosen = null;
			foreach (MethodInfo m in methods) {
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) {
					chosen = m;
					break;
				}
				if (p.Length == 0 && chosen == null) chosen = m;
			}
			if (chosen == null) return false;
			object[] args = chosen.GetParameters().Length == 0 ? null : new object[] { value };
			chosen.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}

		/// <summary>
		/// The first active object of that name, or null.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in all) {
				// Compares the whole name, so a path such as Parent/Child, which Unity follows
				// down the hierarchy, matches only an object with that exact name.
				if (go.activeInHierarchy && go.name == name) return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in all) {
				// A tag that is not defined gives null in this stub, where Unity throws.
				if (go.activeInHierarchy && go.tag == tag) return go;
			}
			return null;
		}
	}
}
