/*
 * Hides a panel by scaling it to .001 and deactivating either kidsToActivate or, when that array
 * is empty, every child. unsmashPanel reverses this, restores scale 1, broadcasts ResetPosition
 * and zeroes the clip x of clippingPanel. The panel starts hidden once BBLateLoadHasCompleted
 * arrives. smashPanel and unsmashPanel match the messages that BBPopupper sends around its
 * animations.
 */
using UnityEngine;

public class BBUIPanelCrusher : MonoBehaviour {
	
	public UIPanel clippingPanel;
	public GameObject[] kidsToActivate;
	public bool activateOnUnsmash = true;
	public bool deactivateOnSmash = true;
	
	// Use this for initialization
	public void Start () {
		BBNotificationServer.instance.addObserver(this.gameObject, "BBLateLoadHasCompleted");
	}
	public void BBLateLoadHasCompleted() {
		smashPanel();
	}
	public void smash() {
		transform.localScale = new Vector3(.001f,.001f,.001f);
	}
	public void unsmash() {
		transform.localScale = Vector3.one;
		gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
	}
	
	public void smashPanel() {
		smash();
		// With deactivateOnSmash false, only the scale changes and no MarkAsChanged broadcast
		// follows.
		if(deactivateOnSmash==false) return;
		if(kidsToActivate.Length>0) {
			foreach(GameObject child in this.kidsToActivate) {
				child.SetActive(false);
			}
		} else {
			GameObjectExtensions.setChildrenActiveRecursively(this.gameObject, false);
		}
		gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
	}
	public void unsmashPanel() {
		unsmash();
		if(activateOnUnsmash==false) return;
		if(kidsToActivate.Length>0) {
			foreach(GameObject child in this.kidsToActivate) {
				child.SetActive(true);
			}
		} else {
			GameObjectExtensions.setChildrenActiveRecursively(this.gameObject, true);
		}
		gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);
		if(clippingPanel!=null) {
			Vector4 clipRange = clippingPanel.clipRange;
			// clipRange is a Vector4 struct, so it is read, edited and written back whole; only x
			// changes.
			clipRange.x = 0;
			clippingPanel.clipRange = clipRange;
		}
	}
}
