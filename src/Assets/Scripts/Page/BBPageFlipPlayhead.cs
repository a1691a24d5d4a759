/*
 * Drives a page flip by moving this playhead across the screen over playTime and passing its x
 * position to the overlay camera and the corner mover on each step. moveToStart must be called
 * before playFlip so that the start and end points are set and the camera is reset. The corner
 * mover is shown only while a flip plays.
 */
using UnityEngine;

public class BBPageFlipPlayhead : MonoBehaviour
{
	public float playTime = 3.0f;
	public float overshootAmount = 0.1f;
	public BBPageFlipOverlayCamera overlayCamera;
	public BBPageFlipCornerMover cornerMover;
	public System.Action completionAction;
	public bool linearMovement;
	
	Vector3 startPosition;
	Vector3 endPosition;
	
	// Use this for initialization
	void Start()
	{
		cornerMover.gameObject.SetActive(false);
	}

	public void moveToStart(bool flipForward)
	{
		float screenWidth = BBOrientationController.screenWidth;
		float halfWidth = screenWidth / 2;

		// The overshoot puts both ends past the screen edge: width 1000 with 0.1 gives ±600, which
		// is beyond the ±500 range the overlay camera responds to.
		float maxOvershoot = halfWidth + (screenWidth * overshootAmount);

		if(flipForward)
		{
			startPosition = new Vector3(maxOvershoot, 0, 0);
			endPosition = new Vector3(-maxOvershoot, 0, 0);
		}
		else
		{
			startPosition = new Vector3(-maxOvershoot, 0, 0);
			endPosition = new Vector3(maxOvershoot, 0, 0);
		}

		this.transform.localPosition = startPosition;
		overlayCamera.reset(flipForward);
	}
	
	public void playFlip()
	{
		cornerMover.gameObject.SetActive(true);
		BBAnimationHelper.lerpMe(playTime, delegate(float lerpValue) {
			//as pretty a transition as we can get
			if(linearMovement)
			{
				this.transform.localPosition = Vector3.Lerp(startPosition, endPosition, lerpValue);
			}
			else
			{
				// Lerping from the current position covers a fraction of the remaining distance on
				// each step, so the movement slows toward the end.
				this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, endPosition, lerpValue);
			}
			
			//update our halves
			overlayCamera.setPlayheadPosition(this.transform.localPosition.x);
			
			//update corner decay - in this case, the inverse of filling the other frag
			cornerMover.setPlayheadPosition(this.transform.localPosition.x);
			}, delegate() {
				if(this.completionAction != null)
				this.completionAction();
				
				cornerMover.gameObject.SetActive(false);
			});
	}

}
