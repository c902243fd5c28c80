/*
 * On press, moves this object by movement over time and then back over the same time, through
 * BBAnimationHelper.lerpMe, whose completion callback starts the return. The rest position is
 * captured in lateLoad, so the offset is measured from where the object sits at late load.
 */
using UnityEngine;

public class BBUIButtonOffset : MonoBehaviour {
	public Vector3 movement;
	public float time;
	
	private Vector3 startPosition;
	
	private Vector3 startLerp;
	private Vector3 endLerp;
	private Vector3 lerpPosition;
	
	public void Start() {
		BBNotificationServer.instance.registerForLateLoad(this.gameObject);
	}
	
	public void lateLoad() {
		this.startPosition = this.transform.localPosition;
	}
	
	void OnPress( bool isPressed ) {
		// Releases are ignored because the return trip starts by itself once the outward move
		// completes.
		if(!isPressed) return;
		
		if(isPressed) {
			startLerp = startPosition;
			endLerp = startPosition+movement;
		} else {
			startLerp = transform.localPosition;
			endLerp = startPosition;
		}
		
		BBAnimationHelper.lerpMe(this, this.time, delegate(float lerpValue) {
				transform.localPosition = Vector3.Lerp(this.startLerp, this.endLerp, lerpValue);
			},
			delegate() {
				BBAnimationHelper.lerpMe(this, this.time, delegate(float lerpValue) {
						transform.localPosition = Vector3.Lerp(this.endLerp, this.startLerp, lerpValue);
					}
				);
		});
		
	}
}
