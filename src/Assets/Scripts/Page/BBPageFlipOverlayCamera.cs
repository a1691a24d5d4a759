/*
 * Narrows a full-screen overlay camera's viewport as the page-flip playhead moves and shifts the
 * camera sideways to match. reset must run first to cache the screen width; until then halfWidth
 * is 0 and every nonzero position is ignored.
 */
using UnityEngine;

public class BBPageFlipOverlayCamera : MonoBehaviour
{
	public bool flipForward = true;

	float screenWidth, halfWidth;
	Vector3 endPosition;

	public void reset(bool flipDirection)
	{
		flipForward = flipDirection;
		this.camera.rect = new Rect(0, 0, 1, 1);
		
		screenWidth = BBOrientationController.screenWidth;
		halfWidth = screenWidth / 2;
		
		endPosition = Vector3.zero;
		this.transform.localPosition = endPosition;
	}

	/// <summary>
	/// Example with screenWidth 1000, flipping forward: xPos 100 gives fillAmount 600 and a
	/// viewport 0.6 wide from the left. camDelta is then (1-0.6)*500 = 200, which moves the camera
	/// to x -200. Positions beyond ±500 leave the last setting in place.
	/// </summary>
	public void setPlayheadPosition(float xPos)
	{
		//fast bail!
		if(xPos > halfWidth)
			return;
		
		if(xPos < -halfWidth)
			return;
		
		xPos = Mathf.Round(xPos);
		
		float fillAmount = xPos + halfWidth;
		if(!flipForward) fillAmount = halfWidth - xPos;
		
		float camSetting = fillAmount / screenWidth;
		
		if(flipForward)
			this.camera.rect = new Rect(0, 0, camSetting, 1);
		else
			this.camera.rect = new Rect(1 - camSetting, 0, camSetting, 1);
		
		float camDelta = (1-camSetting) * halfWidth;
		camDelta = (int)camDelta;
		if(flipForward)
			endPosition.x = -(camDelta);
		else
			endPosition.x = (camDelta);
		
		this.transform.localPosition = endPosition;
	}
}
