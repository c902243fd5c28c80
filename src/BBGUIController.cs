/*
 * Offers a scene-wide lookup of one controller holding a GUISkin, and setSkin applies that skin to
 * GUI.skin for the current pass.
 */
using UnityEngine;

public class BBGUIController : MonoBehaviour {


	
	public GUISkin skin;
	private static BBGUIController sharedInstance = null;
	public static BBGUIController instance { 
		get {
			// A found controller is cached. If none is found, the field stays null, so the search
			// runs again on the next access.
			if (sharedInstance == null) {
				sharedInstance = FindObjectOfType(typeof(BBGUIController)) as BBGUIController;
				
				if (sharedInstance == null)
				{
				    Debug.Log("Could not locate a BBGUIController object. You have to have exactly one BBGUIController in the scene.");
				}
			}
			return sharedInstance;}
	}

	public static void setSkin() {
		GUI.skin = instance.skin;
	}
	
}
