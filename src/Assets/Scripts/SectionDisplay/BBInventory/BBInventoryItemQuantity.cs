/*
 * Base label that shows one inventory quantity; subclasses override updateDisplay to show other
 * values. After late load it refreshes 0.2 s later, and again 0.1 s after each
 * BBItemWasUsedNotification, writing into a UILabel on the same object.
 */
using UnityEngine;

public class BBInventoryItemQuantity : MonoBehaviour
{
	public string itemID = "stamina";

	public void Start()
	{
		BBNotificationServer.instance.registerForLateLoad(this.gameObject);
	}

	public void lateLoad()
	{
		Invoke("updateDisplay", 0.2f);
		BBNotificationServer.instance.addObserver(this.gameObject, "BBItemWasUsedNotification");
	}

	public void BBItemWasUsedNotification()
	{
		Invoke("updateDisplay", 0.1f);
	}

	public virtual void updateDisplay()
	{
		int value = BBGameController.instance.character.inventoryItemQuantity(itemID);
		setLabelContent(string.Empty + value);
	}

	public void setLabelContent(string content)
	{
		UILabel label = this.gameObject.GetComponent<UILabel>();
		label.text = content;
		label.MarkAsChanged();
	}
}
