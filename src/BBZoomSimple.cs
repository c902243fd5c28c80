/*
 * Builds a pyramid of tile sets under this object and shows the one matching its current x scale.
 * Start creates sets 0 to maxTilesetNumber, set n holding 4^(max-n) tiles, so the highest set is
 * one tile and lower sets are finer. Every fifth FixedUpdate the scale check picks a set. When the
 * set changes, changeScale tells each tile to show or hide and destroys tiles with no texture.
 */
using UnityEngine;
using System.Collections;

public class BBZoomSimple : MonoBehaviour 
{
	public GameObject cullingVolume;
	public GameObject tilePrefab;
	public GameObject placeHolderTile;
	
	public float startScalePortrait = 3;
	public float startScaleLandscape= 5;
	public int maxTilesetNumber = 4;
	public float transitionScale = 1.5f;

	private int currentTileSet = 4;
	private int counter = 5;
	
	private float zDepth;
	private ArrayList allTiles   = new ArrayList();
	private ArrayList cullTiles = new ArrayList();
	
	void Start()
	{
		zDepth = gameObject.transform.position.z;
		
		for(int i = 0; i <= maxTilesetNumber; i++) {
			addTilesForSet(i);
		}		
		
		// Starts on the single-tile set; the scale applied below and the check that ends Start
		// then switch to the set that fits.
		changeScale(maxTilesetNumber);
		
		placeHolderTile.SetActive(false);
		if (BBGameScreen.Width() > BBGameScreen.Height()) {
			this.transform.localScale = new Vector3(startScaleLandscape,startScaleLandscape, 1f);
		}
		else {
			this.transform.localScale = new Vector3(startScalePortrait,startScalePortrait, 1f);
		}
		
		this.periodicScaleCheck();
	}
	
	void FixedUpdate()
	{
		counter--;
		if (counter <= 0) {
			this.periodicScaleCheck();
			counter = 5;
		}
	}
	
	/// <summary>
	/// Thresholds double from transitionScale. With max 4 and 1.5, a scale below 1.5 gives set 4,
	/// below 3 gives 3, below 6 gives 2, below 12 gives 1, otherwise 0.
	/// </summary>
	void periodicScaleCheck ()
	{
		// Determine what the current tile set should be
		float desiredScale = transitionScale;
		int testSet=maxTilesetNumber;
		int newTileSet=-1;
		
		float currentScale = gameObject.transform.localScale.x;
		if (currentScale < desiredScale) {
			newTileSet = maxTilesetNumber;
		}

		while (newTileSet < 0 && testSet > 0) {
			desiredScale *= 2;
			testSet--;
			if (currentScale < desiredScale) {
				newTileSet = testSet;
			}
		}
		
		// Change to the new tile-set
		if (testSet != currentTileSet) {
			changeScale(testSet);					
		}
	}
	
	void changeScale(int destinationSet)
	{
		currentTileSet = destinationSet;
		
		// A tile whose texture is null, as loadMyTexture leaves it when its resource is missing,
		// is queued for removal instead of shown.
		foreach(BBZoomTile zt in allTiles) {	
			if (zt.hasResource()) {					
				zt.showTexture(currentTileSet);
			}
			else {
				cullTiles.Add(zt);
			}
		}	
		
		if (cullTiles.Count > 0) {
			this.cullDeadTiles();	
		}
	}
	
	void cullDeadTiles()
	{
		foreach(BBZoomTile zt in cullTiles) {
			Destroy(zt.gameObject);  
			allTiles.Remove(zt);
		}
		cullTiles.Clear();		
	}
	
	void addTilesForSet(int tileSet)
	{
		float scaleFactor = 1f;
		int   tileCount   = 1;

		// Each level below the maximum halves the tile size and quadruples the count: with max 4,
		// set 2 gets scale 0.25 and 16 tiles.
		for (int level=maxTilesetNumber; level>tileSet; level--) {
			scaleFactor /= 2f;
			tileCount *= 4;
		}
	
			
		int i = 0;		
		
		int tilesPerRow = (int)( 1f / scaleFactor);	
		float scaleDim = (1f / tilesPerRow);		
		
		// xStart begins one tile left of the first group, because each group adds scaleDim before
		// placing. With 4 per row and scaleDim 0.25 it starts at -0.625, giving x centers -0.375
		// to 0.375.
		float xStart = scaleDim*(tilesPerRow/-2f) - (scaleDim/2);
		float yStart = scaleDim*(tilesPerRow/2f) - (scaleDim/2);		
		xStart += transform.position.x;
		yStart += transform.position.y;
		float yy = yStart;
		

		int rowNo = -1;
		int colNo = 0;
		
		for (i = 0; i < tileCount; i++) {

			// Each group of tilesPerRow tiles shares one x and steps down in y from the top; rowNo
			// counts groups, colNo the place within one.
			if (i % tilesPerRow == 0) {
				yy = scaleDim*(tilesPerRow/2f) - (scaleDim/2);
				yy += transform.position.y;
				xStart += scaleDim;
				colNo = 0;	
				rowNo++;
			}
			Vector3 pos = new Vector3(xStart, yy, zDepth);
			
			GameObject nextTile = (GameObject)Instantiate(tilePrefab); 
			
			nextTile.name = "set_"+tileSet+" "+i+"_"+rowNo+"_"+colNo;
			nextTile.transform.localScale = new Vector3(scaleFactor, -scaleFactor, .1f);
			nextTile.transform.position = pos;
			nextTile.transform.parent = gameObject.transform;
			BBZoomTile zt = (BBZoomTile)nextTile.AddComponent(typeof(BBZoomTile));
			zt.resourcePath = "" + BBConfigManager.instance.stringForKey("tiledMapPath")+"_"+tileSet+"_"+rowNo+"_"+colNo;
			zt.tileSet = tileSet;			
			zt.cullingVolumeBounds = cullingVolume.renderer.bounds;
			
			allTiles.Add(zt);
			nextTile.renderer.enabled = false;
			
			yy -= scaleDim;
			colNo++;	
		}					
	}
	
	public int getTileCount() { return allTiles.Count; } 
	public GameObject getZoomTile(int index) {
		if (index < 0 || index >= allTiles.Count) {
			Debug.Log(index+" is an Invalid Zoom Tile Index!");
			return null;
		}
		else {
			return ((BBZoomTile)allTiles[index]).gameObject; 
		}
	} 
}
