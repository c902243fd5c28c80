/*
 * Rotates the object continuously around axis at speed scaled by frame time.
 */
using UnityEngine;

public class BBCrossPromoSpinner : MonoBehaviour
{
	public Vector3 axis = Vector3.up;
	public float speed = 2.5f;
	
	void Start () {
	
	}
	void Update () {
		transform.RotateAround (axis, speed * Time.deltaTime);
	}
}
