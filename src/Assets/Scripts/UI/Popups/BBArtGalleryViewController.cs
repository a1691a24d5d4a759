/*
 * Loads the main book, then after late load and on every enable asks its children to refresh
 * through updateDisplay.
 */
using UnityEngine;

public class BBArtGalleryViewController : MonoBehaviour {
	
	// Use this for initialization
	
	public void Start () {
		BBGameController.loadMainBook();
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
	
	public void lateLoad() {
		BroadcastMessage("updateDisplay",SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnEnable() {
		BroadcastMessage("updateDisplay",SendMessageOptions.DontRequireReceiver);
	}
	
}
