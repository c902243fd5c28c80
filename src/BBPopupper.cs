/*
 * Animates a transform's uniform scale in two timed stages, using coroutines hosted on one scene
 * object that renames itself "PopupPopper" in Start. The static helpers look that object up by
 * name on every call and forward to the instance methods, which start the coroutines. Popping
 * sends unsmashPanel and updateDisplay, grows the item from .001 to 1.1 over time1, then settles
 * it to 1 over time2. Unpopping grows it from 1 to 1.1 over time1, shrinks it to .001 over time2,
 * then sends smashPanel. Each frame broadcasts MarkAsChanged so child widgets redraw at the new
 * scale.
 */
using UnityEngine;
using System.Collections;

public class BBPopupper : MonoBehaviour {
	
	/// <summary>
	/// Default pop timing is a .15 s grow followed by a .03 s settle; the unpop default below
	/// reverses these.
	/// </summary>
	public static void lerpPop(Transform itemToPop) {
		GameObject popupPopper = GameObject.Find("PopupPopper");
		BBPopupper pt = popupPopper.GetComponent<BBPopupper>();
		pt.lerpPopup(itemToPop, .15f, .03f);
	}
	public static void lerpUnpop(Transform itemToPop) {
		GameObject popupPopper = GameObject.Find("PopupPopper");
		BBPopupper pt = popupPopper.GetComponent<BBPopupper>();
		pt.lerpUnPopup(itemToPop, .03f, .15f);
	}
	
	public static void lerpPop(Transform itemToPop, float time1, float time2) {
		GameObject popupPopper = GameObject.Find("PopupPopper");
		BBPopupper pt = popupPopper.GetComponent<BBPopupper>();
		pt.lerpPopup(itemToPop, time1, time2);
	}
	public static void lerpUnpop(Transform itemToPop, float time1, float time2) {
		GameObject popupPopper = GameObject.Find("PopupPopper");
		BBPopupper pt = popupPopper.GetComponent<BBPopupper>();
		pt.lerpUnPopup(itemToPop, time1, time2);
	}

	/// <summary>
	/// The static helpers find this component only through this name, so the object must carry it
	/// before any of them is called.
	/// </summary>
	void Start () {
		name = "PopupPopper";
	}
	public void lerpPopup(Transform itemToPop, float time1, float time2) {
		StartCoroutine(doLerpPopup(itemToPop, time1, time2));
	}
	public void lerpUnPopup(Transform itemToPop, float time1, float time2) {
		StartCoroutine(doLerpUnpop(itemToPop, time1, time2));
	}
	IEnumerator doLerpPopup(Transform itemToPop, float time1, float time2) {
		itemToPop.gameObject.SendMessage("unsmashPanel", SendMessageOptions.DontRequireReceiver);
		
		itemToPop.gameObject.BroadcastMessage("updateDisplay", SendMessageOptions.DontRequireReceiver);
		float startScale = .001f;
		float scale = .001f;
 
        float fStartTime = Time.time;
        float fLerpLength = time1;
		 
        // Progress is elapsed time over stage length: with time1 .15 and .075 s elapsed it is 0.5,
        // giving a scale of about .55. Mathf.Lerp clamps t at 1, so the last pass of the loop
        // lands exactly on 1.1.
        float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
        while (fCurrLerp <= 1.0f)
        {
            fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			scale = Mathf.Lerp(startScale, 1.1f, fCurrLerp);
			itemToPop.localScale = new Vector3(scale, scale, scale);
			itemToPop.gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
            yield return null;
        }
		itemToPop.gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		
		fStartTime = Time.time;
        fLerpLength = time2;
		 
        fCurrLerp = (Time.time - fStartTime) / fLerpLength;
        while (fCurrLerp <= 1.0f)
        {
            fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			scale = Mathf.Lerp(1.1f, 1.000f, fCurrLerp);
			itemToPop.localScale = new Vector3(scale, scale, scale);
			itemToPop.gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
            yield return null;
        }
	}
	IEnumerator doLerpUnpop(Transform itemToPop, float time1, float time2) {
		float startScale = 1.000f;
		float scale = 1.000f;
		float fStartTime = Time.time;
        float fLerpLength = time1;
		 
        float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
        while (fCurrLerp <= 1.0f)
        {
            fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			scale = Mathf.Lerp(startScale, 1.1f, fCurrLerp);
			itemToPop.localScale = new Vector3(scale, scale, scale);
			itemToPop.gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
            yield return null;
        }
		itemToPop.gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		
		fStartTime = Time.time;
        fLerpLength = time2;
        fCurrLerp = (Time.time - fStartTime) / fLerpLength;
        while (fCurrLerp <= 1.0f)
        {
            fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			scale = Mathf.Lerp(1.1f, .001f, fCurrLerp);
			itemToPop.localScale = new Vector3(scale, scale, scale);
			itemToPop.gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
            yield return null;
        }
		// smashPanel is sent only after the shrink has finished, so a receiver that deactivates
		// children acts on an already tiny panel.
		itemToPop.gameObject.SendMessage("smashPanel", SendMessageOptions.DontRequireReceiver);
	}
}
