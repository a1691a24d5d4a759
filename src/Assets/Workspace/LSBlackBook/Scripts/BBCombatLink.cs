/*
 * Reads combat settings from a link record (zombie count, enemy and proxy lists, round count) on
 * top of the roll-link fields, and reports itself as a non-simple COMBAT link. After a fight,
 * pickupLinkItem gives the character two items: one keyed by gameID and one keyed by gameID
 * followed by WIN or LOSE.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class BBCombatLink : BBRollLink {
	
	public int zombieCount;
	public int roundCount;
	public ArrayList enemies = new ArrayList();
	public ArrayList proxies = new ArrayList();
	
	public BBCombatLink (Hashtable aRecord) : base(aRecord) {
		
		if (aRecord["zombieCount"] != null) {
			zombieCount = BBSystemHelper.intFromHashObject(aRecord["zombieCount"]);
		}
		if (aRecord["enemyID"] != null) {
			enemies.AddRange(aRecord["enemyID"] as ArrayList);
		}
		if (aRecord["proxies"] != null) {
			proxies.AddRange(aRecord["proxies"] as ArrayList);
		}
		if (aRecord["rounds"] != null) {
			roundCount = BBSystemHelper.intFromHashObject(aRecord["rounds"]);
		}
	}
	
	public override bool isSimpleRoll () {
		return false;
	}
	
	public override BBLinkType activeLinkType () {
		return BBLinkType.COMBAT;
	}
	
	public void pickupLinkItem(bool didWin) {
		if (didWin) {
			pickupLinkItem("WIN");
		} else {
			pickupLinkItem("LOSE");
		}
	}
	
	public void pickupLinkItem (string suffix) {
			
		BBInventoryItem item = new BBInventoryItem(gameID, "roll", gameID, 1, 0);
		BBGameController.instance.character.pickupItem(item);
		
		// The suffixed item lets a required or prohibited condition branch on the outcome; for
		// example, gameID "c1" yields "c1WIN" or "c1LOSE".
		BBInventoryItem rollItemSuffix = new BBInventoryItem(gameID + suffix, "roll", gameID + suffix, 1, 0);
		BBGameController.instance.character.pickupItem(rollItemSuffix);
		
	}
}
