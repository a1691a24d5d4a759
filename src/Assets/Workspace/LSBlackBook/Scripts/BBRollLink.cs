/*
 * Base roll link: reads the dice count and gameID, and stays active until the character carries
 * gameID. It either throws dice through a BBDiceThrower or sends random values straight to the
 * thrower's delegate. rollDidCompleteWithTotal stores the total and gives gameID with the total as
 * its quantity; subclasses override it and the popup text methods.
 */
using System;
using System.Collections;

using UnityEngine;

public class BBRollLink : BBStoryLink {
	
	public string gameID;
	public int totalRoll;
	
	public int diceCount = 2;
	
	public BBRollLink (Hashtable aRecord) : base(aRecord) {
		
		if (record["dice"] != null) {
			// The record may hold a double or a string; a double is truncated and a string is
			// parsed.
			if (record["dice"].GetType() == typeof(double)) {
				double aDub = (double)record["dice"];
				diceCount = (int)aDub;
			} else {
				diceCount = int.Parse(record["dice"] as string);
			}
		}
		
		if (record["gameID"] != null) {
			gameID = record["gameID"] as string;	
		}
	}
	
	public override BBLinkType activeLinkType () {
		return BBLinkType.ROLL;
	}
	
	public virtual bool isSimpleRoll () {
		return true;
	}
	
	/// <summary>
	/// Replaces BBStoryLink.isActiveFor, so record conditions are not checked for roll links.
	/// </summary>
	public override bool isActiveFor (BBCharacter character) {
		
		if (character.carryingItem(gameID)) {
			return false;
		}
		return true;
	}
	
	public virtual void rollWithDiceThrower (BBDiceThrower thrower) {
		
		// Caps the dice at six and writes the cap back into diceCount, which subclasses use as the
		// minimum total.
		if (diceCount > 6) {
			diceCount = 6;
		}
		thrower.throwDice(diceCount);
	}
	
	public virtual void quickRoll (BBDiceThrower thrower) {
		
		if (diceCount > 6) {
			diceCount = 6;
		}
		
		ArrayList diceValues = randomDiceValues(diceCount);
		thrower.rollDelegate.SendMessage(thrower.delegateMessage, diceValues, SendMessageOptions.DontRequireReceiver);	
	}
	
	public virtual void rollDidCompleteWithTotal (int total) {
		
		totalRoll = total;
		pickupLinkItem(total);
	}
	
	public void pickupLinkItem (int quantity) {
		
		BBInventoryItem item = new BBInventoryItem(gameID, "roll", gameID, quantity, 0);
		BBGameController.instance.character.pickupItem(item);
	}
	
	public virtual string simpleRollPopupContent () {
		
		string content = BBConfigManager.instance.stringForKey("roll final");
		content = content.Replace("<insert>", "" + totalRoll);
		
		return content;
	}
	
	public virtual string simpleRollPopupOkButton () {
		return BBConfigManager.instance.stringForKey("roll finish");
	}
	
	// handy shared methods
	
	public static ArrayList randomDiceValues (int diceCount) {

		ArrayList values = new ArrayList();
		
		for (int i = 0; i < diceCount; i++) {
			
			// Integer Range excludes its upper bound, so each die is 1 to 6.
			int diceResult = UnityEngine.Random.Range(1,7);
			values.Add(diceResult);
		}
		return values;
	}
}
