/*
 * Roll link that adds a dice-derived amount to the item modID. rollDidCompleteWithTotal plays a
 * configured sound and records the raw roll under gameID. It raises the roll to at least
 * diceCount, adds baseValue and multiplies. The result is added to modID's quantity, and an
 * existing quantity is clamped at zero. The popup reports the absolute change and the resulting
 * quantity.
 */
using System;
using System.Collections;

using UnityEngine;

public class BBModRollLink : BBRollLink {
	
	public int baseValue;
	public string modID;
	public int multiplier = 1;
	
	int oldStatQuantity;	
	int newStatQuantity;
	
	public BBModRollLink (Hashtable aRecord) : base(aRecord) {
		
		if (record["multiplier"] != null) {
			multiplier = BBSystemHelper.intFromHashObject(record["multiplier"]);
		}
		if (record["base"] != null) {
			baseValue = BBSystemHelper.intFromHashObject(record["base"]);
	   }
		if (record["modID"] != null) {
			modID = record["modID"] as string;	
		}
		
	}
	
	public override void rollDidCompleteWithTotal (int diceResultsTotal) {
		
		string resultCue = BBConfigManager.instance.stringForKey("mod roll sound");
		if (resultCue != null) {
			GameObject FXObj = GameObject.Find("SoundFX");
			if (FXObj != null) {
				FXObj.SendMessage("playSoundWithKey", "mod roll sound", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		pickupLinkItem(diceResultsTotal);
		
		// Example: 2 dice totalling 7, base 1, multiplier -1 gives (7+1)*-1 = -8, so an existing
		// modID of 10 becomes 2 and totalRoll shows 8.
		if (diceResultsTotal < diceCount) {
			diceResultsTotal = diceCount;
		}
		diceResultsTotal += baseValue;
		diceResultsTotal *= multiplier;

		totalRoll = Mathf.Abs(diceResultsTotal);
			
		var item = BBGameController.instance.character.inventoryItem(modID);
		if (item == null) {
			BBGameController.instance.character.pickupItemWithID(modID, diceResultsTotal, 0);	
		} else {
			oldStatQuantity = item.quantity;
			newStatQuantity = oldStatQuantity + diceResultsTotal;
			if (newStatQuantity < 0) {
					newStatQuantity = 0;
			}		
			item.resetQuantity(newStatQuantity);
		}
	}
	
	public override string simpleRollPopupContent () {
	
		string content = BBConfigManager.instance.stringForKey("roll final");
		content = content.Replace("<insert>", "" + totalRoll);
		
		BBInventoryItem item = BBGameController.instance.character.inventoryItem(modID);
		// This reads the quantity after rollDidCompleteWithTotal changed it, so <quantity> shows
		// the new value.
		int oldValue = item.quantity;
		content = content.Replace("<quantity>","" + oldValue);
	
		return content;
	}
		
	public override string simpleRollPopupOkButton () {
		return BBConfigManager.instance.stringForKey("roll finish");
	}
}
