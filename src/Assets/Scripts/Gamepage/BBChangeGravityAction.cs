/*
 * Shows the vertical physics gravity in a text label as a positive magnitude, and sets it from
 * that label pointing downward.
 */
using UnityEngine;

public class BBChangeGravityAction : MonoBehaviour {

	public UILabel numberInput;

	public void Start()
	{
		BBNotificationServer.instance.registerForLateLoad(this.gameObject);
	}

	public void lateLoad()
	{
		// A gravity y of -9.81 shows as 9.81.
		numberInput.text = string.Empty + (Physics.gravity.y * -1.0f);
	}

	void doTouchUp()
	{
		float newValue;
		bool hasFloat = float.TryParse(numberInput.text, out newValue);
		if(hasFloat == false) { return; }

		// Entering 20 gives (0, -20, 0), and x and z are always set to zero.
		Physics.gravity = new Vector3(0, -newValue, 0);
	}
}
