/*
 * Shows the character's name instead of an item quantity.
 */
using UnityEngine;

public class BBInventoryName : BBInventoryItemQuantity
{
	public override void updateDisplay()
	{
		setLabelContent(BBGameController.instance.character.name());
	}	
}
