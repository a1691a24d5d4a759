using UnityEngine;

/// <summary>
/// Button for one inventory item. setInventoryItem binds the item, shows its description, and can
/// replace the button sprites with names from config. Each press uses the item through the
/// character, refreshes the label and, once the quantity drops below 1, hides the background and
/// shows a strikethrough. Presses before an item is set do nothing.
/// </summary>
public class BBUseItemAction : MonoBehaviour {
	
	BBInventoryItem itemToUse;
	
	public UILabel valueLabel;
	public UISprite buttonBackground;
	public UISprite strikethrough;
	GameObject delegateTarget;
	
	public void setInventoryItem(BBInventoryItem newItem)
	{
		strikethrough.gameObject.SetActive(false);
		
		itemToUse = newItem;
		this.valueLabel.text = newItem.inventoryDescription();
		
		// The config key is "linkImage_" plus the item's gameID; when no such entry exists, the
		// default sprites stay.
		string linkImageBase = BBConfigManager.instance.stringForKey("linkImage_"+newItem.gameID);
		if(linkImageBase != null)
		{
			adjustSprite(linkImageBase);	
		}
	}
	
	public void adjustSprite(string linkImageBase)
	{
		// Example: a base of "potion" gives "potion_off" for the normal and hover states and
		// "potion_on" for the pressed state.
		string offName = linkImageBase + "_off";
		string onName = linkImageBase + "_on";
		UIImageButton button = GetComponent<UIImageButton>();
		button.hoverSprite = offName;
		button.normalSprite = offName;
		button.pressedSprite = onName;
		// The normal sprite is applied right away so the button updates before any hover or press.
		button.target.spriteName = button.normalSprite;
	}
	
	public void doTouchUp()
	{
		if(this.itemToUse != null)
		{
			BBGameController.instance.character.useItem(this.itemToUse);	
			
			this.valueLabel.text = itemToUse.inventoryDescription();
			
			// The item stays set after it runs out, so further presses still call useItem.
			if(itemToUse.quantity < 1)
			{
				buttonBackground.gameObject.SetActive(false);
				strikethrough.gameObject.SetActive(true);
			}
			
			BBNotificationServer.instance.postNotification("BBItemWasUsedNotification");
		}
	}
}
