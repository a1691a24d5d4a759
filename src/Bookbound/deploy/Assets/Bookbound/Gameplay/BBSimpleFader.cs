/*
 * Fades a full-screen colour through its renderer's material alpha and shows its camera only
 * during fadeWithActions. That method fades to opaque over fadeOutTime, calls fadeInComplete while
 * the screen is covered, and fades back over fadeInTime. It then calls finalCompletion and hides
 * the camera. The coroutine fades instead send the action message to target when done.
 */
using UnityEngine;
using System.Collections;
using System;

public class BBSimpleFader : MonoBehaviour
{
	public	bool		isAnimating;
	public	Camera		myCamera;
	public	GameObject	target;
	public	string		action;
	public	Color		color = Color.black;
	public	float		fadeOutTime = 0.6f;
	public	float		fadeInTime = 0.6f;
	public	float		animFPS = 30.0f;
	
	public void Start() {
		// The camera stays off until a fade needs it.
		myCamera.enabled = false;
	}

	public void turnOnCamera() {
		myCamera.enabled = true;
	}

	public void turnOffCamera() {
		myCamera.enabled = false;
	}
	
	public void fadeWithActions(Action fadeInComplete, Action finalCompletion) {
		isAnimating = true;
		Color currentColor = color;
		currentColor.a = 0;

		turnOnCamera();

		BBAnimationHelper.lerpMe(this, fadeOutTime, (lerpValue) => {
			currentColor.a = Mathf.Lerp(0, 1, lerpValue);
			renderer.material.color = currentColor;
		}, () => {
			fadeInComplete();
			BBAnimationHelper.lerpMe(this, fadeInTime, (lerpValue) => {
				currentColor.a = Mathf.Lerp(1, 0, lerpValue);
				renderer.material.color = currentColor;
			}, () => {
				finalCompletion();
				turnOffCamera();
			});
		});
	}
	
	public void startFade() {
		StartCoroutine(doFade(fadeOutTime, 0, 1));
	}

	public void startFadeIn(bool destroy) {
		StartCoroutine(doFade(fadeInTime, 1, 0));
	}
	
	IEnumerator doFade(float duration, float start, float finish) {
		isAnimating = true;
		float fStartTime = Time.time;
		float fLerpLength = duration;
		float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
				
		Color currentColor = color;
		currentColor.a = start;
		renderer.material.color = currentColor;
		
		// Mathf.Lerp clamps the overshooting last fraction, so alpha ends exactly at finish. A
		// zero duration gives 0/0, which skips the loop.
		while (fCurrLerp <= 1) {
			fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			currentColor.a = Mathf.Lerp(start, finish, fCurrLerp);
			renderer.material.color = currentColor;
			yield return null;
		}

		isAnimating = false;

		if (target != null)
			target.SendMessage(action, SendMessageOptions.DontRequireReceiver);
	}
}
