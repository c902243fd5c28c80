/*
 * Tests how book images load and how a section's text tokens are filled. Each image test builds
 * the game services, has the resource loader fill a fresh Material by image name, and compares the
 * PNG encoding of its texture with reference files under Resources in the test output folder.
 * Steps that wait advance the game's clock through Host, with a bound in seconds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BookTests : GameTest {

	static byte[] resource(string path) {
		return File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", path));
	}

	/// <summary>
	/// The PNG encodings are compared byte for byte, so the material matches only if its texture
	/// encodes to exactly the reference bytes. The cast expects the main texture to be a Texture2D.
	/// </summary>
	static bool shows(Material material, byte[] image) {
		return ((Texture2D)material.mainTexture).EncodeToPNG().SequenceEqual(image);
	}

	/// <summary>
	/// Services are built first so that BBGameController.instance exists when the loader is called.
	/// </summary>
	static Material findImage(string name) {
		MainScene.buildServices();
		Material material = new Material();
		BBResourceLoader.findFullRezImage(BBGameController.instance, name, material, 0f);
		return material;
	}

	[Fact]
	public void lowRezImageShowsAtOnceThenTheFullImageFromTheBooksDirectory() {
		// The request names a .jpeg, while both expected images are .png files, so the test
		// expects the loader to find the image whatever extension the caller gives.
		Material material = findImage("gate.jpeg");
		Assert.True(shows(material, resource("GAML/mainbookImagesLow/gate.png")));
		// runUntil polls the condition for up to 2 seconds and returns whether it became true.
		Assert.True(Host.runUntil(() => shows(material, resource("GAML/mainbookImages/gate.png")), 2));
	}

	[Fact]
	public void lowModeStopsAtTheLowRezImage() {
		MainScene.buildServices();
		BBOrientationController.instance.resolutionMode = OrientationResolution.Low;
		Material material = findImage("gate.png");
		// After 0.2 seconds of game time, the material must still show the low-resolution image.
		Host.runFor(0.2f);
		Assert.True(shows(material, resource("GAML/mainbookImagesLow/gate.png")));
	}

	[Fact]
	public void missingImagesFallBackToThePlaceholderThenToStreamingAssets() {
		string streamed = Application.dataPath + "/StreamingAssets/GAML/mainbookImages/tower.jpg";
		Directory.CreateDirectory(Path.GetDirectoryName(streamed));
		// The streamed file holds only three bytes, and the test expects the material's texture to
		// encode to exactly those bytes once it is loaded.
		File.WriteAllBytes(streamed, new byte[] { 1, 2, 3 });
		Material material = findImage("tower.jpg");
		Assert.True(shows(material, resource("placeholder.png")));
		Assert.True(Host.runUntil(() => shows(material, new byte[] { 1, 2, 3 }), 2));
	}

	[Fact]
	public void sectionShowsTheTokensOfTheSectionJumpedTo() {
		MainScene.buildServices();
		GameObject.FindWithTag("masterLayout").SendMessage("jumpToSection", 2);
		BBEditableSection section = BBGameController.instance.section;
		Assert.Equal(new object[] { "A locked gate blocks the way.", "Go back to 1." }, section.contentChunks.ToArray());
		// Reloading the same book with section 99 leaves contentChunks empty.
		section.reloadSectionContent(section.theBook, 99);
		Assert.Empty(section.contentChunks);
	}
}
