/*
 * On trigger, drifts the object by movement and scales it to endScale over rotationTime, starting
 * from its current position and scale.
 */
using UnityEngine;

public class BBClipKenBurns : BBClipEvent {
	public	Vector3	movement;
	public	Vector3	endScale;
	public	float	rotationTime = 1.0f;
		
	public override void OnClipTrigger() {
		
		Vector3 startPos = transform.localPosition;
		Vector3 startScale = transform.localScale;

		BBAnimationHelper.lerpMe(null, rotationTime, (lerpValue) => {			
			transform.localPosition = Vector3.Lerp(startPos, startPos + movement, lerpValue);
			transform.localScale = Vector3.Lerp(startScale, endScale, lerpValue);			
		});
	}
}
