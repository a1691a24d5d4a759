/*
 * Shows itemID's quantity over maxGameID's quantity, so values 7 and 12 display "7/12".
 */
using UnityEngine;

public class BBInventoryStatWithMax : BBInventoryItemQuantity 
{
	public string maxGameID;

	public override void updateDisplay()
	{
		int value = BBGameController.instance.character.inventoryItemQuantity(itemID);
		int maxValue = BBGameController.instance.character.inventoryItemQuantity(maxGameID);
		setLabelContent(string.Empty + value + "/" + maxValue);
	}	
}
