using System.Collections;
using UnityEngine;

/// <summary>
/// Small animations run as coroutines on the behaviour that asks for them.
/// </summary>
public static class BBAnimationHelper {

	public delegate void LerpAction(float lerpValue);
	public delegate void CompletionAction();

	public static void lerpMe(MonoBehaviour script, float time, LerpAction lerp) {
		lerpMe(script, time, lerp, null);
	}

	/// <summary>
	/// lerp gets a value from 0 to 1 over time seconds, once a frame, ending on exactly 1; then done.
	/// </summary>
	public static void lerpMe(MonoBehaviour script, float time, LerpAction lerp, CompletionAction done) {
		script.StartCoroutine(doLerp(time, lerp, done));
	}

	public static void playOnNextFrame(MonoBehaviour script, CompletionAction action) {
		script.StartCoroutine(doNextFrame(action));
	}

	private static IEnumerator doLerp(float time, LerpAction lerp, CompletionAction done) {
		float startTime = Time.time;
		float lerpValue = 0f;
		while (lerpValue < 1f) {
			lerpValue = time > 0f ? Mathf.Clamp01((Time.time - startTime) / time) : 1f;
			lerp(lerpValue);
			if (lerpValue < 1f) {
				yield return null;
			}
		}
		if (done != null) {
			done();
		}
	}

	private static IEnumerator doNextFrame(CompletionAction action) {
		yield return null;
		action();
	}
}
