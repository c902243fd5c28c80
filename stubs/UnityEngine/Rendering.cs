// Stand-in for Unity's Camera, Renderer, Material and Physics, written from Unity's documentation.
// Nothing is drawn. A Renderer's bounds are a unit cube at its object's world position, sized by the
// world scale. There are no colliders: Physics.Raycast hits the nearest active object whose Renderer
// bounds the ray crosses. Camera.main is the active camera tagged "MainCamera"; ScreenPointToRay is
// orthographic and looks along +z.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public class Renderer : Component
	{
		private Material ownMaterial;

		public bool enabled { get; set; } = true;

		public Material material {
			get {
				if (ownMaterial == null) ownMaterial = new Material();
				return ownMaterial;
			}
		}

		internal void copyMaterial()
		{
			Texture texture = ownMaterial == null ? null : ownMaterial.mainTexture;
			ownMaterial = new Material();
			ownMaterial.mainTexture = texture;
		}

		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main {
			get {
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float unitsPerPixel = orthographicSize / (Screen.height / 2f);
			Vector3 offset = new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, 0f);
			return new Ray(transform.position + offset, new Vector3(0f, 0f, 1f));
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float nearest = float.PositiveInfinity;
			foreach (GameObject go in GameObject.all) {
				Renderer r = go.activeInHierarchy ? go.renderer : null;
				if (r == null) continue;
				float entry;
				if (!crosses(ray, r.bounds, out entry) || entry > distance || entry >= nearest) continue;
				nearest = entry;
				hitInfo.transform = go.transform;
			}
			return hitInfo.transform != null;
		}

		/// <summary>
		/// The slab test: where the ray enters the box, if it does at or after its origin.
		/// </summary>
		private static bool crosses(Ray ray, Bounds box, out float entry)
		{
			float near = 0f;
			float far = float.PositiveInfinity;
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { box.min.x, box.min.y, box.min.z };
			float[] max = { box.max.x, box.max.y, box.max.z };
			for (int i = 0; i < 3; i++) {
				if (direction[i] == 0f) {
					if (origin[i] < min[i] || origin[i] > max[i]) near = float.PositiveInfinity;
					continue;
				}
				float t1 = (min[i] - origin[i]) / direction[i];
				float t2 = (max[i] - origin[i]) / direction[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			entry = near;
			return near <= far;
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public sealed class AnimationState
	{
		public string name;
		public float normalizedTime;
		public float speed = 1f;
	}

	/// <summary>
	/// Plays nothing: it holds the states that Host adds, for scripts to enumerate and set.
	/// </summary>
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		private readonly System.Collections.Generic.List<AnimationState> states = new System.Collections.Generic.List<AnimationState>();

		public AnimationState AddState(string name)
		{
			AnimationState state = new AnimationState();
			state.name = name;
			states.Add(state);
			return state;
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return states.GetEnumerator();
		}
	}
}
