/*
 * Slides the combat sheet from its parked spot into view with a slight tilt, and slides it back
 * out. It then shrinks the sheet almost to nothing once the slide has finished. BBZombatController
 * triggers both moves with SendMessage.
 */
using UnityEngine;

public class BBZombatSheetSlider : MonoBehaviour {
	
	public float showPositionX;
	
	Vector3 showPosition = Vector3.zero;
	Vector3 parkingPosition;
	
	public BBZombatZombiesController zombiesController;
	
	public float slideInTime = 0.35f;
	public float slideOutTime = 0.2f;
	
	public float skewAngle = 3.0f;
	
	public void Start() {
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
	
	public void lateLoad() { 
		if ( zombiesController == null ) {
			zombiesController = GetComponent<BBZombatZombiesController>();
		}
		
		parkingPosition = transform.localPosition;
	}
	
	private void showCombatSheet() {
		// A pending shrink from a recent hide is cancelled, so reopening the sheet quickly does
		// not collapse it.
		CancelInvoke("smash");
		transform.localScale = Vector3.one;

		Vector3 theAngle = transform.localEulerAngles;
		theAngle.z = skewAngle;
		
		zombiesController.updateZombies();
		
		showPosition = Vector3.zero;
		showPosition.x = showPositionX;
		
		// The zombies controller's slideOffset, read after updateZombies, lowers the shown
		// position.
		showPosition.y -= zombiesController.slideOffset;
		
		Debug.Log("slide offset "+zombiesController.slideOffset);
		
		BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
		
		transform.localPositionTo(slideInTime,showPosition);
		transform.localEularAnglesTo(slideInTime,theAngle);
	}
	
	private void hideCombatSheet() {
		Vector3 theAngle = transform.localEulerAngles;
		theAngle.z = 0;
		
		transform.localPositionTo(slideOutTime,parkingPosition);
		transform.localEularAnglesTo(slideOutTime,theAngle);
		
		// The shrink waits for the slide-out tween to finish.
		Invoke("smash",slideOutTime);
	}
	
	private void smash() {
		transform.localScale = new Vector3(0.001f,0.001f,0.001f);
		BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
	}
}
