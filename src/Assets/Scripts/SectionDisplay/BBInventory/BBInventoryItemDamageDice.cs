/*
 * Shows a weapon's damage as dice plus a signed base. When the override flag is set, it uses a
 * configured weapon instead of the best one.
 */
using UnityEngine;

public class BBInventoryItemDamageDice : BBInventoryItemQuantity
{
	public override void updateDisplay()
	{
		BBInventoryItem weapon = BBGameController.instance.character.bestDamage();
		
		if(BBConfigManager.instance.boolForKey("zombatDoOverrideWeapon"))
		{
			string overrideGameID = BBConfigManager.instance.stringForKey("zombatWeaponGameID");
			weapon = BBGameController.instance.character.inventoryItem(overrideGameID);
		}

		if(weapon == null)
			return;
		
		// diceValue 2 with baseValue 3 gives "2D6+3", with -1 gives "2D6-1", and with 0 gives
		// "2D6".
		if(weapon.baseValue > 0)
		{
			setLabelContent(string.Empty + weapon.diceValue + "D6+" + weapon.baseValue);
		}
		else if(weapon.baseValue < 0)
		{
			setLabelContent(string.Empty + weapon.diceValue + "D6" + weapon.baseValue);
		}
		else
		{
			setLabelContent(string.Empty + weapon.diceValue + "D6");
		}
	}
}
