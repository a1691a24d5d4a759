/*
 * Holds one fighter's stats and their labels, filled from the character, an inventory proxy item
 * or an enemy record. offense and defense are the numbers of dice rolled to attack and to defend.
 * The combat controller lowers vitality as hits land and calls updateDisplay to show it.
 */
using UnityEngine;
using System.Collections;

public class GACombatant : MonoBehaviour {

	public UILabel vitValueLabel;
	public UILabel fitValueLabel;
	public UILabel offValueLabel;
	public UILabel defValueLabel;
	public BBUILabelContent nameLabel;
	
	public GameObject scratchout;
	
	public int vitality;
	public int fitness;
	public int offense;
	public int defense;
	public string combatantName;

	public string proxyID;

	/// <summary>
	/// Leaves an empty slot: children hidden and vitality 0, which the controller reads as absent
	/// or defeated.
	/// </summary>
	public void reset() {
		
		scratchout.SetActive(false);
		gameObject.setChildrenActive(false);
		
		offense = 1;
		defense = 1;
		fitness = 1;
		vitality = 0;

		proxyID = string.Empty;

		combatantName = string.Empty;
	}
	
	/// <summary>
	/// The scratchout is only switched on here; the three loaders switch it off.
	/// </summary>
	public void updateDisplay() {
		vitValueLabel.text = string.Empty + vitality;
		offValueLabel.text = string.Empty + offense;
		defValueLabel.text = string.Empty + defense;
		// fitValueLabel may be unset, so it is checked before use.
		if (fitValueLabel != null) {
			fitValueLabel.text = string.Empty + fitness;
		}
		if (vitality < 1) {
			scratchout.SetActive(true);
		}
		
	}

	public void setProxy(BBInventoryItem proxyItem) {
		gameObject.setChildrenActive(true);
		
		scratchout.SetActive(false);
		
		offense = 1;
		defense = 1;

		vitality = proxyItem.quantity;
		offense = proxyItem.attackValue;
		defense = proxyItem.defendValue;

		combatantName = proxyItem.name;
		proxyID = proxyItem.gameID;
		
		nameLabel.setLabelContent(combatantName);
		
		
		updateDisplay();		


	}
	
	/// <summary>
	/// Reads lifeValue, defendValue, attackValue and name from the record; the 1s set first are
	/// then overwritten.
	/// </summary>
	public void setEnemyRecord ( System.Collections.Hashtable enemyRecord) {
		gameObject.setChildrenActive(true);

		scratchout.SetActive(false);
		
		offense = 1;
		defense = 1;
		vitality = BBSystemHelper.intFromHashObject(enemyRecord["lifeValue"]);
		
		defense = BBSystemHelper.intFromHashObject(enemyRecord["defendValue"]);
		
		
		offense = BBSystemHelper.intFromHashObject(enemyRecord["attackValue"]);
		
		combatantName = enemyRecord["name"] as string;
		
		
		nameLabel.setLabelContent( enemyRecord["name"] as string);
		
		
		updateDisplay();
		
	}
	
	/// <summary>
	/// Attack and defense come from inventory items keyed by the configured gameIDs and stay 1 if
	/// an item is missing. Vitality and fitness come from the best lifeStat and talentStat items.
	/// </summary>
	public void setCharacter(BBCharacter aCharacter) {
		gameObject.setChildrenActive(true);
		
		scratchout.SetActive(false);
		
		defense = 1;
		offense = 1;
		
		string attackKey = BBConfigManager.instance.stringForKey ("attack gameID");
		string defendKey = BBConfigManager.instance.stringForKey ("defend gameID");
		BBInventoryItem attackItem  = aCharacter.inventoryItem(attackKey);
		BBInventoryItem defendItem = aCharacter.inventoryItem(defendKey);
		if (attackItem != null) {
			offense = attackItem.quantity;
		}
		if (defendItem != null) {
			defense = defendItem.quantity;
		}
		
		BBInventoryItem vitItem = aCharacter.bestStatOfType("lifeStat");
		vitality = vitItem.quantity;

		BBInventoryItem fitItem = aCharacter.bestStatOfType("talentStat");
		fitness = fitItem.quantity;

		nameLabel.setLabelContent( aCharacter.name() );
		combatantName = aCharacter.name();
		updateDisplay();
		
	}

}
