/*
 * Closes the settings window by notification and, 1.1 seconds later, posts a separate notification
 * to reset the drag position.
 */
using UnityEngine;

public class BBCloseSettingsWindowAction : MonoBehaviour {

	void OnClick()
	{
		BBNotificationServer.instance.postNotification("BBCloseSettingsNotification");
		Invoke("notifyDragReset", 1.1f);
	}
	
	public void notifyDragReset()
	{
		BBNotificationServer.instance.postNotification("BBResetDragPositionNotification");	
	}
}
