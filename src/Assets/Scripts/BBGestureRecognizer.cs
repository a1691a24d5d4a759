/*
 * Base class for gesture recognizers. It holds a target object and a message name, and
 * notifyTarget sends that message when a subclass decides a gesture happened.
 */
using UnityEngine;

public class BBGestureRecognizer : MonoBehaviour {
	
	public GameObject target;
	public string message = "onSwipe";
	
	void Start () {
		if(target == null)
		{
			// With no target set, the message is sent to this object itself.
			target = gameObject;	
		}
	}
	
	public void notifyTarget()
	{
		// DontRequireReceiver means a target without a matching method is skipped silently instead
		// of logging an error.
		target.SendMessage(message, SendMessageOptions.DontRequireReceiver);	
	}
	
	protected virtual void OnPress(bool isPressed)
	{
		
	}
	
	protected virtual void OnDrag(Vector2 delta)
	{
		
	}
}
