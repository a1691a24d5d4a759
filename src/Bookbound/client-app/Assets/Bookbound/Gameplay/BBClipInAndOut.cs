/*
 * On trigger, slides the object from parkPosition to showPosition, holds it, then slides it back;
 * Start places it at parkPosition first.
 */
using UnityEngine;

public class BBClipInAndOut : BBClipEvent {
	public	Vector3	parkPosition;
	public	Vector3 showPosition;
	public	bool	linearMove;
	public	float	moveInTime = 1.0f;
	public	float	waitTime = 1.0f;
	public	float	moveOutTime = 1.0f;

	public void Start() {
		transform.localPosition = parkPosition;
	}

	public override void OnClipTrigger() {
		moveIn();
		// moveOut is timed from the trigger: e.g. 1 s in plus a 1 s wait starts it 2 s after the
		// trigger.
		Invoke("moveOut", moveInTime + waitTime);
	}

	public void moveIn() {
		BBAnimationHelper.lerpMe(this, moveInTime, (lerpValue) => {
			if (linearMove) {
				transform.localPosition = Vector3.Lerp(parkPosition, showPosition, lerpValue);
			
			}
			else {
				// Without linearMove, each step covers lerpValue of the remaining distance, so
				// motion starts fast and slows near the target.
				transform.localPosition = Vector3.Lerp(transform.localPosition, showPosition, lerpValue);
			}
		});
	}
	
	public void moveOut() {
		BBAnimationHelper.lerpMe(this, moveOutTime, (lerpValue) => {
			if (linearMove) {
				transform.localPosition = Vector3.Lerp(showPosition, parkPosition, lerpValue);
			}
			else {
				transform.localPosition = Vector3.Lerp(transform.localPosition, parkPosition, lerpValue);
			}
		});
	}
}
