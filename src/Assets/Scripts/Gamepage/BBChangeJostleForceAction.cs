/*
 * Binds a slider to the dice thrower's jostle force: Start finds the object named DiceThrower and
 * seeds the slider with it, and slider changes write straight back.
 */
using UnityEngine;

public class BBChangeJostleForceAction : MonoBehaviour
{
	public BBDiceThrower diceThrower;

	public void Start()
	{
		GameObject diceObject = GameObject.Find("DiceThrower");
		diceThrower = diceObject.GetComponent<BBDiceThrower>();
		BBSliderWithValueLabel slider = GetComponent<BBSliderWithValueLabel>();
		slider.setInitialSliderValue(diceThrower.jostleForce);
	}

	public void sliderValueDidChange(float sliderValue)
	{
		diceThrower.jostleForce = sliderValue;
	}
}
