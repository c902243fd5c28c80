// Stand-in for Unity's immediate-mode GUI, written from Unity's documentation. Nothing is drawn: each
// call is recorded as a control of this frame (kind, screen rect, text) for Host to read. A Button is
// clicked on the frame the left mouse button is released over it (GUI coordinates, y from the top). A
// click in a TextArea focuses it and the typed Input.inputString goes into the focused one ('\b'
// deletes). Inside a scroll view a control stands at position + rect - viewRect - scroll, and only its
// visible part takes clicks. Styles carry their alignment only.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft,
		UpperRight
	}

	public class GUIStyle
	{
		public TextAnchor alignment { get; set; }
	}

	public class GUISkin : Object
	{
		private readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle style;
			if (!styles.TryGetValue(styleName, out style)) {
				style = new GUIStyle();
				styles[styleName] = style;
			}
			return style;
		}
	}

	/// <summary>
	/// One recorded control: what it is, where it stands on the screen, and its text.
	/// </summary>
	public class GUIControl
	{
		public string kind;
		public Rect rect;
		public string text;
	}

	public static class GUI
	{
		internal static GUISkin defaultSkin = new GUISkin();
		private static GUISkin currentSkin;
		internal static List<GUIControl> frameControls = new List<GUIControl>();
		internal static int focusedControl = -1;
		private static readonly Stack<Rect[]> scrollViews = new Stack<Rect[]>();

		public static GUISkin skin {
			get { return currentSkin == null ? defaultSkin : currentSkin; }
			set { currentSkin = value; }
		}

		private static Vector2 mouse {
			get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); }
		}

		/// <summary>
		/// Records the control at its screen place; true when the mouse was released over its visible
		/// part this frame.
		/// </summary>
		private static bool record(string kind, Rect rect, string text)
		{
			Rect clip = new Rect(-1e9f, -1e9f, 2e9f, 2e9f);
			if (scrollViews.Count > 0) {
				Rect[] view = scrollViews.Peek();
				clip = view[0];
				rect.x += view[0].x - view[1].x - view[2].x;
				rect.y += view[0].y - view[1].y - view[2].y;
			}
			frameControls.Add(new GUIControl { kind = kind, rect = rect, text = text });
			return Input.GetMouseButtonUp(0) && rect.Contains(mouse) && clip.Contains(mouse);
		}

		public static void Box(Rect position, string text)
		{
			record("Box", position, text);
		}

		public static void Label(Rect position, string text)
		{
			record("Label", position, text);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			record("Label", position, text);
		}

		public static bool Button(Rect position, string text)
		{
			return record("Button", position, text);
		}

		public static string TextArea(Rect position, string text)
		{
			int id = frameControls.Count;
			if (record("TextArea", position, text)) {
				focusedControl = id;
			} else if (Input.GetMouseButtonUp(0) && focusedControl == id) {
				focusedControl = -1;
			}
			if (focusedControl != id) return text;
			foreach (char c in Input.inputString) {
				if (c != '\b') {
					text += c;
				} else if (text.Length > 0) {
					text = text.Substring(0, text.Length - 1);
				}
			}
			frameControls[id].text = text;
			return text;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Rect scroll = new Rect(scrollPosition.x, scrollPosition.y, 0f, 0f);
			scrollViews.Push(new Rect[] { position, viewRect, scroll });
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			scrollViews.Pop();
		}
	}
}
