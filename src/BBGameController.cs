using System.IO;
using UnityEngine;

/// <summary>
/// Holds the main book, the character and the section shown. Its object is tagged "masterLayout".
/// </summary>
public class BBGameController : MonoBehaviour {

	public BBBook book;
	public BBCharacter character;
	public BBEditableSection section;

	private static BBGameController sharedInstance = null;
	public static BBGameController instance { 
		get {
			if (sharedInstance == null) {
				sharedInstance = FindObjectOfType(typeof(BBGameController)) as BBGameController;
				
				if (sharedInstance == null)
				{
				    Debug.Log("Could not locate a BBGameController object. You have to have exactly one BBGameController in the scene.");
				}
			}
			return sharedInstance;}
	}

	void Awake() {
		if (section == null) {
			section = GetComponent<BBEditableSection>();
		}
		loadMainBook();
		character = new BBCharacter();
	}

	/// <summary>
	/// The book that "gamebookPrefix" names: the copy the cloud update saved, when there is one, else
	/// the resource GAML/&lt;gamebookPrefix&gt;.
	/// </summary>
	public static void loadMainBook() {
		string bookName = BBConfigManager.instance.stringForKey("gamebookPrefix");
		string language = PlayerPrefs.GetString("au.com.privivel.language", "en");
		string downloadedName = bookName;
		if (language != "en") {
			downloadedName = language + "_" + bookName;
		}
		string downloadedFile = BBSystemHelper.documentsDirectory() + "/" + downloadedName + "_external.txt";
		string bookText;
		if (File.Exists(downloadedFile)) {
			bookText = BBSystemHelper.stringWithContentsOfFile(downloadedFile);
		} else {
			bookText = (Resources.Load("GAML/" + bookName) as TextAsset).text;
		}
		instance.book = new BBBook(bookText);
	}

	public static void clearCache() {
		instance.book = null;
	}

	public static void reloadMainBook() {
		clearCache();
		loadMainBook();
		if (instance.section != null) {
			instance.section.reloadSectionContent(instance.book, instance.section.sectionID);
		}
	}

	public void jumpToSection(int sectionID) {
		section.reloadSectionContent(book, sectionID);
	}
}
