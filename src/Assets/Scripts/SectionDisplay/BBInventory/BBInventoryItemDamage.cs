/*
 * Shows the inventoryDescription of the character's best damage item, or a configured text when
 * the character has none.
 */
using UnityEngine;

public class BBInventoryItemDamage : BBInventoryItemQuantity
{

	public override void updateDisplay()
	{
		BBInventoryItem weapon = BBGameController.instance.character.bestDamage();
		if(weapon == null)
		{
			string noWeaponText = BBConfigManager.instance.stringForKey("inventory no damage");
			setLabelContent(noWeaponText);
		}
		else
		{
			setLabelContent(weapon.inventoryDescription());
		}
	}	
}
