// Stand-in for Unity's Object, written from the game's calls and Unity's documentation. There is no
// native engine behind it: Destroy acts at once rather than at the end of the frame, and Instantiate
// copies a GameObject's components field by field, keeping references to other objects as they are.
// A destroyed Object compares equal to null, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string objectName = string.Empty;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		private static bool isAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (!isAlive(a) || !isAlive(b)) return isAlive(a) == isAlive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return isAlive(o);
		}

		public override bool Equals(object other)
		{
			return this == other as Object;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object o)
		{
			if (!isAlive(o)) return;
			GameObject go = o as GameObject;
			if (go != null) {
				go.destroyTree();
				return;
			}
			Component c = o as Component;
			if (c != null) c.gameObject.components.Remove(c);
			o.destroyed = true;
		}

		/// <summary>
		/// Copies a GameObject with its components and children. Each copied Renderer gets its own
		/// Material, and copied behaviours get Awake.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject copy = copyTree((GameObject)original, null);
			copy.awakeTree();
			return copy;
		}

		private static GameObject copyTree(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.SetActive(original.activeSelf);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.localEulerAngles = original.transform.localEulerAngles;
			copy.transform.setParentLocal(parent);
			foreach (Component c in original.components) {
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						f.SetValue(cc, f.GetValue(c));
					}
				}
				cc.gameObject = copy;
				Renderer r = cc as Renderer;
				if (r != null) r.copyMaterial();
				MonoBehaviour mb = cc as MonoBehaviour;
				if (mb != null) mb.resetLifecycle();
				copy.components.Add(cc);
			}
			foreach (Transform child in original.transform) {
				copyTree(child.gameObject, copy.transform);
			}
			return copy;
		}

		/// <summary>
		/// The first component of that type on an active object, or null.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in GameObject.all.ToArray()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c)) return c;
				}
			}
			return null;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
