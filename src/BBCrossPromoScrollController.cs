/*
 * Scrolls the main camera vertically with mouse or first-touch drags, and turns short taps into
 * doTouchUp messages sent to whatever collider the tap ray hits. Mouse input is checked first and
 * each mouse branch returns early, so touch handling runs only on frames with no left-button
 * activity.
 */
using UnityEngine;

public class BBCrossPromoScrollController : MonoBehaviour
{
	public Camera cameraToScroll;
	RaycastHit hit;
	
	Vector3 mouseDown;
	Vector3 totalScroll;
	
	void Start()
	{
		cameraToScroll = Camera.main;
	}
	
	// Update is called once per frame
	void Update ()
	{
		//simulate scroll on desktop
		if(Input.GetMouseButtonDown(0))
		{
			// Each drag step moves this origin to the current position, so every frame's
			// translation uses only the movement since the previous frame.
			mouseDown  = Input.mousePosition;
			totalScroll = Vector3.zero;
			return;
		}
		else if(Input.GetMouseButton(0))
		{
			Vector3 dragDistance = Input.mousePosition - mouseDown;
			totalScroll +=dragDistance;
			cameraToScroll.transform.Translate(new Vector3(0,-dragDistance.y,0));
			mouseDown = Input.mousePosition;
			return;
		}
		else if(Input.GetMouseButtonUp(0))
		{
			// Drag deltas are summed as vectors; moves of 2 and 2 pixels give a magnitude of 4,
			// under 5, so the release still counts as a tap.
			if(totalScroll.magnitude<5f)
			{
				handleSingleTapUp(new Vector2(Input.mousePosition.x,Input.mousePosition.y));
			}
			return;
		}
		
			
		if(Input.touchCount==0) return;
		Touch t = Input.GetTouch(0);
		
		if (t.phase == TouchPhase.Moved)
		{
			cameraToScroll.transform.Translate(new Vector3(0,-t.deltaPosition.y,0));
		}
		
		if (t.phase == TouchPhase.Ended)
		{
			handleSingleTapUp(t.position);
		}
	}
	
	public void handleSingleTapUp(Vector2 tapPosition)
	{
		GameObject touchedObject = hitObjectFromScreenPosition(tapPosition);	
		if(touchedObject!=null)
		{
			Debug.Log("HIT! "+touchedObject.name);
			touchedObject.SendMessage("doTouchUp", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	GameObject hitObjectFromScreenPosition(Vector2 screenPosition)
    {
        if(Physics.Raycast(cameraToScroll.ScreenPointToRay(screenPosition), out hit, Mathf.Infinity))
        {
            return hit.transform.gameObject;
        }
        else
        {
            return null;
        }
    }
}
