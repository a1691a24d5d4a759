/*
 * Holds one touch's id, index, touched object, phase, and current and last screen positions. Each
 * update moves the current position to last and stores their difference. The world delta converts
 * both positions through a camera.
 */
using UnityEngine;

public class BBTouchEvent 
{
	public Vector2 screenPosition;
	public Vector2 screenPositionDelta;
	public int touchID;
	public int touchIndex;
	public GameObject touchedObject;
	public TouchPhase phase;
	public Vector2 lastScreenPosition;
	
	public BBTouchEvent( )
	{
	}
	
	public BBTouchEvent( int id, Vector2 pos, GameObject target, TouchPhase thePhase, int index )
	{
		touchID = id;
		screenPosition = pos;
		lastScreenPosition = pos;
		screenPositionDelta = Vector3.zero;
		touchedObject = target;
		phase = thePhase;
		touchIndex = index;
	}
	
	public BBTouchEvent( Touch aTouch, GameObject target, int index )
	{	
		touchID = aTouch.fingerId;
		screenPosition = aTouch.position;		
		touchedObject = target;
		phase = aTouch.phase;
		lastScreenPosition = screenPosition;
		// Last position equals current and the delta is zero, so the first update measures from
		// where the touch began.
		screenPositionDelta = Vector3.zero;
		touchIndex = index;
	}
	
	public Vector3 worldPositionDeltaInCamera( Camera cam)
	{
		var deltaPos = cam.ScreenToWorldPoint(screenPosition) - cam.ScreenToWorldPoint(lastScreenPosition);
		return deltaPos;
	}
	
	public void updateWithTouch( Touch aTouch )
	{
		phase = aTouch.phase;
		updateWithPosition( aTouch.position );
	}
	
	public void updateWithPosition( Vector2 pos )
	{		
		lastScreenPosition = screenPosition;
		screenPosition = pos;
		// Moving from (100, 200) to (130, 190) gives a delta of (30, -10).
		screenPositionDelta = screenPosition-lastScreenPosition;
	}
}
