/*
 * Shows the single shared popup with a text label, an optional input field and buttons, lays them
 * out vertically, and sizes the frame widgets to fit. Callers get the panel through
 * sharedPopupPanel, then set the contents, buttonCount, labels and actions, then call showPopup,
 * which runs resizeFrame before BBPopupper scales panelToPop in. Presses come back by object name:
 * setButtonLabel puts the index into the name, and buttonWasPressed parses it, runs the stored
 * action, renames the buttons, and unpops .1 s later. Actions go either to a GameObject through
 * SendMessage or to a BBPopupLink.
 */
using UnityEngine;

public class BBUIPopupPanel : MonoBehaviour {
	
	public UIWidget[] widgetsToSize;
	public UIPanel panelToPop;
	public UILabel contentsLabel;
	public float panelWidth = 350f;
	public float portraitYOffset = 125f;
	public float landscapeYOffset = 75f;
	public UIImageButton[] buttons;
	public int buttonCount = 1;
	public float inputHeight = 65f;
	public UIInput inputField;
	
	public int labelSidePadding = 10;
	public int topMargin = 10;
	public int bottomMargin = 10;
	public int gutterTwixtLabelAndButtons = 15;
	public int buttonPadding = 10;
	
	private string[] buttonActions;
	private GameObject[] buttonTargets;
	private BBPopupLink[] linkButtonTargets;
	/// <summary>
	/// This flag is shared by all buttons, so whichever setButtonAction overload ran last decides
	/// the target kind for every button.
	/// </summary>
	private bool targetsAreNotGameobjects = false;
	
	private static BBUIPopupPanel sharedStaticPanel;
	/// <summary>
	/// Finds the first BBUIPopupPanel in the scene, caches it, and returns null when there is none;
	/// the static helpers dereference the result directly.
	/// </summary>
	public static BBUIPopupPanel sharedPopupPanel {
		get {
			if(sharedStaticPanel == null) {
				sharedStaticPanel = GameObject.FindObjectOfType(typeof(BBUIPopupPanel)) as BBUIPopupPanel;
				
				if(sharedStaticPanel == null) {
					Debug.Log("Could not locate a BBUIPopupPanel object. You have to have exactly one BBUIPopupPanel in the scene.");
					return null;
				}
			}
			return sharedStaticPanel;
		}
	}
	
	public float popTime1 = .5f;
	public float popTime2 = .1f;
	
	// using the shared panel, pops up a single button module with content and an action target...
	public static void popupSingleButton(string content, string buttonLabel, string delegateAction, GameObject delegateObject, bool offsetForPortrait) {
		sharedPopupPanel.setPopupContents(content);
		sharedPopupPanel.buttonCount = 1;
		sharedPopupPanel.setButtonLabel(0, buttonLabel);
		sharedPopupPanel.setButtonAction(0, delegateAction, delegateObject);
		// offsetForPortrait places the panel at a configured world position; otherwise the panel
		// goes to the world origin.
		if(offsetForPortrait) {
			Vector3 newPosit = BBConfigManager.instance.vector3ForKey("unityPopupPortraitOffset");
			sharedPopupPanel.transform.position = newPosit;
		} else {
			sharedPopupPanel.transform.position = Vector3.zero;
		}
		
		sharedPopupPanel.showPopup();
	}
	
	void Start () {
		// The panel starts at float.Epsilon scale, so it stays invisible until it is popped.
		panelToPop.transform.localScale = new Vector3(float.Epsilon, float.Epsilon, float.Epsilon);
		buttonActions = new string[buttons.Length];
		buttonTargets = new GameObject[buttons.Length];
		linkButtonTargets = new BBPopupLink[buttons.Length];
		int buttonIterator = 0;
		foreach(UIImageButton button in buttons) {
			buttonActions[buttonIterator] = null;
			buttonTargets[buttonIterator] = null;
			linkButtonTargets[buttonIterator] = null;
			// unNameButtons replaces these names at the end of Start, so a press does nothing
			// until setButtonLabel renames that button.
			button.gameObject.name = "button_"+buttonIterator;
			buttonIterator++;
			UIButtonMessage bm = button.gameObject.GetComponent<UIButtonMessage>();
			if(bm == null) {
				print("BUTTON IS MISSING UIBUTTONMESSAGE");
				continue;
			}
			
			bm.target = this.gameObject;
			// Each button's press message is routed to buttonWasPressed on this object.
			bm.functionName = "buttonWasPressed";
		}
		
		// The input field stays hidden unless setInputLabel shows it, and unpop hides it again.
		inputField.gameObject.SetActive(false);
		
		unNameButtons();
	}
	public void testAction() {
		print("this works!");
	}
	/// <summary>
	/// The index is taken from the object name. A name without exactly one "_", such as
	/// "InactivePopupButton", runs no action.
	/// </summary>
	public void buttonWasPressed(GameObject button) {
		int buttonTag = 0;
		// For example, "AutoplayPopupButton_2" splits into two parts, giving index 2.
		string[] buttonArr = button.name.Split("_"[0]);
		if(buttonArr.Length==2) {
			buttonTag = int.Parse(buttonArr[1]);
		} else {
			return;
		}
		
		performAction(buttonTag);
		// Renaming at once means a second tap during the fade-out runs no action.
		unNameButtons();
		Invoke("unpop", .1f);
	}
	
	/// <summary>
	/// actionIndex must be below buttons.Length, the size of the action arrays.
	/// </summary>
	public void performAction(int actionIndex) {
		if(targetsAreNotGameobjects) {
			performActionOnStoryLink(actionIndex);
			return;
		}
		if(buttonActions[actionIndex] != null && buttonTargets[actionIndex] != null) {
			buttonTargets[actionIndex].SendMessage(buttonActions[actionIndex], SendMessageOptions.DontRequireReceiver);
		}
	}
	// These are only called if targetsAreNotGameobjects is true
	public void performActionOnStoryLink(int actionIndex) {
		if(!targetsAreNotGameobjects) {
			performAction(actionIndex);
			return;
		}
		
		if(buttonActions[actionIndex] != null && linkButtonTargets[actionIndex] != null) {
			// For link targets, the stored action string acts only as a presence check; the link
			// receives the index.
			linkButtonTargets[actionIndex].performPopupButtonAction(actionIndex);
		}
	}
	
	public void setButtonAction(int buttonIndex, string action, GameObject target) {
		buttonActions[buttonIndex] = action;
		buttonTargets[buttonIndex] = target;
		targetsAreNotGameobjects = false;
	}
	public void setButtonAction(int buttonIndex, string action, BBPopupLink target) {
		buttonActions[buttonIndex] = action;
		linkButtonTargets[buttonIndex] = target;
		targetsAreNotGameobjects = true;
	}
	
	public void setInputLabel(string label) {
		inputField.gameObject.SetActive(true);
		foreach(Transform child in inputField.gameObject.transform) {
			UILabel lab = child.gameObject.GetComponent<UILabel>();
			if(lab != null) {
				lab.text = label;
			}
		}
	}
	
	public string inputString() {
		// Returns the text of the first child that has a UILabel, or null if no child has one.
		foreach(Transform child in inputField.gameObject.transform) {
			UILabel lab = child.gameObject.GetComponent<UILabel>();
			if(lab != null) {
				return lab.text;
			}
		}
		return null;
	}
	
	public void setButtonLabel(int buttonIndex, string label) {
		// Indices past the button array are ignored.
		if(buttonIndex >= buttons.Length) {
			return;
		}
		
		UIImageButton button = buttons[buttonIndex];
		button.gameObject.name = "AutoplayPopupButton_"+buttonIndex;
		foreach(Transform child in button.gameObject.transform) {
			UILabel lab = child.gameObject.GetComponent<UILabel>();
			if(lab != null) {
				lab.text = label;
			}
		}
	}
	public void test() {
		popupSingleButton("Bacon ipsum dolor sit amet magna aliquip quis bacon, in veniam culpa. Pork belly tongue tempor ad venison strip steak sausage. Est pancetta incididunt, qui tail pork belly bacon reprehenderit eiusmod venison exercitation.", "Test this Button", "testAction", this.gameObject, false);
	}
	public void appendPopupContents(string newContents) {
		contentsLabel.text = contentsLabel.text + newContents;
		// Text wraps at the panel width less the side padding: 350 - 10 = 340.
		contentsLabel.lineWidth = (int)panelWidth - labelSidePadding;
		contentsLabel.MarkAsChanged();
	}
	public void setPopupContents(string newContents) {
		contentsLabel.text = newContents;
		contentsLabel.lineWidth = (int)panelWidth - labelSidePadding;
		contentsLabel.MarkAsChanged();
	}
	
	public void showPopup() {
		resizeFrame();
		popup();
	}
	
	public void resizeFrame() {
		// The height is the sum of topMargin, the label height, a gutter, the optional input plus
		// another gutter, each active button plus buttonPadding, and bottomMargin. For example, 10
		// + 100 + 15 + 50 + 10 + 10 = 195.
		float totalPanelHeight = topMargin;
		
		UIFont rootFont = contentsLabel.font;
 		Vector2 textSize = rootFont.CalculatePrintedSize(contentsLabel.processedText, false, UIFont.SymbolStyle.Uncolored);
		
		// The printed size is in font units, so it is multiplied by the label's own y scale to
		// give the panel height.
		textSize.y *= contentsLabel.transform.localScale.y;
		totalPanelHeight += textSize.y;
		totalPanelHeight += gutterTwixtLabelAndButtons;
		
		if(inputField.gameObject.activeSelf) {
			totalPanelHeight += inputHeight;
			totalPanelHeight += gutterTwixtLabelAndButtons;
		}
		
		for(int i=0; i< buttonCount; i++) {
			UIImageButton button = buttons[i];
			totalPanelHeight += button.target.cachedTransform.localScale.y * button.transform.localScale.y;
			totalPanelHeight += buttonPadding;
			button.gameObject.SetActive(true);
		}
		totalPanelHeight += bottomMargin;
	
		// Buttons past buttonCount are hidden, so the layout and the height cover only the shown
		// ones.
		for(int i=buttonCount; i<buttons.Length; i++) {
			UIImageButton button = buttons[i];
			button.gameObject.SetActive(false);
		}
		
		// Layout walks down from the top edge at totalPanelHeight/2, stepping half an element's
		// height, placing it, then stepping the other half. With 195 in total, the label centre
		// sits at 97.5 - 10 - 50 = 37.5.
		Vector3 nextPosition = Vector3.zero;
		nextPosition.z = -1;
		
		nextPosition.y += (totalPanelHeight/2);
		nextPosition.y -= topMargin;
		nextPosition.y -= textSize.y/2;
		
		contentsLabel.cachedTransform.localPosition = nextPosition;
		
		nextPosition.y -= textSize.y/2;
		
		if(inputField.gameObject.activeSelf) {
			nextPosition.y -= gutterTwixtLabelAndButtons;
			nextPosition.y -= inputHeight/2;
			inputField.gameObject.transform.localPosition = nextPosition;
			nextPosition.y -= inputHeight/2;
		}
		nextPosition.y -= gutterTwixtLabelAndButtons;
		
		for(int i=0; i< buttonCount; i++) {
			
			UIImageButton button = buttons[i];
			float buttonHeight = button.target.cachedTransform.localScale.y * button.transform.localScale.y;
			
			nextPosition.y -= buttonHeight/2;
			button.transform.localPosition = nextPosition;
			nextPosition.y -= buttonHeight/2;
			if(i < buttonCount) {
				nextPosition.y -= buttonPadding;
			}
		}
		
		// Every widget in widgetsToSize is scaled to panelWidth by totalPanelHeight, for example
		// 350 by 195.
		foreach(UIWidget widget in widgetsToSize) {
			widget.cachedTransform.localScale = new Vector3(panelWidth, totalPanelHeight, 1f);
		}
		Vector3 framePos = transform.localPosition;
		
		float popupTopY = framePos.y + (totalPanelHeight / 2);
		float halfScreenStartHeight = BBOrientationController.screenHeight / 2;
		
		// If the top edge reaches half the screen height, the frame moves down by the overflow
		// plus 10.
		if(popupTopY >= halfScreenStartHeight) {
			// For example, a frame at y 100 with height 195 has its top at 197.5. On a 320-high
			// screen the half height is 160, so the frame moves down by 37.5 + 10 to y = 52.5.
			float diff = (popupTopY-halfScreenStartHeight);
			framePos.y -= diff;
			framePos.y -= 10;
			transform.localPosition = framePos;
		}
		
		markPanel();
	}
	
	public void popup() {
		BBPopupper.lerpPop(panelToPop.transform);
	}
	public void unNameButtons() {
		foreach(UIImageButton button in buttons) {
			button.gameObject.name = "InactivePopupButton";
		}
	}
	public void unpop() {
		// The input field is hidden at once, so the next popup shows it only if setInputLabel is
		// called again.
		inputField.gameObject.SetActive(false);
		BBPopupper.lerpUnpop(panelToPop.transform);
	}
	public void markPanel() {
		panelToPop.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
	}
	
}
