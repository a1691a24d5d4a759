/*
 * Invokes completionAction once on the first frame with typed text, a left press or any touch, as
 * the flags allow, then removes itself if destroyOnComplete; without an action it waits.
 */
using UnityEngine;
using System;

public class BBInputEventNotifier : MonoBehaviour {
	public bool notifyOnMouseDown = true;
	public bool notifyOnKeyDown = true;
	public bool notifyOnTouchDown = true;
	public bool destroyOnComplete = true;
	public Action completionAction;

	// Update is called once per frame
	void Update () {
		if (completionAction == null) {
			return;
		}

		if (notifyOnKeyDown && Input.inputString.Length > 0) {
			notifyComplete();
			return;
		}

		if (notifyOnMouseDown && Input.GetMouseButtonDown(0)) {
			notifyComplete();
			return;		
		}

		if (notifyOnTouchDown && Input.touchCount > 0) {
			notifyComplete();
			return;	
		}
	}

	private void notifyComplete() {
		Debug.Log("NOTIFY COMPLETE");
		completionAction.Invoke();
		if (destroyOnComplete) {
			Destroy(this);
		}
	}
}
