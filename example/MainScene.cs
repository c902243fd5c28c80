using UnityEngine;

/// <summary>
/// Builds the main scene as the Unity scene file would: the services, the popup with its NGUI
/// widgets, the cloud update and the cross-promo tab.
/// </summary>
public static class MainScene {

	public static GameObject child(GameObject parent, string name) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent == null ? null : parent.transform;
		return go;
	}

	public static UILabel label(GameObject parent, string name, UIFont font) {
		UILabel label = child(parent, name).AddComponent<UILabel>();
		label.font = font;
		label.transform.localScale = new Vector3(20f, 20f, 1f);
		return label;
	}

	/// <summary>
	/// The singletons: configuration, notifications, orientation, the game on the object tagged
	/// "masterLayout", and the popper.
	/// </summary>
	public static void buildServices() {
		GameObject services = child(null, "Services");
		services.AddComponent<BBConfigManager>();
		services.AddComponent<BBNotificationServer>();
		services.AddComponent<BBOrientationController>();
		GameObject layout = child(null, "MasterLayout");
		layout.tag = "masterLayout";
		layout.AddComponent<BBEditableSection>();
		layout.AddComponent<BBGameController>();
		child(null, "Popper").AddComponent<BBPopupper>();
	}

	/// <summary>
	/// The popup frame; its panel holds the background, the contents label, two buttons and the input
	/// field. The crusher hides the background and the label; the popup shows the buttons and the
	/// input field it uses.
	/// </summary>
	public static BBUIPopupPanel buildPopup() {
		UIFont font = child(null, "Font").AddComponent<UIFont>();
		GameObject frame = child(null, "PopupFrame");
		GameObject panel = child(frame, "PopupPanel");
		BBUIPopupPanel popup = frame.AddComponent<BBUIPopupPanel>();
		popup.panelToPop = panel.AddComponent<UIPanel>();
		BBUIPanelCrusher crusher = panel.AddComponent<BBUIPanelCrusher>();
		popup.widgetsToSize = new UIWidget[] { child(panel, "Background").AddComponent<UIWidget>() };
		popup.contentsLabel = label(panel, "Contents", font);
		crusher.kidsToActivate = new GameObject[] { popup.widgetsToSize[0].gameObject, popup.contentsLabel.gameObject };
		popup.buttons = new UIImageButton[2];
		for (int i = 0; i < popup.buttons.Length; i++) {
			GameObject button = child(panel, "Button");
			popup.buttons[i] = button.AddComponent<UIImageButton>();
			popup.buttons[i].target = child(button, "Sprite").AddComponent<UIWidget>();
			popup.buttons[i].target.transform.localScale = new Vector3(200f, 50f, 1f);
			button.AddComponent<UIButtonMessage>();
			label(button, "Label", font);
		}
		popup.inputField = child(panel, "Input").AddComponent<UIInput>();
		label(popup.inputField.gameObject, "Label", font);
		return popup;
	}

	/// <summary>
	/// The cloud update of one book set, with its progress bar and status label.
	/// </summary>
	public static BBCloudDownload buildCloudDownload(string bookURL, string bookID, int baseVersion) {
		GameObject progressBar = child(null, "ProgressBar");
		BBCloudDownload download = child(null, "CloudDownload").AddComponent<BBCloudDownload>();
		download.bookURL = bookURL;
		CloudConfigSet configSet = new CloudConfigSet();
		configSet.bookID = bookID;
		configSet.bookKey = "gamebookPrefix";
		configSet.baseVersion = baseVersion;
		download.bookConfigSets = new CloudConfigSet[] { configSet };
		download.progressBar = progressBar;
		download.progressObject = child(progressBar, "Progress");
		download.progressObject.AddComponent<UIWidget>();
		download.bigBlackThing = child(null, "BigBlackThing");
		download.statusLabel = label(progressBar, "Status", UnityEngine.Object.FindObjectOfType(typeof(UIFont)) as UIFont);
		progressBar.SetActive(false);
		download.bigBlackThing.SetActive(false);
		return download;
	}

	/// <summary>
	/// The cross-promo tab: its web texture (with a spinner) and its link button, whose UIButtonMessage
	/// sends doTouchUp to it on a click.
	/// </summary>
	public static BBCrossPromoTab buildCrossPromoTab(string webConfigURL) {
		BBCrossPromoTab tab = child(null, "CrossPromoTab").AddComponent<BBCrossPromoTab>();
		tab.webConfigURL = webConfigURL;
		tab.webTexture = child(tab.gameObject, "TabTexture");
		tab.webTexture.AddComponent<UITexture>();
		BBWebTexture webTexture = tab.webTexture.AddComponent<BBWebTexture>();
		webTexture.completionDelegate = tab.gameObject;
		webTexture.spinner = child(tab.webTexture, "Spinner");
		webTexture.spinner.AddComponent<BBCrossPromoSpinner>();
		tab.button = child(tab.gameObject, "TabButton");
		tab.button.AddComponent<BBCrossPromoLinkButton>();
		UIButtonMessage message = tab.button.AddComponent<UIButtonMessage>();
		message.target = tab.button;
		message.functionName = "doTouchUp";
		return tab;
	}
}
