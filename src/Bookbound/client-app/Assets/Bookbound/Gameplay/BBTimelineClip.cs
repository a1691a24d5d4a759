/*
 * Shows objectsToActivate while the clip time lies in [triggerTime, triggerTime + duration). It
 * hides them for negative times or on finishClip. Once hasTriggered is set, later calls change
 * nothing.
 */
using UnityEngine;

public class BBTimelineClip : BBTimelineEvent {
	public	GameObject[]	objectsToActivate;
	
	void Start() {
		if (transform.localPosition.x > 0) {
			foreach(GameObject obj in objectsToActivate) {
				obj.SetActive(false);
			}
		}
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.blue;
		Vector3 newPos = transform.position;
		float dur = duration;
		
		newPos.x += dur / 2.0f;
		Gizmos.DrawWireCube(newPos, new Vector3(dur, 1, 1));
	}
	
	public override void setClipTime(float time) {	
		base.setClipTime(time);
		
		if (hasTriggered) {
			return;
		}
		
		// Latches on the call that passes the end but still runs the checks below. E.g.
		// triggerTime 2, duration 3 and time 5.5 give useTime 3.5, so nothing starts and nothing
		// is hidden.
		if (time > (triggerTime + duration)) {
			hasTriggered = true;
		}
		
		if (time < 0) {
			endClip();
		}
		
		
		float useTime = (time - triggerTime);
		
		if (useTime < duration && useTime >= 0) {
			startClip();
		}
	}

	public override void finishClip() {
		if (hasTriggered) {
			return;
		}		
		hasTriggered = true;
		base.finishClip();
		endClip();
	}

	public virtual void startClip() {
		foreach(GameObject obj in objectsToActivate) {
			obj.SetActive(true);
		}
	}
	
	public virtual void endClip() {
		foreach(GameObject obj in objectsToActivate) {
			obj.SetActive(false);
		}
	}
}
