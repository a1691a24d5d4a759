/*
 * Roll link that sets a stat from a roll. The total is raised to at least diceCount and baseValue
 * is added, then statID is given that amount. gameID is given with quantity one. The popup fills
 * in roll, base, total and the stat's book name.
 */
using System;
using System.Collections;

using UnityEngine;

public class BBStatRollLink : BBRollLink {
	
	public int baseValue;
	public string statID;
	int newStatQuantity;
	
	public BBStatRollLink (Hashtable aRecord) : base(aRecord) {
		
		if (record["base"] != null) {
			if (record["base"].GetType() == typeof(double)) {
				double aDub = (double)record["base"];
				baseValue = (int)aDub;
			} else {
				baseValue = int.Parse(record["base"] as string);
			}
	   }
		if (record["statID"] != null) {
			statID = record["statID"] as string;	
		}
	}
	
	public override BBLinkType activeLinkType () {
		return BBLinkType.STAT;
	}
	
	public override void rollDidCompleteWithTotal (int diceResultsTotal) {
		
		pickupLinkItem(1);
		// Example: 2 dice rolling 9 with base 3 give totalRoll 9 and a stat amount of 12.
		if (diceResultsTotal < diceCount) {
			diceResultsTotal = diceCount;
		}
		totalRoll = diceResultsTotal;
		diceResultsTotal += baseValue;
		newStatQuantity = diceResultsTotal;
		BBGameController.instance.character.pickupItemWithID(statID, newStatQuantity, 0);
	}
	
	public override string simpleRollPopupContent () {
		
		string content = BBConfigManager.instance.stringForKey("stat roll final");
		content = content.Replace("<insert>", "" + totalRoll);
		content = content.Replace("<base>", "" + baseValue);
		content = content.Replace("<total>", "" + newStatQuantity);
		
		Hashtable obj = BBGameController.instance.book.gameObjectWithID(statID);	
		// Without a book record, the <name> placeholder is left in the text.
		if (obj == null) {
			Debug.Log("CANNOT FIND GAME ID: " + statID + ", this could be bad");
			return content; 
		}
		
		string statName = obj["name"] as string;
		content = content.Replace("<name>", statName);
		
		return content;
	}
}
