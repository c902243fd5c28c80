/*
 * In Awake, sets the reference atlas's replacement to the SD or HD atlas by comparing the larger
 * screen dimension with hdResolutionCutoff, using this object's own atlas when none is assigned.
 */
using UnityEngine;


public class BBUIAtlasSwitcher : MonoBehaviour {
	public UIAtlas referenceAtlas;
	public UIAtlas sdAtlas;
	public UIAtlas hdAtlas;
	public float hdResolutionCutoff = 1100f;
	
	public void Awake() {
		if(referenceAtlas==null)
			referenceAtlas = GetComponent<UIAtlas>();
		
		float maxScreenDimension = Screen.height;
		if(Screen.width > maxScreenDimension) {
			maxScreenDimension = Screen.width;
		}
	
		// For example, 1024 by 768 gives 1024, which is below 1100, so the SD atlas is used.
		if(maxScreenDimension < hdResolutionCutoff) {
			referenceAtlas.replacement = sdAtlas;
		} else {
			referenceAtlas.replacement = hdAtlas;
		}
	}
}
