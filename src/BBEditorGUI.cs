/*
 * Draws an immediate-mode debug window each OnGUI pass. When the window is closed, it draws only
 * an "Editor" button that reopens it and reloads the game IDs and character. When open, drawWindow
 * computes the shared window, nav and editor rects, and the panel for the current mode string is
 * drawn inside them. The panels cover inventory editing, a section jump sent to the object tagged
 * masterLayout, and a searchable list of configuration keys. Because the other draw methods read
 * those rects, drawWindow must run first in each pass. Closing refreshes the character's stats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BBEditorGUI : MonoBehaviour {

	public float windowWidth = 800f;
	public float windowHeight = 600f;
	
	public float labelWidth = 100f;
	public float labelHeight = 40f;
	public float gutter = 20f;
	
	public bool windowIsOpen = true;
	public GUISkin skin;
	
	
	/// <summary>
	/// Selects the panel. "backButton" and "Achievements" have no panel of their own and fall
	/// through to drawNote.
	/// </summary>
	public string mode = "Inventory";

	private Rect windowRect;
	private Rect navRect;
	private Rect editorRect;

	// TYPICAL UNITY VERTICAL SCROLLVIEW STUFF
	public Vector2 startPoint;
	private Vector2 scrollViewVector = Vector2.zero;



	private BBCharacter theCharacter;
	private ArrayList allGameIDs = new ArrayList();

	private string sectionText = "1";

	private string searchText = string.Empty;
	/// <summary>
	/// Row count from the previous configuration draw, used to size the filtered scroll area before
	/// the rows are counted again.
	/// </summary>
	private int searchRowCount = 1;

	// Use this for initialization
	void Start () {
		
		// With an 800x600 window on a 1024x768 screen this gives an origin of 112,84.
		float centerX = (Screen.width - windowWidth)/2;
		float centerY = (Screen.height - windowHeight)/2;
		windowRect = new Rect(centerX,centerY,windowWidth,windowHeight);
		preloadData();
		
	}

	void OnGUI() {
		GUI.skin = skin;
		if (!windowIsOpen) {
			drawOpenEditorButton();
			return;
		}
		drawWindow();
		drawNavButtons();
		if (mode == "Inventory") {
			drawPickup();
		} else if (mode == "Go To Section") {
			drawSection();
		} else if (mode == "Configuration") {
			drawConfig();
		} else {
			drawNote(mode + ": nothing to edit here.");
		}
		drawCloseButton();
	}



	
	private void preloadData() {
		allGameIDs = BBGameController.instance.book.allGameIDs();
		theCharacter = BBGameController.instance.character;
	}
	
	private void drawWindow() {
		// Recomputed on every pass, so the window stays centred if the screen size changes.
		float centerX = (Screen.width - windowWidth)/2;
		float centerY = (Screen.height - windowHeight)/2;
		windowRect = new Rect(centerX,centerY,windowWidth,windowHeight);
		
		navRect = windowRect;
		
		navRect.x += gutter;
		navRect.y += gutter*5;
		// With gutter 20 and height 600, the nav column starts 100 below the window top and is 600
		// - 180 = 420 high.
		navRect.height -= gutter*7 + 40;
		navRect.width = 140;
		
		editorRect = navRect;
		
		editorRect.x += gutter+navRect.width;
		// For an 800-wide window this is 800 - 140 - 60 = 600, placed 160 right of the nav column.
		editorRect.width = windowRect.width  - navRect.width - (gutter*3);

		GUI.Box(windowRect,"Debug Editor");
		GUI.Box(navRect,"Options");
		GUI.Box(editorRect,mode);

		
		
	}
	
	private void drawNavButtons() {
		Rect r = navRect;
		
		r.x += gutter;
		r.y += gutter*5;
		r.width -= gutter*2;
		r.height = labelHeight;
		
		
		if (GUI.Button(r,"Inventory")) {
			mode = "Inventory";
		}
		
		// Each button is placed gutter + labelHeight, 60 by default, below the previous one.
		r.y += gutter + r.height;
		if (GUI.Button(r,"Go To Section")) {
			mode = "Go To Section";
		}

		r.y += gutter + r.height;
		if (GUI.Button(r,"Achievements")) {
			mode = "Achievements";
		}
		
		
		r.y += gutter + r.height;
		if (GUI.Button(r,"Configuration")) {
			searchText = string.Empty;
			mode = "Configuration";
		}
		

		
		r.y += gutter + r.height;
		
		// Toggles the stored back-button setting, reparses the current section and posts
		// BBUpdateFont so the change shows at once; mode then falls through to drawNote.
		if (PlayerPrefs.GetInt("BBShowBackButtons",0) == 0) {
			if (GUI.Button(r,"Show Back Buttons")) {
				PlayerPrefs.SetInt("BBShowBackButtons",1);
				BBGameController.instance.section.reparseContent(null);
				BBNotificationServer.instance.postNotification("BBUpdateFont");
				mode = "backButton";
			}
		}else{
			if (GUI.Button(r,"Hide Back Buttons")) {
				PlayerPrefs.SetInt("BBShowBackButtons",0);
				BBGameController.instance.section.reparseContent(null);
				BBNotificationServer.instance.postNotification("BBUpdateFont");
				mode = "backButton";
			}
		}
		
		
		
	}
	
	private void drawOpenEditorButton() {
		
		Rect r = new Rect(Screen.width - 280, Screen.height - 40, 55, 23);
		if (GUI.Button(r,"Editor")) {
			windowIsOpen = true;
			preloadData();
		}
		
	}
	
	private void drawCloseButton() {
		
		Rect r = new Rect(0,0,150,40);
		r.x = (windowRect.x + windowRect.width) - r.width - gutter;
		r.y = (windowRect.y + windowRect.height) - r.height - gutter;
		
		
		if (GUI.Button(r,"Close")) {
			close();
		}
	}
	
	private void close() {
		windowIsOpen = false;
		theCharacter.refreshStats();
		
	}
	
	private void drawPickup() {
		Rect r = editorRect;
		
		
		r.x += gutter;
		r.y += gutter*5;
		r.width = 390;
		r.height -= gutter*6;

		Rect scrollViewRect = r;
		// The content height gives every ID one row of labelHeight + gutter, so 50 IDs need 3000
		// units of scrolling.
		scrollViewRect.height = allGameIDs.Count * (labelHeight + gutter);
		scrollViewRect.width = 370;
		
		scrollViewVector = GUI.BeginScrollView (r, scrollViewVector, scrollViewRect);
		GUI.Box(scrollViewRect,string.Empty);

	

		
		Rect itemLabelRect = r;

		itemLabelRect.width = 70;
		itemLabelRect.height = labelHeight;
		itemLabelRect.x += gutter +210;
		itemLabelRect.y += gutter;

		Rect dropButtonRect = itemLabelRect;
		dropButtonRect.x += gutter + itemLabelRect.width;

		Rect gameIDLabelRect  = itemLabelRect;
		gameIDLabelRect.width = 200;
		gameIDLabelRect.x = r.x + gutter;

		for (int i = 0; i < allGameIDs.Count; i++) {


			string gameID = allGameIDs[i] as string;

			int itemCount = theCharacter.inventoryItemQuantity(gameID);
			string gID = gameID;
			// IDs longer than 25 characters are cut to 25 and shown with "..." after them.
			if (gID.Length > 25) {
				gID = gameID.Substring(0,25) + "...";
			}
			string lText = gID + "(" + itemCount +")";

			GUI.Label(gameIDLabelRect,lText);

			
			if (GUI.Button(itemLabelRect,"pickup")) {
				theCharacter.pickupItemWithID(gameID,1);
			}
			
			if (GUI.Button(dropButtonRect,"drop")) {
				// Dropping reuses the pickup call with a quantity of -1.
				theCharacter.pickupItemWithID(gameID,-1);
			}


		


			itemLabelRect.y += gutter + itemLabelRect.height;
			gameIDLabelRect.y = itemLabelRect.y;
			dropButtonRect.y = itemLabelRect.y;

		}


		GUI.EndScrollView();
		
		itemLabelRect = r;
		
		itemLabelRect.width = 90;
		itemLabelRect.height = labelHeight;
		itemLabelRect.x += gutter +210;
		// Placed one row above the scroll view, outside it, so it does not scroll with the list.
		itemLabelRect.y -= gutter + itemLabelRect.height;
		
		if (GUI.Button(itemLabelRect,"free choice")) {
			mode = "Go To Section";
		}

	}

	private void drawConfig() {

		Rect r = editorRect;
		
		r.x += 50;
		r.y += 7 + (gutter*3);
		r.width = 100;
		r.height = labelHeight;
		GUI.Label(r,"narrow search:");

		r.x += r.width + gutter;
		r.width = 240;
		searchText = GUI.TextArea(r,searchText);

		r = editorRect;
		
		r.x += gutter;
		r.y += gutter*10;
		r.width = 620;
		r.height -= gutter*11;

		Rect scrollViewRect = r;
		// The filtered height uses the previous pass's count, because rows are counted only after
		// BeginScrollView has been given its size.
		if (searchText.Length > 0) {
			scrollViewRect.height = searchRowCount * (labelHeight + gutter);
		}else{
			scrollViewRect.height = BBConfigManager.instance.configuration.Keys.Count * (labelHeight + gutter);
		}
		scrollViewRect.width = 610;
		scrollViewVector = GUI.BeginScrollView (r, scrollViewVector, scrollViewRect);
		GUI.Box(scrollViewRect,string.Empty);


		
		Rect itemLabelRect = r;
		
		itemLabelRect.width = 310;
		itemLabelRect.height = labelHeight;
		itemLabelRect.x += gutter +275;
		itemLabelRect.y += gutter;
		
		Rect dropButtonRect = itemLabelRect;
		dropButtonRect.x += gutter + itemLabelRect.width;
		
		Rect gameIDLabelRect  = itemLabelRect;
		gameIDLabelRect.width = 265;
		gameIDLabelRect.x = r.x + gutter;

		// This is the shared skin's style, so its alignment is changed for everyone; each label
		// sets the alignment it needs, and the method leaves it UpperRight.
		GUIStyle labelStyle = GUI.skin.GetStyle("Label");
		
	


		labelStyle.alignment = TextAnchor.UpperLeft;
		
		labelStyle.alignment = TextAnchor.UpperRight;
		
		GUI.Label(gameIDLabelRect,"KEY");
	
		labelStyle.alignment = TextAnchor.UpperLeft;
		
		GUI.Label(itemLabelRect,"VALUE");

		itemLabelRect.y += gutter + itemLabelRect.height;
		gameIDLabelRect.y = itemLabelRect.y;
		dropButtonRect.y = itemLabelRect.y;

		List<string> allKeys = new List<string>();
		foreach(string key in BBConfigManager.instance.configuration.Keys) {
			allKeys.Add(key);
		}

		allKeys.Sort();


		// Starts at 1 to count the KEY/VALUE header row; 3 matches leave it at 4, which is 240
		// units of height next pass.
		searchRowCount = 1;
		foreach(string key in allKeys) {

			// Concatenating with an empty string turns the value into text, and a null value gives
			// an empty string.
			string val = string.Empty + BBConfigManager.instance.configuration[key];

			if (searchText.Length > 0) {
				// Case-insensitive match: a row is kept when either its value or its key contains
				// the search text.
				if (! val.ToLower().Contains(searchText.ToLower()) && ! key.ToLower().Contains(searchText.ToLower())) {
					continue;
				}
			}

			labelStyle.alignment = TextAnchor.UpperRight;

			GUI.Label(gameIDLabelRect,key);
			labelStyle.alignment = TextAnchor.UpperLeft;

			GUI.Label(itemLabelRect,val);

			itemLabelRect.y += gutter + itemLabelRect.height;
			gameIDLabelRect.y = itemLabelRect.y;
			dropButtonRect.y = itemLabelRect.y;
			searchRowCount += 1;
		}

		GUI.EndScrollView();
		labelStyle.alignment = TextAnchor.UpperRight;
		
	}

	private void drawSection() {
		Rect r = editorRect;
		
		r.x += 50;
		r.y += 23 + (gutter*5);
		r.width = 100;
		r.height = labelHeight;
		GUI.Label(r,"Jump To Section:");
		r.x += r.width + gutter;
		r.width = 40;
		sectionText = GUI.TextArea(r,sectionText);
		
		r.x += r.width + gutter;
		r.width = 80;
		if (GUI.Button(r,"GO!")) {

			// Empty or non-numeric input is ignored and the window stays open.
			if (sectionText.Length < 1) {
				return;
			}

			int anID;
			if (!int.TryParse(sectionText, out anID)) {
				return;
			}
			GameObject go = GameObject.FindWithTag("masterLayout");
			go.SendMessage("jumpToSection",anID, SendMessageOptions.DontRequireReceiver);
			close();
		}
		
		
	}

	/// <summary>
	/// Draws the text top-left aligned, then puts the shared label style back to UpperRight.
	/// </summary>
	private void drawNote(string note) {
		Rect r = editorRect;
		
		r.x += 50;
		r.y += 23 + (gutter*5);
		r.width = 400;
		r.height = labelHeight*5;
		GUIStyle labelStyle = GUI.skin.GetStyle("Label");
		labelStyle.alignment = TextAnchor.UpperLeft;
		GUI.Label(r,note,labelStyle);
		labelStyle.alignment = TextAnchor.UpperRight;
	}
}
