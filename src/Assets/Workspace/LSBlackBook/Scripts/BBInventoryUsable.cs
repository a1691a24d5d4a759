/*
 * UI list that rebuilds one button per inventory item in its categories. After late loading, and
 * whenever an item-used notification arrives, it schedules updateDisplay after a short delay.
 * updateDisplay destroys the previous buttons and filters the character's inventory. It then
 * stacks new buttons downward from startLocalPosition, or shows the empty label and calls
 * handleEmpty.
 */
using System.Collections;

using UnityEngine;

public class BBInventoryUsable : BBInventoryCategory {
	
	public GameObject buttonPrefab;
	public Vector3 startLocalPosition =  Vector3.zero;
	public float height = 45f;
	
	ArrayList buttons = new ArrayList();

	public void Start () {
		BBNotificationServer.instance.registerForLateLoad(this.gameObject);
	}
		
	public void lateLoad () {
		
		Invoke("updateDisplay", 0.2f);
		BBNotificationServer.instance.addObserver(this.gameObject, "BBItemWasUsedNotification");
	}
	
	public void BBItemWasUsedNotification () {
		Invoke("updateDisplay", 0.1f);
	}
	
	override public void updateDisplay () {
		
		// Old buttons are destroyed first, so repeated refreshes do not pile up duplicates.
		foreach (GameObject button in buttons) {
			Destroy(button);
		}
		buttons.Clear();
		
		ArrayList items = BBInventorySorter.filteredList(BBGameController.instance.character, categories);
		
		if (items.Count == 0) {
			listLabel.gameObject.SetActive(true);
			handleEmpty();
			return;
		}
		
		gameObject.SetActive(true);
		listLabel.gameObject.SetActive(false);
		
		int count = 0;
		Vector3 localPosition = startLocalPosition;
			
		foreach (BBInventoryItem item in items) {
			
			// items with 0 quantity make no sense
			if (item.quantity < 1) continue;
			
			count += 1;
			
			GameObject button = NGUITools.AddChild(this.gameObject, buttonPrefab);
			buttons.Add(button);
            button.transform.parent = this.transform;
            button.transform.localPosition = localPosition;
            button.transform.localScale = Vector3.one;
			
			button.SendMessage("setInventoryItem", item, SendMessageOptions.DontRequireReceiver);
						
			// Each button sits height units below the last one; with the defaults, the third
			// button is at y = -90.
			localPosition.y -= height;
		}
		// The filter can return only zero-quantity items, which leaves no buttons; that case is
		// treated like an empty list.
		if (count == 0) {
			listLabel.gameObject.SetActive(true);
			handleEmpty();
			return;
		}
	}
}
