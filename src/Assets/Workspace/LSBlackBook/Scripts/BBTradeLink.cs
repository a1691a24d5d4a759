/*
 * Popup link that exchanges one item for another. It is active while requiredQuantity of
 * requiredID is held and, when maximumAllowed is positive, fewer than maximumAllowed of
 * purchasedID. doPopup shows the purchase and its cost from book records. Accepting runs
 * applyTrade, which drops the cost and gives the purchase plus a "traded"+gameID marker. It then
 * refreshes stats, posts a trade-sound notification and closes.
 */
using System;
using System.Collections;

using UnityEngine;

public class BBTradeLink : BBPopupLink {
	
	public string requiredID;
	public int requiredQuantity;
	
	public string purchasedID;
	public int purchasedQuantity;
	
	public string tradeDescription;
	public int maximumAllowed;
	
	public BBTradeLink (Hashtable aRecord) : base(aRecord) {
		
		requiredQuantity = 1;
		purchasedQuantity = 1;
		
		if (record["requiredID"] != null) {
			requiredID = record["requiredID"] as string;
		}
		if (record["requiredQty"] != null) {
			// Quantities may be doubles or strings in the record; doubles are truncated.
			if (record["requiredQty"].GetType() == typeof(double)) {
				double aDub = (double)record["requiredQty"];
				requiredQuantity = (int)aDub;
	   			} else {
				requiredQuantity = int.Parse(record["requiredQty"] as string);
	   		}
		}
		
		if (record["purchasedID"] != null) {
			purchasedID = record["purchasedID"] as string;
	   	}
		
		if (record["purchasedQty"] != null) {
			if (record["purchasedQty"].GetType() == typeof(double)) {
				double aDub = (double)record["purchasedQty"];
				purchasedQuantity = (int)aDub;
			} else {
				purchasedQuantity = int.Parse(record["purchasedQty"] as string);
			}
		}
		
		if (record["description"] != null) {
			tradeDescription = record["description"] as string;
		}
		
		if (record["maxAllowed"] != null) {
			if (record["maxAllowed"].GetType() == typeof(double)) {
				double aDub = (double)record["maxAllowed"];
				maximumAllowed = (int)aDub;
			} else {
				maximumAllowed = int.Parse(record["maxAllowed"] as string);
			}
		} else {
			// Without maxAllowed in the record, the limit comes from config, and zero or less
			// means no limit.
			maximumAllowed = BBConfigManager.instance.intForKey("trade link max allowed default");
		}
		
	}
	
	public override BBLinkType activeLinkType () {
		return BBLinkType.TRADE;
	}
	
	/// <summary>
	/// Replaces the inherited checks, so neither carrying gameID nor record conditions affect a
	/// trade link.
	/// </summary>
	public override bool isActiveFor (BBCharacter character) {
		
		// The limit counts purchasedID currently held. Example: with maximumAllowed 2, holding 2
		// closes the trade, and using one reopens it if the cost is held.
		if (maximumAllowed > 0 && character.inventoryItemQuantity(purchasedID) >= maximumAllowed) {
			return false;
		}
		if (character.inventoryItemQuantity(requiredID) >= requiredQuantity) {
	        return true;
		}
		
	    return false;
	}
	
	public void applyTrade (BBCharacter character) {
		// Checking again stops an open popup from trading when the cost is no longer held.
		if (!isActiveFor(character)) return;
		
		character.dropItemWithID(requiredID, requiredQuantity);
		character.pickupItemWithID(purchasedID, purchasedQuantity);
		string itemKey = "traded" + gameID;
		BBInventoryItem item = new BBInventoryItem(itemKey, "roll", gameID);
		character.pickupItem(item);
	}
	
	public override void doPopup () {
		BBNotificationServer.instance.postNotification("BBHidePageButtons");
		string title = BBConfigManager.instance.stringForKey("trade title");
		string cost = BBConfigManager.instance.stringForKey("trade cost");

		// itemWithID returns null for IDs without a book record, so both IDs need records before
		// this popup can build its text.
		BBInventoryItem item1 = itemWithID(requiredID, requiredQuantity);
		BBInventoryItem item2 = itemWithID(purchasedID, purchasedQuantity);
		
		title = title.Replace("<insert>", item2.inventoryDescription());
		cost = cost.Replace("<insert>", item1.inventoryDescription());
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(title + "\n" + cost + "\n" + tradeDescription);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("trade accept"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "acceptTrade", this);
        BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1, BBConfigManager.instance.stringForKey("trade cancel"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, "cancelTrade", this);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	public override void performPopupButtonAction(int actionIndex) {
		if (actionIndex == 0) {
			acceptTrade();
		} else {
			cancelTrade();
		}
	}
	
	void acceptTrade () {
		applyTrade(BBGameController.instance.character);
		BBGameController.instance.character.refreshStats();
		BBNotificationServer.instance.postNotification("BBPlayTradeSound");
		finishPopup();
	}
	
	void cancelTrade () {
	}

}
