using UnityEngine;

public static class GameObjectExtensions {

	/// <summary>
	/// Sets every descendant active or inactive, not the object itself.
	/// </summary>
	public static void setChildrenActiveRecursively(this GameObject parent, bool active) {
		foreach (Transform child in parent.transform) {
			child.gameObject.SetActive(active);
			setChildrenActiveRecursively(child.gameObject, active);
		}
	}
}
