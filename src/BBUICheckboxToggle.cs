/*
 * Mirrors a checkbox in a PlayerPrefs integer, 1 for checked and 0 for unchecked. lateLoad copies
 * the stored value into the checkbox, and each later activation writes the value back, saves, and
 * posts the configured notification.
 */
using UnityEngine;

public class BBUICheckboxToggle : MonoBehaviour {
	public string preferenceKey;
	public string notification;
	public bool didStart;
	public void Start() {
		BBNotificationServer.instance.registerForLateLoad(this.gameObject);
	}
	
	public void lateLoad() {
		if(preferenceKey==null) {
			Debug.Log("NO PREFERENCE KEY SET!! "+gameObject.name);
			return;
		}
		
		UICheckbox checkBox = gameObject.GetComponent<UICheckbox>();
		if(PlayerPrefs.GetInt(preferenceKey, 0)==1) {
			checkBox.isChecked = true;
		} else {
			checkBox.isChecked = false;
		}
		didStart = true;
	}
	void OnActivate() {
		// Until lateLoad has applied the stored state, activations write nothing and post nothing.
		if(didStart==false) {
			return;
		}
		UICheckbox checkBox = gameObject.GetComponent<UICheckbox>();
		if(checkBox.isChecked) {
			PlayerPrefs.SetInt(preferenceKey, 1);
		} else {
			PlayerPrefs.SetInt(preferenceKey, 0);
		}
		PlayerPrefs.Save();
		
		BBNotificationServer.instance.postNotification(notification);
	}
}
