/*
 * Checks a book server for newer versions of the books that match the stored language. When any
 * are newer, it downloads them behind a cancellable progress popup, saves them to the documents
 * directory and reloads the main book. Start launches doMultiConfigLoad, which fetches the
 * manifest of each matching book in turn and passes it to needToLoadBookWithManifest. That method
 * compares the manifest with the one saved after the last download and with the book's base
 * version. Books that pass are queued, and the popup appears with the first one. Each queued book
 * is then fetched by the file name its manifest text holds, and fileNameForSet gives both the
 * comparison and the saving the same local paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Serializable so the array of sets can be filled in the inspector. bookID, bookKey and
/// baseVersion are set up front; the last three fields are written by doMultiConfigLoad only for
/// books it queues for download.
/// </summary>
[System.Serializable]
public class CloudConfigSet {
	public string bookID;
	public string bookKey;
	public int baseVersion;
	/// <summary>
	/// Raw manifest text fetched from the server; it also names the book file to request and is
	/// saved beside the book once the download succeeds.
	/// </summary>
	public string manifest;
	public string manifestFilename;
	public string bookFilename;
}

public class BBCloudDownload: MonoBehaviour {

	public string configURL = "http://bookstore.example/config/storeConfig.json";
	/// <summary>
	/// Request URLs are built by appending the book ID directly to this value, so it must end with
	/// a slash.
	/// </summary>
	public string bookURL = "http://bookstore.example/books/";
		
	public CloudConfigSet[] bookConfigSets;
	public GameObject progressObject;
	public GameObject progressBar;
	public GameObject bigBlackThing;
	public UILabel statusLabel;	

	/// <summary>
	/// Start returns early while this is set; doConfigLoad raises it, and every exit path of both
	/// coroutines lowers it again.
	/// </summary>
	private bool isAlreadyLoading = false;
	/// <summary>
	/// Set by the popup's cancel button; the download loops read it only after a request has
	/// finished.
	/// </summary>
	private bool wasCancelled = false;
	public Vector3 panelPosition;

	// Use this for initialization
	void Start () {
		if (statusLabel != null) {
			statusLabel.text = string.Empty;			
		}

		// Start skips the check when a load is flagged as running, when there is no network, or
		// when the configuration disallows cloud downloads.
		if (isAlreadyLoading) {
			return;
		}

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return;
		}
		
		if (BBConfigManager.instance.allowCloudDownload == false) {
			return;
		}

		Debug.Log ("START CLOUD DOWNLOAD CHECK");
		StartCoroutine(doMultiConfigLoad());
	}


	IEnumerator doMultiConfigLoad() {
		List<CloudConfigSet> localizedBooks = new List<CloudConfigSet>();
		List<CloudConfigSet> booksThatNeedLoading = new List<CloudConfigSet>();

		bool didShowNotice = false;
		string language = PlayerPrefs.GetString("au.com.privivel.language", "en");
		Debug.Log ("language " + language);
		// Keeps books whose ID suffix after the last dot matches the language. For "en", any
		// two-letter suffix is treated as another language: "story.fr" is skipped, while
		// "story.main" or a dotless "story" is kept. For "fr", only IDs ending in ".fr" are kept.
		foreach(CloudConfigSet configSet in bookConfigSets) {
			string[] tokens = configSet.bookID.Split ('.');
			if (language == "en") {
				if (tokens[tokens.Length-1].Length == 2) {
					continue;
				}
				localizedBooks.Add(configSet);				
			}else if (tokens[tokens.Length-1] == language) {
				localizedBooks.Add(configSet);
			}
		}


		for (int i = 0; i < localizedBooks.Count; i++) {
			bool didBail = false;

			// The UTC tick count is added as a query value so each request URL differs and a
			// cached response is not reused.
			string URL = manifestURL(localizedBooks[i]) + "?p=" + System.DateTime.UtcNow.Ticks;

			WWW www = new WWW(URL);
			
			int watchdog = 0;
			
			// Polls every 0.1 seconds; after 20 polls, about two seconds, the flag is raised, one
			// more wait runs and the loop ends.
			while(!www.isDone && !didBail) {
				Debug.Log("trying to load mainfest for " + localizedBooks[i].bookID + " at URL:" + URL);
				watchdog = watchdog + 1;
				if (watchdog > 20) {
					Debug.Log ("taking too long.. bailing");
					isAlreadyLoading = false;
					didBail = true;
				}
				yield return new WaitForSeconds(0.1f);
			}
			
			
			
			// A timeout stops checking the remaining books, but books already queued are still
			// downloaded below.
			if (didBail) {
				break;
			}
			
			
			
			// A manifest error ends the whole coroutine, so books queued from earlier manifests
			// are not downloaded in this run.
			if(www.error != null) {
				Debug.Log("Error loading mainfest file:" + www.error);
				statusLabel.text = "ERROR Could not load mainfest file: " + URL;
				isAlreadyLoading = false;
				yield break;
			}
			
			
			
			if (needToLoadBookWithManifest(www.text, localizedBooks[i])) {

				// The popup is shown only once, for the first book that needs loading. If the
				// scene loaded under 0.15 seconds ago, it first waits 0.1 seconds.
				if (didShowNotice == false) {
					if (Time.timeSinceLevelLoad < 0.15f) {
						yield return new WaitForSeconds(0.1f);
					}
					
					popupDownloadNotice();
					// Sets the bar to a sliver of width before any bytes arrive; the download loop
					// then grows it.
					Vector3 progressScale= progressObject.transform.localScale;
					progressScale.x = 0.01f;
					progressObject.transform.localScale = progressScale;
					didShowNotice = true;
				}

				// These values are stored on the shared config set so the download loop can use
				// them without recomputing them.
				localizedBooks[i].manifest = www.text;
				localizedBooks[i].manifestFilename = fileNameForSet(localizedBooks[i],"_manifest.txt");
				localizedBooks[i].bookFilename = fileNameForSet(localizedBooks[i],"_external.txt");

				booksThatNeedLoading.Add(localizedBooks[i]);

				// Written when the book is queued, before its download starts, and it holds the
				// book ID rather than a version.
				PlayerPrefs.SetString("BBCloudDownloadVersion", localizedBooks[i].bookID);

				yield return null;

			}



		}


		// If no notice was shown, nothing was queued, so there is nothing to download.
		if (didShowNotice == false) {
			yield break;
		}

		// The notice is shown only after a book is queued, so the count is at least one here. With
		// 4 books each one gets 0.25 of the bar.
		float progressPerBook = 1.0f / booksThatNeedLoading.Count;
		float previousProgress = 0.0f;

		foreach(CloudConfigSet configSet in booksThatNeedLoading) {
			// The manifest text is used as the book's file name on the server, under the book ID's
			// folder.
			string bookJSONURL = bookURL + configSet.bookID + "/" + configSet.manifest;
			Debug.Log("try book URL: " + bookJSONURL);
			
			WWW www = new WWW(bookJSONURL + "?p=" + System.DateTime.UtcNow.Ticks);

			while(!www.isDone) {
				
				if (progressObject != null) {
					Vector3 progressScale= progressObject.transform.localScale;
					// Overall progress is the finished share plus this book's share. On the third
					// of 4 books at 40%, that is 0.5 + 0.4 × 0.25 = 0.6, shown as 60.
					progressScale.x = (www.progress * progressPerBook) + previousProgress;
					progressObject.transform.localScale = progressScale;
					progressObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
				}
				int percent = (int)(((www.progress * progressPerBook) + previousProgress)*100);
				statusLabel.text = BBConfigManager.instance.stringForKey("update status") + percent;
				
				yield return new WaitForSeconds(0.1f);
				
			}
			
			
			
			// A cancel takes effect only after the current request completes; books saved before
			// it stay on disk and the main book is not reloaded.
			if (wasCancelled) {
				isAlreadyLoading = false;
				yield break;
			}
			
			
			// On a failed book, the popup and overlay are removed and the bar is hidden after one
			// second; earlier books remain saved.
			if(www.error != null) {
				Debug.Log("Error loading book file:" + www.error);
				statusLabel.text = "Error. Try again later.";
				BBUIPopupPanel.sharedPopupPanel.unpop();
				isAlreadyLoading = false;
				bigBlackThing.gameObject.SetActive(false);
				Invoke("closeProgressBar",1.0f);
				yield break;
			}
			
			previousProgress += progressPerBook;

			Debug.Log ("loaded book! " + configSet.bookID);

			Debug.Log ("saving book to persistent storage: " + configSet.bookFilename);
			
			// The book is written before its manifest. The saved manifest is what the next check
			// compares against, so storing it marks this version as current.
			BBSystemHelper.saveStringToFile(www.text, configSet.bookFilename);
			BBSystemHelper.saveStringToFile(configSet.manifest, configSet.manifestFilename);
			BBGameController.clearCache();
		}
		

		// The cache is cleared after each saved book, but the main book is reloaded only once,
		// after all downloads finish.
		BBGameController.reloadMainBook();
		
		statusLabel.text = BBConfigManager.instance.stringForKey("update completed");


		BBUIPopupPanel.sharedPopupPanel.unpop();
		isAlreadyLoading = false;
		progressObject.transform.localScale = Vector3.one;
		progressObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		bigBlackThing.gameObject.SetActive(false);
		Invoke("closeProgressBar",1.0f);
		
		
	}

	/// <summary>
	/// Returns true only when the fetched manifest differs from the one saved locally and its
	/// version number is strictly above the set's baseVersion.
	/// </summary>
	public bool needToLoadBookWithManifest(string manifest, CloudConfigSet configSet) {
		Debug.Log ("check to see if we need to load this manifest " + manifest);
		
	
		string manifestFilename =  fileNameForSet(configSet, "_manifest.txt");
		string currentManifest = BBSystemHelper.stringWithContentsOfFile(manifestFilename);
		
		Debug.Log ("if these are the same no update: " + manifest + " "+ currentManifest);
		// The server manifest matches the one saved after the last download, so the local copy is
		// current.
		if (currentManifest == manifest){
			return false;
		}
		
		Debug.Log ("we think we need an update now check the version: " + manifest);
		// "_"[0] is the underscore character; the text before the first underscore is the version
		// part, or the whole string if there is none.
		string[] tokens = manifest.Split ("_"[0]);
		//format "1.54a_<hash>.gaml"
		int versionNumber = BBSystemHelper.intFromHashObject(tokens[0]);
		int baseGAMLVersion = configSet.baseVersion;
		Debug.Log ("we think we need an update now check the version: " + versionNumber + "::" + baseGAMLVersion);
		// An equal version is not enough: with baseVersion 3, a parsed version of 3 returns false
		// and 4 returns true.
		if (versionNumber <= baseGAMLVersion) {
			return false;
		}

		return true;

	}

	/// <summary>
	/// Builds a documents-directory path from the configured string for bookKey plus the suffix.
	/// Languages other than "en" get a prefix: "Quest" in "fr" with "_manifest.txt" becomes
	/// ".../fr_Quest_manifest.txt".
	/// </summary>
	public string fileNameForSet(CloudConfigSet configSet, string suffix) {
		string bookName = BBConfigManager.instance.stringForKey(configSet.bookKey);
		string directory = BBSystemHelper.documentsDirectory();
		string language = PlayerPrefs.GetString("au.com.privivel.language", "en");
		if (language != "en") {
				bookName = language + "_" + bookName;
		}
		string fileName = directory + "/" + bookName + suffix;
		return fileName;

	}

	/// <summary>
	/// For ID "story.fr" this returns bookURL + "story.fr/manifest.txt".
	/// </summary>
	public string manifestURL(CloudConfigSet configSet) {
		string bookID = configSet.bookID;		

		string currentBookUrl = bookURL + bookID + "/manifest.txt";
		return currentBookUrl;
		
	}


	/// <summary>
	/// Single-book variant of the check for bookConfigSets[bookIndex], using config values instead
	/// of the set's own fields.
	/// </summary>
	IEnumerator doConfigLoad(int bookIndex) { 

		isAlreadyLoading = true;
		
		string manifestURL = bookURL + bookConfigSets[bookIndex].bookID + "/manifest.txt";
		Debug.Log ("manifest url:" + manifestURL);

		WWW www = new WWW(manifestURL + "?p=" + System.DateTime.UtcNow.Ticks);
		
		yield return null;
		
		int watchdog = 0;
		
		// Polls every 0.2 seconds and gives up after 15 polls, about three seconds.
		while(!www.isDone) {
			Debug.Log("trying to load mainfest");
			watchdog = watchdog + 1;
			if (watchdog > 15) {
				Debug.Log ("taking too long.. bailing");
				isAlreadyLoading = false;
				yield break;
			}

			yield return new WaitForSeconds(0.2f);
			
		}

		
		
		if (Time.timeSinceLevelLoad < 0.15f) {
			yield return new WaitForSeconds(0.1f);
		}
		
		
		if(www.error != null) {
			Debug.Log("Error loading mainfest file:" + www.error);
			statusLabel.text = "ERROR Could not load mainfest file: " + manifestURL;
			isAlreadyLoading = false;
			yield break;
		}



		string manifest = www.text;
		
		string[] tokens = manifest.Split ("_"[0]);
		
		//format "1.54a_<hash>.gaml"
		
		

		string bookName = BBConfigManager.instance.stringForKey("gamebookPrefix");
		
		
		string directory = BBSystemHelper.documentsDirectory();
		// These paths use the "gamebookPrefix" string with no language prefix, unlike
		// fileNameForSet.
		string manifestFilename = directory + "/" + bookName + "_manifest.txt";
		string fileName = directory + "/" + bookName + "_external.txt";
	
		
		string currentManifest = BBSystemHelper.stringWithContentsOfFile(manifestFilename);
		// An unchanged manifest means there is nothing to download.
		if (currentManifest == manifest){
			isAlreadyLoading = false;
			yield break;
		}
		
		
		
		// The book request starts here, before the version check below, which can still end the
		// coroutine.
		string bookJSONURL = bookURL + bookConfigSets[bookIndex].bookID + "/" + www.text;
		www = new WWW(bookJSONURL + "?p=" + System.DateTime.UtcNow.Ticks);
		
		
		int versionNumber = BBSystemHelper.intFromHashObject(tokens[0]);
		int baseGAMLVersion = BBConfigManager.instance.intForKey("GAMLBaseVersion");
		
		// The version must be strictly above the configured "GAMLBaseVersion" for the download to
		// go ahead.
		if (versionNumber <= baseGAMLVersion) {
			isAlreadyLoading = false;
			yield break;
		}

		
		//LOAD IT
		popupDownloadNotice();
		statusLabel.text = BBConfigManager.instance.stringForKey("update loading new book") + tokens[0];
		
		while(!www.isDone) {
			
			if (progressObject != null) {
				Vector3 progressScale= progressObject.transform.localScale;
				progressScale.x = www.progress;
				progressObject.transform.localScale = progressScale;
				progressObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
			}
			int percent = (int)(www.progress*100);
			statusLabel.text = BBConfigManager.instance.stringForKey("update status") + percent;
			
			yield return new WaitForSeconds(0.1f);
			
		}
		
		
		
		// As in the multi-book path, a cancel is seen only once the request has finished.
		if (wasCancelled) {
			isAlreadyLoading = false;
			yield break;
		}
		
		
		if(www.error != null) {
			Debug.Log("Error loading book file:" + www.error);
			statusLabel.text = BBConfigManager.instance.stringForKey("update book error") + bookJSONURL;
			isAlreadyLoading = false;
			yield break;
		}
		
		Debug.Log ("loaded book!");
		
		Debug.Log ("saving book to persistent storage: " + fileName);
		
		BBSystemHelper.saveStringToFile(www.text, fileName);
		BBSystemHelper.saveStringToFile(manifest, manifestFilename);
		
	
		
		BBGameController.reloadMainBook();
		
		statusLabel.text = BBConfigManager.instance.stringForKey("update completed");
		
		// Here the stored value is the version text before the first underscore, not a book ID.
		PlayerPrefs.SetString("BBCloudDownloadVersion", tokens[0]);
		

		
		BBUIPopupPanel.sharedPopupPanel.unpop();
		isAlreadyLoading = false;
		progressObject.transform.localScale = Vector3.one;
		progressObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		bigBlackThing.gameObject.SetActive(false);
		Invoke("closeProgressBar",1.0f);
	}

	public void closeProgressBar() {
		progressBar.SetActive(false);
	}

	/// <summary>
	/// Shows the shared popup with one cancel button, turns on the progress bar and overlay, and
	/// resets the status text to 0.
	/// </summary>
	public void popupDownloadNotice() {
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( BBConfigManager.instance.stringForKey("update popup")	);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("update cancel"));
		
		// The button calls cancelUpdate by name on this game object.
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "cancelUpdate" ,this.gameObject);
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		
		progressBar.SetActive(true);		
		bigBlackThing.SetActive(true);
		statusLabel.text = BBConfigManager.instance.stringForKey("update status") +0;
		
	}

	/// <summary>
	/// Hides the progress UI at once; the running coroutine keeps going until its current request
	/// ends and it reads wasCancelled.
	/// </summary>
	public void cancelUpdate() {
		progressBar.SetActive(false);		
		bigBlackThing.SetActive(false);
		wasCancelled = true;
	}
}
