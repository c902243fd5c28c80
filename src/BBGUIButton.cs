/*
 * Draws a button at the rect from placementRect and, when it is clicked, sends the configured
 * message name to target, which defaults to this game object.
 */
using UnityEngine;

public class BBGUIButton : BBGUIWidget {
	public GameObject target;
	public string buttonLabel = "Add Link";
	public string message = "buttonDidPress";

	void Start() {
		if (target == null) {
			target = this.gameObject;
		}
	}

	void OnGUI() {
		if (GUI.Button(placementRect(),buttonLabel)) {
			if (target != null) {
				target.SendMessage(message, SendMessageOptions.DontRequireReceiver);		
			}
		}
	}

}
