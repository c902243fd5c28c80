/*
 * Tests the small UI components, each on its own object. A test usually builds the services, adds
 * the component and runs a frame so it can start, then sends it a message or posts a notification
 * through BBNotificationServer. It then checks the transforms, preferences, texts or messages that
 * result.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class WidgetTests : GameTest {

	[Theory]
	[InlineData(1024, 768, 500f)]
	[InlineData(768, 1024, 300f)]
	public void touchSlidesThePanelOutAndTheCloseNotificationSlidesItBack(int width, int height, float slidX) {
		// A landscape screen uses the two-column distance of 500, and a portrait screen uses the
		// one-column distance of 300.
		Screen.SetResolution(width, height, true);
		MainScene.buildServices();
		GameObject panel = new GameObject("Settings");
		BBSlideInPanelAction action = new GameObject("SettingsTab").AddComponent<BBSlideInPanelAction>();
		action.panelToPop = panel;
		action.slideOutDistance = new Vector3(300f, 0f, 0f);
		action.slideOutDistanceTwoColumn = new Vector3(500f, 0f, 0f);
		action.endRotation = new Vector3(0f, 0f, 90f);
		Host.runFrame();
		action.gameObject.SendMessage("doTouchUp");
		Host.runFor(0.5f);
		Assert.Equal(new Vector3(slidX, 0f, 0f), panel.transform.localPosition);
		Assert.Equal(new Vector3(0f, 0f, 90f), panel.transform.localEulerAngles);
		// The close notification slides the panel back to the origin and shrinks it to 0.001.
		BBNotificationServer.instance.postNotification("BBCloseSettingsNotification");
		Host.runFor(0.5f);
		Assert.Equal(Vector3.zero, panel.transform.localPosition);
		Assert.Equal(0.001f, panel.transform.localScale.x);
	}

	[Fact]
	public void checkboxShowsThePrefAtLateLoadAndAToggleWritesItAndPosts() {
		MainScene.buildServices();
		// The preference is set before the first frame, so the checkbox shows it at load, and
		// loading posts no notification.
		PlayerPrefs.SetInt("sound", 1);
		GameObject go = new GameObject("Sound");
		UICheckbox checkbox = go.AddComponent<UICheckbox>();
		BBUICheckboxToggle toggle = go.AddComponent<BBUICheckboxToggle>();
		toggle.preferenceKey = "sound";
		toggle.notification = "BBSettingsChanged";
		Recorder recorder = go.AddComponent<Recorder>();
		BBNotificationServer.instance.addObserver(go, "BBSettingsChanged");
		Host.runFrame();
		Assert.True(checkbox.isChecked);
		Assert.Empty(recorder.heard);
		// A click flips the stored value from 1 to 0 and posts the configured notification.
		go.SendMessage("OnClick");
		Assert.Equal(0, PlayerPrefs.GetInt("sound", 1));
		Assert.Equal(new[] { "BBSettingsChanged" }, recorder.heard);
	}

	[Fact]
	public void checkboxWithoutAKeyIsReportedAndIgnored() {
		MainScene.buildServices();
		GameObject go = new GameObject("Unset");
		go.AddComponent<UICheckbox>();
		BBUICheckboxToggle toggle = go.AddComponent<BBUICheckboxToggle>();
		// With no preference key, the toggle never completes its start.
		toggle.preferenceKey = null;
		Host.runFrame();
		Assert.False(toggle.didStart);
	}

	[Fact]
	public void labelShowsTheKeysTextShrunkToFitAndFollowsConfigUpdates() {
		MainScene.buildServices();
		UILabel label = MainScene.label(null, "Title", new GameObject("Font").AddComponent<UIFont>());
		label.transform.localScale = new Vector3(75f, 75f, 1f);
		BBUILabelContent content = label.gameObject.AddComponent<BBUILabelContent>();
		content.stringKey = "crossPromoURL";
		content.maxWidth = 300f;
		UILabel fixedLabel = MainScene.label(null, "Fixed", label.font);
		fixedLabel.text = "Fixed";
		// An empty key leaves the label's own text unchanged.
		fixedLabel.gameObject.AddComponent<BBUILabelContent>().stringKey = "";
		Host.runFrame();
		Assert.Equal("Fixed", fixedLabel.text);
		// A key missing from the configuration shows "cant find" and the key. Shrinking that text
		// to fit maxWidth brings the scale down from 75 to 26.
		Assert.Equal("cant find crossPromoURL", label.text);
		Assert.Equal(26f, label.transform.localScale.x);
		// Adding the key updates the label at once, and the shorter text fits at its full scale of
		// 75.
		BBConfigManager.instance.addGameConfigEntries(new Hashtable { { "crossPromoURL", "short" } });
		Assert.Equal("short", label.text);
		Assert.Equal(75f, label.transform.localScale.x);
	}

	[Fact]
	public void pressNudgesTheButtonByItsMovementAndBack() {
		MainScene.buildServices();
		GameObject button = new GameObject("Button");
		button.transform.localPosition = new Vector3(10f, 0f, 0f);
		BBUIButtonOffset offset = button.AddComponent<BBUIButtonOffset>();
		offset.movement = new Vector3(0f, -5f, 0f);
		offset.time = 0.1f;
		Host.runFrame();
		// A release without a press leaves the button where it is. A press moves it by the
		// movement and then back.
		button.SendMessage("OnPress", false);
		Host.runFor(0.1f);
		Assert.Equal(new Vector3(10f, 0f, 0f), button.transform.localPosition);
		button.SendMessage("OnPress", true);
		Assert.True(Host.runUntil(() => button.transform.localPosition.y == -5f, 1));
		Assert.True(Host.runUntil(() => button.transform.localPosition.y == 0f, 1));
	}

	[Fact]
	public void dragResetNotificationPutsTheObjectBack() {
		MainScene.buildServices();
		GameObject dragged = new GameObject("Dragged");
		dragged.transform.localPosition = new Vector3(5f, 5f, 0f);
		dragged.AddComponent<BBUIDragReset>();
		Host.runFrame();
		// The reset restores the position the object had on its first frame.
		dragged.transform.localPosition = new Vector3(50f, 60f, 0f);
		BBNotificationServer.instance.postNotification("BBResetDragPositionNotification");
		Assert.Equal(new Vector3(5f, 5f, 0f), dragged.transform.localPosition);
	}

	[Fact]
	public void labelIsPinnedAboveTheBottomEdgeOnTheNextFrame() {
		Camera camera = new GameObject("Camera").AddComponent<Camera>();
		camera.orthographicSize = 480f;
		BBUILableBottomEdgeOfScreen pin = new GameObject("Footer").AddComponent<BBUILableBottomEdgeOfScreen>();
		pin.renderingCamera = camera;
		Host.runFrame();
		// On the first frame the label has not moved yet. On the second, with an orthographic size
		// of 480, it is pinned 50 units above the bottom edge at -480.
		Assert.Equal(0f, pin.transform.localPosition.y);
		Host.runFrame();
		Assert.Equal(-430f, pin.transform.localPosition.y);
	}

	[Theory]
	[InlineData(1024, 768, false)]
	[InlineData(640, 1100, true)]
	public void atlasSwitcherPicksSdBelowTheCutoffAndHdAtIt(int width, int height, bool hd) {
		Screen.SetResolution(width, height, true);
		GameObject go = new GameObject("Atlas");
		// The object is kept inactive until both atlases are assigned, so the switcher sees them
		// when it starts.
		go.SetActive(false);
		UIAtlas reference = go.AddComponent<UIAtlas>();
		BBUIAtlasSwitcher switcher = go.AddComponent<BBUIAtlasSwitcher>();
		switcher.sdAtlas = new GameObject("SD").AddComponent<UIAtlas>();
		switcher.hdAtlas = new GameObject("HD").AddComponent<UIAtlas>();
		go.SetActive(true);
		// 1024 by 768 is below the cutoff and gets the SD atlas. 640 by 1100 reaches it and gets
		// the HD atlas.
		Assert.Same(hd ? switcher.hdAtlas : switcher.sdAtlas, reference.replacement);
	}

	[Fact]
	public void animationAdjusterSetsEveryStatesPhaseAndSpeed() {
		GameObject go = new GameObject("Flag");
		Animation animation = go.AddComponent<Animation>();
		AnimationState wave = animation.AddState("wave");
		AnimationState flutter = animation.AddState("flutter");
		BBAnimationAdjuster adjuster = go.AddComponent<BBAnimationAdjuster>();
		adjuster.phaseShift = 0.25f;
		adjuster.speed = 2f;
		Host.runFrame();
		// Both states get the same phase and speed.
		Assert.Equal(new[] { 0.25f, 2f, 0.25f, 2f }, new[] { wave.normalizedTime, wave.speed, flutter.normalizedTime, flutter.speed });
	}

	[Theory]
	[InlineData(RuntimePlatform.IPhonePlayer, ScreenOrientation.AutoRotation)]
	[InlineData(RuntimePlatform.LinuxPlayer, ScreenOrientation.LandscapeLeft)]
	public void resumeRestoresTimeAndOrientationAndTellsTheTarget(RuntimePlatform platform, ScreenOrientation orientation) {
		MainScene.buildServices();
		Host.setPlatform(platform);
		Recorder target = new GameObject("Target").AddComponent<Recorder>();
		BBiOSListener listener = new GameObject("Listener").AddComponent<BBiOSListener>();
		listener.resumeTarget = target.gameObject;
		listener.resumAction = "buttonDidPress";
		Host.runFrame();
		Time.timeScale = 0f;
		Screen.orientation = ScreenOrientation.Portrait;
		Screen.SetResolution(768, 1024, true);
		// The resume message is sent to the object named "iOSListener". The tests expect it to set
		// timeScale back to 1, keep one column in portrait, and call the action on the target.
		GameObject.Find("iOSListener").SendMessage("resumeUnity");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(orientation, Screen.orientation);
		Assert.False(BBOrientationController.instance.doubleColumn);
		Assert.Equal(new[] { "buttonDidPress" }, target.heard);
	}
}
