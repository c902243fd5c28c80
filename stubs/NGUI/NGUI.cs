// A small replacement for the NGUI widgets the game calls, written from the game's calls; it is not
// NGUI. Nothing is drawn and there are no atlases, sprites, tweens or UICamera: the host sends OnClick
// and OnPress(bool) to the touched object itself. Text is measured with a fixed advance of half a
// unit per character and one unit per line; a label wraps its text at lineWidth pixels, that is
// lineWidth divided by its x scale in font units.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Transform cachedTransform { get { return transform; } }

	/// <summary>
	/// NGUI rebuilds the widget's geometry here; with nothing drawn there is nothing to rebuild.
	/// </summary>
	public void MarkAsChanged()
	{
	}
}

public class UIFont : MonoBehaviour
{
	public const float characterAdvance = 0.5f;

	public enum SymbolStyle
	{
		None,
		Uncolored,
		Colored
	}

	/// <summary>
	/// The width of the longest line and the number of lines, in font units.
	/// </summary>
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (string.IsNullOrEmpty(text)) return new Vector2(0f, 0f);
		string[] lines = text.Split('\n');
		int longest = 0;
		foreach (string line in lines) {
			if (line.Length > longest) longest = line.Length;
		}
		return new Vector2(longest * characterAdvance, lines.Length);
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public UIFont font;
	public int lineWidth;

	/// <summary>
	/// The text wrapped at word boundaries to fit lineWidth; a word longer than the line stands alone.
	/// </summary>
	public string processedText {
		get {
			if (lineWidth <= 0 || text == null) return text;
			float limit = lineWidth / transform.localScale.x;
			List<string> lines = new List<string>();
			foreach (string paragraph in text.Split('\n')) {
				string line = null;
				foreach (string word in paragraph.Split(' ')) {
					string longer = line == null ? word : line + " " + word;
					if (line != null && longer.Length * UIFont.characterAdvance > limit) {
						lines.Add(line);
						line = word;
					} else {
						line = longer;
					}
				}
				lines.Add(line);
			}
			return string.Join("\n", lines);
		}
	}

	public Vector2 relativeSize {
		get { return font.CalculatePrintedSize(processedText, false, UIFont.SymbolStyle.None); }
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
}

public class UIImageButton : MonoBehaviour
{
	public UIWidget target;
}

/// <summary>
/// A text field; its label is a child UILabel.
/// </summary>
public class UIInput : MonoBehaviour
{
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UICheckbox : MonoBehaviour
{
	private bool isCheckedValue;

	/// <summary>
	/// A new value sends OnActivate(bool) to this object.
	/// </summary>
	public bool isChecked {
		get { return isCheckedValue; }
		set {
			if (value == isCheckedValue) return;
			isCheckedValue = value;
			gameObject.SendMessage("OnActivate", value, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick()
	{
		isChecked = !isChecked;
	}
}
