/*
 * Detects a swipe in one configured direction. The drag deltas since the press are added up, and
 * the target is notified once the sum passes triggerDistance along that axis while staying within
 * offAxisThreshold on the other axis. didTrigger stops repeat notifications until the next press.
 */
using UnityEngine;

public class BBSwipeRecognizer : BBGestureRecognizer {
	
	public SwipeDirection detectionDirection;
	public float triggerDistance = 20.0f;
	public float offAxisThreshold = 50.0f;
	
	Vector2 swipeDistance;
	
	public bool didTrigger;
	
	void Awake () {
		// Both thresholds double when the screen's longer side is over 1024 pixels, so a swipe
		// covers a similar share of a larger screen.
		float biggestSide = Screen.width;
		if(Screen.height > Screen.width)
		{
			biggestSide = Screen.height;	
		}
		
		if(biggestSide > 1024)
		{
			triggerDistance *= 2;
			offAxisThreshold *= 2;
		}
	}

	
	protected override void OnPress(bool isPressed)
	{
		if(isPressed)
		{
			// Each new press clears the trigger and the accumulated distance.
			didTrigger = false;	
			swipeDistance = Vector2.zero;
		}
	}
	
	protected override void OnDrag(Vector2 delta)
	{
		if(didTrigger)
		{
			return;	
		}
		
		swipeDistance += delta;
		
		// Example for an upward swipe: deltas adding up to (5, 25) pass 25 > 20 with |5| < 50 and
		// trigger; (60, 25) does not, because it drifts too far sideways.
		if(detectionDirection == SwipeDirection.SwipeUp)
		{
			if(swipeDistance.y > triggerDistance)
			{
				if(Mathf.Abs(swipeDistance.x) < offAxisThreshold)
				{
					notifyTarget();
					didTrigger = true;	
				}
			}	
		}
		
		if(detectionDirection == SwipeDirection.SwipeDown)
		{
			if(swipeDistance.y < -triggerDistance)
			{
				if(Mathf.Abs(swipeDistance.x) < offAxisThreshold)
				{
					notifyTarget();
					didTrigger = true;	
				}
			}	
		}
		
		if(detectionDirection == SwipeDirection.SwipeLeft)
		{
			if(swipeDistance.x < -triggerDistance)
			{
				if(Mathf.Abs(swipeDistance.y) < offAxisThreshold)
				{
					notifyTarget();
					didTrigger = true;	
				}
			}	
		}
		
		if(detectionDirection == SwipeDirection.SwipeRight)
		{
			if(swipeDistance.x > triggerDistance)
			{
				if(Mathf.Abs(swipeDistance.y) < offAxisThreshold)
				{
					notifyTarget();
					didTrigger = true;	
				}
			}	
		}
	}
}
