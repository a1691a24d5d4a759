/*
 * Dispatches named script commands to hard-coded handlers that change the current character's
 * inventory, reading item lists and messages from the config manager. The command name is the text
 * before the first underscore; names it does not recognise are ignored.
 */
using UnityEngine;
using System.Collections;
using System;

public class BBGameEngineCommand : MonoBehaviour 
{
	public static void handleCommand(string raw)
	{
		// Splits on the '_' character, so "HoHSkillLuckSwap_extra" dispatches to HoHSkillLuckSwap;
		// the remaining pieces are not used.
		string[] pieces = raw.Split("_"[0]);
		
		if(pieces[0] == "forestSection370RandomDrop") {
			forestSection370RandomDrop();
			return;
		}
		if(pieces[0] == "forestSection360TypeCount") {
			forestSection360TypeCount();
			return;
		}
		if(pieces[0] == "HoHSkillLuckSwap") {
			HoHSkillLuckSwap();
			return;
		}
	}

	public static void forestSection360TypeCount()
	{
		// The config value is a comma-separated list of item types, and every piece is added to
		// the filter as it stands.
		string csv = BBConfigManager.instance.stringForKey("forestSection360TypeCount types");
		string[] pieces = csv.Split(","[0]);
		
		System.Collections.Generic.List<string> withTypes = new System.Collections.Generic.List<string>();
		foreach(string piece in pieces ) {
			withTypes.Add(piece);
		}
		
		System.Collections.Generic.List<BBInventoryItem> items = BBGameController.instance.character.allItemsWithTypes(withTypes);
		int count = items.Count;
		Debug.Log("forestSection360TypeCount: " + count);
		// The number of matching items goes to the inventory as the quantity argument for the
		// "TypeCountFilter" item.
		BBGameController.instance.character.pickupItemWithID("TypeCountFilter", count);
	}
	
	/// <summary>
	/// Picks one of the configured game IDs the character actually holds, drops one unit of it and
	/// shows a one-button popup naming it; when none is held, nothing happens.
	/// </summary>
	public static void forestSection370RandomDrop()
	{
		string csv = BBConfigManager.instance.stringForKey("forestSection370RandomDrop gameIDs");
		string[] pieces = csv.Split(","[0]);
		
		ArrayList discardable = new ArrayList();
		foreach(string piece in pieces) {
			if(BBGameController.instance.character.inventoryItemQuantity(piece) > 0) {
				discardable.Add(piece);						
			}
		}
		if(discardable.Count == 0) {
			return;
		}
		
		// Unity's integer Random.Range excludes its upper bound, so every held ID is equally
		// likely.
		int randIndex = UnityEngine.Random.Range(0, discardable.Count);
		// The item is looked up before the drop, so the description used in the message comes from
		// the item as it was before one unit was removed.
		BBInventoryItem discardedItem = BBGameController.instance.character.inventoryItem(discardable[randIndex] as string);

		BBGameController.instance.character.dropItemWithID(discardable[randIndex] as string, 1);
		
		if(discardedItem == null) {
			return;	
		}

		string messageTemplate = BBConfigManager.instance.stringForKey("forestSection370RandomDrop notice");
		// The "<insert>" placeholder in the configured notice is replaced by the item's inventory
		// description.
		string filledMessage = messageTemplate.Replace("<insert>", discardedItem.inventoryDescription());
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(filledMessage);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("forestSection370RandomDrop ok"));
		// The button's action is empty, so the button only closes the popup.
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, delegate () {});
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	/// <summary>
	/// Exchanges the pre-bonus values of Skill and Luck and of their maximums, e.g. Skill 10 and
	/// Luck 7 become Skill 7 and Luck 10, then refreshes the derived stats.
	/// </summary>
	public static void HoHSkillLuckSwap()
	{
		BBInventoryItem luckItem = BBGameController.instance.character.inventoryItem("Luck");
		BBInventoryItem skillItem = BBGameController.instance.character.inventoryItem("Skill");
		
		int temp = skillItem.preBonusQuantity;
		skillItem.resetQuantity(luckItem.preBonusQuantity);
		luckItem.resetQuantity(temp);
		
		BBInventoryItem maxLuckItem = BBGameController.instance.character.inventoryItem("max_Luck");
		BBInventoryItem maxSkillItem = BBGameController.instance.character.inventoryItem("max_Skill");
		
		temp = maxSkillItem.preBonusQuantity;
		maxSkillItem.resetQuantity(maxLuckItem.preBonusQuantity);
		maxLuckItem.resetQuantity(temp);
		
		BBGameController.instance.character.refreshStats();
	}

}
