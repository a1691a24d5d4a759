/*
 * Slides a console panel down into view at Start and back up on the BBSlideOutConsole
 * notification. Start scales the panel to the screen width, sizes the camera to half the screen
 * height, and places the panel just above the top edge before lerping it down. It subscribes only
 * after the entry lerp completes. Sliding out unsubscribes and then posts
 * BBConsoleCloseNotification.
 */
using UnityEngine;


public class ConsoleSlider : MonoBehaviour
{

	public Camera consoleCamera;
	public float screenSlidePercent = 0.25f;

	public float time = 2f;

	void Start()
	{
		float size = BBOrientationController.screenWidth;
		transform.localScale = new Vector3( 1f, size, size );
		consoleCamera.orthographicSize = BBOrientationController.screenHeight / 2.0f;

		// For example, height 960 and width 640 give a start y of 480 + 320 = 800; with 0.25 the
		// end y is 800 − 240 = 560.
		Vector3 startPos = new Vector3( 0, (BBOrientationController.screenHeight / 2.0f) + (size/2.0f), 0 );
		Vector3 endPos = new Vector3( 0, startPos.y - (BBOrientationController.screenHeight * screenSlidePercent), 0 );
		transform.localPosition = startPos;

		BBAnimationHelper.lerpMe( this, time, delegate( float lerpValue ) {
			// Each step lerps from the current position, not from startPos, by lerpValue toward
			// endPos.
			transform.localPosition = Vector3.Lerp( transform.localPosition, endPos, lerpValue );
		}, delegate() {
			BBNotificationServer.instance.addObserver( gameObject, "BBSlideOutConsole" );
		} );
	}

	public void BBSlideOutConsole()
	{
		Vector3 endPos = transform.localPosition;
		endPos.y += BBOrientationController.screenHeight * screenSlidePercent;

		BBAnimationHelper.lerpMe( this, time, delegate( float lerpValue ) {
			transform.localPosition = Vector3.Lerp( transform.localPosition, endPos, lerpValue );
		}, delegate() {
			BBNotificationServer.instance.removeObserver( gameObject, "BBSlideOutConsole" );
			BBNotificationServer.instance.postNotification( "BBConsoleCloseNotification" );
		} );
	}
}
