/*
 * Shows the named item's name followed by a delimiter, such as "Gold:", instead of its quantity.
 */
using UnityEngine;

public class BBInventoryDisplayName : BBInventoryItemQuantity
{
	public string delimiter = ":";

	public override void updateDisplay()
	{
		BBInventoryItem item = BBGameController.instance.character.inventoryItem(itemID);
		setLabelContent(item.name + delimiter);
	}	
}
