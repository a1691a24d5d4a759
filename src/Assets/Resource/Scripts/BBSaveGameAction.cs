/*
 * Requests an autosave on each touch.
 */
using UnityEngine;

public class BBSaveGameAction : MonoBehaviour {

	void doTouchUp()
	{
		BBGameController.instance.autoSave();
	}
	
}
