/*
 * Detects a tap inside a screen region given as fractions of the screen size. The touch-down
 * position is stored, and on release the target is notified only if the release point lies inside
 * the region and has moved no more than tapMovementThreshold from where the touch began.
 */
using UnityEngine;

public class BBTapRecognizer : BBGestureRecognizer {
		
	public Vector2 normalizedMinimum = Vector2.zero;
	public Vector2 normalizedMaximum = Vector2.one;
	public Vector2 tapMovementThreshold = new Vector2(10.0f, 10.0f);
	
	Vector2 touchDownPosition;
	
	void Awake () {
		float biggestSide = Screen.width;
		if(Screen.height > Screen.width)
		{
			biggestSide = Screen.height;	
		}
		
		// The movement allowance doubles from 10 to 20 pixels per axis on screens whose longer
		// side is over 1024 pixels.
		if(biggestSide > 1024)
		{
			tapMovementThreshold *= 2.0f;
		}
	}

	protected override void OnPress(bool isPressed)
	{
		if(!isPressed)
		{
			onTouchUp();
		}
		else
		{
			onTouchDown();
		}
	}
	
	void onTouchUp()
	{
		Vector2 touchPoint = UICamera.lastTouchPosition;
		
		// Example: on an 800 × 600 screen, a minimum of (0.5, 0) and a maximum of (1, 1) give the
		// right half, x from 400 to 800. Points exactly on an edge count as inside.
		Vector2 maximum = new Vector2(Screen.width*normalizedMaximum.x, Screen.height*normalizedMaximum.y);
		Vector2 minimum = new Vector2(Screen.width*normalizedMinimum.x, Screen.height*normalizedMinimum.y);
		
		if(touchPoint.x > maximum.x)
		{
			return;	
		}
		
		if(touchPoint.y > maximum.y)
		{
			return;	
		}
		
		if(touchPoint.x < minimum.x)
		{
			return;	
		}
		
		if(touchPoint.y < minimum.y)
		{
			return;
		}
		
	
		// A release that moved more than the threshold on either axis counts as a drag, not a tap.
		if(Mathf.Abs(touchPoint.x - touchDownPosition.x) > tapMovementThreshold.x)
		{
			return;
		}
		
		if(Mathf.Abs(touchPoint.y - touchDownPosition.y) > tapMovementThreshold.y)
		{
			return;
		}
		
		target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}
	
	void onTouchDown()
	{
		touchDownPosition = UICamera.lastTouchPosition;
	}
}
