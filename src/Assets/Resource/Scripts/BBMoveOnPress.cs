/*
 * Shifts the object by movementVector while pressed and moves it back when released or cancelled.
 */
using UnityEngine;

public class BBMoveOnPress : MonoBehaviour
{
	
	public Vector3 movementVector;
	private Vector3 startPosition;
	private Vector3 endPosition;
	public float movementTime = 0.35f;
	// Use this for initialization
	void Start () {
		// Both ends are fixed at Start, so later changes to movementVector have no effect.
		startPosition = transform.localPosition;
		endPosition = startPosition + movementVector;
	}
	
	void doTouchDown()
	{
		transform.localPositionTo(movementTime,endPosition);
	}
	
	void doTouchUp()
	{
		transform.localPositionTo(movementTime,startPosition);
	}
	
	void doTouchCancel()
	{
		doTouchUp();
	}
}
