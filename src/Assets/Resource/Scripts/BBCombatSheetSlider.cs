/*
 * Slides a sheet in from its parking spot with a small tilt and slides it back out. Start records
 * the parking spot. After each slide-out, a delayed smash shrinks the sheet to near-zero scale,
 * and showCombatSheet undoes this before it moves the sheet.
 */
using UnityEngine;

public class BBCombatSheetSlider : MonoBehaviour {
	public float showPositionX;
	
	private Vector3 parkingPosition;
	private Vector3 showPosition = Vector3.zero;
	
	/// <summary>
	/// Gets updateDisplay before each show; it defaults to this object when left unset.
	/// </summary>
	public GameObject controllerDelegate;
	
	public float slideInTime = 0.35f;
	public float slideOutTime = 0.2f;
	
	public float skewAngle = 3.0f;
	public float slideOffset = 65.0f;
	
	void Start()
	{
		if (controllerDelegate == null)
		{
			controllerDelegate = gameObject;
		}
		parkingPosition = transform.localPosition;
	}
	
	private void showCombatSheet()
	{
		// Cancelling the pending smash stops a hide that was just started from shrinking the sheet
		// during its next slide-in.
		CancelInvoke("smash");
		transform.localScale = Vector3.one;
		Vector3 skewVector = transform.localEulerAngles;
		skewVector.z = skewAngle;
		controllerDelegate.SendMessage("updateDisplay",SendMessageOptions.DontRequireReceiver);
		
		// Target is (showPositionX, -slideOffset, 0), rebuilt on every show.
		showPosition = Vector3.zero;
		showPosition.x = showPositionX;
		showPosition.y -= slideOffset;
		
		// Lets child widgets know they should redraw at their restored scale.
		BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
		
		transform.localPositionTo(slideInTime,showPosition);
		transform.localEularAnglesTo(slideInTime,skewVector);
		
	}
	
	private void hideCombatSheet()
	{
		Vector3 skewVector = transform.localEulerAngles;
		skewVector.z = 0.0f;
		transform.localPositionTo(slideOutTime,parkingPosition);
		transform.localEularAnglesTo(slideOutTime,skewVector);
		// The shrink is delayed by slideOutTime so that it happens after the slide-out has had its
		// full duration.
		Invoke("smash",slideOutTime);
	}
	
	private void smash()
	{
		transform.localScale = new Vector3(0.001f,0.001f,0.001f);
		BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
	}
	
}
