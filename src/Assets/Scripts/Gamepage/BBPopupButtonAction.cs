using UnityEngine;

/// <summary>
/// Forwards this button's tag to the delegate object by sending the configured message, which
/// defaults to buttonPressed; nothing is sent when there is no delegate.
/// </summary>
public class BBPopupButtonAction : MonoBehaviour 
{
	public GameObject popupDelegate; // delegate
	public int buttonTag;
	public string pressedMessage = "buttonPressed";
	
	void doTouchUp()
	{
		if(popupDelegate == null) { return; }
		popupDelegate.SendMessage(pressedMessage, buttonTag, SendMessageOptions.DontRequireReceiver);
	}
}
