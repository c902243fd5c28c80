using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the Unity player's part and no more. Sets the screen, the data folders and the
/// language, builds the main scene, and runs the player loop for a few seconds while the game logs.
/// Arguments: the book store URL (ending in /books/) and the cross-promo web config URL.
/// </summary>
public static class Program {

	public static void Main(string[] args) {
		string data = Path.Combine(Path.GetTempPath(), "gamebook-example");
		if (Directory.Exists(data)) {
			Directory.Delete(data, true);
		}
		Host.reset(Path.Combine(data, "Documents"), Path.Combine(data, "Data"));
		Screen.SetResolution(1024, 768, true);
		PlayerPrefs.SetString("au.com.privivel.language", "en");

		MainScene.buildServices();
		BBUIPopupPanel popup = MainScene.buildPopup();
		BBCloudDownload download = MainScene.buildCloudDownload(args[0], "com.lanternroad.mainbook", 100);
		BBCrossPromoTab tab = MainScene.buildCrossPromoTab(args[1]);

		string status = null;
		string notice = null;
		Host.runUntil(delegate() {
			if (download.statusLabel.text != status && download.statusLabel.text.Length > 0) {
				status = download.statusLabel.text;
				Console.WriteLine("[status] " + status);
			}
			if (popup.contentsLabel.text != notice && popup.contentsLabel.text.Length > 0) {
				notice = popup.contentsLabel.text;
				Console.WriteLine("[popup] " + notice);
			}
			return false;
		}, 4f);
		Console.WriteLine("[book] items: " + string.Join(", ", BBGameController.instance.book.allGameIDs().ToArray()));
		Console.WriteLine("[tab] image loaded: " + (tab.webTexture.GetComponent<UITexture>().mainTexture != null) + ", tab at " + tab.transform.localPosition);
	}
}
