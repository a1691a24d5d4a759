/*
 * Slides and tilts the combat sheet into and out of view. showCombatSheet and hideCombatSheet are
 * reached by SendMessage, as from the combat controller. Hiding shrinks the sheet after the slide,
 * and showing restores its scale.
 */
using UnityEngine;

public class GACombatSheetSlider : MonoBehaviour {

	public Vector3 showPosition; //set for centered on portrait sheet
	private Vector3 parkingPosition; 

	public GameObject controllerDelegate;
	public float slideInTime = 0.35f;
	public float slideOutTime = 0.2f;
	public float skewAngle = 3f;
	public float oneVsOneVerticalOffset = 65f;
	// Use this for initialization
	void Start () {
		if (controllerDelegate ==  null) {
			controllerDelegate = this.gameObject;
		}
		// The start position is where hideCombatSheet parks the sheet.
		parkingPosition =  transform.localPosition;

	}

	
	void showCombatSheet (bool oneVsOne) {

		transform.localScale = Vector3.one;
		Vector3 skewer = transform.localEulerAngles;
		skewer.z = skewAngle;
		controllerDelegate.SendMessage("updateDisplay", SendMessageOptions.DontRequireReceiver);

		this.BroadcastMessage ("MarkAsChanged", SendMessageOptions.DontRequireReceiver);


		// For one-vs-one the target's y is raised by oneVsOneVerticalOffset, 65 by default.
		if (oneVsOne) {
			Vector3 oneVsOnePosition = showPosition;
			oneVsOnePosition.y += oneVsOneVerticalOffset;
			transform.localPositionTo (slideInTime, oneVsOnePosition);
		} else {
			transform.localPositionTo (slideInTime, showPosition);
		}

		transform.localEularAnglesTo (slideInTime, skewer);
	}

	void hideCombatSheet () {
		Vector3 skewer = transform.localEulerAngles;
		skewer.z = 0;

		transform.localPositionTo (slideOutTime, parkingPosition);
		transform.localEularAnglesTo (slideOutTime, skewer);
		this.Invoke ("smash", slideOutTime);
	}

	/// <summary>
	/// Scales the sheet to 0.001 once the slide out ends; showCombatSheet sets it back to one.
	/// MarkAsChanged lets child widgets refresh.
	/// </summary>
	void smash () {
		transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		this.BroadcastMessage ("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
	}
}
