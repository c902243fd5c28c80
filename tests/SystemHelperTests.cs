/*
 * Tests the static helpers for file saving and copying, system version checks, conversion of
 * parsed JSON values, path extensions and the world width seen by a camera. Each test reads its
 * results straight from the helper calls.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SystemHelperTests : GameTest {

	[Fact]
	public void atomicSaveReplacesTheFileAndReadsItBack() {
		string file = documents("note.txt");
		Assert.True(BBSystemHelper.saveStringToFile("first", file));
		Assert.True(BBSystemHelper.saveStringToFile("second", file));
		Assert.Equal("second", BBSystemHelper.stringWithContentsOfFile(file));
		// A save into a folder that does not exist returns false and leaves the existing file as
		// it was.
		Assert.False(BBSystemHelper.saveStringToFile("lost", documents("missing/note.txt")));
		Assert.Equal("second", BBSystemHelper.stringWithContentsOfFile(file));
		// Passing true appends to the file instead of replacing it.
		Assert.True(BBSystemHelper.writeStringToFile(file, " more", true));
		Assert.Equal("second more", BBSystemHelper.stringWithContentsOfFile(file));
		// A file saved with empty content reads back as null, the same as a file that does not
		// exist.
		BBSystemHelper.saveStringToFile(string.Empty, file);
		Assert.Null(BBSystemHelper.stringWithContentsOfFile(file));
		Assert.Null(BBSystemHelper.stringWithContentsOfFile(documents("none.txt")));
	}

	[Fact]
	public void copyFileReplacesTheDestination() {
		File.WriteAllText(documents("a.txt"), "new");
		File.WriteAllText(documents("b.txt"), "old");
		BBSystemHelper.copyFile(documents("a.txt"), documents("b.txt"));
		Assert.Equal("new", File.ReadAllText(documents("b.txt")));
	}

	[Fact]
	public void systemVersionIsHigherOnlyWhenAMajorNumberIsAbove() {
		// Only the major number counts: for 7.1, the check is true against 6 but false against 7.
		Host.setOperatingSystem("iPhone OS 7.1");
		Assert.True(BBSystemHelper.systemIsHigherThan(6));
		Assert.False(BBSystemHelper.systemIsHigherThan(7));
	}

	[Fact]
	public void parsedJsonValuesConvert() {
		// Doubles are cut toward zero, so 3.9 gives 3 and -3.9 gives -3, and null gives 0.
		Assert.Equal(new[] { 0, 3, -3, 12, 7 }, new[] {
			BBSystemHelper.intFromHashObject(null), BBSystemHelper.intFromHashObject(3.9), BBSystemHelper.intFromHashObject(-3.9),
			BBSystemHelper.intFromHashObject("12"), BBSystemHelper.intFromHashObject(7) });
		Assert.Equal(new[] { 0f, 2.5f, 4f }, new[] {
			BBSystemHelper.floatFromHashObject(null), BBSystemHelper.floatFromHashObject("2.5"), BBSystemHelper.floatFromHashObject(4) });
		// Only the exact uppercase string "YES" counts as true.
		Assert.True(BBSystemHelper.boolFromHashObject("YES"));
		Assert.False(BBSystemHelper.boolFromHashObject("yes"));
	}

	[Fact]
	public void pathExtensionIsStrippedAtTheLastDotAndTheWorldWidthFollowsTheCamera() {
		// Only a dot in the last path segment starts an extension, so a dot in a folder name
		// stays.
		Assert.Equal("a.b", BBSystemHelper.stringByRemovingPathExtension("a.b.png"));
		Assert.Equal("dir.v/file", BBSystemHelper.stringByRemovingPathExtension("dir.v/file"));
		Assert.Equal("plain", BBSystemHelper.stringByRemovingPathExtension("plain"));
		Camera camera = new GameObject("Camera").AddComponent<Camera>();
		camera.orthographicSize = 5f;
		// An orthographic size of 5 shows 10 units of height, so a width of 13.333 is that height
		// times a 4:3 aspect ratio.
		Assert.Equal(13.333f, BBSystemHelper.worldScreenWidth(camera), 3);
	}
}
