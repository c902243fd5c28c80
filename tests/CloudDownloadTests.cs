/*
 * Tests the cloud update of a book. Each test builds services and the shared popup, then starts a
 * download against the local store server, which serves stub files or in-memory overrides and
 * records every path requested. Assertions read the download's progress bar and status label, the
 * files left in the documents folder, and the requests the server saw.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class CloudDownloadTests : GameTest {
	/// <summary>
	/// The manifest and book files are requested under /books/ followed by this id.
	/// </summary>
	const string bookID = "com.lanternroad.mainbook";

	/// <summary>
	/// The popup is built before the download so that its update prompt has a panel to show in.
	/// baseVersion is the version the download compares the served manifest against.
	/// </summary>
	static BBCloudDownload startDownload(string id, int baseVersion) {
		MainScene.buildServices();
		MainScene.buildPopup();
		return MainScene.buildCloudDownload(StoreServer.url + "/books/", id, baseVersion);
	}

	[Fact]
	public void newerBookIsDownloadedSavedAndLoaded() {
		BBCloudDownload download = startDownload(bookID, 100);
		// Section 2 is open before the update finishes, so the test can check that the reloaded
		// section shows the new book's text.
		BBGameController.instance.jumpToSection(2);
		Assert.True(Host.runUntil(() => download.progressBar.activeSelf, 5));
		Assert.Equal(BBConfigManager.instance.stringForKey("update popup"), BBUIPopupPanel.sharedPopupPanel.contentsLabel.text);
		Assert.True(Host.runUntil(() => download.statusLabel.text == "The new book is ready.", 5));
		Assert.Contains("map", BBGameController.instance.book.allGameIDs().ToArray());
		Assert.Equal("A locked gate blocks the way. A map is pinned to it.", BBGameController.instance.section.contentChunks[0]);
		// After the update, the saved manifest holds the served manifest's name.
		Assert.Equal("155_5d41402abc4b2a76.gaml", File.ReadAllText(documents("mainbook_manifest.txt")));
		Assert.True(Host.runUntil(() => !download.progressBar.activeSelf, 3));
	}

	[Theory]
	[InlineData("en", bookID, bookID + ".fr")]
	[InlineData("fr", bookID + ".fr", bookID)]
	public void onlyThePlayersLanguageIsFetched(string language, string fetched, string skipped) {
		// These overrides serve a French manifest and book from memory, so that only the language
		// set below decides which one is fetched.
		StoreServer.overrides["/books/" + bookID + ".fr/manifest.txt"] = "160_fr.gaml";
		StoreServer.overrides["/books/" + bookID + ".fr/160_fr.gaml"] = "{\"items\": [\"lanterne\"], \"sections\": {}}";
		PlayerPrefs.SetString("au.com.privivel.language", language);
		BBCloudDownload download = startDownload(bookID, 100);
		CloudConfigSet french = new CloudConfigSet { bookID = bookID + ".fr", bookKey = "gamebookPrefix", baseVersion = 100 };
		// The French set is added after the download is built and before it has run any frames.
		download.bookConfigSets = new CloudConfigSet[] { download.bookConfigSets[0], french };
		Assert.True(Host.runUntil(() => download.statusLabel.text == "The new book is ready.", 5));
		Assert.True(StoreServer.requested("/books/" + fetched + "/manifest.txt"));
		Assert.False(StoreServer.requested("/books/" + skipped + "/manifest.txt"));
		// Books in languages other than English are saved with a "fr_" prefix on the file name.
		Assert.True(File.Exists(documents((language == "en" ? "" : "fr_") + "mainbook_external.txt")));
	}

	[Theory]
	[InlineData("155_5d41402abc4b2a76.gaml", 100)]
	[InlineData(null, 155)]
	public void noUpdateWhenTheManifestIsSavedOrNotNewer(string savedManifest, int baseVersion) {
		// In the first case, the saved manifest equals the served one. In the second, the served
		// manifest's name starts with 155, so it is not newer than a base version of 155.
		if (savedManifest != null) File.WriteAllText(documents("mainbook_manifest.txt"), savedManifest);
		BBCloudDownload download = startDownload(bookID, baseVersion);
		Assert.True(Host.runUntil(() => StoreServer.requested("/books/" + bookID + "/manifest.txt"), 5));
		// Half a second after the manifest request, the progress bar must still be hidden and no
		// book file written.
		Host.runFor(0.5f);
		Assert.False(download.progressBar.activeSelf);
		Assert.False(File.Exists(documents("mainbook_external.txt")));
	}

	[Theory]
	[InlineData("com.lanternroad.missing", "ERROR Could not load mainfest file: ")]
	[InlineData("com.lanternroad.nobook", "Error. Try again later.")]
	public void missingManifestOrBookShowsTheError(string id, string error) {
		// This override gives the nobook id a manifest naming a book file, so that case fails at
		// the book fetch. The missing id fails at the manifest request.
		StoreServer.overrides["/books/com.lanternroad.nobook/manifest.txt"] = "160_gone.gaml";
		BBCloudDownload download = startDownload(id, 100);
		Assert.True(Host.runUntil(() => download.statusLabel.text.StartsWith(error), 5));
		Assert.False(File.Exists(documents("mainbook_external.txt")));
	}

	[Fact]
	public void cancelButtonStopsTheUpdate() {
		BBCloudDownload download = startDownload(bookID, 100);
		Assert.True(Host.runUntil(() => download.progressBar.activeSelf, 5));
		// The popup's first button cancels the update.
		BBUIPopupPanel.sharedPopupPanel.buttons[0].gameObject.SendMessage("OnClick");
		Host.runFor(1f);
		Assert.False(download.progressBar.activeSelf);
		Assert.False(File.Exists(documents("mainbook_external.txt")));
	}
}
