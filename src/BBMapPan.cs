//BBMapPan.cs
using UnityEngine;

/// <summary>
/// Pans and zooms movementTarget with mouse or touch input. Once input stops, it animates the
/// target back within the scale limits and so that its edges cover the screen.
/// </summary>
public class BBMapPan : MonoBehaviour {

	public GameObject movementTarget;
	/// <summary>
	/// False on the first frame of a gesture, when the start point and scale are recorded; true on
	/// later frames, which apply the movement. Input ending while this is true triggers snapback.
	/// </summary>
	private bool dirty = false;
	/// <summary>
	/// True while the snap-back animation runs; Update ignores all input during that time.
	/// </summary>
	private bool snapping = false;
	private int lastTouchCount = 0;
	/// <summary>
	/// The larger screen dimension, so a square target at this scale covers both axes; on a
	/// 1024x768 screen it is 1024.
	/// </summary>
	private float lowestScale;

	private Vector3 downLocation;
	private Vector2 downLocationDifference;
	private Vector3 downScale;

	public float mouseScaleFactor = 512;
	public float maxScale = 4096.0f;

	void Start() {
		float w = BBOrientationController.screenWidth;
		float h = BBOrientationController.screenHeight;

		if (w > h) {
			lowestScale = w;
			scaleTargetTo(w);
		} else {
				lowestScale = h;
			scaleTargetTo(h);
		}
	}

	private void scaleTargetTo(float size) {
		movementTarget.transform.localScale = new Vector3(size, size, size);
	}
	
	// Update is called once per frame
	void Update () {

		if (snapping == true) {
			return;
		}

		bool isUsingInput = false;
		// Mouse input is read only when there are no touches, and both mouse buttons can act in
		// the same frame.
		if (Input.touchCount == 0) {
				    if (Input.GetMouseButtonDown (0) || Input.GetMouseButton(0)) {
						handleSingleMouse();
						isUsingInput = true;
						dirty = true;
				    }

				    if (Input.GetMouseButtonDown (1) || Input.GetMouseButton(1)) {
						handleScaleMouse();
						isUsingInput = true;
						dirty = true;
				    }
			} else {
				    // a finger added or lifted starts the gesture again from the current touches
				    if (Input.touchCount != lastTouchCount) {
					dirty = false;
				    }
				    if (Input.touchCount == 1) {
					Debug.Log ("SINGLE TOUCH");
					handleSingleTouch();
					isUsingInput = true;
					dirty = true;
				    }
				    
				    if (Input.touchCount > 1) {
					Debug.Log ("DOUBLE TOUCH");
					handleDoubleTouch();
					isUsingInput = true;
					dirty = true;
				    }
				
			}
		lastTouchCount = Input.touchCount;
		if (dirty == true && isUsingInput == false) {
			dirty = false;
			snapback();
		}
				
	}

	private void handleScaleMouse() {
		Debug.Log ("handleScaleMouse ");
		if (dirty == false) {
			downLocation = Input.mousePosition;
			downScale = movementTarget.transform.localScale;
		} else {
			// Vertical drag distance from the press point scales the starting scale: with a factor
			// of 512, dragging up 256 gives 1.5 times and dragging down 256 gives 0.5 times.
			float delta = Input.mousePosition.y - downLocation.y;
			float scaleFactor = 1+(delta / mouseScaleFactor);//512
			movementTarget.transform.localScale = downScale * scaleFactor;
		}
	}

	private void handleSingleMouse() {
		Debug.Log ("handleSingleMouse ");
		if (dirty == false) {
			downLocation = Input.mousePosition;
		} else {
			Vector3 dragDistance = Input.mousePosition - downLocation;
			Vector3 pPos = movementTarget.transform.localPosition;
			pPos.x += dragDistance.x;
			pPos.y += dragDistance.y;
			movementTarget.transform.localPosition = pPos;
			// The reference point moves every frame, so each frame adds only its own movement to
			// the position.
			downLocation = Input.mousePosition;
		}

	}

	private void handleSingleTouch() {
		Debug.Log ("handleSingleTouch ");
		Vector2 location = Input.GetTouch(0).position;

		if (dirty == false) {
			downLocation = new Vector3(location.x,location.y,0);
		} else {

			Vector3 touchLocation = new Vector3(location.x,location.y,0);
			Vector3 dragDistance = touchLocation - downLocation;
			Vector3 pPos = movementTarget.transform.localPosition;

			pPos.x += dragDistance.x;
			pPos.y += dragDistance.y;
			movementTarget.transform.localPosition = pPos;
			// The touch position is stored with z set to 0, keeping the next frame's difference
			// two-dimensional.
			downLocation = Input.GetTouch(0).position;
		}
	}

	private void handleDoubleTouch() {
		Debug.Log ("handleDoubleTouch ");

		Vector2 l1 = Input.GetTouch (0).position;
		Vector2 l2 = Input.GetTouch (1).position;

		if (dirty == false) {
			downLocationDifference = l1 - l2;
			downScale = movementTarget.transform.localScale;
		} else {

			Vector2 currentDifference = l1 - l2;
			
			float prevMag = downLocationDifference.magnitude;
			float currentMag = currentDifference.magnitude;
			
			// This is the ratio of the current finger distance to the starting distance: spreading
			// from 200 to 300 apart gives 1.5 times the starting scale.
			float scaleFactor = 1+((currentMag - prevMag) / prevMag);

			movementTarget.transform.localScale = downScale * scaleFactor;
			
		}
	}

	//I could have put all this code in the update() method, but it's just a little too convoluted. We 
	//check if we need to snap back, and if we do, we lerp.
	private void snapback() {
		Debug.Log ("snapback ");
		bool needsUpdate = false;
		float screenWidth = BBOrientationController.screenWidth;
		float screenHeight = BBOrientationController.screenHeight;

		Vector3 destination = movementTarget.transform.localPosition;
		Vector3 pos = movementTarget.transform.localPosition;
		Vector3 size = movementTarget.transform.localScale;
		Vector3 destinationSize = movementTarget.transform.localScale;

		// Both x and y are clamped to the same value, so a target outside the limits ends up
		// square; z is left as it is.
		if (destinationSize.y < lowestScale || destinationSize.x < lowestScale) {
			destinationSize.x = lowestScale;	
			destinationSize.y = lowestScale;	
			needsUpdate = true;
		}
		if (destinationSize.y > maxScale || destinationSize.x > maxScale) {
			destinationSize.x = maxScale;	
			destinationSize.y = maxScale;	
			needsUpdate = true;
		}

		// Edges are measured with the clamped size, so the position is corrected for the scale the
		// target is animating to.
		float xMinus = pos.x - destinationSize.x/2;
		float xPlus = pos.x + destinationSize.x/2;
		float yPlus = pos.y + destinationSize.y/2;
		float yMinus = pos.y - destinationSize.y/2;

		// The left edge is inside the screen, so the target moves right until that edge meets the
		// screen edge. Width 1024, size 1024 and x 100 give an edge at -412, so x becomes 0.
		if (xMinus > screenWidth/-2) {
			destination.x = (destinationSize.x/2) - (screenWidth/2);
			needsUpdate = true;
		}
		
		// This runs after the left-edge check, so if both edges are inside the screen, this result
		// wins.
		if (xPlus < screenWidth/2) {
			destination.x = (screenWidth/2) - (destinationSize.x/2);
			needsUpdate = true;
		}
		
		if (yPlus < screenHeight/2) {
			destination.y = (screenHeight/2)  - (destinationSize.y/2);
			needsUpdate = true;
		}
		
		if (yMinus > screenHeight/-2) {
			destination.y = (destinationSize.y/2)  - (screenHeight/2);
			needsUpdate = true;
		}
		


		if (needsUpdate) {
			snapping = true;
			// Animates position and scale together with a duration of 0.1, from the captured start
			// values; the completion callback lets input through again.
			BBAnimationHelper.lerpMe(this,0.1f, delegate(float lerpValue) {
				
				movementTarget.transform.localPosition = Vector3.Lerp(pos, destination, lerpValue);
				movementTarget.transform.localScale = Vector3.Lerp(size, destinationSize, lerpValue);
			}, delegate() {
				snapping = false;
			});

		}

	}





}
