/*
 * Shows or hides a menu by switching this object's camera and its parent's active state together.
 * A BBPopupDidClose notification, which BBPopupContainer posts, turns both back on.
 */
using UnityEngine;

public class BBDesktopMenuHide : MonoBehaviour {
	
	// Use this for initialization
	void Start ()
	{
		BBNotificationServer.instance.addObserver(this.gameObject,"BBPopupDidClose");
	}


    void Update ()
    {
    }
    
    public void BBPopupDidClose() {
        gameObject.camera.enabled = true;
        transform.parent.gameObject.SetActive(true);
    }
    
    public void toggleVisible() {
        gameObject.camera.enabled = !gameObject.camera.enabled;
        transform.parent.gameObject.SetActive(gameObject.camera.enabled);
        // Keeps this object's own active flag set even while its parent is switched off.
        gameObject.SetActive(true);
        
    }
    
}
