/*
 * On trigger, interpolates the local Euler angles from their current values to endRotation over
 * rotationTime.
 */
using UnityEngine;

public class BBClipRotation : BBClipEvent {
	public	Vector3	endRotation;
	public	float	rotationTime = 1.0f;

	public override void OnClipTrigger() {
		Vector3 startRot = transform.localEulerAngles;
		BBAnimationHelper.lerpMe(this, rotationTime, (lerpValue) => {
			// Interpolates each component separately, so going from 350 to 10 degrees passes
			// through 180 rather than across 0.
			transform.localEulerAngles = Vector3.Lerp(startRot, endRotation, lerpValue);
		});
	}
}
