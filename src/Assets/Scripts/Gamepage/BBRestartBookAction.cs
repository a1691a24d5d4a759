/*
 * Asks for confirmation through the shared popup before restarting, with the text and both button
 * labels read from config keys. Button 0 sends doRestart to this object, which loads the BookCover
 * scene in the background, and button 1 sends nop.
 */
using UnityEngine;

public class BBRestartBookAction : MonoBehaviour
{

	void doTouchUp()
	{
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("restart popup"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("restart yes"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "doRestart", this.gameObject);
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1, BBConfigManager.instance.stringForKey("restart no"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, "nop", this.gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}

	public void doRestart()
	{
		BBSceneLoadController loader = FindObjectOfType(typeof(BBSceneLoadController)) as BBSceneLoadController;
		if(loader == null) { print("CANNOT FIND SCENE LOADER!!"); return; }
		loader.loadLevelInBackground("BookCover");
	}
}
