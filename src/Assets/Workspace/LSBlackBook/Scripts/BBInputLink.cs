/*
 * Popup link that asks the player for free text. doPopup hides the page buttons and shows a
 * one-button popup with an input field. When the button fires, performPopupButtonAction stores the
 * typed text in an item under inputID, gives gameID to mark the link used, refreshes stats and
 * closes through finishPopup.
 */
using System.Collections;

using UnityEngine;

public class BBInputLink : BBPopupLink {
	
	public string inputID;
	
	public BBInputLink (Hashtable aRecord) : base(aRecord) {
		
		if (record["inputID"] != null) {
			inputID = record["inputID"] as string;	
		}
	}

	public override BBLinkType activeLinkType () {
		return BBLinkType.RIDDLE;
	}
	
	public override void doPopup () {
		
		BBNotificationServer.instance.postNotification("BBHidePageButtons");
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("input link content"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("input link ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "acceptTrade", this);
		BBUIPopupPanel.sharedPopupPanel.setInputLabel(BBConfigManager.instance.stringForKey("input link placeholder"));
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	public override void performPopupButtonAction (int actionIndex) {
	
		string inputString = BBUIPopupPanel.sharedPopupPanel.inputString();
		Debug.Log("GUESS: " + inputString);
	
		
		Debug.Log("GUESS: " + actionIndex);
		
		Debug.Log("guessRiddle " + inputID + ".");
		
		// The typed text goes into an item whose ID is inputID and whose type is "playerName", so
		// it can be looked up by that ID.
		BBInventoryItem input = new BBInventoryItem(inputID, "playerName", inputString);
		BBGameController.instance.character.pickupItem(input);
		
		// Carrying gameID makes the inherited BBPopupLink.isActiveFor return false, so the link
		// does not offer the input again.
		BBInventoryItem item = new BBInventoryItem(gameID, "roll", gameID, 1, 0);
		BBGameController.instance.character.pickupItem(item);
		BBGameController.instance.character.refreshStats();
		
		finishPopup();
	}
}
