using System.Collections;
using UnityEngine;

/// <summary>
/// The game's configuration: the resource "config" (Resources/config.json), plus the entries added
/// while the game runs.
/// </summary>
public class BBConfigManager : MonoBehaviour {

	public Hashtable configuration = new Hashtable();

	private static BBConfigManager sharedInstance = null;
	public static BBConfigManager instance { 
		get {
			if (sharedInstance == null) {
				sharedInstance = FindObjectOfType(typeof(BBConfigManager)) as BBConfigManager;
				
				if (sharedInstance == null)
				{
				    Debug.Log("Could not locate a BBConfigManager object. You have to have exactly one BBConfigManager in the scene.");
				}
			}
			return sharedInstance;}
	}

	void Awake() {
		TextAsset configFile = Resources.Load("config") as TextAsset;
		configuration = BBJSONParser.JsonDecode(configFile.text) as Hashtable;
	}

	/// <summary>
	/// null when the key is absent.
	/// </summary>
	public string stringForKey(string key) {
		object value = configuration[key];
		if (value == null) {
			return null;
		}
		return value.ToString();
	}

	public int intForKey(string key) {
		return BBSystemHelper.intFromHashObject(configuration[key]);
	}

	/// <summary>
	/// The key holds an array of three numbers.
	/// </summary>
	public Vector3 vector3ForKey(string key) {
		ArrayList numbers = configuration[key] as ArrayList;
		return new Vector3(BBSystemHelper.floatFromHashObject(numbers[0]), BBSystemHelper.floatFromHashObject(numbers[1]), BBSystemHelper.floatFromHashObject(numbers[2]));
	}

	public bool allowCloudDownload {
		get { return stringForKey("allowCloudDownload") == "YES"; }
	}

	/// <summary>
	/// Merges the entries over the configuration, then posts "BBConfigDidUpdate".
	/// </summary>
	public void addGameConfigEntries(Hashtable entries) {
		foreach (DictionaryEntry entry in entries) {
			configuration[entry.Key] = entry.Value;
		}
		BBNotificationServer.instance.postNotification("BBConfigDidUpdate");
	}

	/// <summary>
	/// The BBMarketplace name of the configured "marketplace".
	/// </summary>
	public static string platformConfigKey() {
		return System.Enum.Parse(typeof(BBMarketplace), instance.stringForKey("marketplace")).ToString();
	}
}
