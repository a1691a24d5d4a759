/*
 * Fills a label with a newline-separated list of the character's inventory. It lists either the
 * items of the given categories, described by inventoryDescription, or, with showHiddenItems, item
 * gameIDs. An empty result either shows a configured text or hides the whole object, and a later
 * non-empty update reactivates it.
 */
using UnityEngine;
using System.Collections;

public class BBInventoryCategory : MonoBehaviour 
{
	public string[] categories;
	public bool showsWhenEmpty;
	public UILabel listLabel;	
	public bool showHiddenItems;

	void Start()
	{
		if(listLabel == null)
		{
			listLabel = labelInHierarchy(this.transform);
		}

		Invoke("updateDisplay", 0.2f);
	}

	/// <summary>
	/// Checks direct children only and returns the first UILabel found, or null.
	/// </summary>
	public UILabel labelInHierarchy(Transform parentTransform)
	{
		//labels are down a single level
		foreach(Transform aChild in parentTransform)
		{ 
			UILabel label = aChild.gameObject.GetComponent<UILabel>();
			
			if(label != null)
			{
				return label;
			}
		}

		return null;
	}

	public virtual void updateDisplay()
	{
		ArrayList inventory;

		if(showHiddenItems)
		{
			inventory = BBInventorySorter.specialItems(BBGameController.instance.character);
		}
		else
		{
			inventory = BBInventorySorter.filteredList(BBGameController.instance.character, categories);
		}
				
		if(inventory.Count == 0)
		{
			handleEmpty();
		}
		else
		{
			this.gameObject.SetActive(true);

			string listString = string.Empty;
			
			bool firstItem = true;
			foreach(BBInventoryItem item in inventory)
			{
				// Items with no quantity and no slots are skipped; an empty bag still shows
				// because it has slots.
				if(item.quantity == 0 && item.slots == 0)
					continue;

				if(firstItem == false)
				{
					listString += "\n";
				}
				
				if(firstItem == true)
				{
					firstItem = false;
				}

				if(showHiddenItems)
					listString += item.gameID;
				else
					listString += item.inventoryDescription();
			}
			
			if(listString.Length == 0)
			{
				handleEmpty();
			}
			else
			{
				setLabelContent(listString);
			}
		}
	}

	public void setLabelContent(string content)
	{
		listLabel.text = content;
		listLabel.MarkAsChanged();
	}

	public void handleEmpty()
	{
		if(showsWhenEmpty)
		{
			// The message key uses only the first category, so categories must not be empty here.
			string emptyItemID = "inventory no " + categories[0];
			setLabelContent(BBConfigManager.instance.stringForKey(emptyItemID));
		}
		else
		{
			this.gameObject.SetActive(false);
		}
	}
}
