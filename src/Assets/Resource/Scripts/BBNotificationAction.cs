/*
 * Posts a notification, either right away on press-down or 0.1 seconds after a click, as
 * notifyOnDown selects.
 */
using UnityEngine;

public class BBNotificationAction : MonoBehaviour 
{
	public bool notifyOnDown;
	public string notification = "BBToggleMute";
	
	void OnClick()
	{
		if (notifyOnDown == true) return;
		Invoke("doNotify",0.1f);
	}
	
	void OnPress(bool pressed)
	{
		if (notifyOnDown == false) return;
		if (pressed == false) return;
		doNotify();
	}
	
	void doNotify()
	{
		BBNotificationServer.instance.postNotification(notification);	
	}
}
