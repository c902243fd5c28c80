/*
 * Slides and rotates a panel between its rest pose, captured in Start, and an offset pose, with a
 * coroutine that interpolates both over slideTime. A touch opens the panel when showOnTouch is set
 * and it is closed, and a BBCloseSettingsNotification closes it. The open offset depends on
 * whether the orientation controller reports two columns. Opening restores scale 1 first, and a
 * finished close shrinks the panel to .001.
 */
using UnityEngine;
using System.Collections;

public class BBSlideInPanelAction : MonoBehaviour {
	public GameObject panelToPop;
	private bool isShowing = false;
	public float slideTime = .35f;
	public bool showOnTouch = true;
	public Vector3 endRotation;
	public Vector3 slideOutDistance;
	public Vector3 slideOutDistanceTwoColumn;
	private Vector3 startRotation;
	private Vector3 startPosition;
	private Vector3 lerpStartPosition;
	private Vector3 lerpEndPosition;
	private Vector3 lerpStartRotation;
	private Vector3 lerpEndRotation;
	bool smashPanel;
	public bool scalesByAspect = true;
	// Use this for initialization
	void Start () {
		startPosition = panelToPop.transform.localPosition;
		startRotation = panelToPop.transform.localEulerAngles;
		BBNotificationServer.instance.addObserver(this.gameObject, "BBCloseSettingsNotification");
	}
	void doTouchUp() {
		if(showOnTouch==false) return;
		if(isShowing==false) {
			slide();
		}
	}
	void BBCloseSettingsNotification() {
		if(isShowing) unslide();
	}
	public void slide() {
		isShowing = true;
		panelToPop.transform.localScale = Vector3.one;
		panelToPop.BroadcastMessage("updateDisplay", SendMessageOptions.DontRequireReceiver);
		lerpStartPosition = startPosition;
		if(BBOrientationController.instance.doubleColumn==true) {
			// The offset is added to the rest position, so a slide that starts mid-return ends at
			// the same spot.
			lerpEndPosition = (startPosition+slideOutDistanceTwoColumn);
		} else {
			lerpEndPosition = (startPosition+slideOutDistance);
		}
		lerpStartRotation = startRotation;
		lerpEndRotation = endRotation;
		StartCoroutine(doLerpSlide(panelToPop.transform));
		// Invoke delays this broadcast by .01 s; StartCoroutine has already run the first
		// interpolation step up to its first yield.
		Invoke("markPanel", .01f);
		smashPanel = false;
	}
	public void unslide() {
		isShowing = false;
		// The close starts from the current position, so closing mid-open reverses from there,
		// while rotation always restarts from endRotation.
		lerpStartPosition = panelToPop.transform.localPosition;
		lerpEndPosition = startPosition;
		lerpStartRotation = endRotation;
		lerpEndRotation = startRotation;
		// Stopping the open coroutine first keeps two coroutines from writing the panel's position
		// on the same frames.
		StopAllCoroutines();
		StartCoroutine(doLerpSlide(panelToPop.transform));
		smashPanel = true;
	}
	public void markPanel() {
		panelToPop.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
	}
	IEnumerator doLerpSlide(Transform itemToSlide) {
        float fStartTime = Time.time;
        float fLerpLength = slideTime;
		 
        // With slideTime .35 and .175 s elapsed, progress is 0.5, halfway in both position and
        // Euler angles. The angles are interpolated component by component, and Vector3.Lerp
        // clamps at 1, so the final frame lands on the end pose.
        float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
        while (fCurrLerp <= 1.0f)
        {
			
            fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			itemToSlide.localPosition = Vector3.Lerp(lerpStartPosition, lerpEndPosition, fCurrLerp);
			itemToSlide.localEulerAngles = Vector3.Lerp(lerpStartRotation, lerpEndRotation, fCurrLerp);
			
            yield return null;
        }
		itemToSlide.gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		// The flag is read only when the coroutine ends. An unslide stops a slide still running,
		// so the panel is shrunk only when the return has finished.
		if(smashPanel) {
			panelToPop.transform.localScale = new Vector3(.001f, .001f, .001f);
		}
	}
}
