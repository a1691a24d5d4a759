/*
 * Turns on continuous dice testing on the object named DiceThrower, then runs the test after delay
 * seconds, or at once when delay is zero or negative.
 */
using UnityEngine;

public class BBRunDiceTestAction : MonoBehaviour
{
	public BBDiceThrower diceThrower;
	public float delay = 1.0f; 

	void OnClick()
	{
		GameObject diceObject = GameObject.Find("DiceThrower");
		diceThrower = diceObject.GetComponent<BBDiceThrower>();
		diceThrower.continueDiceTesting = true;
		
		if(delay > 0)
		{
			Invoke("delayedRun", delay);
		}
		else
		{
			diceThrower.runDiceTest();
		}
	}

	public void delayedRun()
	{
		diceThrower.runDiceTest();
	}
}
