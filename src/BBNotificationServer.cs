using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Posts named notifications as messages to the objects that observe them, and calls lateLoad on
/// the registered objects once every Start has run.
/// </summary>
public class BBNotificationServer : MonoBehaviour {

	private Dictionary<string, List<GameObject>> observers = new Dictionary<string, List<GameObject>>();
	private List<GameObject> lateLoaders = new List<GameObject>();
	private bool lateLoadHasCompleted = false;

	private static BBNotificationServer sharedInstance = null;
	public static BBNotificationServer instance { 
		get {
			if (sharedInstance == null) {
				sharedInstance = FindObjectOfType(typeof(BBNotificationServer)) as BBNotificationServer;
				
				if (sharedInstance == null)
				{
				    Debug.Log("Could not locate a BBNotificationServer object. You have to have exactly one BBNotificationServer in the scene.");
				}
			}
			return sharedInstance;}
	}

	public void addObserver(GameObject observer, string notificationName) {
		if (!observers.ContainsKey(notificationName)) {
			observers[notificationName] = new List<GameObject>();
		}
		observers[notificationName].Add(observer);
	}

	/// <summary>
	/// Sends the message of that name to each live observer of it.
	/// </summary>
	public void postNotification(string notificationName) {
		if (!observers.ContainsKey(notificationName)) {
			return;
		}
		List<GameObject> observing = observers[notificationName];
		observing.RemoveAll(observer => observer == null);
		foreach (GameObject observer in observing.ToArray()) {
			observer.SendMessage(notificationName, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void registerForLateLoad(GameObject lateLoader) {
		lateLoaders.Add(lateLoader);
	}

	/// <summary>
	/// Update runs after every Start of the frame, so the objects registered in Start get lateLoad
	/// here; the first time, "BBLateLoadHasCompleted" follows.
	/// </summary>
	void Update() {
		if (lateLoadHasCompleted && lateLoaders.Count == 0) {
			return;
		}
		GameObject[] loading = lateLoaders.ToArray();
		lateLoaders.Clear();
		foreach (GameObject lateLoader in loading) {
			if (lateLoader != null) {
				lateLoader.SendMessage("lateLoad", SendMessageOptions.DontRequireReceiver);
			}
		}
		if (!lateLoadHasCompleted) {
			lateLoadHasCompleted = true;
			postNotification("BBLateLoadHasCompleted");
		}
	}
}
