/*
 * Fills a label with the config string for stringKey and refreshes it on BBConfigDidUpdate,
 * writing to a TextMesh instead when there is no UILabel. When maxWidth is at least 1,
 * autoSizeLabel resets to the scale captured in Start and then shrinks x and y one unit at a time
 * until the scaled width fits.
 */
using UnityEngine;

public class BBUILabelContent : MonoBehaviour {
	public string stringKey;
	private UILabel theLabel;
	public float maxWidth = 0;
	public Vector3 originalScale;
	
	void Start () {
		originalScale = gameObject.transform.localScale;
		theLabel = gameObject.GetComponent<UILabel>();
		// Without a key, Start returns before subscribing, so such a label never receives config
		// updates.
		if(stringKey==null || stringKey.Length < 1) return;
		setLabelContentKey(stringKey);
		BBNotificationServer.instance.addObserver(this.gameObject, "BBConfigDidUpdate");
	}
	public void BBConfigDidUpdate() {
		if(stringKey == null || stringKey.Length < 1) {
			return;
		}
		setLabelContentKey(stringKey);
	}
	public void appendContent(string content) {
		setLabelContent(theLabel.text+content);
	}
	public void setLabelContentKey(string key) {
		// A missing key shows "cant find" followed by the key rather than leaving the label empty.
		if(BBConfigManager.instance.stringForKey(key)==null) {
			setLabelContent("cant find "+key);
			return;
		}
		setLabelContent(BBConfigManager.instance.stringForKey(key));
		
	}
	public void setLabelContent(string content) {
		if(theLabel == null) {
			theLabel = gameObject.GetComponent<UILabel>();
		}
		
		if(theLabel == null) {
			TextMesh tm = GetComponent<TextMesh>();
			if(tm != null) {
				tm.text = content;
			}
			return;
		}
		
		theLabel.text = content;
		theLabel.MarkAsChanged();
		autoSizeLabel();
		
		theLabel.MarkAsChanged();
	}
	public void updateDisplay() {
		autoSizeLabel();
	}
	
	private void autoSizeLabel() {
		if(theLabel == null) {
			theLabel = gameObject.GetComponent<UILabel>();
		}
		
		// Resetting to originalScale each time lets a shorter text grow back; otherwise successive
		// shrinks would accumulate.
		gameObject.transform.localScale = originalScale;
		if(maxWidth < 1f) return;
		
		// Calculate the width...
		theLabel = gameObject.GetComponent<UILabel>();
		Vector2 size = theLabel.relativeSize;
		size.x *= gameObject.transform.localScale.x;
		size.y *= gameObject.transform.localScale.y;
		
		Vector3 newScale = gameObject.transform.localScale;
		// For example, a relativeSize.x of 4 at scale 75 gives 300; with a maxWidth of 250 the
		// scale steps down until 62 gives 248.
		while(size.x > maxWidth) {
			newScale.x -=1;
			newScale.y -=1;
			newScale.z = 1;
			gameObject.transform.localScale = newScale;
		
			size = theLabel.relativeSize;
			size.x *= gameObject.transform.localScale.x;
			size.y *= gameObject.transform.localScale.y;
		}
	}
	
	void __OnDrawGizmos() {
		if(maxWidth < 1f) return;
		originalScale = new Vector3(75f, 75f, 1f);
		autoSizeLabel();
	}
}
