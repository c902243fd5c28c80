/*
 * One frame after Start, sets the local y to the negative of the camera's orthographic size plus
 * positionOffset; for example, size 384 and offset 50 give y = -334.
 */
using UnityEngine;

public class BBUILableBottomEdgeOfScreen : MonoBehaviour {
	public Camera renderingCamera;
	public float positionOffset = 50f;
	
	void Start () {
		BBAnimationHelper.playOnNextFrame(this, delegate() {
			float camLength = renderingCamera.orthographicSize;
			Vector3 lPos = transform.localPosition;
			lPos.y = camLength * -1f;
			lPos.y += positionOffset;
			transform.localPosition = lPos;
		});
	}
}
