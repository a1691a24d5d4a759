/*
 * Connects a UISlider to a value between min and max and shows that value in a label. Changes are
 * sent on as "sliderValueDidChange" with the mapped value. A hot flag keeps slider changes from
 * being handled until setInitialSliderValue has run.
 */
using UnityEngine;

public class BBSliderWithValueLabel : MonoBehaviour {
	public float sliderValue;
	public UILabel valueLabel;
	public UISlider slider;
	public float min = 1.0f;
	public float max = 50.0f;
	
	public bool hot;
	
	void Start () {
		slider = GetComponent<UISlider>();
	}
	
	public void setInitialSliderValue(float rawValue)
	{ 
		// Maps the raw value into the slider's 0 to 1 range: with min 1 and max 50, a raw value of
		// 25.5 gives 24.5 / 49 = 0.5. If max equals min, the range is zero and the division gives
		// infinity or NaN.
		float range = max - min;
		float valueFromMin = rawValue - min;
		float normalizedNumber =  valueFromMin / range;
		slider.sliderValue = normalizedNumber;
		slider.ForceUpdate();
		// On the first call hot is still false, so this direct call returns without updating the
		// label; hot is only set true here.
		OnSliderChange(normalizedNumber);
		hot = true;
		slider.ForceUpdate();
	}
	
	void OnSliderChange(float rawValue)
	{
		if(!hot)
		{
			return;	
		}
		float range = max - min;
		// The inverse of the mapping above: 0.5 becomes 1 + 49 × 0.5 = 25.5.
		range *= rawValue;
		
		sliderValue = min + range;
		valueLabel.text = string.Empty + sliderValue;
		
		gameObject.SendMessage("sliderValueDidChange", sliderValue, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void sliderValueDidChange()
	{
		
	}
}
