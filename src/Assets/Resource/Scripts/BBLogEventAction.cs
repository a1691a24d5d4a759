/*
 * Logs a metric under eventKey on each touch.
 */
using UnityEngine;

public class BBLogEventAction : MonoBehaviour 
{
	
	public string param;
	public string eventKey = "button_metric";
	
	void doTouchUp()
	{
		// Only null drops the parameter; an empty string still goes to the two-argument call.
		if (param == null)
		{
			BBMetricsController.logEvent(eventKey);
		}
		else
		{
			BBMetricsController.logEvent(eventKey,param);
		}
	}
	
}
