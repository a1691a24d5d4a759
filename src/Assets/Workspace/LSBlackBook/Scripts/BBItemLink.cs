/*
 * Popup link that offers the player an item. isActiveFor allows the offer while the per-link
 * counter "traded"+gameID is below pickupsAllowed. When maximumTradesPerSection is positive, the
 * book-wide "tradeWasMade" counter must also be below that limit. Accepting calls applyTrade,
 * which gives quantity of gameID and picks up both counter items, then refreshes stats and closes;
 * cancelling only closes.
 */
using System;
using System.Collections;

using UnityEngine;

public class BBItemLink : BBPopupLink {
	
	
	public int quantity;
	public string tradeDescription;
	/// <summary>
	/// Defaults to one acceptance; it is compared with the held quantity of the "traded"+gameID
	/// item.
	/// </summary>
	public int pickupsAllowed = 1;
	
	public BBItemLink (Hashtable aRecord) : base(aRecord) {
	
		quantity = 1;
		
		if (record["qty"] != null) {
			quantity = BBSystemHelper.intFromHashObject(record["qty"]);
		}
		if (record["description"] != null) {
			tradeDescription = record["description"] as string;
		}
		if (record["pickupsAllowed"] != null) {
			pickupsAllowed = BBSystemHelper.intFromHashObject(record["pickupsAllowed"]);
	   }
	}
	
	public override BBLinkType activeLinkType () {
		return BBLinkType.ITEM;
	}
	
	/// <summary>
	/// Replaces the inherited checks entirely, so neither carrying gameID nor record conditions
	/// block this link; only the two counters do.
	/// </summary>
	public override bool isActiveFor (BBCharacter character) {
		
		string itemThisSectionKey = "traded" + gameID;
		if (character.inventoryItemQuantity(itemThisSectionKey) >= pickupsAllowed){
			return false;
		}
		
		int check = BBConfigManager.instance.intForKey("maximumTradesPerSection");
		// A configured value of zero or less turns off the book-wide limit.
		if (check > 0) {
			int totalTradesInBook = character.inventoryItemQuantity("tradeWasMade");
			if (totalTradesInBook >= check) {
				return false;
			}
		}
		
	    return true;
	}
	
	public void applyTrade (BBCharacter character) {
		// Checking again here stops a popup that is still open from granting past either limit.
		if (!isActiveFor(character)) return;
	
		character.pickupItemWithID(gameID, quantity);
		
		string itemThisSectionKey = "traded" + gameID;
		BBInventoryItem itemThisSection = new BBInventoryItem(itemThisSectionKey, "trade", itemThisSectionKey);
		character.pickupItem(itemThisSection);
		
		BBInventoryItem itemLifeTime = new BBInventoryItem("tradeWasMade", "trade", "tradeWasMade");
		character.pickupItem(itemLifeTime);
	}
	
	public override void doPopup () {
		
		
		BBNotificationServer.instance.postNotification("BBHidePageButtons");
		string desc = BBConfigManager.instance.stringForKey("item description");
		desc = desc.Replace("<insert>", tradeDescription);
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(desc);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("item accept"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "acceptTrade", this);
        BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1, BBConfigManager.instance.stringForKey("item cancel"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, "cancelTrade", this);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	/// <summary>
	/// Button 0 accepts; any other index cancels.
	/// </summary>
	public override void performPopupButtonAction (int actionIndex) {
		if (actionIndex == 0) {
			acceptTrade();
		} else {
			cancelTrade();
		}
	}
	
	void acceptTrade () {
		applyTrade(BBGameController.instance.character);
		BBGameController.instance.character.refreshStats();
		finishPopup();
	}
	
	void cancelTrade () {
		finishPopup();
	}

}
