/*
 * Tests the in-game editor window, drawn with immediate-mode GUI. Host records each control drawn
 * in a frame, so a test finds a button or text area by its kind and text and clicks the centre of
 * its rect. The checks then read the game state, preferences and notifications the editor changed.
 */
using UnityEngine;
using Xunit;

public class EditorGUITests : GameTest {

	/// <summary>
	/// One frame is run so that the editor's controls are drawn and can be found.
	/// </summary>
	static BBEditorGUI openEditor() {
		MainScene.buildServices();
		BBEditorGUI editor = new GameObject("Editor").AddComponent<BBEditorGUI>();
		Host.runFrame();
		return editor;
	}

	/// <summary>
	/// The text area is found by the text it holds now, so callers pass the current contents. A
	/// "\b" in the typed text deletes a character.
	/// </summary>
	static void type(string textAreaText, string typed) {
		click(control("TextArea", textAreaText).rect);
		Host.typeText(typed);
		Host.runFrame();
	}

	[Fact]
	public void editorEditsTheInventoryJumpsToASectionAndListsTheConfiguration() {
		BBEditorGUI editor = openEditor();
		// Two pickups and one drop leave one lantern, shown as "lantern(1)".
		press("pickup");
		press("pickup");
		press("drop");
		Host.runFrame();
		Assert.NotNull(control("Label", "lantern(1)"));
		Assert.Equal(1, BBGameController.instance.character.inventoryItemQuantity("lantern"));

		press("Go To Section");
		// The default section text "1" is replaced by "2".
		type("1", "\b2");
		press("GO!");
		Assert.Equal("A locked gate blocks the way.", BBGameController.instance.section.contentChunks[0]);
		Assert.False(editor.windowIsOpen);

		press("Editor");
		press("Configuration");
		// The configuration list is filtered by the typed text, so only keys matching "market"
		// stay listed.
		type("", "market");
		Assert.NotNull(control("Label", "GOOGLEPLAY"));
		Assert.Null(control("Label", "gamebookPrefix"));
	}

	[Fact]
	public void goToSectionIgnoresEmptyOrNonNumberText() {
		BBEditorGUI editor = openEditor();
		press("Go To Section");
		// Neither an empty field nor "x" is taken as a section number, so the window stays open
		// and the section stays at 0.
		type("1", "\b");
		press("GO!");
		type("", "x");
		press("GO!");
		Assert.True(editor.windowIsOpen);
		Assert.Equal(0, BBGameController.instance.section.sectionID);
	}

	[Fact]
	public void backButtonsFlipThePrefAndCloseRefreshesTheCharacter() {
		BBEditorGUI editor = openEditor();
		Recorder stats = new GameObject("Stats").AddComponent<Recorder>();
		BBNotificationServer.instance.addObserver(stats.gameObject, "BBUpdateStats");
		BBNotificationServer.instance.addObserver(stats.gameObject, "BBUpdateFont");
		// The section is set to 3 before the toggle, and afterwards the reloaded section has a
		// single chunk.
		BBGameController.instance.section.sectionID = 3;
		press("Show Back Buttons");
		Assert.Equal(1, PlayerPrefs.GetInt("BBShowBackButtons", 0));
		Assert.Single(BBGameController.instance.section.contentChunks);
		Assert.Equal("backButton", editor.mode);
		press("Hide Back Buttons");
		Assert.Equal(0, PlayerPrefs.GetInt("BBShowBackButtons", 1));
		press("Close");
		Assert.False(editor.windowIsOpen);
		// The two back-button toggles each post a font update, and Close posts the stats update.
		Assert.Equal(new[] { "BBUpdateFont", "BBUpdateFont", "BBUpdateStats" }, stats.heard);
	}

	[Fact]
	public void guiButtonSendsItsMessageToItselfAndTheSkinIsShared() {
		GameObject go = new GameObject("Button");
		go.AddComponent<BBGUIButton>();
		Recorder recorder = go.AddComponent<Recorder>();
		Host.runFrame();
		// The test presses the button drawn with the label "Add Link", and the press sends
		// buttonDidPress to the button's own object.
		press("Add Link");
		Assert.Equal(new[] { "buttonDidPress" }, recorder.heard);
		BBGUIController controller = new GameObject("GUI").AddComponent<BBGUIController>();
		controller.skin = new GUISkin();
		// setSkin is static and applies the controller's skin to GUI.skin.
		BBGUIController.setSkin();
		Assert.Same(controller.skin, GUI.skin);
	}
}
