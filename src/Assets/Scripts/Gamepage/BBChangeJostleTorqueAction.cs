/*
 * Binds a slider to the dice thrower's jostle torque: Start seeds the slider from the object named
 * DiceThrower, and every slider change is written back to it.
 */
using UnityEngine;

public class BBChangeJostleTorqueAction : MonoBehaviour
{
	public BBDiceThrower diceThrower;

	public void Start()
	{
		GameObject diceObject = GameObject.Find("DiceThrower");
		diceThrower = diceObject.GetComponent<BBDiceThrower>();
		BBSliderWithValueLabel slider = GetComponent<BBSliderWithValueLabel>();
		slider.setInitialSliderValue(diceThrower.jostleTorque);
	}

	public void sliderValueDidChange(float sliderValue)
	{
		diceThrower.jostleTorque = sliderValue;
	}
}
