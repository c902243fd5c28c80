/*
 * Starts every animation state on this object at phaseShift normalized time, playing at speed.
 */
using UnityEngine;

public class BBAnimationAdjuster : MonoBehaviour
{
	public float phaseShift;
	public float speed = 1.0f;
	
	void Start()
	{
		foreach(AnimationState animationState in animation)
		{
			animationState.normalizedTime = phaseShift;
			animationState.speed = speed;		
		}
	}
}
