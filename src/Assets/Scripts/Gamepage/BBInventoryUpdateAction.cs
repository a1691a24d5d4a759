/*
 * Refreshes the inventory display. A touch first shows the second column only in double-column
 * orientation. After 0.25 seconds it reactivates the container's children, broadcasts
 * updateDisplay and asks each column to Reposition. externalTrigger runs only the delayed refresh.
 */
using UnityEngine;

public class BBInventoryUpdateAction : MonoBehaviour 
{
	public GameObject inventoryContainer;
	public GameObject[] inventoryColumns;

	void doTouchUp()
	{
		if(inventoryColumns.Length > 1)
		{
			if(BBOrientationController.instance.doubleColumn)
			{
				inventoryColumns[1].SetActive(true);
			}
			else
			{
				inventoryColumns[1].SetActive(false);
			}
		}
		
		Invoke("delayedResponse", 0.25f);
	}

	void delayedResponse()
	{
		inventoryContainer.setChildrenActiveRecursively(true);
		inventoryContainer.BroadcastMessage("updateDisplay", SendMessageOptions.DontRequireReceiver);
		foreach(GameObject go in inventoryColumns)
		{
			go.SendMessage("Reposition", SendMessageOptions.DontRequireReceiver);
		}
	}

	void externalTrigger()
	{
		Invoke("delayedResponse", 0.25f);
	}
}
