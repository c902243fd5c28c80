/*
 * Tests the shared popup panel and the panel crusher. A popup is set up through static or instance
 * calls for its text, input label and buttons, then shown. The tests check the sizes and positions
 * it computes, that each button calls its action once, and that it closes itself.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PopupTests : GameTest {

	/// <summary>
	/// The frame lets the popup set itself up. Its contents label stays hidden until a popup is
	/// shown.
	/// </summary>
	static BBUIPopupPanel readyPopup() {
		MainScene.buildServices();
		BBUIPopupPanel popup = MainScene.buildPopup();
		Host.runFrame();
		return popup;
	}

	[Fact]
	public void singleButtonPopupShowsSizedContentsAndItsButtonActsAndUnpops() {
		BBUIPopupPanel popup = readyPopup();
		Assert.False(popup.contentsLabel.gameObject.activeSelf);
		Recorder target = new GameObject("Target").AddComponent<Recorder>();
		// The last argument is passed as true, and the button sends buttonDidPress to the target
		// object.
		BBUIPopupPanel.popupSingleButton("Hello there", "OK", "buttonDidPress", target.gameObject, true);
		Assert.True(popup.contentsLabel.gameObject.activeSelf);
		Assert.Equal(new Vector3(0f, 120f, 0f), popup.transform.position);
		Assert.Equal("OK", popup.buttons[0].transform.Cast<Transform>().Last().GetComponent<UILabel>().text);
		// For this text, the first sized widget is 350 by 115, and the popup sits at y = 120.
		Assert.Equal(new Vector3(350f, 115f, 1f), popup.widgetsToSize[0].transform.localScale);
		Assert.False(popup.buttons[1].gameObject.activeSelf);
		Host.runFor(0.4f);
		// After 0.4 seconds the pop animation has brought the panel's scale to 1, within 3 decimal
		// places.
		Assert.Equal(1f, popup.panelToPop.transform.localScale.x, 3);

		popup.buttons[0].gameObject.SendMessage("OnClick");
		// The second click sends nothing more, so the action fires only once.
		popup.buttons[0].gameObject.SendMessage("OnClick");
		Assert.Equal(new[] { "buttonDidPress" }, target.heard);
		Assert.True(Host.runUntil(() => !popup.contentsLabel.gameObject.activeSelf, 2));
	}

	[Fact]
	public void linkButtonsJumpToTheirSectionsAndTheFrameFitsTextInputAndButtons() {
		BBUIPopupPanel popup = readyPopup();
		BBPopupLink link = new BBPopupLink();
		link.sectionIDs = new int[] { 2, 4 };
		// Thirty lines of text, an input field and two buttons make the frame 835 high and move
		// the popup to y = -43.5.
		popup.setPopupContents(string.Join("\n", Enumerable.Repeat("line", 30)));
		popup.setInputLabel("Your name");
		popup.buttonCount = 2;
		for (int i = 0; i < 2; i++) {
			popup.setButtonLabel(i, "Choice " + i);
			// Both buttons share one link, and button i jumps to sectionIDs[i], so button 1 goes
			// to section 4.
			popup.setButtonAction(i, "jump", link);
		}
		popup.showPopup();
		Assert.Equal(835f, popup.widgetsToSize[0].transform.localScale.y);
		Assert.Equal(-43.5f, popup.transform.localPosition.y);
		Assert.Equal("Your name", popup.inputString());
		popup.buttons[1].gameObject.SendMessage("OnClick");
		Assert.Equal(4, BBGameController.instance.section.sectionID);
	}

	[Fact]
	public void crusherWithoutKidsHidesAndShowsEveryDescendant() {
		MainScene.buildServices();
		GameObject panel = new GameObject("Panel");
		BBUIPanelCrusher crusher = panel.AddComponent<BBUIPanelCrusher>();
		crusher.clippingPanel = panel.AddComponent<UIPanel>();
		crusher.clippingPanel.clipRange = new Vector4(40f, 10f, 300f, 200f);
		GameObject grandchild = MainScene.child(MainScene.child(panel, "Row"), "Cell");
		Host.runFrame();
		Assert.False(grandchild.activeSelf);
		Assert.Equal(0.001f, panel.transform.localScale.x);
		crusher.unsmashPanel();
		Assert.True(grandchild.activeInHierarchy);
		Assert.Equal(new Vector4(0f, 10f, 300f, 200f), crusher.clippingPanel.clipRange);
	}
}
