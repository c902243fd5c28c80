// Stand-in for Unity's Transform, written from the game's calls and Unity's documentation. Rotation
// is kept (localEulerAngles) but not applied: the world position is the parent's position plus the
// parent's world scale times the local position. Setting parent keeps the world position and scale,
// as in Unity.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		private readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set { localPosition = parentTransform == null ? value : Vector3.Divide(value - parentTransform.position, parentTransform.lossyScale); }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPosition = position;
				Vector3 worldScale = lossyScale;
				setParentLocal(value);
				position = worldPosition;
				localScale = value == null ? worldScale : Vector3.Divide(worldScale, value.lossyScale);
			}
		}

		/// <summary>
		/// Reparents and keeps the local values, as a scene file does.
		/// </summary>
		internal void setParentLocal(Transform newParent)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
		}

		public void Translate(Vector3 translation)
		{
			position += translation;
		}

		public void RotateAround(Vector3 axis, float angle)
		{
			localEulerAngles += axis * angle;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
