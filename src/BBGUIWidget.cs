using UnityEngine;

/// <summary>
/// An immediate-mode GUI control placed by its inspector fields.
/// </summary>
public class BBGUIWidget : MonoBehaviour {
	public float x;
	public float y;
	public float width = 100f;
	public float height = 40f;

	public Rect placementRect() {
		return new Rect(x, y, width, height);
	}
}
