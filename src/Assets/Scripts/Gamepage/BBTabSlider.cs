/*
 * Slides a tab button between its start position and a parked position movementDistance higher,
 * driven by notifications. Start parks the button at once. Show and hide ignore repeated requests,
 * cancel any running slide and start a new one, so a toggle during a slide reverses from the
 * current position. updateMe is broadcast on every frame of movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BBTabSlider : MonoBehaviour
{
	public GameObject tabButton;
	Vector3 tabShowingPosition;
	Vector3 tabParkingPosition;
	bool areShowing = false;
	public float duration = 0.5f;
	public float movementDistance = 150.0f;

	public float animFPS = 30.0f;

	void Start()
	{
		tabShowingPosition = tabButton.transform.position;
		tabParkingPosition = tabShowingPosition;
		tabParkingPosition.y += movementDistance;
		tabButton.transform.position = tabParkingPosition;
		// Sent so children refresh after the jump to the parked position.
		tabButton.BroadcastMessage("updateMe", SendMessageOptions.DontRequireReceiver); // fix the label
		BBNotificationServer.instance.addObserver(this.gameObject, "BBHideTabButtons");
		BBNotificationServer.instance.addObserver(this.gameObject, "BBShowTabButtons");
		BBNotificationServer.instance.addObserver(this.gameObject, "BBToggleTabButtons");
	}

	public void BBToggleTabButtons()
	{
		toggle();
	}

	public void BBShowTabButtons()
	{
		startShow();
	}

	public void BBHideTabButtons()
	{
		startHide();
	}

	public void startShow()
	{
		// areShowing is set before the slide starts, so toggle reads the target state rather than
		// the finished one.
		if(areShowing) { return; }
		areShowing = true;
		StopAllCoroutines();
		StartCoroutine(doShow());
	}

	public void startHide()
	{
		if(!areShowing) { return; }
		areShowing = false;
		StopAllCoroutines();
		StartCoroutine(doHide());
	}

	public void toggle()
	{
		if(areShowing)
		{
			startHide();
		}
		else
		{
			startShow();
		}
	}

	IEnumerator doShow()
	{
		float fStartTime = Time.time;
		float fLerpLength = duration;
		float fCurrLerp = (Time.time - fStartTime) / fLerpLength;

		// Each frame lerps from the current position by a fraction that grows from 0 to past 1
		// over duration, which gives an ease-out. With duration 0.5, after 0.25 seconds the button
		// covers half of the remaining gap. Vector3.Lerp clamps at 1, so the last frame lands
		// exactly on the target.
		while(fCurrLerp <= 1.0f)
		{
			fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			tabButton.transform.position = Vector3.Lerp(tabButton.transform.position, tabShowingPosition, fCurrLerp);
			tabButton.BroadcastMessage("updateMe", SendMessageOptions.DontRequireReceiver);
			yield return null;
		}
		areShowing = true;
	}

	IEnumerator doHide()
	{
		float fStartTime = Time.time;
		float fLerpLength = duration;
		float fCurrLerp = (Time.time - fStartTime) / fLerpLength;

		while(fCurrLerp <= 1.0f)
		{
			fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			tabButton.transform.position = Vector3.Lerp(tabButton.transform.position, tabParkingPosition, fCurrLerp);
			tabButton.BroadcastMessage("updateMe", SendMessageOptions.DontRequireReceiver);
			yield return null;
		}
		areShowing = false;
	}

}
