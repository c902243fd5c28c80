/*
 * One tile of a zoom pyramid. While its set is active, a coroutine checks every 0.2 seconds
 * whether the tile's bounds overlap the culling volume. Inside, it loads its texture from
 * Resources; outside, it reverts to the original texture and hides. A missing resource clears the
 * texture and deactivates the tile.
 */
using UnityEngine;
using System.Collections;

public class BBZoomTile : MonoBehaviour {

	public string resourcePath;
	public int tileSet;
	public int rowIndex;
	public int columnIndex;
	public Bounds cullingVolumeBounds;

	private bool tileSetActive = false;
	/// <summary>
	/// The material's texture at Awake; a tile still showing it is treated as not yet loaded.
	/// </summary>
	private Texture originalTexture;
	
	void Awake () 
	{
		originalTexture = gameObject.renderer.material.mainTexture;	
	}

	public void showTexture(int setToShow)
	{	
		if (!this.gameObject.activeSelf) return;
		
		if (setToShow != tileSet) {		
			gameObject.renderer.enabled = false;
			tileSetActive = false;			
			return;		
		}
		
		tileSetActive = true;
		gameObject.renderer.enabled = true;		
		
		// A later call for another set ends this loop by clearing tileSetActive.
		StartCoroutine(periodicCheck());
		return;
	}

	IEnumerator periodicCheck()
	{
		while (tileSetActive) {
			if (this.insideCullingVolume()) {			
				if (gameObject.renderer.material.mainTexture == originalTexture) {			
					loadMyTexture();
				}
			}
			else {
				gameObject.renderer.material.mainTexture = originalTexture;
				gameObject.renderer.enabled = false;
			}
			yield return new WaitForSeconds(.2f);	
		}
	}
	
	bool insideCullingVolume()
	{
		Bounds myBounds = gameObject.renderer.bounds;
		// Boxes are apart on an axis when their center distance exceeds the sum of their
		// half-sizes; for example, centers 5 apart with extents 2 and 2.5 fail, since 5 > 4.5.
		if (Mathf.Abs(myBounds.center.x - cullingVolumeBounds.center.x) > myBounds.extents.x + cullingVolumeBounds.extents.x) {
			return false;
		}
				
		if (Mathf.Abs(myBounds.center.y - cullingVolumeBounds.center.y) > myBounds.extents.y + cullingVolumeBounds.extents.y) {
			return false;
		}
				
		if (Mathf.Abs(myBounds.center.z - cullingVolumeBounds.center.z) > myBounds.extents.z + cullingVolumeBounds.extents.z) {
			return false;
		}
		 			
		return true;
	}

	public bool hasResource()
	{                                         
		if (gameObject.renderer.material.mainTexture == null) {
			return false;	
		}	
		
		return true;			
	}
	
	private void loadMyTexture()
	{		
		Texture resource = (Texture)Resources.Load(resourcePath);							
		
		if (resource == null) {					
			print("cannot find "+resourcePath+" it is probably off the edge of the image::"+gameObject.name);
			gameObject.renderer.material.mainTexture = null;
			gameObject.SetActive(false);
		}
		else {
			resource.wrapMode = TextureWrapMode.Clamp;    
			gameObject.renderer.material.mainTexture = resource;
			gameObject.renderer.enabled = true;	
		}
	}
}
