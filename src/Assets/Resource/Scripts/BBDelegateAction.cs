/*
 * On doTouchUp, sends the message named delegateAction to delegateObject. Both can be replaced by
 * message unless disallowDelegateChange locks them.
 */
using UnityEngine;

public class BBDelegateAction : MonoBehaviour 
{
	public GameObject delegateObject;
	public string delegateAction;
	
	public bool disallowDelegateChange;
	
	void setButtonDelegateObject(GameObject newDelegate)
	{
		if (disallowDelegateChange == true) return;
		delegateObject = newDelegate;
	}
	
	void setButtonDelegateAction(string newAction)
	{
		if (disallowDelegateChange == true) return;
		delegateAction = newAction;
	}
	
	void doTouchUp()
	{
		// Nothing happens until both an object and an action name are set.
		if (delegateObject == null || delegateAction == null) return;
		delegateObject.SendMessage(delegateAction,SendMessageOptions.DontRequireReceiver);
	}
	
}
