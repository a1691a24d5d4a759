/*
 * Nudges this button by movement when it is pressed, then brings it back. The start position is
 * captured in lateLoad, during BBNotificationServer's late-load pass. Each press runs a lerp out
 * over time seconds, whose completion starts a lerp back over the same time; releases return
 * early, so the whole out-and-back plays on every press.
 */
using UnityEngine;

public class BBUIButtonOffset : MonoBehaviour {
	
	public Vector3 movement;
	
	public float time;
	
	private Vector3 startPosition;
	
	private Vector3 startLerp;
	private Vector3 endLerp;
	
	private Vector3 lerpPosition;
	
	public void Start()
	{
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
	
	public void lateLoad()
	{
		startPosition = transform.localPosition;
	}

	void OnPress(bool isPressed)
	{
		if(!isPressed)
		{
			return;	
		}
	
		if(isPressed)
		{
			startLerp = startPosition;
			endLerp = startPosition + movement;
		}
		else
		{
			startLerp = transform.localPosition;
			endLerp = startPosition;
		}
		BBAnimationHelper.lerpMe(this, time, (float lerpValue) => {
			transform.localPosition = Vector3.Lerp(startLerp, endLerp, lerpValue);
		},
		() => {
			BBAnimationHelper.lerpMe(this, time, (float lerpValue) => {
				transform.localPosition = Vector3.Lerp(endLerp, startLerp, lerpValue);
			});
		});
	}
}
