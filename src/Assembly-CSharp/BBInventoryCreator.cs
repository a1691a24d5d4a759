/*
 * Waits for the BBShowInventory notification, instantiates the landscape prefab on a
 * wider-than-tall screen and the portrait one otherwise, then destroys itself.
 */
using UnityEngine;

public class BBInventoryCreator : MonoBehaviour 
{
	public GameObject landscapePrefab;
	public GameObject portraitPrefab;
	
	void Start () 
	{
		BBNotificationServer.instance.addObserver(gameObject, "BBShowInventory");
	}
	
	void BBShowInventory()
	{
		if(BBGameScreen.Height() < BBGameScreen.Width()) {
			GameObject.Instantiate(landscapePrefab);
		}
		else
		{
			GameObject.Instantiate(portraitPrefab);
		}
		Destroy(gameObject);
	}
}
