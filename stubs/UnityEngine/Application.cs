// Stand-in for Unity's Application, SystemInfo, Screen, Debug and PlayerPrefs, written from Unity's
// documentation. No device is rebuilt: the folders, platform, reachability, screen and operating
// system are what Host sets, OpenURL only logs the URL and keeps it for Host to read, and Debug writes
// to standard output. PlayerPrefs are kept in a file in persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		LinuxPlayer,
		IPhonePlayer,
		Android
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public enum ScreenOrientation
	{
		Portrait,
		LandscapeLeft,
		AutoRotation
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; }
		public static string dataPath { get; internal set; }
		public static RuntimePlatform platform { get; internal set; }
		public static NetworkReachability internetReachability { get; internal set; }
		internal static string lastOpenedURL;

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
			lastOpenedURL = url;
		}
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static ScreenOrientation orientation { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("ERROR: " + message);
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> prefs;

		private static string filePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		private static Dictionary<string, string> table {
			get {
				if (prefs == null) {
					prefs = File.Exists(filePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath))
						: new Dictionary<string, string>();
				}
				return prefs;
			}
		}

		internal static void forget()
		{
			prefs = null;
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return table.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static int GetInt(string key, int defaultValue)
		{
			string value;
			return table.TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			table[key] = value;
		}

		public static void SetInt(string key, int value)
		{
			table[key] = value.ToString();
		}

		public static void Save()
		{
			File.WriteAllText(filePath, JsonSerializer.Serialize(table));
		}
	}
}
