/*
 * Tests the map pan and the tiled zoom. The pan component moves and scales a separate target
 * object from mouse drags and two-touch pinches, then eases it back within its limits once input
 * ends. The zoom component picks a tile set from its own scale, loads that set's tiles and hides
 * tiles that have no texture.
 */
using UnityEngine;
using Xunit;

public class MapTests : GameTest {

	/// <summary>
	/// The pan sits on its own object, and the map is only its movement target.
	/// </summary>
	static GameObject panMap() {
		MainScene.buildServices();
		GameObject map = new GameObject("Map");
		new GameObject("Pan").AddComponent<BBMapPan>().movementTarget = map;
		Host.runFrame();
		return map;
	}

	/// <summary>
	/// The button is still held on the second frame, so the drag is not released here.
	/// </summary>
	static void drag(int button, Vector3 from, Vector3 to) {
		Host.setMouse(from, button, true);
		Host.runFrame();
		Host.setMouse(to, button, true);
		Host.runFrame();
	}

	[Fact]
	public void dragPansAndReleaseSnapsTheMapBackInsideTheScreen() {
		GameObject map = panMap();
		// The map starts scaled to 1024, the size the test treats as the screen size.
		Assert.Equal(1024f, map.transform.localScale.x);
		drag(0, new Vector3(500f, 400f, 0f), new Vector3(600f, 600f, 0f));
		// The drag from (500, 400) to (600, 600) moves the map by the same (100, 200).
		Assert.Equal(new Vector3(100f, 200f, 0f), map.transform.localPosition);
		Host.setMouse(new Vector3(600f, 600f, 0f), 0, false);
		Host.runFor(0.3f);
		// After release, x eases back to 0 and y to 128, the limit the test expects for this map.
		Assert.Equal(new Vector3(0f, 128f, 0f), map.transform.localPosition);
	}

	[Fact]
	public void scaleGesturesSnapBetweenTheScreenSizeAndMaxScale() {
		GameObject map = panMap();
		// A right-button drag 256 pixels down halves the scale from 1024 to 512, and the release
		// snaps it back to the screen size.
		drag(1, new Vector3(500f, 400f, 0f), new Vector3(500f, 144f, 0f));
		Assert.Equal(512f, map.transform.localScale.x);
		Host.setMouse(new Vector3(500f, 144f, 0f), 1, false);
		Host.runFor(0.3f);
		Assert.Equal(1024f, map.transform.localScale.x);

		// The touches start 200 apart and end 1000 apart, a factor of 5, so the scale goes from
		// 1024 to 5120. Releasing both touches eases it to the maximum, 4096.
		Touch left = new Touch { position = new Vector2(400f, 384f) };
		Touch right = new Touch { position = new Vector2(600f, 384f) };
		Host.setTouches(left, right);
		Host.runFrame();
		left.position.x = 0f;
		right.position.x = 1000f;
		Host.setTouches(left, right);
		Host.runFrame();
		Assert.Equal(5120f, map.transform.localScale.x);
		Host.setTouches();
		Host.runFor(0.3f);
		Assert.Equal(4096f, map.transform.localScale.x);

		// A frame with one touch ends the last pinch, so the next pinch starts from touches 1000
		// apart. Moving them to 500 apart halves 4096 to 2048.
		Host.setTouches(left);
		Host.runFrame();
		Host.setTouches(left, right);
		Host.runFrame();
		right.position.x = 500f;
		Host.setTouches(left, right);
		Host.runFrame();
		Assert.Equal(2048f, map.transform.localScale.x);
	}

	[Fact]
	public void zoomShowsTheSetTheScalePicksLoadsItsTilesAndDropsTilesWithoutArt() {
		MainScene.buildServices();
		GameObject volume = new GameObject("CullingVolume");
		volume.AddComponent<Renderer>();
		volume.transform.localScale = new Vector3(100f, 100f, 100f);
		GameObject prefab = new GameObject("TilePrefab");
		prefab.AddComponent<Renderer>().material.mainTexture = Resources.Load("placeholder") as Texture;
		BBZoomSimple zoom = new GameObject("Zoom").AddComponent<BBZoomSimple>();
		zoom.cullingVolume = volume;
		zoom.tilePrefab = prefab;
		zoom.placeHolderTile = new GameObject("PlaceHolder");
		zoom.maxTilesetNumber = 1;
		Host.runFor(0.3f);
		Assert.Equal(5, zoom.getTileCount());
		Assert.False(zoom.placeHolderTile.activeSelf);
		for (int i = 0; i < 5; i++) {
			GameObject tile = zoom.getZoomTile(i);
			bool inSetZero = tile.name.StartsWith("set_0");
			Assert.Equal(inSetZero && !tile.name.EndsWith("_1_1"), tile.renderer.enabled && tile.activeSelf);
			Assert.Equal(tile.name.EndsWith("_1_1"), tile.renderer.material.mainTexture == null);
		}
		// At scale one, set 1 is chosen, and it has 4 tiles.
		zoom.transform.localScale = Vector3.one;
		Host.runFor(0.3f);
		Assert.Equal(4, zoom.getTileCount());
		Assert.True(GameObject.Find("set_1 0_0_0").renderer.enabled);
	}
}
