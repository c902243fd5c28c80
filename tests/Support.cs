using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene with fresh folders, and drives the game as the player would.
/// </summary>
public abstract class GameTest {

	protected GameTest() {
		string root = Path.Combine(Path.GetTempPath(), "gamebook-tests", Guid.NewGuid().ToString("N"));
		Host.reset(Path.Combine(root, "Documents"), Path.Combine(root, "Data"));
		StoreServer.start();
	}

	protected static string documents(string fileName) {
		return Application.persistentDataPath + "/" + fileName;
	}

	/// <summary>A left click in GUI coordinates: press on one frame, release on the next.</summary>
	protected static void click(Rect rect) {
		Vector3 point = new Vector3(rect.x + rect.width / 2, Screen.height - (rect.y + rect.height / 2), 0f);
		Host.setMouse(point, 0, true);
		Host.runFrame();
		Host.setMouse(point, 0, false);
		Host.runFrame();
	}

	protected static GUIControl control(string kind, string text) {
		return Host.controls.Find(c => c.kind == kind && c.text == text);
	}

	/// <summary>Draws a frame, then clicks the button of that text.</summary>
	protected static void press(string buttonText) {
		Host.runFrame();
		click(control("Button", buttonText).rect);
	}
}

/// <summary>
/// Hears the messages the tests send or have the game send.
/// </summary>
public class Recorder : MonoBehaviour {
	public List<string> heard = new List<string>();
	void buttonDidPress() { heard.Add("buttonDidPress"); }
	void BBUpdateStats() { heard.Add("BBUpdateStats"); }
	void BBUpdateFont() { heard.Add("BBUpdateFont"); }
	void BBSettingsChanged() { heard.Add("BBSettingsChanged"); }
}

/// <summary>
/// Serves stubs/store on 127.0.0.1:8765, the address its cross-promo config names, with the paths a
/// test puts in overrides served from memory instead. Every requested path is kept.
/// </summary>
public static class StoreServer {
	public const string url = "http://127.0.0.1:8765";
	public static readonly Dictionary<string, string> overrides = new Dictionary<string, string>();
	public static readonly List<string> requests = new List<string>();
	private static HttpListener listener;
	public static string root;

	public static void start() {
		lock (requests) {
			overrides.Clear();
			requests.Clear();
		}
		if (listener != null) return;
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Gamebook.slnx"))) dir = Path.GetDirectoryName(dir);
		root = Path.Combine(dir, "stubs", "store");
		listener = new HttpListener();
		listener.Prefixes.Add(url + "/");
		listener.Start();
		Task.Run(async () => {
			while (true) serve(await listener.GetContextAsync());
		});
	}

	public static bool requested(string path) {
		lock (requests) return requests.Contains(path);
	}

	public static string firstRequestUnder(string folder) {
		lock (requests) return requests.Find(path => path.StartsWith(folder));
	}

	private static void serve(HttpListenerContext context) {
		string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
		byte[] body = null;
		lock (requests) {
			requests.Add(path);
			string text;
			if (overrides.TryGetValue(path, out text)) body = Encoding.UTF8.GetBytes(text);
		}
		string file = Path.Combine(root, path.TrimStart('/'));
		if (body == null && File.Exists(file)) body = File.ReadAllBytes(file);
		if (body == null) {
			context.Response.StatusCode = 404;
		} else {
			context.Response.OutputStream.Write(body, 0, body.Length);
		}
		context.Response.Close();
	}
}
