/*
 * Shows a stat plus the best weapon's baseValue over the unadjusted max: stat 8, baseValue 2 and
 * max 11 give "10/11".
 */
using UnityEngine;

public class BBInventoryFFSkill : BBInventoryStatWithMax 
{

	public override void updateDisplay()
	{
		BBInventoryItem bestWeapon = BBGameController.instance.character.bestDamage();
		int value = BBGameController.instance.character.inventoryItemQuantity(itemID);
		if(bestWeapon != null)
			value += bestWeapon.baseValue;		
		int maxValue = BBGameController.instance.character.inventoryItemQuantity(maxGameID);
		setLabelContent(string.Empty + value + "/" + maxValue);
	}	
}
