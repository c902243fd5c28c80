/*
 * Tests the cross-promotion tab, the web texture and the promotion page. The tab fetches a JSON
 * web config from the local store server and picks an image by app entry, language and screen
 * size. The web texture caches what it loads in the documents folder. The page lays out its icons
 * and scrolls the camera when dragged.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class CrossPromoTests : GameTest {
	const string webConfig = StoreServer.url + "/crossPromo/webConfig.json";

	[Fact]
	public void tabShowsItsImageLinksAndSlides() {
		MainScene.buildServices();
		BBCrossPromoTab tab = MainScene.buildCrossPromoTab(webConfig);
		// The test waits for the tab to slide in to x = -126.
		Assert.True(Host.runUntil(() => tab.transform.localPosition.x == -126f, 5));
		Assert.NotNull(tab.webTexture.GetComponent<UITexture>().mainTexture);
		// At the default screen size, the image is requested with the "~ipad" suffix.
		Assert.True(StoreServer.requested("/crossPromo/images/tab~ipad.png"));
		Assert.Equal(StoreServer.url + "/crossPromo/review.html", BBConfigManager.instance.stringForKey("crossPromoReviewURL"));
		// The button's link opens the more-books page, and Host records the last URL opened.
		tab.button.SendMessage("OnClick");
		Assert.Equal(StoreServer.url + "/crossPromo/more-books.html", Host.lastOpenedURL);
	}

	[Theory]
	[InlineData("en", 1024, "app", "/crossPromo/images/app~ipad.png")]
	[InlineData("fr", 1136, "otherApp", "/crossPromo/images/tabfr@2x~ipad.png")]
	[InlineData("en", 1024, "hidden", null)]
	public void tabImageFollowsTheAppEntryLanguageAndScreen(string language, int width, string appKey, string image) {
		// The override config has a default entry with English and French tab images, an "app"
		// entry with its own image, and a "hidden" entry whose doShow is "NO".
		StoreServer.overrides["/crossPromo/webConfig.json"] = "{\"default\": {\"doShow\": \"YES\", \"tabImageURL\": \"" + StoreServer.url + "/crossPromo/images/tab.png\", \"tabImageURLfr\": \"" + StoreServer.url + "/crossPromo/images/tabfr.png\"},"
			+ "\"app\": {\"doShow\": \"YES\", \"tabImageURL\": \"" + StoreServer.url + "/crossPromo/images/app.png\"}, \"hidden\": {\"doShow\": \"NO\"}}";
		PlayerPrefs.SetString("au.com.privivel.language", language);
		// A width of 1136 gives the "@2x" image and 1024 does not. "otherApp" has no entry, so
		// that case expects the default entry's French image.
		Screen.SetResolution(width, 640, true);
		MainScene.buildServices();
		BBCrossPromoTab tab = MainScene.buildCrossPromoTab(webConfig);
		// The app key is set after the tab is built and before it has run any frames.
		tab.webConfigAppKey = appKey;
		// The result is not asserted, because the hidden case never requests an image and just
		// waits out the 2 seconds.
		Host.runUntil(() => StoreServer.firstRequestUnder("/crossPromo/images/") != null, 2);
		Assert.Equal(image, StoreServer.firstRequestUnder("/crossPromo/images/"));
		// crossPromoURL is added to the configuration only when an image is shown.
		Assert.Equal(image != null, BBConfigManager.instance.configuration.ContainsKey("crossPromoURL"));
	}

	/// <summary>
	/// The spinner is a plain object, and the tests take its becoming null as the sign that the
	/// load has finished, whether or not it succeeded.
	/// </summary>
	static BBWebTexture webTexture() {
		GameObject go = new GameObject("WebTexture");
		go.AddComponent<UITexture>();
		BBWebTexture web = go.AddComponent<BBWebTexture>();
		web.completionDelegate = go;
		web.spinner = new GameObject("Spinner");
		return web;
	}

	[Fact]
	public void loadedImageIsCachedAndReadBackFromTheCache() {
		BBWebTexture web = webTexture();
		web.loadTexture(StoreServer.url + "/crossPromo/images/tab~ipad.png");
		Assert.True(Host.runUntil(() => web.spinner == null, 5));
		// For a URL ending in /images/tab~ipad.png, the expected cache name joins the last two
		// segments with "_" and appends ".png" again.
		string cached = documents("promoCache/images_tab~ipad.png.png");
		Assert.Equal(File.ReadAllBytes(Path.Combine(StoreServer.root, "crossPromo/images/tab~ipad.png")), File.ReadAllBytes(cached));
		// Clearing the request log lets the second load prove that it read from the cache and not
		// from the server.
		StoreServer.requests.Clear();
		BBWebTexture again = webTexture();
		again.setTextureURL(StoreServer.url + "/crossPromo/images/tab~ipad.png");
		Assert.True(Host.runUntil(() => again.spinner == null, 5));
		Assert.NotNull(again.GetComponent<UITexture>().mainTexture);
		Assert.Empty(StoreServer.requests);
	}

	[Fact]
	public void failedLoadSetsNoTextureAndStillStopsTheSpinner() {
		BBWebTexture web = webTexture();
		web.setTextureURL(StoreServer.url + "/crossPromo/images/gone.png");
		Assert.True(Host.runUntil(() => web.spinner == null, 5));
		Assert.Null(web.GetComponent<UITexture>().mainTexture);
		// A failed load writes nothing, so the cache folder is never created.
		Assert.False(Directory.Exists(documents("promoCache")));
	}

	[Fact]
	public void pageLaysOutIconsScrollsAndOpensTheTappedIcon() {
		GameObject camera = new GameObject("Camera");
		camera.tag = "MainCamera";
		// With an orthographic size of 384, a screen 768 pixels high maps each pixel to one world
		// unit, which the mouse coordinates below rely on.
		camera.AddComponent<Camera>().orthographicSize = 384f;
		camera.transform.position = new Vector3(0f, 0f, -10f);
		GameObject page = new GameObject("Page");
		BBCrossPromoSectionLayout layout = page.AddComponent<BBCrossPromoSectionLayout>();
		layout.sectionHeader = MainScene.child(page, "Header");
		layout.icons = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			layout.icons[i] = MainScene.child(page, "Icon" + i);
			layout.icons[i].AddComponent<Renderer>();
			layout.icons[i].transform.localScale = new Vector3(200f, 200f, 1f);
			layout.icons[i].AddComponent<BBCrossPromoLinkButton>().linkURL = "http://127.0.0.1/icon" + i;
		}
		layout.icons[0].AddComponent<BBCrossPromoSpinner>();
		page.AddComponent<BBCrossPromoScrollController>();
		Host.runFrame();
		// The icons are 200 units wide and laid out two per row, with their centres 220 apart in x
		// and 200 apart in y. maxY marks the lowest point the scroll can reach.
		Assert.Equal(new Vector3(110f, -130f, 0f), layout.icons[1].transform.localPosition);
		Assert.Equal(new Vector3(-110f, -330f, 0f), layout.icons[2].transform.localPosition);
		Assert.Equal(-460f, layout.maxY);

		// Dragging 50 pixels up moves the camera down to y = -50, and a drag does not count as a
		// tap.
		Host.setMouse(new Vector3(512f, 384f, 0f), 0, true);
		Host.runFrame();
		Host.setMouse(new Vector3(512f, 434f, 0f), 0, true);
		Host.runFrame();
		Host.setMouse(new Vector3(512f, 434f, 0f), 0, false);
		Host.runFrame();
		Assert.Equal(-50f, camera.transform.position.y);
		Assert.Null(Host.lastOpenedURL);

		// The tap point is 110 right of and 80 below the screen centre. With the camera at -50,
		// that lands on world (110, -130), icon 1's centre.
		Host.setMouse(new Vector3(622f, 304f, 0f), 0, true);
		Host.runFrame();
		Host.setMouse(new Vector3(622f, 304f, 0f), 0, false);
		Host.runFrame();
		Assert.Equal("http://127.0.0.1/icon1", Host.lastOpenedURL);
		// The spinner component turns its icon about the y axis.
		Assert.True(layout.icons[0].transform.localEulerAngles.y > 0f);
	}
}
