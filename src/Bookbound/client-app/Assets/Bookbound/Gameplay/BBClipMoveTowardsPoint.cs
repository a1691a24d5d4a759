/*
 * On trigger, moves the object to targetPoint plus a random x-y offset over a randomly varied
 * time.
 */
using UnityEngine;

public class BBClipMoveTowardsPoint : BBClipEvent
{
	public	Vector3	targetPoint = Vector3.zero;
	public	float	randomTargetAdjust;
	public	float	moveTime = 10f;
	public	float	randomTimeAdjust;

	public override void OnClipTrigger() {
		Vector3 startPos = transform.localPosition;
		Vector3 endPos = targetPoint;

		Vector2 rand = Random.insideUnitCircle * randomTargetAdjust;

		endPos.x += rand.x;
		endPos.y += rand.y;

		// The duration falls between moveTime - randomTimeAdjust and moveTime + randomTimeAdjust;
		// e.g. 10 ± 2 gives 8 to 12 seconds.
		float extraTime = Random.Range(randomTimeAdjust * -1f, randomTimeAdjust);
		BBAnimationHelper.lerpMe(this, moveTime + extraTime, (lerpValue) => {			
			transform.localPosition = Vector3.Lerp(startPos, endPos, lerpValue);			
		});
	}
}
