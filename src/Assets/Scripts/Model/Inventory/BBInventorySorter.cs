/*
 * Produces lists of a character's inventory items sorted by pickupOrder, either limited to the
 * given types or including everything. Both static methods copy the inventory values into a new
 * ArrayList before filtering and sort with InventoryItemComparer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Orders items by ascending pickupOrder. Equal values compare as 0, so their relative order is not
/// fixed.
/// </summary>
public class InventoryItemComparer : IComparer
{
	static BBInventoryItem i1, i2;

	int IComparer.Compare(object a, object b)
	{
		i1 = (BBInventoryItem)a;
		i2 = (BBInventoryItem)b;
		
		if(i1.pickupOrder > i2.pickupOrder)
		{
			return 1;
		}
		
		if(i1.pickupOrder < i2.pickupOrder)
		{
			return -1;
		}
		
		return 0;
	}
}


public class BBInventorySorter  
{
	Hashtable sortedItems = new Hashtable();

	protected InventoryItemComparer itemComparer = new InventoryItemComparer();

	public static ArrayList filteredList(BBCharacter character, string[] categoryTypes)
	{
		ArrayList inventoryCopy = new ArrayList();
		inventoryCopy.AddRange(character.inventory.Values);
		
		ArrayList filteredList = new ArrayList();
		
		foreach(BBInventoryItem item in inventoryCopy)
		{
			foreach(string type in categoryTypes)
			{
				// Hidden and roll items are excluded even when their type is listed in
				// categoryTypes.
				if(item.type == "hidden" || item.type == "roll")
					continue;
				
				if(item.type == type)
				{
					filteredList.Add(item);
				}
			}
		}

		InventoryItemComparer comparer = new InventoryItemComparer();
		filteredList.Sort(comparer);
		
		return filteredList;
	}

	/// <summary>
	/// Unlike filteredList, this keeps hidden and roll items.
	/// </summary>
	public static ArrayList specialItems(BBCharacter character)
	{
		//Copy fast to beat the aliasing
		ArrayList inventoryCopy = new ArrayList();
		inventoryCopy.AddRange(character.inventory.Values);

		InventoryItemComparer comparer = new InventoryItemComparer();
		inventoryCopy.Sort(comparer);
		
		return inventoryCopy;
	}

	public ArrayList itemsInCategory(string category)
	{
		return sortedItems[category] as ArrayList;
	}
}
