/*
 * Moves a panel between two local poses: Start snaps it to the start position and rotation,
 * slideIn animates it toward the end pose and slideOut animates it back, both through
 * BBAnimationHelper.lerpMe. Messages broadcast before and after each animation let components
 * under this object show, hide or redraw. When slideOutOnNotification is set, a finished slide-in
 * registers this object for BBCloseSettingsNotification, and slideOut removes that registration.
 */
using UnityEngine;

public class BBPanelSlider : MonoBehaviour
{
	public Vector3 startPosition;
	public Vector3 endPosition;
	
	public Vector3 startRotation;
	public Vector3 endRotation;
	
	public float slideInTime = 0.45f;
	public float slideOutTime = 0.35f;
	
	public bool unsmashOnSlide = true;
	
	public bool slideOutOnNotification = true;
	
	/// <summary>
	/// When true, both poses are interpolated straight from start to end; when false, each frame
	/// moves the current pose a fraction lerpValue toward the target, which eases the motion.
	/// </summary>
	public bool linearSlide;
	
	private void Start()
	{
		transform.localPosition = startPosition;
		transform.localEulerAngles = startRotation;
	}
	
	private void slideIn()
	{
		gameObject.BroadcastMessage("unsmashPanel", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("panelWillAppear", SendMessageOptions.DontRequireReceiver);
		BBAnimationHelper.lerpMe(slideInTime, (lerpValue) => {
            if(linearSlide)
            {
                transform.localPosition = Vector3.Lerp(startPosition, endPosition, lerpValue);
                transform.localEulerAngles = Vector3.Lerp(startRotation, endRotation, lerpValue);
            }
            else
            {
				// Lerping from the current transform makes progress compound: two frames with
				// lerpValue 0.5 would leave the panel 50% and then 75% of the way there.
				transform.localPosition = Vector3.Lerp(transform.localPosition, endPosition, lerpValue);
				transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, endRotation, lerpValue);
            }
        }, () => {
            // The completion callback runs after the last frame, and only then is the observer
            // added, so a close notification posted mid-animation is not received.
            gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
			if(slideOutOnNotification)
			{
				BBNotificationServer.instance.addObserver(gameObject, "BBCloseSettingsNotification");			
			}
        });
	}
	
	/// <summary>
	/// Its name matches the notification name passed to addObserver in slideIn.
	/// </summary>
	public void BBCloseSettingsNotification()
	{
		slideOut();
	}
	
	private void slideOut()
	{
		gameObject.BroadcastMessage("panelWillDisappear", SendMessageOptions.DontRequireReceiver);
		if(slideOutOnNotification)
		{
			// The observer is removed before animating, so a repeated close notification during
			// slide-out does not reach this object.
			BBNotificationServer.instance.removeObserver(gameObject, "BBCloseSettingsNotification");
		}
		BBAnimationHelper.lerpMe(slideOutTime, (lerpValue) => {
            if(linearSlide)
            {
                transform.localPosition = Vector3.Lerp(endPosition, startPosition, lerpValue);
                transform.localEulerAngles = Vector3.Lerp(endRotation, startRotation, lerpValue);
            }
            else
            {
				transform.localPosition = Vector3.Lerp(transform.localPosition, startPosition, lerpValue);
				transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, startRotation, lerpValue);
            }
        }, () => {
            gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
			// smashPanel is broadcast last, after the panel is back at its start pose.
			gameObject.BroadcastMessage("smashPanel", SendMessageOptions.DontRequireReceiver);
        });
	}
}
