using UnityEngine;

public class BBiOSListener : MonoBehaviour 
{
	public GameObject resumeTarget;
	public string resumAction;
	
	void Start() 
	{
		// Native calls find this object by the name "iOSListener", so it must not change.
		this.name = "iOSListener";
	}
	
	public void logTest(string message)
	{
		Debug.Log("FROM IOS: "+message);
	}
	
	/// <summary>
	/// Called whenever the application is re-entered.
	/// Resumes time, restores the orientation and notifies the resume target.
	/// </summary>
	public void resumeUnity()
	{
		Debug.Log("---------------------------> resumeUnity");
		// Undoes any pause made while the app was in the background.
		Time.timeScale = 1;
		
		
		BBOrientationController.instance.restoreOrientation();
		BBOrientationController.instance.setPlatformSpecificRotation();						
		BBOrientationController.instance.startupOrientation();	
		
		if (resumeTarget != null) {
			resumeTarget.SendMessage(resumAction, SendMessageOptions.DontRequireReceiver);
		}
	}	
}
