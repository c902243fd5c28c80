/*
 * Records the local position in Start and restores it whenever BBResetDragPositionNotification
 * arrives from the notification server.
 */
using UnityEngine;

public class BBUIDragReset : MonoBehaviour {
	private Vector3 startPosition;
	void Start () {
		startPosition = transform.localPosition;
		BBNotificationServer.instance.addObserver(this.gameObject, "BBResetDragPositionNotification");
	}
	
	void BBResetDragPositionNotification() {
		transform.localPosition = startPosition;
	}
}
