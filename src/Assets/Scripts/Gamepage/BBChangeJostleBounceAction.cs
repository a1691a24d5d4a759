/*
 * Binds a slider to the dice thrower's jostle bounce: Start finds the object named DiceThrower,
 * seeds the slider with its current value, and each change writes back.
 */
using UnityEngine;

public class BBChangeJostleBounceAction : MonoBehaviour 
{
	public BBDiceThrower diceThrower;

	public void Start()
	{
		GameObject diceObject = GameObject.Find("DiceThrower");
		diceThrower = diceObject.GetComponent<BBDiceThrower>();
		BBSliderWithValueLabel slider = GetComponent<BBSliderWithValueLabel>();
		slider.setInitialSliderValue(diceThrower.jostleBounce);
	}

	public void sliderValueDidChange(float sliderValue)
	{
		diceThrower.jostleBounce = sliderValue;
	}
}
