/*
 * Offers to heal the character. The first popup shows the current life value and asks for
 * confirmation. On yes, and after a short delay, the configured heal amount is added and a second
 * popup shows the new value. Both popups fill the "<insert>" placeholder in their config strings
 * with the life quantity.
 */
using UnityEngine;
using System;

public class BBHealMeButtonAction : MonoBehaviour {
	void doTouchUp()
	{
		// Takes the first inventory item of type "lifeStat"; if the character has none, lifeStat
		// is null and reading its quantity throws.
		BBInventoryItem lifeStat = BBGameController.instance.character.firstItemOfType("lifeStat");
		string queryContent = BBConfigManager.instance.stringForKey("heal popup").Replace("<insert>", string.Empty+lifeStat.quantity);

		BBUIPopupPanel.sharedPopupPanel.setPopupContents(queryContent);
	 	BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("heal yes"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "doHeal", gameObject);
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1, BBConfigManager.instance.stringForKey("heal no"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, "nop", gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	/// <summary>
	/// Nothing changes when yes is pressed; the heal happens in showLastPopup, 0.65 seconds later.
	/// </summary>
	void doHeal()
	{
		Invoke("showLastPopup", 0.65f);
	}
	
	public void showLastPopup()
	{
		BBInventoryItem lifeStat = BBGameController.instance.character.firstItemOfType("lifeStat");
		int healAmount = BBConfigManager.instance.intForKey("heal amount");
		// Example: quantity 7 with a heal amount of 5 resets the quantity to 12, and the popup
		// then reads 12. No upper limit is applied here.
		lifeStat.resetQuantity(lifeStat.quantity + healAmount);
		
		string postHealContent = BBConfigManager.instance.stringForKey("heal completed").Replace("<insert>", string.Empty+lifeStat.quantity);
		
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(postHealContent);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("heal ok"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "nop", gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
}
