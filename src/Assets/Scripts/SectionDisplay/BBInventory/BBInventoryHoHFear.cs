/*
 * Shows Fear over Fear plus Fearcountdown, so Fear 3 with Fearcountdown 7 displays "3/10".
 */
using UnityEngine;

public class BBInventoryHoHFear : BBInventoryItemQuantity 
{
	public override void updateDisplay()
	{
		int fearAmount = BBGameController.instance.character.inventoryItemQuantity("Fear");
		int amount = BBGameController.instance.character.inventoryItemQuantity("Fearcountdown") + fearAmount;
		setLabelContent(string.Empty + fearAmount + "/" + amount);
	}
}
