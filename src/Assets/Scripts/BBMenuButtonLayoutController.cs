/*
 * Adjusts a menu row from config values in Start. It scales the label by unityMenuLabelFontScale.
 * It then moves the label, and the optional button and toggle switch, by their configured offsets.
 */
using UnityEngine;

public class BBMenuButtonLayoutController : BBMenuButton {
	
    public GameObject label;
    public GameObject button;
    public GameObject toggleSwitch;
	
    public void setItemFontColor(Color color){
		label.renderer.material.color = color;
	}
	
    void Start () {

		float fontScale = BBConfigManager.instance.floatForKey("unityMenuLabelFontScale");
		
		// setContentScale reaches labels that auto-size; the direct localScale set also scales
		// labels without that handler.
		label.SendMessage("setContentScale", fontScale, SendMessageOptions.DontRequireReceiver);
		label.transform.localScale = new Vector3(fontScale,fontScale,fontScale);
		
		Vector3 offset = BBConfigManager.instance.vector3ForKey("unityMenuLabelOffset");
		offsetObject(label, offset);
		
		if(button != null){
			offset = BBConfigManager.instance.vector3ForKey("unityMenuButtonOffset");
			offsetObject(button, offset);
		}
		
		if(toggleSwitch != null){
			offset = BBConfigManager.instance.vector3ForKey("unityMenuSwitchOffset");
			offsetObject(toggleSwitch, offset);
		}
		
    }
	
	/// <summary>
	/// Adds the offset in world space, then sends updateMe so any receiver on the moved object can
	/// refresh.
	/// </summary>
	void offsetObject(GameObject theObject, Vector3 offset){
		Vector3 currentPosition = theObject.transform.position;
		currentPosition += offset;
		theObject.transform.position = currentPosition;
		theObject.SendMessage("updateMe", SendMessageOptions.DontRequireReceiver);
	}
}
