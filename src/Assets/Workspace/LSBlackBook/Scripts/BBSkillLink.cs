/*
 * Roll link that tests a stat. After the roll it gives gameID, then gameID+PASS when the total is
 * strictly below the stat item's quantity and gameID+FAIL otherwise. Finally it drops one from the
 * stat. The popup text and button are chosen by the pass result.
 */
using System;
using System.Collections;

using UnityEngine;

public class BBSkillLink : BBRollLink {
	
	public bool didPass;
	public string statID = "fitness";
	public int diceResultsTotal;
	
	public BBSkillLink (Hashtable aRecord) : base(aRecord) {
		
		if (record["statID"] != null) {
			statID = record["statID"] as string;
		}
	}
	
	public override BBLinkType activeLinkType () {
		return BBLinkType.ROLL;
	}
	
	public override void rollDidCompleteWithTotal (int resultsTotal) {
		
		diceResultsTotal = resultsTotal;
		pickupLinkItem(1);
		
		didPass = false;
		BBInventoryItem statItem = BBGameController.instance.character.inventoryItem(statID);
		// Strictly below: with fitness 8, a roll of 7 passes and a roll of 8 fails.
		if (diceResultsTotal < statItem.quantity) {
		       			
			string passID = gameID + "PASS";
			didPass = true;
			BBInventoryItem passItem = new BBInventoryItem(passID, "roll", passID, 1, 0);
			BBGameController.instance.character.pickupItem(passItem);
			
		} else {
			string failID = gameID + "FAIL";
			BBInventoryItem failItem = new BBInventoryItem(failID, "roll", failID, 1, 0);
			BBGameController.instance.character.pickupItem(failItem);
		}
		
		// The stat drops by one on every roll, pass or fail, and the popup then shows this reduced
		// value.
		BBGameController.instance.character.dropItemWithID(statID, 1);		
	}
	
	public override string simpleRollPopupContent () {
		
		BBInventoryItem statItem = BBGameController.instance.character.inventoryItem(statID);
		
		string key = "skill roll pass";
		if (!didPass) {
			key = "skill roll fail";
		}
		
		string statStr = "" + statItem.quantity;
		string rollStr = "" + diceResultsTotal;
		
		return BBConfigManager.instance.stringForKey(key).Replace("<statValue>", statStr ).Replace("<rollValue>", rollStr);
	}
	
	public override string simpleRollPopupOkButton () {
		if (didPass) {
			return BBConfigManager.instance.stringForKey("skill roll pass ok");
		}
		return BBConfigManager.instance.stringForKey("skill roll fail ok");
	}
}
