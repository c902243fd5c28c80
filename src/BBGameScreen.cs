/*
 * Gives the screen's current width and height as floats, read on each call.
 */
using UnityEngine;

public static class BBGameScreen {

	public static float Width() {
		return Screen.width;
	}

	public static float Height() {
		return Screen.height;
	}
}
