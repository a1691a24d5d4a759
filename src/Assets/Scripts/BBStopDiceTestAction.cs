/*
 * Ends a dice test. It stops the thrower's test loop, resets the dice, and destroys the test UI's
 * parent object after a quarter-second delay.
 */
using UnityEngine;

public class BBStopDiceTestAction : MonoBehaviour {
	public BBDiceThrower diceThrower;
	public GameObject parentHolder;
	
	float delay = 0.25f;
	void OnClick()
	{
		GameObject thrower = GameObject.Find("DiceThrower");
		// The inspector value is replaced with the object named DiceThrower on every click.
		diceThrower = thrower.GetComponent<BBDiceThrower>();
		diceThrower.continueDiceTesting = false;
		diceThrower.reset();
		
		Invoke("demolish", delay);
	}
	
	void demolish()
	{
		Destroy(parentHolder);
	}
}
