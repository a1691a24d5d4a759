/*
 * Turns on free-read mode. The first press shows an explanatory popup whose button does the
 * activation and records that the popup was seen. Later presses activate at once.
 */
using UnityEngine;
using System.Collections;

public class BBFreeChoiceButtonAction : MonoBehaviour {
	void doTouchUp()
	{
		if(PlayerPrefs.GetInt("BBHasSeenFreeChoicePopup", 0) == 1)
		{
			activateFreeChoice();	
		}
		else
		{
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("free choice popup"));
		 	BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
			BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("free choice yes"));
			BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "activateFreeChoice", gameObject);
			BBUIPopupPanel.sharedPopupPanel.showPopup();
			// The flag is saved as soon as the popup opens, so the popup never appears again even
			// if it is dismissed some other way.
			PlayerPrefs.SetInt("BBHasSeenFreeChoicePopup", 1);	
		}
	}
	
	public void activateFreeChoice()
	{
		// The mode is stored as a temporary config entry with the string "YES", not a boolean, and
		// the font-update notification prompts listeners to refresh.
		Hashtable freeTable = new Hashtable();
		freeTable["freeReadModeActive"] = "YES";
		BBConfigManager.instance.addTempConfigEntries(freeTable);
		
		BBNotificationServer.instance.postNotification("BBUpdateFont");
	}
}
