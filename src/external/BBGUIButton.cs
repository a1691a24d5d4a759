/*
 * An immediate-mode button at placementRect that sends its message, by default "buttonDidPress",
 * to a target object when pressed.
 */
using UnityEngine;

public class BBGUIButton : BBGUIWidget {
	
	public GameObject target;
	public string buttonLabel = "Add Link";
	public string message = "buttonDidPress";
	
	/// <summary>
	/// With no target assigned, the message goes to this button's own GameObject.
	/// </summary>
	void Start() {
	if (target == null) target = gameObject;
	}
	
	void OnGUI () {	
		if(GUI.Button(placementRect(),buttonLabel)) {
			if(target != null) target.SendMessage(message,SendMessageOptions.DontRequireReceiver);
		}
	}
}
