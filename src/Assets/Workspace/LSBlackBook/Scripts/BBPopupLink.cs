/*
 * Base for links resolved through a popup panel. It reads gameID, treats the link as inactive once
 * gameID is carried, and offers doPopup and performPopupButtonAction hooks. finishPopup notifies
 * popupDelegate, and itemWithID builds an inventory item from the book record for an ID.
 */
using System.Collections;

using UnityEngine;

public class BBPopupLink : BBStoryLink {

	public GameObject popupDelegate;
	public string gameID;
	
	public BBPopupLink (Hashtable aRecord) : base(aRecord) {
		
		if (record["gameID"] != null) {
			gameID = record["gameID"] as string;	
		}
	}
	
	public virtual void doPopup () {}
	public virtual void performPopupButtonAction (int actionIndex) {}
		
	public override bool isActiveFor (BBCharacter character) {
		
		Debug.Log("is active for " + gameID);
		if (character.carryingItem(gameID)) {
			return false;
		}
		
		return true;
	}
	
	public void finishPopup () {
		// popupDelegate is dereferenced directly, so it must be assigned before any popup
		// finishes.
		popupDelegate.SendMessage("popupRollDidComplete", SendMessageOptions.DontRequireReceiver);
    }
	
	protected BBInventoryItem itemWithID (string gameID, int quantity) {
		
		Hashtable obj = BBGameController.instance.book.gameObjectWithID(gameID);	
		if (obj == null) {
			Debug.Log("CANNOT FIND GAME ID: " + gameID + ", creating AdHoc Item");
			// Returns null when the book has no record for the ID.
			return null;	
		}
		
		string type = obj["type"] as string;
		string name = obj["name"] as string;
			
		BBInventoryItem item = new BBInventoryItem(gameID, type, name, quantity, 0);
		
		return item;
	}
}
