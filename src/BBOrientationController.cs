using UnityEngine;

/// <summary>
/// Reads the screen: its size, whether it shows two columns (landscape), and whether it takes the HD
/// atlases (a longer side of at least 1100). Remembers the orientation to restore on resume.
/// </summary>
public class BBOrientationController : MonoBehaviour {

	public static float screenWidth;
	public static float screenHeight;

	public bool HDAtlases = false;
	public OrientationResolution resolutionMode = OrientationResolution.Standard;
	public bool doubleColumn = false;

	private ScreenOrientation startupScreenOrientation;

	private static BBOrientationController sharedInstance = null;
	public static BBOrientationController instance { 
		get {
			if (sharedInstance == null) {
				sharedInstance = FindObjectOfType(typeof(BBOrientationController)) as BBOrientationController;
				
				if (sharedInstance == null)
				{
				    Debug.Log("Could not locate a BBOrientationController object. You have to have exactly one BBOrientationController in the scene.");
				}
			}
			return sharedInstance;}
	}

	void Awake() {
		startupOrientation();
	}

	public void startupOrientation() {
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		doubleColumn = screenWidth > screenHeight;
		HDAtlases = screenWidth >= 1100 || screenHeight >= 1100;
		startupScreenOrientation = Screen.orientation;
	}

	public void restoreOrientation() {
		Screen.orientation = startupScreenOrientation;
	}

	public void setPlatformSpecificRotation() {
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			Screen.orientation = ScreenOrientation.AutoRotation;
		}
	}
}
